// Written from its callers: the members of the LiveLinq library's Function, key components and EmptyArray that the
// data source's files call. The library itself stands in no part; only what its callers use is here.
using System;
using System.Linq.Expressions;

namespace C1.LiveLinq
{
	/// <summary>
	/// A function held both as an expression tree and, compiled once when first asked for, as a delegate.
	/// </summary>
	public class Function<T, TResult>
	{
		Func<T, TResult> _delegate;

		public Function(LambdaExpression expression)
		{
			if (expression == null)
				throw new ArgumentNullException("expression");
			Expression = expression as Expression<Func<T, TResult>>
				?? System.Linq.Expressions.Expression.Lambda<Func<T, TResult>>(System.Linq.Expressions.Expression.Convert(expression.Body, typeof(TResult)), expression.Parameters);
		}

		public Expression<Func<T, TResult>> Expression { get; private set; }

		public Func<T, TResult> AsDelegate()
		{
			return _delegate ?? (_delegate = Expression.Compile());
		}
	}

	public enum Order
	{
		Ascending,
		Descending,
	}

	/// <summary>
	/// One component of a sort key: the selector and its direction.
	/// </summary>
	public interface IKeyComponent
	{
		LambdaExpression KeySelector { get; }
		Order Order { get; }
	}

	public interface IKeyComponent<T> : IKeyComponent
	{
	}

	public static class EmptyArray<T>
	{
		public static readonly T[] Instance = new T[0];
	}
}
