/*
 * Sorted map from class name to attribute collection, owned by a structure tree root; an
 * AttrCollection owned by this map sets its Changed flag whenever it changes.
 */
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class ClassMapDictionary : OwnedSortedDictionary<string, AttrCollection>
    {
        public ClassMapDictionary(StructTreeRoot owner)
        {
            base.Owner = owner;
        }

        #region public
        public new StructTreeRoot Owner
        {
            get
            {
                return (StructTreeRoot)base.Owner;
            }
        }
        #endregion
    }
}
