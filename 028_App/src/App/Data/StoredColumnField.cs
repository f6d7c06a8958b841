/*
 * Field whose value is kept in one column of the owner rowset's storage table. Reads index the
 * item's storage row by column under the session lock. Writes made outside a row edit go between
 * BeginRowChanging and EndRowChanging. Derived views registered as listeners are marked modified
 * after such writes. List-change notifications are raised unless the row is in edit mode and the
 * session suppresses notifications in edit mode.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class StoredColumnField : EntityItem
    {
        /// <summary>
        /// Index of the storage column that holds this field's values.
        /// </summary>
        private int columnIndex;
        /// <summary>
        /// Derived views to flag as modified when a value is written outside an edit; stays null
        /// until the first listener is added.
        /// </summary>
        private System.Collections.ArrayList listeners;
        internal StoredColumnField(Field field, int columnIndex)
      : base(field)
        {
            this.columnIndex = columnIndex;
        }

        internal override bool HasRowVersion(int rowNo, DataRowVersionEnum version)
        {
            DataItem item = (DataItem)owner.GetItems()[rowNo];
            return item.StorageRow.HasVersion(DataRowEnumConverter.DataRowVersionFromEnum(version));
        }

        internal override object GetValue(DataItem item, bool useVersion, DataRowVersionEnum version, bool refresh, bool nullAsEmpty)
        {
            owner.GetSession().LockSession();
            object value;
            try
            {
                // A read of the Original version never triggers a refresh.
                if (useVersion && version == DataRowVersionEnum.Original)
                {
                    refresh = false;
                }
                if (refresh)
                {
                    this.RefreshValue(item.RowNo);
                }
                if (useVersion)
                {
                    value = item.StorageRow[this.columnIndex, DataRowEnumConverter.DataRowVersionFromEnum(version)];
                }
                else
                {
                    value = item.StorageRow[this.columnIndex];
                }
            }
            finally
            {
                owner.GetSession().UnlockSession();
            }
            if ((value == null || value == Convert.DBNull)
                && ((object)this.dataType == (object)typeof(string)
                && (nullAsEmpty && this.NullAsEmpty())))
            {
                return "";
            }
            return value;
        }

        internal override object GetValueAt(int rowNo, bool useVersion, DataRowVersionEnum version, bool refresh, bool nullAsEmpty)
        {
            return this.GetValue((DataItem)owner.GetItems()[rowNo], useVersion, version, refresh, nullAsEmpty);
        }

        internal override void SetValue(int rowNo, object value, RowsetBase changedRowset, DataItem changedItem, EntityItem changedField, bool notify)
        {
            DataItem item = (DataItem)owner.GetItems()[rowNo];
            // Writing the current value again does nothing; null never compares equal, so a null
            // write always goes through.
            if (value != null && value.Equals(item.StorageRow[this.columnIndex]))
            {
                return;
            }
            if (notify)
            {
                this.ValidateValue(item, value);
            }
            owner.MarkTimestamp();
            String text = value as String;
            if ((value == null || (text != null && text.Length == 0))
                && this.EmptyAsNull())
            {
                value = Convert.DBNull;
            }
            // Inside a row edit the value goes straight to the row, without the row-changing
            // bracket or the listener updates.
            bool editing = item.StorageRow.HasVersion(DataRowVersion.Proposed);
            if (!editing)
            {
                owner.GetSession().BeginRowChanging(item.StorageRow);
                try
                {
                    item.StorageRow[this.columnIndex] = value;
                }
                finally
                {
                    owner.GetSession().EndRowChanging();
                }
                if (this.listeners != null)
                {
                    foreach (DerivedView view in this.listeners)
                    {
                        view.SetModified(true);
                    }
                }
            }
            else
            {
                item.StorageRow[this.columnIndex] = value;
            }
            // Notification is skipped only for edit-mode writes, and only when the session
            // suppresses notifications in edit mode.
            if (notify
                && (!editing || (owner.GetSession().NotificationMode & ListChangedFlags.SuppressInEditMode) == (ListChangedFlags)0))
            {
                owner.NotifyChange(ListChangedType.ItemChanged, rowNo, ChangeOrigin.Direct, changedRowset, changedItem, changedField, (RowBinding)null);
            }
        }

        /// <summary>
        /// Raw write with no validation, timestamp or notification.
        /// </summary>
        internal override void SetRowValue(DataItem item, object value)
        {
            item.StorageRow[this.columnIndex] = value;
        }

        internal override String GetStringValue(DataItem item)
        {
            return base.GetBaseStringValue(item);
        }

        internal void AddListener(DerivedView view)
        {
            if (this.listeners == null)
            {
                this.listeners = new System.Collections.ArrayList();
            }
            // A view is listed at most once.
            if (this.listeners.IndexOf(view) == -1)
            {
                this.listeners.Add(view);
            }
            // Then drops views whose parent row is detached. The loop restarts after each removal
            // because the list cannot change while foreach is walking it.
            bool removed = true;
            while (removed)
            {
                removed = false;
                foreach (DerivedView listener in this.listeners)
                {
                    if (listener.ParentRow != null
                        && listener.ParentRow.Detached)
                    {
                        this.listeners.Remove(listener);
                        removed = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing happens when the view is not listed.
        /// </summary>
        internal void RemoveListener(DerivedView view)
        {
            if (this.listeners == null)
            {
                return;
            }
            int index = this.listeners.IndexOf(view);
            if (index != -1)
            {
                this.listeners.RemoveAt(index);
            }
        }

        internal int ColumnIndex()
        {
            return this.columnIndex;
        }

        /// <summary>
        /// Null when no listener has ever been added.
        /// </summary>
        internal System.Collections.ICollection Listeners()
        {
            return this.listeners;
        }

        internal bool IsPrimaryKey()
        {
            return this.field.PrimaryKey;
        }

        internal string GetColumnName()
        {
            return this.name;
        }

        internal Type GetColumnType()
        {
            return this.dataType;
        }

        /// <summary>
        /// A read-only field's column is not written back to the database.
        /// </summary>
        internal bool IsUpdateIgnored()
        {
            return this.field.EffectiveReadOnly;
        }
    }
}
