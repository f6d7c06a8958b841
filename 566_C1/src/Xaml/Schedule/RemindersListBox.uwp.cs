using C1.MisaVia;
using System;
using System.Linq;
using Windows.Foundation;
#if WINDOWS_UWP
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;
#else
using System.Windows;
using System.Windows.Controls;
#endif

namespace C1.Xaml.Schedule
{
    public class RemindersListBox : ListBox
    {
        public static readonly DependencyProperty SelectedItemsCountProperty =
            DependencyProperty.Register("SelectedItemsCount", typeof(int), typeof(RemindersListBox),
                new PropertyMetadata(0));

        public int SelectedItemsCount
        {
            get { return (int) GetValue(SelectedItemsCountProperty); }
        }


        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ReminderListBoxItem(this);
        }

        protected override void OnItemsChanged(object e) {
            base.OnItemsChanged(e);
        }

        public void RefreshData()
        {
            foreach (Reminder item in Items)
            {
                var itemContainer = ItemContainerGenerator.ContainerFromItem(item) as ReminderListBoxItem;
                if (itemContainer != null)
                {
                    itemContainer.RefreshData();
                }
            }
        }

        public MisaViar Scheduler { get; set; }


        private void OnSelectionChanged(object s, SelectionChangedEventArgs e) {
            SetValue(SelectedItemsCountProperty, SelectedItems.Count);
        }
    }
}
