#region НАМЕСПЕЙСЫ

using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

#endregion

namespace C1.Win.GaldaZo
{
	#region ParseInfoInheritConverter
	
	// класс-конвертер для ParseInfoInheritFlags
	internal class ParseInfoInheritConverter : FlagsConverter
	{
		#region КОНСТРУКТОР

		/// <summary>
		/// This shows the ParseInfoInheritFlags values with their descriptions from GaldaZoStrings.
		/// </summary>
		public ParseInfoInheritConverter() :
			base(typeof(ParseInfoInheritFlags), GaldaZoStrings.ParseInfoInheritFlagDescriptions)
		{
		}

		#endregion
	}
	
	#endregion
	
	#region NumberStylesConverter

	// класс-конвертер для NumberStyles
	internal class NumberStylesConverter : FlagsConverter
	{
		#region КОНСТРУКТОР

		/// <summary>
		/// This converts through NumberStyleFlags, with descriptions from GaldaZoStrings.
		/// </summary>
		public NumberStylesConverter() : 
			base(typeof(NumberStyleFlags), GaldaZoStrings.NumberStyleFlagDescriptions)
		{
		}

		#endregion
	}

	#endregion

	#region DateTimeStylesConverter
	
	// класс-конвертер для DateTimeStyles
	internal class DateTimeStylesConverter : FlagsConverter
	{
		#region КОНСТРУКТОР

		/// <summary>
		/// This converts through DateTimeStyleFlags, with descriptions from GaldaZoStrings.
		/// </summary>
		public DateTimeStylesConverter() :
			base(typeof(DateTimeStyleFlags), GaldaZoStrings.DateTimeStyleFlagDescriptions)
		{
		}

		#endregion
	}
	
	#endregion
}
