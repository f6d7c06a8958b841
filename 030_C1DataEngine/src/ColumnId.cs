/*
 * Holds a column name and an optional table name, both starting as empty strings and never set to
 * null. The constructors build them from a dotted full name, from separate name and table strings,
 * or from table or column objects. FullName joins them back with a dot.
 */
using System;
using System.Security.Permissions;

namespace C1.DataEngine
{
  internal class ColumnId
  {
    private ColumnId()
    {
      Name = string.Empty;
      Table = string.Empty;
    }

    public ColumnId(string fullName) : this()
    {
      if (fullName == null) return;

      // A split limit of 2 breaks only at the first dot, so "a.b.c" gives Table "a" and Name
      // "b.c".
      string[] parts = fullName.Split(new char[] { '.' }, 2);
      if (parts.Length == 1)
      {
        Name = parts[0];
        return;
      }

      Table = parts[0];
      Name = parts[1];
    }

    public ColumnId(string name, string table) : this()
    {
      if (string.IsNullOrEmpty(name)) return;

      // A dotted name is split only when no table is given; with a table, "t.c" stays the whole
      // name.
      if (string.IsNullOrEmpty(table) && name.IndexOf(".") != -1)
      {
        string[] parts = name.Split(new char[] { '.' }, 2);
        table = parts[0];
        name = parts[1];
      }

      if (name != null)
        Name = name;

      if (table != null)
        Table = table;
    }

    public ColumnId(string name, Table table) : this()
    {
      if (name != null)
        Name = name;

      if (table != null && table.Name != null)
        Table = table.Name;
    }

    public ColumnId(Column column) : this()
    {
      if (column == null) return;

      if (column.Name != null)
        Name = column.Name;

      if (column.Table != null && column.Table != null)
        Table = column.Table;
    }

    public string Name { get; private set; }

    public string Table { get; private set; }

    public string FullName
    {
      get
      {
        // With an empty Table the result still starts with a dot, e.g. ".Price".
        return string.Format("{0}.{1}", this.Table, this.Name);
      }
    }
  }
}
