using System.Windows.Automation.Provider;

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    /// <summary>
    /// Provides a control with <see cref="IUiaSelectionProvider"/> functionality described by Microsoft.
    /// </summary>
    public interface IUiaSelectionProvider
    {
        /// <summary>
        /// Retrieves a UI Automation provider for each child element that is selected.
        /// </summary>
        /// <returns>Collection of selected items.</returns>
        IRawElementProviderSimple[] GetSelection();

        /// <summary>
        /// Gets a value that indicates whether more than one child element in the control can be selected at the same time.
        /// </summary>
        bool CanSelectMultiple { get; }

        /// <summary>
        /// Gets a value that indicates whether at least one child element must be selected at all times.
        /// </summary>
        bool IsSelectionRequired { get; }
    }
}
