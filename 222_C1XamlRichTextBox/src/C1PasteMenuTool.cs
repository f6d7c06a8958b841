/*
 * Pastes clipboard content into the bound rich text box. SetIsEnabled runs from the Loaded handler
 * and enables the tool only when the clipboard offers at least one format and the box is enabled
 * and writable.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.ApplicationModel.DataTransfer;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Paste an plain text to the selected nodes.
	/// </summary>
	public class C1PasteMenuTool : C1MenuTool
	{
		#region Logic

		/// <summary>
		/// Sets IsEnabled property.
		/// </summary>
		private void SetIsEnabled()
		{
			// Any exception while reading the clipboard leaves the tool disabled. When no box is
			// bound, IsEnabled keeps its previous value.
			try
			{
				DataPackageView data = Clipboard.GetContent();
				
				if (RichTextBox != null)
					IsEnabled = data.AvailableFormats.Count > 0 && RichTextBox.IsEnabled == true && RichTextBox.IsReadOnly == false;
			}
			catch
			{
				IsEnabled = false;
			}
		}

		protected override void Do(Documents.C1TextRange range)
		{
			if (!RichTextBox.IsReadOnly)
			{
                RichTextBox.ClipboardPaste();
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			SetIsEnabled();
		}

		#endregion
	}
}
