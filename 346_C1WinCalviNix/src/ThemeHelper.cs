/*
 * Reads thickness values from a CalviNixThemeProxy and sets a default control background for each
 * visual style. Both Has checks in ThemeReader pass the path unchanged to HasValue. GetThickness
 * builds a Padding from four child keys. ThemeHelper is independent and sets BackColor directly.
 */
using System.Windows.Forms;
using System.Drawing;
namespace C1.Win.CalviNix
{
    internal static class ThemeReader
    {

        internal static bool HasThicknessValue(CalviNixThemeProxy themeProxy, string path)
        {
            return  themeProxy.HasValue(path);
        }

        internal static Padding GetThickness(CalviNixThemeProxy themeProxy, string path)
        {
            // Each side is read from a child key made by appending a backslash and the side name,
            // so path X gives X\Left, and every read passes 0 as its second argument.
            int l = themeProxy.GetInt(path + "\\Left", 0);
            int t = themeProxy.GetInt(path + "\\Top", 0);
            int r = themeProxy.GetInt(path + "\\Right", 0);
            int b = themeProxy.GetInt(path + "\\Bottom", 0);
            // Padding takes its sides in left, top, right, bottom order, which matches the reads
            // above.
            return new Padding(l, t, r, b);
        }

        internal static bool HasFontValue(CalviNixThemeProxy themeProxy, string path)
        {
           return  themeProxy.HasValue(path); 
        }
    }

    internal static class ThemeHelper
    {
        internal static void SetDefaultBackground(Control control,VisualStyle visualStyle)
        {
            // White remains the color for every style that the switch does not match.
            Color backColor = Color.White;
            switch (visualStyle)
            {
                case VisualStyle.Office2007Black:
                    backColor = Color.Gray;
                    break;
                case VisualStyle.Office2010Black:
                    backColor = Color.FromArgb(90, 90, 90);
                    break;
                case VisualStyle.Office2010Blue:
                    backColor = Color.FromArgb(207, 221, 238);
                    break;
                case VisualStyle.Office2010Silver:
                    backColor = Color.FromArgb(226, 230, 234);
                    break;
                default:
                    break;
            }
            control.BackColor = backColor;
        }
        
    }
   
}
