namespace C1.Win.C1Sizer
{
	using System;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Collections;
	using System.ComponentModel;
	using C1.Util.Localization;


	/// <summary>
	/// <see cref="C1Sizer"/> class represents a custom control that arranges
	/// child controls in one or more rows and columns.
	/// </summary>
	/// <remarks>
	/// <para>To add controls to the parent <see cref="C1Sizer"/> control, you must
	/// use the form designer in Visual Studio. This designer allows you 
	/// to create complex grids with different column widths and row heights. 
	/// The designer also allows you to merge grid cells to create local 
	/// editors that span more than one column or row in the grid panel 
	/// surface.</para>
	/// <para>For more information, go to the <b>C1Sizer</b> component topic 
	/// in the Online Help. To activate Help see: 
	/// "<see href="HelpKeywords://C1Sizer%20Adding%20Controls%20to%20a%20GridPanel">Help Keywords: "Adding Controls to a GridPanel"</see>" and 
	/// "<see href="HelpKeywords://C1Sizer%20Resizing%20Rows%20or%20Columns">Help Keywords: "Resizing Rows or Columns"</see>".</para>
	/// </remarks>
	/// <example>
	/// <para>The starting point to create a grid using the <b>C1Sizer</b> control is the designer. You can start
	/// resizing rows and columns and adding controls straight away. Below is a code snippet illustrating how 
	/// easy it is to do it programmatically using the designer code created by Visual Studio .NET: </para>
	/// <para>C#</para>
	/// <code>
	/// this.c1Sizer1 = new C1.Win.C1Sizer.C1Sizer();
	/// this.c1Sizer1.Controls.Add(this.someButton);
	/// ((System.ComponentModel.ISupportInitialize)this.c1Sizer1).BeginInit();			
	/// this.c1Sizer1.Grid.Columns.Add(new C1.Win.C1Sizer.Column());
	/// this.c1Sizer1.Grid.Columns.Add(new C1.Win.C1Sizer.Column());
	/// this.c1Sizer1.Grid.Columns[0].Size = 57;
	/// this.c1Sizer1.Grid.Columns[1].Size = 206;
	/// this.c1Sizer1.Grid.Rows.Add(new C1.Win.C1Sizer.Row());
	/// this.c1Sizer1.Grid.Rows.Add(new C1.Win.C1Sizer.Row());
	/// this.c1Sizer1.Grid.Rows.Add(new C1.Win.C1Sizer.Row());
	/// this.c1Sizer1.Grid.Rows[0].Size = 75;
	/// this.c1Sizer1.Grid.Rows[1].Size = 255;
	/// this.c1Sizer1.Grid.Rows[2].Size = 25;
	/// this.c1Sizer1.SplitterWidth = 3;
	/// this.c1Sizer1.EndInit();
	/// </code>
	/// </example>
	[
	System.Drawing.ToolboxBitmap(typeof(C1.Win.C1Sizer.C1Sizer)),	
	Designer(typeof(Design.SizerDesigner)),
	DefaultProperty("AutoSizeMode"),
	LicenseProvider(typeof(System.ComponentModel.LicenseProvider))
	]
	#region ** class C1Sizer
#if INTERNAL
	internal class C1Sizer : PictureBox, ISupportInitialize, IAssemblyProvider
#else
	public class C1Sizer : PictureBox, ISupportInitialize, IAssemblyProvider
#endif
	{
		#region ** fields
		private C1.Win.C1Sizer.AutoSizeEnum		_autoSizeMode;
		private bool							_initialized;
		private bool							_suspendLayout;
		private Grid							_grid;
		private ArrayList						_items;
		private string							_gridDef;
		internal int							borderWidth;
		internal int							splitterWidth;
		private Cursor							_userCursor;
		#endregion
		// Assembly location reporting to detect if this assembly
		// is loaded from the global assembly cache.
		private Assembly	_asmbly = Assembly.GetCallingAssembly();

		#region ** events
		/// <summary>
		/// Event fired when the user clicks a splitter and starts resizing a band (row or column) on the layout grid.
		/// </summary>
		/// <remarks>
		/// <para>Note that the event is always fired, even if the user has no chance of 
		/// resizing the grid because it has no "room to move".</para>
		/// </remarks>
		[
		LocalizedDescription("SplitterMoving", "Fired when the user clicks a splitter and starts resizing a band (row or column) on the layout grid."),
		]
		public event C1SizerEventHandler SplitterMoving;
		
		/// <summary>
		/// Event fired when the user finishes resizing a band (row or column) by dragging a splitter bar.
		/// </summary>
		/// <remarks>
		/// <para>Note that the event is always fired, even if the user has no chance of 
		/// resizing the grid because it has no "room to move".</para>
		/// </remarks>
		[
		LocalizedDescription("SplitterMoved", "Fired when the user finishes resizing a band (row or column) by dragging a splitter bar.")
		]
		public event C1SizerEventHandler SplitterMoved;
		#endregion
		#region ** constructors
		/// <summary>
		/// C1Sizer constructor.
		/// </summary>
		public C1Sizer()
		{
			ProviderInfo.Validate(typeof(C1Sizer), this);

			// initialize fields
			_grid = new Grid(this);
			borderWidth = 4;
			splitterWidth = 4;
			_items = new ArrayList();
			_autoSizeMode = AutoSizeEnum.Grid;
			_initialized = true;

			// private stuff
			this.ImeMode = ImeMode.NoControl;
		}
		#endregion
		#region ** Assembly location reporting code
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Assembly GetCallingAssembly()
		{
			return _asmbly;
		}
		#endregion
		#region ** initialization
		void ISupportInitialize.BeginInit()
		{
			_initialized = false;
		}
		void ISupportInitialize.EndInit()
		{
			_initialized = true;
			this.GridDefinition = _gridDef;
		}
		/// <inheritdoc/>
		public new void SuspendLayout()
		{
			_suspendLayout = true;
			base.SuspendLayout();
		}
		/// <inheritdoc/>
		public new void ResumeLayout()
		{
			_suspendLayout = false;
			CacheControls();
			base.ResumeLayout();
		}
		/// <inheritdoc/>
		public new void ResumeLayout(bool performLayout)
		{
			_suspendLayout = false;
			CacheControls();
			base.ResumeLayout(performLayout);
		}
		#endregion

		#region ** properties
		/// <summary>
		/// Gets the grid to which child controls are attached.
		/// </summary>
		/// <remarks>
		/// <para>You normally manipulate this object using the form designer and
		/// do not need to use any code.</para>
		/// </remarks>
		[
		LocalizedDescription("Grid", "Gets the grid to which child controls are attached."),
		Browsable(false)
		]
		public Grid Grid
		{
			get { return _grid; }
		}
		/// <summary>
		/// Gets or sets the width of the area around the layout grid.
		/// </summary>
		[
		LocalizedDescription("BorderWidth", "Gets or sets the width of the area around the layout grid."),
		DefaultValue(4)
		]
		public int BorderWidth
		{
			get { return borderWidth; }
			set
			{
				if (value < 0) value = 0;
				borderWidth = value;
				_grid.RefreshBandSizes();
				ApplyControlBounds();
			}
		}
		/// <summary>
		/// Gets or sets the spacing between panes on the layout grid.
		/// </summary>
		[
		LocalizedDescription("SplitterWidth", "Gets or sets the spacing between panes on the layout grid."),
		DefaultValue(4)
		]
		public int SplitterWidth
		{
			get { return splitterWidth; }
			set
			{
				if (value < 0) value = 0;
				splitterWidth = value;
				_grid.RefreshBandSizes();
				ApplyControlBounds();
			}
		}
		/// <summary>
		/// Gets or sets the mode to layout child controls.
		/// </summary>
		/// <remarks>
		/// <para>You normally set this property within the form designer when populating
		/// the <b>C1Sizer</b> control.</para>
		/// </remarks>
		[
		LocalizedDescription("AutoSize", "Gets or sets the mode to layout child controls."),
		DefaultValue(AutoSizeEnum.Grid)
		]
		public AutoSizeEnum AutoSize
		{
			get{ return _autoSizeMode; }
			set
			{
				_autoSizeMode = value;
				if (_autoSizeMode == AutoSizeEnum.Grid)
				{
					CacheControls();
					ApplyControlBounds();
				}
			}
		}
		/// <summary>
		/// Gets or sets the layout grid definition.
		/// </summary>
		/// <remarks>
		/// <para>The format is: "rows" + "\t" + "columns", where the "rows" and "columns"
		/// are the definitions of the row and column collections respectively.</para>
		/// </remarks>
		[
		DefaultValue(""),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public string GridDefinition
		{
			get { string def = string.Format("{0}\t{1}", _grid.Rows.GetDefinition(), _grid.Columns.GetDefinition()); return def; }
			set
			{
				if (!_initialized)
				{
					_gridDef = value;
					return;
				}
				if (value == null || value.Length == 0) return;
				try
				{
					string[] d = value.Split('\t');
					_grid.RowBands.SetDefinition(d[0]);
					_grid.ColumnBands.SetDefinition(d[1]);
					_grid.RefreshBandSizes();
					CacheControls();
					ApplyControlBounds();
				}
				catch {}
			}
		}
		#endregion
		#region ** overrides

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			if (this.Parent != null) this.Parent.Layout += new LayoutEventHandler(OnParentLayout);
		}

		void OnParentLayout(object sender, LayoutEventArgs e)
		{
			if (this.Parent != null) this.Parent.Layout -= new LayoutEventHandler(OnParentLayout);
		}

		/// <summary>
		/// Need to paint in design mode because fixed size controls tend to hide the area below the
		/// client area, which is the area reserved for drawing splitters.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (base.DesignMode && this._grid != null)
			{
				this._grid.DrawGrid(e);
			}
		}

		/// <summary>
		/// Handle parent resizing.  This resizes the grid which will notify children that
		/// they need to resize.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			// update grid size
			this.Grid.RefreshBandSizes();
			ApplyControlBounds();
            
			// resize self
			base.OnSizeChanged (e);
		}

		/// <summary>
		/// Check if the mouse is on a splitter, and if it is start moving it.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			_grid.HandleMouseDown(e);
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Handle mouse-up event at the grid.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			_grid.EndDrag (e);
			base.OnMouseUp (e);
		}

		/// <summary>
		/// Perform actual resizing as the mouse moves.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			_grid.HandleMouseMove (e);
			base.OnMouseMove (e);
		}

		/// <summary>
		/// Restore the cursor and clear the mouse position.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			ApplyCursor(null);
			_grid.ActiveDrag = null;
			base.OnMouseLeave (e);
		}

		/// <summary>
		/// Add the new control to our collection and register notifications.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			e.Control.LocationChanged += new EventHandler(ChildMoved);
			e.Control.SizeChanged += new EventHandler(ChildMoved);
			ChildMoved(this, EventArgs.Empty);
			if (base.DesignMode) Invalidate();
			base.OnControlAdded(e);
		}

		/// <summary>
		/// Removes the given control from our collection.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			e.Control.LocationChanged -= new EventHandler(ChildMoved);
			e.Control.SizeChanged -= new EventHandler(ChildMoved);
			if (base.DesignMode) Invalidate();
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// Something about a child control moved, need to saved the new location.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ChildMoved(object sender, EventArgs e)
		{
			if (_autoSizeMode == AutoSizeEnum.Grid)
			{
				CacheControls();
				ApplyControlBounds();
			}
		}
		/// <summary>
		/// Raises the <see cref="E:C1.Win.C1Sizer.C1Sizer.SplitterMoving"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1SizerEventArgs"/> that contains the event data.</param>
		protected virtual void OnSplitterMoving(C1SizerEventArgs e)
		{
			if (SplitterMoving != null) SplitterMoving(this, e);
		}
		/// <summary>
		/// Raises the <see cref="E:C1.Win.C1Sizer.C1Sizer.SplitterMoved"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1SizerEventArgs"/> that contains the event data.</param>
		protected virtual void OnSplitterMoved(C1SizerEventArgs e)
		{
			if (SplitterMoved != null) SplitterMoved(this, e);
		}

		/// <summary>
		/// Sets the image that is displayed in a control that is larger than the image toggle mode.
		/// </summary>
		/// <value></value>
		/// <exception cref="T:System.ArgumentException">The value assigned is one of the <see cref="T:System.Windows.Forms.PictureBoxSizeMode"/> values and the
		/// <see cref="P:System.Windows.Forms.PictureBox.Image"/> property is null.-or-The <see cref="T:System.Windows.Forms.PictureBoxSizeMode"/> value assigned is not one of
		/// the <see cref="T:System.Windows.Forms.PictureBoxSizeMode"/> values.</exception>
		/// <PermissionSet>
		/// 	<IPermission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.FileDialogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Diagnostics.EventLogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode, ControlAppDomain, ControlDomainPolicy, ControlPrincipal, ControlEvidence, Assertion"/>
		/// 	<IPermission class="System.Security.Permissions.UIPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// </PermissionSet>
		/// <EditorBrowsable(EditorBrowsableState.Never)> 
		[DefaultValue(PictureBoxSizeMode.Normal)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new PictureBoxSizeMode SizeMode
		{
			get { return PictureBoxSizeMode.Normal; }
			set { }
		}
		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		/// <value>The <see cref="Font" /> to apply to the text displayed by the control. The default is the value of the <see cref="Control.DefaultFont" /> property.</value>
		/// <permission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<permission class="System.Security.Permissions.FileDialogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<permission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<permission class="System.Diagnostics.EventLogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<permission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode, ControlAppDomain, ControlDomainPolicy, ControlPrincipal, ControlEvidence, Assertion"/>
		/// 	<permission class="System.Security.Permissions.UIPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}
		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		/// <value>The foreground <see cref="Color" /> of the control.</value>
		/// <permission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<permission class="System.Security.Permissions.FileDialogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<permission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<permission class="System.Diagnostics.EventLogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<permission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode, ControlAppDomain, ControlDomainPolicy, ControlPrincipal, ControlEvidence, Assertion"/>
		/// 	<permission class="System.Security.Permissions.UIPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		[EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		/// <summary>
		/// Indicates whether the control can accept data that the user drags onto it.
		/// </summary>
		/// <value></value>
		/// <returns>true if drag-and-drop operations are allowed in the control; otherwise, false. The default is false.</returns>
		/// <PermissionSet>
		/// 	<IPermission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.FileDialogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Diagnostics.EventLogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode, ControlAppDomain, ControlDomainPolicy, ControlPrincipal, ControlEvidence, Assertion"/>
		/// 	<IPermission class="System.Security.Permissions.UIPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// </PermissionSet>
		[EditorBrowsable(EditorBrowsableState.Always),Browsable(true)]
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
				base.AllowDrop = value;
			}
		}

		#endregion

		#region ** private code
		/// <summary>
		/// Save the existing locations and sizes of all child controls.
		/// </summary>
		internal void CacheControls()
		{
			if (_autoSizeMode != AutoSizeEnum.Grid) return;
			if (_suspendLayout) return;
			_items.Clear();
			ControlCell item;
			foreach (Control ctl in this.Controls)
			{
				item = new C1.Win.C1Sizer.ControlCell(_grid, ctl);
				_items.Add(item);
			}
		}

		/// <summary>
		/// Resize the control's children according to the saved data.
		/// </summary>
		internal void ApplyControlBounds()
		{
			if (_autoSizeMode != AutoSizeEnum.Grid) return;

			// restore bounds
			if (this.Grid.Rows.Count <= 1 && this.Grid.Columns.Count <= 1) return;

			this.SuspendLayout();
			_autoSizeMode = AutoSizeEnum.None;
			ControlCell item;
			int l, t, r, b;
			Rectangle rc;
			for (int i = 0; i < _items.Count; i++)
			{
				item = _items[i] as ControlCell;
				if (item == null || item.Control.Parent != this)
				{
					_items.RemoveAt(i);
					i--;
					continue;
				}
				l = item.LeftColumn.Position;
				t = item.TopRow.Position;
				r = item.RightColumn.Position + item.RightColumn.Size;
				b = item.BottomRow.Position + item.BottomRow.Size;

				rc = new Rectangle(l,t, r - l, b - t);
				int cboSelStart = 0;
				int cboSelLen = 0;
				ComboBox cbo = item.Control as ComboBox;
				if (cbo != null && cbo.DropDownStyle == ComboBoxStyle.DropDown)
				{
					cboSelStart = cbo.SelectionStart;
					cboSelLen = cbo.SelectionLength;
				}
				item.Control.Bounds = rc;
				if (cbo != null && cbo.DropDownStyle == ComboBoxStyle.DropDown)
				{
					cbo.SelectionStart = cboSelStart;
					cbo.SelectionLength = cbo.Focused ? cboSelLen : 0;
				}
			}
			this.ResumeLayout(true);
			_autoSizeMode = AutoSizeEnum.Grid;
		}
		/// <summary>
		/// Sets the cursor for the control and all its child controls.
		/// </summary>
		/// <param name="cursor"></param>
		internal void ApplyCursor(Cursor cursor)
		{
			if (base.DesignMode)
			{
				if (cursor == null) cursor = Cursors.Default;
				if (Cursor.Current != cursor) Cursor.Current = cursor;
			}
			else
			{
				if (cursor == null) cursor = _userCursor;
				if (cursor == null) cursor = Cursors.Default;
				if (base.Cursor != cursor) base.Cursor = cursor;
			}
		}

		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		/// <value></value>
		/// <returns>The <see cref="Cursor" /> to display when the mouse pointer is over the control.</returns>
		/// <PermissionSet>
		/// 	<IPermission class="System.Security.Permissions.EnvironmentPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.FileDialogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Diagnostics.EventLogPermission, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode, ControlAppDomain, ControlDomainPolicy, ControlPrincipal, ControlEvidence, Assertion"/>
		/// 	<IPermission class="System.Security.Permissions.UIPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// </PermissionSet>
		[DefaultValue(typeof(Cursor), "Default")]
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set 
			{
				if (value != null)
				{
					_userCursor = value;
					base.Cursor = value;
				}
			}
		}

		/// <summary>
		/// Draws a reversible feedback rectangle.
		/// </summary>
		/// <param name="rect"></param>
		internal void DrawSelectionRectangle(Rectangle rect)
		{
			Rectangle rc = base.RectangleToScreen(rect);
			ControlPaint.FillReversibleRectangle(rc, Color.Black);
		}
		internal void RaiseSplitterMoving(C1.Win.C1Sizer.C1SizerEventArgs e)
		{
			OnSplitterMoving(e);
		}
		internal void RaiseSplitterMoved(C1.Win.C1Sizer.C1SizerEventArgs e)
		{
			OnSplitterMoved(e);
		}
		#endregion
	}
	#endregion

	#region ** class ControlCell
	/// <summary>
	/// 用来保存在控件尺寸调整后控件的位置信息
	/// </summary>
	internal class ControlCell
	{
		internal Control	Control;
		internal Row		TopRow;
		internal Row		BottomRow;
		internal Column		LeftColumn;
		internal Column		RightColumn;

		/// <summary>
		/// 将主调控件的位置信息保存，Grid为当前的Grid
		/// </summary>
		/// <param name="grid">控件所在的Grid</param>
		/// <param name="ctl">控件</param>
		internal ControlCell(Grid grid, Control ctl)
		{
			Control		= ctl;
			TopRow	= grid.Rows[grid.Rows.Count - 1];
			BottomRow = grid.Rows[grid.Rows.Count - 1];
			int y;
			for(y = grid.Rows.Count - 1; y >= 0; y--)
			{
				Row row = grid.Rows[y];
				int rowEdge = row.Position + row.Size;
				if (rowEdge >= ctl.Top) TopRow = row;
				if (rowEdge >= ctl.Bottom) BottomRow = row;
			}
			ColumnLeft:
			LeftColumn = grid.Columns[grid.Columns.Count - 1];
			RightColumn = grid.Columns[grid.Columns.Count - 1];
			int x;
			for(x = grid.Columns.Count -1; x >= 0; x--)
			{
				Column column = grid.Columns[x];
				int colEdge = column.Position + column.Size;
				if (colEdge >= ctl.Left) LeftColumn = column;
				if (colEdge >= ctl.Right) RightColumn = column;
			}

			if (TopRow.Index < BottomRow.Index && ctl.Top > TopRow.Position + (TopRow.Size / 2))
			{
				TopRow = grid.Rows[TopRow.Index + 1];
			}

			if (TopRow.Index < BottomRow.Index && ctl.Bottom < BottomRow.Position + (BottomRow.Size / 2))
			{
				BottomRow = grid.Rows[BottomRow.Index - 1];
			}

			if (LeftColumn.Index < RightColumn.Index && ctl.Left > LeftColumn.Position + (LeftColumn.Size / 2))
			{
				LeftColumn = grid.Columns[LeftColumn.Index + 1];
			}

			if (LeftColumn.Index < RightColumn.Index && ctl.Right < RightColumn.Position + (RightColumn.Size / 2))
			{
				RightColumn = grid.Columns[RightColumn.Index - 1];
			}
		}
	}
	#endregion

}
