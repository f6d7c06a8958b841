// Written from the FlexGrid's callers, after the WPF core's C1IconEx (507_C1WPFCore): no C1.Xaml part holds it.
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal static class C1IconEx
    {
        /// <summary>Sets an icon's foreground; null clears it so the styled or inherited one applies again.</summary>
        public static void SetForeground(this C1Icon icon, Brush brush)
        {
            if (brush != null)
            {
                icon.Foreground = brush;
            }
            else
            {
                icon.ClearValue(Control.ForegroundProperty);
            }
        }
    }
}
