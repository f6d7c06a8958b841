using System;
using System.Reflection;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Converter used to display enumerated value in the property grid
	/// as flags, to support clearing all flags.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class FormatInfoInheritConverter : FlagsConverter
	{
		/// <summary>
		/// The flags enumeration and its display names are fixed here; the property grid offers
		/// them through the base converter.
		/// </summary>
		public FormatInfoInheritConverter() : base(typeof(FormatInfoInheritFlags), GaldaZoStrings.flagsFormatInfoInherit) {}
	}
}
