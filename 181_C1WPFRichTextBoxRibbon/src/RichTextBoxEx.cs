// Written from their callers (the ribbon's case tools keep the selection by SelectionStart, SelectionLength and
// Select; the line number and text wrapping tools set LineNumberMode and TextWrapping): members of the rich text box control that the WPF control (178's C1RichTextBox) does not give, over its
// selection. Extensions internal to the ribbon; the edit ranges, the print page layout and the clipboard commands the
// tools also call are the control's own.
using System.Collections.Generic;
using System.Windows;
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

            /// <summary>
            /// Gets or sets the line numbering the view manager draws beside the lines (the line number tool); a
            /// change lays the document out again, which renumbers the presenters' lines.
            /// </summary>
            internal TextLineNumberMode LineNumberMode
            {
                get => rtb.ViewManager.LineNumberMode;
                set
                {
                    if (rtb.ViewManager.LineNumberMode == value)
                        return;
                    rtb.ViewManager.LineNumberMode = value;
                    rtb.ViewManager.InvalidateLayout(rtb.Document.ContentRange);
                }
            }

            /// <summary>
            /// Gets or sets how the document's lines wrap (the text wrapping tool): the wrapping of the template's
            /// ScrollPresenter, which the presenter lays the lines out by; Wrap, its default, while no template is applied.
            /// </summary>
            internal TextWrapping TextWrapping
            {
                get => (rtb.Template?.FindName("ScrollPresenter", rtb) as ScrollPresenter)?.TextWrapping ?? TextWrapping.Wrap;
                set
                {
                    if (rtb.Template?.FindName("ScrollPresenter", rtb) is ScrollPresenter scroll)
                        scroll.TextWrapping = value;
                }
            }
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
