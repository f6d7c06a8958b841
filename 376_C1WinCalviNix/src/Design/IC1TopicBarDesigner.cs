/*
 * Designer hooks for a topic bar: glyph list refresh, glyph repositioning, mouse-up and the
 * UI-enabled check.
 */
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
    internal interface IC1TopicBarDesigner
    {
        void RefreshGlyphList();
        void UpdateGlyphsPositions();
        void OnMouseUp(MouseEventArgs e);
        bool GetEnableUI();
    }
}
