/*
 * Declares an internal contract whose only member, ResetFonts, takes no arguments and returns
 * nothing.
 */
namespace C1.Win.TalleRen.Util
{
	internal interface IFontOwner
	{
		void ResetFonts();
	}
}
