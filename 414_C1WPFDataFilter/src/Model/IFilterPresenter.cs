// Written from their callers (the filter presenters of 159 and 414): no part holds them.
namespace C1.WPF.DataFilter
{
    /// <summary>
    /// A control that presents a filter of the data filter.
    /// </summary>
    public interface IFilterPresenter
    {
        /// <summary>
        /// Releases what the presenter attached to its filter, when the data filter drops it.
        /// </summary>
        void FinalizeUI();
    }

    /// <summary>
    /// Marks a presenter whose texts follow the data filter's resource strings.
    /// </summary>
    public interface ILocalizable
    {
    }
}
