// Written from its callers (FilterInitializer, DataFilterModel): no part holds it. It picks the filter for a property
// of the data items by the property's type, as the Windows Forms data filter's FilterFactoryBase (505_C1) does.
using System;
using System.ComponentModel;
using C1.WPF.Core;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Creates the filter that a data filter generates for a property of its data items.
    /// </summary>
    internal abstract class FilterInitializerBase
    {
        private Filter _filter;

        protected FilterInitializerBase(PropertyDescriptor property, bool isVirtualizing)
        {
            Property = property;
            IsVirtualizing = isVirtualizing;
        }

        /// <summary>
        /// Gets the property the filter is made for.
        /// </summary>
        public PropertyDescriptor Property { get; }

        /// <summary>
        /// Gets whether the data source loads its items on demand, so that no filter may read all of them.
        /// </summary>
        public bool IsVirtualizing { get; }

        /// <summary>
        /// Gets the filter for the property, made on first use; null when the property is hidden or its type has no
        /// filter.
        /// </summary>
        public Filter Filter => _filter ?? (_filter = CreateFilter());

        private Filter CreateFilter()
        {
            if (!Property.GetIsBrowsable())
                return null;

            var type = Property.PropertyType.GetNonNullableType();
            Filter filter = null;
            if (type == typeof(bool))
                filter = GetBoolFilter(Property);
            else if (type.IsEnum || type == typeof(string))
                filter = GetChecklistFilter(Property);
            else if (type.IsNumericType())
                filter = GetRangeFilter(Property);
            else if (type == typeof(DateTime))
                filter = GetDateTimeRangeFilter(Property);
            else if (type == typeof(DateTimeOffset))
                filter = GetDateTimeOffsetRangeFilter(Property);
            else if (type == typeof(TimeSpan))
                filter = GetTimeSpanRangeFilter(Property);
#if NET6_0_OR_GREATER
            else if (type == typeof(DateOnly))
                filter = GetDateOnlyRangeFilter(Property);
            else if (type == typeof(TimeOnly))
                filter = GetTimeOnlyRangeFilter(Property);
#endif
            if (filter != null && string.IsNullOrEmpty(filter.HeaderText))
                filter.HeaderText = Property.GetDisplayName();
            return filter;
        }

        protected abstract Filter GetBoolFilter(PropertyDescriptor property);

        protected abstract Filter GetChecklistFilter(PropertyDescriptor property);

        protected abstract Filter GetRangeFilter(PropertyDescriptor property);

        protected abstract Filter GetDateTimeRangeFilter(PropertyDescriptor property);

        protected abstract Filter GetDateTimeOffsetRangeFilter(PropertyDescriptor property);

        protected abstract Filter GetTimeSpanRangeFilter(PropertyDescriptor property);

#if NET6_0_OR_GREATER
        protected abstract Filter GetDateOnlyRangeFilter(PropertyDescriptor property);

        protected abstract Filter GetTimeOnlyRangeFilter(PropertyDescriptor property);
#endif
    }
}
