using global::System.Windows;
using global::System.Windows.Controls;

namespace C1.WPF.Core
{
    /// <summary>
    /// Defines an interface for applying styles.
    /// </summary>
    public class C1StyleSelector : global::System.Windows.Controls.StyleSelector
    {
        /// <summary>
        /// C1Theme ResourceDictionary virtual property add for Theming.
        /// </summary>
        public virtual ResourceDictionary Resources { get; set; }
    }
}
