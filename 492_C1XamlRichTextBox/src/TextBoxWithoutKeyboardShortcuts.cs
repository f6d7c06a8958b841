/*
 * A text box derived from C1IMETextBox that marks clipboard and undo/redo key combinations as
 * handled before passing every key on to the base handler.
 */
using Windows.Foundation;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A custom TextBox that disables clipboard and undo/redo keyboard shortcuts.
	/// </summary>
	internal class TextBoxWithoutKeyboardShortcuts : C1IMETextBox
	{
		private string template;
		/// <summary>
		/// Gets rid of clipboard and undo/redo shortcuts for default TextBox.
		/// </summary>
		protected override void OnKeyDown(KeyRoutedEventArgs e)
		{
			// Modifiers are compared for exact equality, so Ctrl+X matches but Ctrl+Shift+X does
			// not; Ctrl+Insert and Shift+Insert/Delete are the alternate copy, paste and cut keys.
			if (Keyboard.Modifiers == Windows.System.VirtualKeyModifiers.Control
				&& (e.Key == Windows.System.VirtualKey.X
				|| e.Key == Windows.System.VirtualKey.C
				|| e.Key == Windows.System.VirtualKey.V
				|| e.Key == Windows.System.VirtualKey.Z
				|| e.Key == Windows.System.VirtualKey.Y
				|| e.Key == Windows.System.VirtualKey.Insert)
				|| Keyboard.Modifiers == Windows.System.VirtualKeyModifiers.Shift 
				&& (e.Key == Windows.System.VirtualKey.Delete
				|| e.Key == Windows.System.VirtualKey.Insert)
				|| Keyboard.Modifiers == Windows.System.VirtualKeyModifiers.Windows 
				&& e.Key == Windows.System.VirtualKey.Z
				|| Keyboard.Modifiers == (Windows.System.VirtualKeyModifiers.Windows | Windows.System.VirtualKeyModifiers.Shift) 
				&& e.Key == Windows.System.VirtualKey.Z)
			{
				e.Handled = true;
			}
			// The base handler still runs for every key; only Handled changes for the matched
			// combinations.
			base.OnKeyDown(e);
		}

		private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// Marking the event handled keeps the text box's built-in context menu from opening.
			e.Handled = true;
		}
	}
}
