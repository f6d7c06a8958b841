/*
 * General is -1; the rest run from 0 to 11 in rows of top, bottom, middle, then the justified
 * modes.
 */
namespace C1.FenleVel.Export.Xls
{
	internal enum XlsFieldAlignEnum
	{
		General = -1,
		LeftTop,
		CenterTop,
		RightTop,
		LeftBottom,
		CenterBottom,
		RightBottom,
		LeftMiddle,
		CenterMiddle,
		RightMiddle,
		JustTop,
		JustBottom,
		JustMiddle
	}
}
