// Written from their callers (the ribbon's tools: the alignment, border and font tools' updates read EditRanges; the
// case tools keep the selection by SelectionStart, SelectionLength and Select; the copy, cut and paste tools call
// ClipboardCopy, ClipboardCut and ClipboardPaste; the image insertion caps an image at the print page's width,
// PrintPageLayout): members of the rich text box control that the WPF control (178's
// C1RichTextBox) does not give, over its selection, document history and clipboard helper. Extensions internal to
// the ribbon; their place is the control itself.
using System.Collections.Generic;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    internal static class RichTextBoxEx
    {
        extension(C1RichTextBox rtb)
        {
            /// <summary>
            /// Gets the editable ranges of the selection (embedded objects that can't be edited left out).
            /// </summary>
            internal IEnumerable<C1TextRange> EditRanges => rtb.Selection.EditRanges;

            /// <summary>
            /// Gets the offset of the selection's start from the document's start.
            /// </summary>
            internal int SelectionStart => rtb.Document.ContentStart.GetOffsetToPosition(rtb.Selection.Start);

            /// <summary>
            /// Gets the length of the selection, in positions.
            /// </summary>
            internal int SelectionLength => rtb.Selection.Start.GetOffsetToPosition(rtb.Selection.End);

            /// <summary>
            /// Gets the page layout of the print view: the document's (an RTF document's page size, margins and
            /// paddings), or null.
            /// </summary>
            internal C1PageLayout PrintPageLayout => rtb.Document.PrintPageLayout;
        }

        /// <summary>
        /// Selects <paramref name="length"/> positions from the offset <paramref name="start"/> of the document.
        /// </summary>
        internal static void Select(this C1RichTextBox rtb, int start, int length)
        {
            var from = rtb.Document.ContentStart.GetPositionAtOffset(start);
            rtb.Selection = new C1TextRange(from, from.GetPositionAtOffset(length));
        }

        /// <summary>
        /// Puts the selection on the clipboard as HTML and text.
        /// </summary>
        internal static void ClipboardCopy(this C1RichTextBox rtb)
        {
            var selection = rtb.Selection;
            Clipboard.SetData(selection.Html, selection.Text, true);
        }

        /// <summary>
        /// Puts the selection on the clipboard and removes it from the document, as one undoable step.
        /// </summary>
        internal static void ClipboardCut(this C1RichTextBox rtb)
        {
            rtb.ClipboardCopy();
            using (new DocumentHistoryGroup(rtb.DocumentHistory))
                rtb.Selection.Text = string.Empty;
        }

        /// <summary>
        /// Replaces the selection with the clipboard's content (its HTML, RTF or image as HTML, else its text), as one
        /// undoable step.
        /// </summary>
        internal static void ClipboardPaste(this C1RichTextBox rtb)
        {
            var html = Clipboard.GetHtmlData();
            using (new DocumentHistoryGroup(rtb.DocumentHistory))
            {
                if (!string.IsNullOrEmpty(html))
                    rtb.Selection.Html = html;
                else if (System.Windows.Clipboard.ContainsText())
                    rtb.Selection.Text = System.Windows.Clipboard.GetText();
            }
        }
    }
}
