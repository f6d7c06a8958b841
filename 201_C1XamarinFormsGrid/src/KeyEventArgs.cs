// Written for the build from its callers (this part's GridKeyboardHandlerBase; the renderers' conversions FromNative
// in 196's and 224's XFlexGrid.cs): the platform-neutral key event that the renderers hand to the grid. It stands in
// no part; it is declared in the core's namespace, where the renderers' conversions look for it.
using System;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// A key press: the key's name ("Left", "Enter", "A"…; null for a key the platform conversion does not map),
    /// the typed character and the state of the modifier keys.
    /// </summary>
    public class KeyEventArgs : EventArgs
    {
        public string Key { get; set; }

        public char Char { get; set; }

        public bool Alt { get; set; }

        public bool Command { get; set; }

        public bool Ctrl { get; set; }

        public bool Shift { get; set; }

        /// <summary>
        /// The platform's own event, for handlers that need more detail.
        /// </summary>
        public object OriginalEvent { get; set; }

        /// <summary>
        /// Set by a handler that used the key.
        /// </summary>
        public bool Handled { get; set; }
    }
}
