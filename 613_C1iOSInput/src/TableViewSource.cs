/*
 * Table source for the combo box dropdown. It gets cells from the combo box, reports row taps to
 * it, and draws separators edge to edge. _comboBox must be assigned before any rows are requested.
 */
using Foundation;
using UIKit;
using C1.iOS.CollectionView;
namespace C1.iOS.Input
{
    internal class TableViewSource : C1TableViewSource<object>
    {
        internal C1ComboBox _comboBox;

        public TableViewSource(UITableView tableView)
                : base(tableView)
        {
        }

        public override UITableViewCell GetItemCell(UITableView tableView, NSIndexPath indexPath, object item)
        {
            return _comboBox.GetItemView(item);
        }

        /// <summary>
        /// After the selection is reported, EndEditing(true) is called on both headers so that
        /// either one gives up the keyboard.
        /// </summary>
        public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
        {
            _comboBox.OnItemSelected(indexPath.Row, true);
            _comboBox.Header.EndEditing(true);
            if (_comboBox.EditableHeader != null)
            {
                _comboBox.EditableHeader.EndEditing(true);
            }
        }

        public override void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
        {
            // Removing the Separator Inset
            cell.SeparatorInset = UIEdgeInsets.Zero;
            // Zeroes the margins and stops inheriting them from the superview, so the separator
            // spans the full cell width.
            cell.PreservesSuperviewLayoutMargins = false;
            cell.LayoutMargins = UIEdgeInsets.Zero;
        }
    }
}
