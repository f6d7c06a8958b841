/*
 * Holds two fixed theme version strings, a minimum and a current one, as static read-only fields.
 */
namespace C1.Win.Themes
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ControlThemeVersion
	{
		public ControlThemeVersion()
		{
		}

		/// <summary>
		/// Both are set once at type initialization and cannot be reassigned afterwards.
		/// </summary>
		public static readonly string Min = "1.0 5.0.20133.12";
		public static readonly string Current = "1.1 5.0.20141.20";
	}
}
