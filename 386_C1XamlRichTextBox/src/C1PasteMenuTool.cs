using C1.Xaml.RichTextBox.Documents;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI.Xaml;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A toolbar tool that lets the user to perform Paste operation on selected text in the C1RichTextBox.
	/// </summary>
	public class C1PasteMenuTool : C1MenuTool
	{		
		void SetIsEnabled()
		{
			try
			{
				var formats = Windows.ApplicationModel.DataTransfer.Clipboard.GetContent();

				if (this.RichTextBox != null)
				{
					this.IsEnabled = formats.AvailableFormats.Count > 0 && this.RichTextBox.IsEnabled && !this.RichTextBox.IsReadOnly;
				}
			}
			catch
			{
				this.IsEnabled = false;
			}
		}

		/// <summary>
		/// Perform the tool's action on the given range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(C1TextRange range)
		{
			C1PasteAction.Do(range, this.RichTextBox);
		}
		void OnLoaded(object s, RoutedEventArgs e)
		{
			this.SetIsEnabled();
		}
	}
}
