/*
 * Expression for a "=[Name]" cell: evaluating it asks the data context for the value of that field
 * name.
 */
using C1.DataBoundExcel.DataContext;

namespace C1.DataBoundExcel.Expression
{
    internal class FieldReferenceExpression : ExpressionInfo
    {
        public FieldReferenceExpression(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; private set; }

        protected override object ExecuteCore(BaseDataContext dataContext)
        {
            return dataContext.GetValue(FieldName);
        }
    }
}
