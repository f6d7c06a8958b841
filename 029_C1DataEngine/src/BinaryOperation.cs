/*
 * Represents an operation that takes two input columns and produces one named result column.
 * Deserialize rebuilds it from stored column metadata.
 */
using System;

namespace C1.DataEngine
{
    //=========================================================================
    internal class BinaryOperation : BaseOperation
    {
        //---------------------------------------------------------------------
        public BinaryOperation(ColumnImpl column1, ColumnImpl column2, string resultColumn)
            : base(new ColumnImpl[] { column1, column2 }, resultColumn)
        {
        }

        //---------------------------------------------------------------------
        public BinaryOperation() : base()
        {
        }

        //---------------------------------------------------------------------
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // The type list matches the three-argument constructor, and both lists must keep that
            // order. The operands are looked up by full name from OperationColumns[0] and [1], so
            // at least two entries are needed, and the result column takes info.FullName.
            return Operation.GetOperation(info, new Type[] {
                typeof(ColumnImpl), typeof(ColumnImpl), typeof(string) },
                new object[] { info.Meta.FindByFullname(info.OperationColumns[0]),
                               info.Meta.FindByFullname(info.OperationColumns[1]),
                                info.FullName
                });
        }
    }
}
