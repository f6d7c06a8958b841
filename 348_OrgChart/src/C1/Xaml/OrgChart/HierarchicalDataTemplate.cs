/*
 * Extends DataTemplate with a settable items-source binding and a child item template, both kept
 * in plain backing fields that raise no change notification.
 */
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml.OrgChart
{
    public class HierarchicalDataTemplate : DataTemplate
    {
        private Binding _itemsSource;
        private DataTemplate _itemTemplate;
        public Binding ItemsSource { get => _itemsSource; set => _itemsSource = value; }
        public DataTemplate ItemTemplate { get => _itemTemplate; set => _itemTemplate = value; }

        /// <summary>
        /// Hidden from editor completion lists; it is an auto-property independent of the
        /// ItemTemplate field, so setting one does not affect the other.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataTemplate Template
        {
            get;
            set;
        }
    }
}
