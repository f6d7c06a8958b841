/*
 * Holds the attribute/revision pairs of one structure element. Both Add overloads wrap an
 * attribute at revision 0, append it and return the entry; the parameterless one first builds an
 * Attr over a new empty dictionary.
 */
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class AttrRevisionCollection : OwnedCollection<AttrRevision>
    {
        internal AttrRevisionCollection(StructElement owner)
        {
            base.Owner = owner;
        }

        public AttrRevision Add()
        {
            var item = new AttrRevision(new Attr());

            Add(item);

            return item;
        }

        public AttrRevision Add(Attr attr)
        {
            var item = new AttrRevision(attr);

            Add(item);

            return item;
        }

        #region public
        public new StructElement Owner
        {
            get
            {
                return (StructElement)base.Owner;
            }
        }
        #endregion
    }
}
