using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Defines versions of the themes from which the control can be used together with the specified version of themes.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class ControlThemeVersion
	{
		/// <summary>
		/// Minimal version of themes that can be used together with the control.
		/// </summary>
		public static readonly string Min = "1.0 4.0.20133.12";

		/// <summary>
		/// Current version of themes that required by the control.
		/// </summary>
		public static readonly string Current = "1.1 4.0.20141.20";
	}
}
