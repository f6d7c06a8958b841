/*
 * Flags converter for PostValidationInheritFlags that relies wholly on the FlagsConverter base; it
 * supplies only the enum type and a localized resource string.
 */
using System;
using System.Reflection;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Converter for POstValidationInherit flags.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	class PostValidationInheritConverter : FlagsConverter
	{
		public PostValidationInheritConverter()
			: base(typeof(PostValidationInheritFlags), GaldaZo.GaldaZoStrings.flagsPostValidationInherit)
		{
		}
	}
}
