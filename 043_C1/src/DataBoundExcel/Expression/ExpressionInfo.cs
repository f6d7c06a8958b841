/*
 * Base for cell expressions: Parse turns a template cell value into a field reference or a
 * constant, and Execute evaluates it against a data context.
 */
using System.Text.RegularExpressions;
using C1.DataBoundExcel.DataContext;

namespace C1.DataBoundExcel.Expression
{
    internal abstract class ExpressionInfo
    {
        protected abstract object ExecuteCore(BaseDataContext dataContext);

        public object Execute(BaseDataContext dataContext)
        {
            return ExecuteCore(dataContext);
        }

        /// <summary>
        /// Captures the text between "=[" and the next "]", with no bracket, '|' or '^' in it; the
        /// match may sit anywhere in the string.
        /// </summary>
        private static readonly Regex FieldReferenceRegex = new Regex("(?<=\\=\\[)[^\\[|^\\]]*(?=\\])");

        public static ExpressionInfo Parse(object value, out bool isDetailCell)
        {
            isDetailCell = false;
            var valueString = value as string;
            if (!string.IsNullOrEmpty(valueString))
            {
                var match = FieldReferenceRegex.Match(valueString);
                if (match.Success)
                {
                    isDetailCell = true;
                    // "=[Price]" gives a reference to Price and marks the cell as a detail cell;
                    // non-strings and strings with no match stay constant.
                    return new FieldReferenceExpression(match.Value);
                }
            }
            return new ConstantExpression(value);
        }
    }
}
