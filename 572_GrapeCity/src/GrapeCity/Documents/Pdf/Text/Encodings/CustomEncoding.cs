/*
 * Derives an encoding from a base encoding plus Differences, a list of code-to-glyph-name
 * overrides. Update copies the base tables and then registers each difference on top of the copy.
 */
using System.Collections.Generic;
using System.Text;

namespace GrapeCity.Documents.Pdf.Text.Encodings
{
    internal class CustomEncoding : Encoding
    {
        private PdfObjID _oldObjID;
        internal override PdfObjID OldObjID
        {
            get { return _oldObjID; }
            set { _oldObjID = value; }
        }

        public Encoding BaseEncoding;
        public readonly SortedList<int, string> Differences = new SortedList<int, string>();

        /// <summary>
        /// Leaves the tables unset, so BaseEncoding must be assigned and Update called before they
        /// are read.
        /// </summary>
        public CustomEncoding()
        {
        }

        public CustomEncoding(Encoding baseEncoding)
        {
            BaseEncoding = baseEncoding;
            Update();
        }

        /// <summary>
        /// Copies the base tables, so registering differences leaves the base unchanged. Call it
        /// again after editing Differences.
        /// </summary>
        public void Update()
        {
            CodeToGlyphName = (string[])BaseEncoding.CodeToGlyphName.Clone();

            GlyphNameToCode = new Dictionary<string, byte>();
            foreach (var kv in BaseEncoding.GlyphNameToCode)
                GlyphNameToCode.Add(kv.Key, kv.Value);

            CodeToUnicode = (string[])BaseEncoding.CodeToUnicode.Clone();

            // SortedList yields keys in ascending order, so differences are applied from the
            // lowest code upward.
            for (int i = 0; i < Differences.Count; i++)
                Register((byte)Differences.Keys[i], Differences.Values[i]);
        }
    }
}
