using System;
using C1.Xaml.RichTextBox.Documents;
using C1.Xaml;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// MenuTools can use this action to do a specific function(action).
    /// </summary>
    internal class ButtonToolAction
    {
        /// <summary>
        /// Invokes an action when button clicked.
        /// </summary>
        internal static void OnButtonClick(C1RichTextBox rtb, bool TrimRuns, Action<C1TextRange> action)
        {
            if (rtb != null)
            {
                // Groups all changes made by the action into one undo step.
                using (new DocumentHistoryGroup(rtb.DocumentHistory))
                {
                    var range = rtb.Selection;
                    // The trimmed range is written back to the selection, so the editor shows the
                    // range the action changed.
                    if (TrimRuns)
                    {
                        range.TrimRuns();
                        rtb.Selection = range;
                    }
                    action(range);
                    // Focus goes back to the editor so typing continues after a menu click.
                    rtb.Focus();
                }
            }
        }
    }
}
