using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Contains all methods and properties required to support the base C1Sizer functionality,
	/// including layout grid and theming.
	/// </summary>
	[
		Designer(typeof(C1.Win.C1Sizer.Design.SizerDesigner)),
		ToolboxBitmap(typeof(C1Sizer), "C1Sizer.png"),
		DefaultProperty("AutoSizeMode"),
		LicenseProvider(typeof(LicenseProvider))
	]
	[C1.Win.Localization.C1Description(typeof(Strings), "C1Sizer", "Represents a container control with a powerful grid layout manager that extends the basic layout capabilities provided by the .NET framework")]
    public class C1Sizer : Control, ISupportInitialize
    {
		#region fields

		/// <summary>
		/// Layout only reacts to child moves and sizes while this is Grid; SnapToGrid sets it to
		/// None for a moment so the moves it makes don't feed back into it.
		/// </summary>
		internal AutoSizeEnum _autoSize;
		/// <summary>
		/// False between BeginInit and EndInit; while it is false GridDefinition only stores the
		/// string and applies it later.
		/// </summary>
		private bool _initComplete;
		private Grid _grid;
		private ArrayList _children;
		private string _gridDefinition;
		internal int _splitterWidth;
		private Cursor _userCursor;
		private Style _style;
		private Gradient _gradient;
		private Border _border;
		/// <summary>
		/// Set by SuspendLayout; while true AssignCtlsToBands does nothing, so the cell mapping
		/// stays as it was until ResumeLayout rebuilds it.
		/// </summary>
		private bool _freeze;
		static C1Sizer()
		{
			TypeDescriptor.AddProvider(new C1.Util.Design.DynamizentaToerProvider(typeof(C1Sizer), TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}


		#endregion

		#region events

		/// <summary>
		/// Fired when the user clicks a splitter and starts 
		/// resizing a band (row or column) on the layout grid.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.SplitterMoving", "Fired when the user clicks a splitter and starts resizing a band (row or column) on the layout grid.")]public event C1SizerEventHandler SplitterMoving;

		/// <summary>
		/// Fired when the user finishes resizing a band (row or column)
		/// by dragging a splitter bar.
		/// </summary>
        [C1.Win.Localization.C1Description(typeof(Strings), "Sizer.SplitterMoved", "Fired when the user finishes resizing a band (row or column) by dragging a splitter bar.")]public event C1SizerEventHandler SplitterMoved;
        #endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Sizer"/> class.
		/// </summary>
		public C1Sizer()
		{
			// Runs before any other setup, so a failed check happens before the control is built.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Sizer), this);

			// control requirements
			SetStyle(
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.OptimizedDoubleBuffer,
				true);

			// styling and decoration members
			_style = new Style();
			_style.BackImageScaling = ImageScaling.Clip;
			_style.BackImageAlignment = ImageAlignment.CenterCenter;
			_style.Border = new Padding(0);

			_gradient = new Gradient(this);
			_border = new Border(this);

			// layout grid
			_grid = new Grid(this);
			_children = new ArrayList();
			_autoSize = AutoSizeEnum.Grid;
			_splitterWidth = 4;

			// default values
			_initComplete = true;
			ImeMode = ImeMode.Inherit;
			Padding = new Padding(4);
			// The visible background colour lives in Style; base.BackColor stays transparent so
			// the base control paints nothing under Style.Render.
			base.BackColor = Color.Transparent;
		}

		void ISupportInitialize.BeginInit()
		{
			_initComplete = false;
		}

		void ISupportInitialize.EndInit()
		{
			_initComplete = true;
			// Applies the definition stored while initialisation was running, now that the child
			// controls have been added.
			GridDefinition = _gridDefinition;
		}

		public void SuspendLayout()
		{
			_freeze = true;
			base.SuspendLayout();
		}

		public void ResumeLayout()
		{
			_freeze = false;
			// Rebuilds the cell mapping from where the controls sit now, because any moves made
			// while frozen were not tracked.
			AssignCtlsToBands();
			base.ResumeLayout();
		}

		public void ResumeLayout(bool performLayout)
		{
			_freeze = false;
			AssignCtlsToBands();
			base.ResumeLayout(performLayout);
		}


		#endregion

		#region public

		/// <summary>
		/// Gets the grid to which child controls are attached.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.Grid", "Gets the grid to which child controls are attached.")]
		[Browsable(false)]
		public Grid Grid
		{
			get
			{
				return _grid;
			}
		}

		/// <summary>
		/// Gets or sets the width of the area around the layout grid.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.BorderWidth", "Gets or sets the width of the area around the layout grid.")]
		[DefaultValue(0)]
		[Obsolete("Use Padding instead.")]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int BorderWidth
		{
			get
			{
				// Reports only the top padding; if the four sides differ the other three are
				// ignored.
				return Padding.Top;
			}
			set
			{
				if (value < 0)
				{
					value = 0;
				}
				// Sets all four sides to the same value, replacing any uneven padding.
				Padding = new System.Windows.Forms.Padding(value);
			}
		}

		/// <summary>
		/// Gets or sets the spacing between panes on the layout grid.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.SplitterWidth", "Gets or sets the spacing between panes on the layout grid.")]
		[DefaultValue(4)]
		public int SplitterWidth
		{
			get
			{
				return _splitterWidth;
			}
			set
			{
				if (value < 0)
				{
					value = 0;
				}
				_splitterWidth = value;
				_grid.UpdateLayout();
				// Splitter width changes where each band starts, so the controls are moved to
				// their bands' new positions.
				SnapToGrid();
			}
		}

		/// <summary>
		/// Gets or sets the mode to layout child controls.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.AutoSizeMode", "Gets or sets the mode to layout child controls.")]
		[DefaultValue(AutoSizeEnum.Grid)]
		public AutoSizeEnum AutoSizeMode
		{
			get
			{
				return _autoSize;
			}
			set
			{
				_autoSize = value;
				if (_autoSize == AutoSizeEnum.Grid)
				{
					// The mapping is rebuilt from where the controls are now, so moves made in
					// other modes are kept, not undone.
					AssignCtlsToBands();
					SnapToGrid();
				}
			}
		}

		/// <summary>
		/// This property is obsolete, it has been replaced by AutoSizeMode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(AutoSizeEnum.Grid)]
		[Obsolete("This property is obsolete, it has been replaced by AutoSizeMode.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public AutoSizeEnum AutoSize
		{
			get
			{
				return AutoSizeMode;
			}
			set
			{
				AutoSizeMode = value;
			}
		}

		/// <summary>
		/// Internal, don't use!
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue("")]
		[Browsable(false)]
		public string GridDefinition
		{
			get
			{
				// Rows and columns are joined with a tab; the setter splits on that same tab.
				return _grid.Rows.GetDefinition() + "\t" + _grid.Columns.GetDefinition();
			}
			set
			{
				if (!_initComplete)
				{
					_gridDefinition = value;
					return;
				}
				// Null or empty input leaves the grid as it is instead of clearing it.
				if (value == null || value.Length == 0)
				{
					return;
				}
				// A string without a tab throws on parts[1] and is dropped here; rows may already
				// have changed by then.
				try
				{
					string[] parts = value.Split('\t');
					_grid._rows.SetDefinition(parts[0]);
					_grid._cols.SetDefinition(parts[1]);
					_grid.UpdateLayout();
					AssignCtlsToBands();
					SnapToGrid();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="Gradient"/> object that controls gradient color, mode, blend, and gamma correction.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.Gradient", "Gets the Gradient object that controls gradient color, mode, blend, and gamma correction.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.Localization.C1Category(typeof(Strings), "Gradient")]
		public Gradient Gradient
		{
			get { return _gradient; }
		}

		/// <summary>
		/// Gets the <see cref="Border"/> object that controls border thickness, color, and corner radii.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.Border", "Gets the Border object that controls border thickness, color, and corner radii.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border
		{
			get { return _border; }
		}

		/// <summary>
		/// Obsolete, don't use!
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Please use the Border property instead.")]
		[Browsable(false)]
		public BorderStyle BorderStyle
		{
			get
			{
				return BorderStyle.None;
			}
			set
			{
				switch (value)
				{
					case BorderStyle.Fixed3D:
						// The old border styles are mapped onto Border color and thickness;
						// reading the property back always gives None.
						Border.Color = SystemColors.ControlDarkDark;
						Border.Thickness = new Padding(2, 2, 1, 1);
						break;
					case BorderStyle.FixedSingle:
						Border.Color = Color.Black;
						Border.Thickness = new Padding(1);
						break;
					case BorderStyle.None:
						Border.Thickness = new Padding(0);
						break;
				}
			}
		}

		/// <summary>
		/// Adds a control to the sizer and snaps it to the specified grid cells.
		/// </summary>
		/// <param name="ctl">The control to be added.</param>
		/// <param name="row">The cells' first row.</param>
		/// <param name="col">The cells' first column.</param>
		/// <param name="rowSpan">The number of cells to span vertically.</param>
		/// <param name="colSpan">The number of cells to span horizontally.</param>
		public void AddControl(Control ctl, int row, int col, int rowSpan, int colSpan)
		{
			Controls.Add(ctl);
			// Bounds are set after the control is added; adding it runs ControlMovedResized, and
			// setting Bounds maps it again to the cells given.
			ctl.Bounds = GetCellBounds(row, col, rowSpan, colSpan);
		}

		/// <summary>
		/// Adds a control to the sizer and snaps it to the specified grid cell.
		/// </summary>
		/// <param name="ctl">The control to be added.</param>
		/// <param name="row">The cells' row.</param>
		/// <param name="col">The cells' column.</param>
		public void AddControl(Control ctl, int row, int col)
		{
			AddControl(ctl, row, col, 1, 1);
		}

		/// <summary>
		/// Returns the bounds of a rectangle of cells specified by its upper left 
		/// corner, width, and height.
		/// </summary>
		public Rectangle GetCellBounds(int row, int col, int rowSpan, int colSpan)
		{
			Grid grid = this.Grid;

			// get cells' bounds and merge them
			Rectangle r = grid.Rows[row].Bounds;
			// Spans of 1 or less use only the first band; the spanned area is the union of the
			// first and last bands.
			if (rowSpan > 1)
				r = Rectangle.Union(r, grid.Rows[row + rowSpan - 1].Bounds);
			Rectangle c = grid.Columns[col].Bounds;
			if (colSpan > 1)
				c = Rectangle.Union(c, grid.Columns[col + colSpan - 1].Bounds);

			// The row strip crosses the column strip; where they overlap is the cell area.
			// Example: rows y 10..50, columns x 20..80 give (20,10,60,40).
			return Rectangle.Intersect(r, c);
		}

		/// <summary>
		/// Returns the bounds of a single cell, specified by its row and column.
		/// </summary>
		public Rectangle GetCellBounds(int row, int col)
		{
			return GetCellBounds(row, col, 1, 1);
		}

		/// <summary>
		/// Returns the cell containing a point in the C1Sizer
		/// control's client coordinates.
		/// </summary>
		/// <param name="pt">The coordinates to test, expressed as a <see cref="Point"/>.</param>
		/// <returns>Returns a <see cref="Point"/> with the row and column containing the point.</returns>
		public Point GetCellAtPoint(Point pt)
		{
			Grid grid = this.Grid;
			Point res = Point.Empty;
			int x = this.Padding.Left + this.Border.Thickness.Left;
			// Each band counts the splitter after it, so a point on a splitter goes to the band
			// before it. A point past the last band returns the last band.
			for (res.X = 0; res.X < grid.Columns.Count - 1; res.X++)
			{
				x += grid.Columns[res.X].Size + this.SplitterWidth;
				if (x > pt.X)
					break;
			}
			int y = this.Padding.Top + this.Border.Thickness.Top;
			for (res.Y = 0; res.Y < grid.Rows.Count - 1; res.Y++)
			{
				y += grid.Rows[res.Y].Size + this.SplitterWidth;
				if (y > pt.Y)
					break;
			}
			return res;
		}

		/// <summary>
		/// Returns the cell containing a point in the C1Sizer
		/// control's client coordinates.
		/// </summary>
		/// <param name="x">The x coordinate to test.</param>
		/// <param name="y">The y coordinate to test.</param>
		/// <returns>Returns a <see cref="Point"/> with the row and column containing the point.</returns>
		public Point GetCellAtPoint(int x, int y)
		{
			return GetCellAtPoint(new Point(x, y));
		}

		/// <summary>
		/// Returns the control sitting at a given cell.
		/// </summary>
		/// <param name="row">The row to test.</param>
		/// <param name="col">The column to test.</param>
		/// <returns>The <see cref="Control"/> at the specified cell, or null if there is no control there.</returns>
		public Control GetControlAtCell(int row, int col)
		{
			// get cell, shrink it to its center
			Rectangle rc = this.GetCellBounds(row, col);
			// Shrinks the cell to its centre point, so a control is found only if it covers the
			// centre, not just a corner of the cell.
			rc.Inflate(-rc.Width / 2, -rc.Height / 2);

			// find control covering the center of the cell
			foreach (Control c in this.Controls)
			{
				if (c.Bounds.Contains(rc))
					return c;
			}

			// not found
			return null;
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The handler unhooks itself on the parent's first Layout event, so it runs at most
			// once for each parent it is added to.
			if (Parent != null) Parent.Layout += new LayoutEventHandler(Parent_Layout);
		}

		private void Parent_Layout(object sender, LayoutEventArgs e)
		{
			if (Parent != null) Parent.Layout -= new LayoutEventHandler(Parent_Layout);
		}

		#endregion

		#region overrides

		/// <summary>
		/// Raises the Paint event.
		/// Renders the control on the screen.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// render background and border
			_style.Render(e.Graphics, ClientRectangle);

			// help out when in designer
			if (this.DesignMode && _grid != null)
			{
				// The layout grid is drawn only in design mode, so users can see where the bands
				// are while placing controls.
				_grid.DrawGrid(e);
			}

			// done
			base.OnPaint(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// update layout grid
			this.Grid.UpdateLayout();

			// move controls
			SnapToGrid();

			// done
			base.OnSizeChanged(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			_grid.HandleMouseDown(e);
			base.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			_grid.HandleMouseUp(e);
			base.OnMouseUp(e);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			_grid.HandleMouseMove(e);
			base.OnMouseMove(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			SetCursor(null);
			// Leaving the control ends any splitter drag that is in progress, so a drag can't
			// carry on after the mouse comes back.
			_grid._draggingSplitter = null;
			base.OnMouseLeave(e);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Every move or resize of a child rebuilds the mapping from its new bounds, so a
			// control dropped anywhere snaps to the nearest bands.
			e.Control.LocationChanged += new EventHandler(ControlMovedResized);
			e.Control.SizeChanged += new EventHandler(ControlMovedResized);
			ControlMovedResized(this, EventArgs.Empty);

			// ensure all controlas sit on the bands in designer
			if (DesignMode) Invalidate();

			base.OnControlAdded(e);
		}
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			e.Control.LocationChanged -= new EventHandler(ControlMovedResized);
			e.Control.SizeChanged -= new EventHandler(ControlMovedResized);

			// ensure all controlas sit on the bands in designer
			if (DesignMode) Invalidate();

			base.OnControlRemoved(e);
		}
		private void ControlMovedResized(object sender, EventArgs e)
		{
			if (_autoSize == AutoSizeEnum.Grid)
			{
				AssignCtlsToBands();
				SnapToGrid();
			}
		}

		#endregion

		#region events

		/// <summary>
		/// Raises the <see cref="SplitterMoving"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSplitterMoving(C1SizerEventArgs e)
		{
			if (SplitterMoving != null)
				SplitterMoving(this, e);
		}

		/// <summary>
		/// Raises the <see cref="SplitterMoved"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSplitterMoved(C1SizerEventArgs e)
		{
			if (SplitterMoved != null)
				SplitterMoved(this, e);
		}
		#endregion

		#region hide base members (Font, ForeColor)

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
		#endregion
		#region more public members (BackColor, Border, Image, etc)

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Gradient")]
		[DefaultValue(typeof(Color), "Transparent")]
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.BackColor", "Gets or sets the background color.")]
		public Color BackColor
		{
			get { return _style.BackColor; }
			set
			{
				// Equal values do nothing, so no repaint and no change event is raised.
				if (value != _style.BackColor)
				{
					_style.BackColor = value;
					Invalidate();

					// base.BackColor always stays transparent
					if (base.BackColor == Color.Transparent)
						OnBackColorChanged(EventArgs.Empty);
					else
						base.BackColor = Color.Transparent;
				}
			}
		}

		/// <summary>
		/// Gets or sets the padding between the control border and its content.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Border")]
		[DefaultValue(typeof(Padding), "4, 4, 4, 4")]
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.Padding", "Gets or sets the padding between the control border and its content.")]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			// Style needs the padding to draw, and the grid area shrinks by it, so it is laid out
			// again.
			_style.Padding = Padding;
			_grid.UpdateLayout();
			SnapToGrid();
			base.OnPaddingChanged(e);
		}

		/// <summary>
		/// Gets or sets the <see cref="Style"/> to draw the <see cref="C1Sizer"/> control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Style Style
		{
			get { return _style; }
			set
			{
				_style = value;
				Invalidate();
			}
		}

		internal void UpdateLayout()
		{
			_grid.UpdateLayout();
			SnapToGrid();
		}

		#endregion

		#region internal stuff

		#region control assignment

		internal void AssignCtlsToBands()
		{
			// only if in grid mode
			if (_autoSize != AutoSizeEnum.Grid)
				return;

			if (_freeze)
				return;

			// get rid of children and recreate
			_children.Clear();
			// One Snapper per child; a child's bands are fixed here until the next rebuild.
			foreach (Control ctl in Controls)
			{
				Snapper snapper = new Snapper(_grid, ctl);
				_children.Add(snapper);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SnapToGrid()
		{
			if (_autoSize != AutoSizeEnum.Grid)
				return;
			// A grid with one row and one column gives nothing to snap to, so controls keep their
			// bounds.
			if (this.Grid.Rows.Count <= 1 && this.Grid.Columns.Count <= 1)
				return;

			// If the caller already froze layout, the suspend and resume here are skipped so the
			// caller's freeze still holds.
			bool resume = !_freeze;
			if (resume) SuspendLayout();
			AutoSizeEnum oldAutoSize = _autoSize;
			// Setting Bounds below raises LocationChanged and SizeChanged; with the mode None,
			// ControlMovedResized ignores them instead of mapping again in the middle of the loop.
			_autoSize = AutoSizeEnum.None;

			// resize controls based on their mapping
			for (int i = 0; i < _children.Count; i++)
			{
				// check that this is a valid item
				Snapper s = _children[i] as Snapper;
				// Controls that were removed since the mapping was built are dropped; i is stepped
				// back so the next item is not skipped.
				if (s == null || s._ctl.Parent != this)
				{
					// no: remove from child list
					_children.RemoveAt(i);
					i--;
					continue;
				}

				// get bounds
				int x1 = s._left.Position;
				int y1 = s._top.Position;
				// A control spans from its first band's start to its last band's end, covering the
				// splitters between them.
				int x2 = s._right.Position + s._right.Size;
				int y2 = s._bottom.Position + s._bottom.Size;

				// resize and position the control
				Rectangle rc = new Rectangle(x1, y1, x2 - x1, y2 - y1);
				int selStart = 0, selLength = 0;

				// combo boxes kill text selection
				ComboBox combo = s._ctl as ComboBox;
				// Setting the bounds of an editable combo box loses its text selection, so it is
				// saved first and put back after.
				if (combo != null && combo.DropDownStyle == ComboBoxStyle.DropDown)
				{
					selStart = combo.SelectionStart;
					selLength = combo.SelectionLength;
				}

				s._ctl.Bounds = rc;

				if (combo != null && combo.DropDownStyle == ComboBoxStyle.DropDown)
				{
					combo.SelectionStart = selStart;
					// The selection length is kept only when the combo has focus; otherwise it is
					// cleared so no text shows as selected.
					combo.SelectionLength = combo.Focused ? selLength : 0;
				}
			}
			if (resume) ResumeLayout(true);

			// done, restore state
			_autoSize = oldAutoSize;
		}

		#endregion

		#region cursor stuff

		internal void SetCursor(Cursor cursor)
		{
			if (DesignMode)
			{
				if (cursor == null)
					cursor = Cursors.Default;
				// In design mode Cursor.Current is used, so the Cursor property the user set is
				// left alone.
				if (Cursor.Current != cursor)
					Cursor.Current = cursor;
			}
			else
			{
				if (cursor == null)
					cursor = _userCursor;
				if (cursor == null)
					cursor = Cursors.Default;
				if (base.Cursor != cursor)
					base.Cursor = cursor;
			}
		}
		[DefaultValue(typeof(Cursor), "Default")]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				// Null is ignored so the user's cursor is never cleared; it is stored so SetCursor
				// can go back to it after a drag.
				if (value != null)
				{
					_userCursor = value;
					base.Cursor = value;
				}
			}
		}

		#endregion

		internal void DrawMarquee(Rectangle rc)
		{
			// The marquee is drawn on the screen and clipped to the parent and grandparent client
			// areas, so it never shows outside them.
			Rectangle rcMarquee = RectangleToScreen(rc);

			if (Parent != null)
			{
				Rectangle r = Parent.RectangleToScreen(Parent.ClientRectangle);
				rcMarquee.Intersect(r);
				Control p = Parent.Parent;
				if (p != null)
				{
					r = p.RectangleToScreen(p.ClientRectangle);
					rcMarquee.Intersect(r);
				}
			}

			// A reversible fill undoes itself when drawn again over the same rectangle, so calling
			// this twice erases the marquee.
			ControlPaint.FillReversibleRectangle(rcMarquee, Color.Black);
		}

		internal void _OnSplitterMoving(C1SizerEventArgs e)
		{
			OnSplitterMoving(e);
		}

		internal void _OnSplitterMoved(C1SizerEventArgs e)
		{
			OnSplitterMoved(e);
		}

		#endregion

		#region image properties

		/// <summary>
		/// Gets or sets the image displayed in the control.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Image")]
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.Image", "Gets or sets the image displayed in the control.")]
		[DefaultValue(null)]
		public Image Image
		{
			get { return _style.BackImage; }
			set
			{
				_style.BackImage = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the alignment used to render the image.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Image")]
		[DefaultValue(ImageAlignment.CenterCenter)]
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.ImageAlignment", "Gets or sets the alignment used to render the image.")]
        public ImageAlignment ImageAlignment
        {
			get { return _style.BackImageAlignment; }
			set
			{
				_style.BackImageAlignment = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the scaling used to render the image.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "Image")]
		[DefaultValue(ImageScaling.Clip)]
		[C1.Win.Localization.C1Description(typeof(Strings), "Sizer.ImageScaling", "Gets or sets the scaling used to render the image.")]
        public ImageScaling ImageScaling
        {
			get { return _style.BackImageScaling; }
			set
			{
				_style.BackImageScaling = value;
				Invalidate();
			}
		}

		#endregion
	}

	#region internal classes

	/// <summary>
	/// Holds the bands a child control's four edges are tied to; SnapToGrid sets the control's
	/// bounds from them.
	/// </summary>
	internal class Snapper
	{
		internal Control _ctl;
		internal Row _top, _bottom;
		internal Column _left, _right;

		internal Snapper(Grid grid, Control ctl)
		{
			_ctl = ctl;

			// map control edges to rows and columns
			_top = grid.Rows[grid.Rows.Count - 1];
			_bottom = grid.Rows[grid.Rows.Count - 1];
			// The scan runs from the last band to the first, so each edge ends up on the first
			// band whose end is at or past it. An edge past every band stays on the last one.
			for (int i = grid.Rows.Count - 1; i >= 0; i--)
			{
				Row r = grid.Rows[i];
				int pos = r.Position + r.Size;
				if (pos >= ctl.Top) _top = r;
				if (pos >= ctl.Bottom) _bottom = r;
			}
			_left = grid.Columns[grid.Columns.Count - 1];
			_right = grid.Columns[grid.Columns.Count - 1];
			for (int i = grid.Columns.Count - 1; i >= 0; i--)
			{
				Column c = grid.Columns[i];
				int pos = c.Position + c.Size;
				if (pos >= ctl.Left) _left = c;
				if (pos >= ctl.Right) _right = c;
			}

			// make corrections for resizing 
			if (_top.Index < _bottom.Index && ctl.Top > _top.Position + _top.Size / 2)
				_top = grid.Rows[_top.Index + 1];
			if (_top.Index < _bottom.Index && ctl.Bottom < _bottom.Position + _bottom.Size / 2)
				_bottom = grid.Rows[_bottom.Index - 1];
			if (_left.Index < _right.Index && ctl.Left > _left.Position + _left.Size / 2)
				_left = grid.Columns[_left.Index + 1];
			if (_left.Index < _right.Index && ctl.Right < _right.Position + _right.Size / 2)
				_right = grid.Columns[_right.Index - 1];
		}
	}

	#endregion
}
