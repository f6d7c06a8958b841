/*
 * Holds fixed minimum and current version strings for control themes.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	class ControlThemeVersion
	{
		/// <summary>
		/// Each string holds two space-separated version numbers.
		/// </summary>
		public static readonly string Min = "1.0 4.0.20133.12";
		public static readonly string Current = "1.1 4.0.20141.20";
	} 

}
