using System.Collections.Generic;
using System.Linq;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
	/// <summary>
	/// Represents a tool that provides a button that applies an incremental increase to the font
	/// size of the selected text.
	/// </summary>
	public class C1IncreaseFontSizeTool : RichTextBoxButtonTool
	{
		#region Ctors

		/// <summary>
		/// Creates a new instance of the <see cref="C1IncreaseFontSizeTool"/> class.
		/// </summary>
		public C1IncreaseFontSizeTool()
		{
			DefaultStyleKey = typeof(C1IncreaseFontSizeTool);
			Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_GrowFont;
			this.UpdateLabel();
		}

		#endregion
		#region implemented abstract members of ButtonTool
		/// <summary>
		/// Update the label of C1IncreaseFontSizeTool when RichTextBox language changed 
		/// </summary>
		public override void UpdateLabel()
		{
			Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_GrowFont;
			Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_GrowFont;
		}
		#endregion implemented abstract members of ButtonTool

		/// <summary>
		/// Increments the font size in a given <see cref="C1TextRange"/> by a constant value.
		/// </summary>
		/// <param name="range">The <see cref="C1TextRange"/> object to apply the font size increment to.</param>
		protected override void Do(C1TextRange range)
		{
			// Runs are trimmed to the selection first. An empty selection then changes nothing.
			range.TrimRuns();

			if (!range.Runs.Any()) return;

			var list = new List<C1ListItem>();

			foreach (var r in range.Runs)
			{
				if (r.IsEditableComposite)
				{
					// Each editable run grows by 2 in its own FontSize units, so 12 becomes 14.
					r.FontSize += 2;

					var item = r.GetTopParent(e => e is C1ListItem) as C1ListItem;

					// A list item is collected once, and only when the selection reaches its
					// content end. It also counts when no runs lie between the selection end and
					// that content end.
					if (item != null && !list.Contains(item) && (range.Contains(item.ContentEnd) || !new C1TextRange(range.End, item.ContentEnd).Runs.Any()))
					{
						list.Add(item);
					}
				}
			}

			// No list item qualified, so the list is not refreshed.
			if (list.Count == 0)
			{
				return;
			}

			foreach (var item in list)
			{
				if (item.Children.Count > 0)
				{
					foreach (var child in item.Children)
					{
						// Writes each child's present size back onto it before the item's own size
						// changes. The runs were already raised by 2 above.
						child.FontSize = child.FontSize;
					}
				}

				item.FontSize += 2;
			}

			// Reached only when at least one list item's size changed.
			range.RefreshList();
		}
	}
}
