// The base class of the engine's data connectors (DbConnector and ObjectConnector in Connector.cs).
// The parts hold its subclasses but not the class itself in this engine's form (030 holds an older
// form built on the static metadata); written from the subclasses' calls: the fields they set,
// the members they override and the reader-to-table helpers they call.
using System;
using System.Data;
using System.Data.Common;

namespace C1.DataEngine
{
    /// <summary>
    /// Data connector base class: reads rows from an IDataReader into workspace tables.
    /// </summary>
    public abstract class Connector
    {
        internal Workspace workspace;
        internal IDataReader reader;
        internal DbConnection connection;
        internal DbCommand command;

        /// <summary>
        /// Builds the table from the connector's data, replacing rows a table of that name held.
        /// </summary>
        public virtual void GetData(string tableName, long count = 0)
        {
            GetTable(tableName, count);
        }

        /// <summary>
        /// Appends the connector's rows to an existing table; returns the rows added.
        /// </summary>
        public abstract long AppendData(string tableName, long count = 0);

        /// <summary>
        /// Adds to an existing table the columns of the connector's data it lacks; returns the rows read.
        /// </summary>
        public abstract long AddNewColumns(string tableName, long count = 0);

        internal abstract TableImpl GetTable(string tableName, long count = 0);

        internal abstract long AppendTable(TableImpl table, long count = 0);

        /// <summary>
        /// Creates the table (or reuses its columns, emptied) and fills it from the reader.
        /// </summary>
        internal static TableImpl GetTable(Workspace workspace, IDataReader reader, string tableName, long count = 0)
        {
            workspace.CheckInit();
            var table = new TableImpl(workspace.Meta, tableName);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var column = table.AddColumn(reader.GetName(i), GetColumnType(reader, i));
                column.Count = 0;
            }
            AppendTable(reader, table, count);
            workspace.TableChanged(tableName, true);
            return table;
        }

        /// <summary>
        /// Appends the reader's rows to the existing table of that name.
        /// </summary>
        internal static long AppendData(Workspace workspace, IDataReader reader, string tableName, long count = 0)
        {
            workspace.CheckInit();
            var table = workspace.Meta.FindTable(tableName);
            if (table == null)
                throw new ArgumentOutOfRangeException("tableName");
            long appended = AppendTable(reader, table, count);
            workspace.TableChanged(tableName, false);
            return appended;
        }

        /// <summary>
        /// Adds the reader's columns that the existing table lacks and fills them from row 0.
        /// </summary>
        internal static long AddNewColumns(Workspace workspace, IDataReader reader, string tableName, long count = 0)
        {
            workspace.CheckInit();
            var existing = workspace.Meta.FindTable(tableName);
            if (existing == null)
                throw new ArgumentOutOfRangeException("tableName");
            var table = new TableImpl(workspace.Meta, tableName);
            var fields = new int[reader.FieldCount];
            int n = 0;
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                if (existing.GetColumn(new QualifiedName(name, tableName).FullName) != null)
                    continue;
                var column = table.AddColumn(name, GetColumnType(reader, i));
                column.Count = 0;
                fields[n++] = i;
            }
            long rows = ReadRows(reader, table, fields, n, 0, count);
            workspace.TableChanged(tableName, false);
            return rows;
        }

        /// <summary>
        /// Appends the reader's rows after the table's last row; the reader's columns are matched
        /// by name and must hold the columns' types. Returns the rows added.
        /// </summary>
        internal static long AppendTable(IDataReader reader, TableImpl table, long count = 0)
        {
            var fields = new int[reader.FieldCount];
            int n = 0;
            foreach (var column in table.Columns)
            {
                string name = table.GetColumnName(column);
                int i = reader.GetOrdinal(name);
                if (column.DisplayType != GetColumnType(reader, i))
                    throw new InvalidCastException();
                fields[n++] = i;
            }
            return ReadRows(reader, table, fields, n, table.Count, count);
        }

        // The reader's type of field i, which the engine must support.
        private static Type GetColumnType(IDataReader reader, int i)
        {
            Type t = reader.GetFieldType(i);
            if (!Utils.IsSupportedType(t))
                throw new InvalidCastException();
            return t;
        }

        // Writes rows from start on; fields[k] is the reader field of the table's k-th column.
        // A count of zero or less reads until the reader is exhausted.
        private static long ReadRows(IDataReader reader, TableImpl table, int[] fields, int n, long start, long count)
        {
            var values = new object[n];
            long row = start;
            table.BeginWrite();
            try
            {
                for (; (count <= 0 || row - start < count) && reader.Read(); row++)
                {
                    for (int k = 0; k < n; k++)
                    {
                        if (reader.IsDBNull(fields[k]))
                        {
                            var column = table.GetColumn(k);
                            column.AllowNull = true;
                            values[k] = NullMarker(column);
                        }
                        else
                            values[k] = reader.GetValue(fields[k]);
                    }
                    table.AddRow(row, values);
                }
            }
            finally
            {
                table.EndWrite();
            }
            foreach (var column in table.Columns)
                column.Count = row;
            return row - start;
        }

        // The value standing for an empty cell in the column.
        private static object NullMarker(ColumnImpl column)
        {
            var nv = column.NullValue;
            var type = column.DisplayType;
            if (type == typeof(long)) return nv.longValue;
            if (type == typeof(int)) return nv.intValue;
            if (type == typeof(short)) return nv.shortValue;
            if (type == typeof(byte)) return nv.byteValue;
            if (type == typeof(char)) return nv.charValue;
            if (type == typeof(float)) return nv.floatValue;
            if (type == typeof(double)) return nv.doubleValue;
            if (type == typeof(decimal)) return nv.decimalValue;
            if (type == typeof(bool)) return nv.byteValue != 0;
            if (type == typeof(DateTime)) return new DateTime(nv.longValue);
            if (type == typeof(Guid)) return Guid.Empty.ToString();
            return null;
        }
    }
}
