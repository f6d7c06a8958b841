// The IME text box's own small types (415_C1Xaml's C1IMETextBox, C1TextBoxBase, TextStore, TextServiceEditor,
// TextViewBase, TextBoxTextView call them), written from their callers: no part holds them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.UI.Xaml.Input;
using C1.Xaml.TextServices;

// The text box's public types (its events' data, the view and query contracts) stand in C1.Xaml, where their callers
// in other assemblies (473's date picker) name them; TextRange stands in C1.Xaml.TextServices with the interop.
namespace C1.Xaml
{
    /// <summary>
    /// Answers a query for a helper of a given type (a text view answers with the control it shows).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChaos
    {
        T Query<T>();
    }

    /// <summary>
    /// The view of a text control that the Text Services Framework's text store reads and edits.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ITextView
    {
        void GetTextExt(int start, int end, out NativeMethods.RECT rect, out bool clipped);
        void GetScreenExt(out NativeMethods.RECT rect);
        string Text { get; }
        void InsertTextAtSelection(string str, int selectionStart, int selectionEnd);
        int SelectionStartACP { get; }
        int SelectionEndACP { get; }
        int GetCaretPos();
        void Select(int selectionStart, int selectionEnd);
        void OnRenderCompositionAdorner(List<TextRange> ranges);
        InputScope GetInputScope();
        event EventHandler SelectionChanged;
        event EventHandler TextChanged;
        event EventHandler SyncTextFromTextStore;
    }

    /// <summary>
    /// The text of an input method's composition.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextComposition
    {
        public TextComposition(string compositionText)
        {
            CompositionText = compositionText;
        }

        /// <summary>The text being composed, not yet committed.</summary>
        public string CompositionText { get; private set; }
    }

    /// <summary>
    /// Data of the text input events: the committed text and the composition.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextCompositionEventArgs : EventArgs
    {
        public TextCompositionEventArgs(string text, TextComposition textComposition)
        {
            Text = text;
            TextComposition = textComposition;
        }

        /// <summary>The committed text.</summary>
        public string Text { get; private set; }

        /// <summary>The composition in progress.</summary>
        public TextComposition TextComposition { get; private set; }
    }
}

namespace C1.Xaml.TextServices
{
    /// <summary>
    /// A range of the composition text (character offsets) and the display attribute that the input method gives it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextRange
    {
        public int start;
        public int end;

        public TextRange(int start, int end, TextServicesDisplayAttribute displayAttr)
        {
            this.start = start;
            this.end = end;
            DisplayAttr = displayAttr;
        }

        public TextServicesDisplayAttribute DisplayAttr { get; private set; }
    }
}
