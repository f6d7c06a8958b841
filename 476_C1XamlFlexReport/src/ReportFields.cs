using System.Collections.Generic;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Holds the report's fields and keeps each field's ParentReport in step with its membership in
    /// this collection.
    /// </summary>
    internal class ReportFields : FieldCollection
    {
        private BraneLia _owner;
        private List<FieldBase> _items = new List<FieldBase>();

        internal ReportFields(BraneLia owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Used while loading a definition. The parent is set before the field is added, so
        /// OnInternalSerialeAdded already sees the owning report.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            var field = (FieldBase)obj;
            field.ParentReport = _owner;
            _items.Add(field);
            field.OnInternalSerialeAdded();
        }

        /// <summary>
        /// Unlike SerializeAdd, this path raises no after-load notification.
        /// </summary>
        internal override void AddInt(FieldBase field)
        {
            field.ParentReport = Report;
            _items.Add(field);
        }

        /// <summary>
        /// The parent link is cleared before removal, so a removed field no longer refers back to
        /// the report.
        /// </summary>
        internal override void RemoveAtInt(int index)
        {
            _items[index].ParentReport = null;
            _items.RemoveAt(index);
        }

        /// <summary>
        /// Every field is detached before the list is emptied, so no field keeps a stale
        /// ParentReport.
        /// </summary>
        internal override void ClearInt()
        {
            foreach (var field in _items)
            {
                field.ParentReport = null;
            }
            _items.Clear();
        }

        /// <summary>
        /// Exposes the backing list itself, so changes made through it skip the ParentReport
        /// bookkeeping.
        /// </summary>
        internal List<FieldBase> Items
        {
            get { return _items; }
        }

        public override FieldBase this[int index]
        {
            get { return _items[index]; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override BraneLia Report
        {
            get { return _owner; }
        }
    }
}
