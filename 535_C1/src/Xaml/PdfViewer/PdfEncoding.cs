/*
 * Holds per-instance encoding state for a partial class: glyph names, a name-to-byte map, a text
 * encoding, a CMap table, ToUnicode entries and a code-to-name differences map.
 */
using System.Collections.Generic;
using C1.Font.OpenType;
using System.Text;

namespace C1.Xaml.PdfViewer
{
    internal partial class PdfEncoding
    {
        internal string[] names;
        /// <summary>
        /// Created with the instance, while the other collection fields start as null.
        /// </summary>
        private Dictionary<string, byte> mapping = new Dictionary<string, byte>();

        private System.Text.Encoding _encoding;
        private object encodingObject;
        private CMapTable cmap;
        private string _baseFont;
        internal bool IsIdentity = false;
        private List<ToUnicode> _toUnicodes;
        private Dictionary<int, string> _differences;
        internal string fontEncoding, nameFontEncoding;
        /// <summary>
        /// Returns the stored dictionary itself, so callers can change its entries, and null until
        /// _differences is assigned.
        /// </summary>
        internal Dictionary<int, string> Differences
        {
            get
            {
                return _differences;
            }
        }
    }
}
