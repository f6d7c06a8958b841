/*
 * Binds an enumerable to a table in one call, setting column generation before the source, since
 * the ItemsSource setter reads that flag.
 */
using System.Collections.Generic;

namespace C1.Mac.CollectionView
{
    public static class NSTableViewEx
    {
        public static void SetItemsSource(this AppKit.NSTableView tableView, System.Collections.IEnumerable itemsSource, bool autoGenerateColumns = true)
        {
            var tableSource = new C1TableViewSource(tableView);
            tableSource.AutoGenerateColumns = autoGenerateColumns;
            tableSource.ItemsSource = itemsSource;
            tableView.Source = tableSource;
        }
    }
}
