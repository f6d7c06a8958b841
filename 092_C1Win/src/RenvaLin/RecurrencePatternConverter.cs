/*
 * Fixes the order of a RecurrencePattern's sub-properties in the property grid, from the
 * recurrence type and interval down to the day and month settings. Names that are not listed
 * follow after them in the default sort.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class RecurrencePatternConverter : GenericExpandableConverter
    {
        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            PropertyDescriptorCollection props = base.GetProperties(context, value, attributes);
            if (props != null)
                props = props.Sort(new string[] 
                {
                    "RecurrenceType",
                    "Interval",
                    "WeekDays",
                    "WeekOfMonth",
                    "DayOfMonth",
                    "MonthOfYear"
                });

            return props;
        }
    }
}
