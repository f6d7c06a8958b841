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
#if REPEATED_MEMBER // names, encoding, IsIdentity and fontEncoding stand in PdfEncoding.CMapReadingAndDecoding.cs too
        internal string[] names;
#endif
        private Dictionary<string, byte> nameToCode;
#if REPEATED_MEMBER
        private Encoding encoding;
#endif
        private object encodingObject;
        private SfntFont cmapTable;
        private string baseEncoding;
#if REPEATED_MEMBER
        internal bool IsIdentity;
#endif
        private List<ToUnicode> toUnicodeList;
        private Dictionary<int, string> differences;
#if REPEATED_MEMBER
        internal string fontEncoding;
#endif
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
