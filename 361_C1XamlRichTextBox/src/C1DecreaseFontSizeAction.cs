/*
 * Shrinks the font of every editable run in the range by 2 points and shrinks each qualifying list
 * item by 2 as well. The list items are collected without duplicates, and the list is refreshed
 * only if at least one item changed. An empty range returns before anything is touched.
 */
using C1.Xaml.RichTextBox.Documents;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
    internal class C1DecreaseFontSizeAction
    {
        internal static void Do(C1TextRange range)
        {
            range.TrimRuns();
            if (!range.Runs.Any())
                return;
            List<C1ListItem> listItems = new List<C1ListItem>();
            foreach (C1Run run in range.Runs)
            {
                if (run.IsEditableComposite)
                {
                    run.FontSize -= 2;
                    C1ListItem item = run.GetTopParent((e) => { return e is C1ListItem; }) as C1ListItem;
                    if (item != null && !listItems.Contains(item))
                    {
                        // An item qualifies when its content end lies in the range, or when no
                        // runs remain between the range end and that content end, meaning the
                        // range reaches the item's last run.
                        if (range.Contains(item.ContentEnd) || !new C1TextRange(range.End, item.ContentEnd).Runs.Any())
                            listItems.Add(item);
                    }
                }
            }
            if (listItems.Count == 0)
                return;
            foreach (C1ListItem item in listItems)
            {
                if (item.Children.Count > 0)
                    foreach (C1TextElement elem in item.Children)
                        elem.FontSize = elem.FontSize;
                item.FontSize -= 2;
            }
            range.RefreshList();
        }
    }
}
