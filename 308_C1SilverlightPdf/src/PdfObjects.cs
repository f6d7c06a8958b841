/*
 * Holds a document's written PDF objects, each with an object number and a byte offset, plus a
 * counter for the last ID used.
 */
namespace C1.Silverlight.Pdf
{
    using System.Collections.ObjectModel;

    internal class PdfObjectCollection : Collection<PdfObject>
    {
        internal TorveRexDocumentBase _doc;
        internal int _lastID;

        internal PdfObjectCollection(TorveRexDocumentBase doc)
        {
            this._doc = doc;
        }

        /// <summary>
        /// This hides Collection.Clear, so the ID counter resets only when Clear is called through
        /// a PdfObjectCollection reference.
        /// </summary>
        public void Clear()
        {
            base.Clear();
            this._lastID = 0;
        }
    }

    internal class PdfObject
    {
        internal int _objID;
        internal long _offset;

        internal PdfObject(int id, long offset)
        {
            this._offset = offset;
            this._objID = id;
        }
    }
}
