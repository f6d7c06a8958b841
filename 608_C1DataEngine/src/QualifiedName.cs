/*
 * Splits a qualified "table.column" name into its table and column parts and joins them back into
 * a full name. Both parts start as empty strings and a null input leaves them empty.
 */
using System;
using C1.DataEngine;

/// <summary>
/// Table and column fullname.
/// </summary>
class QualifiedName
{
  private QualifiedName()
  {
    ColumnName = String.Empty;
    TableName = String.Empty;
  }

  public QualifiedName(string name) : this()
  {
    if (name == null)
      return;

    // Splits at the first dot only, so "t.a.b" gives table "t" and column "a.b". A name with no
    // dot is taken as the column alone.
    var identifier = name.Split(new char[] { '.' }, 2);
    if (identifier.Length == 1)
      ColumnName = identifier[0];
    else
    {
      TableName = identifier[0];
      ColumnName = identifier[1];
    }
  }

  public QualifiedName(string columnName, string tableName) : this()
  {
    if (String.IsNullOrEmpty(columnName))
      return;

    // A dotted column is split only when no table is given, so "t.c" with a null table gives table
    // "t" and column "c".
    if ((String.IsNullOrEmpty(tableName)) && (columnName.IndexOf(".") != -1))
    {
      var a = columnName.Split(new char[] { '.' }, 2);
      tableName = a[0];
      columnName = a[1];
    }

    if (columnName != null)
      ColumnName = columnName;
    if (tableName != null)
      TableName = tableName;
  }

  public QualifiedName(string columnName, TableImpl table) : this()
  {
    if (columnName != null)
      ColumnName = columnName;

    if ((table != null) && (table.Name != null))
      TableName = table.Name;
  }

  public QualifiedName(ColumnImpl column) : this()
  {
    if (column == null)
      return;

    if (column.Name != null)
      ColumnName = column.Name;

    if ((column.Table != null) && (column.Table != null))
      TableName = column.Table;
  }

  public string ColumnName { get; private set; }
  public string TableName { get; private set; }
  public string FullName
  {
    get
    {
      // The dot is left out when either part is empty, so an empty table with column "c" gives
      // just "c".
      return String.IsNullOrEmpty(TableName) ? ColumnName : String.IsNullOrEmpty(ColumnName) ? TableName : String.Format("{0}.{1}", TableName, ColumnName);
    }
  }
}
