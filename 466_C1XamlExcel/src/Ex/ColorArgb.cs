// Written for the core files that the UWP workbook shares with 389_C1ZenraFen (XLRichText): a colour's 32-bit
// ARGB value, which System.Drawing.Color gives as ToArgb and Windows.UI.Color lacks.
namespace C1.Xaml.Excel
{
    internal static class ColorArgb
    {
        /// <summary>The colour as 0xAARRGGBB.</summary>
        public static int ToArgb(this Windows.UI.Color c)
        {
            return (c.A << 24) | (c.R << 16) | (c.G << 8) | c.B;
        }
    }
}
