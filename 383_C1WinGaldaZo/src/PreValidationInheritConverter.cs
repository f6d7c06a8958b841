/*
 * Flags converter for PreValidationInheritFlags that relies wholly on the FlagsConverter base; it
 * supplies only the enum type and a localized resource string.
 */
using System;
using System.Reflection;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Converter for PreValidationInherit flags.
	/// </summary>    
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	class PreValidationInheritConverter : FlagsConverter
	{
		public PreValidationInheritConverter()
			: base(typeof(PreValidationInheritFlags), GaldaZo.GaldaZoStrings.flagsPreValidationInherit)
		{
		}
	}
}
