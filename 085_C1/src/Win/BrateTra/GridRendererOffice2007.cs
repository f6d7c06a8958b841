using System;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Grid renderer that paints grid cells using an "Office 2007" look.
	/// </summary>
	public class GridRendererOffice2007 : BrateTraRenderer
	{
		/// <summary>
		/// Built once in the constructor and shared by every top-left cell.
		/// </summary>
		private Image _imgPin;
        private SolidBrush _hlightBrush;
		/// <summary>
		/// One fill and border set per header state; each cell type maps to exactly one of these.
		/// </summary>
		private CellPaintSet _topLeft, _col, _colSel, _colHot, _colSelHot, _row, _rowSel, _rowHot, _rowSelHot;

		/// <summary>
		/// Creates a <see cref="GridRendererOffice2007"/> for specific colors.
		/// </summary>
		public GridRendererOffice2007(
			Color clrHighlight,
			Color clrTopLeftBorder, Color clrTopLeft, Color clrImg1, Color clrImg2,
			Color clrCol1, Color clrCol2, Color clrColBorder, Color clrColSel1, Color clrColSel2, Color clrSelBorder,
			Color clrColHot1, Color clrColHot2, Color clrHotBorder, Color clrColSelHot1, Color clrColSelHot2, Color clrSelHotBorder,
			Color clrRow, Color clrRowBorder, Color clrRowSel, Color clrRowSelBorder, Color clrRowHot, Color clrRowHotBorder, Color clrRowSelHot, Color clrRowSelHotBorder)
		{
			// build brushes as needed
			_hlightBrush = new SolidBrush(clrHighlight);
			// CreatePinImage stores the bitmap in _imgPin itself and returns it.
			_imgPin = CreatePinImage(clrImg1, clrImg2);
			// Two-colour sets give a solid fill, three-colour sets a vertical gradient.
			_topLeft = new CellPaintSet(clrTopLeft, clrTopLeftBorder);
			_col = new CellPaintSet(clrCol1, clrCol2, clrColBorder);
			_colSel = new CellPaintSet(clrColSel1, clrColSel2, clrSelBorder);
			_colHot = new CellPaintSet(clrColHot1, clrColHot2, clrHotBorder);
			_colSelHot = new CellPaintSet(clrColSelHot1, clrColSelHot2, clrSelHotBorder);
			_row = new CellPaintSet(clrRow, clrRowBorder);
			_rowSel = new CellPaintSet(clrRowSel, clrRowSelBorder);
			_rowHot = new CellPaintSet(clrRowHot, clrRowHotBorder);
			_rowSelHot = new CellPaintSet(clrRowSelHot, clrRowSelHotBorder);
		}

		/// <summary>
		/// Creates a <see cref="GridRendererOffice2007"/> for specific colors.
		/// </summary>
		/// <param name="p"></param>
		public GridRendererOffice2007(Color[] p) : this(p[0], p[1], p[2], p[3], p[4], p[5], p[6], p[7], p[8], p[9], p[10], p[11], p[12], p[13], p[14], p[15], p[16], p[17], p[18], p[19], p[20], p[21], p[22], p[23], p[24]) { }

		/// <summary>
		/// Gets or sets the color of the 'Highlight' cell requested by the BrateTra.
		/// </summary>
		public Color Highlight
		{
			get { return _hlightBrush.Color; }
			set
			{
				// A new brush is made only when the colour really changes; the old brush is
				// replaced, not disposed.
				if (value != this.Highlight)
				{
					_hlightBrush = new SolidBrush(value);
				}
			}
		}

		/// <summary>
		/// Gets flag indicating whether this renderer needs to track mouse moves.
		/// </summary>
		public override bool TracksMouse
		{
			get { return true; }
		}

		/// <summary>
		/// Gets flag indicating whether this renderer needs to track selected cells.
		/// </summary>
		public override bool TracksSelection
		{
			get { return true; }
		}

		/// <summary>
		/// Called when the grid needs a background brush for a cell.
		/// </summary>
		/// <param name="flex">The <see cref="BrateTraBase"/>.</param>
		/// <param name="cellType">A <see cref="BrateTraRenderer.CellType"/>.</param>
		/// <param name="r">The rectangle in which the cell will be drawn.</param>
		public override Brush GetBackgroundBrush(BrateTraBase flex, BrateTraRenderer.CellType cellType, Rectangle r)
		{
			switch (cellType)
			{
				case BrateTraRenderer.CellType.TopLeft:
					return _topLeft.GetFillBrush(r);
				case BrateTraRenderer.CellType.ColumnHeader:
					return _col.GetFillBrush(r);
				case BrateTraRenderer.CellType.ColumnHeaderHot:
					return _colHot.GetFillBrush(r);
				case BrateTraRenderer.CellType.ColumnHeaderSelected:
					return _colSel.GetFillBrush(r);
				case BrateTraRenderer.CellType.ColumnHeaderSelectedHot:
					return _colSelHot.GetFillBrush(r);
				case BrateTraRenderer.CellType.RowHeader:
					return _row.GetFillBrush(r);
				case BrateTraRenderer.CellType.RowHeaderHot:
					return _rowHot.GetFillBrush(r);
				case BrateTraRenderer.CellType.RowHeaderSelected:
					return _rowSel.GetFillBrush(r);
				case BrateTraRenderer.CellType.RowHeaderSelectedHot:
					return _rowSelHot.GetFillBrush(r);
				case BrateTraRenderer.CellType.Highlight:
					// Highlight fills depend on the grid's HighLight mode: Always fills every
					// time, WithFocus only while the grid has focus, any other mode leaves the
					// background to DrawCell.
					switch (flex.HighLight)
					{
						case HighLightEnum.Always:
							return _hlightBrush;
						case HighLightEnum.WithFocus:
							if (!flex.ContainsFocus)
								return null;
							return _hlightBrush;
						default:
							return null;
					}
				case BrateTraRenderer.CellType.Cursor:
					// The cursor cell is filled only when highlight is Always and the grid lacks
					// focus, so it still looks selected without the focus rectangle.
					if (flex.HighLight == HighLightEnum.Always && !flex.ContainsFocus)
						return _hlightBrush;
					return null;
				default:
					return null;
			}
		}

		/// <summary>
		/// Called when the grid needs a border pen for a cell.
		/// </summary>
		/// <param name="cellType">A <see cref="BrateTraRenderer.CellType"/>.</param>
		public override Pen GetBorderPen(BrateTraRenderer.CellType cellType)
		{
			// Only header and corner cells get a border pen; normal, highlight and cursor cells
			// keep the style's borders.
			switch (cellType)
			{
				case BrateTraRenderer.CellType.TopLeft:
					return _topLeft.GetBorderPen2();
				case BrateTraRenderer.CellType.ColumnHeader:
					return _col.GetBorderPen2();
				case BrateTraRenderer.CellType.ColumnHeaderHot:
					return _colHot.GetBorderPen2();
				case BrateTraRenderer.CellType.ColumnHeaderSelected:
					return _colSel.GetBorderPen2();
				case BrateTraRenderer.CellType.ColumnHeaderSelectedHot:
					return _colSelHot.GetBorderPen2();
				case BrateTraRenderer.CellType.RowHeader:
					return _row.GetBorderPen2();
				case BrateTraRenderer.CellType.RowHeaderHot:
					return _rowHot.GetBorderPen2();
				case BrateTraRenderer.CellType.RowHeaderSelected:
					return _rowSel.GetBorderPen2();
				case BrateTraRenderer.CellType.RowHeaderSelectedHot:
					return _rowSelHot.GetBorderPen2();
			}
			return null;
		}

		/// <summary>
		/// Called when a cell needs to be painted.
		/// </summary>
		/// <param name="flex">The <see cref="BrateTraBase"/>.</param>
		/// <param name="e">A <see cref="OwnerDrawCellEventArgs"/>.</param>
		/// <param name="cellType">A <see cref="BrateTraRenderer.CellType"/>.</param>
		public override void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e, BrateTraRenderer.CellType cellType)
		{
			// The base paints background, borders and content first, so the pin is drawn on top.
			base.OnDrawCell(flex, e, cellType);

			// draw pin image on top-left cell if text is empty
			if (cellType == BrateTraRenderer.CellType.TopLeft
				&& _imgPin != null
				&& e.Image == null
				&& string.IsNullOrEmpty(e.Text))
			{
				// except when tree buttons are there
				if ((flex.Tree.Style & TreeStyleFlags.ButtonBar) == 0 || flex.Tree.Column != e.Col)
				{
					Image img = _imgPin;
					Rectangle r = e.Bounds;
					r.Size = img.Size;
					// The pin is centred vertically, and the same margin is kept from the right
					// edge; in an 11 px image and 21 px high cell the margin is 5.
					int margin = (e.Bounds.Height - img.Height) / 2;
					r.Offset(e.Bounds.Width - img.Width - margin, margin);
					// If the cell is too small to hold the pin, it is not drawn at all.
					if (e.Bounds.Contains(r))
					{
						if (flex.Rtl)
						{
							// The shared bitmap is mirrored for right-to-left layout and flipped
							// back right after, so the next paint sees it unchanged.
							img.RotateFlip(RotateFlipType.RotateNoneFlipX);
							r.X = e.Bounds.X + margin;
							e.Graphics.DrawImage(img, r);
							img.RotateFlip(RotateFlipType.RotateNoneFlipX);
						}
						else
						{
							e.Graphics.DrawImage(img, r);
						}
					}
				}
			}
		}

		#region ** image resource

		// create the image that's displayed in the topleft pane
		private Image CreatePinImage(Color clrImg1, Color clrImg2)
		{
			// Runs only once: a pin that already exists is returned unchanged.
			if (_imgPin == null)
			{
				// create image
				int sz = 11;
				_imgPin = new Bitmap(sz, sz);
				Rectangle rcBmp = new Rectangle(Point.Empty, _imgPin.Size);

				using (Graphics g = Graphics.FromImage(_imgPin))
				using (Brush br = new System.Drawing.Drawing2D.LinearGradientBrush(rcBmp, clrImg1, clrImg2, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
				{
					g.FillRectangle(Brushes.Transparent, rcBmp);

					// The triangle fills the lower-right half of the 11x11 bitmap.
					Point[] pr = new Point[] { new Point(0, sz), new Point(sz, sz), new Point(sz, 0) };
					g.FillPolygon(br, pr);
				}
			}

			// return image
			return _imgPin;
		}

		#endregion

		#region ** utility classes

		// combines a Pen with a solid Brush or with two gradient Color values
		class CellPaintSet
		{
			private Brush _br;
			private Pen _pen;
			private bool _useColors;
			private Color _clr1;
			private Color _clr2;
			private Rectangle _rcBrush;

			public CellPaintSet(Color clr1, Color clr2)
			{
				_useColors = false;
				_br = new SolidBrush(clr1);
				_pen = new Pen(clr2);
			}

			public CellPaintSet(Color clr1, Color clr2, Color clr3)
			{
				_useColors = true;
				_clr1 = clr1;
				_clr2 = clr2;
				_pen = new Pen(clr3);
			}

			public Brush GetFillBrush(Rectangle r)
			{
				if (_useColors)
				{
					// The gradient brush is cached and rebuilt only when the cell height changes,
					// since a vertical gradient depends on height alone; the old brush is disposed
					// first.
					if (_br == null || r.Height != _rcBrush.Height)
					{
						if (_br != null) _br.Dispose();
						_br = new System.Drawing.Drawing2D.LinearGradientBrush(r, _clr1, _clr2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
						_rcBrush = r;
					}
				}
				// Two-colour sets always return the same solid brush.
				return _br;
			}

			public Pen GetBorderPen2()
			{
				return _pen;
			}
		}
		#endregion
	}
}
