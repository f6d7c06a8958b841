/*
 * Describes one column of a table source: the owning source, the column's ordinal in the table and
 * its schema field. Alias starts empty and SortOrder starts at -1 until a caller sets them. Value
 * and IsIncluded ask the owning source's query builder, so their answers depend on that builder's
 * state.
 */
using C1.Data.SchemaObjects;

namespace C1.Data
{
	internal class JoinField
	{
		protected TableSource source;
		protected int index;
		protected TableField field;
		protected string alias = "";
		/// <summary>
		/// -1 is the value before any sort order is assigned.
		/// </summary>
		protected int sortOrder = -1;

		internal JoinField(TableSource source, int index, TableField field)
		{
			this.source = source;
			this.index = index;
			this.field = field;
		}

		internal TableField Field
		{
			get
			{
				return this.field;
			}
		}

		internal string Alias
		{
			get
			{
				return this.alias;
			}
			set
			{
				this.alias = value;
			}
		}

		internal int SortOrder
		{
			get
			{
				return this.sortOrder;
			}
			set
			{
				this.sortOrder = value;
			}
		}

		/// <summary>
		/// Returns an empty string for a null field or for a field that is not a DbTableField.
		/// </summary>
		internal string DbName
		{
			get
			{
				if (this.field == null)
					return "";
				DbTableField dbTableField = this.field as DbTableField;
				if (dbTableField != null)
					return dbTableField.DbFieldName;
				return "";
			}
		}

		/// <summary>
		/// Read on every access from the owning source's query builder; nothing is cached here.
		/// </summary>
		internal object Value
		{
			get
			{
				return this.source.Session.GetFieldValue(this);
			}
		}

		internal bool IsIncluded
		{
			get
			{
				return this.source.Session.IsColumnSelected(this);
			}
		}

		internal TableSource Owner
		{
			get
			{
				return this.source;
			}
		}
	}
}
