/*
 * Flags converter whose base receives the RegexOptionFlags enum, not RegexOptions itself, plus a
 * localized resource string; it adds no behaviour of its own.
 */
using System.Text.RegularExpressions;
using System.Reflection;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Flag converter for <see cref="RegexOptions"/>.
	/// </summary>    
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	class RegexOptionsConverter: FlagsConverter
	{
		public RegexOptionsConverter()
			: base(typeof(RegexOptionFlags), GaldaZo.GaldaZoStrings.flagsRegexOptions)
		{ }
	}
}
