using System.Collections.Generic;
using System.Linq;
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// List item tool.
    /// </summary>
    public abstract class RichTextBoxListTool : RichTextBoxToggleButtonTool<TextMarkerStyle?>
    {
        /// <summary>
        /// Gets or sets the marker style for the ListItem.
        /// </summary>
        public TextMarkerStyle MarkerStyle { get; set; }

        /// <summary>
        /// Sets the list style.
        /// </summary>
        /// <param name="range">The current selection.</param>
        /// <param name="value">
        /// Value is a Text marker style (bullets, numbered, etc.) which will be applied to the list items. If the value is null then List is set to null i.e. No list.
        /// </param>
        protected override void SetValue(C1TextRange range, TextMarkerStyle? value)
        {
            // Null is the unchecked value, so toggling off removes list formatting instead of
            // applying a marker style.
            if (value == null)
            {
                range.UndoList();
            }
            else
            {
                range.MakeList(value.Value);
            }
        }

        /// <summary>
        /// Gets the Markerstyle of the current Textselection.
        /// </summary>
        /// <param name="range">The Textrange for the current selection.</param>
        /// <returns>The TextMarkerStyle that is used in the selection.</returns>
        protected override TextMarkerStyle? GetValue(C1TextRange range)
        {
            // Materialized once because the lists are read twice, first for the first style and
            // then to compare every style.
            var selectedLists = range.Lists.ToList();

            // An empty selection of lists gives null, which the toggle treats as unchecked.
            var currentListMarkerStyle = selectedLists.Any() ? (TextMarkerStyle?)selectedLists.First().MarkerStyle : null;

            // Check if all selected lists have the same style. If not; do not return anything.
            foreach (var list in selectedLists)
            {
                // Mixed styles return null, for example a bullet list and a numbered list selected
                // together, so the tool does not show as checked.
                if (currentListMarkerStyle != list.MarkerStyle)
                    return null;
            }

            return currentListMarkerStyle;
        }

        /// <summary>
        /// Marker styles for the different lists
        /// </summary>
        protected override TextMarkerStyle? CheckedValue
        {
            // Each derived tool picks its own marker style, and checking the tool applies that
            // style to the selection.
            get { return MarkerStyle; }
        }

        /// <summary>
        /// Value that signifies that the list tool is OFF.
        /// </summary>
        protected override TextMarkerStyle? UnCheckedValue
        {
            get { return null; }
        }
    }
}
