// The state fields of BaseOperation. Its halves (BaseOperation.cs, data_engine_runtime.cs, 029's
// Ops.cs) and every operation read and set these fields, but no copy of this engine form declares
// them (030's older BaseOperation holds the same list over its Column type); declared here with
// the names and types the callers use.
namespace C1.DataEngine
{
    internal abstract partial class BaseOperation
    {
        internal ColumnImpl[] _columns;
        internal ColumnImpl[] _lockColumns;
        internal ColumnImpl _resultColumn;
        internal string _resultColumnName;
        internal Range _range;
        internal long _resLength;
        internal ColumnImpl _filterOids;
        internal string _name;
        internal bool _allowNull;
        internal bool _cancelled;
    }
}
