/*
 * Pairs an attribute object with a revision number, forming one entry of a structure element's
 * attribute list. The owning collection is assigned through IOwnedObject, and StructElement walks
 * from that collection to its owning element, so both stay null until the entry is in a
 * collection.
 */
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class AttrRevision : IOwnedObject
    {
        private AttrRevisionCollection _owner;

        private Attr _attr;
        private int _revision;

        /// <summary>
        /// The revision defaults to 0, matching what StructElement.Read stores when no integer
        /// follows an attribute dictionary.
        /// </summary>
        public AttrRevision(Attr attr, int revision = 0)
        {
            _attr = attr;
            _revision = revision;
        }

        #region IOwnedObject
        object IOwnedObject.Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                // The cast throws InvalidCastException for any non-null value that is not an
                // AttrRevisionCollection.
                _owner = (AttrRevisionCollection)value;
            }
        }
        #endregion IOwnedObject

        #region public

        public AttrRevisionCollection Owner
        {
            get
            {
                return _owner;
            }
        }

        public StructElement StructElement
        {
            get
            {
                return _owner?.Owner;
            }
        }

        public Attr Attr
        {
            get
            {
                return _attr;
            }
            set
            {
                if (_attr == value)
                {
                    return;
                }
                _attr = value;
            }
        }

        public int Revision
        {
            get
            {
                return _revision;
            }
            set
            {
                if (_revision == value)
                {
                    return;
                }
                _revision = value;
            }
        }
        #endregion
    }
}
