using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace C1.WPF
{
    /// <summary>
    /// Represents a selector for <see cref="Style"/> objects.
    /// </summary>
    public class C1StyleSelector : StyleSelector
    {
        /// <summary>
        /// Gets or sets a dictionary of resources that contains the data styles used by this selector.
        /// </summary>
        public virtual ResourceDictionary Resources { get; set; }
    }
}
