/*
 * Expression for a template cell with no field reference: it gives back the cell's original value,
 * whatever data context it is run with.
 */
using C1.DataBoundExcel.DataContext;

namespace C1.DataBoundExcel.Expression
{
    internal class ConstantExpression : ExpressionInfo
    {
        public ConstantExpression(object content)
        {
            Content = content;
        }

        public object Content { get; private set; }

        protected override object ExecuteCore(BaseDataContext dataContext)
        {
            return Content;
        }
    }
}
