/*
 * Exposes four VerticalAlignment values as static fields, each holding the enum member of the same
 * name.
 */
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    internal static class VerticalAlignmentEx
    {
        public static VerticalAlignment Center = VerticalAlignment.Center;
        public static VerticalAlignment Stretch = VerticalAlignment.Stretch;
        public static VerticalAlignment Bottom = VerticalAlignment.Bottom;
        public static VerticalAlignment Top = VerticalAlignment.Top;
    }
}
