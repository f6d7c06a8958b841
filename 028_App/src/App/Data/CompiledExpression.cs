using System;
using System.Collections;
using System.Data;
using System.Globalization;

namespace C1.Data
{
    /// <summary>
    /// An expression text with the type of its result, as calculations, constraints and view
    /// filters give it. It finds the
    /// column names the text uses and computes the value with the expression engine of
    /// System.Data, on a one-row scratch table. Written from its callers (DataEngine,
    /// ConstraintInfo, InternalView), after the table expression of 026_Rowsets.
    /// </summary>
    internal class TypedExpression
    {
        internal const string ResultColumnName = "_C1Data_Result";

        private static string[] keywords = new string[] { "IN", "LIKE", "AND", "OR", "NOT", "CONVERT", "LEN", "ISNULL", "IIF", "SUBSTRING", "IS", "NULL", "TRUE", "FALSE", "TRIM" };

        private string expression;
        private Type valueType;
        private CultureInfo culture = CultureInfo.InvariantCulture;
        private bool caseSensitive;
        private bool dataSetMode;
        private ArrayList nodes = new ArrayList();
        private DataTable table;

        internal TypedExpression(string expression, Type valueType)
        {
            this.expression = expression == null ? "" : expression.Trim();
            this.valueType = valueType;
        }

        internal string Text
        {
            get { return this.expression; }
        }

        internal Type ValueType
        {
            get { return this.valueType; }
        }

        /// <summary>
        /// A constraint checked while a data set is edited evaluates against the rows being
        /// edited.
        /// </summary>
        internal void SetDataSetMode(bool value)
        {
            this.dataSetMode = value;
        }

        internal bool IsDataSetMode()
        {
            return this.dataSetMode;
        }

        /// <summary>
        /// The culture the values are converted with; null means the invariant culture.
        /// </summary>
        internal IFormatProvider GetFormatProvider()
        {
            return this.culture;
        }

        internal void SetCulture(CultureInfo culture, bool caseSensitive)
        {
            this.culture = culture == null ? CultureInfo.InvariantCulture : culture;
            this.caseSensitive = caseSensitive;
        }

        internal ArrayList Nodes
        {
            get { return this.nodes; }
        }

        /// <summary>
        /// Reads the column names of the text. Words inside quoted strings and #date# literals
        /// and the keywords of the expression language are no columns.
        /// </summary>
        internal void Parse()
        {
            this.nodes.Clear();
            bool inString = false;
            bool inDate = false;
            for (int pos = 0; pos < this.expression.Length; pos++)
            {
                char current = this.expression[pos];
                char next = pos == this.expression.Length - 1 ? '\0' : this.expression[pos + 1];
                if (current == '\'')
                {
                    if (!inDate)
                    {
                        if (next == '\'')
                            pos++;
                        else
                            inString = !inString;
                    }
                    continue;
                }
                if (current == '#' && !inString)
                    inDate = !inDate;
                if (inString || inDate)
                    continue;
                if (!IdentifierHelper.IsIdentifierStart(current) && current != '[')
                    continue;
                int start = pos;
                string name = IdentifierHelper.ReadIdentifier(this.expression, ref pos);
                int after = IdentifierHelper.SkipWhitespace(this.expression, pos);
                bool isFunction = after < this.expression.Length && this.expression[after] == '(';
                if (name.Length != 0 && !isFunction && !IsKeyword(name))
                {
                    string column = this.expression.Substring(start, pos - start);
                    if (column.Length > 2 && column[0] == '[' && column[column.Length - 1] == ']')
                        column = column.Substring(1, column.Length - 2);
                    this.nodes.Add(new ExpressionNode(column));
                }
                pos--;
            }
        }

        /// <summary>
        /// Builds the scratch table: one column a name, typed as the rowset column it reads, and
        /// the result column last.
        /// </summary>
        internal void Build(Type[] nodeTypes)
        {
            if (this.expression.Length == 0)
                throw new ExpressionException(Messages.EmptyExpressionError);
            this.table = new DataTable();
            this.table.Locale = this.culture;
            this.table.CaseSensitive = this.caseSensitive;
            for (int i = 0; i < this.nodes.Count; i++)
            {
                ExpressionNode node = (ExpressionNode)this.nodes[i];
                node.Ordinal = this.table.Columns.IndexOf(node.Name);
                if (node.Ordinal == -1)
                    node.Ordinal = this.table.Columns.Add(node.Name, nodeTypes[i]).Ordinal;
            }
            DataColumn result = this.table.Columns.Add(ResultColumnName, this.valueType);
            result.Expression = this.expression;
            this.table.Rows.Add(this.table.NewRow());
        }

        internal object Compute(object[] values)
        {
            DataRow row = this.table.Rows[0];
            row.BeginEdit();
            for (int i = 0; i < this.nodes.Count; i++)
            {
                object value = values[i];
                row[((ExpressionNode)this.nodes[i]).Ordinal] = value == null ? Convert.DBNull : value;
            }
            row.EndEdit();
            return row[this.table.Columns.Count - 1];
        }

        /// <summary>
        /// An aggregate expression (such as "SUM(Column1)") over many rows: the scratch table
        /// holds one row a value set while the result is read, then its single row again.
        /// </summary>
        internal object ComputeAll(ArrayList rowValues)
        {
            this.table.Rows.Clear();
            foreach (object[] values in rowValues)
            {
                DataRow row = this.table.NewRow();
                for (int i = 0; i < this.nodes.Count; i++)
                    row[((ExpressionNode)this.nodes[i]).Ordinal] = values[i] == null ? Convert.DBNull : values[i];
                this.table.Rows.Add(row);
            }
            object result = this.table.Rows.Count == 0 ? Convert.DBNull : this.table.Rows[0][this.table.Columns.Count - 1];
            this.table.Rows.Clear();
            this.table.Rows.Add(this.table.NewRow());
            return result;
        }

        private static bool IsKeyword(string name)
        {
            string upper = name.ToUpper(CultureInfo.InvariantCulture);
            foreach (string keyword in keywords)
            {
                if (upper == keyword)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A name in an expression text; once the expression is prepared over a rowset, a column
    /// name is a ColumnNode bound to the rowset's column.
    /// </summary>
    internal class ExpressionNode
    {
        private string name;
        private int ordinal = -1;

        internal ExpressionNode(string name)
        {
            this.name = name;
        }

        internal string Name
        {
            get { return this.name; }
        }

        internal int Ordinal
        {
            get { return this.ordinal; }
            set { this.ordinal = value; }
        }
    }

    internal class ColumnNode : ExpressionNode
    {
        private EntityItem field;

        internal ColumnNode(ExpressionNode node, EntityItem field)
            : base(node.Name)
        {
            this.field = field;
        }

        internal EntityItem GetField()
        {
            return this.field;
        }
    }

    /// <summary>
    /// A TypedExpression bound to the columns of a rowset, evaluated for one row at a time.
    /// Written from its callers (DataEngine, ConstraintInfo, InternalView), after the row
    /// expression of 026_Rowsets.
    /// </summary>
    internal class CompiledExpression
    {
        private TypedExpression expression;
        private RowsetBase rowset;
        private ArrayList nodes = new ArrayList();
        private bool prepared;

        internal CompiledExpression(TypedExpression expression, RowsetBase rowset)
        {
            this.expression = expression;
            this.rowset = rowset;
        }

        /// <summary>
        /// Every name must be a column of the rowset; otherwise the call throws and names it.
        /// </summary>
        internal void Prepare()
        {
            this.expression.SetCulture(this.rowset.GetCulture(), this.rowset.IsCaseSensitive());
            this.expression.Parse();
            this.nodes.Clear();
            Type[] types = new Type[this.expression.Nodes.Count];
            for (int i = 0; i < types.Length; i++)
            {
                ExpressionNode node = (ExpressionNode)this.expression.Nodes[i];
                EntityItem field = this.rowset.GetColumnList().GetItemByName(node.Name);
                if (field == null)
                    throw new ExpressionException(Messages.InvalidVariablePrefix + node.Name);
                types[i] = field.DataType;
                this.nodes.Add(new ColumnNode(node, field));
            }
            this.expression.Build(types);
            this.prepared = true;
        }

        internal void Compile()
        {
            this.Prepare();
        }

        internal ICollection GetNodes()
        {
            return this.nodes;
        }

        internal string GetExpressionText()
        {
            return this.expression.Text;
        }

        internal object GetValue(int row)
        {
            if (!this.prepared)
                this.Prepare();
            object[] values = new object[this.nodes.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = ((ColumnNode)this.nodes[i]).GetField().GetValueAt(row, false, DataRowVersionEnum.Current, false, false);
            return this.expression.Compute(values);
        }

        /// <summary>
        /// Computes an aggregate expression over the rows of the rowset that pass the filter (all
        /// rows without one).
        /// </summary>
        internal object EvaluateWith(CompiledExpression filter)
        {
            if (!this.prepared)
                this.Prepare();
            ArrayList rows = new ArrayList();
            for (int row = 0; row < this.rowset.GetItems().Count; row++)
            {
                if (filter != null && !filter.Evaluate(row))
                    continue;
                object[] values = new object[this.nodes.Count];
                for (int i = 0; i < values.Length; i++)
                    values[i] = ((ColumnNode)this.nodes[i]).GetField().GetValueAt(row, false, DataRowVersionEnum.Current, false, false);
                rows.Add(values);
            }
            return this.expression.ComputeAll(rows);
        }

        /// <summary>
        /// A null result counts as false, so a filter leaves out the rows whose condition is null.
        /// </summary>
        internal bool Evaluate(int row)
        {
            object result = this.GetValue(row);
            if (result == null || result == Convert.DBNull)
                return false;
            return Convert.ToBoolean(result, CultureInfo.InvariantCulture);
        }
    }
}
