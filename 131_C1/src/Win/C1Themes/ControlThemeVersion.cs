/*
 * Exposes two fixed version strings, a minimum and a current one, as static read-only fields.
 */
namespace C1.Win.C1Themes {
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ControlThemeVersion {
		/// <summary>
		/// Assigned once when the type initializes and cannot be changed afterwards.
		/// </summary>
		public static readonly string Min = "1.0 4.0.20133.12";
		public static readonly string Current = "1.1 4.0.20141.20";
	}
}
