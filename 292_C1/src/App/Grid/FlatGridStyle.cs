using System.Drawing.Printing;

namespace App.Grid.Styles2
{
	/// <summary>
	/// Border with margins; the single-width form draws flat.
	/// </summary>
	internal class FlatGridStyle : BorderBase
	{
		/// <summary>
		/// All four margins equal width, and only this form sets the flat border type.
		/// </summary>
		public FlatGridStyle(int width)
		{
			margins = new Margins(width, width, width, width);
			borderType = C1.Win.C1TrueDBGrid.BorderTypeEnum.Flat;
		}

		public FlatGridStyle(int left, int right, int top, int bottom)
		{
			margins = new Margins(left, right, top, bottom);
		}
	}
}
