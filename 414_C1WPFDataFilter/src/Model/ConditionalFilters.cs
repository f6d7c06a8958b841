// Written from their callers: the operations each conditional filter supports (ConditionalFilter declares them
// abstract; the other halves of these partial classes stand in no part). Text filters compare text, the others order
// their values.
using C1.DataCollection;

namespace C1.WPF.DataFilter
{
    public partial class TextFilter
    {
        /// <inheritdoc/>
        public override FilterOperation[] SupportedFilterOperations { get; } =
        {
            FilterOperation.Equal, FilterOperation.NotEqual, FilterOperation.Contains, FilterOperation.StartsWith,
            FilterOperation.EndsWith,
        };
    }

    public partial class NumericFilter
    {
        /// <inheritdoc/>
        public override FilterOperation[] SupportedFilterOperations => ConditionalFilterOperations.Ordered;
    }

    public partial class DateTimeFilter
    {
        /// <inheritdoc/>
        public override FilterOperation[] SupportedFilterOperations => ConditionalFilterOperations.Ordered;
    }

    public partial class DateTimeOffsetFilter
    {
        /// <inheritdoc/>
        public override FilterOperation[] SupportedFilterOperations => ConditionalFilterOperations.Ordered;
    }

    public partial class TimeSpanFilter
    {
        /// <inheritdoc/>
        public override FilterOperation[] SupportedFilterOperations => ConditionalFilterOperations.Ordered;
    }

#if NET6_0_OR_GREATER
    public partial class DateOnlyFilter
    {
        /// <inheritdoc/>
        public override FilterOperation[] SupportedFilterOperations => ConditionalFilterOperations.Ordered;
    }

    public partial class TimeOnlyFilter
    {
        /// <inheritdoc/>
        public override FilterOperation[] SupportedFilterOperations => ConditionalFilterOperations.Ordered;
    }
#endif

    internal static class ConditionalFilterOperations
    {
        /// <summary>
        /// The comparisons of values that have an order: numbers, dates and times.
        /// </summary>
        internal static readonly FilterOperation[] Ordered =
        {
            FilterOperation.Equal, FilterOperation.NotEqual, FilterOperation.GreaterThan,
            FilterOperation.GreaterThanOrEqual, FilterOperation.LessThan, FilterOperation.LessThanOrEqual,
        };
    }
}
