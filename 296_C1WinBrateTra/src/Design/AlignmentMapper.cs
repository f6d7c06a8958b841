/*
 * Converts between a combined TextAlignEnum value and separate integer alignment codes, in both
 * directions. Horizontal codes run 0 to 3 (general, left, center, right) and vertical codes run 0
 * to 2 (top, center, bottom). A lazily built static table handles the combining direction.
 */
namespace C1.Win.BrateTra.Design
{
	internal class AlignmentMapper
	{
		#region Public functions

		internal static TextAlignEnum MapToTextAlign(int ha, int va)
		{
			// Built on the first call and kept in the static field for later calls.
			if (_ta == null)
			{
				_ta = new TextAlignEnum[3, 4];
				_ta[0, 0] = TextAlignEnum.GeneralTop;
				_ta[0, 1] = TextAlignEnum.LeftTop;
				_ta[0, 2] = TextAlignEnum.CenterTop;
				_ta[0, 3] = TextAlignEnum.RightTop;

				_ta[1, 0] = TextAlignEnum.GeneralCenter;
				_ta[1, 1] = TextAlignEnum.LeftCenter;
				_ta[1, 2] = TextAlignEnum.CenterCenter;
				_ta[1, 3] = TextAlignEnum.RightCenter;

				_ta[2, 0] = TextAlignEnum.GeneralBottom;
				_ta[2, 1] = TextAlignEnum.LeftBottom;
				_ta[2, 2] = TextAlignEnum.CenterBottom;
				_ta[2, 3] = TextAlignEnum.RightBottom;
			}
			// Indexed vertical first, so ha 2 and va 1 give CenterCenter; ha outside 0 to 3 or va
			// outside 0 to 2 throws IndexOutOfRangeException.
			return _ta[va, ha];
		}

		internal static int MapToHorzAlignment(SellaRex style)
		{
			switch (style.TextAlign)
			{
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
				case TextAlignEnum.GeneralTop:
				case TextAlignEnum.GeneralCenter:
				case TextAlignEnum.GeneralBottom:
				// Unlisted values fall to 0, the general column, matching MapToTextAlign's column
				// 0.
				default:
					return 0;
			}
		}

		internal static int MapToVertAlignment(SellaRex style)
		{
			switch (style.TextAlign)
			{
				case TextAlignEnum.LeftCenter:
				case TextAlignEnum.CenterCenter:
				case TextAlignEnum.RightCenter:
				case TextAlignEnum.GeneralCenter:
					return 1;
				case TextAlignEnum.LeftBottom:
				case TextAlignEnum.CenterBottom:
				case TextAlignEnum.RightBottom:
				case TextAlignEnum.GeneralBottom:
					return 2;
				case TextAlignEnum.LeftTop:
				case TextAlignEnum.CenterTop:
				case TextAlignEnum.RightTop:
				case TextAlignEnum.GeneralTop:
				// Unlisted values map to top (0), so the two results always index a valid table
				// cell.
				default:
					return 0;
			}
		}

		#endregion

		#region ** fields
		static TextAlignEnum[,] _ta = null;
		#endregion
	}
}
