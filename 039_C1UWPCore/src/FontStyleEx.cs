/*
 * Exposes the normal and italic FontStyle values under this class's names.
 */
using Windows.UI.Text;

namespace C1.UWP.Core
{
    internal class FontStyleEx
    {
        public static FontStyle Normal => FontStyle.Normal;
        public static FontStyle Italic => FontStyle.Italic;
    }
}
