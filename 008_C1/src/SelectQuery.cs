/*
 * Turns the query model into a DbCommand for a given connection: a SELECT list from the column
 * references, a FROM part with nested joins, and an optional WHERE part built from the
 * where-clause operand tree. Identifiers are quoted through the connection context. Constants
 * become command parameters, numbered in the order the tree walk meets them. BuildCommand returns
 * null when the connection, the columns, the table and join counts, or a join's column pairs do
 * not fit together.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using C1.C1DataExtender;
using C1.C1DataExtender.SqlDOM;

internal class SelectQuery : SqlSelectBase<ColumnRef, TextHolder, SqlElementSet>
{
    #region Method(s) Public
    /// <summary>
    /// Gets the where clause of this query.
    /// </summary>
    public SqlWhereClause GetWhereCondition()
    {
        // The cast holds because CreateWhereClause below creates a SqlWhereClause, and the base
        // keeps it in a readonly field.
        return (SqlWhereClause)base.WhereClause;
    }

    /// <summary>
    /// Builds a parameterized command for this query, or returns null
    /// if the query or the connection is not complete.
    /// </summary>
    public DbCommand BuildCommand(ConnectionContext context)
    {
        // A missing context or connection, or a blank connection string, gives null rather than a
        // command, so callers must check the result.
        if (context == null || context.Connection == null
            || StringHelper.IsNullOrWhiteSpace(context.Connection.ConnectionString))
        {
            return null;
        }

        StringBuilder sb = new StringBuilder();
        int columnCount = SelectClause.Columns.Count;
        if (columnCount == 0)
        {
            return null;
        }

        // Add the selected columns.
        sb.Append("SELECT ");
        for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
        {
            if (columnIndex != 0)
            {
                sb.Append(',');
            }
            // Select items keep their alias: qualifier "o", name "Id" and alias "Key" give the
            // quoted o, Id and Key as o.Id AS Key.
            sb.Append(GetSqlForColumnRef(SelectClause.Columns[columnIndex], true, context));
        }

        int tableCount = FromClause.Tables.Count;
        // Each table after the first needs exactly one join, so 3 tables need 2 joins; any other
        // count gives null.
        if (tableCount == 0 || tableCount != FromClause.Joins.Count + 1)
        {
            return null;
        }

        // Add the tables and the joins between them.
        sb.Append(" FROM ");
        StringBuilder fromSql = new StringBuilder();
        int openParentheses = 0;
        for (int tableIndex = 0; tableIndex < tableCount; tableIndex++)
        {
            TextHolder table = FromClause.Tables[tableIndex];
            SqlElementSet join = null;
            if (tableIndex != 0)
            {
                // Join i-1 links table i to the tables before it, so joins are read from the
                // second table on.
                join = FromClause.Joins[tableIndex - 1];
                // Primary and secondary columns pair up by position in the ON clause, so unequal
                // counts cannot be paired and give null.
                if (join.GetPrimary().Count != join.GetSecondary().Count)
                {
                    return null;
                }
                // From the third table on, the part joined so far is closed with ')' and one
                // opening '(' is counted for the front. With tables A, B and C this gives (A INNER
                // JOIN B ON ...) INNER JOIN C ON ...
                if (tableIndex > 1)
                {
                    openParentheses++;
                    fromSql.Append(')');
                }

                // A join kind the switch does not list leaves this empty, which writes a plain
                // JOIN keyword.
                string joinType = "";
                switch (join.GetJoinKind())
                {
                    case JoinKind.FullOuter:
                        joinType = "FULL OUTER";
                        break;
                    case JoinKind.Inner:
                        joinType = "INNER";
                        break;
                    case JoinKind.LeftOuter:
                        joinType = "LEFT OUTER";
                        break;
                    case JoinKind.RightOuter:
                        joinType = "RIGHT OUTER";
                        break;
                }
                fromSql.Append(' ');
                fromSql.Append(joinType);
                fromSql.Append(" JOIN ");
            }

            // Add schema name.
            string schema = table.GetValue();
            // The table's value serves as a schema prefix before the name; a blank value leaves
            // the name unqualified.
            if (!StringHelper.IsNullOrWhiteSpace(schema))
            {
                fromSql.Append(context.QuoteIdentifier2(schema));
                fromSql.Append('.');
            }

            fromSql.Append(context.QuoteIdentifier2(table.GetName()));

            string alias = table.GetAlias();
            if (!StringHelper.IsNullOrWhiteSpace(alias))
            {
                fromSql.Append(" AS ");
                fromSql.Append(context.QuoteIdentifier2(alias));
            }

            // A join with no column pairs is written without an ON clause.
            if (join != null && join.GetPrimary().Count != 0)
            {
                fromSql.Append(" ON ");
                for (int pairIndex = 0; pairIndex < join.GetPrimary().Count; pairIndex++)
                {
                    if (pairIndex != 0)
                    {
                        fromSql.Append(" AND ");
                    }
                    // Join columns are written without aliases. Each pair becomes
                    // primary=secondary, and pairs are joined with AND.
                    fromSql.Append(GetSqlForColumnRef(join.GetPrimary()[pairIndex], false, context));
                    fromSql.Append('=');
                    fromSql.Append(GetSqlForColumnRef(join.GetSecondary()[pairIndex], false, context));
                }
            }
        }
        // The counted opening parentheses go in front of the whole FROM text. They balance the ')'
        // written before each join from the third table on.
        sb.Append('(', openParentheses);
        sb.Append(fromSql.ToString());

        // The command must exist before the condition is written, because AppendExpression adds
        // parameters to it while producing the WHERE text.
        DbCommand command = context.Connection.CreateCommand();
        command.Connection = context.Connection;

        // Add the condition.
        EomOperandElement condition = GetWhereCondition().GetOperand2();
        // A null operand, as left by Reset, means no WHERE clause is written.
        if (condition != null)
        {
            sb.Append(" WHERE ");
            AppendExpression(sb, GetWhereCondition().GetOperand2(), context, command);
        }

        command.CommandText = sb.ToString();
        return command;
    }

    public override bool IsSupported()
    {
        throw new Exception("The method or operation is not implemented.");
    }

    public override bool IsReadOnly()
    {
        throw new Exception("The method or operation is not implemented.");
    }
    #endregion

    #region Method(s) Protected
    /// <summary>
    /// Supplies the concrete where clause that GetWhereCondition casts to.
    /// </summary>
    protected override EomExpressionBase CreateWhereClause()
    {
        return new SqlWhereClause();
    }
    #endregion

    #region Method(s) Private
    /// <summary>
    /// Appends the sql for an expression; constants are passed as parameters of the command.
    /// </summary>
    void AppendExpression(StringBuilder sb, EomOperandElement element, ConnectionContext context, DbCommand command)
    {
        // Any null argument makes this call append nothing and return.
        if (sb == null || element == null || context == null || context.Connection == null || command == null)
        {
            return;
        }

        EomConstant constant = element as EomConstant;
        if (constant != null)
        {
            DbParameter parameter = command.CreateParameter();
            // Names count up from the parameters already on the command, so the third constant met
            // becomes Param3, passed through the context's naming. Function arguments share the
            // command too, so names stay distinct within one command.
            parameter.ParameterName = context.GetParameterName("Param" + (command.Parameters.Count + 1).ToString());
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = constant.ConvertedValue;
            command.Parameters.Add(parameter);
            // The SQL text carries only the formatted parameter name; the constant's converted
            // value travels in the parameter itself.
            sb.Append(context.FormatParameter(parameter.ParameterName));
            return;
        }

        SqlColumnOperand columnOperand = element as SqlColumnOperand;
        if (columnOperand != null)
        {
            sb.Append(GetSqlForColumnRef(columnOperand.SqlColumnRef, false, context));
            return;
        }

        EomOperation operation = element as EomOperation;
        if (operation != null)
        {
            // Each operation is wrapped in parentheses, so the nesting of the tree fixes
            // evaluation order: Multiply(Plus(a,b),c) becomes ((a+b)*c).
            sb.Append('(');
            // A null Left is skipped, so a unary operator such as Not renders as ( NOT x).
            if (operation.Left != null)
            {
                AppendExpression(sb, operation.Left, context, command);
            }
            sb.Append(TempName8(operation.Operator.Operator));
            AppendExpression(sb, operation.Right, context, command);
            sb.Append(')');
            return;
        }

        EomFunctionCall functionCall = element as EomFunctionCall;
        if (functionCall != null)
        {
            // Each argument is rendered into its own string, still adding constants as parameters
            // on the same command, so the arguments can be joined with commas or placed into a
            // format string.
            string[] arguments = new string[functionCall.Parameters.Count];
            for (int argumentIndex = 0; argumentIndex < arguments.Length; argumentIndex++)
            {
                StringBuilder argumentSql = new StringBuilder();
                AppendExpression(argumentSql, functionCall.Parameters[argumentIndex], context, command);
                arguments[argumentIndex] = argumentSql.ToString();
            }

            if (functionCall.SpecialFunction == EomSpecialSqlFunctionEnum.None)
            {
                sb.Append(functionCall.FunctionName);
                sb.Append('(');
                for (int argumentIndex = 0; argumentIndex < arguments.Length; argumentIndex++)
                {
                    if (argumentIndex != 0)
                    {
                        sb.Append(',');
                    }
                    sb.Append(arguments[argumentIndex]);
                }
                sb.Append(')');
                return;
            }

            // Special functions take a format string chosen by function and argument count, and
            // the rendered arguments fill it by position.
            string format = EomFunctionCallSymbol.GetSpecialFunctionFormatString(functionCall.SpecialFunction, arguments.Length);
            sb.Append('(');
            sb.Append(string.Format(format, arguments));
            sb.Append(')');
        }
    }

    /// <summary>
    /// Builds an optional quoted qualifier and dot, then the quoted name, then a quoted " AS alias"
    /// when includeAlias is set and the alias is not blank. A null column or context gives an empty
    /// string.
    /// </summary>
    static string GetSqlForColumnRef(ColumnRef col, bool includeAlias, ConnectionContext info)
    {
        if (col == null || info == null)
            return "";
        StringBuilder sb = new StringBuilder();
        // Add head.
        if (!StringHelper.IsNullOrWhiteSpace(col.GetQualifier()))
        {
            // Add table/schema name.
            sb.Append(info.QuoteIdentifier2(col.GetQualifier()));
            sb.Append('.');
        }
        // Add column details.
        sb.Append(info.QuoteIdentifier2(col.GetName()));

        // Add alias if needed.
        if (includeAlias && !StringHelper.IsNullOrWhiteSpace(col.GetAlias()))
        {
            sb.Append(" AS ");
            sb.Append(info.QuoteIdentifier2(col.GetAlias()));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Gets the sql operator from the EomOperatorEnum
    /// </summary>
    static string TempName8(EomOperatorEnum op)
    {
        // Logical operators carry surrounding spaces so they do not run into operands. An unlisted
        // operator returns null, which StringBuilder.Append writes as nothing.
        switch (op)
        {
            case EomOperatorEnum.Or:
                return " OR ";
            case EomOperatorEnum.And:
                return " AND ";
            case EomOperatorEnum.LessThan:
                return "<";
            case EomOperatorEnum.LessThanOrEqual:
                return "<=";
            case EomOperatorEnum.GreaterThan:
                return ">";
            case EomOperatorEnum.GreaterThanOrEqual:
                return ">=";
            case EomOperatorEnum.Equal:
                return "=";
            case EomOperatorEnum.NotEqual:
                return "<>";
            case EomOperatorEnum.Plus:
                return "+";
            case EomOperatorEnum.Minus:
                return "-";
            case EomOperatorEnum.Multiply:
                return "*";
            case EomOperatorEnum.Divide:
                return "/";
            case EomOperatorEnum.Not:
                return " NOT ";
            default:
                break;
        }
        return null;
    }
    #endregion
}
