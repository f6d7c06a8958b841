/*
 * Hosts child controls on a grid of row and column bands and keeps each child's bounds matched to
 * the cells it covers. When the control is resized, its padding or splitter width changes, or the
 * grid definition is applied, the Grid recomputes band positions and SnapToGrid moves every
 * recorded child. AddControlDescriptors, reached through the ILayoutHost reference in _parent,
 * rebuilds the list of ControlCellRange entries, one per child. That rebuild is skipped while
 * layout is suspended or AutoSizeMode is not Grid. Mouse input is forwarded to the Grid for
 * splitter dragging, and background, border and image drawing is delegated to a Style object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections;
using C1.Win.C1Sizer.Localization;

namespace C1.Win.C1Sizer
{
	/// Represents a container control with a powerful grid layout manager that extends the basic layout capabilities provided by the .NET framework.
	[
	Designer( typeof( SizerDesigner ) ),
	DefaultProperty( "AutoSizeMode" ),
	ToolboxBitmap( typeof( C1Sizer ), "C1Sizer.png" ),
	LicenseProvider( typeof( LicenseProvider ) )
	]
	[C1Description("C1Sizer", "Represents a container control with a powerful grid layout manager that extends the basic layout capabilities provided by the .NET framework")]
	public class C1Sizer : Control, ILayoutHost, IClientArea, ISupportInitialize
	{
		/// Fired when the user clicks a splitter and starts resizing a band (row or column) on the layout grid.
		[C1Description("Sizer.SplitterMoving", "Fired when the user clicks a splitter and starts resizing a band (row or column) on the layout grid.")]
		public event C1SizerEventHandler SplitterMoving;
		/// Fired when the user finishes resizing a band (row or column) by dragging a splitter bar.
		[C1Description("Sizer.SplitterMoved", "Fired when the user finishes resizing a band (row or column) by dragging a splitter bar.")]
		public event C1SizerEventHandler SplitterMoved;

		/// <summary>
		/// Holds this instance typed as ILayoutHost, so code here can call the explicitly
		/// implemented AddControlDescriptors, which is not reachable through a plain class
		/// reference.
		/// </summary>
		ILayoutHost _parent;

		///  Initializes a new instance of the <see cref="C1Sizer"/> class.
		public C1Sizer()
		{
			_parent = this;
			// Runs first, before any field or sub-object is created.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Sizer), this);
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
			// The real background color, image and padding live in _style; base.BackColor is kept
			// Transparent so the control does not paint over the style.
			_style = new Style();
			_style.BackImageScaling = ImageScaling.Clip;
			_style.BackImageAlignment = ImageAlignment.CenterCenter;
			_style.Border = new Padding( 0 );
			this.Gradient = new Gradient(this);
			this.Border = new Border(this);
			this.Grid = new Grid(this);
			_snapControls = new ArrayList();
			_layoutMode = AutoSizeEnum.Grid;
			_splitterWidth = 4;
			// Set to true only after Grid and _snapControls exist, so GridDefinition assignments
			// from here on are applied at once instead of being deferred.
			_initialized = true;
			ImeMode = ImeMode.Inherit;
			Padding = new Padding(4);
			base.BackColor = Color.Transparent;
		}

		/// Defers applying the grid definition until EndInit is called.
		public void BeginInit()
		{
			// While false, GridDefinition only stores the assigned string in _tempGridDefinition.
			_initialized = false;
		}

		/// Applies the grid definition after the initialization is finished.
		public void EndInit()
		{
			_initialized = true;
			// Applies the stored string; if none was assigned it is null and the setter returns
			// without changing the grid.
			GridDefinition = _tempGridDefinition;
		}

		/// <summary>
		/// Set only by the hiding SuspendLayout/ResumeLayout below; calls made through a Control
		/// reference reach the base methods and leave it unchanged.
		/// </summary>
		private bool _suspended = false;
		/// <see cref="Control.SuspendLayout"/>
		public new void SuspendLayout()
		{
			_suspended = true;
			base.SuspendLayout ();
		}

		/// <see cref="Control.ResumeLayout(bool)"/>
		public new void ResumeLayout()
		{
			_suspended = false;
			// The flag is cleared first because AddControlDescriptors returns early while it is
			// set; the descriptors are rebuilt from the controls as they are now.
			_parent.AddControlDescriptors();
			base.ResumeLayout();
		}

		/// <see cref="Control.ResumeLayout(bool)"/>
		public new void ResumeLayout( bool performLayout )
		{
			_suspended = false;
			_parent.AddControlDescriptors();
			base.ResumeLayout(performLayout);
		}

		/// Gets the grid to which child controls are attached.
		[Browsable (false), C1Description("Sizer.Grid", "Gets the grid to which child controls are attached.")]
		public Grid Grid
		{
			get;
		}

		/// Gets or sets the spacing between panes on the layout grid.
		[C1Description("Sizer.SplitterWidth", "Gets or sets the spacing between panes on the layout grid.")]
		[DefaultValue( 4 )]
		public int SplitterWidth
		{ 
			get { return _splitterWidth; }
			set
			{
				// Negative widths are clamped to 0, and an unchanged value skips the relayout.
				if ( value < 0 )
					value = 0;
				if ( _splitterWidth != value )
				{
					_splitterWidth = value;
					this.Grid.UpdateLayout();
					SnapToGrid();
				}
			}
		}

		/// Gets or sets the mode to layout child controls.
		[C1Description("Sizer.AutoSizeMode", "Gets or sets the mode to layout child controls.")]
		[DefaultValue( AutoSizeEnum.Grid )]
		public AutoSizeEnum AutoSizeMode
		{
			get { return _layoutMode; }
			set 
			{ 
				if ( _layoutMode != value )
				{
					_layoutMode = value;
					// Switching into Grid mode records every child's current cell range and then
					// snaps it; switching to another mode leaves all children where they are.
					if ( _layoutMode == AutoSizeEnum.Grid )
					{
						_parent.AddControlDescriptors();
						SnapToGrid();
					}
				}
			}
		}

		/// <exclude/>
		[DefaultValue( "" ), Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )]
		public string GridDefinition
		{
			// The format is the row definition, a tab, then the column definition.
			get { return Rows.GetDefinition() + "\t" + Columns.GetDefinition(); }
			set
			{
				if ( !_initialized )
				{
					// Deferred until EndInit.
					_tempGridDefinition = value;
					return;
				}

				if ( string.IsNullOrEmpty(value) )
					return;

				try
				{
					// a[0] is passed to Rows and a[1] to Columns; any exception in this block is
					// caught and ignored.
					string[] a = value.Split('\t');
					Rows.SetDefinition( a[ 0 ] );
					Columns.SetDefinition( a[ 1 ] );
					// Band positions are recomputed before descriptors are rebuilt and controls
					// snapped.
					this.Grid.UpdateLayout();
					_parent.AddControlDescriptors();
					SnapToGrid();
				}
				catch {}
			}
		}

		/// Gets the Gradient object that controls gradient color, mode, blend, and gamma correction.
		[C1Category("Gradient"), C1Description("Sizer.Gradient", "Gets the Gradient object that controls gradient color, mode, blend, and gamma correction."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Gradient Gradient { get; }

		/// Gets the Border object that controls border thickness, color, and corner radii.
		[C1Description("Sizer.Border", "Gets the Border object that controls border thickness, color, and corner radii."), 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border { get; }

		#region Public methods

		/// <summary>
		/// Adds a control to the sizer and positions it on the grid.
		/// </summary>
		/// <param name="ctl">Control to be added.</param>
		/// <param name="row">Zero-based index of the control's row.</param>
		/// <param name="col">Zero-based index of the control's column.</param>
		/// <param name="rowSpan">Number of rows used by the control.</param>
		/// <param name="colSpan">Number of columns used by the control.</param>
		public void AddControl( Control ctl, int row, int col, int rowSpan, int colSpan )
		{
			this.Controls.Add( ctl );
			// Bounds come from the current band layout; a later rebuild of descriptors picks up
			// the control's new cell range.
			ctl.Bounds = this.GetCellBounds( row, col, rowSpan, colSpan );
		}
		
		/// <summary>
		/// Adds a control to the sizer and positions it in a single grid cell.
		/// </summary>
		/// <param name="ctl">Control to be added.</param>
		/// <param name="row">Zero-based index of the control's row.</param>
		/// <param name="col">Zero-based index of the control's column.</param>
		public void AddControl( Control ctl, int row, int col )
		{
			this.AddControl( ctl, row, col, 1, 1 );
		}

		/// <summary>
		/// Returns the intersection of the union of the spanned row rectangles with the union of
		/// the spanned column rectangles. A span of 1 or less uses only the starting band.
		/// </summary>
		public Rectangle GetCellBounds( int row, int col, int rowSpan, int colSpan )
		{
			Rectangle rc1 = this.Rows[ row ].Bounds;
			if ( rowSpan > 1 )
			{
				rc1 = Rectangle.Union( rc1, this.Rows[ row + rowSpan - 1 ].Bounds);
			}
			
			Rectangle rc2 = this.Columns[ col ].Bounds;
			if ( colSpan > 1 )
			{
				rc2 = Rectangle.Union( rc2, this.Columns[ col + colSpan - 1 ].Bounds);
			}

			return Rectangle.Intersect(rc1, rc2);
		}
		
		public Rectangle GetCellBounds( int row, int col )
		{
			return this.GetCellBounds( row, col, 1, 1 );
		}

		public Point GetCellAtPoint( Point pt )
		{
			Point pos = Point.Empty;
			// Scanning starts at the left inner edge; each column adds its size plus one splitter.
			// Example: padding 4, column sizes 100, 50, 80, splitter 4, x = 110: after column 0
			// offset is 108, not past 110, after column 1 it is 162, so X = 1.
			int offset = Padding.Left + Border.Thickness.Left;
			
			// A point past the last band returns the last band for that axis.
			for (pos.X = 0; pos.X < Columns.Count - 1; pos.X ++ )
			{
				offset += Columns[pos.X].Size + SplitterWidth;
				if (offset > pt.X)
					break;
			}
			
			offset = Padding.Top + Border.Thickness.Top;
			// Same scan for rows; the returned Point holds the column index in X and the row index
			// in Y. Points before the first band give 0.
			for (pos.Y = 0; pos.Y < Rows.Count - 1; pos.Y ++ )
			{
				offset += Rows[pos.Y].Size + SplitterWidth;
				if (offset > pt.Y)
					break;
			}

			return pos;
		}
		
		public Point GetCellAtPoint( int x, int y )
		{
			return GetCellAtPoint( new Point(x, y) ); 
		}

		public Control GetControlAtCell( int row, int col )
		{
			Rectangle cell = this.GetCellBounds( row, col );
			// Shrinking by half the width and height on each side leaves a near-empty rectangle at
			// the cell centre (a 100x40 cell becomes 0x0 at its middle). The first child in
			// Controls order whose bounds contain that centre is returned.
			cell.Inflate( -cell.Width/2, -cell.Height/2 );
			
			foreach ( Control ctl in Controls )
			{
				if ( ctl.Bounds.Contains( cell ) )
					return ctl;
			}
			return null;
		}
		#endregion
		#region Overriding methods

		/// <exclude/>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (Parent != null)
			{
				// The handler removes itself on the parent's first Layout event, so it runs only
				// once.
				Parent.Layout += new LayoutEventHandler(OnParentLayout);
			}
		}

		private void OnParentLayout(object sender, LayoutEventArgs e)
		{
			if (Parent != null)
			{
				Parent.Layout -= new LayoutEventHandler(OnParentLayout);
			}
		}

		/// <exclude/>
		protected override void OnPaint( PaintEventArgs e )
		{
			// Background and border are drawn first; grid lines are overlaid only at design time,
			// and children draw on top.
			_style.Render( e.Graphics, ClientRectangle );
			if ( this.DesignMode && this.Grid != null )
				this.Grid.PaintGrid( e );
			base.OnPaint (e);
		}

		/// <exclude/>
		protected override void OnSizeChanged(EventArgs e)
		{
			this.Grid.UpdateLayout();
			SnapToGrid();
			base.OnSizeChanged(e);
		}

		/// <exclude/>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Grid.HandleMouseDown( e );
			base.OnMouseDown (e);
		}
		/// <exclude/>
		protected override void OnMouseUp( MouseEventArgs e )
		{
			this.Grid.HandleMouseUp( e );
			base.OnMouseUp(e);
		}
		/// <exclude/>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			this.Grid.HandleMouseMove( e );
			base.OnMouseMove (e);
		}
		/// <exclude/>
		protected override void OnMouseLeave( EventArgs e )
		{
			// Leaving the control restores the resting cursor and ends any splitter drag.
			ApplyCursor( null );
			Grid.DraggingSplitter = null;
			base.OnMouseLeave(e);
		}

		/// <exclude/>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Moving or resizing a child fires InvalidateLayout, which in Grid mode rebuilds all
			// descriptors and snaps every child again.
			e.Control.LocationChanged += new EventHandler(InvalidateLayout);
			e.Control.SizeChanged += new EventHandler(InvalidateLayout);
			InvalidateLayout(this, EventArgs.Empty);
			if (DesignMode)
				Invalidate();
			base.OnControlAdded(e);
		}

		/// <exclude/>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			// The handlers are detached so a removed control no longer triggers relayout here; its
			// stale descriptor is dropped on the next SnapToGrid.
			e.Control.LocationChanged -= new EventHandler(InvalidateLayout);
			e.Control.SizeChanged -= new EventHandler(InvalidateLayout);
			if (DesignMode)
				Invalidate();
			base.OnControlRemoved(e);
		}

		void InvalidateLayout(object o, EventArgs e)
		{
			if (AutoSizeMode == AutoSizeEnum.Grid)
			{
				_parent.AddControlDescriptors();
				SnapToGrid();
			}
		}

		/// Raises the <see cref="SplitterMoving"/> event.
		protected virtual void OnSplitterMoving(C1SizerEventArgs e)
		{
			SplitterMoving?.Invoke(this, e);
		}

		/// Raises the <see cref="SplitterMoved"/> event.
		protected virtual void OnSplitterMoved(C1SizerEventArgs e)
		{
			SplitterMoved?.Invoke(this, e);
		}

		/// Moves child controls so that they fit the grid.
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void SnapToGrid()
		{
			if (AutoSizeMode != AutoSizeEnum.Grid)
				return;
			// With at most one row and one column there is nothing to snap.
			if (Rows.Count <= 1 && Columns.Count <= 1)
				return;

			bool wasSuspended = _suspended;
			if (!wasSuspended)
				SuspendLayout();

			// Setting the mode to None while children move makes InvalidateLayout, fired by each
			// Bounds change, do nothing, and makes the AddControlDescriptors call inside
			// ResumeLayout return early, so the list being iterated is not rebuilt mid-loop.
			_layoutMode = AutoSizeEnum.None;
		
			for (int i = 0; i < _snapControls.Count; i++)
			{
				ControlCellRange ctrlDesc = _snapControls[i] as ControlCellRange;
				if (ctrlDesc == null || ctrlDesc.Control.Parent != this)
				{
					// Entries for controls no longer parented here are removed, and i is stepped
					// back so the next entry is not skipped.
					_snapControls.RemoveAt(i--);
					continue;
				}
				int x = ctrlDesc.LeftColumn.Position;
				int y = ctrlDesc.TopRow.Position;
				// The target rectangle runs from the left column's position to the right edge of
				// the right column, and likewise for rows.
				int right = ctrlDesc.RightColumn.Position + ctrlDesc.RightColumn.Size;
				int bottom = ctrlDesc.BottomRow.Position + ctrlDesc.BottomRow.Size;
				Rectangle rc = new Rectangle(x, y, right - x, bottom - y);
				int selectionStart = 0, selectionLength = 0;
				ComboBox cb = ctrlDesc.Control as ComboBox;
				// For DropDown-style combo boxes the text selection is saved before the resize and
				// put back afterwards; an unfocused combo gets a zero-length selection.
				if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown)
				{
					selectionStart = cb.SelectionStart;
					selectionLength = cb.SelectionLength;
				}

				ctrlDesc.Control.Bounds = rc;

				if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown)
				{
					cb.SelectionStart = selectionStart;
					cb.SelectionLength = cb.Focused ? selectionLength : 0;
				}
			}

			// Layout is resumed only if this call suspended it, so an outer SuspendLayout stays in
			// effect.
			if (!wasSuspended)
				ResumeLayout(true);

			_layoutMode = AutoSizeEnum.Grid;
		}

		internal void ApplyCursor( Cursor value )
		{
			if ( this.DesignMode )
			{
				// In design mode the global Cursor.Current is set, falling back to the default
				// cursor.
				if ( value == null )
					value = Cursors.Default;
				if ( System.Windows.Forms.Cursor.Current != value )
					System.Windows.Forms.Cursor.Current = value;
			}
			else
			{
				if ( value == null )
					value = _myCursor;
				if ( value == null )
					value = Cursors.Default;
				if ( base.Cursor != value )
					base.Cursor = value;
			}
		}
		#endregion

		/// Gets or sets the background color.
		[C1Category( "Gradient" )]
		[DefaultValue( typeof(Color),"Transparent" )]
		[C1Description("Sizer.BackColor", "Gets or sets the background color.")]
		public Color BackColor
		{
			get { return _style.BackColor; }
			set
			{
				if (value != _style.BackColor)
				{
					_style.BackColor = value;
					Invalidate();
					// base.BackColor stays Transparent. If it already is, setting it would change
					// nothing, so BackColorChanged is raised directly; otherwise resetting it to
					// Transparent raises the event.
					if (base.BackColor == Color.Transparent)
						OnBackColorChanged(EventArgs.Empty);
					else
						base.BackColor = Color.Transparent;
				}
			}
		}

		/// Gets or sets the padding between the control border and its content.
		[C1Category("Border")]
		[DefaultValue(typeof(Padding), "4, 4, 4, 4")]
		[C1Description("Sizer.Padding", "Gets or sets the padding between the control border and its content.")]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		protected override void OnPaddingChanged( EventArgs e )
		{ 
			// The style's padding is kept equal to the control's, and the grid is recomputed for
			// the new content area.
			_style.Padding = Padding;
			this.Grid.UpdateLayout();
			SnapToGrid();
			base.OnPaddingChanged (e);
		}

		// this is an accessor for the Grid.
		internal IBandCollection Rows { get { return this.Grid.Rows; } }
		internal IBandCollection Columns { get { return this.Grid.Columns; } }

		/// <exclude/>
		[Browsable (false),
		EditorBrowsable( EditorBrowsableState.Never ),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style Style
		{
			get { return _style; }
			set 
			{ 
				_style = value; 
				Invalidate();
			}
		}

		#region ILayoutHost implementation

		void ILayoutHost.LayoutChanged()
		{
			this.Grid.UpdateLayout();
			SnapToGrid();
		}

		void ILayoutHost.AddControlDescriptors()
		{
			// Skipped outside Grid mode, including while SnapToGrid has set the mode to None.
			if (_layoutMode != AutoSizeEnum.Grid)
				return;

			// Skip while layout is suspended.
			if (_suspended)
				return;

			// The list is rebuilt from scratch, one entry per child in Controls order.
			_snapControls.Clear();
			foreach ( Control ctl in Controls )
			{
				_snapControls.Add( new ControlCellRange( this.Grid, ctl ) );
			}
		}

		Size IClientArea.ClientSize
		{
			get { return ClientSize; }
		}

		Rectangle IClientArea.ClientRectangle
		{
			get { return ClientRectangle; }
		}

		Control.ControlCollection IClientArea.Controls
		{
			get { return Controls; }
		}

		void IClientArea.Invalidate()
		{
			Invalidate();
		}

		#endregion // of ILayoutHost implementation

		#region Private Fields
		private Cursor _myCursor;
		/// <summary>
		/// Set to None only for the duration of SnapToGrid.
		/// </summary>
		private AutoSizeEnum _layoutMode;
		private bool _initialized;
		/// <summary>
		/// Holds ControlCellRange entries that SnapToGrid reads and prunes.
		/// </summary>
		private ArrayList _snapControls;
		private string _tempGridDefinition;
		private int _splitterWidth;
		private Style _style;
		#endregion
		#region Public properties
		[DefaultValue( typeof(Cursor), "Default" )]
		public override Cursor Cursor
		{
			get { return base.Cursor; } 
			set
			{ 
				// Null is ignored, so _myCursor always keeps the last real cursor for ApplyCursor
				// to fall back to.
				if (value != null)
				{
					_myCursor = value;
					base.Cursor = value;
				}
			}
		}

		internal void DrawReversibleOutline( Rectangle rc )
		{
			Rectangle rect = RectangleToScreen( rc );
			if (Parent != null)
			{
				// The outline is clipped to the screen rectangles of the parent and the
				// grandparent client areas. FillReversibleRectangle inverts screen pixels, so
				// drawing the same rectangle twice erases it.
				Rectangle parRect = Parent.RectangleToScreen(Parent.ClientRectangle);
				rect.Intersect(parRect);
				Control parentPar = Parent.Parent;
				if (parentPar != null)
				{
					parRect = parentPar.RectangleToScreen(parentPar.ClientRectangle);
					rect.Intersect(parRect);
				}
			}
			ControlPaint.FillReversibleRectangle( rect, Color.Black );
		}

		internal void RaiseSplitterMoving(C1SizerEventArgs e)
		{
			OnSplitterMoving( e );
		}
		internal void RaiseSplitterMoved(C1SizerEventArgs e)
		{
			OnSplitterMoved( e );
		}

		/// Gets or sets the image displayed in the control.
		[C1Category("Image")]
		[C1Description("Sizer.Image", "Gets or sets the image displayed in the control.")]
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

		/// Gets or sets the alignment used to render the image.
		[C1Category("Image")]
		[DefaultValue(ImageAlignment.CenterCenter)]
		[C1Description("Sizer.ImageAlignment", "Gets or sets the alignment used to render the image.")]
		public ImageAlignment ImageAlignment
		{
			get { return _style.BackImageAlignment; }
			set
			{
				_style.BackImageAlignment = value;
				Invalidate();
			}
		}

		/// Gets or sets the scaling used to render the image.
		[C1Category("Image")]
		[DefaultValue(ImageScaling.Clip)]
		[C1Description("Sizer.ImageScaling", "Gets or sets the scaling used to render the image.")]
		public ImageScaling ImageScaling
		{
			get { return _style.BackImageScaling; }
			set
			{
				_style.BackImageScaling = value;
				Invalidate();
			}
		}

		/// <exclude/>
		[Browsable (false),
		EditorBrowsable( EditorBrowsableState.Never ),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete ("This property is obsolete, it has been replaced by AutoSizeMode."),
		DefaultValue( AutoSizeEnum.Grid )]
		public AutoSizeEnum AutoSize
		{
			get { return AutoSizeMode; }
			set { AutoSizeMode = value; }
		}
		#endregion
		#region Hidden properties

		/// <exclude/>
		[Browsable (false),
		EditorBrowsable( EditorBrowsableState.Never )]
		public override Font Font
		{
			get	{ return base.Font;	}
			set	{ base.Font = value; }
		}

		/// <exclude/>
		[Browsable (false),
		EditorBrowsable( EditorBrowsableState.Never )]
		public override Color ForeColor
		{
			get	{ return base.ForeColor; }
			set	{ base.ForeColor = value; }
		}
		#endregion
		#region Licensing
		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )] // for internal use only
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox( this );
		}
		#endregion
		#region Not supported

		/// <exclude/>
		protected override bool ScaleChildren
		{ 
			// Children are not rescaled by form autoscaling; their bounds come from the grid.
			get { return false; }
		}
	
		#endregion
		#region Obsolete properties

		/// <exclude/>
		[C1Description("Sizer.BorderWidth", "Gets or sets the width of the area around the layout grid."), 
		DefaultValue(0),
		Obsolete("Use Padding instead."),
		Browsable(false), 
		EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), 
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public int BorderWidth
		{
			// Reads only the top padding; the setter clamps negatives to 0 and applies the value
			// to all four sides.
			get { return Padding.Top; }
			set 
			{
				if ( value < 0 )
					value = 0;
				Padding = new Padding( value );
			}
		}

		/// <exclude/>
		[Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never), 
		Obsolete("Please use the Border property instead."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BorderStyle BorderStyle
		{
			// Always reads as None; the setter only writes the Border object, and Fixed3D gives a
			// 2-pixel top and left edge and a 1-pixel right and bottom edge.
			get { return BorderStyle.None; }
			set 
			{
				switch (value)
				{
					case BorderStyle.Fixed3D:
						Border.Color = SystemColors.ControlDarkDark;
						Border.Thickness = new Padding(2, 2, 1, 1);
						break;
					case BorderStyle.FixedSingle:
						Border.Color = Color.Black;
						Border.Thickness = new Padding(1, 1, 1, 1);
						break;
					case BorderStyle.None:
						Border.Thickness = new Padding(0, 0, 0, 0);
						break;
				}
			}
		}
		#endregion
} // C1Sizer class
} // namespace
