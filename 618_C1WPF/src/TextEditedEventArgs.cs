/*
 * Carries the key and text of an edit, plus NewText, NewSelectionStart and Cancel, which a
 * TextEdited handler may set to replace or revert it.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace C1.WPF
{
    /// <summary>
    /// Provides arguments for the TextEdited event.
    /// </summary>
    public class TextEditedEventArgs : EventArgs
    {
        public Key LastKey { get; set; }
        public string CurrentText { get; set; }
        public int CurrentSelectionStart { get; set; }
        public string NewText { get; set; }
        public int NewSelectionStart { get; set; }
        public bool Cancel { get; set; }
    }
}
