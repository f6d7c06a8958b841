/*
 * Lists the border styles a base control can be drawn with.
 */
namespace C1.Win.RenvaLin.Grid.Util.BaseControls
{
	internal enum BorderStyleEnum
	{
		None = 0,
		FixedSingle = 1,
		Fixed3D = 2,
		Light3D = 3,
		XpThemes = 4,
	}
}
