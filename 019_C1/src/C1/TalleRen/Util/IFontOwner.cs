/*
 * Lets an object be told that its font has changed.
 */
namespace C1.TalleRen.Util
{
	internal interface IFontOwner
	{
		void OnFontChanged();
	}
}
