/*
 * Defines an equality join: the inner query, outer and inner column names paired by position, and
 * an optional map renaming inner result columns. The table overloads wrap the table in a new
 * BaseQueryImpl, and the single-column overloads wrap each name in a one-element array.
 */
using System.Collections.Generic;

namespace C1.DataEngine
{
    // Join Inner along OuterColumns and InnerColumns when their values are equal
    internal partial class JoinLink
    {
        public JoinLink(TableImpl table, string outerColumn, string innerColumn, Dictionary<string, string> innerAliases = null)
            : this(new BaseQueryImpl(table), outerColumn, innerColumn, innerAliases) { }

        public JoinLink(TableImpl table, string[] outerColumns, string[] innerColumns, Dictionary<string, string> innerAliases = null)
            : this(new BaseQueryImpl(table), outerColumns, innerColumns, innerAliases) { }

        public JoinLink(BaseQueryImpl innerQuery, string outerColumn, string innerColumn, Dictionary<string, string> innerAliases = null)
            : this(innerQuery, new string[] { outerColumn }, new string[] { innerColumn }, innerAliases) { }

        /// <summary>
        /// OuterColumns and InnerColumns are read by position, so the two arrays pair up by index.
        /// </summary>
        public JoinLink(BaseQueryImpl innerQuery, string[] outerColumns, string[] innerColumns, Dictionary<string, string> innerAliases = null)
        {
            this.InnerQuery = innerQuery;
            this.OuterColumns = outerColumns;
            this.InnerColumns = innerColumns;
            this.InnerAliases = innerAliases;
        }
    }
}
