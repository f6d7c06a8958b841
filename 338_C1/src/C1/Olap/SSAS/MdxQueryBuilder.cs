/*
 * Turns the OLAP engine's row, column, value and filter field lists into one MDX SELECT statement
 * for Analysis Services. The outer axes show the fields' members using NON EMPTY, HIERARCHIZE and
 * CrossJoin. The FROM target becomes a subselect when field filters produce member sets, and a
 * WHERE slicer holds the first filter field's selection plus the measure when there is exactly one
 * value field. Filters become explicit member lists matched by caption, or Filter() expressions
 * over a hierarchy's main level. Because the text helpers ignore empty parts, absent clauses leave
 * no stray commas or brackets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.AnalysisServices.AdomdClient;
using C1.Olap;

namespace C1.Olap.SSAS
{
    /// <summary>
    /// Keeps no query text between calls: each BuildQuery call rebuilds every clause from the
    /// engine's current field lists.
    /// </summary>
    internal sealed class MdxQueryBuilder
    {
        /// <summary>
        /// Engine that supplies RowFields, ColumnFields, ValueFields, FilterFields and the Cube
        /// name; every field read from those lists is cast to ComputedField.
        /// </summary>
        private C1OlapEngine _viewDefinition;
        private SSASQueryType _queryType;


        public MdxQueryBuilder(C1OlapEngine viewDefinition)
        {
            // A null engine is rejected up front because every build step dereferences it.
            if (viewDefinition == null)
            {
                throw new ArgumentNullException("viewDefinition");
            }

            this._viewDefinition = viewDefinition;
        }

        /// <summary>
        /// The result has the shape SELECT &lt;axes&gt; FROM &lt;cube or subselect&gt;[ WHERE
        /// &lt;slicer&gt;] CELL PROPERTIES VALUE, FORMAT_STRING.
        /// </summary>
        public string BuildQuery()
        {
            return BuildQuery(SSASQueryType.Value);
        }

        private string BuildQuery(SSASQueryType queryType)
        {
            this._queryType = queryType;


            QueryTextBuilder queryBuilder = new QueryTextBuilder();

            string axisQuery = BuildAxisQuery(this._viewDefinition.ValueFields, this._viewDefinition.FilterFields);

            queryBuilder.Append("SELECT ");
            queryBuilder.Append(BuildAxisQueryForRowsAndCols());
            queryBuilder.Append(" FROM ");
            // The slicer text already begins with " WHERE " or is empty, so it is concatenated
            // directly after the cube or subselect with no separator.
            queryBuilder.Append(BuildCubeQueryForRowsAndCols() + axisQuery);

            // Specify additional cell properties
            queryBuilder.Append(" CELL PROPERTIES VALUE, FORMAT_STRING");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Builds the WHERE slicer from the first filter field's selected members and, with exactly
        /// one value field, that measure set. Example: one measure [Measures].[Sales] and a filter
        /// selecting members m1 and m2 gives " WHERE ({m1,m2},{[Measures].[Sales]})".
        /// </summary>
        private string BuildAxisQuery(C1OlapFieldList valueFields, C1OlapFieldList filterFields)
        {
            // There is no WHERE clause when there are no filter fields and the number of
            // value fields isn't exactly one. With one measure and no filter, the result is "
            // WHERE ({[Measures].[X]})".
            if (valueFields.Count != 1 && filterFields.Count == 0)
            {
                return string.Empty;
            }

            QueryTextBuilder axisQuery = new QueryTextBuilder();

            string tmpAxisQuery = string.Empty;

            // Only the first filter field becomes a slicer tuple; later filter fields go to a
            // subselect axis in BuildSelectSetStringForRowsAndCols. Enclose yields nothing when
            // the field produces no member text, so no empty braces or comma appear.
            if (filterFields.Count > 0)
            {
                // Multiple selection is not supported
                ComputedField filterField = filterFields[0] as ComputedField;
                tmpAxisQuery += QueryTextBuilder.Enclose("{", BuildCubeQueryForFilter(filterField), "},");
            }

            // With several value fields the measures already sit on an axis, and with none there
            // is no measure to add, so only the filter set remains. Its trailing comma is trimmed,
            // and if it is empty Wrap adds no parentheses and the method returns an empty string.
            if (valueFields.Count != 1)
            {
                tmpAxisQuery = tmpAxisQuery.TrimEnd(',');
                axisQuery.Append(tmpAxisQuery);
                axisQuery.Wrap("(", ")");
            }
            else
            {
                axisQuery.Append(BuildAxisQueryForMeasures(valueFields));
                // The filter set, still ending in its comma, opens the tuple so the measure set
                // follows it inside the same parentheses; with no filter this is just
                // ({[Measures].[X]}).
                axisQuery.Wrap("(" + tmpAxisQuery, ")");
            }

            return axisQuery.Wrap(" WHERE ", "").ToString();
        }

        /// <summary>
        /// Returns "[Cube]" when no filtered set is produced, otherwise "(SELECT &lt;sets&gt; FROM
        /// [Cube])", a subselect that limits which members the outer query sees.
        /// </summary>
        private string BuildCubeQueryForRowsAndCols()
        {
            QueryTextBuilder cubeQuery = new QueryTextBuilder();

            // Format data for rows and columns.
            string setQuery = BuildSelectSetStringForRowsAndCols();
            cubeQuery.Append(setQuery);

            // The presence of set text decides both the SELECT/FROM framing and the enclosing
            // parentheses; the cube name is written in either case.
            bool hasSetQuery = (cubeQuery.Length > 0);
            if (hasSetQuery)
            {
                // Make 'SELECT' part.
                cubeQuery.Wrap("SELECT ", string.Empty);
                // Make 'FROM' part.
                cubeQuery.Append(" FROM ");
            }

            // Append cube name.
            cubeQuery.AppendFormat("[{0}]", this._viewDefinition.Cube);

            if (hasSetQuery)
            {
                // Insert parentheses.
                cubeQuery.Wrap("(", string.Empty);
                cubeQuery.Append(")");
            }

            return cubeQuery.ToString();
        }

        /// <summary>
        /// Gives each filtered set its own numbered axis in the order extra filter fields, values,
        /// columns, rows, with axisIndex counting up from 0 and a comma before every set after the
        /// first. Example: active filters on values and rows only give "(v) ON 0 ,(r) ON 1 ".
        /// </summary>
        private string BuildSelectSetStringForRowsAndCols()
        {
            QueryTextBuilder builder = new QueryTextBuilder();
            int axisIndex = 0;

            string queryForRows = BuildSelectSetForList(this._viewDefinition.RowFields);
            string queryForCols = BuildSelectSetForList(this._viewDefinition.ColumnFields);
            string queryForVals = BuildSelectSetForValues(this._viewDefinition.ValueFields);

            // With more than one filter field, the active ones after the first are gathered into a
            // temporary list; the first is left out because BuildAxisQuery puts it in the WHERE
            // slicer.
            if (this._viewDefinition.FilterFields.Count > 1)
            {
                C1OlapFieldList axisVirtual = new C1OlapFieldList(this._viewDefinition);
                for (int i = 0; i < this._viewDefinition.FilterFields.Count; i++)
                {
                    if (i > 0 && this._viewDefinition.FilterFields[i].Filter.IsActive)
                    {
                        axisVirtual.Add(this._viewDefinition.FilterFields[i]);
                    }
                }
                string sVirtualFilter = BuildSelectSetForList(axisVirtual);

                // If none of those fields yields member text, no axis number is used up.
                if (sVirtualFilter != string.Empty)
                {
                    sVirtualFilter = "(" + sVirtualFilter + ")";
                    sVirtualFilter = "" + sVirtualFilter + " ON " + axisIndex++ + " ";
                    builder.Append(sVirtualFilter);
                }
            }


            if (queryForVals != string.Empty)
            {
                queryForVals = "(" + queryForVals + ")";
                queryForVals = (axisIndex > 0 ? "," : "") + queryForVals + " ON " + axisIndex++ + " ";
                builder.Append(queryForVals);
            }

            if (queryForCols != string.Empty)
            {
                queryForCols = "(" + queryForCols + ")";
                queryForCols = (axisIndex > 0 ? "," : "") + queryForCols + " ON " + axisIndex++ + " ";

                builder.Append(queryForCols);
            }

            // Rows take the next axis if an earlier set was produced. Otherwise the row set
            // alone takes ON COLUMNS.
            if (queryForRows != string.Empty)
            {
                queryForRows = "(" + queryForRows + ")";
                if (axisIndex > 0)
                {
                    queryForRows = "" + "," + queryForRows + " ON " + axisIndex++ + " ";
                }
                else
                {
                    queryForRows = "" + queryForRows + " ON COLUMNS ";
                }

                builder.Append(queryForRows);

            }

            return builder.ToString();
        }

        /// <summary>
        /// Each field with a hierarchy contributes its filter set over the main level: the second
        /// level when the first is an All level and more levels exist, otherwise the first. Fields
        /// with an inactive filter or no matching members give empty text, which AppendItem skips
        /// without adding a comma.
        /// </summary>
        private string BuildSelectSetForList(C1OlapFieldList olapFields)
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            for (int i = 0; i < olapFields.Count; i++)
            {
                ComputedField olapField = olapFields[i] as ComputedField;

                if (olapField.Hierarchy != null)
                {
                    LevelCollection mainLevels = olapField.Hierarchy.Levels;
                    Level mainLevel = mainLevels.Count > 1 && mainLevels[0].LevelType == LevelTypeEnum.All ? mainLevels[1] : mainLevels[0];

                    QueryTextBuilder axis = BuildAxisQueryForFilter(olapField, mainLevel);

                    builder.AppendItem(QueryTextBuilder.ToText(axis));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Value-field filters are applied to the members of the first row field, or the first
        /// column field when there are no row fields, using that field's main level. With no such
        /// field, or one without a hierarchy, the value field adds nothing.
        /// </summary>
        private string BuildSelectSetForValues(C1OlapFieldList olapFields)
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            for (int i = 0; i < olapFields.Count; i++)
            {
                ComputedField olapField = olapFields[i] as ComputedField;
                // The axis field does not depend on the loop index, so every value field's
                // condition is evaluated over the same member set.
                ComputedField axisField = this._viewDefinition.RowFields.Count > 0
                    ? this._viewDefinition.RowFields[0] as ComputedField
                    : this._viewDefinition.ColumnFields.Count > 0 ? this._viewDefinition.ColumnFields[0] as ComputedField : null;

                if (axisField != null && axisField.Hierarchy != null)
                {
                    LevelCollection mainLevels = axisField.Hierarchy.Levels;
                    Level mainLevel = mainLevels.Count > 1 && mainLevels[0].LevelType == LevelTypeEnum.All ? mainLevels[1] : mainLevels[0];

                    // When the value field has no hierarchy, its Binding itself is compared, e.g.
                    // Filter(<level>.ALLMEMBERS,([Measures].[Sales])>1000) keeps the axis members
                    // whose sales exceed 1000.
                    QueryTextBuilder axis = BuildAxisQueryForFilter(olapField, mainLevel);

                    builder.AppendItem(QueryTextBuilder.ToText(axis));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns an empty builder when the field's filter is inactive. A custom filter becomes an
        /// MDX Filter() over mainLevel.ALLMEMBERS that uses only Condition1, and an operator not
        /// listed leaves the builder empty. Otherwise the selected captions are matched against the
        /// main level's members and their unique names are listed in braces.
        /// </summary>
        private QueryTextBuilder BuildAxisQueryForFilter(ComputedField olapField, Level mainLevel)
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            // Without a hierarchy the condition compares the Binding expression directly; with one
            // it compares each member's caption through CurrentMember.member_caption.
            bool isDimensionOnly = olapField.Hierarchy == null;
            string set = mainLevel.UniqueName + ".ALLMEMBERS";
            string caption = isDimensionOnly ? olapField.Binding : olapField.Binding + ".CurrentMember.member_caption";

            if (olapField.Filter.IsActive)
            {
                if (olapField.Filter.IsCustomFilterActive)
                {
                    switch (olapField.Filter.Condition1.Operator)
                    {
                        case ConditionOperator.BeginsWith:
                            // The length of the parameter text sets how many leading characters
                            // are compared: parameter "Bi" gives Left(caption,2)="Bi". Quotes
                            // inside the parameter are doubled by EscapeAndWrap.
                            builder.Append("Filter(", set, ",(Left(", caption, ",", olapField.Filter.Condition1.Parameter.ToString().Length.ToString(), ")=", QueryTextBuilder.EscapeAndWrap(olapField.Filter.Condition1.Parameter.ToString(), "\""), "))");
                            break;
                        case ConditionOperator.EndsWith:
                            builder.Append("Filter(", set, ",(Right(", caption, ",", olapField.Filter.Condition1.Parameter.ToString().Length.ToString(), ")=", QueryTextBuilder.EscapeAndWrap(olapField.Filter.Condition1.Parameter.ToString(), "\""), "))");
                            break;
                        // Against a hierarchy the comparison is on captions, so the parameter is
                        // always quoted; against a bare Binding a numeric parameter stays unquoted
                        // so it compares as a number.
                        case ConditionOperator.Equals:
                            if (isDimensionOnly)
                            {
                                builder.Append("Filter(", set, ",(", caption, ")=", FormatConditionValue(olapField.Filter.Condition1.Parameter), ")");
                            }
                            else
                            {
                                builder.Append("Filter(", set, ",(", caption, ")=", QueryTextBuilder.EscapeAndWrap(olapField.Filter.Condition1.Parameter.ToString(), "\""), ")");
                            }
                            break;
                        case ConditionOperator.NotEquals:
                            if (isDimensionOnly)
                            {
                                builder.Append("Filter(", set, ",(", caption, ")<>", FormatConditionValue(olapField.Filter.Condition1.Parameter), ")");
                            }
                            else
                            {
                                builder.Append("Filter(", set, ",(", caption, ")<>", QueryTextBuilder.EscapeAndWrap(olapField.Filter.Condition1.Parameter.ToString(), "\""), ")");
                            }
                            break;
                        case ConditionOperator.Contains:
                            // InStr from position 1 returns 0 when the text is absent, so >0 tests
                            // containment and the DoesNotContain case below tests =0.
                            builder.Append("Filter(", set, ",(InStr(1,", caption, ",", QueryTextBuilder.EscapeAndWrap(olapField.Filter.Condition1.Parameter.ToString(), "\""), ")>0))");
                            break;
                        case ConditionOperator.DoesNotContain:
                            builder.Append("Filter(", set, ",(InStr(1,", caption, ",", QueryTextBuilder.EscapeAndWrap(olapField.Filter.Condition1.Parameter.ToString(), "\""), ")=0))");
                            break;
                        // Ordering comparisons always go through FormatConditionValue, so a
                        // numeric parameter is written bare and anything else is compared as a
                        // quoted string.
                        case ConditionOperator.GreaterThan:
                            builder.Append("Filter(", set, ",(", caption, ")>", FormatConditionValue(olapField.Filter.Condition1.Parameter), ")");
                            break;
                        case ConditionOperator.LessThan:
                            builder.Append("Filter(", set, ",(", caption, ")<", FormatConditionValue(olapField.Filter.Condition1.Parameter), ")");
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            builder.Append("Filter(", set, ",(", caption, ")>=", FormatConditionValue(olapField.Filter.Condition1.Parameter), ")");
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            builder.Append("Filter(", set, ",(", caption, ")<=", FormatConditionValue(olapField.Filter.Condition1.Parameter), ")");
                            break;
                    }
                }
                else
                {
                    // Selected values are keyed by member caption, and a caption counts only when
                    // its value is true; members come out in the level's own order, not the
                    // dictionary's.
                    Dictionary<string, bool> oSelectedValues = olapField.Filter.GetSelectedValues();
                    if (oSelectedValues.Count > 0)
                    {
                        foreach (Member oMember in mainLevel.GetMembers())
                        {
                            if (oSelectedValues.ContainsKey(oMember.Caption) && oSelectedValues[oMember.Caption])
                            {
                                builder.AppendItem(oMember.UniqueName);
                            }
                        }
                    }
                    // If no member matched, the builder is still empty and Wrap adds no braces, so
                    // the field contributes nothing rather than an empty set.
                    builder.Wrap("{", "}");
                }
            }

            return builder;

        }

        /// <summary>
        /// Writes finite invariant-culture numbers bare and everything else as an escaped, quoted
        /// string. Examples: " 12.5 " becomes 12.5; "1,5" fails the parse because thousands
        /// separators are not allowed and is quoted; "NaN" parses but is rejected, so it is quoted
        /// too.
        /// </summary>
        private static string FormatConditionValue(object value)
        {
            string text = value.ToString();
            double number;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                && !double.IsNaN(number) && !double.IsInfinity(number))
            {
                return text.Trim();
            }
            return QueryTextBuilder.EscapeAndWrap(text, "\"");
        }

        /// <summary>
        /// Produces the slicer text for the first filter field: the comma-joined unique names of
        /// members whose captions are selected, or the field's Binding when its filter is inactive.
        /// A field without a hierarchy yields empty text, which BuildAxisQuery drops. Condition
        /// operators are not consulted here.
        /// </summary>
        private string BuildCubeQueryForFilter(ComputedField olapField)
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            if (olapField.Hierarchy != null)
            {
                LevelCollection mainLevels = olapField.Hierarchy.Levels;
                Level mainLevel = mainLevels.Count > 1 && mainLevels[0].LevelType == LevelTypeEnum.All ? mainLevels[1] : mainLevels[0];

                Dictionary<string, bool> oSelectedValues = olapField.Filter.GetSelectedValues();

                if (oSelectedValues.Count > 0)
                {
                    foreach (Member oMember in mainLevel.GetMembers())
                    {
                        if (oSelectedValues.ContainsKey(oMember.Caption) && oSelectedValues[oMember.Caption])
                        {
                            builder.AppendItem(oMember.UniqueName);
                        }
                    }
                }

                if (!olapField.Filter.IsActive)
                {
                    return olapField.Binding;
                }
                
            }
            return QueryTextBuilder.ToText(builder);
        }

        /// <summary>
        /// Builds the outer SELECT axes. A single axis has to be COLUMNS, so rows go ON COLUMNS
        /// only with no column fields and at most one value field. Example: one row field and two
        /// values give "NON EMPTY HIERARCHIZE({r.ALLMEMBERS}) ON ROWS,{m1,m2} ON COLUMNS".
        /// </summary>
        private string BuildAxisQueryForRowsAndCols()
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            string axis = BuildAxisQueryForRows(this._viewDefinition.RowFields);
            builder.AppendItem(axis);
            if (this._viewDefinition.RowFields.Count > 0)
            {
                if (this._viewDefinition.ColumnFields.Count > 0 || this._viewDefinition.ValueFields.Count > 1)
                {
                    builder.Append(" ON ROWS");
                }
                else
                {
                    builder.Append(" ON COLUMNS");
                }
            }

            axis = BuildAxisQueryForColumns(this._viewDefinition.ColumnFields);
            builder.AppendItem(axis);
            if (this._viewDefinition.ColumnFields.Count > 0)
            {
                builder.Append(" ON COLUMNS");
            }

            // Several measures with no column fields get their own COLUMNS axis; with column
            // fields they are cross-joined into that axis instead, and a single measure goes to
            // the WHERE slicer.
            if (this._viewDefinition.ValueFields.Count > 1 && this._viewDefinition.ColumnFields.Count == 0)
            {
                axis = BuildAxisQueryForMeasures(this._viewDefinition.ValueFields);
                builder.AppendItem(axis);
                builder.Append(" ON COLUMNS");
            }

            return QueryTextBuilder.ToText(builder);
        }

        /// <summary>
        /// Nests CrossJoin as each field after the first is added: fields A, B, C give NON EMPTY
        /// CrossJoin(CrossJoin(A,B),C), each letter being that field's HIERARCHIZE set. An empty
        /// list returns an empty string because Wrap skips empty text.
        /// </summary>
        private string BuildAxisQueryForRows(C1OlapFieldList olapFields)
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            for (int i = 0; i < olapFields.Count; i++)
            {
                ComputedField olapField = olapFields[i] as ComputedField;

                if ((olapField.DimensionType == DimensionType.Attribute) || (olapField.DimensionType == DimensionType.Hierarchy))
                {
                    builder.AppendItem(BuildDimensionHierarchyQuery(olapField));
                }

                if (i > 0)
                {
                    builder.Wrap("CrossJoin(", ")");
                }
            }

            builder.Wrap("NON EMPTY ", string.Empty);
            return builder.ToString();
        }

        /// <summary>
        /// Unlike the row axis, all column sets and, with several value fields, the measure set go
        /// into one flat CrossJoin call, e.g. CrossJoin(A,B,{m1,m2}); a lone column field with one
        /// or no measure is not wrapped.
        /// </summary>
        private string BuildAxisQueryForColumns(C1OlapFieldList olapFields)
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            for (int i = 0; i < olapFields.Count; i++)
            {
                ComputedField olapField = olapFields[i] as ComputedField;

                if ((olapField.DimensionType == DimensionType.Attribute) || (olapField.DimensionType == DimensionType.Hierarchy))
                {
                    builder.AppendItem(BuildDimensionHierarchyQuery(olapField));
                }
            }

            if ((this._viewDefinition.ValueFields.Count > 1) && (olapFields.Count > 0))
            {
                builder.AppendItem(BuildAxisQueryForMeasures(this._viewDefinition.ValueFields));
            }

            if (((this._viewDefinition.ValueFields.Count > 1) && (olapFields.Count > 0)) || olapFields.Count > 1)
            {
                builder.Wrap("CrossJoin(", ")");
            }

            builder.Wrap("NON EMPTY ", string.Empty);
            return builder.ToString();
        }

        /// <summary>
        /// For 'values'
        /// </summary>
        private string BuildAxisQueryForMeasures(C1OlapFieldList olapFields)
        {
            // Only Measure and Kpi fields are listed, comma-separated inside braces; if none
            // qualify, the result is an empty string, not {}.
            QueryTextBuilder builder = new QueryTextBuilder();

            foreach (ComputedField olapField in olapFields)
            {
                if ((olapField.DimensionType == DimensionType.Measure)
                    || (olapField.DimensionType == DimensionType.Kpi))
                {
                    builder.AppendWithSeparator(",", BuildMeasureQuery(olapField));
                }
            }

            builder.Wrap("{", "}");

            return QueryTextBuilder.ToText(builder);
        }

        /// <summary>
        /// Any other dimension type, such as a measure, yields an empty string, which the callers'
        /// AppendItem then skips.
        /// </summary>
        private string BuildDimensionHierarchyQuery(ComputedField olapField)
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            string binding = olapField.Binding;

            // Hierarchy and Attribute fields produce text, as HIERARCHIZE({b.ALLMEMBERS}).
            if (olapField.DimensionType == DimensionType.Hierarchy || olapField.DimensionType == DimensionType.Attribute)
            {
                builder.Append(binding);
                builder.Append(".ALLMEMBERS");
                builder.Wrap("{", "}");
                builder.Wrap("HIERARCHIZE(", ")");
            }
            return QueryTextBuilder.ToText(builder);
        }

        /// <summary>
        /// Returns the Binding unchanged for Measure and Kpi fields and an empty string for any
        /// other type.
        /// </summary>
        private string BuildMeasureQuery(ComputedField olapField)
        {
            QueryTextBuilder builder = new QueryTextBuilder();

            string binding = olapField.Binding;

            if ((olapField.DimensionType == DimensionType.Measure)
                || (olapField.DimensionType == DimensionType.Kpi))
            {
                builder.Append(binding);
            }

            return QueryTextBuilder.ToText(builder);
        }
    }
}
