/*
 * Holds one font's glyph widths keyed by character code, in thousandths of a unit, together with a
 * default width. SetWidth copies a scaled width onto a CharObject. GetWidthbyChar reads widths
 * back from the CharObjects stored per code and falls back to the default.
 */
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    internal class FontWidths
    {
        public Dictionary<int, double> DicCharIndexWidth = new Dictionary<int, double>();

        public Dictionary<int, CharObject> DicCharObjects = new Dictionary<int, CharObject>();

        public List<object> Widths
        {
            get;
            set;
        }

        public int FirstIndex
        {
            get;
            set;
        }

        public int DefaultWidth
        {
            get;
            set;
        }

        public void SetWidth(CharObject charObject)
        {
            double width = 0;
            // A stored 500 becomes 0.5. A null map or a missing code uses DefaultWidth, scaled the
            // same way.
            if (DicCharIndexWidth != null && DicCharIndexWidth.TryGetValue(charObject.CharID, out width))
            {
                charObject.Width = width/1000;
            }
            else
            {
                charObject.Width = DefaultWidth / 1000d;
            }
        }

        internal double GetWidthbyChar(int cid)
        {
            CharObject charObject = null;
            DicCharObjects.TryGetValue(cid, out charObject);
            if(charObject != null)
            {
                return charObject.Width;
            }

            // The default width is divided by 1000 as in SetWidth; -1 means no width is known.
            if (DefaultWidth > 0)
            {
                return DefaultWidth / 1000d;
            }

            return -1;
        }
    }
}
