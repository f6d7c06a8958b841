/*
 * Gives an expandable DayWorkingTimes property a one-line summary in the property grid, chosen by
 * its DayTimesKind, while the expandable base still lists its sub-properties.
 */
using System;
using System.ComponentModel;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class DayWorkingTimesConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(
            ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value,
			Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType.Equals(typeof(string)) && value is DayWorkingTimes)
            {
                DayWorkingTimes dayTimes = (DayWorkingTimes)value;

                // Default and NonworkingTime each get their own localized text. Every other kind
                // falls through to the SpecificTimes text.
                if (dayTimes.DayTimesKind == DayTimesKind.Default)
                    return Strings.Design.DefaultDateTime;
                else
                    if (dayTimes.DayTimesKind == DayTimesKind.NonworkingTime)
                        return Strings.Design.DayOffTimes;
                    else
                        return Strings.Design.SpecificTimes;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
