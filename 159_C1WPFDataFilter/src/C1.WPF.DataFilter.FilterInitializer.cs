using System;
using C1.WPF.Core;

namespace C1.WPF.DataFilter
{
    internal class FilterInitializer : FilterInitializerBase
    {
        public FilterInitializer(System.ComponentModel.PropertyDescriptor property, bool isVirtualizing) : base(property, isVirtualizing)
        {
        }

        protected override Filter GetBoolFilter(System.ComponentModel.PropertyDescriptor property)
        {
            // A nullable bool property gets a third, indeterminate state.
            return new ThreeStateFilter(property.Name, true) { IsThreeState = property.PropertyType.IsNullableType() };
        }

        protected override Filter GetChecklistFilter(System.ComponentModel.PropertyDescriptor property)
        {
            // A checklist needs all distinct values, so a virtualizing source falls back to a text
            // search.
            if (!IsVirtualizing)
            {
                return new ChecklistFilter(property.Name, true);
            }
            return new FullTextFilter() { PropertyName = property.Name };
        }

        protected override Filter GetDateTimeRangeFilter(System.ComponentModel.PropertyDescriptor property)
        {
            // While virtualizing, an open-ended filter is used, so no range from the data is
            // needed.
            if(IsVirtualizing)
            {
                return new DateTimeFilter() { PropertyName = property.Name };
            }

            var dateTimeFilter = new DateTimeRangeFilter(property.Name, true);
            foreach (var attribute in property.Attributes)
            {
                // Only the first RangeAttribute is used. Its bounds are converted with the
                // invariant culture, and a value that cannot be converted throws.
                if (attribute is System.ComponentModel.DataAnnotations.RangeAttribute ra)
                {
                    dateTimeFilter.Maximum = Convert.ToDateTime(ra.Maximum, System.Globalization.CultureInfo.InvariantCulture);
                    dateTimeFilter.Minimum = Convert.ToDateTime(ra.Minimum, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                }
            }
            return dateTimeFilter;
        }

        protected override Filter GetDateTimeOffsetRangeFilter(System.ComponentModel.PropertyDescriptor property)
        {
            if (IsVirtualizing)
            {
                return new DateTimeOffsetFilter() { PropertyName = property.Name };
            }

            var dateTimeOffsetfilter = new DateTimeOffsetRangeFilter(property.Name, true);
            foreach (var attribute in property.Attributes)
            {
                if (attribute is System.ComponentModel.DataAnnotations.RangeAttribute ra)
                {
                    // Casts the bounds to string, so a non-string bound throws. A bound that fails
                    // to parse leaves the default calendar limit in place.
                    if (DateTimeOffset.TryParse((string)ra.Maximum, out var maxValue))
                    {
                        dateTimeOffsetfilter.Maximum = maxValue;
                    }

                    // Maximum is set before Minimum in every method here; keep this order if the
                    // base checks one bound against the other.
                    if (DateTimeOffset.TryParse((string)ra.Minimum, out var minValue))
                    {
                        dateTimeOffsetfilter.Minimum = minValue;
                    }

                    break;
                }
            }
            return dateTimeOffsetfilter;
        }

#if NET6_0_OR_GREATER
        protected override Filter GetDateOnlyRangeFilter(System.ComponentModel.PropertyDescriptor property)
        {
            if (IsVirtualizing)
            {
                return new DateOnlyFilter() { PropertyName = property.Name };
            }

            var dateOnlyFilter = new DateOnlyRangeFilter(property.Name, true);
            foreach (var attribute in property.Attributes)
            {
                if (attribute is System.ComponentModel.DataAnnotations.RangeAttribute ra)
                {
                    if (DateOnly.TryParse((string)ra.Maximum, out var maxValue))
                    {
                        dateOnlyFilter.Maximum = maxValue;
                    }

                    if (DateOnly.TryParse((string)ra.Minimum, out var minValue))
                    {
                        dateOnlyFilter.Minimum = minValue;
                    }

                    break;
                }
            }
            return dateOnlyFilter;
        }
#endif

        protected override Filter GetRangeFilter(System.ComponentModel.PropertyDescriptor property)
        {
            if (IsVirtualizing)
            {
                // Here, and for the time filters below, the virtualizing filter gets the
                // PropertyName, like the date filters above.
                return new NumericFilter() { PropertyName = property.Name };
            }

            var rangeFilter = new RangeFilter(property.Name, true);
            // There is no break here, so when several RangeAttributes exist the last one wins.
            foreach (var attribute in property.Attributes)
            {
                if (attribute is System.ComponentModel.DataAnnotations.RangeAttribute ra)
                {
                    // Numeric bounds use the invariant culture, so "1.5" always reads as one and a
                    // half.
                    rangeFilter.Maximum = Convert.ToDouble(ra.Maximum, System.Globalization.CultureInfo.InvariantCulture);
                    rangeFilter.Minimum = Convert.ToDouble(ra.Minimum, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return rangeFilter;
        }

#if NET6_0_OR_GREATER
        protected override Filter GetTimeOnlyRangeFilter(System.ComponentModel.PropertyDescriptor property)
        {
            if (IsVirtualizing)
            {
                return new TimeOnlyFilter() { PropertyName = property.Name };
            }

            var timeOnlyFilter = new TimeOnlyRangeFilter(property.Name, true);
            foreach (var attribute in property.Attributes)
            {
                if (attribute is System.ComponentModel.DataAnnotations.RangeAttribute ra)
                {
                    if (TimeOnly.TryParse((string)ra.Maximum, out var maxValue))
                    {
                        timeOnlyFilter.Maximum = maxValue;
                    }

                    if (TimeOnly.TryParse((string)ra.Minimum, out var minValue))
                    {
                        timeOnlyFilter.Minimum = minValue;
                    }

                    break;
                }
            }
            return timeOnlyFilter;
        }
#endif

        protected override Filter GetTimeSpanRangeFilter(System.ComponentModel.PropertyDescriptor property)
        {
            if (IsVirtualizing)
            {
                return new TimeSpanFilter() { PropertyName = property.Name };
            }

            var timeSpanFilter = new TimeSpanRangeFilter(property.Name, true);
            foreach (var attribute in property.Attributes)
            {
                if (attribute is System.ComponentModel.DataAnnotations.RangeAttribute ra)
                {
                    if (TimeSpan.TryParse((string)ra.Maximum, out var maxValue))
                    {
                        timeSpanFilter.Maximum = maxValue;
                    }

                    if (TimeSpan.TryParse((string)ra.Minimum, out var minValue))
                    {
                        timeSpanFilter.Minimum = minValue;
                    }

                    break;
                }
            }
            return timeSpanFilter;
        }

    }
}
