using C1.Xaml.RichTextBox.Documents;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A toolbar tool that lets the user to remove hyperlink on selected text that the user made in the C1RichTextBox.
	/// </summary>
	public class C1RemoveHyperlinkMenuTool : C1MenuTool
	{
		void OnLoaded(object sender, RoutedEventArgs e)
		{
			bool isVisible = false;
			if (this.RichTextBox != null && !this.RichTextBox.Selection.IsEmpty && this.RichTextBox.Selection.Elements.Count() > 0)
			{
				foreach (C1TextElement element in this.RichTextBox.Selection.Elements)
				{
					if (element.GetParents().Concat(new C1TextElement[] { element }).FirstOrDefault(p => p is C1Hyperlink) != null)
					{
						isVisible = true;
						break;
					}
				}
			}
			this.Visibility = isVisible
				? Visibility.Visible
				: Visibility.Collapsed;
		}
		/// <summary>
		/// Perform the tool's action on the given range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(C1TextRange range)
		{
			C1RemoveHyperlinkAction.Do(range);
		}
	}
}
