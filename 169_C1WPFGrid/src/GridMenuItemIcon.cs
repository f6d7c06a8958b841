/*
 * Enumerates icon kinds; None comes first, so it is the default value.
 */
namespace C1.WPF.Grid
{
    internal enum GridMenuItemIcon
    {
        None,
        SelectAll,
        Cut,
        Copy,
        Paste,
        Delete,
        Undo
    }
}
