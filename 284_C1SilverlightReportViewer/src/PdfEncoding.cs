/*
 * Holds state for a partial class (name and byte lookup tables, an encoding, a CMap table and a
 * differences map) but defines no methods in this part.
 */
#region Using directives

using System.Text;
using System.Collections.Generic;
#endregion

namespace C1.Silverlight.ReportViewer
{
    partial class PdfEncoding
    {
        internal string[] names;
        Dictionary<string, byte> mapping;

        System.Text.Encoding _encoding;
        object encodingObject;
        C1.Font.OpenType.CMapTable cmap;

        string _baseFont;

        internal bool IsIdentity;
        List<ToUnicode> _toUnicodes;
        Dictionary<int, string> _differences;
        /// <summary>
        /// Returns the field's own dictionary, not a copy, so callers may edit its entries.
        /// </summary>
        internal Dictionary<int, string> Differences
        {
            get { return _differences; }
        }
        internal string fontEncoding;
        internal string nameFontEncoding;
    }
}
