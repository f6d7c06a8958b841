/*
 * Holds child structure elements and keeps the tree root's ID tree in step with membership:
 * insert, remove, replace and clear each notify the ID tree, found by walking up from the owner,
 * before the base collection changes. When no root or ID tree is reachable, the collection changes
 * without notification.
 */
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class StructElementCollection : OwnedCollection<StructElement>
    {
        internal StructElementCollection(IStructElement owner)
        {
            base.Owner = owner;
        }

        protected override void ClearItems()
        {
            // The ID tree is updated before the base clear, because afterwards the items can no
            // longer be enumerated.
            var idt = Owner?.GetStructTreeRoot()?.IDTree;
            if (idt != null)
            {
                foreach (var se in this)
                {
                    idt.RemoveStructElement(se);
                }
            }
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            Owner?.GetStructTreeRoot()?.IDTree?.RemoveStructElement(this[index]);
            base.RemoveItem(index);
        }

        protected override void InsertItem(int index, StructElement item)
        {
            Owner?.GetStructTreeRoot()?.IDTree?.AddStructElement(item);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, StructElement item)
        {
            Owner?.GetStructTreeRoot()?.IDTree?.ReplaceStructElement(this[index], item);
            base.SetItem(index, item);
        }

        #region internal
        internal new IStructElement Owner
        {
            get
            {
                return (IStructElement)base.Owner;
            }
        }
        #endregion
    }
}
