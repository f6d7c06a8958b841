// Written for the build from its callers (DependencyPropertyEx, FrameworkElementEx, Extensions.From, FilterExpression),
// as 039_C1UWPCore's copy: the property path that a lambda such as p => p.A.B names ("A.B"), and back from a path to
// the member expression over a parameter.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.Xaml
{
    internal static class ExpressionEx
    {
        internal static string GetPropertyPath<T, P>(this Expression<Func<T, P>> expression)
        {
            var names = new List<string>();
            var body = expression.Body;
            // A value-type property read through Func<T, object> comes boxed in a Convert.
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;
            while (body is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                body = member.Expression;
            }
            if (names.Count == 0 || !(body is ParameterExpression))
                throw new ArgumentException("The expression must name a property of its parameter.", nameof(expression));
            return string.Join(".", names);
        }

        /// <summary>
        /// The expression that reads the dotted property path from the instance; an empty path is the instance itself.
        /// </summary>
        internal static Expression GetPropertyPathExpression(this Expression instance, string path)
        {
            var result = instance;
            if (!string.IsNullOrEmpty(path))
            {
                foreach (var name in path.Split('.'))
                    result = Expression.PropertyOrField(result, name);
            }
            return result;
        }
    }
}
