/*
 * Represents an operation on two operand columns that produces a named result column, and rebuilds
 * one from stored column metadata.
 */
namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        public BinaryOperation() { }

        public BinaryOperation(ColumnImpl column1, ColumnImpl column2, string resultColumn) 
            : base(new[] { column1, column2 }, resultColumn)
        { }
        
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // These types follow the parameter order of the two-column constructor and line up
            // with the values below.
            var types = new[] { typeof(ColumnImpl), typeof(ColumnImpl), typeof(string), };

            // The operands are the first two OperationColumns entries, and the result name is the
            // info's own FullName.
            var objs = new object[] {
                    info.Meta.FindByFullname(info.OperationColumns[0]),
                    info.Meta.FindByFullname(info.OperationColumns[1]),
                    info.FullName,
                };
           
            return Utils.GetOperation(info, types, objs);
        }
    }
}
