using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Draws a self-colored header in the Office (2007-2010) style.
	/// </summary>
    public class GridRendererOffice2007 : BrateTraRenderer, IDisposable
    {
	    /// <summary>
	    /// Guards Dispose against running twice.
	    /// </summary>
	    private bool _disposed;
        /// <summary>
        /// Corner marker bitmap, built once in the constructor and mirrored on the fly for
        /// right-to-left layout.
        /// </summary>
        private Image _imgTopLeft;

        private SolidBrush _brHighlight;
        private BrushPenProvider _tl;
        private BrushPenProvider _ch;
        private BrushPenProvider _chSel;
        private BrushPenProvider _chHot;
        private BrushPenProvider _chSelHot;
        private BrushPenProvider _rh;
        private BrushPenProvider _rhSel;
        private BrushPenProvider _rhHot;
        private BrushPenProvider _rhSelHot;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridRendererOffice2007"/> class.
		/// </summary>
		/// <param name="clrHighlight">Color used for the <see cref="HighLightEnum.Always"/> header style.</param>
		/// <param name="clrTopLeftBorder">Border color for the top left header.</param>
		/// <param name="clrTopLeft">Fill color for the top left header area.</param>
		/// <param name="clrImg1">One more param for the top left header area.</param>
		/// <param name="clrImg2">One more param for the top left header area.</param>
		/// <param name="clrCol1">Top color for the col headers background.</param>
		/// <param name="clrCol2">Bottom color for the col headers background.</param>
		/// <param name="clrColBorder">Border color for the col header.</param>
		/// <param name="clrColSel1">Top color for the <see cref="SelectionModeEnum.Column"/> mode header background.</param>
		/// <param name="clrColSel2">Bottom color for the <see cref="SelectionModeEnum.Column"/> mode header background.</param>
		/// <param name="clrSelBorder">Border color for the <see cref="SelectionModeEnum.Column"/> mode header background.</param>
		/// <param name="clrColHot1">Top color for the Hot Tracked header background.</param>
		/// <param name="clrColHot2">Bottom color for the Hot Tracked header background.</param>
		/// <param name="clrHotBorder">Border color for the Hot Tracked header.</param>
		/// <param name="clrColSelHot1">Top color for the <see cref="SelectionModeEnum.Column"/> mode Hot Tracked header background.</param>
		/// <param name="clrColSelHot2">Bottom color for the <see cref="SelectionModeEnum.Column"/> mode Hot Tracked header background.</param>
		/// <param name="clrSelHotBorder">Border color for the <see cref="SelectionModeEnum.Column"/> mode Hot Tracked header background.</param>
		/// <param name="clrRow">Fill color for the row headers background.</param>
		/// <param name="clrRowBorder">Border color for the row headers.</param>
		/// <param name="clrRowSel">Fill color for the <see cref="SelectionModeEnum.ListBox"/> and <see cref="SelectionModeEnum.Row"/> 
		/// mode headers background.</param>
		/// <param name="clrRowSelBorder">Border color for the <see cref="SelectionModeEnum.ListBox"/> and <see cref="SelectionModeEnum.Row"/> 
		/// mode headers background.</param>
		/// <param name="clrRowHot">Fill color for the Hot Tracked header background.</param>
		/// <param name="clrRowHotBorder">Border color for the Hot Tracked header.</param>
		/// <param name="clrRowSelHot">Fill color for the <see cref="SelectionModeEnum.ListBox"/> and <see cref="SelectionModeEnum.Row"/> 
		/// mode Hot Tracked header background.</param>
		/// <param name="clrRowSelHotBorder">Border color for the <see cref="SelectionModeEnum.ListBox"/> and <see cref="SelectionModeEnum.Row"/> 
		/// mode Hot Tracked header background.</param>
		public GridRendererOffice2007(Color clrHighlight, Color clrTopLeftBorder, Color clrTopLeft,
                                      Color clrImg1, Color clrImg2,
                                      Color clrCol1, Color clrCol2, Color clrColBorder,
                                      Color clrColSel1, Color clrColSel2, Color clrSelBorder,
                                      Color clrColHot1, Color clrColHot2, Color clrHotBorder,
                                      Color clrColSelHot1, Color clrColSelHot2, Color clrSelHotBorder,
                                      Color clrRow, Color clrRowBorder,
                                      Color clrRowSel, Color clrRowSelBorder,
                                      Color clrRowHot, Color clrRowHotBorder,
                                      Color clrRowSelHot, Color clrRowSelHotBorder)
        {
            // Any of the constructor's colors may be given; the brushes and pens below are owned
            // and disposed by this renderer.
            _brHighlight = new SolidBrush(clrHighlight);

            // Called while _imgTopLeft is still null, so the corner bitmap is always built here.
            _imgTopLeft = GetTopLeftCornerImage(clrImg1, clrImg2);

            // Two-color providers use solid fills; three-color providers use vertical gradients
            // built lazily per cell height.
            _tl = new BrushPenProvider(clrTopLeft, clrTopLeftBorder);

            _ch = new BrushPenProvider(clrCol1, clrCol2, clrColBorder);
            _chSel = new BrushPenProvider(clrColSel1, clrColSel2, clrSelBorder);
            _chHot = new BrushPenProvider(clrColHot1, clrColHot2, clrHotBorder);
            _chSelHot = new BrushPenProvider(clrColSelHot1, clrColSelHot2, clrSelHotBorder);

            _rh = new BrushPenProvider(clrRow, clrRowBorder);
            _rhSel = new BrushPenProvider(clrRowSel, clrRowSelBorder);
            _rhHot = new BrushPenProvider(clrRowHot, clrRowHotBorder);
            _rhSelHot = new BrushPenProvider(clrRowSelHot, clrRowSelHotBorder);
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="GridRendererOffice2007"/> class.
		/// </summary>
        /// <param name="p">Array of colors.</param>
        public GridRendererOffice2007(Color[] p) : this (p[0],p[1],p[2],p[3],p[4],p[5],p[6],p[7],p[8],p[9],p[10],p[11],p[12],p[13],p[14],
                                                         p[15],p[16],p[17],p[18],p[19],p[20],p[21],p[22],p[23],p[24])
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Finalizes the object.
        /// </summary>
        ~GridRendererOffice2007()
        {
            // The finalizer passes false, so the GDI+ objects are disposed only through Dispose().
            Dispose(false);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }		
		
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">True to release managed resources as well as unmanaged.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // dispose-only, i.e. non-finalizable logic
                if (_imgTopLeft != null)
                {
                    // Bitmap is always IDisposable; the cast keeps this branch working for any
                    // Image.
                    var disposable = _imgTopLeft as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
                if (_brHighlight != null)
                    _brHighlight.Dispose();
                if (_tl != null)
                    _tl.Dispose();
                if (_ch != null)
                    _ch.Dispose();
                if (_chSel != null)
                    _chSel.Dispose();
                if (_chHot != null)
                    _chHot.Dispose();
                if (_chSelHot != null)
                    _chSelHot.Dispose();
                if (_rh != null)
                    _rh.Dispose();
                if (_rhSel != null)
                    _rhSel.Dispose();
                if (_rhHot != null)
                    _rhHot.Dispose();
                if (_rhSelHot != null)
                    _rhSelHot.Dispose();
            }
            
            // Set even when called from the finalizer, so a later Dispose call does nothing.
            _disposed = true;
        }
        #endregion

        /// <summary>
        /// Gets or sets the <see cref="HighLightEnum.Always"/> cells style.
        /// </summary>
        /// <remarks>
        /// The cells with the <see cref="HighLightEnum.Always"/> flag,
        /// needs to be explicitly <see cref="BrateTra.BrateTraBase.SetSellaRex(int,int,SellaRex)">provided</see> with the style
        /// or all the cells should be <see cref="BrateTra.BrateTraBase.ShowCellLabels">labeled</see>.
        /// </remarks>
        public Color Highlight
        {
            get
            {
                return _brHighlight.Color;
            }
            set
            {
                // A new brush is created only when the color really changes; the brush it replaces
                // is not disposed here.
                if (value != Highlight)
                {
                    _brHighlight = new SolidBrush(value);
                }
            }
        }

        /// <summary>
        /// Tracks mouse movements.
        /// </summary>
        public override bool TracksMouse
        {
            get { return true; }
        }

        /// <summary>
        /// Tracks grid selections.
        /// </summary>
        public override bool TracksSelection
        {
            get { return true; }
        }

        /// <summary>
        /// Provides an appropriate <see cref="Brush"/> for the spcified cell type.
        /// </summary>
        /// <param name="flex">The <see cref="BrateTra.BrateTraBase">BrateTraBase</see> control.</param>
        /// <param name="cellType">The cell type.</param>
        /// <param name="r">The actual cell <see cref="Rectangle">rectangle</see>.</param>
        public override Brush GetBackgroundBrush(BrateTraBase flex, CellType cellType, Rectangle r)
        {
            // Each header state has its own provider; footer cells reuse the plain row-header fill
            // and border.
            switch (cellType)
            {
                case CellType.TopLeft:
                    return _tl.GetBrush(r);
                case CellType.ColumnHeader:
                    return _ch.GetBrush(r);
                case CellType.ColumnHeaderHot:
                    return _chHot.GetBrush(r);
                case CellType.ColumnHeaderSelected:
                    return _chSel.GetBrush(r);
                case CellType.ColumnHeaderSelectedHot:
                    return _chSelHot.GetBrush(r);
                case CellType.RowHeader:
                case CellType.Footer:
                    return _rh.GetBrush(r);
                case CellType.RowHeaderHot:
                    return _rhHot.GetBrush(r);
                case CellType.RowHeaderSelected:
                    return _rhSel.GetBrush(r);
                case CellType.RowHeaderSelectedHot:
                    return _rhSelHot.GetBrush(r);
                case CellType.Highlight:
                    // Highlight cells are filled only when highlighting is Always, or WithFocus
                    // while the grid has focus; otherwise null lets the grid paint them.
                    switch (flex.HighLight)
                    {
                        case HighLightEnum.Always:
                            return _brHighlight;
						case HighLightEnum.WithFocus:
							if (!flex.ContainsFocus)
								return null;
							return _brHighlight;
						default:
                            return null;
                    }
                case CellType.Cursor:
                    // The cursor cell is filled with the highlight brush only when the grid has
                    // lost focus and highlighting is Always.
                    if (flex.HighLight == HighLightEnum.Always && !flex.ContainsFocus)
                            return _brHighlight;
	                return null;
                default:
                    return null;
            }
        }        

        /// <summary>
        /// Provides an appropriate <see cref="Pen"/> for the spcified cell type.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        public override Pen GetBorderPen(CellType cellType)
        {
            // Footer cells share the plain row-header pen so that the first footer row's top line
            // matches the row headers.
            switch (cellType)
            {
                case CellType.TopLeft:
                    return _tl.GetPen();
                case CellType.ColumnHeader:
                    return _ch.GetPen();
                case CellType.ColumnHeaderHot:
                    return _chHot.GetPen();
                case CellType.ColumnHeaderSelected:
                    return _chSel.GetPen();
                case CellType.ColumnHeaderSelectedHot:
                    return _chSelHot.GetPen();
                case CellType.RowHeader:
                case CellType.Footer:
                    return _rh.GetPen();
                case CellType.RowHeaderHot:
                    return _rhHot.GetPen();
                case CellType.RowHeaderSelected:
                    return _rhSel.GetPen();
                case CellType.RowHeaderSelectedHot:
                    return _rhSelHot.GetPen();
                default:
                    return null;
            }
        }
        /// <summary>
        /// Custom draws the cell.
        /// </summary>
        /// <param name="flex">
        /// Parent grid.
        /// </param>
        /// <param name="e">
        /// Cell drawing arguments.
        /// </param>
        /// <param name="cellType">
        /// <see cref="CellType"/> value.
        /// </param>
        public override void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e, CellType cellType)
        {
            // The corner marker is drawn after the base draw so that it sits on top of the filled
            // background.
            base.OnDrawCell(flex, e, cellType);
            // The marker is drawn only on an empty corner cell, with no image and no text.
            if (cellType == CellType.TopLeft && _imgTopLeft != null && e.Image == null && string.IsNullOrEmpty(e.Text))
            {
                // Skipped when the tree button bar occupies this column, so the marker does not
                // cover it.
                if((flex.Tree.Style & TreeStyleFlags.ButtonBar) == 0 || flex.Tree.Column != e.Col)
                {
                    Image img = _imgTopLeft;
                    var r = e.Bounds;
                    r.Size = img.Size;
                    // dy centers the image vertically and is also used as the right margin; for
                    // example, a 20 px high cell with the 11 px image gives dy = 4.
                    var dy = (e.Bounds.Height - img.Height) / 2;
                    r.Offset(e.Bounds.Width - img.Width - dy, dy);
                    // The marker is drawn only when it fits completely inside the cell.
                    if (e.Bounds.Contains(r))
                    {
                        if (flex.Rtl)
                        {
                            // The shared bitmap is flipped for right-to-left layout, drawn at the
                            // left side, then flipped back, so the cached image stays unmirrored.
                            img.RotateFlip(RotateFlipType.RotateNoneFlipX);
                            r.X = e.Bounds.X + dy;
                            e.Graphics.DrawImage(img, r);
                            img.RotateFlip(RotateFlipType.RotateNoneFlipX);
                        }
                        else
                            e.Graphics.DrawImage(img, r);
                    }
                }
            }
        }

        private Image GetTopLeftCornerImage(Color color1, Color color2)
        {
            // Builds the bitmap only once; it is reused on later calls.
            if (_imgTopLeft == null)
            {
                // 11x11 px corner marker.
                int dim = 11;
                _imgTopLeft = new Bitmap(dim, dim);
                Rectangle r = new Rectangle(Point.Empty, _imgTopLeft.Size);
                using (Graphics g = Graphics.FromImage(_imgTopLeft))
                {
					using (Brush br = new LinearGradientBrush(r, color1, color2, LinearGradientMode.Vertical))
					{
						// Filling with a transparent brush draws nothing; the new bitmap is
						// already fully transparent.
						g.FillRectangle(Brushes.Transparent, r);
						// Lower-right triangle of the square: bottom-left, bottom-right and
						// top-right corners.
						var pts = new[] { new Point(0, dim), new Point(dim, dim), new Point(dim, 0) };
						g.FillPolygon(br, pts);
					}
                }
            }
            return _imgTopLeft;
        }

        /// <summary>
        /// Holds the fill brush and border pen for one header state and owns both.
        /// </summary>
        class BrushPenProvider : IDisposable
        {
            private bool _disposed;
            private Brush _br;
            private Pen _pen;
            private bool _gradient;
            private Color _color1, _color2;
            private Rectangle _r;

            public BrushPenProvider(Color clrBack, Color clrBorder)
            {
                _gradient = false;
                // Solid mode: one brush that is never rebuilt.
                _br = new SolidBrush(clrBack);
                _pen = new Pen(clrBorder);
            }

            public BrushPenProvider(Color clrBack1, Color clrBack2, Color clrBorder)
            {
                // Gradient mode: the brush is created on the first GetBrush call, because it
                // depends on the cell rectangle.
                _gradient = true;
                _color1 = clrBack1;
                _color2 = clrBack2;
                _pen = new Pen(clrBorder);
            }

            #region IDisposable Members

            /// <summary>
            /// Finalizes the object.
            /// </summary>
            ~BrushPenProvider()
            {
                Dispose(false);
            }

            /// <summary>
            /// Releases unmanaged and - optionally - managed resources
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }		
		
            /// <summary>
            /// Releases unmanaged and - optionally - managed resources
            /// </summary>
            /// <param name="disposing">True to release managed resources as well as unmanaged.</param>
            protected virtual void Dispose(bool disposing)
            {
                if (_disposed)
                {
                    return;
                }

                if (disposing)
                {
                    // dispose-only, i.e. non-finalizable logic
                    if (_br != null)
                        _br.Dispose();
                    if (_pen != null)
                        _pen.Dispose();
                }
                
                _disposed = true;
            }
            #endregion
            
            public Brush GetBrush(Rectangle r)
            {
                if (_gradient)
                {
                    // The gradient is rebuilt only when the cell height changes; cells of the same
                    // height but at other positions reuse a brush built for an earlier rectangle.
                    if (_br == null || r.Height != _r.Height)
                    {
                        if (_br != null)
                            _br.Dispose();
                        _br = new LinearGradientBrush(r, _color1, _color2, LinearGradientMode.Vertical);
                        _r = r;
                    }
                }                
                // The returned brush stays owned by the provider; callers must not dispose it.
                return _br;
            }

            public Pen GetPen()
            {
                return _pen;
            }
        }       
    }

	/// <summary>
	/// Draws a self-colored header with Blue colors theme.
	/// </summary>
    public class GridRendererOffice2007Blue : GridRendererOffice2007
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="GridRendererOffice2007Blue"/> class.
		/// </summary>
        public GridRendererOffice2007Blue()
            : base(
        Color.FromArgb(234, 236, 245), Color.FromArgb(208, 215, 229),
        Color.FromArgb(169, 196, 233),
        Color.FromArgb(249, 250, 251), Color.FromArgb(215, 218, 226),
        Color.FromArgb(249, 252, 253), Color.FromArgb(211, 219, 233), Color.FromArgb(158, 182, 206),
        Color.FromArgb(249, 217, 159), Color.FromArgb(241, 193, 95), Color.FromArgb(242, 149, 53),
        Color.FromArgb(221, 224, 227), Color.FromArgb(188, 197, 210),
        Color.FromArgb(135, 159, 183), Color.FromArgb(255, 213, 141),
        Color.FromArgb(242, 146, 59), Color.FromArgb(242, 146, 59),

        Color.FromArgb(228, 236, 247), Color.FromArgb(158, 182, 206),
        Color.FromArgb(255, 213, 141), Color.FromArgb(242, 149, 53),
        Color.FromArgb(187, 196, 209), Color.FromArgb(135, 159, 183),
        Color.FromArgb(241, 192, 92), Color.FromArgb(242, 149, 53))
        {
        }
    }

	/// <summary>
	/// Draws a self-colored header with Silver colors theme.
	/// </summary>
    public class GridRendererOffice2007Silver : GridRendererOffice2007
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="GridRendererOffice2007Silver"/> class.
		/// </summary>
        public GridRendererOffice2007Silver()
            : base(
        Color.FromArgb(234, 236, 245), Color.FromArgb(208, 215, 229),
        Color.FromArgb(198, 198, 198),
        Color.FromArgb(253, 253, 253), Color.FromArgb(239, 239, 239),
        Color.FromArgb(241, 243, 243), Color.FromArgb(202, 203, 204), Color.FromArgb(144, 145, 146),
        Color.FromArgb(255, 204, 153), Color.FromArgb(255, 155, 103), Color.FromArgb(212, 118, 61),
        Color.FromArgb(208, 208, 208), Color.FromArgb(166, 166, 166),
        Color.FromArgb(166, 166, 166), Color.FromArgb(215, 215, 215),
        Color.FromArgb(164, 164, 164), Color.FromArgb(212, 118, 61),

        Color.FromArgb(231, 231, 231), Color.FromArgb(144, 145, 146),
        Color.FromArgb(245, 199, 149), Color.FromArgb(212, 118, 61),
        Color.FromArgb(184, 191, 196), Color.FromArgb(157, 163, 169),
        Color.FromArgb(237, 139, 78), Color.FromArgb(212, 118, 61))
        {
        }
    }

	/// <summary>
	/// Draws a self-colored header with Black colors theme.
	/// </summary>
    public class GridRendererOffice2007Black : GridRendererOffice2007
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="GridRendererOffice2007Black"/> class.
		/// </summary>
        public GridRendererOffice2007Black()
            : base(
        Color.FromArgb(234, 236, 245), Color.FromArgb(208, 215, 229),
        Color.FromArgb(201, 201, 201),
        Color.FromArgb(173, 173, 173), Color.FromArgb(103, 103, 103),
        Color.FromArgb(248, 248, 248), Color.FromArgb(222, 222, 222), Color.FromArgb(182, 182, 182),
        Color.FromArgb(249, 217, 159), Color.FromArgb(241, 193, 95), Color.FromArgb(242, 149, 53),
        Color.FromArgb(224, 224, 224), Color.FromArgb(195, 195, 195),
        Color.FromArgb(182, 182, 182), Color.FromArgb(255, 213, 141),
        Color.FromArgb(242, 146, 59), Color.FromArgb(242, 149, 53),

        Color.FromArgb(237, 237, 237), Color.FromArgb(182, 182, 182),
        Color.FromArgb(255, 213, 141), Color.FromArgb(242, 149, 53),
        Color.FromArgb(241, 192, 92), Color.FromArgb(182, 182, 182),
        Color.FromArgb(241, 192, 92), Color.FromArgb(242, 149, 53))
        {
        }
    }

    /// <summary>
    /// Draws a self-colored header with Office2010 Blue colors theme.
    /// </summary>
    public class GridRendererOffice2010Blue : GridRendererOffice2007
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRendererOffice2010Blue"/> class.
        /// </summary>
        public GridRendererOffice2010Blue()
            : base(
        Color.FromArgb(183, 219, 255), Color.FromArgb(160, 176, 199),
        Color.FromArgb(218, 231, 244), Color.FromArgb(169, 186, 212),
        Color.FromArgb(169, 186, 212), Color.FromArgb(218, 231, 245),
        Color.FromArgb(218, 231, 245), Color.FromArgb(160, 176, 199),

        Color.FromArgb(255, 211, 89), Color.FromArgb(255, 239, 114), Color.FromArgb(194, 138, 46),
        Color.FromArgb(255, 224, 114), Color.FromArgb(255, 252, 230),
        Color.FromArgb(232, 191, 59), Color.FromArgb(255, 224, 114), Color.FromArgb(255, 252, 230),
        Color.FromArgb(232, 191, 59),
        
        Color.FromArgb(218, 231, 244), Color.FromArgb(160, 176, 199),
        Color.FromArgb(255, 220, 96), Color.FromArgb(194, 138, 46),
        Color.FromArgb(255, 235, 145), Color.FromArgb(194, 138, 46),
        Color.FromArgb(255, 235, 145), Color.FromArgb(194, 138, 46))
        {
        }
    }

    /// <summary>
    /// Draws a self-colored header with Office2010 Silver colors theme.
    /// </summary>
    public class GridRendererOffice2010Silver : GridRendererOffice2007
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRendererOffice2010Silver"/> class.
        /// </summary>
        public GridRendererOffice2010Silver()
            : base(
        Color.FromArgb(183, 219, 255), Color.FromArgb(177, 181, 186),
        Color.FromArgb(223, 227, 232), Color.FromArgb(189, 194, 199),
        Color.FromArgb(189, 194, 199), Color.FromArgb(223, 227, 232),
        Color.FromArgb(223, 227, 232), Color.FromArgb(177, 181, 186),

        Color.FromArgb(255, 211, 89), Color.FromArgb(255, 239, 114), Color.FromArgb(194, 138, 46),
        Color.FromArgb(255, 223, 107), Color.FromArgb(255, 252, 230),
        Color.FromArgb(232, 191, 59), Color.FromArgb(255, 223, 107), Color.FromArgb(255, 252, 230),
        Color.FromArgb(232, 191, 59),

        Color.FromArgb(223, 227, 232), Color.FromArgb(177, 181, 186),
        Color.FromArgb(255, 220, 96), Color.FromArgb(194, 138, 46),
        Color.FromArgb(255, 235, 145), Color.FromArgb(194, 138, 46),
        Color.FromArgb(255, 235, 145), Color.FromArgb(194, 138, 46))
        {
        }
    }

    /// <summary>
    /// Draws a self-colored header with Office2010 Black colors theme.
    /// </summary>
    public class GridRendererOffice2010Black : GridRendererOffice2007
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRendererOffice2010Black"/> class.
        /// </summary>
        public GridRendererOffice2010Black()
            : base(
             Color.FromArgb(183, 219, 255), Color.FromArgb(68, 68, 68),
             Color.FromArgb(106, 106, 106), Color.FromArgb(72, 72, 72),
             Color.FromArgb(72, 72, 72), Color.FromArgb(112, 112, 112),
             Color.FromArgb(112, 112, 112), Color.FromArgb(80, 80, 80),

             Color.FromArgb(255, 211, 89), Color.FromArgb(255, 239, 114), Color.FromArgb(194, 138, 46),
             Color.FromArgb(255, 224, 114), Color.FromArgb(255, 252, 230),
             Color.FromArgb(194, 138, 46), Color.FromArgb(255, 224, 114), Color.FromArgb(255, 252, 230),
             Color.FromArgb(194, 138, 46),

             Color.FromArgb(106, 106, 106), Color.FromArgb(68, 68, 68),
             Color.FromArgb(255, 220, 96), Color.FromArgb(194, 138, 46),
             Color.FromArgb(255, 235, 145), Color.FromArgb(194, 138, 46),
             Color.FromArgb(255, 235, 145), Color.FromArgb(194, 138, 46))
        {
        }

        /// <summary>
        /// Gets the desired <see cref="BrateTra.BrateTraBase.RowHeaders"/> 
        /// and <see cref="BrateTra.BrateTraBase.ColumnHeaders"/> 
        /// cells foreground (or default text) color.
        /// </summary>
        public override Color HeaderForeColor
        {
            get
            {
                // Light gray text for plain row and column headers on this dark theme.
                return Color.FromArgb(0xff, 0xe2, 0xe2, 0xe2);
            }
        }
    }
}
