/*
 * Lists horizontal alignment choices, including a general default and justify.
 */
namespace C1.Win.C1Themes.Shared
{
#region AlignHorz
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum AlignHorzEnum
	{
		General,
		Near,
		Center,
		Far,
		Justify
	}
	#endregion
}
