/*
 * Converts between TextAlignEnum values and a pair of indexes: horizontal 0 to 3 for General,
 * Left, Center and Right, and vertical 0 to 2 for Top, Center and Bottom. GetTextAlign builds the
 * value from the indexes, and the two index helpers take a style's alignment apart again, so for
 * the twelve values in the table the round trip returns the same value.
 */
namespace C1.Win.BrateTra.Design
{
	internal class TextAlignHelper
	{
		/// <summary>
		/// Filled on first use; rows are vertical indexes, columns horizontal ones.
		/// </summary>
		private static TextAlignEnum[,] alignTable;
		internal static TextAlignEnum GetTextAlign(int horizontal, int vertical)
		{
			if (alignTable == null)
			{
				alignTable = new TextAlignEnum[3, 4];
				alignTable[0, 0] = TextAlignEnum.GeneralTop;
				alignTable[0, 1] = TextAlignEnum.LeftTop;
				alignTable[0, 2] = TextAlignEnum.CenterTop;
				alignTable[0, 3] = TextAlignEnum.RightTop;
				alignTable[1, 0] = TextAlignEnum.GeneralCenter;
				alignTable[1, 1] = TextAlignEnum.LeftCenter;
				alignTable[1, 2] = TextAlignEnum.CenterCenter;
				alignTable[1, 3] = TextAlignEnum.RightCenter;
				alignTable[2, 0] = TextAlignEnum.GeneralBottom;
				alignTable[2, 1] = TextAlignEnum.LeftBottom;
				alignTable[2, 2] = TextAlignEnum.CenterBottom;
				alignTable[2, 3] = TextAlignEnum.RightBottom;
			}
			// Vertical selects the row: GetTextAlign(2, 1) reads alignTable[1, 2], which is
			// CenterCenter. Indexes outside 0 to 3 or 0 to 2 throw IndexOutOfRangeException.
			return alignTable[vertical, horizontal];
		}
		internal static int GetHorizontalAlignIndex(SellaRex style)
		{
			switch (style.TextAlign)
			{
				case TextAlignEnum.GeneralTop:
				case TextAlignEnum.GeneralCenter:
				case TextAlignEnum.GeneralBottom:
					return 0;
				case TextAlignEnum.LeftTop:
				case TextAlignEnum.LeftCenter:
				case TextAlignEnum.LeftBottom:
					return 1;
				case TextAlignEnum.CenterTop:
				case TextAlignEnum.CenterCenter:
				case TextAlignEnum.CenterBottom:
					return 2;
				case TextAlignEnum.RightTop:
				case TextAlignEnum.RightCenter:
				case TextAlignEnum.RightBottom:
					return 3;
			}
			// An alignment not listed in the switch falls back to index 0, General.
			return 0;
		}
		internal static int GetVerticalAlignIndex(SellaRex style)
		{
			switch (style.TextAlign)
			{
				case TextAlignEnum.GeneralTop:
				case TextAlignEnum.LeftTop:
				case TextAlignEnum.CenterTop:
				case TextAlignEnum.RightTop:
					return 0;
				case TextAlignEnum.GeneralCenter:
				case TextAlignEnum.LeftCenter:
				case TextAlignEnum.CenterCenter:
				case TextAlignEnum.RightCenter:
					return 1;
				case TextAlignEnum.GeneralBottom:
				case TextAlignEnum.LeftBottom:
				case TextAlignEnum.CenterBottom:
				case TextAlignEnum.RightBottom:
					return 2;
			}
			// An alignment not listed in the switch falls back to index 0, Top.
			return 0;
		}
	}
}
