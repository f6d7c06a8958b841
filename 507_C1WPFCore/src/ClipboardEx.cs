/*
 * Static wrappers over the WPF Clipboard for checking for, reading and placing plain text.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace C1.WPF.Core
{
    internal static class ClipboardEx
    {
        public static bool HasText()
        {
            return Clipboard.ContainsText();
        }

        public static string GetText()
        {
            return Clipboard.GetText();
        }

        public static void SetText(string text)
        {
            Clipboard.SetDataObject(text);
        }
    }
}
