using System.Windows;

namespace C1.WPF.Core
{
	/// <summary>
	/// Analog of Clipboard class provided in Microsoft.Phone.Tasks.
	/// </summary>
	internal static class ClipboardEx
	{
		/// <summary>
		/// Checks if there are any text data on clipboard.
		/// </summary>
        public static bool HasText()
		{
			// These calls go straight to the WPF clipboard, so clipboard access failures surface
			// to the caller.
			return Clipboard.ContainsText();
		}

		/// <summary>
		/// Gets the text from the clipboard.
		/// </summary>
		public static string GetText()
		{
			return Clipboard.GetText();
		}

		/// <summary>
		/// Puts text data on clipboard.
		/// </summary>
		public static void SetText(string text)
		{
			Clipboard.SetText(text);
		}
	}
}
