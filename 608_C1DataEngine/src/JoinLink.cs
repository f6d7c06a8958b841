using System.Collections.Generic;

namespace C1.DataEngine
{
    partial class JoinLink
    {

        /// <summary>Creates an instance of the <see cref="JoinLink"/> class.</summary>

        /// <param name="table">The source table.</param>
        /// <param name="outerColumn">The outer column.</param>
        /// <param name="innerColumn">The inner column.</param>
        /// <param name="innerAliases">The inner aliases.</param>
        public JoinLink(TableImpl table, string outerColumn, string innerColumn, Dictionary<string, string> innerAliases = null) : this(new BaseQueryImpl(table), outerColumn, innerColumn, innerAliases) { }

        /// <summary>Creates an instance of the <see cref="JoinLink"/> class.</summary>

        /// <param name="table">The source table.</param>
        /// <param name="outerColumns">The outer columns.</param>
        /// <param name="innerColumns">The inner columns.</param>
        /// <param name="innerAliases">The inner aliases.</param>
        public JoinLink(TableImpl table, string[] outerColumns, string[] innerColumns, Dictionary<string, string> innerAliases = null) : this(new BaseQueryImpl(table), outerColumns, innerColumns, innerAliases) { }

        /// <summary>Creates an instance of the <see cref="JoinLink"/> class.</summary>

        /// <param name="innerQuery">The inner query.</param>
        /// <param name="outerColumn">The outer column.</param>
        /// <param name="innerColumn">The inner column.</param>
        /// <param name="innerAliases">The inner aliases.</param>
        public JoinLink(BaseQueryImpl innerQuery, string outerColumn, string innerColumn, Dictionary<string, string> innerAliases = null) : this(innerQuery, new string[] { outerColumn }, new string[] { innerColumn }, innerAliases) { }

        /// <summary>Creates an instance of the <see cref="JoinLink"/> class.</summary>

        /// <param name="innerQuery">The inner query.</param>
        /// <param name="outerColumns">The outer columns.</param>
        /// <param name="innerColumns">The inner columns.</param>
        /// <param name="innerAliases">The inner aliases.</param>
        public JoinLink(BaseQueryImpl innerQuery, string[] outerColumns, string[] innerColumns, Dictionary<string, string> innerAliases = null)
        {
            // The outer and inner arrays are paired by position; no check on their lengths is made
            // here.
            InnerQuery = innerQuery;
            OuterColumns = outerColumns;
            InnerColumns = innerColumns;
            InnerAliases = innerAliases;
        }
    }
}
