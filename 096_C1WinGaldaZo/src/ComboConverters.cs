/*
 * Three converters each pass a flags enum type and a matching string from GaldaZoStrings to the
 * FlagsConverter base constructor. None adds any other members, so all conversion behavior comes
 * from FlagsConverter.
 */
namespace C1.Win.GaldaZo
{
	/// <summary>
	/// ParseInfoInheritConverter.
	/// </summary>
	internal class ParseInfoInheritConverter : FlagsConverter
	{
		public ParseInfoInheritConverter()
			: base(typeof(ParseInfoInheritFlags), GaldaZoStrings.flagsParseInfoInherit)
		{}
	};

	/// <summary>
	/// NumberStyle.
	/// </summary>
	internal class NumberStylesConverter : FlagsConverter
	{
		public NumberStylesConverter()
			: base(typeof(NumberStyleFlags), GaldaZoStrings.flagsNumberStyles)
		{}
	};

	/// <summary>
	/// DateTimeStyles.
	/// </summary>
	internal class DateTimeStylesConverter : FlagsConverter
	{
		public DateTimeStylesConverter()
			: base(typeof(DateTimeStyleFlags), GaldaZoStrings.flagsDateTimeStyles)
		{}
	}
}
