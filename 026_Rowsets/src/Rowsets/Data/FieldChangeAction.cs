/*
 * Carries one cell assignment through the phases of a change pass. The root action, in phase
 * ResizeMode.Option4, records the cell's current value and starts an edit on the row if needed. It
 * also adds a DependentAction for every constraint validator of the field and of the rowset, plus
 * a chained action in ResizeMode.Option1. In Apply, Option1 lets the row adjust or reject the
 * value, Option2 writes it and records the row change, and Option3 marks the field modified and
 * calls the post-change handler with the original value. The value lives on the root action, so an
 * adjustment made in one phase is seen by later ones.
 */
using System;

namespace C1.Data
{
    internal class FieldChangeAction : ColumnAction
    {
        #region Fields, Properties, Constructors
        protected object originalValue;
        protected object currentValue;

        /// <summary>
        /// Only the Option4 action takes a snapshot of the cell's current value; follow-on actions
        /// carry a null value and read the root's.
        /// </summary>
        internal FieldChangeAction(DataItem item, int columnIndex, object value, ResizeMode phase) : base(item, columnIndex, phase)
        {
            currentValue = value;
            if (phase == ResizeMode.Option4)
            {
                originalValue = item.GetValue(columnIndex, false, DataRowVersionEnum.Current, false);
            }
        }

        /// <summary>
        /// Follow-on actions copy no value, because Apply reads it from the root. Requests without
        /// an item are refused with null.
        /// </summary>
        internal override RowAction CreateAction(RowsetBase rowset, DataItem item, int column, ResizeMode phase)
        {
            if (item == null)
            {
                return null;
            }
            return new FieldChangeAction(item, column, null, phase);
        }
        #endregion

        #region Ops
        internal override void Prepare()
        {
            if (phase != ResizeMode.Option4)
            {
                return;
            }
            // Puts the row into edit mode first through an ItemEditAction unless it is already
            // being modified.
            if (!item.ModificationMode)
            {
                ItemEditAction editAction = new ItemEditAction(item, ResizeMode.Option4);
                AddChild(editAction, false, false);
            }
            RowsetField field = Column();
            if (field.ConstraintRule() != null)
            {
                foreach (ConstraintValidator validator in field.ConstraintRule().c())
                {
                    DependentAction dependent = new DependentAction(item, validator, ResizeMode.Option1);
                    AddChild(dependent, true, true);
                }
            }
            if (item.Rowset.GetFieldConstraints() != null)
            {
                foreach (ConstraintValidator validator in item.Rowset.GetFieldConstraints().c())
                {
                    DependentAction dependent = new DependentAction(item, validator, ResizeMode.Option1);
                    AddChild(dependent, true, true);
                }
            }
            // Chains a phase ResizeMode.Option1 action for the same row and column, already queued
            // and prepared.
            ChainAction(rowset, item, columnIndex, ResizeMode.Option1, true, true);
        }

        internal override void Apply()
        {
            FieldChangeAction root = (FieldChangeAction)RootAction();
            object value = root.CurrentValue();
            switch (phase)
            {
                default:
                    return;
                case ResizeMode.Option1:
                    try
                    {
                        // The handler may replace the value through ref. An exception it throws is
                        // wrapped as DataActionCanceledException for the client table and public
                        // field, and the root's value is then left unchanged.
                        item.OnPreFieldChanged(columnIndex, ref value);
                    }
                    catch (Exception ex)
                    {
                        throw DataActionCanceledException.a(rowset.GetClientTable(), Column().PublicField(), ex);
                    }
                    root.SetCurrentValue(value);
                    return;
                case ResizeMode.Option2:
                    {
                        RowsetField field = Column();
                        // Writes the value and reports the cell to the context, which feeds a
                        // RowChangeAction or the pending set.
                        field.SetValue(item.RowNo, value, item.Rowset, item, field, true);
                        context.RecordRowChange(this, item, field);
                        return;
                    }
                case ResizeMode.Option3:
                    item.AddModifiedField(columnIndex);
                    item.OnPostFieldChanged(columnIndex, value, root.OriginalValue());
                    return;
            }
        }
        #endregion

        #region Accessors for Properties
        internal object OriginalValue()
        {
            return originalValue;
        }

        internal object CurrentValue()
        {
            return currentValue;
        }

        internal void SetCurrentValue(object value)
        {
            currentValue = value;
        }

        internal RowsetField Column()
        {
            return item.Rowset.GetFieldList().a(columnIndex);
        }
        #endregion
    }
}
