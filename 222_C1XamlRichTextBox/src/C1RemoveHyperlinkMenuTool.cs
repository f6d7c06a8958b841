/*
 * Strips hyperlinks from the selection. On load, the tool is shown only when a selected element is
 * a hyperlink or sits inside one. Do removes links from each edit range.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Removes hyperlink.
	/// </summary>
	public class C1RemoveHyperlinkMenuTool : C1MenuTool
	{
		#region Logic

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			bool isVisible = false;

			if (RichTextBox != null)
			{
				if (RichTextBox.Selection.IsEmpty == false && RichTextBox.Selection.Elements.Count() > 0)
				{
					foreach (var item in RichTextBox.Selection.Elements)
					{
						// The item is appended to its ancestors, so a selected C1Hyperlink counts
						// as well as one that encloses the item.
						var parents = item.GetParents().Concat(new C1TextElement[] { item });
						var link = parents.FirstOrDefault(p => p is C1Hyperlink);
						if (link != null)
						{
							isVisible = true;
							break;
						}
					}
				}
			}

			Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
		}

		protected override void Do(C1TextRange range)
		{
			foreach (var item in range.EditRanges)
			{
				item.RemoveHyperlinks();
			}
		}

		#endregion
	}
}
