/*
 * Row classes that tie rowset rows to a BaseLogic component. Every hook BusinessRow overrides
 * first raises the matching logic event and then calls the C1DataRow base implementation, so event
 * handlers always run before the base hook. TableRow and DataSetRow bind the row to a C1TableLogic
 * or a C1DataSetLogic. DataSetRow also lets the data set logic take part when related child or
 * parent rows are resolved.
 */
using System.ComponentModel.Design;
using System.Collections;
using C1.Data;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using C1.Data.Expressions;

namespace C1.Data
{
    /// <summary>
    /// Holds the logic whose events it raises. The logic is fixed at construction and must not be
    /// null, because every hook dereferences it.
    /// </summary>
    internal class BusinessRow : C1DataRow
    {
        protected BaseLogic logic;
        internal BusinessRow(BaseLogic rowsetDef)
        {
            this.logic = rowsetDef;
        }

        /// <summary>
        /// Handlers run first and may replace val through the ref parameter, so the base hook
        /// receives the value as BeforeFieldChange handlers left it.
        /// </summary>
        protected internal override void OnPreFieldChanged(int fieldNo, ref object val)
        {
            logic.RaiseBeforeFieldChange(this, fieldNo, ref val);
            base.OnPreFieldChanged(fieldNo, ref val);
        }

        protected internal override void OnPostFieldChanged(int fieldNo, object val, object oldVal)
        {
            logic.OnPostFieldChanged(this, fieldNo, val, oldVal);
            base.OnPostFieldChanged(fieldNo, val, oldVal);
        }

        protected internal override void OnAfterChanges()
        {
            logic.RaiseAfterChanges(this);
            base.OnAfterChanges ();
        }

        protected internal override void OnPreBeginEdit()
        {
            logic.RaiseBeforeBeginEdit(this);
            base.OnPreBeginEdit();
        }
        protected internal override void OnPostBeginEdit()
        {
            logic.RaiseAfterBeginEdit(this);
            base.OnPostBeginEdit();
        }
        protected internal override void OnPreEndEdit(bool modified)
        {
            logic.RaiseBeforeEndEdit(this, modified);
            base.OnPreEndEdit(modified);
        }
        protected internal override void OnPostEndEdit(bool modified)
        {
            logic.RaiseAfterEndEdit(this, modified);
            base.OnPostEndEdit(modified);
        }
        protected internal override void OnPreCancelEdit()
        {
            logic.RaiseBeforeCancelEdit(this);
            base.OnPreCancelEdit();
        }
        protected internal override void OnPostCancelEdit()
        {
            logic.RaiseAfterCancelEdit(this);
            base.OnPostCancelEdit();
        }
        protected internal override void OnPreEndAddNew()
        {
            logic.RaiseBeforeEndAddNew(this);
            base.OnPreEndAddNew();
        }
        protected internal override void OnPostEndAddNew()
        {
            logic.RaiseAfterEndAddNew(this);
            base.OnPostEndAddNew();
        }
        protected internal override void OnPreFirstChange()
        {
            logic.RaiseBeforeFirstChange(this);
            base.OnPreFirstChange();
        }
        protected internal override void OnPostFirstChange()
        {
            logic.RaiseAfterFirstChange(this);
            base.OnPostFirstChange();
        }
        /// <summary>
        /// The parent item is converted to a C1DataRow only when one is present, and a null parent
        /// reaches AfterAddNew as null.
        /// </summary>
        protected internal override void OnPostAddNew(DataItem parentRow)
        {
            logic.RaiseAfterAddNew(this, parentRow == null ? null : parentRow.AsC1DataRow);
            base.OnPostAddNew (parentRow);
        }
        protected internal override void OnPreDelete()
        {
            logic.RaiseBeforeDelete(this);
            base.OnPreDelete();
        }
        protected internal override void OnPostDelete(object[] values)
        {
            logic.RaiseAfterDelete(this, values);
            base.OnPostDelete(values);
        }
    }

    internal class TableRow : BusinessRow
    {
        internal TableRow(C1TableLogic entityDef)
            : base(entityDef)
        {
        }

    }

    internal class DataSetRow : BusinessRow
    {
        internal DataSetRow(C1DataSetLogic diagramDef)
            : base(diagramDef)
        {
        }

        /// <summary>
        /// The base implementation fills the list first. The data set logic then receives the same
        /// list by ref, so it can change or replace the rows returned for the relation.
        /// </summary>
        protected internal override void OnGetChildRows(ref ArrayList list, string relationName)
        {
            base.OnGetChildRows(ref list, relationName);
            ((C1DataSetLogic)logic).OnDiagramGetChildRows(this, relationName, ref list);
        }

        /// <summary>
        /// The data set logic is asked first, and only when it returns null does the lookup fall
        /// back to the base implementation.
        /// </summary>
        protected internal override C1DataRow OnGetParentRow(string relationName)
        {
            C1DataRow result = ((C1DataSetLogic)logic).OnDiagramGetParentRow(this, relationName);
            if (result == null)
            {
                result = base.OnGetParentRow(relationName);
            }
            return result;
        }
    }
}
