/*
 * Holds a column reference as a table part and a name part, filled from a dotted string, separate
 * strings, a table object or a column object, and rejoined as "Table.Name".
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace C1.DataEngine
{
    internal class ColumnId
    {
        /// <summary>
        /// Every public constructor runs this first, so Name and Table start empty and stay
        /// non-null when an input is null or empty.
        /// </summary>
        private ColumnId()
        {
            Name = string.Empty;
            Table = string.Empty;

        }
        public ColumnId(string fullName) : this()
        {
            if (fullName == null)
            {
                return;
            }
            // Splits at the first dot only: "Orders.Ship.Date" gives Table "Orders" and Name
            // "Ship.Date"; with no dot the whole text is the name.
            string[] tn = fullName.Split(new char[] {'.'}, 2);
            if (tn.Length == 1)
            {
                this.Name = tn[0];
            }
            else
            {
                Table = tn[0];
                Name = tn[1];
            }
        }
        public ColumnId(string name, string table) : this()
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // An explicit table wins: the name is split only when no table is given, so ("a.b",
            // "T") keeps Name "a.b".
            if (string.IsNullOrEmpty(table) && name.IndexOf(".") != -1)
            {
                string[] tn = name.Split(new char[] { '.' }, 2);
                table = tn[0];
                name = tn[1];
            }

            if (name != null)
            {
                Name = name;
            }
            if (table != null)
            {
                Table = table;
            }
        }

        public ColumnId(string name, TableImpl table)
            : this()
        {
            if (name != null)
            {
                Name = name;
            }
            if (table != null && table.Name != null)
            {
                Table = table.Name;
            }
        }
        public ColumnId(ColumnImpl column)
            : this()
        {
            if (column == null)
            {
                return;
            }
            if (column.Name != null)
            {
                Name = column.Name;
            }
            if (column.Table != null && column.Table != null)
            {
                Table = column.Table;
            }
        }
        public string FullName 
        { 
            get 
            { 
                // An empty table gives a leading dot, as in ".Price".
                return string.Format("{0}.{1}", Table, Name); 
            } 
        }
    }
}
