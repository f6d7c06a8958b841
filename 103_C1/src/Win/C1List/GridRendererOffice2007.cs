/*
 * Paints list grid cells in fixed color schemes. GetBackgroundBrush and GetBorderPen map each
 * CellType to a brush or pen, and OnDrawCell lets the base draw the cell and then adds a small
 * triangle image in the top-left cell's lower-right corner. The constructor creates the solid
 * brushes. Pens, gradient brushes and the corner bitmap are created on first request and kept in
 * fields. Returned objects stay owned by the renderer and are handed out again on later calls. The
 * three concrete classes only pass a color set to the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace C1.Win.C1List
{
	#region GridRendererOffice2007

	internal abstract class GridRendererOffice2007 : GridRenderer
	{
		/// <summary>
		/// Holds the corner triangle bitmap. It is created by the first GetTopLeftCornerImage call
		/// and reused for the renderer's lifetime.
		/// </summary>
		protected Bitmap _topLeftImage;
		private Color _clrColHeader1;
		private Color _clrColHeader2;
		private Color _clrColHeaderHot1;
		private Color _clrColHeaderHot2;
		private Color _clrColHeaderSelected1;
		private Color _clrColHeaderSelected2;
		private Color _clrTopLeftPen;
		private Color _clrColHeaderPen;
		private Color _clrColHeaderSelectedPen;
		private Color _clrImage1;
		private Color _clrImage2;
		private SolidBrush _brTopLeft;
		private SolidBrush _brHighlight;
		private SolidBrush _brRecordSelector;
		private SolidBrush _brRecordSelectorHot;
		private SolidBrush _brRecordSelectorSelected;
		private Pen _penTopLeft;
		private Pen _penColHeader;
		private Pen _penColHeaderCursor;
		/// <summary>
		/// Each gradient brush is replaced by UpdateGradientBrush whenever the requested cell
		/// rectangle differs from the brush's own. It becomes null after a request with an empty
		/// rectangle.
		/// </summary>
		private LinearGradientBrush _brColHeader;
		private LinearGradientBrush _brColHeaderCursor;
		private LinearGradientBrush _brColHeaderSelected;
		
		/// <summary>
		/// Subclasses pass sixteen colors by position, so the parameter order must not change. Five
		/// of them become solid brushes at once. The rest are stored for pens, gradients and the
		/// corner image that are built later.
		/// </summary>
		public GridRendererOffice2007(Color clrTopLeft, Color clrHighlight,
			Color clrColHeader1, Color clrColHeader2,
			Color clrColHeaderHot1, Color clrColHeaderHot2,
			Color clrColHeaderSelected1, Color clrColHeaderSelected2,
			Color clrRowHeader, Color clrRowHeaderHot, Color clrRowHeaderSelected,
			Color clrTopLeftPen, Color clrColHeaderPen, Color clrColHeaderSelectedPen,
			Color clrImage1, Color clrImage2)
		{
			_clrColHeader1 = clrColHeader1;
			_clrColHeader2 = clrColHeader2;
			_clrColHeaderHot1 = clrColHeaderHot1;
			_clrColHeaderHot2 = clrColHeaderHot2;
			_clrColHeaderSelected1 = clrColHeaderSelected1;
			_clrColHeaderSelected2 = clrColHeaderSelected2;
			_clrTopLeftPen = clrTopLeftPen;
			_clrColHeaderPen = clrColHeaderPen;
			_clrColHeaderSelectedPen = clrColHeaderSelectedPen;
			_clrImage1 = clrImage1;
			_clrImage2 = clrImage2;

			_brTopLeft = new SolidBrush(clrTopLeft);
			_brHighlight = new SolidBrush(clrHighlight);
			_brRecordSelector = new SolidBrush(clrRowHeader);
			_brRecordSelectorHot = new SolidBrush(clrRowHeaderHot);
			_brRecordSelectorSelected = new SolidBrush(clrRowHeaderSelected);
		}

		/// <summary>
		/// Caption, header and footer cells share one gradient brush fitted to r. For example, a
		/// header at (0,0,80,20) followed by one at (80,0,80,20) disposes the first brush and
		/// builds a new one. Highlight, Cursor, empty rectangles and unlisted types yield null.
		/// </summary>
		public override Brush GetBackgroundBrush(ListBase.Frame grid, GridRenderer.CellType cellType, Rectangle r)
		{
			switch (cellType)
			{
				case CellType.TopLeft:
				case CellType.BottomLeft:
					return _brTopLeft;
				case CellType.Highlight:
				case CellType.Cursor:
					return null;
				case CellType.Caption:
				case CellType.ColumnHeader:
				case CellType.ColumnFooter:
					// The result is assigned back because UpdateGradientBrush may dispose the old
					// brush and return a new one, or return null.
					_brColHeader = UpdateGradientBrush(_brColHeader, r, _clrColHeader1, _clrColHeader2);
					return _brColHeader;
				case CellType.ColumnHeaderHot:
				case CellType.ColumnFooterHot:
					_brColHeaderCursor = UpdateGradientBrush(_brColHeaderCursor, r, _clrColHeaderHot1, _clrColHeaderHot2);
					return _brColHeaderCursor;
				case CellType.ColumnHeaderSelected:
				case CellType.ColumnFooterSelected:
					_brColHeaderSelected = UpdateGradientBrush(_brColHeaderSelected, r, _clrColHeaderSelected1, _clrColHeaderSelected2);
					return _brColHeaderSelected;
				case CellType.RecordSelector:
					return _brRecordSelector;
				case CellType.RecordSelectorHot:
					return _brRecordSelectorHot;
				case CellType.RecordSelectorSelected:
					return _brRecordSelectorSelected;
			}
			return null;
		}

		/// <summary>
		/// Pens are created once per group. Plain record selectors share the column header pen. All
		/// hot and selected header, footer and selector states share one pen. Any other type gets
		/// null.
		/// </summary>
		public override Pen GetBorderPen(GridRenderer.CellType cellType)
		{
			switch (cellType)
			{
				case CellType.TopLeft:
				case CellType.BottomLeft:
					if (_penTopLeft == null)
						_penTopLeft = new Pen(_clrTopLeftPen);
					return _penTopLeft;
				case CellType.Caption:
				case CellType.ColumnHeader:
				case CellType.ColumnFooter:
				case CellType.RecordSelector:
					if (_penColHeader == null)
						_penColHeader = new Pen(_clrColHeaderPen);
					return _penColHeader;
				case CellType.ColumnHeaderSelected:
				case CellType.ColumnHeaderHot:
				case CellType.ColumnFooterSelected:
				case CellType.ColumnFooterHot:
				case CellType.RecordSelectorSelected:
				case CellType.RecordSelectorHot:
					if (_penColHeaderCursor == null)
						_penColHeaderCursor = new Pen(_clrColHeaderSelectedPen);
					return _penColHeaderCursor;
			}
			return null;
		}

		protected virtual int GetTopLeftImageOffset()
		{
			return 1;
		}

		/// <summary>
		/// The base draws the cell first, so the corner image is painted on top of it.
		/// </summary>
		public override void OnDrawCell(ListBase.Frame grid, OwnerDrawCellEventArgs e, GridRenderer.CellType cellType)
		{
			base.OnDrawCell (grid, e, cellType);
			if (cellType == GridRenderer.CellType.TopLeft)
			{
				// draw small image in the lower right corner of top left cell:
				Image img = GetTopLeftCornerImage();
				if (img != null)
				{
					int offset = GetTopLeftImageOffset();
					Rectangle r = e.CellRect;
					r.Size = img.Size;
					// This moves the image to the lower-right corner, inset by the offset. For a
					// 40x30 cell, an 11x11 image and offset 1, the shift is (28, 18), which leaves
					// a 1-pixel gap at the right and bottom edges.
					r.Offset(e.CellRect.Width - img.Width - offset, e.CellRect.Height - img.Height - offset);
					// A cell too small to hold the image at that inset gets no image rather than a
					// clipped one. For example, a 10x10 cell gives a negative shift.
					if (e.CellRect.Contains(r))
						e.Graphics.DrawImage(img, r);
				}
			}
		}

		protected virtual int GetTopLeftImageWidth()
		{
			return 11;
		}

		/// <summary>
		/// The bitmap is w by w pixels. The triangle (0,w), (w,w), (w,0) covers its lower-right
		/// half, shaded top to bottom from _clrImage1 to _clrImage2. The width is read only on
		/// first build, so later overrides of the width do not resize an existing image.
		/// </summary>
		private Image GetTopLeftCornerImage()
		{
			if (_topLeftImage == null)
			{
				int w = GetTopLeftImageWidth();
				_topLeftImage = new Bitmap(w, w);
				Rectangle r = new Rectangle(Point.Empty, _topLeftImage.Size);
				using (Graphics g = Graphics.FromImage(_topLeftImage))
				{
					using (Brush b = new LinearGradientBrush(r, _clrImage1, _clrImage2, LinearGradientMode.Vertical))
					{
						g.FillRectangle(Brushes.Transparent, r);
						Point[] points = new Point[]{
							new Point(0, w),
							new Point(w, w),
							new Point(w, 0)};
						g.FillPolygon(b, points);
					}
				}
			}
			return _topLeftImage;
		}

		/// <summary>
		/// A brush is reused only while its Rectangle equals r. Otherwise the old brush is disposed
		/// and a vertical gradient over r replaces it. Zero or negative width or height returns
		/// null, because a gradient cannot span an empty rectangle.
		/// </summary>
		protected static LinearGradientBrush UpdateGradientBrush(LinearGradientBrush brush, Rectangle r, Color c1, Color c2)
		{
			if (r.Width < 1 || r.Height < 1)
				return null;
			if (brush == null || brush.Rectangle != r)
			{
				if (brush != null)
					brush.Dispose();
				brush = new LinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical);
			}
			return brush;
		}
	}
	
	#endregion

	#region GridRendererOffice2007Blue

	/// <summary>
	/// This class and the two below override nothing. Each supplies only its sixteen colors in the
	/// base constructor's order.
	/// </summary>
	internal class GridRendererOffice2007Blue : GridRendererOffice2007
	{
		public GridRendererOffice2007Blue()
			: base(Color.FromArgb(169, 196, 233), Color.FromArgb(239, 239, 247),
			Color.FromArgb(246, 250, 251), Color.FromArgb(213, 221, 234),
			Color.FromArgb(255, 213, 141), Color.FromArgb(244, 154, 66),
			Color.FromArgb(249, 217, 159), Color.FromArgb(241, 194, 99),
			Color.FromArgb(231, 239, 247), Color.FromArgb(247, 195, 90), Color.FromArgb(255, 215, 140),
			Color.FromArgb(176, 207, 247), Color.FromArgb(158, 182, 206), Color.FromArgb(242, 149, 53),
			Color.FromArgb(249, 250, 251), Color.FromArgb(215, 218, 226))
		{			
		}
	}

	#endregion

	#region GridRendererOffice2007Silver

	internal class GridRendererOffice2007Silver : GridRendererOffice2007
	{
		public GridRendererOffice2007Silver()
			: base(Color.FromArgb(198, 198, 198), Color.FromArgb(239, 239, 247),
			Color.FromArgb(241, 243, 243), Color.FromArgb(202, 203, 204),
			Color.FromArgb(215, 215, 215), Color.FromArgb(170, 170, 170),
			Color.FromArgb(255, 204, 153), Color.FromArgb(255, 158, 110),
			Color.FromArgb(231, 231, 231), Color.FromArgb(239, 138, 74), Color.FromArgb(247, 199, 148),
			Color.FromArgb(198, 198, 198), Color.FromArgb(200, 201, 202), Color.FromArgb(212, 118, 61),
			Color.FromArgb(253, 253, 253), Color.FromArgb(239, 239, 239))
		{			
		}
	}


	#endregion

	#region GridRendererOffice2007Black

	internal class GridRendererOffice2007Black : GridRendererOffice2007
	{
		public GridRendererOffice2007Black()
			: base(Color.FromArgb(198, 198, 198), Color.FromArgb(239, 239, 247),
			Color.FromArgb(241, 243, 243), Color.FromArgb(202, 203, 204),
			Color.FromArgb(255, 213, 141), Color.FromArgb(244, 154, 66),
			Color.FromArgb(249, 217, 159), Color.FromArgb(241, 194, 99),
			Color.FromArgb(239, 239, 239), Color.FromArgb(247, 195, 90), Color.FromArgb(255, 215, 140),
			Color.FromArgb(198, 198, 198), Color.FromArgb(182, 182, 182), Color.FromArgb(242, 149, 53),
			Color.FromArgb(125, 125, 125), Color.FromArgb(103, 103, 103))
		{			
		}
	}

	#endregion
}
