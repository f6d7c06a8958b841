using System.Collections;

namespace C1.TorveRex
{
    #region -- Internal classes...

    /// <summary>
    /// Collection that holds the PDF objects.
    /// This is a private class.
    /// </summary>
    internal class PdfObjectCollection : ArrayList
    {
        // ** fields
        internal TorveRexDocumentBase _doc;
        /// <summary>
        /// Holds the last assigned object ID; Clear resets it so numbering starts again.
        /// </summary>
        internal int _lastID;

        // ** ctor
        internal PdfObjectCollection(TorveRexDocumentBase doc)
        {
            _doc = doc;
        }

        // ** object model
        new public PdfObject this[int index]
        {
            get { return (PdfObject)base[index]; }
            set { base[index] = value; }
        }
        public override void Clear()
        {
            base.Clear();
            // The ID counter is reset together with the list so that IDs stay consistent with the
            // objects actually held.
            _lastID = 0;
        }
    }

    /// <summary>
    /// Item in the PDF objects collection.
    /// This is a private class.
    /// </summary>
    internal class PdfObject
    {
        // ** fields
        internal int _objID;
        internal long _offset;

        // ** ctor
        internal PdfObject(int id, long offset)
        {
            // The offset is stored as a long so that positions past 2 GB can be recorded.
            _offset = offset;
            _objID = id;
        }
    }

    #endregion
}
