/*
 * Carries the key, the text and selection before and after a text edit, and a settable Cancel
 * flag.
 */
using System;
using Windows.System;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Input
{
    public class TextEditedEventArgs : EventArgs
    {
        public VirtualKey LastKey { get; set; }
        public string CurrentText { get; set; }
        public int CurrentSelectionStart { get; set; }
        public string NewText { get; set; }
        public int NewSelectionStart { get; set; }
        public bool Cancel { get; set; }
    }
}
