/*
 * Builds the text of a single SELECT statement for a fetch from the table sources in the views
 * list. BuildQuery, run by Initialize, first resolves unique quoted aliases, then builds the
 * select list, which assigns each column its alias and position. Only then does it build the FROM,
 * WHERE and ORDER BY parts, which all refer to those aliases. The WHERE clause combines parent
 * join parameters, keyset paging conditions from the fetch info, join conditions for non-SQL2
 * syntax, and translated filter conditions. The parts are exposed separately and are also joined
 * into selectSql.
 */
using System;
using System.Collections;
using System.Globalization;
using C1.Data.SchemaObjects;

namespace C1.Data;

internal abstract class SelectStatementBuilder : QueryBuilderBase
{
	protected bool built;

	/// <summary>
	/// Set when the paging keys rule out every row.
	/// </summary>
	protected bool hasEmptyResult;

	protected string selectSql = "";

	protected string selectList = "";

	protected string fromSql = "";

	protected string whereSql = "";

	protected string orderBySql = "";

	internal SelectStatementBuilder(VirtualFetcher context, QueryBuilderBase parentBuilder, FilterConditions filters, VirtualFetchInfo fetchInfo, int topCount, int keyCount)
		: base(context, parentBuilder, filters, fetchInfo, topCount, keyCount)
	{
	}

	internal override TableSource CreateJoinedView(TableView tableView, TableSource parent, ViewRelation relation)
	{
		return new AliasedViewNode(this, tableView, (AliasedViewNode)parent, relation);
	}

	/// <summary>
	/// After BuildSelectList, a column with a select list position is selected; any other column is
	/// selected only if it has a database name.
	/// </summary>
	internal override bool IsColumnSelected(JoinField column)
	{
		if (column.SortOrder == -1)
		{
			return column.DbName.Length != 0;
		}
		return true;
	}

	internal override void Initialize()
	{
		BuildQuery();
	}

	internal void BuildQuery()
	{
		built = true;
		// Aliases must be resolved first, because the select list copies them into column aliases
		// and the later clauses read those column aliases.
		ResolveAliases();
		BuildSelectList();
		BuildFromClause();
		BuildWhereClause();
		BuildOrderByClause();
		selectSql = "SELECT ";
		// A negative topCount gives the same row limit and reverses the sort direction in
		// BuildOrderByClause; for example, -20 yields TOP 20. Oracle syntax gets an optimizer hint
		// instead, with no row limit in the text.
		if (topCount != 0)
		{
			int rowLimit = ((topCount <= 0) ? (-topCount) : topCount);
			if (context.Connection.SqlInfo.Syntax == SqlSyntaxEnum.Oracle)
			{
				selectSql += "/*+ FIRST_ROWS */ ";
			}
			else
			{
				selectSql = selectSql + "TOP " + rowLimit.ToString(CultureInfo.InvariantCulture) + " ";
			}
		}
		selectSql = selectSql + selectList + " FROM " + fromSql;
		if (whereSql.Length != 0)
		{
			selectSql = selectSql + " WHERE " + whereSql;
		}
		if (orderBySql.Length != 0)
		{
			selectSql = selectSql + " ORDER BY " + orderBySql;
		}
	}

	private void BuildSelectList()
	{
		selectList = "";
		ArrayList columns = new ArrayList();
		foreach (AliasedViewNode view in views)
		{
			foreach (JoinField field in view.Fields)
			{
				columns.Add(field);
			}
		}
		int index = 0;
		foreach (JoinField column in columns)
		{
			// Each column first gets SortOrder -1. Columns with an empty database name keep it and
			// are left out; the rest get alias.column and a 0-based position. For example, columns
			// A, unnamed and B in view T give T.A, T.B (quoted as needed) with positions 0, -1 and
			// 1.
			column.SortOrder = -1;
			string columnName = column.DbName;
			if (columnName.Length == 0)
			{
				continue;
			}
			QuoteIdentifier(ref columnName);
			if (index != 0)
			{
				selectList += ", ";
			}
			column.Alias = ((AliasedViewNode)column.Owner).Alias + "." + columnName;
			selectList += column.Alias;
			column.SortOrder = index;
			index++;
		}
	}

	private void BuildFromClause()
	{
		fromSql = "";
		// Non-SQL2 syntax lists the tables with commas, and their join conditions go into the
		// WHERE clause instead.
		if (context.Connection.SqlInfo.Syntax != SqlSyntaxEnum.SQL2)
		{
			for (int i = 0; i < views.Count; i++)
			{
				AliasedViewNode view = GetView(i);
				if (i > 0)
				{
					fromSql += ", ";
				}
				fromSql += GetTableReference(view);
			}
			return;
		}
		for (int j = 0; j < views.Count; j++)
		{
			AliasedViewNode joinedView = GetView(j);
			// From the third view on, the text built so far is wrapped in parentheses, for example
			// (A a INNER JOIN B b ON (...)) INNER JOIN C c ON (...).
			if (j > 1)
			{
				fromSql = "(" + fromSql + ")";
			}
			if (j != 0)
			{
				// Only a many-to-one relation marked for outer join becomes a LEFT OUTER JOIN.
				if (joinedView.ViewRelation.OuterJoinInManyToOne && joinedView.ViewRelation.Cardinality == RelationCardinalityEnum.ManyToOne)
				{
					fromSql += " LEFT OUTER JOIN ";
				}
				else
				{
					fromSql += " INNER JOIN ";
				}
			}
			fromSql += GetTableReference(joinedView);
			if (j != 0)
			{
				string condition = GetJoinCondition(joinedView, false);
				if (condition.Length == 0)
				{
					throw new DbAccessException(ResourceStrings.NoJoinConditionMessage + joinedView.SimpleRelation.Name);
				}
				fromSql = fromSql + " ON (" + condition + ")";
			}
		}
	}

	protected AliasedViewNode GetView(int index)
	{
		return (AliasedViewNode)views[index];
	}

	private string GetTableReference(AliasedViewNode view)
	{
		string tableName = view.TableName;
		// An empty table name throws instead of producing an empty FROM entry.
		if (tableName.Length == 0)
		{
			throw new DbAccessException(ResourceStrings.DbTableEmptyMessage + view.Table.Name);
		}
		QuoteIdentifier(ref tableName);
		string reference = tableName;
		if (context.Connection.SqlInfo.AddAsToTableAlias)
		{
			reference += " AS ";
		}
		reference = reference + " " + view.Alias;
		return reference;
	}

	private void BuildOrderByClause()
	{
		orderBySql = "";
		KeyIndex sortColumns = new KeyIndex(context.Rowset);
		// The fill sort from the filters takes precedence. Without it, the rowset's GetColumns
		// list is used in ascending order, and with neither, no ORDER BY is written.
		string sort = FilterConditions.ResolveFillSort(filters, context.TableView);
		if (sort.Length != 0)
		{
			sortColumns.SetSort(sort);
		}
		if (sortColumns.Count == 0)
		{
			EntityItem[] keyColumns = context.Rowset.GetColumns();
			if (keyColumns == null || keyColumns.Length == 0)
			{
				return;
			}
			foreach (EntityItem keyColumn in keyColumns)
			{
				sortColumns.Add(keyColumn.FieldName, false);
			}
		}
		foreach (IndexEntry sortColumn in sortColumns)
		{
			// Entries with no ordinal, no view field or no aliased column are skipped.
			if (sortColumn.GetOrdinal() == -1)
			{
				continue;
			}
			EntityItem rowsetField = context.Rowset.GetColumnList().GetItem(sortColumn.GetOrdinal());
			if (!(rowsetField.SchemaField() is TableViewField viewField))
			{
				continue;
			}
			JoinField column = FindColumnAcrossViews(viewField);
			if (column != null && column.Alias.Trim().Length != 0)
			{
				if (orderBySql.Length != 0)
				{
					orderBySql += ", ";
				}
				orderBySql += column.Alias;
				// A negative topCount flips every direction, so ascending columns get DESC and
				// descending ones lose it.
				if (topCount >= 0 && sortColumn.IsDescending() || topCount < 0 && !sortColumn.IsDescending())
				{
					orderBySql += " DESC";
				}
			}
		}
	}

	private void BuildWhereClause()
	{
		whereSql = "";
		int paramIndex = 0;
		string conditions = "";
		AliasedViewNode rootView = GetView(0);
		// For a nested builder, each join child column of the root view is compared to a
		// parameter. Numbering starts at 0 and continues into the key conditions below.
		if (parentBuilder != null && rootView.Parent != null)
		{
			for (int i = 0; i < rootView.JoinConditions.Count; i++)
			{
				JoinField column = FindColumn(rootView.JoinConditions[i].ChildField, rootView.TableView);
				if (conditions.Length != 0)
				{
					conditions += " AND ";
				}
				conditions = conditions + column.Alias + " = " + context.Connection.GetSqlParamName(paramIndex, "Param" + paramIndex.ToString(CultureInfo.InvariantCulture));
				paramIndex++;
			}
			if (conditions.Length != 0)
			{
				whereSql = whereSql + "(" + conditions + ")";
			}
		}
		// Keyset paging: the sort from the fetch info, or the GetColumns list by default, must
		// have one column per key value, and each sort column needs an ordinal; otherwise a
		// SchemaException is thrown.
		if (fetchInfo != null && keyCount != 0)
		{
			KeyIndex keySort = new KeyIndex(context.Rowset);
			keySort.SetSort(fetchInfo.Sort);
			if (keySort.Count == 0)
			{
				EntityItem[] keyColumns = context.Rowset.GetColumns();
				if (keyColumns == null || keyColumns.Length != fetchInfo.KeyValue.Count)
				{
					throw new SchemaException(ResourceStrings.VirtualPrimaryKeyMessage, context.Rowset.GetTable().Name, context.Rowset.GetTable().GetType());
				}
				EntityItem[] keyColumnList = keyColumns;
				foreach (EntityItem keyColumn in keyColumnList)
				{
					keySort.Add(keyColumn.FieldName, false);
				}
			}
			else
			{
				if (keySort.Count != fetchInfo.KeyValue.Count)
				{
					throw new SchemaException(ResourceStrings.VirtualSortFieldsMessage, context.Rowset.GetTable().Name, context.Rowset.GetTable().GetType());
				}
				foreach (IndexEntry item in keySort)
				{
					if (item.GetOrdinal() == -1)
					{
						throw new SchemaException(ResourceStrings.VirtualSortFieldsMessage, context.Rowset.GetTable().Name, context.Rowset.GetTable().GetType());
					}
				}
			}
			for (int j = 0; j < keyCount; j++)
			{
				IndexEntry sortColumn = keySort.GetItem(j);
				EntityItem rowsetField = context.Rowset.GetColumnList().GetItem(sortColumn.GetOrdinal());
				JoinField keyField = ((!(rowsetField.SchemaField() is TableViewField viewField)) ? null : FindColumnAcrossViews(viewField));
				if (keyField == null)
				{
					throw new SchemaException(ResourceStrings.VirtualPrimaryKeyMessage, context.Rowset.GetTable().Name, context.Rowset.GetTable().GetType());
				}
				object keyValue = fetchInfo.KeyValue[j];
				bool isNull = DbValueHelper.IsNullOrEmptyValue(keyValue);
				bool greaterThan = true;
				// Every key column except the last must equal its key value, or be NULL when that
				// value is null.
				if (j != keyCount - 1)
				{
					whereSql += ((whereSql.Length != 0) ? " AND (" : "(");
					whereSql = whereSql + keyField.Alias + (isNull ? " IS NULL " : " = ");
				}
				else
				{
					// The last key gets a range test. Without a positive topCount, it is
					// greater-than for a descending sort and exclusive. With a positive topCount,
					// it is greater-than for an ascending sort, and inclusive when keyCount covers
					// all the key values.
					greaterThan = sortColumn.IsDescending();
					bool exclusive = true;
					if (topCount > 0)
					{
						greaterThan = !sortColumn.IsDescending();
						if (keyCount == fetchInfo.KeyValue.Count)
						{
							exclusive = false;
						}
					}
					// An inclusive greater-than bound on null would match every row, so no
					// condition is written.
					if (isNull && !exclusive && greaterThan)
					{
						continue;
					}
					// An exclusive less-than bound on null matches nothing, so the result is
					// flagged empty and the loop stops.
					if (isNull && exclusive && !greaterThan)
					{
						hasEmptyResult = true;
						break;
					}
					whereSql += ((whereSql.Length != 0) ? " AND (" : "(");
					whereSql += keyField.Alias;
					if (isNull)
					{
						if (greaterThan)
						{
							whereSql += " IS NOT NULL ";
						}
						else
						{
							whereSql += " IS NULL ";
						}
					}
					else if (greaterThan)
					{
						whereSql += (exclusive ? " > " : " >= ");
					}
					else
					{
						whereSql += (exclusive ? " < " : " <= ");
					}
				}
				if (!isNull)
				{
					whereSql = whereSql + " " + context.Connection.GetSqlParamName(paramIndex, "Param" + paramIndex.ToString(CultureInfo.InvariantCulture));
					paramIndex++;
					// Less-than ranges on nullable fields also include NULL keys. For example,
					// keys (10, 'X') with an ascending sort, topCount 50 and keyCount 2 give (k1 =
					// parameter 0) AND (k2 >= parameter 1).
					if (!greaterThan && keyField.Field.AllowDbNull)
					{
						whereSql = whereSql + " OR " + keyField.Alias + " IS NULL";
					}
				}
				whereSql += ")";
			}
		}
		// Non-SQL2 syntax carries every join here; GetJoinCondition adds the Oracle outer join
		// marker where it applies.
		if (context.Connection.SqlInfo.Syntax != SqlSyntaxEnum.SQL2)
		{
			for (int k = 1; k < views.Count; k++)
			{
				AliasedViewNode joinedView = GetView(k);
				string joinText = GetJoinCondition(joinedView, true);
				if (joinText.Length == 0)
				{
					throw new DbAccessException(ResourceStrings.NoJoinConditionMessage + joinedView.SimpleRelation.Name);
				}
				joinText = "(" + joinText + ")";
				if (whereSql.Length != 0)
				{
					whereSql += " AND ";
				}
				whereSql += joinText;
			}
		}
		foreach (FilterCondition condition in filters)
		{
			// Only non-custom filters on this table view that have text are used. Each one is
			// marked loaded, but it is marked dirty and appended only if every bracketed name
			// translates.
			if (condition.IsCustom || condition.TableView != context.TableView || condition.ConditionText.Length == 0)
			{
				continue;
			}
			condition.isLoaded = true;
			bool translated = true;
			string conditionText = condition.ConditionText;
			string sqlText = "";
			bool inQuotes = false;
			for (int l = 0; translated && l < conditionText.Length; l++)
			{
				char c = conditionText[l];
				char next = ((l == conditionText.Length - 1) ? '\0' : conditionText[l + 1]);
				// Quoted literals are copied verbatim; a doubled quote is copied as two quotes
				// without toggling the quoted state.
				if (c == '\'')
				{
					if (next == '\'')
					{
						sqlText += c;
						l++;
					}
					else
					{
						inQuotes = !inQuotes;
					}
					sqlText += c;
					continue;
				}
				if (inQuotes)
				{
					sqlText += c;
					continue;
				}
				if (c != '[')
				{
					sqlText += c;
					continue;
				}
				// A bracketed name, with optional spaces inside the brackets, is matched
				// case-insensitively against the table view's fields and replaced by the first
				// view column found. For example, [Price] > 10 becomes that column's alias
				// followed by > 10.
				int nameStart = IdentifierHelper.SkipWhitespace(conditionText, l + 1);
				bool found = false;
				foreach (TableViewField field in context.TableView.Fields)
				{
					if (conditionText.Length - nameStart < field.Name.Length || string.Compare(field.Name, conditionText.Substring(nameStart, field.Name.Length), ignoreCase: true, CultureInfo.InvariantCulture) != 0)
					{
						continue;
					}
					int nameEnd = IdentifierHelper.SkipWhitespace(conditionText, nameStart + field.Name.Length);
					if (nameEnd < conditionText.Length && conditionText[nameEnd] == ']')
					{
						for (int m = 0; m < views.Count; m++)
						{
							AliasedViewNode view = GetView(m);
							JoinField column = FindColumnForView(field, view.TableView);
							if (column != null)
							{
								if (column.DbName.Length == 0)
								{
									throw new DbAccessException(ResourceStrings.DbFieldNameEmptyMessage + column.Field.Name);
								}
								sqlText += column.Alias;
								found = true;
								l = nameEnd;
								break;
							}
						}
						if (found)
						{
							break;
						}
					}
				}
				// An unknown name stops translation, and the whole condition is dropped.
				if (!found)
				{
					translated = false;
				}
			}
			if (translated)
			{
				condition.isDirty = true;
				if (sqlText.Length != 0)
				{
					if (whereSql.Length != 0)
					{
						whereSql += " AND ";
					}
					whereSql = whereSql + "(" + sqlText + ")";
				}
			}
		}
	}

	private string GetJoinCondition(AliasedViewNode view, bool oracleOuterJoin)
	{
		string condition = "";
		for (int i = 0; i < view.JoinConditions.Count; i++)
		{
			if (i != 0)
			{
				condition += " AND ";
			}
			JoinField parentColumn = FindColumn(view.JoinConditions[i].ParentField, view.Parent.TableView);
			JoinField childColumn = FindColumn(view.JoinConditions[i].ChildField, view.TableView);
			if (parentColumn == null || childColumn == null)
			{
				throw new DbAccessException(ResourceStrings.InvalidJoinFieldsRelationMessage + view.SimpleRelation.Name);
			}
			condition = condition + parentColumn.Alias + " = " + childColumn.Alias;
			// The (+) marker is written only for Oracle syntax, and only for outer many-to-one
			// relations.
			if (oracleOuterJoin && view.ViewRelation.OuterJoinInManyToOne && view.ViewRelation.Cardinality == RelationCardinalityEnum.ManyToOne && context.Connection.SqlInfo.Syntax == SqlSyntaxEnum.Oracle)
			{
				condition += " (+)";
			}
		}
		return condition;
	}

	private void ResolveAliases()
	{
		for (int i = 0; i < views.Count; i++)
		{
			AliasedViewNode view = GetView(i);
			string alias = view.Alias;
			if (alias.Length == 0)
			{
				throw new DbAccessException(ResourceStrings.TableViewNameEmptyMessage + view.Name);
			}
			QuoteIdentifier(ref alias);
			view.SetAlias(alias);
		}
		// Duplicate aliases are found case-insensitively against earlier views and renamed with
		// _1, _2 and so on, inside any quotes. For example, three views aliased Orders become
		// Orders, Orders_1 and Orders_2.
		for (int j = 0; j < views.Count; j++)
		{
			AliasedViewNode current = GetView(j);
			string alias = current.Alias;
			int suffix = 1;
			bool renamed = true;
			while (renamed)
			{
				renamed = false;
				for (int k = 0; k < j; k++)
				{
					AliasedViewNode previous = GetView(k);
					if (string.Compare(current.Alias, previous.Alias, ignoreCase: true, CultureInfo.InvariantCulture) != 0)
					{
						continue;
					}
					bool quoted = alias.Length > 2 && alias[0] == LeftQuote[0];
					if (quoted)
					{
						alias = alias.Substring(1, alias.Length - 2);
					}
					string renamedAlias = alias + "_" + suffix.ToString(CultureInfo.InvariantCulture);
					if (quoted)
					{
						renamedAlias = LeftQuote + renamedAlias + RightQuote;
						alias = LeftQuote + alias + RightQuote;
					}
					current.SetAlias(renamedAlias);
					suffix++;
					renamed = true;
					break;
				}
			}
		}
	}

	private void QuoteIdentifier(ref string name)
	{
		QuoteIdentifierWith(ref name, LeftQuote, RightQuote, context.Connection.SqlInfo.AlwaysEscapeNames);
	}

	internal static void QuoteIdentifierWith(ref string name, string leftQuote, string rightQuote, bool alwaysQuote)
	{
		// A name that already contains the left quote or a dot is left unchanged.
		if (name.IndexOf(leftQuote) != -1 || name.IndexOf('.') != -1)
		{
			return;
		}
		// Otherwise the name is quoted when alwaysQuote is set or when any character is not valid
		// in an identifier; the first character must also be a valid identifier start.
		bool isPlain = !alwaysQuote;
		if (isPlain)
		{
			for (int i = 0; i < name.Length; i++)
			{
				if ((i == 0 && !IdentifierHelper.IsIdentifierStart(name[0])) || !IdentifierHelper.IsIdentifierPart(name[i]))
				{
					isPlain = false;
					break;
				}
			}
		}
		if (!isPlain)
		{
			name = leftQuote + name + rightQuote;
		}
	}

	private string LeftQuote
	{
		get
		{
			return context.Connection.SqlInfo.LeftNameQuotationMark;
		}
	}

	private string RightQuote
	{
		get
		{
			return context.Connection.SqlInfo.RightNameQuotationMark;
		}
	}

	/// <summary>
	/// These clause texts are empty until BuildQuery has run.
	/// </summary>
	internal string SelectList
	{
		get
		{
			return selectList;
		}
	}

	internal string FromClause
	{
		get
		{
			return fromSql;
		}
	}

	internal string WhereClause
	{
		get
		{
			return whereSql;
		}
	}

	internal string OrderByClause
	{
		get
		{
			return orderBySql;
		}
	}
}
