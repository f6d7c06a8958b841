// Written from their callers (171's C1TagEditor and C1Tag, 464's C1MultiSelect): the data of the tag editor's
// Editing event and of a tag's end of edit (routed event data: the editor handles a tag's end of edit as one).
using System.Windows;

namespace C1.WPF.Input
{
    /// <summary>The text being typed in a tag editor and the index of the tag it stands at.</summary>
    public class TagEditorEditingEventArgs : RoutedEventArgs
    {
        public TagEditorEditingEventArgs(string text, int position)
        {
            Text = text;
            Position = position;
        }

        /// <summary>The text being typed.</summary>
        public string Text { get; }

        /// <summary>The index of the tag that the text stands at.</summary>
        public int Position { get; }
    }

    /// <summary>A tag's text before and after an edit.</summary>
    public class TagEndEditedEventArgs : TagEditorEditingEventArgs
    {
        public TagEndEditedEventArgs(string oldText, string newText) : base(newText, -1)
        {
            OldText = oldText;
            NewText = newText;
        }

        public string OldText { get; }

        public string NewText { get; }
    }
}
