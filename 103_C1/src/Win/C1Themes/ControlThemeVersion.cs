/*
 * Holds two version strings for themed controls, a minimum and a current one, as read-only static
 * fields.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using XmlColor = System.Drawing.Color;

namespace C1.Win.C1Themes
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	/// <exclude/>
	internal class ControlThemeVersion
	{
		public ControlThemeVersion(){}
		public static readonly string Min = "1.1.1 4.0.20141.30";
		public static readonly string Current = "1.1 4.0.20141.30";
	}
}
