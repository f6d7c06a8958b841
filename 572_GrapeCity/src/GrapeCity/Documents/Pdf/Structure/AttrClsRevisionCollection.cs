/*
 * Holds the attribute class entries of one structure element; the constructor fixes that element
 * as owner, and Add(string) wraps a name at revision 0, appends it and returns the new entry.
 */
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class AttrClsRevisionCollection : OwnedCollection<AttrClsRevision>
    {
        internal AttrClsRevisionCollection(StructElement owner)
        {
            base.Owner = owner;
        }

        public AttrClsRevision Add(string attrCls)
        {
            var item = new AttrClsRevision(attrCls);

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
