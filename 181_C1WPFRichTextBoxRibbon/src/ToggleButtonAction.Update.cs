// Written from its caller (RichTextBoxToggleButtonTool.Update): the other half of the toggle tools' shared helper
// (C1VerticalCenterAlignTool.cs holds its click), which reads whether the selection holds the tool's value.
using System;
using System.Linq;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    internal partial class ToggleButtonAction<T>
    {
        /// <summary>
        /// Whether the rich text box's selection holds <paramref name="checkedValue"/>, read as the click applies
        /// it: a selected table as one range for an alignment tool, else every exact edit range of the selection
        /// (the selection itself when it has none, a caret for example).
        /// </summary>
        internal static bool Update(C1RichTextBox rtb, T checkedValue, bool IsAlignTool, Func<C1TextRange, T> getValue)
        {
            if (rtb == null)
                return false;
            C1TextRange selection = rtb.Selection;
            if (selection.Table != null && selection.Table.IsSelected && IsAlignTool)
                return Equals(getValue(selection), checkedValue);
            var ranges = selection.ExactEditRanges;
            if (ranges.Count == 0)
                return Equals(getValue(selection), checkedValue);
            return ranges.All(r => Equals(getValue(r), checkedValue));
        }
    }
}
