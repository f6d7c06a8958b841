/*
 * Static helpers for ADO.NET tables: reading and writing a row's values, ordering value arrays
 * with null and DBNull before real values, testing row state, walking constraints and relations,
 * and finding a provider factory or a table adapter by reflection. The comparison methods form a
 * chain: the array overloads check lengths, the count overloads walk positions and stop at the
 * first difference, and the per-value overloads settle missing values before deferring to
 * IComparable or an element-wise array compare. The culture overloads repeat that chain with a
 * string case added. The class holds only constants, so calls share no state and can come in any
 * order.
 */
using C1.C1DataExtender;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

internal static class DataUtils
{
    /// <summary>
    /// These match the column names of the table that DbProviderFactories.GetFactoryClasses
    /// returns, so the factoryRow handed out by GetProviderFactory can be read with them.
    /// </summary>
    public const string NameProperty = "Name";
    public const string DescriptionProperty = "Description";
    public const string InvariantNameProperty = "InvariantName";
    public const string AssemblyQualifiedNameProperty = "AssemblyQualifiedName";

    /// <summary>
    /// Reads one value per column, in the collection's enumeration order, at the given row version.
    /// A null column list means every column of the row's table, and a row without a table then
    /// yields an empty array. Requesting a version the row lacks, such as Original on an added row,
    /// makes the DataRow indexer throw.
    /// </summary>
    public static object[] GetRowValues(DataRow row, ICollection<DataColumn> columns, DataRowVersion version)
    {
        if (columns == null)
        {
            if (row.Table != null)
            {
                var temp = new DataColumn[row.Table.Columns.Count];
                row.Table.Columns.CopyTo(temp, 0);
                columns = temp;
            }
            else
            {
                return new object[0];
            }
        }
        var results = new object[columns.Count];
        // ICollection has no indexer, so positions are counted alongside the enumerator.
        var enumerator = columns.GetEnumerator();
        var index = 0;
        while (enumerator.MoveNext())
        {
            results[index] = row[enumerator.Current, version];
            index++;
        }
        return results;
    }

    public static object[] GetRowValues(DataRow row, ICollection<DataColumn> columns)
    {
        // Default resolves to the proposed values while an edit is open and to the current values
        // otherwise.
        return GetRowValues(row, columns, DataRowVersion.Default);
    }

    /// <summary>
    /// Gives the length the array would have with its trailing missing values cut off: {1, null, 2,
    /// DBNull.Value} returns 3, while an empty or all-missing array returns 0. Missing values in
    /// the middle still count.
    /// </summary>
    public static int GetTrimmedLength(object[] values)
    {
        for (var index = values.Length - 1; index >= 0; index--)
        {
            if ((values[index] != null) && (values[index] != DBNull.Value))
            {
                return (index + 1);
            }
        }
        return 0;
    }

    /// <summary>
    /// Both arrays must be the same length, otherwise ArgumentException; every position is then
    /// compared.
    /// </summary>
    public static int CompareValueArrays(object[] lhs, object[] rhs)
    {
        if (lhs.Length != rhs.Length)
        {
            throw new ArgumentException();
        }
        return CompareValueArrays(lhs, rhs, lhs.Length);
    }

    /// <summary>
    /// Compares positions left to right and returns the first non-zero result, so earlier positions
    /// act as the primary sort key: {1, 9} against {2, 0} is negative from position 0 alone. A
    /// count larger than either array throws ArgumentException; a count of zero returns 0.
    /// </summary>
    public static int CompareValueArrays(object[] lhs, object[] rhs, int count)
    {
        if ((count > lhs.Length) || (count > rhs.Length))
        {
            throw new ArgumentException();
        }
        for (var index = 0; index < count; index++)
        {
            var result = CompareValues(lhs[index], rhs[index]);
            if (result != 0)
            {
                return result;
            }
        }
        return 0;
    }

    /// <summary>
    /// Missing values (null or DBNull) sort before any present value and equal each other: (null,
    /// 5) gives -1, (5, DBNull.Value) gives 1, (null, DBNull.Value) gives 0. Two present values use
    /// the left value's IComparable, so the right one must be of a type it accepts; values that are
    /// not comparable but are arrays compare element by element, and anything else throws
    /// ArgumentException.
    /// </summary>
    public static int CompareValues(object lhs, object rhs)
    {
        var lhsValid = (lhs != null) && (lhs != DBNull.Value);
        var rhsValid = (rhs != null) && (rhs != DBNull.Value);
        if (lhsValid)
        {
            if (rhsValid)
            {
                var lhsComparable = lhs as IComparable;
                if (lhsComparable != null)
                {
                    return lhsComparable.CompareTo(rhs);
                }
                var lhsArray = lhs as Array;
                if (lhsArray != null)
                {
                    // The right value must be an array as well, or the cast throws
                    // InvalidCastException.
                    return CompareValues(lhsArray, (Array)rhs, null, false);
                }
                throw new ArgumentException();
            }
            return 1;
        }
        if (rhsValid)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Walks both arrays up to the shorter length and returns the first non-zero element result;
    /// when all shared elements tie, the longer array is greater, so {1, 2} sorts before {1, 2, 0}.
    /// A null culture selects the per-value overload without culture for each pair. Elements that
    /// are themselves arrays recurse through the same path.
    /// </summary>
    private static int CompareValues(Array lhs, Array rhs, CultureInfo culture, bool caseInsensitive)
    {
        long lhsLength = lhs.LongLength, rhsLength = rhs.LongLength, minLength = Math.Min(lhsLength, rhs.LongLength);
        var result = 0;
        for (long index = 0; index < minLength; index++)
        {
            result = culture != null ? CompareValues(lhs.GetValue(index), rhs.GetValue(index), culture, caseInsensitive) : CompareValues(lhs.GetValue(index), rhs.GetValue(index));
            if (result != 0)
            {
                return result;
            }
        }
        return (lhsLength == rhsLength) ? 0 : ((lhsLength > rhsLength) ? 1 : -1);
    }

    /// <summary>
    /// Culture-aware counterpart of the length-checked overload: unequal lengths throw, otherwise
    /// all positions are compared.
    /// </summary>
    public static int CompareValueArrays(object[] lhs, object[] rhs, CultureInfo culture, bool caseInsensitive)
    {
        if (lhs.Length != rhs.Length)
        {
            throw new ArgumentException();
        }
        return CompareValueArrays(lhs, rhs, lhs.Length, culture, caseInsensitive);
    }

    /// <summary>
    /// Same first-difference walk as the culture-less count overload, with each pair going through
    /// the culture-aware per-value method.
    /// </summary>
    public static int CompareValueArrays(object[] lhs, object[] rhs, int count, CultureInfo culture, bool caseInsensitive)
    {
        if ((count > lhs.Length) || (count > rhs.Length))
        {
            throw new ArgumentException();
        }
        for (var index = 0; index < count; index++)
        {
            var result = CompareValues(lhs[index], rhs[index], culture, caseInsensitive);
            if (result != 0)
            {
                return result;
            }
        }
        return 0;
    }

    /// <summary>
    /// Keeps the culture-less ordering of missing values; when both values are present and the left
    /// one is a string, the pair is ordered with string.Compare under the given culture, so the
    /// right value must then be a string too or the cast throws. Other types fall through to
    /// IComparable and then to the element-wise array compare.
    /// </summary>
    public static int CompareValues(object lhs, object rhs, CultureInfo culture, bool caseInsensitive)
    {
        var lhsValid = (lhs != null) && (lhs != DBNull.Value);
        var rhsValid = (rhs != null) && (rhs != DBNull.Value);
        if (lhsValid)
        {
            if (rhsValid)
            {
                if (lhs.GetType() == typeof(string))
                {
                    return string.Compare((string)lhs, (string)rhs, !caseInsensitive, culture);
                }
                var lhsComparable = lhs as IComparable;
                if (lhsComparable != null)
                {
                    return lhsComparable.CompareTo(rhs);
                }
                var lhsArray = lhs as Array;
                if (lhsArray != null)
                {
                    return CompareValues(lhsArray, (Array)rhs, null, false);
                }
                throw new ArgumentException();
            }
            return 1;
        }
        if (rhsValid)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Returns a new array holding only rows that are neither Detached nor Deleted, in their
    /// original order; the input array is left unchanged.
    /// </summary>
    public static DataRow[] RemoveDetachedRows(DataRow[] rows)
    {
        var list = new List<DataRow>(rows.Length);
        // RowState is a flags enumeration, so one mask tests both excluded states at once.
        var filterState = DataRowState.Detached | DataRowState.Deleted;
        foreach (var row in rows)
        {
            if ((row.RowState & filterState) == (0))
            {
                list.Add(row);
            }
        }
        var valid = new DataRow[list.Count];
        list.CopyTo(valid);
        return valid;
    }

    /// <summary>
    /// Hands back the row itself when it is live and null when it is null, detached or deleted, so
    /// callers can test a single reference.
    /// </summary>
    public static DataRow GetValidRow(DataRow row)
    {
        if (IsValidRow(row))
        {
            return row;
        }
        return null;
    }

    public static bool IsValidRow(DataRow row)
    {
        return ((row != null) && ((row.RowState & (DataRowState.Detached | DataRowState.Deleted)) == (0)));
    }

    /// <summary>
    /// Null counts as detached. A detached row that holds a Proposed version, meaning an edit is
    /// open on it, is not reported as detached.
    /// </summary>
    public static bool IsDetachedRow(DataRow row)
    {
        return ((row == null) || ((row.RowState == DataRowState.Detached) && !row.HasVersion(DataRowVersion.Proposed)));
    }

    /// <summary>
    /// True for null, for deleted rows and for rows IsDetachedRow reports, so a detached row with
    /// an open edit is not counted as removed.
    /// </summary>
    public static bool IsRemovedRow(DataRow row)
    {
        return ((row == null) || (row.RowState == DataRowState.Deleted) || IsDetachedRow(row));
    }

    /// <summary>
    /// Null event arguments count as neither an add nor a delete.
    /// </summary>
    public static bool IsAddEvent(DataRowChangeEventArgs e)
    {
        return ((e != null) && (e.Action == DataRowAction.Add));
    }

    public static bool IsDeleteEvent(DataRowChangeEventArgs e)
    {
        return ((e != null) && (e.Action == DataRowAction.Delete));
    }

    /// <summary>
    /// Returns the first foreign key constraint whose child columns are the given columns in the
    /// same order and count, compared by reference; the same columns in another order do not match.
    /// Other constraint kinds are skipped, and null is returned when nothing matches.
    /// </summary>
    public static ForeignKeyConstraint FindForeignKey(ICollection constraints, DataColumn[] columns)
    {
        var enumerator = constraints.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var constraint = (enumerator.Current as ForeignKeyConstraint);
            if (((constraint != null) && (columns.Length == constraint.Columns.Length)))
            {
                var match = true;
                for (var index = 0; (index < columns.Length); index++)
                {
                    if ((columns[index] != constraint.Columns[index]))
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                {
                    return constraint;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// With a null relatedTable every foreign key in the collection is returned; otherwise only
    /// those whose parent (related) table is that table, in collection order.
    /// </summary>
    public static IList<ForeignKeyConstraint> GetForeignKeys(ICollection constraints, DataTable relatedTable)
    {
        var constrainsData = new List<ForeignKeyConstraint>();
        var logicalCollection = (relatedTable == null);
        var enumerator = constraints.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var constraint = enumerator.Current as ForeignKeyConstraint;
            if (constraint != null)
            {
                if (logicalCollection || (constraint.RelatedTable == relatedTable))
                {
                    constrainsData.Add(constraint);
                }
            }
        }
        return constrainsData;
    }

    /// <summary>
    /// Lists each table in the same DataSet that has a foreign key whose parent is the given table;
    /// the given table itself is included when it references itself. A table outside any DataSet
    /// yields an empty list.
    /// </summary>
    public static IList<DataTable> GetReferencingTables(DataTable childTable)
    {
        var relatedtable = new List<DataTable>();
        var data = childTable.DataSet;
        if (data != null)
        {
            foreach (DataTable table in data.Tables)
            {
                if (GetForeignKeys(table.Constraints, childTable).Count > 0)
                {
                    relatedtable.Add(table);
                }
            }
        }
        return relatedtable;
    }

    public static bool IsPrimaryKeyColumn(DataColumn column)
    {
        if (column == null)
        {
            return false;
        }
        var tableRef = column.Table;
        if (tableRef == null)
        {
            return false;
        }
        // PrimaryKey is a plain array, so it is viewed as IList to test membership by reference; a
        // table without a key gives an empty array and therefore false.
        return ((IList)tableRef.PrimaryKey).Contains(column);
    }

    /// <summary>
    /// True when the column is a child column of any relation in which its table is the child.
    /// </summary>
    public static bool IsChildColumn(DataColumn column)
    {
        DataRelation relation;
        int relationIndex;
        return TryGetParentRelation(column, out relation, out relationIndex);
    }

    /// <summary>
    /// Searches the table's parent relations in collection order and stops at the first one that
    /// lists the column among its child columns. relationIndex is the column's position there,
    /// which is also the position of the matching parent column, as GetParentColumn relies on. On
    /// failure relation stays null and relationIndex is -1.
    /// </summary>
    public static bool TryGetParentRelation(DataColumn column, out DataRelation relation, out int relationIndex)
    {
        relation = null;
        relationIndex = -1;
        if (column == null)
        {
            return false;
        }
        var tableRef = column.Table;
        if (tableRef == null)
        {
            return false;
        }
        var results = false;
        foreach (DataRelation r in tableRef.ParentRelations)
        {
            // This overwrites relationIndex on every pass, so when no relation matches it ends at
            // -1 from the last IndexOf.
            relationIndex = ((IList)r.ChildColumns).IndexOf(column);
            if (relationIndex != -1)
            {
                relation = r;
                results = true;
                break;
            }
        }
        return results;
    }

    public static DataColumn GetParentColumn(DataColumn column)
    {
        DataRelation relation;
        int relationIndex;
        if (TryGetParentRelation(column, out relation, out relationIndex))
        {
            // A relation's child and parent column arrays line up by position.
            return relation.ParentColumns[relationIndex];
        }
        return null;
    }

    /// <summary>
    /// Maps the parent table's primary key onto the constraint's child columns and returns them in
    /// key order. With key (A, B), related columns (B, A) and child columns (Y, X), key column A
    /// sits at related index 1, giving X, and B at index 0, giving Y, so the result is {X, Y}. Null
    /// comes back for a null constraint, a missing table on either side, no child columns, no
    /// parent key, or any key column absent from the related columns.
    /// </summary>
    public static DataColumn[] GetParentKeyColumns(ForeignKeyConstraint constraint)
    {
        if (((((constraint == null) || (constraint.Table == null)) || (constraint.RelatedTable == null)) || (constraint.Columns.Length == 0)) || (constraint.RelatedTable.PrimaryKey.Length == 0))
        {
            return null;
        }
        var primaryColumns = constraint.RelatedTable.PrimaryKey;
        var relatedColumns = constraint.RelatedColumns;
        var childColumns = constraint.Columns;
        // More key columns than related columns means some key column cannot be found, so this
        // rejects early.
        if ((primaryColumns.Length > relatedColumns.Length))
        {
            return null;
        }
        var orderedcolumns = new DataColumn[primaryColumns.Length];
        for (var index = 0; (index < primaryColumns.Length); index++)
        {
            var relatedIndex = Array.IndexOf(relatedColumns, primaryColumns[index]);
            if ((relatedIndex >= 0))
            {
                orderedcolumns[index] = childColumns[relatedIndex];
                continue;
            }
            return null;
        }
        return orderedcolumns;
    }

    /// <summary>
    /// Builds a CurrencyManager over the given list through reflection; NonPublic is in the binding
    /// flags so a constructor that is not public can be used. The list is the only constructor
    /// argument, and errors from Activator propagate to the caller.
    /// </summary>
    public static CurrencyManager CreateCurrencyManager(object list)
    {
        var memberinfo = typeof(CurrencyManager);
        var bindingfalgs = (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance);
        var args = new object[1];
        args[0] = list;
        return ((CurrencyManager)(Activator.CreateInstance(memberinfo, bindingfalgs, null, args, CultureInfo.InvariantCulture)));
    }

    public static ListSortDirection ToSortDirection(bool descending)
    {
        if (!descending)
        {
            return ListSortDirection.Ascending;
        }
        return ListSortDirection.Descending;
    }

    public static bool IsDescending(ListSortDirection direction)
    {
        return (direction == ListSortDirection.Descending);
    }

    /// <summary>
    /// Joins the names in array order, passing each through IdentifierHelper.BracketIfNeeded. A
    /// null entry adds an empty name but keeps its separator, so {A, null, B} joined with "," gives
    /// "A,,B" when neither name needs brackets. A null array gives an empty string and a null
    /// separator acts as an empty one.
    /// </summary>
    public static string JoinColumnNames(DataColumn[] columns, string separator)
    {
        if ((columns == null))
        {
            return "";
        }
        var result = "";
        if ((separator == null))
        {
            separator = "";
        }
        for (var index = 0; (index < columns.Length); index++)
        {
            var column = columns[index];
            if ((index != 0))
            {
                result = (result + separator);
            }
            result = result + ((column != null) ? IdentifierHelper.BracketIfNeeded(column.ColumnName) : "");
        }
        return result;
    }

    /// <summary>
    /// Writes values into the row by position starting at column 0, so values[i] lands in column i.
    /// An edit is opened only if none is in progress; in that case it is ended afterwards, and if a
    /// write or EndEdit throws, the edit is cancelled before the exception is rethrown. An edit the
    /// caller opened is left open and not cancelled on failure. With lockTable, a TableColumnLock
    /// on the row's table is taken first and released in finally on every path.
    /// </summary>
    public static void SetRowValues(DataRow row, object[] values, bool lockTable)
    {
        var tableLock = lockTable ? new TableColumnLock(row.Table) : null;
        try
        {
            // A Proposed version exists only while an edit is open, which tells a caller-owned
            // edit apart from one this method must manage.
            var editing = row.HasVersion(DataRowVersion.Proposed);
            if (!editing)
            {
                row.BeginEdit();
            }
            try
            {
                for (var index = 0; (index < values.Length); index++)
                {
                    row[index] = values[index];
                }
            }
            catch
            {
                // Cancelling restores the values the row had before BeginEdit, so a partial write
                // does not stick.
                if (!editing)
                {
                    row.CancelEdit();
                }
                throw;
            }
            try
            {
                if (!editing)
                {
                    row.EndEdit();
                }
            }
            catch
            {
                // EndEdit can throw when a constraint or column rule rejects the new values;
                // cancelling drops them so the row keeps its earlier values.
                if (!editing)
                {
                    row.CancelEdit();
                }
                throw;
            }
        }
        finally
        {
            if (tableLock != null)
            {
                tableLock.Release();
            }
        }
    }

    public static DbProviderFactory GetProviderFactory(DbConnection connection)
    {
        DataRow factoryRow = null;
        return GetProviderFactory(connection, out factoryRow);
    }

    /// <summary>
    /// Identifies the factory behind a connection by asking each registered factory, one row of
    /// DbProviderFactories.GetFactoryClasses at a time, for a sample connection and testing whether
    /// the given connection's type is that type or derives from it. The first match in table order
    /// wins and its row comes back in factoryRow. Null is returned for a null connection or when no
    /// factory matches.
    /// </summary>
    public static DbProviderFactory GetProviderFactory(DbConnection connection, out DataRow factoryRow)
    {
        factoryRow = null;
        if (connection == null)
        {
            return null;
        }
        var factoryClasses = DbProviderFactories.GetFactoryClasses();
        if (factoryClasses == null)
        {
            return null;
        }
        var connectionType = connection.GetType();
        foreach (DataRow row in factoryClasses.Rows)
        {
            var factory = DbProviderFactories.GetFactory(row);
            if (factory != null)
            {
                var probe = factory.CreateConnection();
                if (probe != null)
                {
                    var probeType = probe.GetType();
                    // Only the probe's type is needed, so the sample connection is disposed at
                    // once.
                    probe.Dispose();
                    if (probeType.IsAssignableFrom(connectionType))
                    {
                        factoryRow = row;
                        return factory;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the DataSet's assembly for a type marked as a data object whose default Fill method
    /// takes the table's exact type as a parameter, or whose default Select method returns it. That
    /// type's Adapter property is then read, statically or from a new instance made with the
    /// parameterless constructor. The first adapter obtained is returned; null when the table or
    /// its DataSet is missing, nothing matches, or any exception escapes the search.
    /// </summary>
    public static DbDataAdapter FindDataAdapter(DataTable tableRef)
    {
        if (tableRef == null)
        {
            return null;
        }
        var dataSet = tableRef.DataSet;
        if (dataSet == null)
        {
            return null;
        }
        try
        {
            var tableType = tableRef.GetType();
            var dataSetType = dataSet.GetType();
            var dataSetAssembly = dataSetType.Assembly;
            var mtypes = TypeLocator.GetAssemblyTypes(dataSetAssembly, false);
            foreach (Type type in mtypes)
            {
                // Only the first DataObjectAttribute found is looked at.
                var attributes = type.GetCustomAttributes(typeof(System.ComponentModel.DataObjectAttribute), true);
                if (((attributes != null) && (attributes.Length > 0)))
                {
                    var dataobject = (attributes[0] as System.ComponentModel.DataObjectAttribute);
                    if (((dataobject != null) && dataobject.IsDataObject))
                    {
                        var methods = type.GetMethods((BindingFlags.Static | (BindingFlags.Instance | (BindingFlags.Public | BindingFlags.NonPublic))));
                        foreach (var method in methods)
                        {
                            var methodAttributes = method.GetCustomAttributes(typeof(System.ComponentModel.DataObjectMethodAttribute), true);
                            if (((methodAttributes != null) && (methodAttributes.Length > 0)))
                            {
                                foreach (var methodAttribute in methodAttributes)
                                {
                                    var dataobjectmethod = (methodAttribute as System.ComponentModel.DataObjectMethodAttribute);
                                    if (((dataobjectmethod != null) && dataobjectmethod.IsDefault))
                                    {
                                        var found = false;
                                        // A Fill method qualifies when any parameter has exactly
                                        // the table's type; a parameter typed as a base class such
                                        // as DataTable does not match a derived typed table.
                                        if ((dataobjectmethod.MethodType == System.ComponentModel.DataObjectMethodType.Fill))
                                        {
                                            var parameters = method.GetParameters();
                                            if ((parameters != null))
                                            {
                                                foreach (var parameter in parameters)
                                                {
                                                    if ((parameter.ParameterType == tableType))
                                                    {
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (((dataobjectmethod.MethodType == System.ComponentModel.DataObjectMethodType.Select) && (method.ReturnParameter != null)) && (method.ReturnParameter.ParameterType == tableType))
                                            {
                                                found = true;
                                            }
                                        }
                                        if (found)
                                        {
                                            // Adapter and CommandCollection are looked up by name
                                            // among public and non-public, static and instance
                                            // properties.
                                            var property = type.GetProperty("Adapter", ((BindingFlags.NonPublic | (BindingFlags.Public | (BindingFlags.Static | BindingFlags.Instance)))));
                                            if (((property != null) && typeof(DbDataAdapter).IsAssignableFrom(property.PropertyType)))
                                            {
                                                var getMethod = property.GetGetMethod(true);
                                                if (((getMethod != null) && !getMethod.IsAbstract))
                                                {
                                                    DbDataAdapter adapter = null;
                                                    object owner = null;
                                                    // A failing getter or constructor leaves adapter
                                                    // null, and the search moves on to the next
                                                    // attribute, method and type instead of stopping.
                                                    if (getMethod.IsStatic)
                                                    {
                                                        try
                                                        {
                                                            adapter = (getMethod.Invoke(null, null) as DbDataAdapter);
                                                        }
                                                        catch
                                                        {
                                                            adapter = null;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        try
                                                        {
                                                            // The instance is kept in owner so that
                                                            // CommandCollection below is read from the same
                                                            // object that supplied the adapter.
                                                            owner = Activator.CreateInstance(type);
                                                            adapter = (getMethod.Invoke(owner, null) as DbDataAdapter);
                                                        }
                                                        catch
                                                        {
                                                            adapter = null;
                                                        }
                                                    }
                                                    if (adapter != null)
                                                    {
                                                        // An adapter without a select command gets the first
                                                        // command of the type's CommandCollection, when that
                                                        // property exists, is a DbCommand array and is not
                                                        // empty.
                                                        if ((adapter.SelectCommand == null))
                                                        {
                                                            var commandProperty = type.GetProperty("CommandCollection", ((BindingFlags.NonPublic | (BindingFlags.Public | (BindingFlags.Static | BindingFlags.Instance)))));
                                                            if (((commandProperty != null) && typeof(DbCommand[]).IsAssignableFrom(commandProperty.PropertyType)))
                                                            {
                                                                DbCommand[] commands = null;
                                                                if (commandProperty.GetGetMethod(true).IsStatic)
                                                                {
                                                                    commands = (commandProperty.GetValue(null, null) as DbCommand[]);
                                                                }
                                                                else
                                                                {
                                                                    // owner is still null when the Adapter getter was
                                                                    // static, so an instance is created only now.
                                                                    if ((owner == null))
                                                                    {
                                                                        owner = Activator.CreateInstance(type);
                                                                    }
                                                                    commands = (commandProperty.GetValue(owner, null) as DbCommand[]);
                                                                }
                                                                if (((commands != null) && (commands.Length > 0)))
                                                                {
                                                                    adapter.SelectCommand = commands[0];
                                                                }
                                                            }
                                                        }
                                                        // With both actions set to Ignore, result columns
                                                        // that have no mapping or no matching column in the
                                                        // target table are left out instead of being added
                                                        // or raising an error.
                                                        adapter.MissingMappingAction = MissingMappingAction.Ignore;
                                                        adapter.MissingSchemaAction = MissingSchemaAction.Ignore;
                                                        return adapter;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Collects the distinct tables this table is linked to as parent or as child; keying a
    /// dictionary by table removes duplicates, and a self-relation adds the table itself. Results
    /// come in the dictionary's key order, which is not guaranteed to follow relation order. A null
    /// table gives an empty array.
    /// </summary>
    public static DataTable[] GetRelatedTables(DataTable tableRef)
    {
        if ((tableRef == null))
        {
            return new DataTable[0];
        }
        var relations = new Dictionary<DataTable, DataTable>();
        foreach (DataRelation relation in tableRef.ParentRelations)
        {
            if ((relation.ParentTable != null))
            {
                relations[relation.ParentTable] = relation.ParentTable;
            }
        }
        foreach (DataRelation relation in tableRef.ChildRelations)
        {
            if ((relation.ChildTable != null))
            {
                relations[relation.ChildTable] = relation.ChildTable;
            }
        }
        var results = new DataTable[relations.Count];
        relations.Keys.CopyTo(results, 0);
        return results;
    }

    /// <summary>
    /// Returns the relations linking the two tables in either direction, read from their shared
    /// DataSet's relation collection. The list is empty when either table is null, the parent table
    /// has no DataSet, or the tables belong to different DataSets. Passing the same table twice
    /// returns its self-relations.
    /// </summary>
    public static List<DataRelation> GetRelations(DataTable parentTable, DataTable childTable)
    {
        var results = new List<DataRelation>();
        if (((parentTable == null) || (childTable == null)) || ((parentTable.DataSet == null) || (parentTable.DataSet != childTable.DataSet)))
        {
            return results;
        }
        foreach (DataRelation relation in parentTable.DataSet.Relations)
        {
            if (((relation.ParentTable == parentTable) && (relation.ChildTable == childTable)) || ((relation.ParentTable == childTable) && (relation.ChildTable == parentTable)))
            {
                results.Add(relation);
            }
        }
        return results;
    }

    /// <summary>
    /// A null column has no expression; otherwise StringHelper.IsExpression decides from the
    /// column's Expression text.
    /// </summary>
    public static bool HasComputedExpression(DataColumn column)
    {
        return ((column != null) && StringHelper.IsExpression(column.Expression));
    }

    /// <summary>
    /// Copies the schema by writing it out as XML schema and reading that into a new table of the
    /// same name, so columns and constraints carry over but no rows do. The copy is a plain
    /// DataTable even when the source is a typed table.
    /// </summary>
    public static DataTable CloneTableSchema(DataTable tableRef)
    {
        if ((tableRef == null))
        {
            return null;
        }
        var copy = new DataTable(tableRef.TableName);
        var writer = new StringWriter();
        tableRef.WriteXmlSchema(writer);
        var xmlschema = writer.ToString();
        writer.Dispose();
        var reader = new StringReader(xmlschema);
        copy.ReadXmlSchema(reader);
        reader.Dispose();
        return copy;
    }

    /// <summary>
    /// Groups columns by their Table. Each list keeps first-seen order and holds a column once,
    /// since repeats are skipped. Null or empty input gives an empty dictionary.
    /// </summary>
    public static Dictionary<DataTable, List<DataColumn>> GroupColumnsByTable(IList<DataColumn> columns)
    {
        var results = new Dictionary<DataTable, List<DataColumn>>();
        if (((columns == null) || (columns.Count == 0)))
        {
            return results;
        }
        #region Create reference categories for each affected table
        foreach (DataColumn sourceColumn in columns)
        {
            var table = sourceColumn.Table;
            List<DataColumn> tableColumns;
            if (!results.TryGetValue(table, out tableColumns))
            {
                tableColumns = new List<DataColumn>();
                results.Add(table, tableColumns);
                tableColumns.Add(sourceColumn);
            }
            else
            {
                if (!tableColumns.Contains(sourceColumn))
                {
                    tableColumns.Add(sourceColumn);
                }
            }
        }
        #endregion
        return results;
    }
}
