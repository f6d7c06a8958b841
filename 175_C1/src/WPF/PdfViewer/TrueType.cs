/*
 * Maps the bytes of a simple TrueType font's strings to glyph indices by choosing a cmap subtable
 * in the embedded program, which is parsed by an OpenType parser created on first use. Fonts with
 * a nonsymbolic descriptor and an encoding, or with a standard Mac Roman or WinAnsi encoding
 * without Differences, go through glyph names. These use the (3,1) Windows subtable via the Adobe
 * Glyph List, or else the Mac (1,0) subtable via the standard Mac encoding. Symbolic fonts, and
 * fonts without an encoding, use codes against the (3,0) or (1,0) subtable. When no parser or
 * matching subtable exists, PdfFont's own mapping is used.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using C1.Font;

namespace C1.WPF.PdfViewer
{
    internal class TrueType : PdfFont
    {
        public TrueType(PdfObject fontObject, PdfParser parser)
            : base(fontObject, parser)
        {
        }

        /// <summary>
        /// First code of the Windows symbol subtable, set once per font by SetFirstCode; an empty
        /// CharIndex records that it could not be read.
        /// </summary>
        CharIndex firstCode;

        C1.Font.OpenTypeSourceParser openTypeSourceParser;

        internal C1.Font.OpenTypeSourceParser OpenTypeSourceParser
        {
            get
            {
                if (openTypeSourceParser == null)
                {
                    openTypeSourceParser = CreateOpenTypeFontSourceParser();
                }

                return openTypeSourceParser;
            }
        }

        protected override C1.Font.FontSourceParser FontSourceParser
        {
            get
            {
                return this.OpenTypeSourceParser;
            }
        }

        public override IEnumerable<CharObject> GetCharObject(byte[] value)
        {
            if (this.FontSourceParser == null)
            {
                return base.GetCharObject(value);
            }

            // This test comes first, so a font that passes it but has neither subtable falls back
            // to PdfFont, not to the symbolic path.
            if ((this.FontDescriptor != null && this.IsNonsymbolic && this.Encoding != null) ||
                    (this.Encoding != null && (this.Encoding.nameFontEncoding == "/MacRomanEncoding" || this.Encoding.nameFontEncoding == "/WinAnsiEncoding") && this.Encoding.Differences == null))
            {
                C1.Font.OpenType.CMap cmap = null;

                cmap = this.OpenTypeSourceParser.Cmap.GetCMap(C1.Font.OpenType.PlatformID.Windows, 1);
                if (cmap != null)
                {
                    return this.GetCharObjectsFromWinAnsiEncoding(cmap, value);
                }

                cmap = this.OpenTypeSourceParser.Cmap.GetCMap(C1.Font.OpenType.PlatformID.Macintosh, 0);
                if (cmap != null)
                {
                    return this.GetCharObjectsFromMacRomanEncoding(cmap, value);
                }
            }
            else if ((this.FontDescriptor != null && this.IsSymbolic) ||
                     (this.Encoding == null))
            {
                C1.Font.OpenType.CMap cmap = null;

                cmap = this.OpenTypeSourceParser.Cmap.GetCMap(C1.Font.OpenType.PlatformID.Windows, 0);
                if (cmap != null)
                {
                    return this.GetCharObjectsFromWinAnsiEncodingWithoutEncoding(cmap, value);
                }

                cmap = this.OpenTypeSourceParser.Cmap.GetCMap(C1.Font.OpenType.PlatformID.Macintosh, 0);
                if (cmap != null)
                {
                    return this.GetCharObjectsFromMacintoshWithoutEncoding(cmap, value);
                }
            }

            return base.GetCharObject(value);
        }

        /// <summary>
        /// Mac subtable without an encoding: each byte is looked up as its own code.
        /// </summary>
        private IEnumerable<CharObjectF> GetCharObjectsFromMacintoshWithoutEncoding(C1.Font.OpenType.CMap cmap, byte[] value)
        {
            foreach (byte b in value)
            {
                CharObjectF charObject = new CharObjectF();
                charObject.CharId = new CharIndex(b);
                charObject.GlyphIndex = cmap.GetGlyphId(b);
                yield return charObject;
            }
        }

        private IEnumerable<CharObjectF> GetCharObjectsFromMacRomanEncoding(C1.Font.OpenType.CMap cmap, byte[] value)
        {
            foreach (byte b in value)
            {
                CharObjectF charObject = new CharObjectF();
                charObject.CharId = new CharIndex(b);
                string name = this.Encoding.GetName(b);
                charObject.Name = name;
                // .notdef is looked up by name in the post table rather than through the Mac
                // encoding.
                if (name == ".notdef")
                {
                    charObject.GlyphIndex = this.GetGlyphIdFromPostTable(name);
                }
                else /* get from Mac Roman Encoding */
                {
                    // Other names are turned back into their standard Mac Roman code, which is
                    // what the (1,0) subtable is keyed by.
                    byte bytecode = PredefinedEncoding.StandardMacEncoding.GetCharId(name);
                    charObject.GlyphIndex = cmap.GetGlyphId(bytecode);
                }

                yield return charObject;
            }
        }

        /// <summary>
        /// Caches the subtable's first code once; a NotSupportedException from FirstCode leaves an
        /// empty CharIndex, after which TryGetCIFromFC always fails.
        /// </summary>
        private void SetFirstCode(C1.Font.OpenType.CMap unicode)
        {
            if (this.firstCode != null)
            {
                return;
            }

            try
            {
                this.firstCode = new CharIndex(unicode.FirstCode);
            }
            catch (NotSupportedException)
            {
                this.firstCode = new CharIndex();
            }
        }

        /// <summary>
        /// Builds a two-byte code from the first byte of the cached first code and the input byte,
        /// so first byte 0xF0 and input 0x41 give bytes {0xF0, 0x41}. Returns false, with res 0,
        /// when no first code is known or CharIndex rejects the bytes.
        /// </summary>
        private bool TryGetCIFromFC(byte b, out ushort res)
        {
            res = 0;
            if (this.firstCode == null || this.firstCode.IsEmpty)
            {
                return false;
            }

            try
            {
                CharIndex ci = new CharIndex(new byte[] { this.firstCode.Bytes[0], b });
                res = (ushort)ci.ID;
                return true;
            }
            catch
            {
                return false;
            }
        }

        private IEnumerable<CharObjectF> GetCharObjectsFromWinAnsiEncodingWithoutEncoding(C1.Font.OpenType.CMap cmap, byte[] value)
        {
            SetFirstCode(cmap);
            // Bytes for which no code can be built produce no character object, so the result can
            // be shorter than the input.
            for (int i = 0; i < value.Length; i++)
            {
                ushort item;
                if (TryGetCIFromFC(value[i], out item))
                {
                    CharObjectF charObject = new CharObjectF();
                    charObject.CharId = new CharIndex(value[i]);
                    charObject.GlyphIndex = cmap.GetGlyphId(item);
                    yield return charObject;
                }
            }

        }

        private IEnumerable<CharObjectF> GetCharObjectsFromWinAnsiEncoding(C1.Font.OpenType.CMap cmap, byte[] value)
        {
            foreach (byte b in value)
            {
                CharObjectF charObject = new CharObjectF();
                charObject.CharId = new CharIndex(b);
                string name = this.Encoding.GetName(b);
                charObject.Name = name;
                char ch;
                // The glyph name is resolved to a Unicode character for the (3,1) subtable; names
                // not in the Adobe Glyph List are looked up in the post table.
                if (AdobeGlyphList.TryGetCharByName(name, out ch))
                {
                    charObject.GlyphIndex = cmap.GetGlyphId(ch);
                }
                else
                {
                    charObject.GlyphIndex = this.GetGlyphIdFromPostTable(name);
                }

                yield return charObject;
            }
        }

        /// <summary>
        /// Glyph index by name from the post table, or 0 when the font has no post table.
        /// </summary>
        private ushort GetGlyphIdFromPostTable(string name)
        {
            if (this.OpenTypeSourceParser.Post == null)
            {
                return 0;
            }

            return this.OpenTypeSourceParser.Post.GetGlyphIdByName(name);
        }
    }
}
