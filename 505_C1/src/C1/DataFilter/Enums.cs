// Written from their callers (FilterControlBase, ChecklistFilterBase, FilterSummary, the views): no part holds them.
namespace C1.DataFilter
{
    /// <summary>
    /// Specifies how the control's width follows its filters.
    /// </summary>
    public enum AutoWidthMode
    {
        /// <summary>The width stays as set.</summary>
        None,
        /// <summary>The control grows to fit its filters.</summary>
        Grow,
    }

    /// <summary>
    /// Specifies how many items of a checklist can be selected.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>Any number of items (the default of a new checklist's field).</summary>
        Multiple,
        /// <summary>One item at a time.</summary>
        Single,
    }
}

namespace C1.DataCollection
{
    /// <summary>
    /// Specifies the aggregate that a filter summary computes over the rows of each checklist item.
    /// </summary>
    public enum AggregateType
    {
        /// <summary>No aggregate.</summary>
        None,
        /// <summary>The number of rows.</summary>
        Count,
        /// <summary>The smallest value.</summary>
        Min,
        /// <summary>The largest value.</summary>
        Max,
        /// <summary>The sum of the values.</summary>
        Sum,
    }
}
