/*
 * Pairs an attribute class name with a revision number, forming one entry of a structure element's
 * attribute class list. The owning collection is assigned through IOwnedObject, and StructElement
 * walks from that collection to the element that owns it, so both properties stay null until the
 * entry belongs to a collection.
 */
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class AttrClsRevision : IOwnedObject
    {
        private AttrClsRevisionCollection _owner;

        private string _attrClsName;
        private int _revision;

        /// <summary>
        /// The revision defaults to 0, which is also the value StructElement.Read uses when no
        /// integer follows a class name.
        /// </summary>
        public AttrClsRevision(string attrClsName, int revision = 0)
        {
            _attrClsName = attrClsName;
            _revision = revision;
        }

        /// <summary>
        /// Copies only the name and revision; the clone has no owner until it is added to a
        /// collection.
        /// </summary>
        public AttrClsRevision Clone()
        {
            return new AttrClsRevision(_attrClsName, _revision);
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
                // AttrClsRevisionCollection.
                _owner = (AttrClsRevisionCollection)value;
            }
        }
        #endregion IOwnedObject

        #region public
        public AttrClsRevisionCollection Owner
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

        public string AttrClsName
        {
            get
            {
                return _attrClsName;
            }
            set
            {
                if (_attrClsName == value)
                {
                    return;
                }
                _attrClsName = value;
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
