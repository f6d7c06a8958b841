/*
 * Splits or joins a table name and a column name; the private constructor starts both as empty
 * strings, so Name and Table are never null, and FullName rebuilds the dotted form.
 */
using System;

namespace C1.DataEngine
{
	internal partial class ColumnId
	{
		#region fieilds
		private ColumnId()
		{
			Name = string.Empty;
			Table = string.Empty;
		}
		public ColumnId(string fullName)
			: this()
		{
			if (fullName == null)
				return;

			// The limit of two parts makes only the first dot a separator: "t.a.b" gives Table "t"
			// and Name "a.b".
			string[] ss = fullName.Split(new char[] { '.' }, 2);
			if (ss.Length == 1)
				Name = ss[0];
			else
			{
				Table = ss[0];
				Name = ss[1];
			}
		}
		public ColumnId(string name, string table)
			: this()
		{
			if (string.IsNullOrEmpty(name))
				return;

			// A dotted name is split only when no table is given; with a table, the name stays
			// whole.
			if (string.IsNullOrEmpty(table) && name.IndexOf(".") != -1)
			{
				string[] ss = name.Split(new char[] { '.' }, 2);
				table = ss[0];
				name = ss[1];
			}

			if (name != null)
				Name = name;
			if (table != null)
				Table = table;
		}

		public ColumnId(string name, TableImpl table)
			: this()
		{
			if (name != null)
				Name = name;
			if (table != null && table.Name != null)
				Table = table.Name;
		}

		public ColumnId(ColumnImpl column)
			: this()
		{
			if (column == null)
				return;

			if (column.Name != null)
				Name = column.Name;
			if (column.Table != null && column.Table != null)
				Table = column.Table;
		}
		#endregion

		#region properties
		public string FullName
		{
			get
			{
				// If either part is empty, the other is returned alone, so an empty ColumnId
				// yields an empty string.
				if (string.IsNullOrEmpty(Table))
					return Name;
				else if (string.IsNullOrEmpty(Name))
					return Table;
				else
					return string.Format("{0}.{1}", Table, Name);
			}
		}
		#endregion
	}
}
