/*
 * Supplies themed grid renderers that hand out brushes and pens per cell type and paint a small
 * gradient triangle in the top-left corner cell. An abstract base receives a full color palette
 * and border settings through its constructor. Each concrete theme class only passes a fixed set
 * of colors, and the 2010 branch also changes the corner image size and inset. Brushes and pens
 * are owned and reused by the renderer, so callers must not dispose them. A separate system
 * renderer paints only the caption background and draws no border of its own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Util.Localization;
using System.Drawing.Imaging;
using C1.Win.C1TrueDBGrid.Styles;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Base for the palette-driven themes; subclasses change only the colors and the two virtual
	/// corner-image metrics.
	/// </summary>
	internal abstract class GridRendererOffice2007 : GridRenderer
	{
		#region ** fields


		Color _clrColHeader1;
		Color _clrColHeader2;
		Color _clrColHeaderHot1;
		Color _clrColHeaderHot2;
		Color _clrColHeaderSelected1;
		Color _clrColHeaderSelected2;
		Color _clrTopLeftPen;
		Color _clrColHeaderPen;
		Color _clrColHeaderSelectedPen;
		Color _clrImage1;
		Color _clrImage2;
		BorderStyle _borderStyle;
		Color _borderColor;

		SolidBrush _brTopLeft;
		SolidBrush _brHighlight;
		SolidBrush _brRecordSelector;
		SolidBrush _brRecordSelectorHot;
		SolidBrush _brRecordSelectorSelected;
		/// <summary>
		/// Pens are created lazily on the first GetBorderPen call for their group and then kept for
		/// the life of the renderer.
		/// </summary>
		Pen _penTopLeft;
		Pen _penColHeader;
		Pen _penColHeaderCursor;

		/// <summary>
		/// Each gradient brush is sized to the last rectangle it was requested for;
		/// UpdateGradientBrush disposes and replaces it when a different rectangle comes in, so a
		/// brush returned earlier must not be used after a later request with another size.
		/// </summary>
		LinearGradientBrush _brColHeader;
		LinearGradientBrush _brColHeaderCursor;
		LinearGradientBrush _brColHeaderSelected;

		/// <summary>
		/// Built once, on the first top-left cell draw, at the width GetTopLeftImageWidth returns
		/// at that moment; later calls reuse it.
		/// </summary>
		protected Bitmap _topLeftImage;

		#endregion
		#region ** ctor and dtor

		public GridRendererOffice2007(
			Color clrTopLeft,
			Color clrHighlight,
			Color clrColHeader1,
			Color clrColHeader2,
			Color clrColHeaderHot1,
			Color clrColHeaderHot2,
			Color clrColHeaderSelected1,
			Color clrColHeaderSelected2,
			Color clrRowHeader,
			Color clrRowHeaderHot,
			Color clrRowHeaderSelected,
			Color clrTopLeftPen,
			Color clrColHeaderPen,
			Color clrColHeaderSelectedPen,
			Color clrImage1,
			Color clrImage2,
			BorderStyle borderStyle,
			Color borderColor
			)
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

			// Solid brushes are created eagerly here, unlike the pens and gradient brushes, which
			// are created on demand.
			_brTopLeft = new SolidBrush(clrTopLeft);
			_brHighlight = new SolidBrush(clrHighlight);
			_brRecordSelector = new SolidBrush(clrRowHeader);
			_brRecordSelectorHot = new SolidBrush(clrRowHeaderHot);
			_brRecordSelectorSelected = new SolidBrush(clrRowHeaderSelected);
			_borderStyle = borderStyle;
			_borderColor = borderColor;
		}
		#endregion

		#region GridRenderer overrides

		/// <summary>
		/// Caption, header and footer cells get a vertical gradient fitted to r, while corner and
		/// record-selector cells get shared solid brushes. Unlisted cell types return null. For
		/// gradient cases, an r with zero width or height also returns null and clears the cached
		/// field, so the next valid call builds a new brush.
		/// </summary>
		public override Brush GetBackgroundBrush(
			BaseGrid.Frame grid,
			CellType cellType,
			Rectangle r)
		{
			switch (cellType)
			{
				case CellType.TopLeft:
				case CellType.BottomLeft:
					return _brTopLeft;
				case CellType.Caption:
				case CellType.ColumnHeader:
				case CellType.ColumnFooter:
					// Each of the three gradient fields caches one rectangle, so drawing headers
					// of differing sizes one after another rebuilds the brush on every call.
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
				default:
					return null;
			}
		}

		/// <summary>
		/// Record selectors share the column-header pen in the normal state. The hot and selected
		/// states of headers, footers and record selectors all share one pen. Any other cell type
		/// returns null.
		/// </summary>
		public override Pen GetBorderPen(CellType cellType)
		{
			switch (cellType)
			{
				case CellType.TopLeft:
				case CellType.BottomLeft:
					if (_penTopLeft == null)
					{
						_penTopLeft = new Pen(_clrTopLeftPen);
					}
					return _penTopLeft;

				case CellType.Caption:
				case CellType.ColumnHeader:
				case CellType.ColumnFooter:
				case CellType.RecordSelector:
					if (_penColHeader == null)
					{
						_penColHeader = new Pen(_clrColHeaderPen);
					}
					return _penColHeader;

				case CellType.ColumnHeaderSelected:
				case CellType.ColumnHeaderHot:
				case CellType.ColumnFooterSelected:
				case CellType.ColumnFooterHot:
				case CellType.RecordSelectorSelected:
				case CellType.RecordSelectorHot:
					if (_penColHeaderCursor == null)
					{
						_penColHeaderCursor = new Pen(_clrColHeaderSelectedPen);
					}
					return _penColHeaderCursor;

				default:
					return null;
			}
		}

		virtual protected int GetTopLeftImageOffset()
		{
			return 1;
		}

		/// <summary>
		/// The base class draws the cell first, and the corner image is then painted on top of it,
		/// only for the top-left cell.
		/// </summary>
		public override void OnDrawCell(
			BaseGrid.Frame grid,
			OwnerDrawCellEventArgs e,
			CellType cellType,
			bool rtl = false)
		{
			base.OnDrawCell(grid, e, cellType, rtl);

			Graphics g = e.Graphics;

			if (cellType == CellType.TopLeft)
			{
				Image img = GetTopLeftCornerImage();
				if (img != null)
				{
					int imageOffset = GetTopLeftImageOffset();
					Rectangle r = e.CellRect;
					r.Size = img.Size;
					// Anchors the image to the bottom-right corner, inset by the offset: for a
					// 40x20 cell, an 11px image and offset 1, it moves by (28, 8).
					r.Offset(e.CellRect.Width - img.Width - imageOffset, e.CellRect.Height - img.Height - imageOffset);
					// If the cell is smaller than the image plus the inset, the rectangle falls
					// outside the cell and no image is drawn.
					if (e.CellRect.Contains(r))
					{
						g.DrawImage(img, r);
					}
				}
			}
		}

		public override BorderStyle BorderStyle
		{
			get { return _borderStyle; }
		}

		/// <summary>
		/// Delegates to the static helper, using the border style and color fixed at construction.
		/// </summary>
		public override bool DrawBorder(Graphics g, Rectangle r)
		{
			return GridRenderer.DrawBorder(g, r, _borderStyle, _borderColor);
		}

		#endregion

		virtual protected int GetTopLeftImageWidth()
		{
			return 11;
		}

		/// <summary>
		/// Creates a w by w bitmap cleared to transparent. It then fills the lower-right triangle
		/// with a gradient running from _clrImage1 at the top to _clrImage2 at the bottom. For w =
		/// 11 the vertices are (0,11), (11,11) and (11,0).
		/// </summary>
		Image GetTopLeftCornerImage()
		{
			if (_topLeftImage == null)
			{
				int w = GetTopLeftImageWidth();
				_topLeftImage = new Bitmap(w, w);
				Rectangle r = new Rectangle(Point.Empty, _topLeftImage.Size);
				using (Graphics g = Graphics.FromImage(_topLeftImage))
				using (Brush b = new LinearGradientBrush(r, _clrImage1, _clrImage2, LinearGradientMode.Vertical))
				{
					g.FillRectangle(Brushes.Transparent, r);
					Point[] points = new Point[] { new Point(0, w), new Point(w, w), new Point(w, 0) };
					g.FillPolygon(b, points);
				}
			}
			return _topLeftImage;
		}

		/// <summary>
		/// Returns null for an empty rectangle without touching the passed brush. It reuses the
		/// brush when its Rectangle equals r, and otherwise disposes it and builds a new vertical
		/// gradient. Colors are not compared, so a call with the same rectangle and different
		/// colors returns the old brush unchanged.
		/// </summary>
		static protected LinearGradientBrush UpdateGradientBrush(LinearGradientBrush brush, Rectangle r, Color c1, Color c2)
		{
			if (r.Width < 1 || r.Height < 1)
				return null;

			if (brush == null || brush.Rectangle != r)
			{
				if (brush != null)
				{
					brush.Dispose();
				}
				brush = new LinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical);
			}
			return brush;
		}
	}

	/// <summary>
	/// Supplies only a palette, in the same order as the base constructor parameters.
	/// </summary>
	internal class GridRendererOffice2007Blue : GridRendererOffice2007
	{
		public GridRendererOffice2007Blue()
			: base(
			Color.FromArgb(169, 196, 233),
			Color.FromArgb(239, 239, 247),
			Color.FromArgb(246, 250, 251),
			Color.FromArgb(213, 221, 234),
			Color.FromArgb(255, 213, 141),
			Color.FromArgb(244, 154, 66),
			Color.FromArgb(249, 217, 159),
			Color.FromArgb(241, 194, 99),
			Color.FromArgb(231, 239, 247),
			Color.FromArgb(247, 195, 90),
			Color.FromArgb(255, 215, 140),
			Color.FromArgb(176, 207, 247),
			Color.FromArgb(158, 182, 206),
			Color.FromArgb(242, 149, 53),
			Color.FromArgb(249, 250, 251),
			Color.FromArgb(215, 218, 226),
			BorderStyle.FixedSingle,
			Color.FromArgb(179, 199, 225))
		{
		}
	}

	internal class GridRendererOffice2007Silver : GridRendererOffice2007
	{
		public GridRendererOffice2007Silver()
			: base(
			Color.FromArgb(198, 198, 198),
			Color.FromArgb(239, 239, 247),
			Color.FromArgb(241, 243, 243),
			Color.FromArgb(202, 203, 204),
			Color.FromArgb(215, 215, 215),
			Color.FromArgb(170, 170, 170),
			Color.FromArgb(255, 204, 153),
			Color.FromArgb(255, 158, 110),
			Color.FromArgb(231, 231, 231),
			Color.FromArgb(239, 138, 74),
			Color.FromArgb(247, 199, 148),
			Color.FromArgb(198, 198, 198),
			Color.FromArgb(200, 201, 202),
			Color.FromArgb(212, 118, 61),
			Color.FromArgb(253, 253, 253),
			Color.FromArgb(239, 239, 239),
			BorderStyle.FixedSingle,
			Color.FromArgb(164, 164, 164))
		{
		}
	}

	internal class GridRendererOffice2007Black : GridRendererOffice2007
	{
		public GridRendererOffice2007Black()
			: base(
			Color.FromArgb(198, 198, 198),
			Color.FromArgb(239, 239, 247),
			Color.FromArgb(241, 243, 243),
			Color.FromArgb(202, 203, 204),
			Color.FromArgb(255, 213, 141),
			Color.FromArgb(244, 154, 66),
			Color.FromArgb(249, 217, 159),
			Color.FromArgb(241, 194, 99),
			Color.FromArgb(239, 239, 239),
			Color.FromArgb(247, 195, 90),
			Color.FromArgb(255, 215, 140),
			Color.FromArgb(198, 198, 198),
			Color.FromArgb(182, 182, 182),
			Color.FromArgb(242, 149, 53),
			Color.FromArgb(125, 125, 125),
			Color.FromArgb(103, 103, 103),
			BorderStyle.FixedSingle,
			Color.FromArgb(137, 137, 137))
		{
		}
	}

	/// <summary>
	/// Represents the system theme.
	/// </summary>
	internal class GridRendererSystem : GridRenderer
	{
		#region ** fields
		/// <summary>
		/// True when the platform is Win32NT with a major version of 6 or higher.
		/// </summary>
		bool _vista;
		#endregion

		#region ** ctor and dtor
		/// <summary>
		/// Initializes a new instance of the GridRendererSystem class.
		/// </summary>
		public GridRendererSystem()
		{
			var os = Environment.OSVersion;
			_vista = (os.Platform == PlatformID.Win32NT) && os.Version.Major >= 6;
		}
		#endregion

		/// <summary>
		/// Handles only caption cells and does not call the base class. It fills the back color
		/// unless the style has a background image, setting the Background flag only when it
		/// filled. The Border flag is always set for captions, and other cell types are left
		/// untouched.
		/// </summary>
		public override void OnDrawCell(
			BaseGrid.Frame grid,
			OwnerDrawCellEventArgs e,
			CellType cellType,
			bool rtl = false)
		{
			if (cellType == CellType.Caption)
			{
				if (null == e.Style.BackgroundImage)
					using (SolidBrush b = new SolidBrush(e.Style.BackColor))
					{
						e.Graphics.FillRectangle(b, e.CellRect);
						e.DrawCellFlags |= DrawCellFlags.Background;
					}

				e.DrawCellFlags |= DrawCellFlags.Border;
			}
		}

		public override BorderStyle BorderStyle
		{
			get { return BorderStyle.FixedSingle; }
		}

		/// <summary>
		/// Paints nothing and returns false, even though BorderStyle reports FixedSingle.
		/// </summary>
		public override bool DrawBorder(Graphics g, Rectangle r)
		{
			return false;
		}
	}

	/// <summary>
	/// Behaves like the 2007 renderer but with a 10px corner image inset by 3. For a 40x20 cell,
	/// the image moves by (27, 7) and needs a cell at least 13px in each direction to appear.
	/// </summary>
	internal class GridRendererOffice2010 : GridRendererOffice2007
	{
		public GridRendererOffice2010(
			Color clrTopLeft,
			Color clrHighlight,
			Color clrColHeader1,
			Color clrColHeader2,
			Color clrColHeaderHot1,
			Color clrColHeaderHot2,
			Color clrColHeaderSelected1,
			Color clrColHeaderSelected2,
			Color clrRowHeader,
			Color clrRowHeaderHot,
			Color clrRowHeaderSelected,
			Color clrTopLeftPen,
			Color clrColHeaderPen,
			Color clrColHeaderSelectedPen,
			Color clrImage1,
			Color clrImage2,
			BorderStyle borderStyle,
			Color borederColor)
			: base(clrTopLeft, clrHighlight, clrColHeader1, clrColHeader2, clrColHeaderHot1, clrColHeaderHot2, clrColHeaderSelected1,
			clrColHeaderSelected2, clrRowHeader, clrRowHeaderHot, clrRowHeaderSelected, clrTopLeftPen, clrColHeaderPen, clrColHeaderSelectedPen,
			clrImage1, clrImage2, borderStyle, borederColor)
		{
		}

		/// <summary>
		/// The override only affects the image if it runs before the corner image is first built.
		/// </summary>
		protected override int GetTopLeftImageWidth()
		{
			return 10;
		}
		protected override int GetTopLeftImageOffset()
		{
			return 3;
		}
	}

	internal class GridRendererOffice2010Blue : GridRendererOffice2010
	{
		public GridRendererOffice2010Blue()
			: base(
			Color.FromArgb(218, 231, 244),
			Color.FromArgb(0, 0, 0),
			Color.FromArgb(218, 231, 245),
			Color.FromArgb(218, 231, 245),
			Color.FromArgb(255, 224, 114),
			Color.FromArgb(255, 249, 218),
			Color.FromArgb(255, 211, 89),
			Color.FromArgb(255, 236, 111),
			Color.FromArgb(218, 231, 244),
			Color.FromArgb(255, 235, 145),
			Color.FromArgb(255, 235, 145),
			Color.FromArgb(176, 207, 247),
			Color.FromArgb(158, 182, 206),
			Color.FromArgb(242, 149, 53),
			Color.FromArgb(169, 186, 212),
			Color.FromArgb(169, 186, 212),
			BorderStyle.FixedSingle,
			Color.FromArgb(179, 199, 209))
		{
		}
	}

	internal class GridRendererOffice2010Silver : GridRendererOffice2010
	{
		public GridRendererOffice2010Silver()
			: base(
			Color.FromArgb(223, 227, 232),
			Color.FromArgb(239, 239, 247),
			Color.FromArgb(223, 227, 232),
			Color.FromArgb(223, 227, 232),
			Color.FromArgb(255, 224, 114),
			Color.FromArgb(255, 249, 218),
			Color.FromArgb(255, 211, 89),
			Color.FromArgb(255, 236, 111),
			Color.FromArgb(231, 231, 231),
			Color.FromArgb(239, 138, 74),
			Color.FromArgb(247, 199, 148),
			Color.FromArgb(198, 198, 198),
			Color.FromArgb(200, 201, 202),
			Color.FromArgb(212, 118, 61),
			Color.FromArgb(189, 194, 199),
			Color.FromArgb(189, 194, 199),
			BorderStyle.FixedSingle,
			Color.FromArgb(164, 164, 164))
		{
		}
	}

	internal class GridRendererOffice2010Black : GridRendererOffice2010
	{
		public GridRendererOffice2010Black()
			: base(
			Color.FromArgb(128, 128, 128),
			Color.FromArgb(239, 239, 247),
			Color.FromArgb(112, 112, 112),
			Color.FromArgb(112, 112, 112),
			Color.FromArgb(255, 224, 114),
			Color.FromArgb(255, 249, 218),
			Color.FromArgb(255, 211, 89),
			Color.FromArgb(255, 236, 111),
			Color.FromArgb(128, 128, 128),
			Color.FromArgb(255, 235, 145),
			Color.FromArgb(255, 220, 96),
			Color.FromArgb(68, 68, 68),
			Color.FromArgb(68, 68, 68),
			Color.FromArgb(194, 138, 46),
			Color.FromArgb(72, 72, 72),
			Color.FromArgb(72, 72, 72),
			BorderStyle.FixedSingle,
			Color.FromArgb(137, 137, 137))
		{
		}
	}

}
