/*
 * Defines the three vertical alignment values: top, center and bottom.
 */
namespace C1.Win.C1Themes.Shared
{
	#region AlignVert
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}
	#endregion
}
