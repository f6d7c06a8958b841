/*
 * Pairs an embedded font with its glyph width table for one PDF font; FontData reads the embedded
 * font's bytes.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.ReportViewer
{
    internal class FontObject
    {
        public TextState.EmbeddedFont EmbeddedFont { get; set; }
        public FontWidths Widths { get; set; }
        public byte[] FontData
        {
            get
            {
                return EmbeddedFont.FontData;
            }
        }
    }
}
