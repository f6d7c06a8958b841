// Written for the build from its callers (DependencyPropertyEx.Register, FrameworkElementEx.SetBinding): the
// property path that a lambda such as p => p.A.B names ("A.B").
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.UWP.Core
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
    }
}
