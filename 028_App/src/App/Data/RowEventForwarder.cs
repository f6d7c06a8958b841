/*
 * Routes each lifecycle hook of a data row (field changes, begin/end/cancel edit, add-new, first
 * change, delete) to a shared logic object. Each override calls the logic first, passing the row
 * itself as sender with any arguments, and only then runs the base handling. The logic object is
 * set once, at construction.
 */
namespace C1.Data
{
    internal class RowEventForwarder : C1DataRow
    {
        /// <summary>
        /// Set only by the constructor. Every override dereferences it, so it must be non-null by
        /// the time any hook fires.
        /// </summary>
        protected BaseLogic logic;

        internal RowEventForwarder(BaseLogic logic) : base()
        {
            this.logic = logic;
        }

        protected internal override void OnPreFieldChanged(int field, ref object value)
        {
            // The value is passed by reference, so a handler on the logic side can replace it, and
            // the base method then receives the replaced value.
            this.logic.RaiseBeforeFieldChange(this, field, ref value);
            base.OnPreFieldChanged(field, ref value);
        }

        protected internal override void OnPostFieldChanged(int field, object oldValue, object newValue)
        {
            // This goes to the logic's OnPostFieldChanged rather than a Raise method, and carries
            // both the old and the new value.
            this.logic.OnPostFieldChanged(this, field, oldValue, newValue);
            base.OnPostFieldChanged(field, oldValue, newValue);
        }

        protected internal override void OnAfterChanges()
        {
            this.logic.RaiseAfterChanges(this);
            base.OnAfterChanges();
        }

        protected internal override void OnPreBeginEdit()
        {
            this.logic.RaiseBeforeBeginEdit(this);
            base.OnPreBeginEdit();
        }

        protected internal override void OnPostBeginEdit()
        {
            this.logic.RaiseAfterBeginEdit(this);
            base.OnPostBeginEdit();
        }

        protected internal override void OnPreEndEdit(bool value)
        {
            // The bool flag is passed unchanged to both the logic and the base method.
            this.logic.RaiseBeforeEndEdit(this, value);
            base.OnPreEndEdit(value);
        }

        protected internal override void OnPostEndEdit(bool value)
        {
            this.logic.RaiseAfterEndEdit(this, value);
            base.OnPostEndEdit(value);
        }

        protected internal override void OnPreCancelEdit()
        {
            this.logic.RaiseBeforeCancelEdit(this);
            base.OnPreCancelEdit();
        }

        protected internal override void OnPostCancelEdit()
        {
            this.logic.RaiseAfterCancelEdit(this);
            base.OnPostCancelEdit();
        }

        protected internal override void OnPreEndAddNew()
        {
            this.logic.RaiseBeforeEndAddNew(this);
            base.OnPreEndAddNew();
        }

        protected internal override void OnPostEndAddNew()
        {
            this.logic.RaiseAfterEndAddNew(this);
            base.OnPostEndAddNew();
        }

        protected internal override void OnPreFirstChange()
        {
            this.logic.RaiseBeforeFirstChange(this);
            base.OnPreFirstChange();
        }

        protected internal override void OnPostFirstChange()
        {
            this.logic.RaiseAfterFirstChange(this);
            base.OnPostFirstChange();
        }

        protected internal override void OnPostAddNew(DataItem item)
        {
            // A null item gives a null row object. Otherwise the logic receives the item's
            // UserRowObj, not the item itself, while the base method still gets the item.
            this.logic.RaiseAfterAddNew(this, (item == null ? null : item.UserRowObj));
            base.OnPostAddNew(item);
        }

        protected internal override void OnPreDelete()
        {
            this.logic.RaiseBeforeDelete(this);
            base.OnPreDelete();
        }

        protected internal override void OnPostDelete(object[] values)
        {
            // The values array is forwarded as-is to both the logic and the base method.
            this.logic.RaiseAfterDelete(this, values);
            base.OnPostDelete(values);
        }
    }
}
