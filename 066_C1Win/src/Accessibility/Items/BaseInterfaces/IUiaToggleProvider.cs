using System.Windows.Automation;

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    /// <summary>
    /// Allows an element to cycle through a set of <see cref="ToggleState"/> values.
    /// The number of values is defined by the element provider.
    /// </summary>
    public interface IUiaToggleProvider
    {
        /// <summary>
        /// Cycles through the element's <see cref="ToggleState"/> values.
        /// </summary>
        void Toggle();

        /// <summary>
        /// Indicates the state of a <see cref="ToggleState"/>.
        /// </summary>
        ToggleState ToggleState { get; }
    }
}
