/*
 * Reads and writes plain text on the system clipboard. It uses the text-only ClipboardManager from
 * Android.Text, resolved from the application context on every call, so nothing is held between
 * calls.
 */
using Android.Text;

namespace C1.Android.Core
{
	/// <summary>
	/// Clipboard class.
	/// </summary>
	internal static class ClipboardEx
	{
		public static bool HasText()
		{
			var clipboardManager = ClipboardManager.FromContext(global::Android.App.Application.Context);
			return clipboardManager.HasText;
		}

		public static string GetText()
		{
			var clipboardManager = ClipboardManager.FromContext(global::Android.App.Application.Context);
			return clipboardManager.Text;
		}

		public static void SetText(string text)
		{
			var clipboardManager = ClipboardManager.FromContext(global::Android.App.Application.Context);
			// The assignment replaces the whole clipboard content with this text.
			clipboardManager.Text = text;
		}
	}
}
