using System.Linq;
using Sys = System;
using System.Dynamic;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    class ColumnOp : ColumnDerived
    {
        [DataMember]
        internal Op.OperationCode OpCode { get; private set; }
        [DataMember]
        internal ColumnDef[] Args { get; private set; }

        internal ColumnOp(Op op, params ColumnDef[] paramColumns)
        {
            // Every argument bound to a table must share one table; arguments with no table, such
            // as a column not yet attached, are allowed and leave BaseTable unset.
            foreach (var paramCol in paramColumns)
            {
                if (paramCol.Table != null)
                {
                    if (BaseTable == null)
                        BaseTable = paramCol.Table;
                    if (BaseTable != paramCol.Table)
                        throw new Sys.Exception();
                }
            }
            // The result type comes from Op.GetType: long, or the argument's type for Avg, Max,
            // Min and First over a floating-point or text column.
            Type = op.GetType(paramColumns.Select(x => x.Type).ToArray());
            OpCode = op.OpCode;
            Args = paramColumns;
        }
    }
}
