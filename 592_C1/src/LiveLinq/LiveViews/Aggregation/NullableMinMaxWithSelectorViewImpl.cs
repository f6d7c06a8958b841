/*
 * Folds nullable selected values into a minimum or maximum, using the supplied funcAdd on the
 * underlying values to pick the winner. Null values are skipped, and when nothing was added the
 * result is null.
 */
using System;

using C1.LiveLinq.Collections;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	// Used to optimize the most common case of SomeNumerableSource.Max(x => x == null ? null : Predicate).
	internal class NullableMinMaxWithSelectorViewImpl<TSource, TResult> : MinMaxWithSelectorViewImpl<TSource, TResult?>
		where TResult : struct
	{
		private readonly Function<TResult, TResult, TResult> _funcAdd;
		internal NullableMinMaxWithSelectorViewImpl(ViewArgument<TSource> source, Function<TResult, TResult, TResult> funcAdd, Function<TSource, TResult?> selector)
			: base(source, null, selector)
		{
			_funcAdd = funcAdd;
		}

		protected override UnaryView<TSource, TResult?> Clone(ViewArgument<TSource> newSource)
		{
			return new NullableMinMaxWithSelectorViewImpl<TSource, TResult>(newSource, _funcAdd, _selector);
		}

		protected override void AfterAccumulationSteps(ref TResult? accumulator, bool empty)
		{
			if (empty)
			{
				accumulator = default(TResult?);
			}
		}

		protected override TResult? FuncAdd(TResult? a, TResult? x, ref bool empty)
		{
			if (x == null)
			{
				return a;
			}

			if (empty)
			{
				// While the accumulator is empty, whatever it holds is discarded, so the first
				// non-null x becomes the result.
				a = default(TResult?);
			}

			empty = false;
			if (!a.HasValue)
			{
				return x;
			}

			// Example: with a funcAdd that keeps the larger value, a=4 and x=9 give 9.
			return _funcAdd(a.Value, x.Value);
		}

		protected override bool IsEmptyAllowed
		{
			get { return true; }
		}
	}
}
