/*
 * Type converters that give string properties a drop-down of suggested values while still
 * accepting typed text. StringListConverter holds the list and its exclusive flag, and each
 * subclass constructor sets both once through SetList. The three subclasses supply month header
 * formats, day header formats, and the numbers 1 to 12 used for calendar dimensions.
 */
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.MisaVia.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal abstract class StringListConverter : StringConverter
    {
        /// <summary>
        /// Null until SetList runs, and while it is null GetStandardValuesSupported reports no
        /// drop-down.
        /// </summary>
        protected TypeConverter.StandardValuesCollection _common;
        protected bool _exclusive;

        protected void SetList(bool exclusive, string[] values)
        {
            _common = new TypeConverter.StandardValuesCollection(values);
            // False lets users type values outside the list, and each of the three subclasses
            // passes false.
            _exclusive = exclusive;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
        {
            return _common != null;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
        {
            return _exclusive;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
        {
            return _common;
        }
    }


    #region MonthHeaderTextConverter
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class MonthHeaderTextConverter : StringListConverter
    {
        public MonthHeaderTextConverter()
        {
            // These are only suggestions: MonthHeader in the calendar action list still validates
            // whatever is typed.
            SetList(false, new string[] {"MMMM yyy", "MMM yyy"});
        }
    }
    #endregion

    #region DayHeaderTextConverter
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class DayHeaderTextConverter : StringListConverter
    {
        public DayHeaderTextConverter()
        {
            // Suggestions only; the DayHeader setter validates every pattern before writing it.
            SetList(false, new string[] { "d", "dd", "ddd" });
        }
    }
    #endregion

    #region DimensionsConverter
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class DimensionsConverter : StringListConverter
    {
        public DimensionsConverter()
        {
            // Matches the 1 to 12 range enforced by the CalendarDimensions setter, which also
            // rejects typed values outside it.
            SetList(false, new string[] {"1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12"});
        }
    }
    #endregion
}
