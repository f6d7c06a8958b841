/*
 * General is -1; for the first nine, the value is the horizontal index plus three times the
 * vertical index (Top 0, Bottom 1, Middle 2), so CenterMiddle is 1 + 3×2 = 7.
 */
namespace C1.TalleRen
{
	public enum FieldAlignEnum
	{
		General = -1,
		LeftTop = 0,
		CenterTop = 1,
		RightTop = 2,
		LeftBottom = 3,
		CenterBottom = 4,
		RightBottom = 5,
		LeftMiddle = 6,
		CenterMiddle = 7,
		RightMiddle = 8,
        JustTop = 9,
        JustBottom = 10,
        JustMiddle = 11
    }
}
