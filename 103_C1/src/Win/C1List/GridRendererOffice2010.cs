/*
 * Keeps the base renderer's drawing and changes only the corner image, to 10 pixels wide with a
 * 3-pixel inset. The Blue, Silver and Black classes pass equal start and end colors for the column
 * header gradient and for the corner image. The result is a flat header fill and a single-color
 * triangle.
 */
using System.Drawing;

namespace C1.Win.C1List
{
	#region GridRendererOffice2010

	internal class GridRendererOffice2010 : GridRendererOffice2007
	{
		public GridRendererOffice2010(Color clrTopLeft, Color clrHighlight,
			Color clrColHeader1, Color clrColHeader2,
			Color clrColHeaderHot1, Color clrColHeaderHot2,
			Color clrColHeaderSelected1, Color clrColHeaderSelected2,
			Color clrRowHeader, Color clrRowHeaderHot, Color clrRowHeaderSelected,
			Color clrTopLeftPen, Color clrColHeaderPen, Color clrColHeaderSelectedPen,
			Color clrImage1, Color clrImage2) : base(
			clrTopLeft, clrHighlight, clrColHeader1, clrColHeader2, clrColHeaderHot1, clrColHeaderHot2,
			clrColHeaderSelected1, clrColHeaderSelected2, clrRowHeader, clrRowHeaderHot, clrRowHeaderSelected,
			clrTopLeftPen, clrColHeaderPen, clrColHeaderSelectedPen, clrImage1, clrImage2)
		{
		}

		/// <summary>
		/// This value is read once, when the corner bitmap is first built.
		/// </summary>
		protected override int GetTopLeftImageWidth()
		{
			return 10;
		}

		/// <summary>
		/// For a 40x30 cell the 10x10 image is shifted by (40-10-3, 30-10-3) = (27, 17), leaving a
		/// 3-pixel gap at the right and bottom. Cells smaller than 13 pixels in either direction
		/// get no image.
		/// </summary>
		protected override int GetTopLeftImageOffset()
		{
			return 3;
		}
	}

	#endregion

	#region GridRendererOffice2010Blue

	/// <summary>
	/// The two header gradient colors are identical, so the gradient brush paints a uniform fill.
	/// </summary>
	internal class GridRendererOffice2010Blue : GridRendererOffice2010
	{
		public GridRendererOffice2010Blue()
			: base(Color.FromArgb(218, 231, 244), Color.FromArgb(0, 0, 0),
			Color.FromArgb(218, 231, 245), Color.FromArgb(218, 231, 245),
			Color.FromArgb(255, 224, 114),	Color.FromArgb(255, 249, 218),
			Color.FromArgb(255, 211, 89), Color.FromArgb(255, 236, 111), 
			Color.FromArgb(218, 231, 244),
			Color.FromArgb(255, 235, 145), Color.FromArgb(255, 235, 145), 
			Color.FromArgb(176, 207, 247), Color.FromArgb(158, 182, 206), Color.FromArgb(242, 149, 53),
			Color.FromArgb(169, 186, 212), Color.FromArgb(169, 186, 212))
		{			
		}
	}

	#endregion

	#region GridRendererOffice2010Silver

	internal class GridRendererOffice2010Silver : GridRendererOffice2010
	{
		public GridRendererOffice2010Silver()
			: base(Color.FromArgb(223, 227, 232), Color.FromArgb(239, 239, 247),
			Color.FromArgb(223, 227, 232), Color.FromArgb(223, 227, 232), 
			Color.FromArgb(255, 224, 114),	Color.FromArgb(255, 249, 218),
			Color.FromArgb(255, 211, 89), Color.FromArgb(255, 236, 111),
			Color.FromArgb(231, 231, 231), Color.FromArgb(239, 138, 74), Color.FromArgb(247, 199, 148),
			Color.FromArgb(198, 198, 198), Color.FromArgb(200, 201, 202), Color.FromArgb(212, 118, 61),
			Color.FromArgb(189, 194, 199), Color.FromArgb(189, 194, 199))
		{			
		}
	}

	#endregion

	#region GridRendererOffice2010Black

	internal class GridRendererOffice2010Black : GridRendererOffice2010
	{
		public GridRendererOffice2010Black()
			: base(Color.FromArgb(128, 128, 128), Color.FromArgb(239, 239, 247),
			Color.FromArgb(112, 112, 112), Color.FromArgb(112, 112, 112), 
			Color.FromArgb(255, 224, 114),	Color.FromArgb(255, 249, 218),
			Color.FromArgb(255, 211, 89), Color.FromArgb(255, 236, 111),
			Color.FromArgb(128, 128, 128), Color.FromArgb(255, 235, 145), Color.FromArgb(255, 220, 96),
			Color.FromArgb(68, 68, 68), Color.FromArgb(68, 68, 68), Color.FromArgb(194, 138, 46),
			Color.FromArgb(72, 72, 72), Color.FromArgb(72, 72, 72))
		{			
		}
	}

	#endregion
}
