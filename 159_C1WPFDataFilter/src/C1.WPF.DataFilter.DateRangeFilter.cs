/*
 * An obsolete DateTimeRangeFilter whose Format property reads and writes DateFormat.
 */
using System;

namespace C1.WPF.DataFilter
{
    [Obsolete("The class going to be deleted in further releases. Use instead more specific version, like DateOnlyRangeFilter or DateTimeRangeFilter")]
    public class DateRangeFilter : DateTimeRangeFilter
    {
        public string Format
        {
            get => DateFormat;
            set => DateFormat = value;
        }
    }
}
