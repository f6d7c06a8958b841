using System.Windows.Input;

namespace C1.WPF.Core
{
    /// <summary>
    /// Cursor accessors. SetCursor overrides the cursor application-wide through
    /// Mouse.OverrideCursor, and passing null restores the per-element cursors.
    /// </summary>
    internal static class CursorEx
    {
        /// <summary>
        /// Gets the horizontal size cursor.
        /// </summary>
        /// <remarks>This cursor appears as a double-headed arrow pointing east and west.</remarks>
        /// <value>The size we cursor.</value>
        public static Cursor SizeWestEast { get; internal set; } = Cursors.SizeWE;

        /// <summary>
        /// Gets the vertical size cursor.
        /// </summary>
        /// <remarks>This cursor appears as a double-headed arrow pointing north and south.</remarks>
        /// <value>The size north south.</value>
        public static Cursor SizeNorthSouth { get; internal set; } = Cursors.SizeNS;

        /// <summary>
        /// Gets the standard arrow cursor.
        /// </summary>
        /// <value>The arrow cursor.</value>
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
