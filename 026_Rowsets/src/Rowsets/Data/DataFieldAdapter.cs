/*
 * Provides the per-field accessors a rowset uses to read and write values. ColumnField works on
 * one column of the rowset's own storage row. RelationField follows a RowLink to a row of another
 * rowset and passes the work to a field of that target rowset. Reads sit inside the session's
 * BeginInChangingDataOrSchema/EndInChangingDataOrSchema pair, and both classes return "" for a
 * null or DBNull string when the caller asks for conversion and ShouldConvertNullToEmpty allows
 * it. Writes turn null or empty strings into DBNull when ShouldConvertEmptyToNull is set, and they
 * update the rowset timestamp.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// Field bound to a fixed column of the rowset's storage table; it also keeps the row
	/// collections that depend on its value so a write can suspend them.
	/// </summary>
	internal class ColumnField : RowsetField
	{
		/// <summary>
		/// Position of the column in the storage row, used by every read and write of this field.
		/// </summary>
		private int _columnNo;
		/// <summary>
		/// Created on the first AddDependent call and null until then; it holds each dependent at
		/// most once.
		/// </summary>
		private ArrayList _dependents;

		internal ColumnField(Field aField,
			int aColumnNo) : base(aField)
		{
			_columnNo = aColumnNo;
		}

		internal override bool HasValue(int recordNo, DataRowVersionEnum version)
		{
			// The record number indexes the rowset's item list, and the enum is mapped by
			// RowEnumConverter before asking the storage row whether that version exists.
			DataItem dataItem = (DataItem)rowset.GetItems()[recordNo];
			return dataItem.StorageRow.HasVersion(RowEnumConverter.ToDataRowVersion(version));
		}

		internal override object GetValue(DataItem dataItem, bool getVersion,
			DataRowVersionEnum version, bool serverReread,
			bool convertNull)
		{
			rowset.GetSession().BeginInChangingDataOrSchema();
			object value;
			try
			{
				// Original values are never reread from the server, so asking for the original
				// version turns off serverReread.
				if (getVersion && version == DataRowVersionEnum.Original)
					serverReread = false;

				// Rereading happens before the storage row is read, so the returned value reflects
				// the validated row.
				if (serverReread)
					ValidateRow(dataItem.RowNo);

				if (getVersion)
					value = dataItem.StorageRow[_columnNo,
						RowEnumConverter.ToDataRowVersion(version)];
				else
					value = dataItem.StorageRow[_columnNo];
			}
			finally
			{
				rowset.GetSession().EndInChangingDataOrSchema();
			}

			// Only string fields are converted. For example, DBNull in a string column read with
			// convertNull true gives "" when ShouldConvertNullToEmpty is set; in every other case
			// DBNull or null comes back unchanged.
			if (value == null || value == Convert.DBNull)
				if (fieldType == typeof(string))
					if (convertNull && ShouldConvertNullToEmpty)
						return ""; // to comfort VS forms data binding
			return value;
		}

		internal override object GetValueAt(int recordNo, bool getVersion,
			DataRowVersionEnum version, bool serverReread,
			bool convertNull)
		{
			return GetValue((DataItem)rowset.GetItems()[recordNo], getVersion,
				version, serverReread, convertNull);
		}

		internal override void SetValue(int recordNo, object value,
			RowsetBase relatedRowset, DataItem relatedDataItem,
			RowsetField relatedDataField, bool withEvents)
		{
			DataItem dataItem = (DataItem)rowset.GetItems()[recordNo];
			// If the value equals the current one (by object.Equals), the method returns here,
			// before the writable check, the timestamp update, the write and the ItemChanged
			// event.
			if (object.Equals(value, dataItem.StorageRow[_columnNo]))
				return;

			if (withEvents)
				CheckWritable(dataItem, value);

			rowset.UpdateTimestamp();
			string s = value as string;
			// The conversion happens after the equality check, so an empty string counts as a
			// change even when the stored value is already DBNull.
			if (value == null || (s != null && s.Length == 0))
				if (ShouldConvertEmptyToNull)
					value = Convert.DBNull;

			// A row that already has a Proposed version is in edit mode and is written directly.
			// Otherwise the write goes inside the session's changing-row bracket, and the
			// dependents are suspended afterwards.
			bool isItemInProposedVersion =
				(dataItem.StorageRow.HasVersion(DataRowVersion.Proposed));

			if (!isItemInProposedVersion)
			{
				rowset.GetSession().BeginInChangingDataOrSchema(dataItem.StorageRow);
				try
				{
					dataItem.StorageRow[_columnNo] = value;
				}
				finally
				{
					rowset.GetSession().EndInChangingRow();
				}

				if (_dependents != null)
				{
					foreach (IRowCollection dependent in _dependents)
						dependent.SetSuspended(true);
				}
			}
			else
				dataItem.StorageRow[_columnNo] = value;

			// For a row in edit mode, ItemChanged is raised only when the session's
			// NotificationMode does not include SuppressInEditMode; outside edit mode it is always
			// raised when withEvents is true.
			if (withEvents)
				if (!isItemInProposedVersion ||
					(rowset.GetSession().NotificationMode & ListChangedFlags.SuppressInEditMode) == 0)
					rowset.RaiseListChanged(ListChangedType.ItemChanged, recordNo,
						SortOrder.Option2, relatedRowset, relatedDataItem,
						relatedDataField, null);
		}

		/// <summary>
		/// Raw write with no writable check, empty-to-null conversion, timestamp update or event.
		/// </summary>
		internal override void SetItemValue(DataItem dataItem, object value)
		{
			dataItem.StorageRow[_columnNo] = value;
		}

		internal override string FormatValue(DataItem value)
		{
			return base.GetFieldError(value);
		}

		/// <summary>
		/// Adds the dependent once, then removes dependents whose ParentRow is detached. The scan
		/// restarts after each removal because an ArrayList cannot be changed while a foreach runs
		/// over it.
		/// </summary>
		internal void AddDependent(IRowCollection dependent)
		{
			if (_dependents == null)
				_dependents = new ArrayList();
			if (_dependents.IndexOf(dependent) == -1)
				_dependents.Add(dependent);

			// Remove dependents of detached rows:
			bool anyRemove = true;
			while (anyRemove)
			{
				anyRemove = false;
				foreach (IRowCollection f in _dependents)
				{
					if ((f.ParentRow != null) &&
						(f.ParentRow.Detached))
					{
						_dependents.Remove(f);
						anyRemove = true;
						break;
					}
				}
			}
		}

		internal void RemoveDependent(IRowCollection dependent)
		{
			if (_dependents == null)
				return;
			int index = _dependents.IndexOf(dependent);
			if (index != -1)
				_dependents.RemoveAt(index);
		}

		internal int ColumnIndex
		{
			get { return _columnNo; }
		}

		internal ICollection Dependents
		{
			get { return _dependents; }
		}
	}

	/// <summary>
	/// Field that shows a value from another rowset. The RowLink maps a record of this rowset to a
	/// record of the link's target table, and the inner field, taken at the given column of that
	/// table, does the actual read or write.
	/// </summary>
	internal class RelationField : RowsetField
	{
		private RowLink m_link;
		private RowsetField m_innerField;

		internal RelationField(Field aField, RowLink link, int aColumnNo) : base(aField)
		{
			m_link = link;
			// The inner field is resolved once, when the object is built, from the target table's
			// field list.
			m_innerField = m_link.TargetTable.GetFieldList().GetFieldEditorAt(aColumnNo);
		}

		internal int MapRow(int recordNo)
		{
			return m_link.FindRowIndex(recordNo);
		}

		internal override bool HasValue(int recordNo, DataRowVersionEnum version)
		{
			// With no linked target row, the field has no value in any version.
			int slaveRecordNo = m_link.FindRowIndex(recordNo);
			if (slaveRecordNo == -1)
				return false;

			return m_innerField.HasValue(slaveRecordNo, version);
		}

		internal override object GetValue(DataItem dataItem, bool getVersion, DataRowVersionEnum version, bool serverReread, bool convertNull)
		{
			return GetValueAt(dataItem.RowNo, getVersion, version, serverReread, convertNull);
		}

		internal override object GetValueAt(int recordNo, bool getVersion, DataRowVersionEnum version, bool serverReread, bool convertNull)
		{
			// Starting from DBNull means a record with no linked target row reads as DBNull, or as
			// "" for string fields under the conversion rule below.
			object value = Convert.DBNull;

			rowset.GetSession().BeginInChangingDataOrSchema();

			try
			{
				if (serverReread == true)
					ValidateRow(recordNo);

				int slaveRecordNo = m_link.FindRowIndex(recordNo);

				if (slaveRecordNo != -1)
					value = m_innerField.GetValueAt(slaveRecordNo, getVersion, version, serverReread, convertNull);
			}
			finally
			{
				rowset.GetSession().EndInChangingDataOrSchema();
			}

			if (value == null || value == Convert.DBNull)
			{
				if (fieldType == typeof(string))
				{
					if (convertNull == true && ShouldConvertNullToEmpty)
						return ""; // to comfort VS forms data binding
				}
			}

			return value;
		}

		internal override void SetValue(int recordNo, object value, RowsetBase relatedRowset, DataItem relatedDataItem, RowsetField relatedDataField, bool withEvents)
		{
			DataItem recordDataItem = (DataItem)rowset.GetItems()[recordNo];

			if (withEvents)
			{
				CheckWritable(recordDataItem, value);
				// When events are on, a write needs both the field to be writable and the link not
				// to be read-only.
				if (m_link.IsReadOnly == true)
					throw new DisabledOperationException(Table, PublicField, OperationEnum.Modify);
			}
			rowset.UpdateTimestamp();

			int slaveRecordNo = m_link.FindRowIndex(recordNo);

			// Writing through the link needs an existing target row; without one an
			// InvalidDataOperationException is thrown.
			if (slaveRecordNo == -1)
				throw new InvalidDataOperationException(ResourceStrings.NoTargetRowMessage,
					Rowset.GetClientTable(), PublicField, (C1DataRow)null);

			string s = value as string;
			if (value == null || (s != null && s.Length == 0))
				if (ShouldConvertEmptyToNull)
					value = Convert.DBNull;

			// The inner field applies its own equality check, timestamp update and events on the
			// target rowset.
			m_innerField.SetValue(slaveRecordNo, value, relatedRowset, relatedDataItem, relatedDataField, withEvents);
		}

		internal override void SetItemValue(DataItem dataItem, object value)
		{
			// If the record has no linked target item, the value is dropped without an error.
			DataItem slaveItem = m_link.GetItemForRow(dataItem);
			if (slaveItem != null)
				m_innerField.SetItemValue(slaveItem, value);
		}

		internal override string FormatValue(DataItem value)
		{
			// Returns the inner field's error for the row if there is one, "" when the row has no
			// linked target, and otherwise the inner field's formatting of the target item.
			rowset.GetSession().BeginInChangingDataOrSchema();
			try
			{
				string s = m_innerField.GetFieldError(value);
				if (!DbValueHelper.IsNullOrEmptyValue(s))
					return s;

				DataItem slaveDataItem = m_link.GetItemForRow(value);
				if (slaveDataItem == null)
					return "";

				return m_innerField.FormatValue(slaveDataItem);
			}
			finally
			{
				rowset.GetSession().EndInChangingDataOrSchema();
			}
		}

		internal override void OnRowDeleting(int recordNo)
		{
			base.OnRowDeleting(recordNo);
			// The link is told about the removal so the links on its target table can refresh.
			m_link.OnRowRemoved(recordNo);
		}

		internal RowLink RowLink
		{
			get { return m_link; }
		}

		internal RowsetBase TargetTable
		{
			get { return m_link.TargetTable; }
		}

		internal RowsetField InnerField
		{
			get { return m_innerField; }
		}

		/// <summary>
		/// Owner and Self come from the inner field, so a chain of relation fields resolves to the
		/// innermost field.
		/// </summary>
		internal override RowsetBase Owner
		{
			get { return m_innerField.Owner; }
		}

		internal override RowsetField Self
		{
			get { return m_innerField.Self; }
		}
	}
}
