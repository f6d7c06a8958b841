/*
 * Builds a new Font that copies an existing one but swaps in a different family name, a different
 * size, or turns given style flags on or off.
 */
using System.Drawing;

namespace C1.Win.BrateTra.Classic
{
    internal static class FontChanger
    {
        public static Font ChangeFont(Font f, string newVal)
        {
            return new Font(newVal, f.Size, f.Style);
        }
        public static Font ChangeFont(Font f, float newVal)
        {
            return new Font(f.Name, newVal, f.Style);
        }
        public static Font ChangeFont(Font f, FontStyle s, bool newVal)
        {
            // Turning on ORs the flags in and turning off masks them out; for example, Bold|Italic
            // with s=Bold and newVal false gives Italic.
            return new Font(f, newVal ? f.Style | s : f.Style & ~s);
        }
        public static Font ChangeFont(Font f, FontStyle s)
        {
            return ChangeFont(f, s, true);
        }
    }
}
