// The state fields of the query classes (Query, JoinQuery, BaseQueryImpl, QueryImpl,
// JoinQueryImpl, Aggregation). Their halves read and set these fields, but no copy of this engine
// form declares them (030's older QueryDef holds part of the list); declared here with the names
// and types the callers use.
using System.Collections.Generic;

namespace C1.DataEngine
{
    public partial class Query
    {
        private string _base;
        private int _baseIndex;
        private Table _baseTable;
        private string _baseTableName;
        private Condition _filter;
        private Condition _range;
        private Columns _group;
        private string[] _groupBy;
        private bool _hasAggregation;
        private bool _hasBaseColumns;
        private QueryRange _parsedRange;

        internal Query(string name) : base(name)
        {
        }
    }

    public partial class JoinQuery
    {
        private Table _mainTable;
        private string _mainTableName;
        private Columns _mainColumns;
        private List<Columns> _linkedTables;
        private List<JoinQueryImpl> QueryImpls;
    }

    internal partial class BaseQueryImpl
    {
        internal Metadata _meta;
        internal string _name;
        internal BaseQueryImpl _previous;
        internal List<ColumnImpl> _columns;
    }

    internal partial class QueryImpl
    {
        private Aggregation _aggregation;
        private ColumnImpl _filterOids;
        private List<Filter2> _filters;
        private Dictionary<IOperation, string[]> _opCols;
        private List<BaseOperation> _operations;
        private Dictionary<string, string> _projections;
        private QueryRange _queryRange;
        private Range _range;
    }

    internal partial class JoinQueryImpl
    {
        private JoinLink _link;
    }

    internal partial class Aggregation
    {
        private string[] _groupBy;
        private IIndex _index;
        private Dictionary<IOperation, string[]> _opCols;
        private List<BaseGroupOperation> _operations;
    }
}
