/*
 * Raises the font size of a selection by two per call, on editable runs and on list items that the
 * selection runs through to the end. C1IncreaseFontSizeMenuTool forwards its range to
 * C1IncreaseFontSizeAction.Do. That method trims the range, grows the runs, gathers the qualifying
 * list items, grows them, and refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml;
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    internal class C1IncreaseFontSizeAction
    {
        internal static void Do(C1TextRange range)
        {
            range.TrimRuns();
            if (!range.Runs.Any())
            {
                return;
            }

            List<C1ListItem> changedListItems = new List<C1ListItem>();
            foreach (C1Run run in range.Runs)
            {
                if (run.IsEditableComposite)
                {
                    // Adds two to the run's own size, so 12 becomes 14; only runs whose
                    // IsEditableComposite is true are touched.
                    run.FontSize = run.FontSize + 2;
                    C1ListItem listItem = run.GetTopParent(e => e is C1ListItem) as C1ListItem;
                    if (listItem != null && !changedListItems.Contains(listItem))
                    {
                        // An item is kept if its ContentEnd falls inside the range, or if no runs
                        // follow the range end within that item. A partly selected item with more
                        // text after the selection is skipped.
                        if (range.Contains(listItem.ContentEnd) || !(new C1TextRange(range.End, listItem.ContentEnd).Runs.Any()))
                        {
                            changedListItems.Add(listItem);
                        }
                    }
                }
            }

            // With no qualifying list items, the list refresh below is skipped.
            if (changedListItems.Count == 0)
            {
                return;
            }

            foreach (C1ListItem listItem in changedListItems)
            {
                if (listItem.Children.Count > 0)
                {
                    foreach (C1TextElement textElement in listItem.Children)
                    {
                        textElement.FontSize = textElement.FontSize;
                    }
                }

                listItem.FontSize = listItem.FontSize + 2;
            }

            range.RefreshList();
        }
    }

	/// <summary>
	/// MenuTool to increase the font size of selected text.
	/// </summary>
	public class C1IncreaseFontSizeMenuTool : C1MenuTool
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1IncreaseFontSizeMenuTool"/> class.
		/// </summary>
		public C1IncreaseFontSizeMenuTool()
		{
			this.DefaultStyleKey = typeof(C1IncreaseFontSizeMenuTool);
		}

		/// <summary>
		/// Performs the operation with the specified text range.
		/// </summary>
		/// <param name="range">The specified text range.</param>
		protected override void Do(C1TextRange range)
		{
			C1IncreaseFontSizeAction.Do(range);
		}
	}
}
