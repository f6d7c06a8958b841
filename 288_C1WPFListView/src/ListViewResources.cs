#if !MOBILE
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.ListView.Resources;

namespace C1.WPF.ListView
{
    /// <summary>
    /// ListBoxResources.
    /// </summary>
    public class ListViewResources : Resources.Resources
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewResources"/> class.
        /// </summary>
        public ListViewResources()
        { }
    }
}
#endif
