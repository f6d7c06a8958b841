/*
 * Defines serializable request contracts for a query: its tables, its requested columns with an
 * optional operation and alias, range conditions on named columns, and joins. Helper methods
 * classify a request. A column needs a parent when its op names a DateTimeParts member or an
 * arithmetic operation. Conditions count as plain ranges (only Eq, Gte, Lte) or as filters (any
 * other op), and RuntimeQuery combines these checks over its arrays.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;

namespace C1.DataEngine
{
    // Column request; it may require an Aggregate or Temporal operation
    [DataContract]
    public class RuntimeColumn
    {
        /// <summary>
        /// Holds one column name, or several when an operation combines columns; op and alias may
        /// be null.
        /// </summary>
        [DataMember] public String[] names { get;  set; }
        [DataMember] public String op { get;  set; }
        [DataMember] public String alias { get;  set; }

        public RuntimeColumn(String columnName, String columnOp = null, String alias = null)
        {
            names = new[] { columnName };
            op = columnOp;
            this.alias = alias;
        }

        public RuntimeColumn(String[] columnNames, String columnOp = null, String alias = null)
        {
            names = columnNames;
            op = columnOp;
            this.alias = alias;
        }

        /// <summary>
        /// Leaves every member null.
        /// </summary>
        public RuntimeColumn()
        {
            names = null;
            op = alias = null;
        }

        /// <summary>
        /// Returns true when op parses as a DateTimeParts member or is exactly Add, Sub, Mul or
        /// Div, so "Mul" gives true. A null or empty op gives false.
        /// </summary>
        public Boolean requiresParent()
        {
            Boolean parent = false;
            if (!String.IsNullOrEmpty(op))
            {
                DateTimeParts dummy;
                parent = Enum.TryParse((string) op, out dummy);
                if (!parent)
                {
                    String[] mathOps = new[] {"Add", "Sub", "Mul", "Div"};
                    parent = mathOps.Contains(op);
                }
                
            }
            return parent;
        }
    }

    // Filter condition expression
    [DataContract]
    public class RuntimeRangeExpression
    {
        [DataMember] public String op { get; set; }
        [DataMember] public Object value { get; set; }

        public RuntimeRangeExpression(String op, Object value)
        {
            this.op = op;
            this.value = value;
        }

        public RuntimeRangeExpression()
        {
            op = null;
            value = null;
        }

        /// <summary>
        /// An expression is a filter when its op is set and is not one of the range ops Eq, Gte or
        /// Lte. So Eq gives false, Or gives true and a null op gives false.
        /// </summary>
        public Boolean isFilter()
        {
            if (op != null)
            {
                String[] rangeOps = new[] {"Eq", "Gte", "Lte"};
                return op == "Or" || !rangeOps.Contains(op);
            }
            return false;
        }
    }

    // Filter condition on a column (named)
    [DataContract]
    public class RuntimeRangeCondition
    {
        [DataMember] public String name { get; set; }
        [DataMember] public RuntimeRangeExpression[] expr { get; set; }

        public RuntimeRangeCondition(String name, RuntimeRangeExpression[] expr)
        {
            this.name = name;
            this.expr = expr;
        }

        public RuntimeRangeCondition()
        {
            name = null;
            expr = null;
        }

        /// <summary>
        /// A condition is a filter if any of its expressions is one. A null or empty expr array
        /// gives false.
        /// </summary>
        public Boolean isFilter()
        {
            return expr != null? expr.Any(x => x.isFilter()) : false;
        }
    }

    // Join request
    [DataContract]
    public class RuntimeJoinCondition
    {
        [DataMember] public String from { get; set; }
        [DataMember] public String to { get; set; }

        public RuntimeJoinCondition(String from, String to)
        {
            this.from = from;
            this.to = to;
        }

        public RuntimeJoinCondition()
        {
            from = to = null;
        }
    }

    // Query request
    [DataContract]
    public class RuntimeQuery
    {
        [DataMember] public String name { get; set; }
        [DataMember] public String[] tables { get; set; }
        [DataMember] public RuntimeColumn[] columns { get; set; }
        [DataMember] public RuntimeRangeCondition[] range { get; set; }
        [DataMember] public RuntimeJoinCondition[] joins { get; set; }

        /// <summary>
        /// isRange and isFilter never both return true. A non-empty range array counts as a range
        /// only when no condition is a filter, and as a filter when at least one is. A null or
        /// empty array makes both false.
        /// </summary>
        public Boolean isRange()
        {
            return (range != null && range.Length > 0 && !range.Any(x => x.isFilter()));
        }

        public Boolean isFilter()
        {
            return (range != null && range.Length > 0 && range.Any(x => x.isFilter()));
        }

        /// <summary>
        /// True when at least one requested column needs a parent by RuntimeColumn.requiresParent;
        /// null or empty columns give false.
        /// </summary>
        public Boolean requiresParent()
        {
            return (columns != null && columns.Length > 0 && 
                columns.Any(x => x.requiresParent()));
        }
    }
}
