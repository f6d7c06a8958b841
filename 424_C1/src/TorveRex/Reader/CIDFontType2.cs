/*
 * Handles CIDFontType2 descendant fonts, whose glyph program is read by an OpenType parser created
 * lazily from the owning PdfFont. The constructor stores the /CIDToGIDMap value, taken from the
 * dictionary or, when the object wraps an array, from its first element. GetGlyphId turns a CID
 * into a glyph id through that map. The map is used only when it is a stream of two-byte entries
 * or a raw byte array; any other value, such as a name string, makes the CID serve as the glyph
 * id. InitializeCharObjects applies this to every character whose glyph index did not come from a
 * cmap.
 */
using System.Collections.Generic;
using System.Text;
using C1.TorveRex.Reader.Font;

namespace C1.TorveRex.Reader
{
    internal class CIDFontType2 : CIDFont
    {
        #region font context
        public ushort GetGlyphId(int cid)
        {
            if (CIDToGIDMap == null) return (ushort)cid;
            byte[] cidmap = null;
            PdfObject cidmapobj = CIDToGIDMap as PdfObject;
            if (cidmapobj != null)
                cidmap = cidmapobj.GetStreamData();
            if (cidmap == null)
                cidmap = CIDToGIDMap as byte[];

            if (cidmap == null)
                return (ushort)cid;

            // Entry n occupies bytes 2n and 2n+1, so a CID whose entry runs past the end keeps its
            // own value. With a 10-byte map, CID 5 would need byte 11, so it falls back to 5.
            if (2 * cid + 1 > cidmap.Length - 1)
            {
                return (ushort)cid;
            }
            byte[] bytes = new byte[] { cidmap[2 * cid], cidmap[2 * cid + 1] };
            return (ushort)Util.GetInt(bytes);
        }
        #endregion

        #region object model
        OpenTypeSourceParser _openTypeParser;
        private PdfFont _pdfFont;
        private PdfObject _fontObject;
        private object _cidToGIDMap;

        #region ctor
        public CIDFontType2(PdfFont font)
            : base()
        {
            _pdfFont = font;
        }
        public CIDFontType2(PdfObject fontObject, PdfFont font)
            : this(font)
        {
            _fontObject = fontObject;
            this.CIDToGIDMap = fontObject.GetValue("/CIDToGIDMap");
            if (this.CIDToGIDMap == null && fontObject.Content is List<object>)
            {
                List<object> list = fontObject.Content as List<object>;
                if (list[0] is PdfObject)
                    this.CIDToGIDMap = (list[0] as PdfObject).GetString("/CIDToGIDMap");
            }
        }

        #endregion

        #region public methods
        internal OpenTypeSourceParser OpenTypeSourceParser
        {
            get
            {
                if (_openTypeParser == null)
                {
                    // A null result is not cached, so creation is retried on each access.
                    _openTypeParser = _pdfFont.CreateOpenTypeFontSourceParser();
                }
                return _openTypeParser;
            }
        }

        public override FontSourceParser FontSourceParser
        {
            get { return OpenTypeSourceParser; }
        }

        /// <summary>
        /// Mapping CID to GID
        /// </summary>
        public object CIDToGIDMap
        {
            get { return _cidToGIDMap; }
            set { _cidToGIDMap = value; }
        }


        public override IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects)
        {
            // Without an OpenType parser no glyph ids are assigned.
            if (OpenTypeSourceParser == null) return charObjects;

            foreach (var charObject in charObjects)
            {
                if (!charObject.GlyphIndexFromCmap)
                {
                    charObject.GlyphIndex = GetGlyphId(charObject.CharID);
                }
            }
            return charObjects;
        }
        #endregion
        #endregion

    }
}
