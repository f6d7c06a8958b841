/*
 * Adds a ResourceDictionary property, stored as a plain auto-property, to WPF's
 * DataTemplateSelector; it is virtual, so subclasses may override it.
 */
namespace C1.WPF.Core
{
    /// <summary>
    /// <see cref="System.Windows.Controls.DataTemplateSelector"/>
    /// </summary>
    public class C1DataTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        /// <summary>
        ///<see cref="System.Windows.Controls.DataTemplateSelector.Resources"/>
        /// </summary>
        public virtual System.Windows.ResourceDictionary Resources
        {
            get;
            set;
        }
    }
}
