/*
 * Converts a work-days list to and from comma-separated day names. The list type is looked up by
 * name in the scheduler's assembly once, in the static constructor, and FromString fills a new
 * instance of it. ToString writes any List<DayOfWeek>. Both hand each single day to
 * DayOfWeekConverter with the invariant culture, so the text uses English names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Reflection;

namespace C1.Xaml.Schedule.Design {
    class WorkDaysConverter : TypeConverter    {
        /// <summary>
        /// Set once by the static constructor; FromString relies on it naming a type that derives
        /// from List&lt;DayOfWeek&gt;.
        /// </summary>
        public static Type workDaysType;

        static WorkDaysConverter() {
            Assembly asm = Assembly.GetAssembly(typeof(MisaViar));
            workDaysType = asm.GetType("C1.MisaVia.WorkDays");
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)  {
            if (value is string)            
                return FromString((string)value);            
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only string and InstanceDescriptor are reported as targets; ConvertTo handles string
            // itself and leaves InstanceDescriptor to the base class.
            if (
                destinationType != typeof(InstanceDescriptor) &&
                destinationType != typeof(string))
            {
                return false;
            }

            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return ToString(value);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        internal static List<DayOfWeek> FromString(string s)
        {
            // The instance is created through reflection from workDaysType, so the result has the
            // scheduler's own list type.
            var res = Activator.CreateInstance(workDaysType) as List<DayOfWeek>;
            DayOfWeekConverter dc = new DayOfWeekConverter();
            char separator = ',';
            CultureInfo culture = CultureInfo.InvariantCulture;

            // Each piece is trimmed and parsed, and repeated days are skipped: "Monday, Friday,
            // Monday" yields [Monday, Friday] in first-seen order.
            string[] arr = s.Split(separator);
            foreach (var t in arr)
            {
                var n = (DayOfWeek)dc.ConvertFrom(null, culture, t.Trim());
                if (!res.Contains(n))
                {
                    res.Add(n);
                }
            }
            return res;
        }

        internal static string ToString(object d)
        {
            var lst = d as List<DayOfWeek>;
            char separator = ',';
            DayOfWeekConverter dc = new DayOfWeekConverter();
            CultureInfo culture = CultureInfo.InvariantCulture;
            var sb = new StringBuilder();
            // Each day is followed by a comma and the last comma is removed, so [Monday, Friday]
            // gives "Monday,Friday" with no spaces, and an empty list gives an empty string.
            foreach (var item in lst)
            {
                sb.Append(dc.ConvertTo(null, culture, item, typeof(string)));
                sb.Append(separator);
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            return (sb.ToString());
        }
    }
}
