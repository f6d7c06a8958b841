/*
 * Builds the SELECT statement for a tree of SqlDataView table descriptors, where node 0 is the
 * root table and each later node joins to its parent. BuildSqlText runs the checks in a fixed
 * order: aliases are quoted and made unique, the select list gives every fetched field its aliased
 * Text and reader Ordinal, and the FROM, WHERE and ORDER BY clauses reuse that Text. A nonzero
 * segment size limits the row count, and its sign sets the direction: a negative size fetches rows
 * before a key, a positive one rows from it onward. Virtual-fetch key values and parent-link
 * values become placeholders named Param0, Param1 and so on, in the order CommandRowset fills
 * them. The clause fragments stay readable through properties so schema event handlers can see
 * them.
 */
using System;
using System.Collections;
using System.Globalization;
using C1.Data.SchemaObjects;

namespace C1.Data {
    // base rowset class for SQL-based readers
    internal abstract class SqlRowsetBase : TableBuilder {
        // ADO.NET command parts
        protected bool IsSqlGenerated;
        /// <summary>
        /// Set while building WHERE when no row can precede a NULL key; fetching then returns false
        /// without running a command.
        /// </summary>
        protected bool NoMoreRows;
        /// <summary>
        /// Full statement text; a derived class may replace it with text supplied from outside.
        /// </summary>
        protected string SqlText = "";
        protected string SelectList = "";
        protected string FromClause = "";
        protected string WhereClause = "";
        protected string OrderByClause = "";

        internal SqlRowsetBase(RowsetFetcher rowsetReader, TableBuilder parent,
            FilterConditions filter, VirtualFetchInfo virtInfo, int segmentSize, int depth)
            : base(rowsetReader, parent, filter, virtInfo, segmentSize, depth) {
        }

        internal override FieldCollectionHolder CreateRelatedRowset(TableView table, FieldCollectionHolder dataView, ViewRelation viewRelation) {
            return new SqlDataView(this, table, (SqlDataView)dataView, viewRelation);
        }

        // returns whether the field is fetched by the query or has a database name
        internal override bool IsSelectable(RowField field) {
            // A field counts as selectable if it has a reader ordinal or at least a database name
            // to look up by.
            return field.Ordinal != -1 || field.DatabaseName.Length != 0;
        }

        internal override void PrepareQuery() {
            // Derived readers call this only when the SQL is to be generated rather than supplied.
            BuildSqlText();
        }

        // breaks the command down into parts
        internal void BuildSqlText() {
            // run checks
            IsSqlGenerated = true;
            // Order matters: aliases must be final before field Text is built, and WHERE and ORDER
            // BY read the Text and Ordinal set by CheckFieldLists.
            CheckNames();
            CheckFieldLists();
            CheckTables();
            CheckWhere();
            CheckOrderBy();

            // create SQLStatement string
            SqlText = "SELECT ";
            // TOP or FIRST_ROWS
            if (_segmentSize != 0)
            {
                // The sign only sets direction, so -50 and 50 both fetch 50 rows; the reversed
                // order comes from CheckOrderBy.
                int segmentSizeAbs = _segmentSize > 0 ? _segmentSize : -_segmentSize;
                // With SqlSyntaxEnum.Oracle a hint is added instead of TOP, so no row count
                // appears in the statement.
                if (_rowsetReader.Connection.SqlInfo.Syntax == SqlSyntaxEnum.Oracle)
                {
                    SqlText += "/*+ FIRST_ROWS */ ";
                }
                else
                {
                    SqlText += "TOP " + segmentSizeAbs.ToString(CultureInfo.InvariantCulture) + " ";
                }
            }
            // Example result: SELECT TOP 50 t.a, t.b FROM tbl t WHERE (...) ORDER BY t.a.
            SqlText += SelectList + " FROM " + FromClause;
            if (WhereClause.Length != 0)
                SqlText += " WHERE " + WhereClause;
            if (OrderByClause.Length != 0)
                SqlText += " ORDER BY " + OrderByClause;
        }

        // field lists
        private void CheckFieldLists() {
            // clean the select list
            SelectList = "";

            // collect the fields of all tables
            ArrayList fieldsToAdd = new ArrayList();
            foreach (SqlDataView td in _tableDescriptors) {
                foreach (RowField field in td.Fields) {
                    fieldsToAdd.Add(field);
                }
            }

            // add the fields that should be added to the SELECT instruction
            int selectedFieldCount = 0;
            foreach (RowField field in fieldsToAdd) {
                // Ordinals are reset on each build; a field without a database name keeps -1 and
                // is left out of the list.
                field.Ordinal = -1;
                string fieldName = field.DatabaseName;
                if (fieldName.Length != 0) {
                    AddQuotesToName(ref fieldName);
                    if (selectedFieldCount != 0)
                        SelectList += ", ";
                    // Text is the alias-qualified, quoted column expression, reused later by
                    // joins, conditions and ORDER BY.
                    field.Text = ((SqlDataView)field.Owner).Alias + "." + fieldName;
                    SelectList += field.Text;
                    // Ordinal equals the column's position in the select list, which is its index
                    // in the data reader.
                    field.Ordinal = selectedFieldCount;
                    selectedFieldCount += 1;
                }
            }
        }

        // table list in the selector
        private void CheckTables() {
            FromClause = "";

            // non-standard syntax: just a comma-separated list, joins go to the WHERE clause
            if (_rowsetReader.Connection.SqlInfo.Syntax != SqlSyntaxEnum.Unknown) {
                for (int tableIndex = 0; tableIndex < _tableDescriptors.Count; tableIndex++) {
                    SqlDataView td = GetNode(tableIndex);
                    if (tableIndex > 0) {
                        FromClause += ", ";
                    }
                    FromClause += GetTableClause(td);
                }
                return;
            }

            for (int tableIndex = 0; tableIndex < _tableDescriptors.Count; tableIndex++) {
                SqlDataView td = GetNode(tableIndex);

                // need to wrap the FROM clause in parentheses to make Access happy:
                // FROM (table1 INNER JOIN table2 ON table1.x = table2.y) INNER JOIN table3 ON ...
                if (tableIndex > 1) {
                    // Example with three tables: "(a INNER JOIN b ON (...))" is wrapped before "
                    // INNER JOIN c ON (...)" is appended.
                    FromClause = "(" + FromClause + ")";
                }
                if (tableIndex != 0) {
                    // A LEFT OUTER JOIN is used only when the relation asks for an outer join and
                    // is many-to-one; every other link is an inner join.
                    if (td.JoinRelation.OuterJoinInManyToOne && td.JoinRelation.Cardinality == RelationCardinalityEnum.ManyToOne) {
                        FromClause += " LEFT OUTER JOIN ";
                    }
                    else {
                        FromClause += " INNER JOIN ";
                    }
                }
                FromClause += GetTableClause(td);
                if (tableIndex != 0) {
                    // The join condition compares the parent's field Text with the child's; a
                    // relation with no field pairs fails.
                    string joinClause = GetParentLinkExpression(td, false);
                    if (joinClause.Length == 0)
                        throw new DbAccessException(ErrorMessages.TableHasNoRelationToParent + td.Relation.Name);
                    FromClause += " ON (" + joinClause + ")";
                }
            }
        }

        protected SqlDataView GetNode(int index) {
            return (SqlDataView)_tableDescriptors[index];
        }

        // table name with its alias
        private string GetTableClause(SqlDataView td) {
            // need table name to continue
            string tableName = td.TableName;
            // A descriptor with no table name cannot go into the statement, so it fails here.
            if (tableName.Length == 0) {
                throw new DbAccessException(ErrorMessages.EmptyTableName + td.Table.Name);
            }
            AddQuotesToName(ref tableName);
            string tableClause = tableName;
            if (_rowsetReader.Connection.SqlInfo.AddAsToTableAlias)
                tableClause += " AS ";
            tableClause += " " + td.Alias;
            return tableClause;
        }

        // OrderBy clause
        private void CheckOrderBy() {
            // clean the order by variable
            OrderByClause = "";

            FieldDescriptorSet sorts = new FieldDescriptorSet(_rowsetReader.RootView);
            // The sort comes from the filter conditions; with none it falls back to the primary
            // key, and with neither no ORDER BY is written.
            string sort = FilterConditions.ResolveFillSort(_filter, _rowsetReader.TableView);
            if (sort.Length != 0) {
                sorts.AddSortFields(sort);
            }
            if (sorts.Count == 0) {
                // need to build sorts from primary key
                RowsetField[] keyColumns = _rowsetReader.RootView.PrimaryKey;
                if (keyColumns == null || keyColumns.Length == 0) {
                    return;
                }
                foreach (RowsetField keyColumn in keyColumns) {
                    sorts.AddField(keyColumn.FieldName, false);
                }
            }
            foreach (SortDescriptor sd in sorts) {
                // Sort entries that do not resolve to a view field are skipped here, while
                // CheckWhere rejects them for virtual fetches.
                if (sd.FieldIndex != -1) {
                    RowsetField field = _rowsetReader.RootView.Fields[sd.FieldIndex];
                    TableViewField tableViewField = field.SchemaField as TableViewField;
                    if (tableViewField != null) {
                        RowField rowField = FindRootField(tableViewField);
                        // Only fields present in the select list, with non-blank Text, can be
                        // ordered by.
                        if (rowField != null && rowField.Text.Trim().Length != 0) {
                            if (OrderByClause.Length != 0) {
                                OrderByClause += ", ";
                            }
                            OrderByClause += rowField.Text;
                            // A negative segment flips each direction, e.g. an ascending sort with
                            // segment -20 becomes DESC, so the 20 rows just before the key come
                            // first.
                            if (_segmentSize >= 0 && sd.Descending || _segmentSize < 0 && !sd.Descending)
                                OrderByClause += " DESC";
                        }
                    }
                }
            }
        } // OrderBy clause

        // Where clause
        private void CheckWhere() {
            // clean the where variable
            WhereClause = "";

            // One counter numbers parent-link and key placeholders, so their order must match the
            // parameters FetchNext appends.
            int paramCount = 0;

            // link to the parent row, if parent is set
            string parentLink = "";
            SqlDataView root = GetNode(0);
            if (_parent != null && root.Parent != null) {
                for (int n = 0; n < root.RelationFields.Count; n++) {
                    // Each child relation field is compared to a placeholder that FetchNext fills
                    // with the parent row's value.
                    RowField field = FindField(root.RelationFields[n].ChildField, root.FieldSource);
                    if (parentLink.Length != 0) {
                        parentLink += " AND ";
                    }
                    parentLink += field.Text + " = " +
                        _rowsetReader.Connection.GetSqlParamName(paramCount, "Param" + paramCount.ToString(CultureInfo.InvariantCulture));
                    paramCount += 1;
                }
                if (parentLink.Length != 0) {
                    WhereClause += "(" + parentLink + ")";
                }
            }

            // apply virtInfo, if passed
            if (_virtInfo != null && _depth != 0) {
                FieldDescriptorSet virtSortDescriptors = new FieldDescriptorSet(_rowsetReader.RootView);
                virtSortDescriptors.AddSortFields(_virtInfo.Sort);
                if (virtSortDescriptors.Count == 0) {
                    // need to build virtSortDescriptors from primary key
                    RowsetField[] keyColumns = _rowsetReader.RootView.PrimaryKey;
                    // Every key column needs a value, so the key length must equal the KeyValue
                    // count.
                    if (keyColumns == null || keyColumns.Length != _virtInfo.KeyValue.Count) {
                        throw new SchemaException(ErrorMessages.PrimaryKeyNotAvailable,
                            _rowsetReader.RootView.SchemaEntity.Name, _rowsetReader.RootView.SchemaEntity.GetType());
                    }
                    foreach (RowsetField keyColumn in keyColumns) {
                        virtSortDescriptors.AddField(keyColumn.FieldName, false);
                    }
                }
                else {
                    // check if all sort columns have been found
                    if (virtSortDescriptors.Count != _virtInfo.KeyValue.Count) {
                        throw new SchemaException(ErrorMessages.SortNotMatchingKey, _rowsetReader.RootView.SchemaEntity.Name,
                            _rowsetReader.RootView.SchemaEntity.GetType());
                    }
                    foreach (SortDescriptor sd in virtSortDescriptors) {
                        if (sd.FieldIndex == -1) {
                            throw new SchemaException(ErrorMessages.SortNotMatchingKey, _rowsetReader.RootView.SchemaEntity.Name,
                                _rowsetReader.RootView.SchemaEntity.GetType());
                        }
                    }
                }

                // positive segment size means fetch subsequent records, negative means previous records
                for (int sortIndex = 0; sortIndex < _depth; sortIndex++) {
                    SortDescriptor sd = virtSortDescriptors[sortIndex];
                    TableViewField tableViewField = _rowsetReader.RootView.Fields[sd.FieldIndex].SchemaField as TableViewField;
                    RowField field = tableViewField == null ? null : FindRootField(tableViewField);
                    if (field == null) {
                        throw new SchemaException(ErrorMessages.PrimaryKeyNotAvailable,
                            _rowsetReader.RootView.SchemaEntity.Name, _rowsetReader.RootView.SchemaEntity.GetType());
                    }
                    object keyFieldValue = _virtInfo.KeyValue[sortIndex];
                    bool isNullValue = TextHelper.IsEmpty(keyFieldValue);

                    bool greater = true;
                    if (sortIndex != _depth - 1) {
                        WhereClause += WhereClause.Length != 0 ? " AND (" : "(";
                        WhereClause += field.Text + (isNullValue ? " IS NULL " : " = ");
                    }
                    else {
                        // select proper operator (<,>,<=,>=) or IS [NOT] NULL for the last key field
                        greater = sd.Descending;
                        bool strict = true;
                        // Equality is allowed only when the full key is used, so a forward fetch
                        // includes the key row itself; a shorter key moves strictly past its
                        // prefix.
                        if (_segmentSize > 0) {
                            greater = !sd.Descending;
                            if (_depth == _virtInfo.KeyValue.Count) {
                                strict = false;
                            }
                        }

                        // NULL is treated as the lowest value, so ">= NULL" holds for every row
                        // and the column adds no condition; continue also skips the closing
                        // parenthesis because none was opened.
                        if (isNullValue && !strict) {
                            if (greater) {
                                continue;
                            }
                        }

                        if (isNullValue) {
                            // break leaves the clause without this column's condition; NoMoreRows
                            // makes FetchNext return before executing.
                            if (strict && !greater) {
                                // nothing precedes a NULL key value
                                NoMoreRows = true;
                                break;
                            }
                        }

                        WhereClause += WhereClause.Length != 0 ? " AND (" : "(";
                        WhereClause += field.Text;

                        // Remaining NULL cases: strict and greater gives IS NOT NULL, non-strict
                        // and not greater gives IS NULL.
                        if (isNullValue) {
                            if (greater) {
                                WhereClause += " IS NOT NULL ";
                            }
                            else {
                                WhereClause += " IS NULL ";
                            }
                        }
                        else if (greater) {
                            WhereClause += strict ? " > " : " >= ";
                        }
                        else {
                            WhereClause += strict ? " < " : " <= ";
                        }
                    }

                    // Only non-NULL values take a placeholder, which matches FetchNext skipping
                    // parameters for empty key values.
                    if (!isNullValue) {
                        WhereClause += " " + _rowsetReader.Connection.GetSqlParamName(paramCount,
                            "Param" + paramCount.ToString(CultureInfo.InvariantCulture));
                        paramCount += 1;

                        // make sure we return nulls as well
                        if (!greater && field.Field.AllowDbNull) {
                            WhereClause += " OR " + field.Text + " IS NULL";
                        }
                    }

                    WhereClause += ")";
                }
            }

            // special instructions for non-standard joins
            if (_rowsetReader.Connection.SqlInfo.Syntax != SqlSyntaxEnum.Unknown) {
                // For named syntaxes the join conditions that CheckTables left out of FROM are
                // added here, with the Oracle "(+)" marker where an outer join is needed.
                for (int tableIndex = 1; tableIndex < _tableDescriptors.Count; tableIndex++) {
                    SqlDataView td = GetNode(tableIndex);
                    string join = GetParentLinkExpression(td, true);
                    if (join.Length == 0)
                        throw new DbAccessException(ErrorMessages.TableHasNoRelationToParent + td.Relation.Name);
                    join = "(" + join + ")";
                    if (WhereClause.Length != 0)
                        WhereClause += " AND ";
                    WhereClause += join;
                }
            }

            // wire up custom conditions
            foreach (FilterCondition fc in _filter) {
                // Skipped: conditions flagged custom, conditions for another view, and empty ones.
                if (fc.IsCustom || fc.TableView != _rowsetReader.TableView || fc.ConditionText.Length == 0)
                    continue;
                fc.hasCustomSort = true;

                // Translate Filter string to SQL expression
                bool correct = true;
                string text = fc.ConditionText;
                string result = "";
                bool strConst = false;
                // Copies the condition text, passing quoted string constants through as they are
                // and replacing each [field] with its column expression. Example: "[Name] =
                // 'it''s'" becomes "t.Name = 'it''s'".
                for (int charIndex = 0; correct && charIndex < text.Length; charIndex++) {
                    char ch = text[charIndex];
                    char chNext = charIndex == text.Length - 1 ? '\0' : text[charIndex + 1];
                    if (ch == '\'') {
                        // watch for [''] - it's a quote inside a string constant instead of start or end
                        if (chNext == '\'') {
                            result += ch; // keep the quote in the expression and step further
                            charIndex++;
                        }
                        else {
                            strConst = !strConst;
                        }
                        result += ch;
                    }
                    else if (strConst) {
                        // add the character as is and proceed with others in the loop
                        result += ch;
                    }
                    else if (ch == '[') {
                        // check brackets for column names
                        int checkIndex = ComponentNamer.SkipSpaces(text, charIndex + 1);
                        bool found = false;
                        foreach (TableViewField vf in _rowsetReader.TableView.Fields) {
                            // The name is matched case-insensitively as a prefix at that position;
                            // it counts only if a closing bracket follows, allowing spaces.
                            if (text.Length - checkIndex >= vf.Name.Length &&
                                string.Compare(vf.Name, text.Substring(checkIndex, vf.Name.Length), true, CultureInfo.InvariantCulture) == 0) {
                                int rightBracketIndex = ComponentNamer.SkipSpaces(text, checkIndex + vf.Name.Length);
                                if (rightBracketIndex < text.Length && text[rightBracketIndex] == ']') {
                                    // found a bracketed field name, substitute it with field expression
                                    for (int tableIndex = 0; tableIndex < _tableDescriptors.Count; tableIndex++) {
                                        SqlDataView td = GetNode(tableIndex);
                                        // The first table descriptor holding the field supplies
                                        // its expression; a field with no database name cannot be
                                        // expressed in SQL.
                                        RowField rowField = FindViewField(vf, td.FieldSource);
                                        if (rowField != null) {
                                            if (rowField.DatabaseName.Length == 0) {
                                                throw new DbAccessException(ErrorMessages.NoFieldExpressionInReader + rowField.Field.Name);
                                            }
                                            result += rowField.Text;
                                            found = true;
                                            charIndex = rightBracketIndex;
                                            break;
                                        }
                                    }
                                    if (found) {
                                        break;
                                    }
                                }
                            }
                        }
                        // field not found
                        if (!found) {
                            // An unknown bracketed name stops the translation, and this condition
                            // is left out of the WHERE clause.
                            correct = false;
                        }
                    }
                    else {
                        result += ch;
                    }
                }

                // apply SQL condition to where clause
                if (correct) {
                    // isResolved marks conditions the database now applies; an empty translation
                    // adds nothing to the clause.
                    fc.isResolved = true;
                    if (result.Length != 0) {
                        if (WhereClause.Length != 0) {
                            WhereClause += " AND ";
                        }
                        WhereClause += "(" + result + ")";
                    }
                }
            }   // wire up conditions
        } // Where clause

        // return SQL condition expression for joining given table to parent
        private string GetParentLinkExpression(SqlDataView td, bool oldStyleOuterJoin) {
            // Builds "parent.x = child.y AND ..." for every relation field pair; both fields must
            // be present in the descriptors.
            string joinClause = "";
            for (int pos = 0; pos < td.RelationFields.Count; pos++) {
                if (pos != 0)
                    joinClause += " AND ";
                RowField parentField = FindField(td.RelationFields[pos].ParentField, td.Parent.FieldSource);
                RowField childField = FindField(td.RelationFields[pos].ChildField, td.FieldSource);
                if (parentField == null || childField == null)
                    throw new DbAccessException(ErrorMessages.CannotRestoreRelation + td.Relation.Name);
                joinClause += parentField.Text + " = " + childField.Text;
                if (oldStyleOuterJoin && td.JoinRelation.OuterJoinInManyToOne && (td.JoinRelation.Cardinality == RelationCardinalityEnum.ManyToOne) &&
                    (_rowsetReader.Connection.SqlInfo.Syntax == SqlSyntaxEnum.Oracle)) {
                    // The Oracle "(+)" marker goes on the child side only for outer many-to-one
                    // joins written in the WHERE clause.
                    joinClause += " (+)";
                }
            }
            return joinClause;
        }

        // tables naming
        private void CheckNames() {
            // add quotation marks to the table aliases if needed
            for (int i = 0; i < _tableDescriptors.Count; i++) {
                SqlDataView td = GetNode(i);
                // An empty alias fails; otherwise it is quoted if it is not a simple identifier.
                string tableName = td.Alias;

                // check for empty name
                if (tableName.Length == 0)
                    throw new DbAccessException(ErrorMessages.BadTableAtIndex + td.OriginalName);

                // quote it, if it's not a valid simple identifier
                AddQuotesToName(ref tableName);
                td.Alias = tableName;
            }

            // autorename: append "_1", "_2" and so on, if some alias is met several times
            for (int currIndex = 0; currIndex < _tableDescriptors.Count; currIndex++) {
                SqlDataView currTable = GetNode(currIndex);
                string baseName = currTable.Alias;
                int counter = 1;
                // Duplicates are compared without regard to case. Example: three "Orders" aliases
                // become Orders, Orders_1 and Orders_2; the third tries Orders_1 first, collides
                // again and then takes Orders_2.
                bool attachCounter = true;
                while (attachCounter) {
                    // find a same-named table
                    attachCounter = false;
                    for (int lookupIndex = 0; lookupIndex < currIndex; lookupIndex++) {
                        SqlDataView lookupTable = GetNode(lookupIndex);
                        if (string.Compare(currTable.Alias, lookupTable.Alias, true, CultureInfo.InvariantCulture) == 0) {
                            // same-named table found - append number
                            // strip the quotes if the name was quoted initially
                            bool wasQuoted = baseName.Length > 2 && baseName[0] == LeftNameQuotationMark[0];
                            if (wasQuoted) {
                                baseName = baseName.Substring(1, baseName.Length - 2);
                            }
                            currTable.Alias = baseName + "_" + counter.ToString(CultureInfo.InvariantCulture);
                            // restore the quoted base name, and quote the new alias as it was
                            if (wasQuoted) {
                                currTable.Alias = LeftNameQuotationMark + currTable.Alias + RightNameQuotationMark;
                                baseName = LeftNameQuotationMark + baseName + RightNameQuotationMark;
                            }
                            // start another attempt
                            counter += 1;
                            attachCounter = true;
                            break;
                        }
                    }
                }
            }
        }

        // adds quote marks to name
        private void AddQuotesToName(ref string name) {
            // Quote marks and the always-escape setting come from the connection's SqlInfo.
            QuoteIfNeeded(ref name, LeftNameQuotationMark, RightNameQuotationMark, _rowsetReader.Connection.SqlInfo.AlwaysEscapeNames);
        }

        internal static void QuoteIfNeeded(ref string name, string left, string right, bool alwaysEscapeNames) {
            // already quoted or qualified names stay as they are
            if (name.IndexOf(left) != -1 || name.IndexOf('.') != -1) {
                return;
            }

            // With alwaysEscapeNames every name is quoted; otherwise only names that are not valid
            // identifiers, e.g. "Order Details" with its space.
            bool isSimpleName = !alwaysEscapeNames;

            // check if it's a valid simple identifier
            for (int pos = 0; isSimpleName && pos < name.Length; pos++)
                if ((pos == 0 && !ComponentNamer.IsValidIdentifierFirstLetter(name[0])) || !ComponentNamer.IsValidIdentifierNonFirstLetter(name[pos]))
                    isSimpleName = false;

            // add left and right quotes if needed
            if (!isSimpleName)
                name = left + name + right;
        }

        private string LeftNameQuotationMark {
            get {
                return _rowsetReader.Connection.SqlInfo.LeftNameQuotationMark;
            }
        }

        private string RightNameQuotationMark {
            get {
                return _rowsetReader.Connection.SqlInfo.RightNameQuotationMark;
            }
        }

        /// <summary>
        /// These fragments are passed to OnAfterGenerateSql along with the full SqlText.
        /// </summary>
        internal string SelectListSql {
            get {
                return SelectList;
            }
        }

        internal string FromClauseSql {
            get {
                return FromClause;
            }
        }

        internal string WhereClauseSql {
            get {
                return WhereClause;
            }
        }

        internal string OrderByClauseSql {
            get {
                return OrderByClause;
            }
        }
    }
}
