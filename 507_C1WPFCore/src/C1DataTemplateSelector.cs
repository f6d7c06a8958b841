using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a <see cref="DataTemplateSelector"/> that holds its own resource dictionary of templates.
    /// </summary>
    public class C1DataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the template dictionary.
        /// </summary>
        public virtual ResourceDictionary Resources { get; set; }
    }
}
