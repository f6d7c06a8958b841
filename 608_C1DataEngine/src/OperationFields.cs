// The state fields of operation classes whose halves read and set them while no copy of this
// engine form declares them: CustomOperation, CustomGroupOperation, WeightedGroupOperation, the
// metadata's search scope, the workspace's settings and the index's grouping. Declared here with
// the names and types the callers use.
using System;

namespace C1.DataEngine
{
    internal partial class CustomOperation
    {
        private OpCallback _callback;
        private Type _resultColumnType;
    }

    internal partial class CustomGroupOperation
    {
        internal GroupOpCallback _callback;
        private Type _resultColumnType;
        internal MultiColumn _column;
        internal IIndex _iIndex;
        internal Range _rangeGroups;
    }

    internal partial class Projection
    {
        private IIndex _iIndex;
    }

    internal partial class UnaryOperation
    {
        /// <summary>The one-column form the operations on a single input (Filter, Projection) call.</summary>
        public UnaryOperation(ColumnImpl column) : this(column, null)
        {
        }
    }

    internal partial class WeightedGroupOperation
    {
        /// <summary>
        /// The weighted aggregates (WeightedSum, WeightedAvg...) run over the value and the weight
        /// column; each group is handed to ProcessGroup in blocks of doubles.
        /// </summary>
        public WeightedGroupOperation(ColumnImpl column, ColumnImpl weight, IColumn groupBy, string resultColumn)
            : base("Weighted", new MultiColumn(new ColumnImpl[] { column, weight }), groupBy, resultColumn, typeof(double), null)
        {
            _buf1 = new double[1000];
            _buf2 = new double[1000];
            _callback = ProcessGroup;
        }

        internal double[] _buf1;
        internal double[] _buf2;
        internal int _curBulkSize;
        internal double _curSum;
        internal double _curSum2;
        internal double _curWeight;
    }

    internal partial class Metadata
    {
        private Func<ColumnInfo, bool> _findScope;
    }

    public sealed partial class Workspace
    {
        private int _fiscalMonth;
        private KeepFileType _keepFiles;
        private bool _reuseJoins;
    }

    internal partial class BaseIndex
    {
        private Grouping _grouping;
    }

    internal partial class DateTimePart
    {
        private DateTimeParts _part;
    }
}
