// Written for the build from its callers: the C1.Core expression helpers that turn a property path
// ("Address.City") into a member-access expression and a lambda (x => x.Address.City) back into its
// path.
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace C1.Core
{
    /// <summary>
    /// Property path helpers for expressions.
    /// </summary>
    public static class ExpressionEx
    {
        /// <summary>
        /// Builds the member access for a dotted property path on the given expression; an empty path
        /// gives the expression itself.
        /// </summary>
        public static Expression GetPropertyPathExpression(this Expression expression, string propertyPath)
        {
            return GetPropertyPathExpression(expression, propertyPath, false);
        }

        /// <summary>
        /// Builds the member access for a dotted property path on the given expression, matching the
        /// member names without regard to case when <paramref name="ignoreCase"/> is true and no exact
        /// match exists.
        /// </summary>
        public static Expression GetPropertyPathExpression(this Expression expression, string propertyPath, bool ignoreCase)
        {
            if (string.IsNullOrEmpty(propertyPath))
                return expression;
            foreach (var name in propertyPath.Split('.'))
            {
                var type = expression.Type;
                var property = type.GetRuntimeProperty(name);
                if (property == null && ignoreCase)
                    property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null)
                    expression = Expression.Property(expression, property);
                else
                    expression = Expression.PropertyOrField(expression, name);
            }
            return expression;
        }

        /// <summary>
        /// Gets the dotted property path of a lambda made of member accesses (x => x.A.B gives "A.B").
        /// </summary>
        public static string GetPropertyPath<T>(this Expression<Func<T, object>> expression)
        {
            var body = expression.Body;
            while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                body = ((UnaryExpression)body).Operand;
            var path = new StringBuilder();
            var member = body as MemberExpression;
            while (member != null)
            {
                path.Insert(0, path.Length > 0 ? member.Member.Name + "." : member.Member.Name);
                member = member.Expression as MemberExpression;
            }
            return path.ToString();
        }
    }
}
