/*
 * Shrinks each run in the selection by two size units. For each list item whose content the
 * selection reaches through to the end, it also shrinks the item itself while keeping its children
 * at their current sizes, then refreshes the list.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Decreases a font size for selected text.
    /// </summary>
    public class C1DecreaseFontSizeTool : C1ButtonTool
    {
        #region public

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            range.TrimRuns();
            if (!range.Runs.Any())
            {
                return;
            }
            var items = new List<C1ListItem>();
            foreach (var run in range.Runs)
            {
                run.FontSize -= 2;
                // This takes the first C1ListItem that GetParents yields for the run.
                var item = run.GetParents().Where(e => e is C1ListItem).FirstOrDefault() as C1ListItem;
                // The Contains check stops an item from being shrunk twice when several of its
                // runs are selected.
                if (item != null && !items.Contains(item))
                {
                    // An item qualifies when its content end lies inside the range, or when no
                    // runs remain between the range end and that content end. Selecting only the
                    // start of an item's text leaves runs after it, so that item is skipped.
                    if (range.Contains(item.ContentEnd) ||
                        !new C1TextRange(range.End, item.ContentEnd).Runs.Any())
                    {
                        items.Add(item);
                    }
                }
            }
            if (items.Count == 0)
            {
                return;
            }
            foreach (var item in items)
            {
                if (item.Children.Count > 0)
                {
                    foreach (var e in item.Children)
                    {
                        e.FontSize = e.FontSize; //explicit set for children to remain the same font size
                    }
                }
                // The runs were already lowered above. For example, a run at 14 becomes 12, and a
                // qualifying item at 14 also becomes 12, while its children keep the sizes pinned
                // just before.
                item.FontSize -= 2;
            }
            range.RefreshList();
        }

        #endregion
    }
}
