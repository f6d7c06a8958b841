/*
 * Three EventArgs subclasses carry text to event handlers, and the editing variant also carries an
 * integer position. Each one takes its values in the constructor and exposes them read-only, so
 * handlers cannot change them.
 */
using System;

namespace C1.Xaml.Input
{
    public class TagEditedEventArgs : EventArgs
    {
        private readonly string _text;

        public TagEditedEventArgs(string text)
        {
            _text = text;
        }

        public string Text
        {
            get { return _text; }
        }
    }

    public class TextEditedEventArgs : EventArgs
    {
        private readonly string _text;

        public TextEditedEventArgs(string text)
        {
            _text = text;
        }

        public string Text
        {
            get { return _text; }
        }
    }

    public class TagEidtorEditingEventArgs : EventArgs
    {
        private readonly string _text;

        public TagEidtorEditingEventArgs(string text, int position)
        {
            _text = text;
            Position = position;
        }

        /// <summary>
        /// Get-only auto-property, so like the readonly text field it is fixed once the constructor
        /// assigns it.
        /// </summary>
        public int Position { get; }

        public string Text
        {
            get { return _text; }
        }
    }
}
