/*
 * Builds a table-and-column identifier from a dotted full name, separate name and table strings, a
 * table object or a column object, and joins it back as "Table.Name". Every public constructor
 * first runs the private one, so both parts start as empty strings and stay non-null when any
 * input is null.
 */
namespace C1.DataEngine
{
    internal partial class ColumnId
    {
        private ColumnId()
        {
            Name = string.Empty;
            this.Table = string.Empty;
        }

        public ColumnId(string fullName)
            : this()
        {
            if (fullName == null)
            {
                return;
            }

            // Splits on the first dot only, so "Orders.Ship.City" gives table "Orders" and name
            // "Ship.City"; with no dot the whole string is the column name.
            string[] items = fullName.Split(new char[] { '.' }, 2);
            if (items.Length == 1)
            {
                Name = items[0];
            }
            else
            {
                this.Table = items[0];
                Name = items[1];
            }
        }

        public ColumnId(string name, string table)
            : this()
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // A dotted name is split only when no table is given; an explicit table keeps any dots
            // inside the name.
            if (string.IsNullOrEmpty(table) && name.IndexOf(".") != -1)
            {
                var items = name.Split(new char[] { '.' }, 2);
                table = items[0];
                name = items[1];
            }

            if (name != null)
            {
                Name = name;
            }

            if (table != null)
            {
                this.Table = table;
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
                this.Table = table.Name;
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
                this.Table = column.Table;
            }
        }

        public string FullName
        {
            get
            {
                // With an empty Table this still adds the dot, e.g. ".City".
                return string.Format("{0}.{1}", this.Table, Name);
            }
        }
    }
}
