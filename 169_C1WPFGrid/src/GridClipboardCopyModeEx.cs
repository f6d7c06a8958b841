/*
 * True only when every bit of the second copy-mode value is also set in the first.
 */
namespace C1.WPF.Grid
{
    internal static class GridClipboardCopyModeEx
    {
        public static bool Has(this GridClipboardCopyMode clipboardCopyMode1, GridClipboardCopyMode clipboardCopyMode2)
        {
            return (clipboardCopyMode1 & clipboardCopyMode2) == clipboardCopyMode2;
        }
    }
}
