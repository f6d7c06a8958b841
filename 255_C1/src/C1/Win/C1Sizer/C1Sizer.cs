using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Localization;
using System;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Represents an <see cref="Control"/> with a <see cref="Grid"/> layout manager that extends the basic
	/// layout capabilities provided by the .NET framework.
	/// </summary>
    [System.Drawing.ToolboxBitmapAttribute(typeof(C1Sizer), "C1Sizer.png")]
    [C1Description(typeof(Strings), "C1Sizer", "Represents a container control with a powerful grid layout manager that extends the basic layout capabilities provided by the .NET framework"), DefaultProperty("AutoSizeMode"), Designer(typeof(C1.Win.C1Sizer.Design.SizerDesigner)), LicenseProvider(typeof(LicenseProvider))]
    public class C1Sizer : Control, ISupportInitialize
    {
        #region ** fields

        internal AutoSizeEnum _autoSize;
        
        /// <summary>
        /// False between BeginInit and EndInit; while false, GridDefinition is stored and applied
        /// in EndInit.
        /// </summary>
        bool _instantiated;
        Grid _grid;
        ArrayList _cells = null;
        string _loadstate;
        internal int _splitterWidth;
        Cursor _cursor;
        Style _style;
        Gradient _gradient;
        Border _border;

        // reflect a call to SuspendLayout()
        bool _layoutSuspended;

        #endregion

        #region ** about box

        /// <summary>
        /// Displays the product information dialog.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when the user clicks a splitter and starts resizing a band on the layout grid.
        /// </summary>
        [C1Description(typeof(Strings), "Sizer.SplitterMoving", "Fired when the user clicks a splitter and starts resizing a band (row or column) on the layout grid.")]
        public event C1SizerEventHandler SplitterMoving;

        /// <summary>
        /// Occurs when the user finishes resizing a band by dragging a splitter bar.
        /// </summary>
        [C1Description(typeof(Strings), "Sizer.SplitterMoved", "Fired when the user finishes resizing a band (row or column) by dragging a splitter bar.")]
        public event C1SizerEventHandler SplitterMoved;

        #endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Sizer"/> class.
		/// </summary>
        public C1Sizer()
            : base()
        {
            // Runs before any field is set up.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Sizer), this);

            // flicker-free
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);

            _style = new Style();
            _style.BackImageScaling = ImageScaling.Clip;
            _style.BackImageAlignment = ImageAlignment.CenterCenter;
            _style.Border = new Padding(0);
            _gradient = new Gradient(this);
            _border = new Border(this);

			// initialize grid
            _grid = new Grid(this); 

            // prepare children
            _cells = new ArrayList();

            // some properties
            _autoSize = AutoSizeEnum.Grid;
            _splitterWidth = 4;
            _instantiated = true;
            this.ImeMode = System.Windows.Forms.ImeMode.Inherit;

            // apply padding to background style
            this.Padding = new Padding(4); // constructor calls OnPaddingChanged

            // take care of background color
            base.BackColor = Color.Transparent;
        }

  #endregion ** ctor

		#region ** ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            _instantiated = false;
        }

        void  ISupportInitialize.EndInit()
        {
            _instantiated = true;
            // Applies the definition stored during initialization; a null or empty one is ignored
            // by the setter.
            this.GridDefinition = _loadstate;
        }

        #endregion
        
        #region ** Grid's layout management

		#region ** Grid'ing API
		
		/// <summary>
		/// Gets the grid to which child controls are attached.
		/// The <see cref="Grid"/> is the layout engine for the inscribing control.
		/// </summary>
		[
		C1Description(typeof(Strings), "Sizer.Grid", "Gets the grid to which child controls are attached."),
		Browsable(false)
		]
		public Grid Grid
		{
			get { return _grid; }
		}

		#endregion

  #endregion

		#region ** suspending/resuming

		/// <summary>
		/// Suspends the layout engine.
		/// </summary>
		public new void SuspendLayout()
		{
			// While set, UpdateCells does nothing and SnapToGrid does not suspend again.
			_layoutSuspended = true;
			base.SuspendLayout();
		}

		/// <summary>
		/// Resumes the layout engine.
		/// </summary>
		public new void ResumeLayout()
		{
			_layoutSuspended = false;
			// The flag is cleared first because UpdateCells returns early while it is set.
			UpdateCells();
            base.ResumeLayout();
		}

        /// <summary>
        /// Resumes the layout engine.
        /// </summary>
        public new void ResumeLayout(bool performLayout)
        {
            _layoutSuspended = false;
            UpdateCells();
            base.ResumeLayout(performLayout);
        }


		#endregion

		#region ** features

		/// <summary>
		/// Gets or sets the width of the area around the layout grid.
		/// The <see cref="BorderWidth"/> property affects the positions of its child controls.
		/// </summary>
		[
		C1Description(typeof(Strings), "Sizer.BorderWidth", "Gets or sets the width of the area around the layout grid."),
		DefaultValue(0),
		EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
        Obsolete("Use Padding instead.")
		]
		public int BorderWidth
		{
			get { return this.Padding.Top; }
			set 
			{ 
				// Negative values are clamped to zero, and the single value is applied to all four
				// sides.
				if (value < 0) value = 0;
                this.Padding = new Padding(value); 
			}
		}


		/// <summary>
		/// Gets or sets the spacing between panes on the layout grid.
		/// </summary>
		[
		C1Description(typeof(Strings), "Sizer.SplitterWidth", "Gets or sets the spacing between panes on the layout grid."),
		DefaultValue(4)
		]
		public int SplitterWidth
		{
			get { return _splitterWidth; }
			set { 
				if (value < 0) value = 0;
				_splitterWidth = value;
				// The splitter width changes band positions, so the layout is rebuilt before
				// controls are moved.
				_grid.UpdateLayout();
				this.SnapToGrid();
			}
		}

		/// <summary>
		/// Gets or sets the mode to layout child controls.
		/// Figures out how the <see cref="Grid"/> adjusts its children controls.
		/// </summary>
		[
		C1Description(typeof(Strings), "Sizer.AutoSizeMode", "Gets or sets the mode to layout child controls."),
		DefaultValue(AutoSizeEnum.Grid)
		]
		public AutoSizeEnum AutoSizeMode
		{
		  get { return _autoSize; }
		  set 
		  {
			  _autoSize = value; 
			  // Other modes leave children where they are.
			  if (_autoSize == AutoSizeEnum.Grid)
			  {
				  UpdateCells();
				  SnapToGrid();
			  }
		  }
		}

		/// <summary>
		/// Gets or sets the mode to layout child controls.
		/// Figures out how the <see cref="Grid"/> adjusts its children controls.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(AutoSizeEnum.Grid),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("This property is obsolete, it has been replaced by AutoSizeMode.")
		]
		public AutoSizeEnum AutoSize
		{
			get { return AutoSizeMode; }
			set { AutoSizeMode = value; }
		}


		/// <summary>
		/// Serializes the <see cref="Grid"/> object.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(""),
		Browsable(false)
		]
		public string GridDefinition
		{
			get
			{
			  // Rows and columns are serialized separately and joined by a tab, which the setter
			  // splits on.
			  return string.Format("{0}\t{1}", this._grid.Rows.Serialize(), this._grid.Columns.Serialize());				
			}
			set
			{
				// During initialization the grid may not be ready, so the string is kept for
				// EndInit.
				if (!_instantiated)
				  _loadstate = value;
				else
				{
                    if (value == null || value.Length == 0)
                        return;

					try 
					{
						// A string without a tab makes first[1] throw; the catch drops the whole
						// value.
						string[] first = value.Split('\t');
						_grid.Rows.Deserialize(first[0]);
						_grid.Columns.Deserialize(first[1]);
                        _grid.UpdateLayout();
                        UpdateCells();
                        SnapToGrid();
					} 
					catch {  
                        // string must have proper format otherwise it will be skipped
					}
				}
			}
		}

        /// <summary>
        /// Gets the Gradient object that controls gradient color, mode, blend, and gamma correction.
        /// </summary>
        [
        C1Description(typeof(Strings), "Sizer.Gradient", "Gets the Gradient object that controls gradient color, mode, blend, and gamma correction."),
        C1Category(typeof(Strings), "Gradient"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Gradient Gradient { get { return _gradient; } }

        /// <summary>
        /// Gets the Border object that controls border thickness, color, and corner radii.
        /// </summary>
        [
        C1Description(typeof(Strings), "Sizer.Border", "Gets the Border object that controls border thickness, color, and corner radii."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Border Border { get { return _border; } }

        /// <summary>
        /// Specifies the explicit border style for the <see cref="C1Sizer"/>.
        /// This is provided only for backwards compatibility.
        /// Use the <see cref="Border"/>.<see cref="Border.Thickness"/> property to draw a border around
        /// the <see cref="C1Sizer"/>, and use <see cref="Border"/>.<see cref="Border.Color"/> 
        /// to control the color of the border.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Obsolete("Please use the Border property instead.")
        ]
        public System.Windows.Forms.BorderStyle BorderStyle
        {
            // The getter always reports None; the setter only translates the value into Border
            // settings.
            get { return BorderStyle.None; }
            set 
            {
                switch (value)
                {
                    case System.Windows.Forms.BorderStyle.Fixed3D:
                        Border.Color = SystemColors.ControlDarkDark;
                        // Thicker on the top and left than on the bottom and right.
                        Border.Thickness = new Padding(2, 2, 1, 1);
                        break;
                    case System.Windows.Forms.BorderStyle.FixedSingle:
                        Border.Color = Color.Black;
                        Border.Thickness = new Padding(1);
                        break;
                    case System.Windows.Forms.BorderStyle.None:  
                        Border.Thickness = new Padding(0);
                        break;
                }
            }
        }

        #endregion

        #region ** public API

        /// <summary>
		/// Adds a <see cref="System.Windows.Forms.Control"/> at specified row and column in grid.
		/// The added <see cref="Control"/> is assumed to be a child of inscribing control.
		/// </summary>
		/// <param name="ctl">The control to be added.</param>
		/// <param name="row">The row into which the control is inserted.</param>
		/// <param name="col">The column into which the control is inserted.</param>
		/// <param name="rowSpan">The number of rows to occupy</param>
		/// <param name="colSpan">The number of columns to occupy</param>
		public void AddControl(Control ctl, int row, int col, int rowSpan, int colSpan) 
		{
			Controls.Add(ctl);
			ctl.Bounds = this.GetCellBounds(row, col, rowSpan, colSpan);
		}

		/// <summary>
		/// Adds a <see cref="System.Windows.Forms.Control"/> at specified row and column in grid.
		/// The added <see cref="Control"/> is assumed to be a child of inscribing control.
		/// </summary>
		/// <param name="ctl">The control to be added.</param>
		/// <param name="row">The row into which the control is inserted.</param>
		/// <param name="col">The column into which the control is inserted.</param>
		public void AddControl(Control ctl, int row, int col) 
		{
			AddControl(ctl, row, col, 1, 1);
		}

		// gets the area in this control where the specified cell is.
		/// <summary>
		/// Returns the rectangle (in the coordinate system of the current <see cref="C1Sizer"/>) 
		/// that is protected by this cell.
		/// </summary>
		/// <param name="row">The row index.</param>
		/// <param name="col">The columns index.</param>
		/// <param name="rowSpan">The rows span</param>
		/// <param name="colSpan">The columns span.</param>
		/// <returns>A rectangle</returns>
		public Rectangle GetCellBounds(int row, int col, int rowSpan, int colSpan)
		{
			Grid grid = this.Grid;
			// The span is the union of the first and last band on each axis, intersected. For row
			// 1, col 0, spans 2 and 1 it covers rows 1 to 2 of column 0.
			Rectangle rectRows = grid.Rows[row].Bounds;
			if (rowSpan > 1)
			{
				rectRows = Rectangle.Union(rectRows, grid.Rows[row+rowSpan-1].Bounds);
			}
			
			Rectangle rectColumns = grid.Columns[col].Bounds;
			if (colSpan > 1)
			{
				rectColumns = Rectangle.Union(rectColumns, grid.Columns[col+colSpan-1].Bounds);
			}
		  
			return Rectangle.Intersect(rectRows, rectColumns);		  
		}

		/// <summary>
		/// Returns the rectangle (in the coordinate system of the current <see cref="C1Sizer"/>) 
		/// that is protected by this cell.
		/// </summary>
		/// <param name="row">The row index.</param>
		/// <param name="col">The columns index.</param>
		/// <returns>A rectangle</returns>
		public Rectangle GetCellBounds(int row, int col)
		{
			return GetCellBounds(row, col, 1, 1);
		}
		    
		/// <summary>
		/// Returns the row and column index of the cell under the specified point.
		/// Default to last cell if point outside this control.
		/// </summary>
		/// <param name="pt">Coordinate to test. Expressed in the current coordinate system.</param>
		/// <returns>Point</returns>
		public Point GetCellAtPoint(Point pt)
		{
			Grid grid = this.Grid;
			Point ptCell = Point.Empty;	
			// Each column counts with the splitter after it. With Padding.Left 4, no border,
			// 100-pixel columns and a 4-pixel splitter, column 0 ends at 108, so x 107 is column 0
			// and x 108 is column 1.
			int total = Padding.Left + this.Border.Thickness.Left;
			for (ptCell.X = 0; ptCell.X < grid.Columns.Count - 1; ptCell.X++)
			{
				total += grid.Columns[ptCell.X].Size + SplitterWidth;
				if (total > pt.X) break;
			}

			total = Padding.Top + this.Border.Thickness.Top;
			for (ptCell.Y = 0; ptCell.Y < grid.Rows.Count - 1; ptCell.Y++)
			{
				total += grid.Rows[ptCell.Y].Size + SplitterWidth;
				if (total > pt.Y) break;
			}

			return ptCell;  
		}

		/// <summary>
		/// Returns the row and column index of the cell under the specified point.
		/// Default to last cell if point outside this control.
		/// </summary>
		/// <param name="x">The px-coordinate to test.</param>
		/// <param name="y">The py-coordinate to test.</param>
		/// <returns>Point</returns>
		public Point GetCellAtPoint(int x, int y)
		{
			return GetCellAtPoint(new Point(x, y));
		}
    
	    /// <summary>
	    /// Returns the <see cref="Control"/> to which the specified cell belongs.
	    /// </summary>
	    /// <param name="row">The row index.</param>
	    /// <param name="col">The columns index.</param>
	    /// <returns>The control</returns> <remarks>If there is no control to whom this
	    /// cell belongs, <see langword="null"/> is returned.</remarks>
	    public Control GetControlAtCell(int row, int col) 
	    {
		    Rectangle rc = GetCellBounds(row, col);
		    // Shrinks the cell to its centre, so a control counts when it covers the cell's
		    // centre, even if it spans other cells.
		    rc.Inflate(- rc.Width / 2, - rc.Height / 2);

		    foreach (Control c in this.Controls) 
			    if (c.Bounds.Contains(rc)) 
				    return c;

		    return null;
	    }
		#endregion

		#region ** overrides

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The handler is added whenever a parent is set and removed on that parent's first
            // layout.
            if ( this.Parent != null )
                this.Parent.Layout += new LayoutEventHandler(OnParentLayout);
        }

        void OnParentLayout(object sender, LayoutEventArgs args)
        {
            if (this.Parent != null)
                this.Parent.Layout -= new LayoutEventHandler(OnParentLayout);
        }

        /// <summary>
        /// Overridden to apply the style and render it on the control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Background and border first, then splitters in design mode, then the base paint
            // handlers on top.
            _style.Render(e.Graphics, this.ClientRectangle);

            if (DesignMode && _grid != null)
			    _grid.Render(e); // paint splitters

            base.OnPaint (e);
        }

        /// <summary>
        /// Notifies the control that its size has changed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Band sizes depend on the client size, so the layout is rebuilt before children are
            // snapped.
            this.Grid.UpdateLayout();
            this.SnapToGrid();
			base.OnSizeChanged(e);
        }

		/// <summary>
		/// Notifies our aggregated <b>Designer</b> that mouse is moving.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			_grid.HandleMouseDown(e);
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Notifies our aggregated <b>Designer</b> that mouse is moving.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			_grid.HandleMouseUp(e);
			base.OnMouseUp(e);
		}


		/// <summary>
		/// Notifies our aggregated <b>Designer</b> that mouse is moving.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			_grid.HandleMouseMove(e);
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Notifies our aggregated <b>Designer</b> that mouse has left.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			this.UpdateCursor(null);
			// Leaving the control cancels any splitter drag in progress.
			_grid._splitterResizing = null;
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Notifies our aggregated <b>Designer</b> that control bounds are changed.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
            e.Control.LocationChanged += new EventHandler(OnControlLocationChanged);
            e.Control.SizeChanged += new EventHandler(OnControlLocationChanged);
            // A newly added child is captured into the cells and snapped right away.
            OnControlLocationChanged(this, EventArgs.Empty);

			if (this.DesignMode)
				Invalidate();

			base.OnControlAdded(e);
		}

		/// <summary>
		/// Notifies our aggregated <b>Designer</b> that control bounds are changed.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
            // Detaches the same handlers added in OnControlAdded so a removed child no longer
            // triggers layout.
            e.Control.LocationChanged -= new EventHandler(OnControlLocationChanged);
            e.Control.SizeChanged -= new EventHandler(OnControlLocationChanged);

			if (this.DesignMode)
				Invalidate();

			base.OnControlRemoved(e);
		}

		void OnControlLocationChanged(object sender, EventArgs e)
		{
			if (_autoSize == AutoSizeEnum.Grid) 
			{
				UpdateCells();
				SnapToGrid();
			}
		}

		protected virtual void OnSplitterMoving(C1SizerEventArgs e)
		{
			if (SplitterMoving != null)
				SplitterMoving(this, e);
		}

		protected virtual void OnSplitterMoved(C1SizerEventArgs e)
		{
			if (SplitterMoved != null)
				SplitterMoved(this, e);
		}

        /// <summary>
        /// Gets or sets the font of the text displayed by the control.
        /// Hide this property to keep VS designer from setting Font to control.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public override Font Font {
            get { return base.Font; }
            set { base.Font = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// Hide this property to keep VS designer from setting ForeColor to control.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public override Color ForeColor {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[
		C1Description(typeof(Strings), "Sizer.BackColor", "Gets or sets the background color.")
		, C1Category(typeof(Strings), "Gradient")
		, DefaultValue(typeof(System.Drawing.Color), "Transparent")
		]
		public new Color BackColor
		{
			get { 
				return	_style.BackColor; }
			set {
				// Nothing happens when the color is unchanged, so the event fires only on a real
				// change.
				if (value != _style.BackColor)
				{
					_style.BackColor = value;
					Invalidate();

                    // Invoke OnBackColorChanged to raise the BackColorChanged event
                    if (base.BackColor == Color.Transparent)
                    {
                        base.OnBackColorChanged(EventArgs.Empty);
                    }
                    else
                    {
                        // If we set the BackColor property to C1Sizer BackColor directly, the BackColorChanged event will not fire.
                        base.BackColor = Color.Transparent;
                    }
				}
			}
		}

        /// <summary>
        /// Gets or sets the padding with which the <see cref="C1Sizer"/> will draw content.
        /// </summary>
		[
		C1Description(typeof(Strings), "Sizer.Padding", "Gets or sets the padding between the control border and its content."),
		C1Category(typeof(Strings), "Border"),
		DefaultValue(typeof(System.Windows.Forms.Padding), "4, 4, 4, 4")
		]
		public new System.Windows.Forms.Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
           // The style padding must match before the layout is rebuilt from it.
           _style.Padding = Padding;
            _grid.UpdateLayout();
            this.SnapToGrid();
            base.OnPaddingChanged(e);
        }

		/// <summary>
		/// Gets or sets the style used to determine text padding, background color/image, border color/thickness,
        /// and corner radii.
		/// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
		public Style Style
		{
			get { return _style; }
			set {
				_style = value;
				Invalidate();
			}
		}

		#endregion

		#region ** implementation - event handlers
        internal void OnPaddingChanged()
        {
            _grid.UpdateLayout();
            this.SnapToGrid();
        }

        /// <summary>
        /// Update the cell data with the grid rows/columns.  Fore each cell update the row/col span.
        /// </summary>
        internal void UpdateCells()
        {
            // Cells are only kept in Grid mode and while layout is not suspended.
            if (_autoSize != AutoSizeEnum.Grid)
                return;
            
            if (_layoutSuspended)
                return;

            // Reset the array list
            _cells.Clear();

            // go through _children and install event handler
            foreach (Control child in Controls) {
                // Each cell records the child's current position on the grid at this moment.
                Cell cell = new Cell(_grid, child);
                _cells.Add(cell);				
            }
        }
		#endregion

		#region ** snap to grid

		/// <summary>
		/// Snaps layout to the grid.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SnapToGrid() 
		{
			// ignore grid snapping if size mode is: 
			if (_autoSize != AutoSizeEnum.Grid)
				return;

			// With one row and one column there is nothing to snap to.
			if (this.Grid.Rows.Count <= 1 && this.Grid.Columns.Count <= 1)
				return;

			// Only the call that suspended layout resumes it, so nested calls keep the outer
			// suspension.
			bool resumeNeeded = !_layoutSuspended;
			if (resumeNeeded)
			  SuspendLayout();		// no SuspendLayout if already suspended

			// Switched off while children are moved so their LocationChanged and SizeChanged
			// handlers do not rebuild cells and snap again; restored at the end.
			_autoSize = AutoSizeEnum.None;

			// Set the bounds to layout data data
			for (int i = 0; i < _cells.Count; i++) 
			{
				Cell cell = _cells[i] as Cell;
				// Cells whose control left this container are dropped; --i keeps the index on the
				// next cell.
				if (cell == null || cell.controlRef.Parent != this) 
				{
					_cells.RemoveAt(i); --i;
					continue; // skip this cell
				}

                // update run time control info in the cell
                int x = cell.el_col.Position, y = cell.el_row.Position;
                int x2 = cell.er_col.Position + cell.er_col.Size;
                int y2 = cell.er_row.Position + cell.er_row.Size;
                // From the start of the first spanned band to the end of the last one, in both
                // directions.
                Rectangle rc = new Rectangle(x, y, x2 - x, y2 - y);

                // save combobox state before changing position
                int cbsel = 0;
                int cblen = 0;
                ComboBox cb = cell.controlRef as ComboBox;
                // Setting bounds can reset an editable combo box's text selection, so it is saved
                // and restored around the move.
                if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    cbsel = cb.SelectionStart;
                    cblen = cb.SelectionLength;
                }

                // bounds update
                cell.controlRef.Bounds = rc;

                // restore combobox editing state
                if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    cb.SelectionStart = cbsel;
                    // An unfocused combo box gets no selected text back, only the caret position.
                    cb.SelectionLength = cb.Focused ? cblen : 0;
                }
			}
			if (resumeNeeded)
				ResumeLayout(true);		// no ResumeLayout if was already suspended

			_autoSize = AutoSizeEnum.Grid;
		}
		#endregion

        #region ** cursor support

        internal void UpdateCursor(Cursor cur)
        {
            if (this.DesignMode)
            {
                if (cur == null)
                    cur = Cursors.Default;

                if (Cursor.Current != cur)
                {
                    Cursor.Current = cur;
                }
            }
            else
            {
                // Outside the designer, fall back to the cursor last assigned through Cursor, then
                // to the default.
                if (cur == null) cur = _cursor;
                if (cur == null) cur = Cursors.Default;

                if (base.Cursor != cur)
                {
                    base.Cursor = cur;
                }
            }
        }

        [
        DefaultValue(typeof(Cursor), "Default")
        ]
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set {
                // Null is ignored so the saved cursor always has a value to fall back to.
                if (value != null)
                {
                    _cursor = value;   // save for OnMouseLeave()

                    base.Cursor = value;
                }
            }
        }

        #endregion

        #region ** drag feedback

        internal void DragRect(Rectangle rc)
        {
            // The reversible fill inverts screen pixels, so drawing the same rectangle again
            // erases it; the rectangle is clipped to the parent and grandparent client areas
            // first.
            Rectangle rcScreen = this.RectangleToScreen(rc);

            if (this.Parent != null)
            {
                // calculate rectangle intersection with parent
                Rectangle rcParent = this.Parent.RectangleToScreen(this.Parent.ClientRectangle);
                rcScreen.Intersect(rcParent);

                // calculate rectangle intersection with grandparent
                Control cpar = this.Parent.Parent;
                if (cpar != null)
                {
                    rcParent = cpar.RectangleToScreen(cpar.ClientRectangle);
                    rcScreen.Intersect(rcParent);
                }
            }

            // use screen coordinates
            ControlPaint.FillReversibleRectangle(rcScreen, Color.Black);
        }

        #endregion

        #region ** splitter notifications

        internal void OnSplitterMovingInternal(C1SizerEventArgs args)
        {
            OnSplitterMoving(args);
        }

        internal void OnSplitterMovedInternal(C1SizerEventArgs args)
        {
            OnSplitterMoved(args);
        }

        #endregion

        #region ** image property

		/// <summary>
		/// Gets or sets the image displayed in the control.
		/// </summary>
		[
		C1Description(typeof(Strings), "Sizer.Image", "Gets or sets the image displayed in the control."),
		C1Category(typeof(Strings), "Image"),
		DefaultValue((string)null)
		]
		public System.Drawing.Image Image
		{
			get { 
				return	_style.BackImage; }
			set {
                _style.BackImage = value;
                Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the alignment used to render the image.
		/// </summary>
		[
		C1Description(typeof(Strings), "Sizer.ImageAlignment", "Gets or sets the alignment used to render the image."),
		C1Category(typeof(Strings), "Image"),
		DefaultValue(ImageAlignment.CenterCenter)
		]
		public ImageAlignment ImageAlignment
		{
			get { return _style.BackImageAlignment; }
			set {
				_style.BackImageAlignment = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the scaling used to render the image.
		/// </summary>
		[
		C1Description(typeof(Strings), "Sizer.ImageScaling", "Gets or sets the scaling used to render the image."),
		C1Category(typeof(Strings), "Image"),
		DefaultValue(ImageScaling.Clip)
		]
		public ImageScaling ImageScaling
		{
			get { return _style.BackImageScaling; }
			set {
				_style.BackImageScaling = value;
				Invalidate();
			}
		}
        #endregion
    }
}
