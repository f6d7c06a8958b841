/*
 * Carries the text before and after a change for the MaskedTextChanged event. UpdateText supplies
 * the new rendering and the previous text, and both values are fixed at construction.
 */
using System;

namespace C1.Xaml
{
    public class MaskedTextChangedEventArgs : EventArgs
    {
        readonly string _oldText;
        readonly string _newText;

        public string OldText
        {
            get { return _oldText; }
        }

        public string NewText
        {
            get { return _newText; }
        }

        public MaskedTextChangedEventArgs(string newText, string oldText)
        {
            _newText = newText;
            _oldText = oldText;
        }
    }
}
