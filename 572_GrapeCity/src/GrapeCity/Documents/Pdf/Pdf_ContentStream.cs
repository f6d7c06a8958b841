// A content stream object of the file (a form XObject, a Type 3 glyph procedure): the stream it was read from, the
// stream keys every such object knows, its decoded data. Written from its callers (FormXObject, FontType3).
using System.Collections.Generic;
using System.IO;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
    internal abstract class ContentStream : PdfIndirectSerializableObject
    {
        /// <summary>
        /// The keys of a stream's dictionary (ISO 32000-1, 7.3.8.2) that every content stream reads.
        /// </summary>
        internal static readonly HashSet<string> s_KnownProps = new HashSet<string>
        {
            "Length", "Filter", "DecodeParms", "F", "FFilter", "FDecodeParms", "DL",
        };

        private PdfStreamObject _pso;

        private protected virtual HashSet<string> GetKnownProps() => s_KnownProps;

        /// <summary>
        /// The stream object this content was read from.
        /// </summary>
        internal PdfStreamObject StreamObject => _pso;

        internal virtual void Read(PdfStreamObject pso)
        {
            _pso = pso;
            OldObjID = pso.ObjID;
            mi_PdfFlags = c_flgWasLoaded;
        }

        /// <summary>
        /// The decoded content; an empty stream when the object holds none.
        /// </summary>
        public Stream GetStream()
        {
            if (_pso == null)
                return new MemoryStream(new byte[0], false);
            return _pso.GetStream();
        }
    }
}
