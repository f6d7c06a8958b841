using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;


#if SILVERLIGHT
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight; 
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
	/// <summary>
	/// Represents a C1ButtonTool for decreasing the font size.
	/// </summary>
	public class C1DecreaseFontSizeTool : C1ButtonTool
    {
        /// <summary>
        /// Initializes a new instance of the C1DecreaseFontSizeTool.
        /// </summary>
		public C1DecreaseFontSizeTool() : base()
		{
			// set default style
			DefaultStyleKey = typeof(C1DecreaseFontSizeTool);

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Font_ShrinkFont);
		}

		/// <summary>
        /// Handles changes to the text in the given range.
		/// </summary>
        /// <param name="range">The text range.</param>
		protected override void Do(C1TextRange range)
		{
			range.TrimRuns();

			// Short cut if no runs.
			if (!range.Runs.Any())
			{
				return;
			}

			// Get a list of the list items.
			var items = new List<C1ListItem>();
			foreach (var run in range.Runs)
			{
				run.FontSize -= 2;

				var item = run.GetParents().Where(e => e is C1ListItem).FirstOrDefault() as C1ListItem;
				if (item != null && !items.Contains(item))
				{
					// OGB386-97787: Ensure the font change doesn't split the list (and the user
					// did not expect this as they selected the list.
					if (range.Contains(item.ContentEnd) || !new C1TextRange(range.End, item.ContentEnd).Runs.Any())
					{
						items.Add(item);
					}
				}
			}

			// Short cut if no items.
			if (items.Count == 0)
			{
				return;
			}

			foreach (var item in items)
			{
				// Redo if lists have direct formatting.
				if (item.Children.Count > 0)
				{
					foreach (var element in item.Children)
					{
						element.FontSize = element.FontSize;
					}
				}
				item.FontSize -= 2;
			}

			range.RefreshList(); 
		}
	}
}
