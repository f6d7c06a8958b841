/*
 * Field of one rowset whose value lives in another rowset and is reached through a RowBinding.
 * Every read and write first maps the owner's row number to a target row with the binding's
 * GetRowIndex. It then hands the call to the field at the same position in the target's column
 * list, which may itself be a RelatedField, so a chain of relations is followed down to the stored
 * column. When the binding finds no target row, reads give DBNull or an empty string and writes
 * throw.
 */
using System;
using System.Runtime;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class RelatedField : EntityItem
    {
        private RowBinding binding;
        private EntityItem targetField;
        internal RelatedField(Field field, RowBinding binding, int fieldIndex)
      : base(field)
        {
            this.binding = binding;
            // The target field is picked by position in the target's column list, so fieldIndex
            // must be valid there.
            this.targetField = this.binding.Target().GetColumnList().GetItem(fieldIndex);
        }

        internal int GetBoundRowIndex(int rowNo)
        {
            return this.binding.GetRowIndex(rowNo);
        }

        internal override bool HasRowVersion(int rowNo, DataRowVersionEnum version)
        {
            int index = this.binding.GetRowIndex(rowNo);
            if (index == -1)
            {
                return false;
            }
            return this.targetField.HasRowVersion(index, version);
        }

        internal override object GetValue(DataItem item, bool useVersion, DataRowVersionEnum version, bool refresh, bool nullAsEmpty)
        {
            return this.GetValueAt(item.RowNo, useVersion, version, refresh, nullAsEmpty);
        }

        /// <summary>
        /// The session lock covers the refresh, the link lookup and the read, so the link and the
        /// value are read together.
        /// </summary>
        internal override object GetValueAt(int rowNo, bool useVersion, DataRowVersionEnum version, bool refresh, bool nullAsEmpty)
        {
            object value = Convert.DBNull;
            owner.GetSession().LockSession();
            try
            {
                if (refresh)
                {
                    this.RefreshValue(rowNo);
                }
                int index = this.binding.GetRowIndex(rowNo);
                if (index != -1)
                {
                    value = this.targetField.GetValueAt(index, useVersion, version, refresh, nullAsEmpty);
                }
            }
            finally
            {
                owner.GetSession().UnlockSession();
            }
            // A missing value of a string field becomes an empty string only when the caller asks
            // for it and the field allows it.
            if ((value == null || value == Convert.DBNull)
                && ((object)this.dataType == (object)typeof(string)
                && (nullAsEmpty && this.NullAsEmpty())))
            {
                return "";
            }
            return value;
        }

        internal override void SetValue(int rowNo, object value, RowsetBase changedRowset, DataItem changedItem, EntityItem changedField, bool notify)
        {
            DataItem item = (DataItem)owner.GetItems()[rowNo];
            // Validation and the read-only check run only for notifying writes; all other writes
            // skip both.
            if (notify)
            {
                this.ValidateValue(item, value);
                if (this.binding.IsReadOnly())
                {
                    throw new DisabledOperationException(owner.GetExtendedTable(), this.GetDataField(), OperationEnum.Modify);
                }
            }
            owner.MarkTimestamp();
            int index = this.binding.GetRowIndex(rowNo);
            if (index == -1)
            {
                throw new InvalidDataOperationException(Messages.NoTargetRowError, this.GetOwner().GetExtendedTable(), this.GetDataField(), null);
            }
            String text = value as String;
            // Null or an empty string is stored as DBNull when the field treats empty as null. The
            // write then goes to the target row, with the changed-row arguments passed along
            // unchanged.
            if ((value == null || (text != null && text.Length == 0))
                && this.EmptyAsNull())
            {
                value = Convert.DBNull;
            }
            this.targetField.SetValue(index, value, changedRowset, changedItem, changedField, notify);
        }

        internal override void SetRowValue(DataItem item, object value)
        {
            DataItem related = this.binding.GetRowByNo(item);
            if (related != null)
            {
                this.targetField.SetRowValue(related, value);
            }
        }

        internal override String GetStringValue(DataItem item)
        {
            owner.GetSession().LockSession();
            try
            {
                // A value from the field's own base is preferred; the target field is read only
                // when that value is empty.
                String text = this.GetBaseStringValue(item);
                if (!DbValueHelper.IsNullOrEmptyValue(text))
                {
                    return text;
                }
                DataItem related = this.binding.GetRowByNo(item);
                if (related == null)
                {
                    return "";
                }
                return this.targetField.GetStringValue(related);
            }
            finally
            {
                owner.GetSession().UnlockSession();
            }
        }

        internal override void OnRowRemoved(int rowNo)
        {
            base.OnRowRemoved(rowNo);
            // After a row removal the binding is told to recheck that row, which for a
            // ChildRelationBinding re-resolves its cached link.
            this.binding.NotifyRowChanged(rowNo);
        }

        internal RowBinding RowBinding()
        {
            return this.binding;
        }

        internal RowsetBase Rowset()
        {
            return this.binding.Target();
        }

        internal EntityItem FieldAccessor()
        {
            return this.targetField;
        }

        /// <summary>
        /// Both resolve through the whole chain to the final field, so callers reach the rowset and
        /// field that actually hold the value.
        /// </summary>
        internal override RowsetBase TargetRowset()
        {
            return this.targetField.TargetRowset();
        }

        internal override EntityItem TargetAccessor()
        {
            return this.targetField.TargetAccessor();
        }
    }
}
