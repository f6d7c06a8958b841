/*
 * Read-only style and layout values a bar exposes, such as fonts, colors, string formats, padding
 * and orientation, plus the Control behind it and RecalcLayout, its only method.
 */
namespace C1.Win.CalviNix
{
    using System.Drawing;
    using System.Windows.Forms;

    internal interface IBarStyle
    {
        Font Font { get; }

        Color ForeColor { get; }

        Color BackColor { get; }

        Color ForeHiColor { get; }

        Color BackHiColor { get; }

        ColorTable Colors { get; }

        StringFormat TextFormat { get; }

        StringFormat ShortcutFormat { get; }

        int PaddingH { get; }

        int PaddingV { get; }

        bool Horizontal { get; }

        bool BarIsParked { get; }

        void RecalcLayout();

        Control Control { get; }

        int DefaultItemSize { get; }

        bool BarLikeMenu { get; }
    }
}
