using System.Windows.Automation;

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    /// <summary>
    /// Represents an element that has a range of values and acts as a visual indicator (viewer) for this range,
    /// and optionally, allows the user to manipulate (editor) the range.
    /// </summary>
    public interface IUiaValueProvider
    {
        /// <summary>
        /// Sets the value of the associated <see cref="AutomationElement"/>.
        /// </summary>
        /// <param name="value">The value to set.</param>
        void SetValue(string value);

        /// <summary>
        /// Gets the value of the associated <see cref="AutomationElement"/>.
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Gets a value indicating whether the value of the associated <see cref="AutomationElement"/> can be changed.
        /// </summary>
        bool IsReadOnly { get; }
    }
}
