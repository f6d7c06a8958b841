/*
 * Pairs two input columns with a result column for BaseOperation, and rebuilds such an operation
 * from stored column metadata.
 */
using System;

namespace C1.DataEngine
{
    internal class BinaryOperation: BaseOperation
    {
        public BinaryOperation(Column column1, Column column2, Column resultColumn)
            :base(new Column[2] { column1, column2 }, resultColumn)
        {
        }

        public BinaryOperation(String column1, String column2, Column resultColumn)
            : base(new String[2] { column1, column2 }, resultColumn)
        {
        }

        public BinaryOperation(String column1, String column2, String resultColumn)
            : base(new String[2] { column1, column2 }, resultColumn)
        {
        }

        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // These three String types match the signature of the all-name constructor.
            var types = new Type[] { typeof(String), typeof(String), typeof(String) };
            // Needs at least two OperationColumns entries: the two operand names come first, then
            // the result's full name.
            var values = new object[] { info.OperationColumns[0], info.OperationColumns[1], info.FullName };
            return Utils.GetOperation(info, types, values);
        }
    }
}
