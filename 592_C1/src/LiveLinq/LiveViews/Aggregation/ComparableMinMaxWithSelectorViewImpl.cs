/*
 * Keeps a live minimum or maximum of selected values using the default comparer for TResult, with
 * minNotMax choosing which one. FuncAdd folds one value into the accumulator and skips nulls.
 * FuncRemoveDefined answers the base class for a removed value x against the accumulator a: it
 * returns true when either side is null or when x compares equal to a. When no non-null value was
 * added, AfterAccumulationSteps resets the result to default(TResult).
 */
using System;
using System.Collections.Generic;

using C1.LiveLinq.Collections;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	// Used to optimize the most common case of SomeNumerableSource.Max(x => Predicate).
	// Null is used as an empty case to prevent number allocations.
	internal class ComparableMinMaxWithSelectorViewImpl<TSource, TResult> : MinMaxWithSelectorViewImpl<TSource, TResult>
	{
		private readonly Comparer<TResult> _comparer = Comparer<TResult>.Default;
		private readonly bool _minNotMax;

		internal ComparableMinMaxWithSelectorViewImpl(ViewArgument<TSource> source, Function<TSource, TResult> selector, bool minNotMax)
			: base(source, null, selector)
		{
			_minNotMax = minNotMax;
		}

		protected override UnaryView<TSource, TResult> Clone(ViewArgument<TSource> newSource)
		{
			return new ComparableMinMaxWithSelectorViewImpl<TSource, TResult>(newSource, _selector, _minNotMax);
		}

		protected override void AfterAccumulationSteps(ref TResult accumulator, bool empty)
		{
			if (empty)
			{
				accumulator = default(TResult);
			}
		}

		protected override TResult FuncAdd(TResult a, TResult x, ref bool empty)
		{
			// A null value never counts, so it leaves both the accumulator and the empty flag
			// unchanged.
			if (object.Equals(x, null))
			{
				return a;
			}

			bool wasEmpty = empty;
			empty = false;
			// The first non-null value, or any value over a null accumulator, wins here.
			if (object.Equals(a, null) || wasEmpty)
			{
				return x;
			}

			int compareResult = _comparer.Compare(x, a);
			// Example for max: with a=5, x=7 returns 7 and x=3 keeps 5; for min, with a=5, x=3
			// returns 3.
			if (compareResult < 0 && _minNotMax || compareResult > 0 && !_minNotMax)
			{
				return x;
			}

			return a;
		}

		protected override bool FuncRemoveDefined(TResult a, TResult x)
		{
			if (object.Equals(x, null))
			{
				return true;
			}

			if (object.Equals(a, null))
			{
				return true;
			}

			return _comparer.Compare(x, a) == 0;
		}

		protected override bool IsEmptyAllowed
		{
			get { return true; }
		}
	}
}
