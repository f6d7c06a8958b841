// Written from their callers (the ribbon's case tools keep the selection by SelectionStart, SelectionLength and
// Select): members of the rich text box control that the WPF control (178's C1RichTextBox) does not give, over its
// selection. Extensions internal to the ribbon; the edit ranges, the print page layout and the clipboard commands the
// tools also call are the control's own.
using System.Collections.Generic;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    internal static class RichTextBoxEx
    {
        extension(C1RichTextBox rtb)
        {
            /// <summary>
            /// Gets the offset of the selection's start from the document's start.
            /// </summary>
            internal int SelectionStart => rtb.Document.ContentStart.GetOffsetToPosition(rtb.Selection.Start);

            /// <summary>
            /// Gets the length of the selection, in positions.
            /// </summary>
            internal int SelectionLength => rtb.Selection.Start.GetOffsetToPosition(rtb.Selection.End);
        }

        /// <summary>
        /// Selects <paramref name="length"/> positions from the offset <paramref name="start"/> of the document.
        /// </summary>
        internal static void Select(this C1RichTextBox rtb, int start, int length)
        {
            var from = rtb.Document.ContentStart.GetPositionAtOffset(start);
            rtb.Selection = new C1TextRange(from, from.GetPositionAtOffset(length));
        }
    }
}
