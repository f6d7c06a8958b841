/*
 * Loads rows from an IDataReader into column-based tables, either as a new table or appended to an
 * existing one. Subclasses supply the reader through the abstract GetData, AppendData, GetTable
 * and AppendTable members. The static helpers then do the work: check the field types, find or
 * create columns, write each row at table.Count onward and notify Workspace. GetTable reuses or
 * creates columns and clears their old data. AppendData instead needs an existing table whose
 * columns match the reader by name and exact type. Null cells get substitutes from a NullValue,
 * which can be set per column.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace C1.DataEngine
{
    /// <summary>
    /// Data connector base class.
    /// </summary>
    public abstract class Connector
    {
        public abstract void GetData(string tableName, long count = 0, NullValue nullValue = null);

        public abstract long AppendData(string tableName, long count = 0, NullValue nullValue = null);

        internal abstract Table GetTable(string tableName, long count = 0, NullValue nullValue = null);

        internal abstract long AppendTable(Table table, long count = 0, NullValue nullValue = null);

        /// <summary>
        /// Order matters: the field types are checked before any column is created, and the new
        /// table is built before rows are appended into it. The count also sizes newly created
        /// columns, so a count of 0 allocates them at zero bytes.
        /// </summary>
        internal static Table GetTable(IDataReader reader, string tableName, long count = 0, NullValue nullValue = null)
        {
            var types = GetColumnTypes(reader);
            var columns = CreateColumns(reader, tableName, count, types);
            var table = CreateTable(tableName, columns);

            AppendTable(reader, table, count, nullValue);

            // The true flag marks a fresh load, while AppendData passes false for an append.
            Workspace.TableChanged(tableName, true);

            return table;
        }

        /// <summary>
        /// Create table if not exist and append data read from IDataReader to table columns. IDataReader ColumnNames should match with table's column metadata.
        /// </summary>
        /// <param name="reader">Data</param>
        /// <param name="tableName">Table name</param>
        /// <param name="count">Read lines count, 0 = all</param>
        /// <returns>Read lines count</returns>
        public static long AppendData(IDataReader reader, string tableName, long count = 0, NullValue nullValue = null)
        {
            // An unknown table name throws ArgumentOutOfRangeException before the reader is
            // touched.
            var table = Metadata.FindTable(tableName);
            if (table == null)
                throw new ArgumentOutOfRangeException("tableName");

            long appendedCount = AppendTable(reader, table, count, nullValue);

            Workspace.TableChanged(tableName, false);

            return appendedCount;
        }

        /// <summary>
        /// Append data read from IDataReader to table columns. IDataReader ColumnNames should match with table's column metadata.
        /// </summary>
        /// <param name="reader">Data</param>
        /// <param name="table">Table</param>
        /// <param name="count">Read lines count, 0 = all</param>
        /// <returns>Read lines count</returns>
        internal static long AppendTable(IDataReader reader, Table table, long count = 0, NullValue nullValue = null)
        {
            Log.WriteLine("");
            Log.WriteLine("Append data to " + table.Name);
            Log.WriteLine("");

            var types = GetColumnTypes(reader);
            var columns = GetColumns(reader, table, types);
            var nullValues = GetColumnNullValues(reader, nullValue);

            // Rows are written starting at the table's current Count, so appended rows follow the
            // existing ones.
            var oldCount = table.Count;
            var c = oldCount;
            // A count of 0 or less means read to the end; otherwise it becomes an absolute stop
            // index. Example: 100 existing rows with count 50 stop at 150, writing rows 100 to
            // 149.
            bool toEnd = count <= 0;
            count += c;

            BeginWrite(columns);

            try
            {
                // The loop stops when the reader runs out or the stop index is reached, whichever
                // comes first.
                for (; (toEnd || c < count) && reader.Read(); c++)
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Each cell is checked for DBNull and, if null, gets that column's
                        // substitute value instead.
                        if (reader.IsDBNull(i))
                        {
                            WriteNullValue(columns, types, nullValues, i, c);
                            continue;
                        }
                        WriteValue(columns, types, reader, i, c);
                    }
                }
                // Returns the number of rows actually read, which can be fewer than requested if
                // the reader ends early.
                return c - oldCount;
            }
            finally
            {
                // EndWrite runs even if reading or conversion throws, so the columns are always
                // closed again.
                EndWrite(columns);
            }
        }

        /// <summary>
        /// Any field type not supported by Utils throws InvalidCastException before a column is
        /// created or written.
        /// </summary>
        private static Type[] GetColumnTypes(IDataReader reader)
        {
            Type[] types = new Type[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                Type t = reader.GetFieldType(i);
                if (!Utils.IsSupportedType(t))
                    throw new InvalidCastException();

                types[i] = t;
            }
            return types;
        }

        /// <summary>
        /// Without a NullValue, a default one is used. A column named in ColumnNullValues gets its
        /// own fresh NullValue, with only the field for its type converted from the stored object.
        /// Example: {"Age": "-1"} on an int field gives NullInt -1. Every other column shares the
        /// given NullValue.
        /// </summary>
        private static NullValue[] GetColumnNullValues(IDataReader reader, NullValue nullValue)
        {
            if (nullValue == null)
                nullValue = new NullValue();

            NullValue[] nullValues = new NullValue[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string columnName = reader.GetName(i);
                if (nullValue.ColumnNullValues != null && nullValue.ColumnNullValues.ContainsKey(columnName))
                {
                    nullValues[i] = new NullValue();
                    Type fieldType = reader.GetFieldType(i);
                    object thisNullValue = nullValue.ColumnNullValues[columnName];

                    if (fieldType == typeof(long))
                        nullValues[i].NullLong = Convert.ToInt64(thisNullValue);
                    else if (fieldType == typeof(int))
                        nullValues[i].NullInt = Convert.ToInt32(thisNullValue);
                    else if (fieldType == typeof(short))
                        nullValues[i].NullShort = Convert.ToInt16(thisNullValue);
                    else if (fieldType == typeof(byte))
                        nullValues[i].NullByte = Convert.ToByte(thisNullValue);
                    else if (fieldType == typeof(char))
                        nullValues[i].NullChar = Convert.ToChar(thisNullValue);
                    else if (fieldType == typeof(float))
                        nullValues[i].NullFloat = Convert.ToSingle(thisNullValue);
                    else if (fieldType == typeof(double))
                        nullValues[i].NullDouble = Convert.ToDouble(thisNullValue);
                    else if (fieldType == typeof(decimal))
                        nullValues[i].NullDecimal = Convert.ToDecimal(thisNullValue);
                    else if (fieldType == typeof(bool))
                        nullValues[i].NullBool = Convert.ToBoolean(thisNullValue);
                    else if (fieldType == typeof(string))
                        nullValues[i].NullString = Convert.ToString(thisNullValue);
                    else if (fieldType == typeof(DateTime))
                        nullValues[i].NullDateTime = Convert.ToDateTime(thisNullValue);
                    else if (fieldType == typeof(Guid))
                        nullValues[i].NullGuid = Guid.Parse(Convert.ToString(thisNullValue));
                }
                else
                    nullValues[i] = nullValue;
            }
            return nullValues;
        }

        /// <summary>
        /// Column full names come from ColumnId(name, table). A column Metadata already knows is
        /// reused; otherwise a new one is created with count × type size bytes.
        /// </summary>
        private static Column[] CreateColumns(IDataReader reader, string table, long count, Type[] types)
        {
            Column[] columns = new Column[reader.FieldCount];

            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                var columnName = new ColumnId(name, table);

                var column = Metadata.FindByFullname(columnName.FullName);
                if (column == null)
                {
                    var type = types[i];
                    long size = count * Utils.GetTypeSize(type);
                    column = Column.Get(columnName.FullName, type, size);
                }

                // Count is reset on reused columns and their Source, so a reload overwrites old
                // rows instead of adding to them.
                column.Count = 0; //  clear old data

                if (column.Source != null)
                    column.Source.Count = 0;//  clear old data

                columns[i] = column;
            }
            return columns;
        }

        /// <summary>
        /// Each reader field must match a table column by name, or ArgumentOutOfRangeException is
        /// thrown. Its DisplayType must equal the reader type exactly, or InvalidCastException is
        /// thrown; for example, an int field for a long column throws.
        /// </summary>
        private static Column[] GetColumns(IDataReader reader, Table table, Type[] types)
        {
            Column[] columns = new Column[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                var column = table.GetColumn(name);
                if (column == null)
                    throw new ArgumentOutOfRangeException();
                if (column.DisplayType != types[i])
                    throw new InvalidCastException();

                columns[i] = column;
            }
            return columns;
        }

        private static void BeginWrite(Column[] columns)
        {
            foreach (var column in columns)
                column.BeginWrite();
        }

        private static void EndWrite(Column[] columns)
        {
            foreach (var column in columns)
                column.EndWrite();
        }

        private static Table CreateTable(string name, Column[] columns)
        {
            var table = new Table(name);
            foreach (var column in columns)
                table.AddColumn(column);

            return table;
        }

        #region --- private members ---

        /// <summary>
        /// Picks the substitute from the column's NullValue by reader field type and writes it at
        /// row i.
        /// </summary>
        private static void WriteNullValue(Column[] columns, Type[] types, NullValue[] nullValues, int columnIndex, long i)
        {
            if (types[columnIndex] == typeof(long))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullLong);
            }
            else if (types[columnIndex] == typeof(int))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullInt);
            }
            else if (types[columnIndex] == typeof(short))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullShort);
            }
            else if (types[columnIndex] == typeof(byte))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullByte);

            }
            else if (types[columnIndex] == typeof(char))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullChar);
            }
            else if (types[columnIndex] == typeof(float))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullFloat);
            }
            else if (types[columnIndex] == typeof(double))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullDouble);
            }
            else if (types[columnIndex] == typeof(decimal))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullDecimal);
            }
            else if (types[columnIndex] == typeof(bool))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullBool);
            }
            else if (types[columnIndex] == typeof(string))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullString);
            }
            else if (types[columnIndex] == typeof(Guid))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullGuid);
            }
            else if (types[columnIndex] == typeof(DateTime))
            {
                columns[columnIndex].Write(i, nullValues[columnIndex].NullDateTime);
            }
        }

        /// <summary>
        /// Reads the cell with the IDataReader getter matching the field type found earlier and
        /// writes it at row i.
        /// </summary>
        private static void WriteValue(Column[] columns, Type[] types, IDataReader reader, int columnIndex, long i)
        {
            if (types[columnIndex] == typeof(long))
            {
                columns[columnIndex].Write(i, reader.GetInt64(columnIndex));
            }
            else if (types[columnIndex] == typeof(int))
            {
                columns[columnIndex].Write(i, reader.GetInt32(columnIndex));
            }
            else if (types[columnIndex] == typeof(short))
            {
                columns[columnIndex].Write(i, reader.GetInt16(columnIndex));
            }
            else if (types[columnIndex] == typeof(byte))
            {
                columns[columnIndex].Write(i, reader.GetByte(columnIndex));

            }
            else if (types[columnIndex] == typeof(char))
            {
                columns[columnIndex].Write(i, reader.GetChar(columnIndex));
            }
            else if (types[columnIndex] == typeof(float))
            {
                columns[columnIndex].Write(i, reader.GetFloat(columnIndex));
            }
            else if (types[columnIndex] == typeof(double))
            {
                columns[columnIndex].Write(i, reader.GetDouble(columnIndex));
            }
            else if (types[columnIndex] == typeof(decimal))
            {
                columns[columnIndex].Write(i, reader.GetDecimal(columnIndex));
            }
            else if (types[columnIndex] == typeof(bool))
            {
                columns[columnIndex].Write(i, reader.GetBoolean(columnIndex));
            }
            else if (types[columnIndex] == typeof(string))
            {
                columns[columnIndex].Write(i, reader.GetString(columnIndex));
            }
            else if (types[columnIndex] == typeof(Guid))
            {
                columns[columnIndex].Write(i, reader.GetGuid(columnIndex));
            }
            else if (types[columnIndex] == typeof(DateTime))
            {
                columns[columnIndex].Write(i, reader.GetDateTime(columnIndex));
            }
        }
        #endregion
    }
}
