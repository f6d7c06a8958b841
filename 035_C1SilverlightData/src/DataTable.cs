using C1.Silverlight.Data.Expressions;
using C1.Silverlight.Data.Expressions.Functions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;


namespace C1.Silverlight.Data
{
    /// <summary>
    /// A DataTable represents one table of in-memory data.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The data table contains a collection of <see cref="DataRow" /> objects. 
    /// </para>
    /// </remarks>
    public class DataTable : NamedObject
    {
        #region fields
        internal DataSet _dataSet;
        DataColumnList _columns;
        DataRowCollection _rows;
        DataTableExpressionEngine _xEngine;
        DataRelationCollection _parentRelations;
        DataRelationCollection _childRelations;
        DataColumn _pk;
        DataView _defaultView;
        bool _hasChanges;

        bool _caseSensitive;
        bool _caseSensitiveUserSet;
        CultureInfo _culture;
        bool _cultureUserSet;
        CompareInfo _compareInfo;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTable"/> class with no arguments.
        /// </summary>
        public DataTable()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTable"/> class with the specified table name.
        /// </summary>
        /// <param name="tableName">The <see cref="DataTable.TableName" /> of the new <see cref="DataTable" />.</param>
        public DataTable(string tableName)
        {
            _enforceConstraints = true;
            _culture = CultureInfo.CurrentCulture;

            // initialize core objects
            _columns = new DataColumnList(this);
            _rows = new DataRowCollection(this);
            _xEngine = new DataTableExpressionEngine(this);

            // set table name
            this.TableName = tableName;
            // Cached row-view types are built from the column set, so any column change has to
            // discard them.
            _columns.CollectionChanged += new NotifyCollectionChangedEventHandler(_columns_CollectionChanged);
        }
        #endregion

        #region props
        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        public string TableName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        /// <summary>
        /// Gets a <see cref="DataColumnList"/> representing the columns.
        /// </summary>
        public DataColumnList Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Gets a <see cref="DataRowCollection"/> representing the rows.
        /// </summary>
        public DataRowCollection Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Gets the <see cref="DataSet" /> that this table belongs to.
        /// </summary>
        public DataSet DataSet
        {
            get { return _dataSet; }
        }

        // Summary:
        //     Gets the collection of child relations for this DataTable.
        //
        // Returns:
        //     A System.Data.DataRelationCollection that contains the collection of child
        //     System.Data.DataRelation objects.

        public DataRelationCollection ChildRelations
        {
            get
            {
                // The list is built once from the data set's relations on first access and then
                // kept. Relations added later show up only if the internal setter replaces the
                // list.
                if (_childRelations == null)
                {
                    // return all DataRelation objects that refer to this table as the parent table.
                    _childRelations = new DataRelationCollection();
                    if (DataSet != null)
                    {
                        foreach (DataRelation r in DataSet.Relations)
                            if (r.ParentTable == this)
                                _childRelations.Add(r);
                    }
                }
                return _childRelations;
            }
            internal set
            {
                _childRelations = value;
            }
        }

        /// <summary>
        /// Gets the collection of parent relations for this DataTable.
        /// </summary>
        /// <returns>A <see cref="DataRelationCollection" /> that contains the collection of 
        /// parent <see cref="DataRelation" /> objects.</returns>
        public DataRelationCollection ParentRelations
        {
            get
            {
                // Built and cached the same way as ChildRelations, but matching this table as the
                // child.
                if (_parentRelations == null)
                {
                    // return all DataRelation objects that refer to this table as a child table.
                    _parentRelations = new DataRelationCollection();
                    if (DataSet != null)
                    {
                        foreach (DataRelation r in DataSet.Relations)
                            if (r.ChildTable == this)
                                _parentRelations.Add(r);
                    }
                }
                return _parentRelations;
            }
            internal set
            {
                _parentRelations = value;
            }
        }

        /// <summary>
        /// Gets or sets the column that functions as the primary key for the table.
        /// </summary>
        public DataColumn PrimaryKey
        {
            get
            {
                return _pk;
            }
            set
            {
                _pk = value;
            }
        }

        /// <summary>
        /// Gets a customized view of the table which may include a filtered view, or a cursor position.
        /// </summary>
        public DataView DefaultView
        {
            get
            {
                // Created on first use and reused afterwards, so every caller shares one view.
                if (_defaultView == null)
                    _defaultView = new DataView(this);

                return _defaultView;
            }
        }

        bool _enforceConstraints = true;
        internal bool EnforceConstraints
        {
            get
            {
                // Inside a data set, the data set's setting wins, and the setter has no effect.
                if (_dataSet != null)
                    return _dataSet.EnforceConstraints;
                else
                    return _enforceConstraints;
            }
            set
            {
                if (_dataSet == null && _enforceConstraints != value)
                {
                    // Existing rows are validated before the flag is set. If validation throws,
                    // the flag keeps its old false value.
                    if (value)
                        EnableConstraints();
                    _enforceConstraints = value;
                }
            }
        }

        internal void EnableConstraints()
        {
            bool errors = false;

            // check if PK values are unique
            if (_pk != null)
            {
                // The index's generic type argument is known only at run time from the key
                // column's type, so it is built by reflection. InsertItem returns false on a
                // duplicate value.
                var types = new Type[] { _pk.DataType };
                var indexType = typeof(IndexList<>).MakeGenericType(types);
                var index = Activator.CreateInstance(indexType) as IIndexList;
                foreach (DataRow row in Rows)
                {
                    if (!index.InsertItem(row[_pk]))
                    {
                        errors = true; // pk not unique
                        break;
                    }
                }
            }

            // check constraint compliance
            foreach (DataColumn col in Columns)
            {
                if (!col.AllowDBNull)
                {
                    foreach (DataRow row in Rows)
                    {
                        // Scanning for this column stops at the first null, but every other column
                        // is still checked.
                        if (row[col] == null)
                        {
                            errors = true; // none-null check fail
                            break;
                        }
                    }
                }

                // A negative MaxLength means no length limit is checked.
                if (col.MaxLength >= 0 &&
                    col.IsMaxLengthViolated())
                {
                    errors = true;
                }
            }

            // throw appropriate exception
            if (errors)
            {
                // Constraints are switched off before throwing, so the table stays usable with the
                // violating rows.
                EnforceConstraints = false;
                throw new ArgumentException("Failed to enable constraints. One or more rows contain values violating non-null, unique, or foreign-key constraints.");
            }
        }

        // Summary:
        //     Gets a value indicating whether the System.Data.DataTable is case sensitive.
        //
        // Returns:
        //     true if strings in the DataTable are case sensitive; otherwise false.
        public bool CaseSensitive
        {
            get
            {
                return _caseSensitive;
            }
            set
            {
                if (_caseSensitive != value)
                {
                    bool oldValue = _caseSensitive;
                    bool oldUserSet = _caseSensitiveUserSet;

                    _caseSensitive = value;
                    _caseSensitiveUserSet = true;

                    // The data set may reject the new case setting. Both fields are rolled back
                    // before throwing, so the table is left as it was.
                    if ((null != _dataSet) && (!_dataSet.ValidateCaseConstraint()))
                    {
                        _caseSensitive = oldValue;
                        _caseSensitiveUserSet = oldUserSet;
                        throw DataSet.CannotChangeCaseLocale();
                    }
                    SetCaseSensitiveValue(value, true, true);
                }
                // Assigning the current value still marks the setting as explicitly chosen.
                _caseSensitiveUserSet = true;
            }
        }

        internal bool ShouldSerializeCaseSensitive()
        {
            return _caseSensitiveUserSet;
        }

        internal bool SetCaseSensitiveValue(bool isCaseSensitive, bool userSet, bool resetIndexes)
        {
            if (!userSet)
            {
                // An inherited value is ignored once the user has set one explicitly, or when
                // nothing would change. False tells the caller nothing was applied.
                if (_caseSensitiveUserSet || (_caseSensitive == isCaseSensitive))
                {
                    return false;
                }
            }
            _caseSensitive = isCaseSensitive;
            // String comparisons depend on case, so existing rows are rechecked against the
            // constraints.
            if (resetIndexes)
            {
                if (_enforceConstraints)
                    EnableConstraints();
            }
            return true;
        }

        // Summary:
        //     Gets or sets the locale information used to compare strings within the table.
        //
        // Returns:
        //     An object used to compare two strings.
        public CultureInfo Locale
        {
            get
            {
                return _culture;
            }
            set
            {
                bool userSet = true;
                // Null means "inherit": the data set's locale is used, or the current one if there
                // is no data set, and the value is not marked as user set.
                if (value == null)
                {
                    userSet = false;
                    value = (_dataSet != null ? _dataSet.Locale : _culture);
                }
                if (_culture != value && !_culture.Equals(value))
                {
                    bool applied = false;
                    bool errorSet = false;
                    CultureInfo oldCompareInfo = _culture;
                    bool oldUserSet = _cultureUserSet;
                    try
                    {
                        try
                        {
                            _cultureUserSet = true;
                            // The new culture is applied first without revalidating, so the data
                            // set can check its locale rules against it. It is applied again with
                            // revalidation only if that check passes.
                            SetLocaleValue(value, true, false);

                            if (DataSet == null || DataSet.ValidateLocaleConstraint())
                            {
                                applied = false;
                                SetLocaleValue(value, true, true);
                                applied = true;
                            }
                        }
                        catch
                        {
                            errorSet = true;
                            throw;
                        }
                    }
                    finally
                    {
                        // restore state
                        if (!applied)
                        {
                            try
                            {
                                SetLocaleValue(oldCompareInfo, true, true);
                            }
                            catch (Exception e)
                            {
                                // Catchable errors raised while restoring are dropped so the
                                // original exception, or CannotChangeCaseLocale, is the one that
                                // surfaces.
                                if (!DataSet.IsCatchableExceptionType(e))
                                    throw;
                            }
                            _cultureUserSet = oldUserSet;
                            if (!errorSet)
                                throw DataSet.CannotChangeCaseLocale();
                        }
                    }
                    //Cascade any changes to the child columns
                    SetLocaleValue(value, true, true);
                }
                // This runs even when the culture is unchanged, so assigning null always clears
                // the user-set flag and assigning a culture always sets it.
                _cultureUserSet = userSet;
            }
        }

        internal bool ShouldSerializeLocale()
        {
            return _cultureUserSet;
        }

        internal bool SetLocaleValue(CultureInfo culture, bool userSet, bool resetIndexes)
        {
            if (!userSet && !resetIndexes)
            {
                // Same rule as for case: an inherited culture never overrides an explicit one.
                if (_cultureUserSet || _culture.Equals(culture))
                {
                    return false;
                }
            }
            _culture = culture;
            // Clearing the cached CompareInfo makes the next comparison pick up the new culture.
            _compareInfo = null;
            if (resetIndexes)
            {
                if (_enforceConstraints)
                    EnableConstraints();
            }
            return true;
        }

        CompareInfo CompareInfo
        {
            get
            {
                if (_compareInfo == null)
                {
                    // Cached until the locale changes.
                    _compareInfo = Locale.CompareInfo;
                }
                return _compareInfo;
            }
        }

        internal void SetDataSet(DataSet value)
        {
            _dataSet = value;
        }

        internal DataTableExpressionEngine ExpressionEngine
        {
            get { return _xEngine; }
        }
        #endregion

        #region NewRowFromBuilder
        protected virtual DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new DataRow(builder);
        }
        #endregion

        #region NewRow
        /// <summary>
        /// Creates a new <see cref="DataRow" /> with the same schema as the table.
        /// </summary>
        /// <remarks>
        /// The new <see cref="DataRow"/> based on a table's schema is not yet part of the <see cref="DataRowCollection" />,
        /// and must be added by using the <see cref="DataRowCollection.Add(DataRow)" /> method. A <see cref="DataRow" />
        /// can only be created using the <see cref="NewRow" /> method, as the <see cref="DataRow" />
        /// constructor is not visible.
        /// </remarks>
        /// <returns>An object derived from <see cref="DataRow" /> with information from the original <see cref="DataRow" /> object.</returns>
        public virtual DataRow NewRow()
        {
            return NewRow(true);
        }
        internal DataRow NewRow(bool increment)
        {
            var row = NewRowFromBuilder(new DataRowBuilder(this));

            row.SetTable(this);
            // The row stays Detached until it is added to Rows.
            row.SetRowState(DataRowState.Detached);

            // assign default values
            foreach (DataColumn col in Columns)
            {
                // Defaults are assigned first, so an auto-increment value replaces any default on
                // the same column.
                if (col.DefaultValue != null)
                    row[col] = col.DefaultValue;

                if (col.AutoIncrement)
                {
                    // assign new unique value
                    if (increment)
                    {
                        // The row takes the current value, and the counter advances by the step.
                        // For example, with next value 5 and step 1, the row gets 5 and the next
                        // row gets 6.
                        row[col] = col.AutoIncrementValue;
                        col.AutoIncrementValue += col.AutoIncrementStep;
                    }
                    else
                    {
                        // update next id if assigning positive id values
                        var index = row[col];
                        // When not incrementing, the only value here is the default or null, and
                        // it is cast to int. The next value only ever rises. For example, with
                        // default 10, step 2 and next value 5, the next value becomes 12. With no
                        // default and step 1, it becomes at least 1.
                        var autoIncrementPosition = index == null
                            ? col.AutoIncrementStep
                            : (int)index + col.AutoIncrementStep;

                        if (autoIncrementPosition > col.AutoIncrementValue)
                            col.AutoIncrementValue = autoIncrementPosition;
                    }
                }
            }
            return row;
        }
        #endregion

        #region changes
        internal bool HasChanges
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        /// <summary>
        /// Commits all the changes made to this table since the last time <see cref="AcceptChanges()" /> was called.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (DataRow row in Rows)
            {
                row.SetRowState(DataRowState.Unchanged);
            }
            // Accepting a deletion discards the deleted rows for good.
            Rows.DeletedRows.Clear();
            _hasChanges = false;
        }

        /// <summary>
        /// Accepts changes for this deleted or changed row.
        /// </summary>
        /// <param name="row">The row whose changes are to be committed.</param>
        internal void AcceptChanges(DataRow row)
        {
            if (row.RowState == DataRowState.Unchanged)
            {
                return;
            }

            // check if any changes remain
            var deleted = Rows.DeletedRows;
            if (deleted.Contains(row))
                deleted.Remove(row);

            row.SetRowState(DataRowState.Unchanged);
            // Leftover deleted rows keep the table changed. Otherwise, only an Added or Modified
            // row still in Rows does.
            var hasChanges = deleted.Count > 0;
            if (!hasChanges)
            {
                foreach (DataRow dr in Rows)
                    if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                    {
                        hasChanges = true;
                        break;
                    }
            }
            _hasChanges = hasChanges;
        }

        /// <summary>
        /// Copies the table and returns all rows in the table that have the given state.
        /// </summary>
        /// <param name="state">One of the <see cref="DataRowState" /> values.</param>
        /// <returns>A <see cref="DataTable" /> with the desired <see cref="DataRowState" />.</returns>
        public DataTable GetChanges(DataRowState state)
        {
            // Shortcut: when nothing changed and Unchanged rows were not asked for, no rows can
            // match.
            if (_hasChanges == false &&
                (state & DataRowState.Unchanged) == 0)
                return null;

            // create table for changed rows
            var dt = new DataTable(this.Name);

            // keep columns but no rows
            dt._columns = Columns;
            dt.PrimaryKey = PrimaryKey;

            // enumerate rows
            foreach (DataRow r in Rows)
            {
                // The state is a flag set, so combined states select every row matching any of
                // them.
                if ((r.RowState & state) != 0)
                {
                    dt.AddRowClone(r);
                }
            }

            // include deleted rows
            if ((state & DataRowState.Deleted) != 0)
            {
                foreach (DataRow r in Rows.DeletedRows)
                {
                    var row = dt.AddRowClone(r);
                    // Deleted rows are kept outside Rows, so they are added as ordinary rows and
                    // then marked Deleted again.
                    row.SetRowState(DataRowState.Deleted);
                }
            }

            // if we didn't find any rows, return null
            return dt.Rows.Count > 0 ? dt : null;
        }

        /// <summary>
        /// Copies all of the data in the current <see cref="DataTable"/> that has been modified since the 
        /// last time <see cref="AcceptChanges"/> was called.
        /// </summary>
        /// <returns>A <see cref="DataTable"/> with all changes made.</returns>
        public DataTable GetChanges()
        {
            return GetChanges(DataRowState.Added | DataRowState.Deleted | DataRowState.Modified);
        }
        #endregion

        #region compute
        /// <summary>
        /// Computes the given expression for the specified row.
        /// </summary>
        public object Compute(string expression, DataRow row)
        {
            return _xEngine.Evaluate(expression, row);
        }

        /// <summary>
        /// Computes the given expression on the DataRows of the DataTable.
        /// </summary>
        /// <param name="expression">The expression to compute.</param>
        /// <returns>An object representing the <paramref name="expression"/>.</returns>
        /// <remarks>
        /// This method is equivalent to calling <see cref="Compute(string, DataRow)" />
        /// with a <c>row</c> parameter equal to <see langword="null" />.
        /// </remarks>
        public object Compute(string expression)
        {
            return Compute(expression, null);
        }

        /// <summary>
        /// Gets an array of all <see cref="DataRow" /> objects that match the filter criteria.
        /// </summary>
        /// <param name="filterExpression">The criteria used to filter the rows.</param>
        /// <returns>An array of <see cref="DataRow" /> objects.</returns>
        public DataRow[] Select(string filterExpression)
        {
            // A null or empty filter selects every row.
            var expr = string.IsNullOrEmpty(filterExpression)
                ? null
                : _xEngine.ParseExpression(filterExpression);

            var rows = new List<DataRow>();
            foreach (DataRow row in Rows)
            {
                // Only a result that is exactly boolean true selects the row. Null, false or a
                // non-boolean result excludes it.
                if (expr == null || object.Equals(_xEngine.Evaluate(expr, row), true))
                    rows.Add(row);
            }
            return rows.ToArray();
        }

        /// <summary>
        /// Gets an array of all <see cref="DataRow" /> objects in the table.
        /// </summary>
        /// <returns>An array of <see cref="DataRow" /> objects.</returns>
        public DataRow[] Select()
        {
            return Select(null);
        }
        #endregion

        #region StartLoadData
        public void BeginLoadData()
        {
            // Pairs with EndLoadData. Rows are bulk loaded between the two calls.
            Rows.BeginUpdate();
        }

        public void EndLoadData()
        {
            Rows.EndUpdate();
        }
        #endregion

        #region AnonymousType

        void _columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Types are rebuilt lazily on the next GetAnonymousType call.
            _anonymousTypes.Clear();
        }

        Dictionary<string, AnonymousType> _anonymousTypes = new Dictionary<string, AnonymousType>();
        internal object GetRowView(DataRow dr)
        {
            return GetRowView(dr, null);
        }
        internal DataRowView GetRowView(DataRow dr, params string[] columnNames)
        {
            // create anonymous type if needed
            var type = GetAnonymousType(columnNames);

            // create anonymous type instance
            return  type.CreateRowView(dr);
        }
        internal AnonymousType GetAnonymousType(params string[] columnNames)
        {
            // Column names are joined into one cache key, so each ordered set of columns gets its
            // own generated type. The same names in another order give a different type.
            string key = columnNames == null ? string.Empty : string.Join("\r", columnNames);
            AnonymousType t;
            if (!_anonymousTypes.TryGetValue(key, out t))
            {
                t = ClassFactory.CreateAnonymousType(this, columnNames);
                _anonymousTypes[key] = t;
            }
            return t;
        }
        #endregion

        #region helpers
        DataRow AddRowClone(DataRow dr)
        {
            // NewRow(false) keeps the copy from drawing a new auto-increment number. It only
            // raises the column's next value past the default when that default is higher.
            var row = NewRow(false);
            var arr = dr.ItemArray;
            for (var i = 0; i < arr.Length; i++)
                try
                {
                    // A value that fails to assign is skipped, and that column keeps its default.
                    // The rest of the row is still copied.
                    row[i] = arr[i];
                }
                catch (Exception)
                {
                }
            Rows.Add(row);
            // Adding the row sets its own state, so the source row's state is reapplied
            // afterwards.
            row.SetRowState(dr.RowState);
            return row;
        }
        #endregion
    }
}
