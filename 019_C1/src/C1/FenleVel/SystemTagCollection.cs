using System;
using System.ComponentModel;
using System.Resources;

namespace C1.FenleVel
{
    /// <summary>
    /// The fixed set of built-in page and date tags. Every change through the collection API throws
    /// NotSupportedException.
    /// </summary>
    public class SystemTagCollection : NamedCollection
    {
        internal SystemTagCollection(ICollectionOwner owner)
            : base(owner)
        {
            _AddDefaultSystemTags();
        }

        private void _AddDefaultSystemTags()
        {
            _Insert(new TagPageNo());
            _Insert(new TagPageCount());

            _Insert(new TagPageX());
            _Insert(new TagPageXCount());

            _Insert(new TagPageY());
            _Insert(new TagPageYCount());

            _Insert(new TagHyperlinkPageNo());

            _Insert(new TagGeneratedDateTime());
            _Insert(new TagPrintedDateTime());

            _Insert(new TagLastFileName());
            _Insert(new TagLastPrinterName());
        }

        private void _Insert(TagSys sysField)
        {
            // Adds through the base _Insert, which records the name, and directly to InnerList.
            // This bypasses OnInsert, which would throw.
#if !PRINT_CORE // 155's NamedCollection keeps no table of names: it finds an item by name in the list itself
            _Insert(sysField, sysField.Name);
#endif
            InnerList.Add(sysField);

            ((IOwnedCollectionItem)sysField).Owner = this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override Type GetItemType()
        {
            return typeof(TagSys);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnClear()
        {
            // The built-in tags cannot be cleared.
            throw new NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnInsert(int index, Object value)
        {
            throw new NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnRemove(int index, Object value)
        {
            throw new NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            throw new NotSupportedException();
        }

        public TagSys this[int index]
        {
            get
            {
                return (TagSys)InnerList[index];
            }
        }

        public TagSys this[string tagName]
        {
            get
            {
                // Lookup by name. Returns null when the tag is absent rather than throwing.
                int index = this.IndexOfName(tagName);
                if (index != -1)
                    return this[index];
                return null;
            }
        }
    }
}
