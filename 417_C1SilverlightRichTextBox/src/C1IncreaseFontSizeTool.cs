/*
 * Grows every selected run by 2 font-size units. Where the selection reaches the end of a list
 * item, that item grows as well, so its marker follows. Each item is collected once, and the lists
 * are refreshed at the end.
 */
using System.Linq;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1IncreaseFontSizeTool : C1ButtonTool
    {
        public C1IncreaseFontSizeTool()
        {
            DefaultStyleKey = typeof(C1IncreaseFontSizeTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Font_GrowFont);
        }

        protected override void Do(C1TextRange range)
        {
            range.TrimRuns();

            if (!range.Runs.Any())
            {
                return;
            }

            var lists = new System.Collections.Generic.List<C1ListItem>();
            foreach (var g in range.Runs)
            {
                g.FontSize = g.FontSize + 2;

                var listItem = g.GetParents().Where(e => e is C1ListItem).FirstOrDefault() as C1ListItem;
                // An item qualifies when the range covers its content end, or when no runs lie
                // between the range end and that content end; in either case the selection runs to
                // the item's last text.
                if (listItem != null && !lists.Contains(listItem))
                {
                    // If not second list item and has only one item.
                    if (range.Contains(listItem.ContentEnd) || !new C1TextRange(range.End, listItem.ContentEnd).Runs.Any())
                    {
                        lists.Add(listItem);
                    }
                }
            }

            if (lists.Count == 0)
            {
                return;
            }

            foreach (var listItem in lists)
            {
                if (listItem.Children.Count > 0)
                {
                    // Set undefined value into given property for each element (it is only to reset the
                    // values in undo list).
                    foreach (var ei in listItem.Children)
                    {
                        ei.FontSize = ei.FontSize;
                    }
                }

                // Raised after its children are rewritten, so an item at 12 ends at 14, matching
                // its runs.
                listItem.FontSize = listItem.FontSize + 2;
            }

            // Refresh lists for fix its markers.
            range.RefreshList();
        }
    }
}
