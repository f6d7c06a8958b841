// Written from their callers (the filters, FilterWithSummary, ChecklistFilterBase, DataFilterModelBase): no part holds them.
namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Tells whether a filter belongs to a data filter's filter collection.
    /// </summary>
    public enum AttachedFilterState
    {
        /// <summary>The filter is in no data filter.</summary>
        Detached,
        /// <summary>The filter is in a data filter's collection.</summary>
        Attached,
    }

    /// <summary>
    /// Specifies what a checklist filter selects when it is reset.
    /// </summary>
    public enum EmptyFilterBehavior
    {
        /// <summary>No behaviour of its own: the checklist's default applies (nothing selected).</summary>
        None,
        /// <summary>Every item is selected.</summary>
        All,
    }

    /// <summary>
    /// Specifies how many items of a checklist can be selected.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>Any number of items.</summary>
        Multiple,
        /// <summary>One item at a time.</summary>
        Single,
    }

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
