/*
 * Decides, for each database field of a table row being written, whether it goes into an insert,
 * an update's SET list, the WHERE criteria that locate the row, or a refresh afterwards. Each
 * FieldWriter pairs one DbTableField with its column index and the TableRowProcessor that owns it,
 * whose connection settings and MatchesField check feed these decisions. FieldWriterCollection
 * keeps the writers in insertion order and finds one by field name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using outer = System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	#region FieldWriter

	internal class FieldWriter
	{
		protected TableRowProcessor owner;
		protected DbTableField field;
		protected int columnIndex;
		protected bool skipIfShared;

		internal FieldWriter(TableRowProcessor context, DbTableField scope, int columnIndex, bool skipIdentityColumn)
		{
			this.owner = context;
			this.field = scope;
			this.columnIndex = columnIndex;
			this.skipIfShared = skipIdentityColumn;
		}

		/// <summary>
		/// Fields with no database name, with UpdateLocate off, or of type Byte[] never locate a
		/// row; otherwise the table's UpdateLocateMode decides, and any mode not listed behaves
		/// like AllFields.
		/// </summary>
		private bool IsLocateField(TableRow item)
		{
			if (this.field.DbFieldName.Length == 0) return false;
			
			if (this.field.UpdateLocate==false) return false;

			if (this.field.Type == typeof(Byte[])) return false;

			switch(this.field.Table.UpdateLocateMode)
			{
				case TableUpdateLocateModeEnum.PrimaryKey:
					return this.field.PrimaryKey;
				case TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields:
					// A row with no Current version is located by primary key alone, and a row
					// with Current but no Original version uses every field. Otherwise a field
					// counts when it is a key or its Current and Original values differ by Equals.
					if (item.HasVersion(DataRowVersion.Current) == false) return field.PrimaryKey;
					if (item.HasVersion(DataRowVersion.Original) == false) return true;
					return this.field.PrimaryKey ||
						(
						(item[this.columnIndex, DataRowVersion.Current].Equals(item[this.columnIndex, DataRowVersion.Original])) == false);
				case TableUpdateLocateModeEnum.AllFields:
					return true;
				default :
					return true;
			}
		}

		private bool IsValidInsertField(TableRow item)
		{
			if (this.field.DbFieldName.Length == 0) return false;
			if (this.field.DataSourceReadOnly) return false;

			AutoIncrementEnum autoType = field.AutoIncrement;
			// Unless identity values are retrieved by a command before the insert, Server and
			// ClientAndServer auto-increment columns are left out of the column list.
			bool prefetchIdentityColumn = (owner.GetConnection().SqlInfo.IdentityColumnRetrieveMode != IdentityColumnRetrieveModeEnum.BeforeInsertCommand);
			if (prefetchIdentityColumn)
			{
				if (autoType == AutoIncrementEnum.Server || autoType == AutoIncrementEnum.ClientAndServer) return false;
			}

			switch(this.field.UpdateSet)
			{
				case FieldUpdateSetModeEnum.Always:
					return true;
				case FieldUpdateSetModeEnum.Never:
					return false;
				// With no Original version IfChanged includes the field; otherwise only a value
				// that differs from its original by Equals is written.
				case FieldUpdateSetModeEnum.IfChanged:
					if (item.HasVersion(DataRowVersion.Original) == false) return true;
					return (item[this.columnIndex, DataRowVersion.Current].Equals(item[this.columnIndex, DataRowVersion.Original]))==false;
				default :
					return true;
			}

		}

		internal bool IsInsertable(TableRow item)
		{
			return (IsValidInsertField(item) && this.field.DataSourceReadOnly == false && this.field.UpdateIgnore==false && this.field.InsertIgnore==false);
		}

		internal bool ShouldRefreshAfterUpdate(TableRow item)
		{
			return (field.DbFieldName.Length != 0 && field.UpdateRefresh);
		}

		internal bool IsUpdateLocateField(TableRow item)
		{
			return (field.DbFieldName.Length != 0 && IsLocateField(item) && this.field.UpdateIgnore == false);
		}

		internal bool IsUpdatable(TableRow item)
		{
			if (this.field.DbFieldName.Length == 0) return false;
			if (this.field.DataSourceReadOnly) return false;

			// When built with skipIdentityColumn, a field that the owner's MatchesField accepts
			// for this row is never set, and NeedsRefreshAfterInsert skips it the same way.
			if (this.skipIfShared && this.owner.MatchesField(item, this))
			{
				return false;
			}

			return (IsValidInsertField(item) && field.UpdateIgnore == false);
		}

		internal bool NeedsRefreshAfterInsert(TableRow item)
		{
			if (field.DbFieldName.Length == 0 || field.UpdateRefresh == false) return false;

			if (this.skipIfShared && this.owner.MatchesField(item, this))
			{
				return false;
			}

			return true;
		}

		internal bool IsUpdateCriteriaField(TableRow item)
		{
			return (this.field.DbFieldName.Length!=0 &&  this.IsLocateField(item) && this.field.UpdateIgnore == false);
		}

		internal DbTableField GetDbField()
		{
			return field;
		}

		internal int GetColumnIndex()
		{
			return columnIndex;
		}
	}

	#endregion

	#region FieldWriterCollection

	[System.Reflection.DefaultMember("Item")]
	internal class FieldWriterCollection : CollectionBase
	{
		internal FieldWriter GetAt(int index)
		{
			return (FieldWriter)List[index];
		}

		internal void AddField(FieldWriter item)
		{
			List.Add(item);
		}

		/// <summary>
		/// Matches on the field's Name rather than DbFieldName and returns the first hit, or -1.
		/// </summary>
		public int IndexOfField(string name)
		{
			for (int ii = 0; ii < this.Count; ii++)
			{
				if (this.GetAt(ii).GetDbField().Name == name) return ii;
			}
			return -1;
		}
	}
	#endregion
}
