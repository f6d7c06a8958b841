using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;

using System.IO;

using antlr;
using antlr.collections;

using C1.C1DataExtender;
using C1.C1DataExtender.SqlDOM;
using C1.C1DataExtender.Parser.ViewDefinitionLanguage;

/// <summary>
/// SELECT statement
/// </summary>
class ViewSelectQuery : SqlSelectBase<ColumnExpression2, TableSource, RelationMapping>
{
	#region Constant
	/// <summary>
	/// Splits the "start;end" position text that the parser stores for expression nodes.
	/// </summary>
	public const string Separator = ";";

	/* Token types produced by the definition language parser. */
	const int AliasToken = 4;
	const int ColumnDefToken = 6;
	const int TableSourceToken = 7;
	const int JoinToken = 9;
	const int IdentToken = 10;
	const int QualifiedIdentToken = 11;
	const int ExpressionToken = 15;
	const int SelectToken = 18;
	const int FromToken = 19;
	const int WhereToken = 20;
	const int LeftToken = 28;
	const int RightToken = 29;
	#endregion

	#region Properties
	System.Data.DataSet _Data = null;
	public System.Data.DataSet Data
	{
		get { return _Data; }
		set { _Data = value; }
	}

	CompilerSettings _Schema = null;
	public CompilerSettings Schema
	{
		get { return _Schema; }
		set { _Schema = value; }
	}
	#endregion

	#region Public Statics
	/// <summary>
	/// Find a relation in any two given data tables.
	/// </summary>
	/// <param name="masterTable">The master table.</param>
	/// <param name="detailTables">The table collection.</param>
	/// <param name="detailTableIndex">The index of the detail table in the specified collection of tables.</param>
	/// <returns>A data relation between the two given tables.</returns>
	public static System.Data.DataRelation FindJoinRelation(System.Data.DataTable masterTable, System.Data.DataTable[] detailTables, out int detailTableIndex)
	{
		detailTableIndex = -1;
		System.Data.DataRelation relation = null;

		if (masterTable == null || detailTables == null || detailTables.Length == 0)
		{
			return null;
		}

		Dictionary<System.Data.DataTable, System.Data.DataRelation> dictTableRelation = new Dictionary<System.Data.DataTable, System.Data.DataRelation>();
		// Parent relations are collected before child relations, and only the first relation per
		// related table is kept. So a table that is both parent and child of the master maps to
		// its parent relation.
		for (int i = 0; i <= 1; i++)
		{
			/* Master table's and slave table's relations. */
			System.Data.DataRelationCollection relations = (i == 0 ? masterTable.ParentRelations : masterTable.ChildRelations);
			foreach (System.Data.DataRelation rel in relations)
			{
				/* Key is the related table. */
				System.Data.DataTable detail = (i == 0 ? rel.ParentTable : rel.ChildTable);
				if (!dictTableRelation.ContainsKey(detail))
				{
					dictTableRelation.Add(detail, rel);
				}
			}
		}

		System.Data.DataRelation selectedRel;
		System.Data.DataTable dt;
		// Tables are scanned from last to first, so the nearest preceding table wins. For example,
		// if D relates to both A and C in [A, B, C], the relation to C is returned with index 2.
		for (int index = detailTables.Length - 1; index >= 0; index--)
		{
			dt = detailTables[index];
			if (dictTableRelation.TryGetValue(dt, out selectedRel))
			{
				relation = selectedRel;
				detailTableIndex = index;
				break;
			}
		}

		return relation;
	}

	/// <summary>
	/// Determine whether the given string is a valid proper condition expression.
	/// </summary>
	/// <param name="expression">The string need to determine whether it's condition expression or not.</param>
	/// <returns>A value indicates the given string is a condition expression or not.</returns>
	public static bool IsValidExpression(string expression)
	{
		// Null or empty text yields no parser and counts as invalid. Any exception thrown while
		// parsing also counts as invalid.
		DefinitionLanguageParser currParser = CreateDLParserForExpression(expression);
		if (currParser == null)
		{
			return false;
		}

		bool succ = true;

		try
		{
			currParser.expression_root_standalone();
		}
		catch
		{
			succ = false;
		}

		return succ;
	}

	/// <summary>
	/// Determine whether the given string is a valid proper column reference.
	/// </summary>
	/// <param name="columnRef">The string need to determine whether it's column reference or not.</param>
	/// <returns>A value indicates the given string is a column reference or not.</returns>
	public static bool IsValidColumnRef(string columnRef)
	{
		DefinitionLanguageParser currParser = CreateDLParserForExpression(columnRef);
		if (currParser == null)
		{
			return false;
		}

		bool succ = true;

		try
		{
			currParser.columnRef_standalone();
		}
		catch
		{
			succ = false;
		}

		return succ;
	}
	#endregion

	#region ISqlStatement
	public override bool IsSupported()
	{
		// Reset runs before the empty check, so an empty Text also leaves no stale clauses.
		Reset();

		if (this.Text == null || this.Text.Trim() == "")
		{
			return false;
		}
		else
		{
			/* Use our custom parser. */
			bool succ = true;
			StringReader sr = new StringReader(this.Text);

			DefinitionLanguageLexer dlLexer = new DefinitionLanguageLexer(sr);
			DefinitionLanguageParser dlParser = new DefinitionLanguageParser(dlLexer);

			// Any parser exception is treated as an unsupported statement instead of being
			// propagated.
			try
			{
				dlParser.statement();
			}
			catch
			{
				succ = false;
			}

			if (!succ)
			{
				return false;
			}

			/* Retrieve the AST that is built by the parser. */
			AST root = dlParser.getAST();

			/* Traverse the AST retrieved. */
			return Parse(root);
		}
	}

	/// <summary>
	/// This returns false when there is no dataset or a clause fails Analyze. Otherwise it returns
	/// the result of DoAnalyze.
	/// </summary>
	public override bool IsReadOnly()
	{
		if (this.Data == null)
		{
			return false;
		}

		Dictionary<string, TableSource> dictTables = new Dictionary<string, TableSource>();
		if (!FromClause.IndexTablesByName(dictTables))
		{
			return false;
		}

		Dictionary<string, ColumnExpression2> dictSelectCols = new Dictionary<string, ColumnExpression2>();
		if (!SelectClause.IndexByAlias(dictSelectCols))
		{
			return false;
		}

		return DoAnalyze();
	}
	#endregion

	#region ISearchCondition
	public new ExpressionTransformerHost WhereClause
	{
		// The cast holds because CreateWhereClause always supplies an ExpressionTransformerHost.
		get { return (ExpressionTransformerHost)base.WhereClause; }
	}

	protected override EomExpressionBase CreateWhereClause()
	{
		return new ExpressionTransformerHost();
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Parse the main statement.
	/// </summary>
	/// <param name="root">proot node of the AST built by ANTLR parser.</param>
	/// <returns>true if succeeded, false otherwise.</returns>
	bool Parse(AST root)
	{
		if (root == null)
		{
			return false;
		}

		// Clears clauses from any earlier parse before filling them again.
		this.Reset();

		bool foundSelectCols = false;
		bool foundFromClause = false;

		for (AST child = root.getFirstChild(); child != null; child = child.getNextSibling())
		{
			switch (child.Type)
			{
				case SelectToken:
					foundSelectCols = ParseSelectCols(child);
					if (!foundSelectCols)
					{
						return false;
					}
					break;
				case FromToken:
					foundFromClause = ParseFromClause(child);
					if (!foundFromClause)
					{
						return false;
					}
					break;
				case WhereToken:
					if (!ParseWhereClause(child))
					{
						return false;
					}
					break;

				default:
					break;
			}
		}

		// SELECT and FROM are both required, while WHERE is optional. On failure the partial state
		// is cleared so no half-parsed clauses remain.
		bool needColumns = foundSelectCols && foundFromClause;

		if (!needColumns)
		{
			this.Reset();
		}

		return needColumns;
	}

	/// <summary>
	/// Parse the "select columns"
	/// </summary>
	/// <param name="selectCols">The node as selectCols to parse.</param>
	/// <returns>true if succeeded, false otherwise.</returns>
	bool ParseSelectCols(AST selectCols)
	{
		if (selectCols == null || selectCols.Type != SelectToken)
		{
			return false;
		}

		AST child = selectCols.getFirstChild();
		bool foundCols = false;

		for (; child != null; child = child.getNextSibling())
		{
			if (child.Type == ColumnDefToken)
			{
				foundCols = true;
				ColumnExpression2 column = BuildColumn(child, this.Text);
				if (column != null)
				{
					SelectClause.Columns.Add(column);
				}
				else
				{
					return false;
				}
			}
		}

		return foundCols;
	}

	internal static ColumnExpression2 BuildColumn(AST columnDef, string sqlStatement)
	{
		if (columnDef == null || columnDef.Type != ColumnDefToken)
		{
			return null;
		}

		AST current;

		bool foundName = false;
		bool foundAlias = false;
		bool foundValueSource = false;

		ColumnExpression2 selectColumn = new ColumnExpression2();

		for (current = columnDef.getFirstChild(); current != null; current = current.getNextSibling())
		{
			switch (current.Type)
			{
				case IdentToken:
					foundName = true;
					selectColumn.SetName(current.getText());
					break;
				case AliasToken:
					foundAlias = true;
					selectColumn.SetAlias(current.getText());
					break;
				case QualifiedIdentToken:
					selectColumn.SetQualifier(current.getText());
					break;
				case ExpressionToken:
					/* Column expression */
					foundValueSource = true;
					// The expression's own source text is taken from the statement by its recorded
					// position.
					selectColumn.SetTable(CalcItemPosition(current, sqlStatement));
					selectColumn.ExpressionTransformer.SetTree(current);
					bool succ = selectColumn.ExpressionTransformer.IsMatched();
					if (!succ)
					{
						return null;
					}
					break;
				default:
					break;
			}
		}

		// A column is valid if it has a plain name, or if it has both an expression and an alias.
		// An unnamed expression without an alias is rejected.
		if (!foundName && !(foundValueSource && foundAlias))
		{
			return null;
		}
		else
		{
			return selectColumn;
		}
	}

	/// <summary>
	/// Parse the from-clause.
	/// </summary>
	/// <param name="fromClause">The node as from-clause to parse.</param>
	/// <returns>true if succeeded, false otherwise.</returns>
	bool ParseFromClause(AST fromClause)
	{
		if (fromClause == null || fromClause.Type != FromToken)
		{
			return false;
		}

		AST child = fromClause.getFirstChild();
		bool foundTables = false;

		for (; child != null; child = child.getNextSibling())
		{
			if (child.Type == TableSourceToken)
			{
				bool foundName = false, foundExpr = false;

				TableSource table = new TableSource();
				// The first table gets no join object, so a JoinToken on it makes the clause fail.
				RelationMapping join = (foundTables ? new RelationMapping() : null);

				for (AST current = child.getFirstChild(); current != null; current = current.getNextSibling())
				{
					switch (current.Type)
					{
						case IdentToken:
							/* Just skip this token. */
							break;

						case QualifiedIdentToken:
							foundName = true;
							table.SetName(current.getText());
							break;

						case AliasToken:
							table.SetAlias(current.getText());
							break;

						case JoinToken:
							/* join type and join condition */
							if (join == null)
							{
								return false;
							}
							else
							{
								if (!ParseJoinInfo(join, current))
								{
									return false;
								}
							}
							foundExpr = true;
							break;

						default:
							break;
					}
				}

				// The first table must have a name and no join. Every later table needs both a
				// name and a join condition.
				if (!(foundName && (!foundTables || foundTables && foundExpr)))
				{
					return false;
				}

				foundTables = true;
				FromClause.Tables.Add(table);
				if (join != null)
				{
					FromClause.Joins.Add(join);
				}
			}
		}
		return foundTables;
	}

	bool ParseJoinInfo(RelationMapping join, AST condExp)
	{
		if (join == null || condExp == null || condExp.Type != JoinToken)
		{
			return false;
		}

		/* Set default join type. */
		join.SetJoinKind(JoinKind.Inner);

		AST current;

		bool foundLeft = false;
		bool foundRight = false;

		for (current = condExp.getFirstChild(); current != null; current = current.getNextSibling())
		{
			switch (current.Type)
			{
				case LeftToken:
					foundLeft = true;
					join.SetJoinKind(JoinKind.LeftOuter);
					break;
				case RightToken:
					foundRight = true;
					join.SetJoinKind(JoinKind.RightOuter);
					break;
				case ExpressionToken:
					/* join condition */
					join.GetExpression().SetTree(current);
					if (!join.GetExpression().IsMatched())
					{
						return false;
					}
					break;
				default:
					break;
			}
		}

		// The join is inner unless LEFT or RIGHT is given. Giving both is rejected.
		return !(foundLeft && foundRight);
	}

	/// <summary>
	/// Parse the where clause.
	/// </summary>
	/// <param name="whereCond">The node as where clause to be parsed.</param>
	/// <returns>true if succeeded, false otherwise.</returns>
	bool ParseWhereClause(AST whereCond)
	{
		if (whereCond == null || whereCond.Type != WhereToken)
		{
			return false;
		}

		AST condExp = whereCond.getFirstChild();
		if (condExp == null || condExp.Type != ExpressionToken)
		{
			return false;
		}

		string condExpStr = CalcItemPosition(condExp, Text);
		if (condExpStr == null)
		{
			return false;
		}

		WhereClause.SetLabel(condExpStr);
		WhereClause.ExpressionTransformer.SetTree(condExp);
		return WhereClause.ExpressionTransformer.IsMatched();
	}

	static string CalcItemPosition(AST item, string sqlStatement)
	{
		if (item == null || sqlStatement == null)
		{
			return null;
		}

		string itemPositionStr = item.getText();
		// The item text is expected to be "start" Separator "end". Anything other than exactly two
		// integer parts yields null.
		string[] sPositions = itemPositionStr.Split(new string[] { Separator }, StringSplitOptions.None);

		if (sPositions.Length != 2)
		{
			return null;
		}

		int iStart, iEnd;
		if (!int.TryParse(sPositions[0], out iStart) || !int.TryParse(sPositions[1], out iEnd))
		{
			return null;
		}

		// Positions are inclusive. For example, the text "7;12" yields Substring(7, 6), which is
		// characters 7 through 12, trimmed.
		return sqlStatement.Substring(iStart, iEnd - iStart + 1).Trim();
	}

	private static DefinitionLanguageParser CreateDLParserForExpression(string expression)
	{
		// A null or empty expression yields null, and callers treat that as invalid.
		if (StringHelper.IsNullOrEmptyString(expression))
		{
			return null;
		}

		StringReader sr = new StringReader(expression);

		DefinitionLanguageLexer dlLexer = new DefinitionLanguageLexer(sr);
		DefinitionLanguageParser dlParser = new DefinitionLanguageParser(dlLexer);

		return dlParser;
	}

	bool DoAnalyze()
	{
		if (this.Data == null)
		{
			return false;
		}

		int nFromTables = FromClause.Tables.Count;
		int nJoins = FromClause.Joins.Count;
		// Invariant: every table after the first carries exactly one join.
		if (nFromTables != nJoins + 1)
		{
			return false;
		}

		/* Bind every table to the real data table, and extract relation between two adjacent joined tables. */
		foreach (TableSource table in FromClause.Tables)
		{
			// DataTableCollection returns null for an unknown name, which fails the analysis.
			table.Table = this.Data.Tables[table.GetName()];
			if (table.Table == null)
			{
				return false;
			}
		}

		// Join i always makes Tables[i + 1] the child side. The parent must come from
		// Tables[0..i].
		for (int i = 0; i < nJoins; i++)
		{
			RelationMapping join = FromClause.Joins[i];
			join.SetChildColumn(FromClause.Tables[i + 1]);
			if (join.GetExpression().ElementList2 != null && join.GetExpression().ElementList2.Count > 0)
			{
				/* Check types of both operands of each operator. */
				if (!CheckOperands((ExpressionBuilder)join.GetExpression()))
				{
					return false;
				}

				/* Find the relation between the two specific joined tables. */
				TableSource masterTable;
				System.Data.DataRelation rel;
				// Each equality in the ON condition must have one side in this joined table and
				// the other side in one single other table. The relation found must also link to a
				// table that is listed earlier in FROM, or the join fails.
				if (!FindRelation(join.GetChildColumn(), join.GetExpression().OperandTree2, out masterTable, out rel))
				{
					join.SetRelation(null);
					return false;
				}
				if (FromClause.Tables.IndexOf(masterTable) > i)
				{
					return false;
				}
				join.SetRelation(rel);
				join.SetParentColumn(masterTable);
			}
			else
			{
				// With no ON condition, the relation is searched among all earlier tables.
				System.Data.DataTable master = join.GetChildColumn().Table;
				System.Data.DataTable[] details = new System.Data.DataTable[i + 1];
				for (int j = i; j >= 0; j--)
				{
					details[j] = FromClause.Tables[j].Table;
				}
				int index;
				System.Data.DataRelation rel = ViewSelectQuery.FindJoinRelation(master, details, out index);
				join.SetRelation(rel);
				if (rel != null)
				{
					join.SetParentColumn(FromClause.Tables[index]);
				}
				if (join.GetRelation() == null)
				{
					return false;
				}
			}
		}

		/* Check types of operand of each operator in the "Select Columns". */
		foreach (ColumnExpression2 sqlColumn in SelectClause.Columns)
		{
			if (!AnalyzeSqlColumn(sqlColumn))
			{
				return false;
			}
		}

		/* Analyze the where clause. */
		if (WhereClause.HasElements)
		{
			if (!CheckOperands((ExpressionBuilder)WhereClause.ExpressionTransformer))
			{
				return false;
			}

			// The WHERE condition must resolve to a boolean.
			if (WhereClause.ExpressionTransformer.OperandTree2.OperandType != typeof(bool))
			{
				return false;
			}
		}

		return true;
	}

	bool AnalyzeSqlColumn(ColumnExpression2 sqlColumn)
	{
		ColumnKind columnType = sqlColumn.GetKind();
		switch (columnType)
		{
			case ColumnKind.NormalColumn:
			case ColumnKind.TableNameAllColumns:
				// Both column kinds must resolve a qualifier if one is given, but only
				// QualifiedDataColumn is bound to an actual DataColumn.
				if (!StringHelper.IsNullOrEmptyString(sqlColumn.GetQualifier()))
				{
					sqlColumn.SetTableRef(FromClause.FindTable(sqlColumn.GetQualifier()));
					if (sqlColumn.GetTableRef() == null)
					{
						return false;
					}
				}

				if (columnType == ColumnKind.NormalColumn)
				{
					if (sqlColumn.GetTableRef() != null)
					{
						sqlColumn.SetColumn(((TableSource)sqlColumn.GetTableRef()).Table.Columns[sqlColumn.GetName()]);
					}
					else
					{
						// Without a qualifier, the first FROM table, in FROM order, that has a
						// column of this name is used.
						foreach (TableSource table in this.FromClause.Tables)
						{
							sqlColumn.SetColumn(table.Table.Columns[sqlColumn.GetName()]);
							if (sqlColumn.GetColumn() != null)
							{
								sqlColumn.SetTableRef(table);
								break;
							}
						}
					}
					if (sqlColumn.GetColumn() == null)
					{
						return false;
					}
				}
				break;

			case ColumnKind.VarExpressionBased:
				if (!CheckOperands((ExpressionBuilder)sqlColumn.ExpressionTransformer))
				{
					return false;
				}
				break;
		}

		return true;
	}

	bool CheckOperands(ExpressionBuilder transformer)
	{
		// Operand types cannot be resolved without a Schema, so any expression fails when it is
		// absent.
		if (this.Schema == null)
		{
			return false;
		}

		// The order matters: columns are bound and typed first, then the tree is built, then types
		// are resolved against Schema.
		if (!CheckEomElementCollection(transformer.ElementList2))
		{
			return false;
		}

		if (!transformer.TryBuildTree())
		{
			return false;
		}

		if (!transformer.OperandTree2.ResolveOperandType(this.Schema))
		{
			return false;
		}

		return true;
	}

	bool CheckEomElementCollection(EomElementCollection eomElements)
	{
		// An empty or missing collection has nothing to check and passes.
		if (eomElements == null || eomElements.Count == 0)
		{
			return true;
		}

		foreach (EomElement element in eomElements)
		{
			if (element is SqlColumnOperandResolver)
			{
				SqlColumnOperandResolver sqlColumnRef = (SqlColumnOperandResolver)element;
				// A column reference inside an expression must be QualifiedDataColumn. Any other
				// kind throws rather than returning false.
				if (sqlColumnRef.SqlColumnRef.GetKind() != ColumnKind.NormalColumn)
				{
					throw new ArgumentException();
				}
				else
				{
					if (!AnalyzeSqlColumn(sqlColumnRef.SqlColumnRef))
					{
						return false;
					}
					// The operand type comes from the bound DataColumn. ResolveOperandType depends
					// on it, which is why this runs before the tree is built.
					sqlColumnRef.OperandType = sqlColumnRef.SqlColumnRef.GetColumn().DataType;
				}
			}
			else if (element is EomFunctionCallSymbol)
			{
				EomFunctionCallSymbol func = (EomFunctionCallSymbol)element;
				if (func.Parameters != null)
				{
					foreach (EomElementCollection eomElmCollection in func.Parameters)
					{
						if (!CheckEomElementCollection(eomElmCollection))
						{
							return false;
						}
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Find the data relation between the given table and the table it is joined to by an on-condition.
	/// </summary>
	/// <param name="table">The joined table.</param>
	/// <param name="relationalOpnd">The on-condition of the join.</param>
	/// <param name="masterTable">[out] The other table that takes part in the found relation.</param>
	/// <param name="relation">[out] The relation between two tables.</param>
	/// <returns>A value indicates the relation is found or not.</returns>
	bool FindRelation(TableSource table, EomOperandElement relationalOpnd, out TableSource masterTable, out System.Data.DataRelation relation)
	{
		masterTable = null;
		relation = null;

		if (table == null)
		{
			return false;
		}

		List<KeyValuePair<ColumnExpression2, ColumnExpression2>> relOperationList = new List<KeyValuePair<ColumnExpression2, ColumnExpression2>>();
		if (!ExtractRelaFromOnCond(relationalOpnd, relOperationList))
		{
			return false;
		}

		if (relOperationList.Count == 0)
		{
			return false;
		}

		/* Params to find specific joined tables. */
		TableSource master = null;
		ColumnExpression2[] masterSqlCols = new ColumnExpression2[relOperationList.Count];
		ColumnExpression2[] detailSqlCols = new ColumnExpression2[relOperationList.Count];

		for (int i = 0; i < relOperationList.Count; i++)
		{
			KeyValuePair<ColumnExpression2, ColumnExpression2> opnd = relOperationList[i];
			TableSource opndLeftTable = (TableSource)opnd.Key.GetTableRef();
			TableSource opndRightTable = (TableSource)opnd.Value.GetTableRef();
			// masterSqlCols[i] always gets the column from the joined table, and detailSqlCols[i]
			// gets the column from the other table. Every pair must name the same other table.
			if (opndLeftTable == table)
			{
				/* One joined table is the TableQualifier of left operand. */
				masterSqlCols[i] = opnd.Key;	// Table containing left operand.
				if (master == null || master == opndRightTable)
				{
					/* Find out another joined table. */
					master = opndRightTable;
					detailSqlCols[i] = opnd.Value;	// Jointed table the right operand belongs to.
				}
				else
				{
					return false;
				}
			}
			else if (opndRightTable == table)
			{
				/* One joined table is the TableQualifier of right operand. */
				masterSqlCols[i] = opnd.Value;	// Table containing right operand.
				if (master == null || master == opndLeftTable)
				{
					/* Find out another joined table. */
					master = opndLeftTable;
					detailSqlCols[i] = opnd.Key;	// Jointed table the left operand belongs to.
				}
				else
				{
					return false;
				}
			}
			else
			{
				/* Both operands are not in the given table refered. */
				return false;
			}
		}

		List<System.Data.DataRelation> relations = DataUtils.GetRelations(table.Table, master.Table);
		System.Data.DataRelation rel = null;

		foreach (System.Data.DataRelation candRel in relations)
		{
			// The candidate's columns are oriented so that detailCols always belong to the joined
			// table, whichever side of the relation that table is on.
			System.Data.DataColumn[] masterCols, detailCols;
			if (candRel.ChildTable == table.Table)
			{
				masterCols = candRel.ParentColumns;
				detailCols = candRel.ChildColumns;
			}
			else
			{
				masterCols = candRel.ChildColumns;
				detailCols = candRel.ParentColumns;
			}

			// A candidate matches only if it uses exactly as many columns as the ON condition has
			// pairs. Pairs may appear in any order. For example, ON p2 = c2 AND p1 = c1 still
			// matches a relation over (c1, c2) -> (p1, p2).
			if (detailCols.Length == masterSqlCols.Length)
			{
				bool match = true;
				for (int i = 0; i < masterSqlCols.Length; i++)
				{
					int index = Array.IndexOf(detailCols, masterSqlCols[i].GetColumn());
					if (index == -1)
					{
						match = false;
						break;
					}

					if (masterCols[index] != detailSqlCols[i].GetColumn())
					{
						match = false;
						break;
					}
				}

				if (match)
				{
					rel = candRel;
					break;
				}
			}
		}

		masterTable = master;
		relation = rel;

		return (relation != null && masterTable != null);
	}

	bool ExtractRelaFromOnCond(EomOperandElement relationalOpnd, List<KeyValuePair<ColumnExpression2, ColumnExpression2>> relOperationList)
	{
		if (relationalOpnd == null)
		{
			return false;
		}

		EomOperation operation = relationalOpnd as EomOperation;
		if (operation == null)
		{
			return false;
		}

		// Only ANDs of "column = column" are accepted. Any other operator, or an equality with a
		// non-column operand, rejects the whole condition.
		if (operation.Operator.Operator == EomOperatorEnum.And)
		{
			/* For condition relationalOpnd. Extract relation recursively. */
			if (!ExtractRelaFromOnCond(operation.Left, relOperationList))
			{
				return false;
			}

			if (!ExtractRelaFromOnCond(operation.Right, relOperationList))
			{
				return false;
			}
		}
		else if (operation.Operator.Operator == EomOperatorEnum.Equal)
		{
			/* For relation relationalOpnd. */
			SqlColumnOperandResolver leftSqlColumnRef = operation.Left as SqlColumnOperandResolver;
			SqlColumnOperandResolver rightSqlColumnRef = operation.Right as SqlColumnOperandResolver;
			if (leftSqlColumnRef != null && rightSqlColumnRef != null)
			{
				KeyValuePair<ColumnExpression2, ColumnExpression2> eachRel = new KeyValuePair<ColumnExpression2, ColumnExpression2>(leftSqlColumnRef.SqlColumnRef, rightSqlColumnRef.SqlColumnRef);
				relOperationList.Add(eachRel);
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}

		return true;
	}
	#endregion
}

/// <summary>
/// Table stays null until DoAnalyze binds it by name to the dataset.
/// </summary>
class TableSource : ITableSource
{
	System.Data.DataTable _DataTable;
	public System.Data.DataTable Table
	{
		get { return _DataTable; }
		set { _DataTable = value; }
	}
}

class ViewColumnBinding
{
	internal ViewColumnBinding(C1DataView view, string id, bool isViewCol)
	{
		// A view is required; the id may be any string.
		if (view == null)
		{
			throw new ArgumentNullException();
		}
		_view = view;
		_id = id;
		_isViewCol = isViewCol;
	}

	internal string ColumnName
	{
		get { return _id; }
	}

	internal bool IsChild
	{
		get { return _isViewCol; }
	}

	internal C1ViewColumn Column
	{
		// The column is looked up by name on every access, so it reflects the view's current
		// columns and may be null.
		get { return View.Columns[ColumnName]; }
	}

	internal PropertyDescriptor GetDescriptor()
	{
		C1ViewColumn viewCol = Column;
		if (viewCol == null)
			return null;

		// The descriptor is found by the view column's own name, with case ignored. The result is
		// null if no descriptor matches.
		return ((ITypedList)View).GetItemProperties(null).Find(viewCol.ColumnName, true);
	}

	private C1DataView View
	{
		get { return _view; }
	}


	C1DataView _view;
	string _id = "";
	bool _isViewCol = false;
}
