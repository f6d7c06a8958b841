/*
 * List view parts numbered 1 to 5, ListItem first and EmptyText last.
 */
namespace App.Util.Win
{
    internal enum ListViewParts
    {
        ListItem = 1,
        ListGroup,
        ListDetail,
        ListSortedDetail,
        EmptyText
    }
}
