/*
 * Holds a font's glyph widths in thousandths of an em and turns them into em-scaled widths.
 * SetWidth fills a CharObject from DicCharIndexWidth and falls back to DefaultWidth.
 * GetWidthbyChar reads widths back from the CharObjects cached in DicCharObjects, then tries
 * DefaultWidth, and returns -1 when neither gives a width.
 */
using System.Collections.Generic;

namespace C1.WPF.ReportViewer
{
    internal class FontWidths
    {
        public List<object> Widths { get; set; }
        public int FirstIndex { get; set; }
        public int DefaultWidth { get; set; }

        public Dictionary<int, double> DicCharIndexWidth = new Dictionary<int, double>();
        public Dictionary<int, CharObject> DicCharObjects = new Dictionary<int, CharObject>();

        public void SetWidth(CharObject charObject)
        {
            double width = 0;
            if (DicCharIndexWidth != null && DicCharIndexWidth.TryGetValue(charObject.CharID, out width))
            {
                // A stored width of 500 becomes 0.5.
                charObject.Width = width / 1000;
                return;
            }
            
            charObject.Width = DefaultWidth / 1000.0;
        }

        internal double GetWidthbyChar(int cid)
        {
            CharObject cr = null;
            DicCharObjects.TryGetValue(cid, out cr);
            if (cr != null)
                return cr.Width;
            if (DefaultWidth > 0)
                return DefaultWidth / 1000.0;
            return -1;
        }
    }
}
