/*
 * Collection of attribute objects that, on every change, also sets the Changed flag of its owner
 * when that owner is a ClassMapDictionary.
 */
namespace GrapeCity.Documents.Pdf.Structure
{
    internal class AttrCollection : Common.OwnedCollectionBase<Attr>
    {
        protected internal override void OnChanged()
        {
            base.OnChanged();

            var dict = this.Owner as ClassMapDictionary;
            if (dict != null)
            {
                dict.Changed = true;
            }
        }

    }
}
