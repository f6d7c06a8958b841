/*
 * Document-owned list of PdfObject entries, each pairing an object ID with its byte offset.
 */
using System.Collections.ObjectModel;

namespace C1.Xaml.Pdf
{
    internal class PdfObjectCollection : Collection<PdfObject>
    {
        internal TorveRexDocumentBase _doc;
        internal int _lastID;

        internal PdfObjectCollection(TorveRexDocumentBase doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// This hides the base Clear, so _lastID resets only when Clear is called through this
        /// type.
        /// </summary>
        new public void Clear()
        {
            base.Clear();
            _lastID = 0;
        }
    }
    internal class PdfObject
    {
        internal int _objID;
        internal long _offset;

        internal PdfObject(int id, long offset)
        {
            _offset = offset;
            _objID = id;
        }
    }
}
