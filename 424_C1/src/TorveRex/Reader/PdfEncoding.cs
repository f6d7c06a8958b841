using System.Collections.Generic;
using C1.TorveRex.Reader.Font.OpenType;
using System.Text;

namespace C1.TorveRex.Reader
{
    internal partial class PdfEncoding
    {
        /// <summary>
        /// Indexed by character code; a byte code selects its glyph name here, and nameToCode holds
        /// the reverse lookup.
        /// </summary>
        internal string[] names;
        private Dictionary<string, byte> nameToCode;
        private Encoding encoding;
        private object encodingObject;
        private CMapTable cmapTable;
        private string baseEncoding;
        internal bool IsIdentity;
        private List<ToUnicode> toUnicodeList;
        private Dictionary<int, string> differences;
        internal string fontEncoding;
        internal string nameFontEncoding;

        /// <summary>
        /// Exposes the stored dictionary itself, so callers see and share later changes.
        /// </summary>
        internal Dictionary<int, string> Differences
        {
            get
            {
                return this.differences;
            }
        }
    }
}
