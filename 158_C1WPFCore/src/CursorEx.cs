/*
 * Holds named cursor values and a get/set pair over the application-wide Mouse.OverrideCursor; the
 * internal setters let the named values be replaced.
 */
using System.Windows.Input;

namespace C1.WPF.Core
{
    internal static class CursorEx
    {
        /// <summary>
        /// Setting the override to null clears it, so elements show their own cursors again.
        /// </summary>
        public static Cursor None { get; internal set; } = null;
        public static Cursor SizeWestEast { get; internal set; } = Cursors.SizeWE;
        public static Cursor SizeNorthSouth { get; internal set; } = Cursors.SizeNS;
        public static Cursor Arrow { get; internal set; } = Cursors.Arrow;

        internal static Cursor GetCursor()
        {
            return Mouse.OverrideCursor;
        }

        internal static void SetCursor(Cursor cursor)
        {
            Mouse.OverrideCursor = cursor;
        }
    }
}
