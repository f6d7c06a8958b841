namespace C1.Win.C1Themes
{
	using System.Xml.XPath;
	using System.ComponentModel.Design.Serialization;
	using System.Windows.Forms;

	/// <summary>
	/// Internal class to be used for the version number of the control themes.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ControlThemeVersion
	{
		/// <summary>
		/// Minimal backward compatible theme version.
		/// </summary>
		public static readonly string Min = "1.1.1 4.5.20141.30";
		/// <summary>
		/// Current theme version.
		/// </summary>
		public static readonly string Current = "1.1 4.5.20141.30";
	}
}
