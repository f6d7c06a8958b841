// Written from its callers (ControlBuilderFactory's model expressions: a view's m => m.Property and the indexer test
// lambda): ASP.NET Core's own compiler of these expressions is internal to it, so each expression is compiled here,
// once per expression object.
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace C1.Web.Mvc.Fluent
{
    internal static class CachedExpressionCompiler
    {
        private static readonly ConditionalWeakTable<LambdaExpression, Delegate> _compiled = new ConditionalWeakTable<LambdaExpression, Delegate>();

        /// <summary>
        /// Returns the compiled function of the expression.
        /// </summary>
        public static Func<TModel, TResult> Process<TModel, TResult>(Expression<Func<TModel, TResult>> expression)
        {
            return (Func<TModel, TResult>)_compiled.GetValue(expression, e => ((Expression<Func<TModel, TResult>>)e).Compile());
        }
    }
}
