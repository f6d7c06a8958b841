/*
 * Runs a tool's edit on the editor's current selection inside one DocumentHistoryGroup scope,
 * optionally trimming runs first, then returns focus to the editor.
 */
using System;
using Windows.UI.Xaml.Controls;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox {
    internal class ButtonToolAction {
        internal static void OnButtonClick(C1RichTextBox rtb, bool TrimRuns, Action<C1TextRange> action) {
            if (rtb != null) {
                using (new DocumentHistoryGroup(rtb.DocumentHistory)) {
                    C1TextRange range = rtb.Selection;
                    if (TrimRuns) {
                        range.TrimRuns();
                        // Writes the trimmed range back so the editor's selection matches the
                        // range that action receives.
                        rtb.Selection = range;
                    }
                    action(range);
                    rtb.Focus(Windows.UI.Xaml.FocusState.Programmatic);
                }
            }
        }
    }
}
