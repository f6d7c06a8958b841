using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.WPF
{
    /// <summary>
    /// Reads the property path a lambda names (x => x.A.B gives "A.B"), for registering a dependency property from
    /// an expression. No part holds it; it is written from its caller, DependencyPropertyEx.Register.
    /// </summary>
    internal static class ExpressionEx
    {
        public static string GetPropertyPath<C, P>(Expression<Func<C, P>> expression)
        {
            var names = new List<string>();
            var body = expression.Body;
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;
            while (body is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                body = member.Expression;
            }
            return string.Join(".", names);
        }
    }
}
