/*
 * Reads and replaces the pointer cursor of the current window, and offers three cursor objects
 * created once with resource id 0 and shared by all callers; their setters are internal, so only
 * this assembly can swap them.
 */
using Windows.UI.Core;
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    internal static class CursorEx
    {
        internal static CoreCursor GetCursor()
        {
            return Window.Current.CoreWindow.PointerCursor;
        }
        internal static void SetCursor(CoreCursor cursor)
        {
            Window.Current.CoreWindow.PointerCursor = cursor;
        }

        public static CoreCursor SizeWestEast { get; internal set; } = new CoreCursor(CoreCursorType.SizeWestEast, 0);
        public static CoreCursor SizeNorthSouth { get; internal set; } = new CoreCursor(CoreCursorType.SizeNorthSouth, 0);
        public static CoreCursor Arrow { get; internal set; } = new CoreCursor(CoreCursorType.Arrow, 0);
    }
}
