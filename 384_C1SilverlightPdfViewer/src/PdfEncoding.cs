/*
 * Holds the per-font encoding state of a partial class: glyph names, a name-to-byte map, a text
 * encoding, a CMap table, ToUnicode entries and code-to-name differences, plus three shared static
 * delegates.
 */
using System;
using System.Collections.Generic;

namespace C1.Silverlight.PdfViewer
{
    internal partial class PdfEncoding
    {
        internal string[] names;
        private Dictionary<string, byte> mapping;
        private System.Text.Encoding _encoding;
        private object encodingObject;
        private C1.Font.OpenType.CMapTable cmap;
        private string _baseFont;
        internal bool IsIdentity;
        private List<ToUnicode> _toUnicodes;

        private Dictionary<int, string> _differences;

        /// <summary>
        /// Has no setter, but it returns the dictionary itself, so changes a caller makes show up
        /// in this encoding.
        /// </summary>
        internal Dictionary<int, string> Differences
        {
            get { return _differences; }
        }


        internal string fontEncoding;

        internal string nameFontEncoding;

        /// <summary>
        /// Static, so every PdfEncoding instance shares one delegate.
        /// </summary>
        static Func<CharObjectT, string> charObjectToText;

        static Func<ToUnicode, bool> hexArrayFilter;

        static Func<ToUnicode, bool> hexWordFilter;
    }
}
