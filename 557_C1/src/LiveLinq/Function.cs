// Written from its callers: the members of the LiveLinq library's Function, key components and EmptyArray that the
// data source's files call. The library itself stands in no part; only what its callers use is here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace C1.LiveLinq.Expressions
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
}

namespace C1.LiveLinq
{
	using C1.LiveLinq.Expressions;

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
		IOrderedEnumerable<T> OrderBy(IEnumerable<T> items);
		IOrderedEnumerable<T> ThenBy(IOrderedEnumerable<T> items);
	}

	/// <summary>
	/// A sort key component: the key selector and the direction.
	/// </summary>
	public class OrderKey<T, TKey> : IKeyComponent<T>
	{
		readonly Function<T, TKey> _keySelector;

		public OrderKey(Function<T, TKey> keySelector, bool ascending)
		{
			if (keySelector == null)
				throw new ArgumentNullException("keySelector");
			_keySelector = keySelector;
			Ascending = ascending;
		}

		public Expression<Func<T, TKey>> KeySelector
		{
			get { return _keySelector.Expression; }
		}

		LambdaExpression IKeyComponent.KeySelector
		{
			get { return _keySelector.Expression; }
		}

		public bool Ascending { get; private set; }

		public Order Order
		{
			get { return Ascending ? Order.Ascending : Order.Descending; }
		}

		/// <summary>
		/// Compares items by their keys in this key's direction; string keys compare by the given culture.
		/// </summary>
		public IComparer<T> CreateComparer(CultureInfo locale)
		{
			IComparer<TKey> keyComparer = typeof(TKey) == typeof(string)
				? (IComparer<TKey>)(object)StringComparer.Create(locale ?? CultureInfo.CurrentCulture, false)
				: Comparer<TKey>.Default;
			var key = _keySelector.AsDelegate();
			int sign = Ascending ? 1 : -1;
			return Comparer<T>.Create((x, y) => sign * keyComparer.Compare(key(x), key(y)));
		}

		public IOrderedEnumerable<T> OrderBy(IEnumerable<T> items)
		{
			return Ascending ? items.OrderBy(_keySelector.AsDelegate()) : items.OrderByDescending(_keySelector.AsDelegate());
		}

		public IOrderedEnumerable<T> ThenBy(IOrderedEnumerable<T> items)
		{
			return Ascending ? items.ThenBy(_keySelector.AsDelegate()) : items.ThenByDescending(_keySelector.AsDelegate());
		}

		/// <summary>
		/// Two keys are the same when they sort in the same direction by structurally equal selectors.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as OrderKey<T, TKey>;
			return other != null && other.Ascending == Ascending && SelectorComparer.Equals(KeySelector, other.KeySelector);
		}

		public override int GetHashCode()
		{
			return SelectorComparer.GetHashCode(KeySelector) ^ (Ascending ? 1 : 0);
		}

		static readonly Expressions.ExpressionEqualityComparer SelectorComparer = new Expressions.ExpressionEqualityComparer();
	}

	public static class Sequence
	{
		public static IEnumerable<T> Once<T>(T item)
		{
			yield return item;
		}

		/// <summary>
		/// A hash of the items in their order, matching SequenceEqual.
		/// </summary>
		public static int GetSequenceHashCode<T>(IEnumerable<T> items)
		{
			int hash = 17;
			foreach (var item in items)
				hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
			return hash;
		}
	}

	public static class EmptyArray<T>
	{
		public static readonly T[] Instance = new T[0];
	}
}

namespace C1
{
	public static class Argument
	{
		public static T ArgNotNull<T>(T value, string name) where T : class
		{
			if (value == null)
				throw new ArgumentNullException(name);
			return value;
		}

		public static void NotNull<T>(T value, string name)
		{
			if (value == null)
				throw new ArgumentNullException(name);
		}

		public static void NotNullOrEmpty(string value, string name)
		{
			if (string.IsNullOrEmpty(value))
				throw new ArgumentException(name, name);
		}

		/// <summary>Refuses the argument where the condition holds.</summary>
		public static void ThrowIf(bool condition, string name)
		{
			if (condition)
				throw new ArgumentException(name, name);
		}
	}

	/// <summary>Stops where the code should never come.</summary>
	internal static class Ensure
	{
		public static void Fail()
		{
			throw new InvalidOperationException("Unexpected state.");
		}
	}
}
