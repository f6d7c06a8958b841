/*
 * Base for objects that are written as indirect PDF objects. It keeps a bit-flag field, which
 * starts with the changed bit set, and the object ID the object had when parsed. The interface's
 * OldObjID and Loaded members are routed to these internal ones.
 */
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Writer
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class PdfIndirectSerializableObject : IPdfIndirectSerializableObject
    {
        internal const int c_flgChanged = 1;
        internal const int c_flgWasLoaded = 2;
        /// <summary>
        /// Equals the highest flag value defined here.
        /// </summary>
        internal const int c_flgMax = 2;


        internal int mi_PdfFlags = c_flgChanged;

        protected PdfIndirectSerializableObject()
        {
        }

        internal PdfObjID OldObjID;

        internal virtual void Loaded(GcPdfDocument doc)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfObjID ParsedObjID => OldObjID;

        PdfObjID IPdfIndirectSerializableObject.OldObjID
        {
            get => OldObjID;
            set => OldObjID = value;
        }

        void IPdfIndirectSerializableObject.Loaded(GcPdfDocument doc)
            => Loaded(doc);
    }
}
