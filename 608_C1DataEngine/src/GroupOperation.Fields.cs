// The state fields of GroupOperation. Its halves (GroupOperation.*.cs, 029's GroupOperation.cs)
// and the aggregates built on it (Sum, Count, Min, Max, First, Last, Avg...) read and set these
// fields, but no copy of this engine form declares them (030's older GroupOperation holds most of
// the list over its Column type); declared here with the names and types the callers use.
namespace C1.DataEngine
{
    internal partial class GroupOperation
    {
        /// <summary>Length of the block of group boundaries read at a time.</summary>
        internal const int MAX_GROUPS_COUNT = 100000;

        internal ColumnImpl _column;
        internal IIndex _iIndex;
        internal long[] _groupBuf;
        internal ColumnImpl _oids;
        internal long _startGroupValue;
        internal long _prevGroupValue;
        internal int _curGroupIndex;
        internal long _curGroupLen;
        internal long _curGroupNullsCount;
        internal long _groupAccumCount;
        internal Range _rangeGroups;
        internal string _resName;
        internal bool _isProjection;
        internal bool _isString;
        internal bool _accInitialized;
        internal StringColumn _stringColumn;
        internal StringIndexComparer _comparer;
    }
}
