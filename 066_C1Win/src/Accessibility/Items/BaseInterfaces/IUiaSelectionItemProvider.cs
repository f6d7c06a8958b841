using System.Windows.Automation.Provider;

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    /// <summary>
    /// Represents an individual, selectable item that has a container that supports <see cref="IUiaSelectionProvider"/>.
    /// </summary>
    public interface IUiaSelectionItemProvider
    {
        /// <summary>
        /// Clears any selection and then selects the current element.
        /// </summary>
        void Select();

        /// <summary>
        /// Adds the current element to the collection of selected items.
        /// </summary>
        void AddToSelection();

        /// <summary>
        /// Removes the current element from the collection of selected items.
        /// </summary>
        void RemoveFromSelection();

        /// <summary>
        /// Gets a value that indicates whether the item is selected.
        /// </summary>
        bool IsSelected { get; }

        /// <summary>
        /// Gets the provider that implements <see cref="IUiaSelectionProvider"/> and acts as the container  for the calling object.
        /// </summary>
        IRawElementProviderSimple SelectionContainer { get; }
    }
}
