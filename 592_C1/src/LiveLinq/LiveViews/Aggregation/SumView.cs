/*
 * Sum views built on AggregationViewWithSeed with supplied add and remove functions, an
 * always-true predicate and identity conversion. The plain forms seed with default(T), which is
 * zero for numeric types. The selector forms first project each item to TResult. The nullable
 * forms replace the seed with a zero that holds a value, so the sum starts at 0 rather than null.
 * Each Clone builds the same kind of view over a new source, passing on the raw functions and the
 * selector.
 */
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	internal class SumViewImpl<TSource> : AggregationViewWithSeed<TSource, TSource, TSource, TSource>
	{
		internal SumViewImpl(ViewArgument<TSource> source, Function<TSource, TSource, TSource> funcAdd, Function<TSource, TSource, TSource> funcRemove)
			: base(source, default(TSource), funcAdd, funcRemove, (Functions<TSource, TSource>.AlwaysTrue), (IdentityFunction<TSource>.Function), (IdentityFunction<TSource>.Function))
		{
		}

		protected override UnaryView<TSource, TSource> Clone(ViewArgument<TSource> newSource)
		{
			// Passes on the raw functions given to the constructor, so the clone adds and removes
			// exactly as this view does.
			return new SumViewImpl<TSource>(newSource, RawFuncAdd, RawFuncRemove);
		}
	}

	internal class SumWithSelectorViewImpl<TSource, TResult> : AggregationViewWithSeed<TSource, TResult, TResult, TResult>
	{
		internal SumWithSelectorViewImpl(ViewArgument<TSource> source, Function<TResult, TResult, TResult> funcAdd, Function<TResult, TResult, TResult> funcRemove, Function<TSource, TResult> selector)
			: base(source, default(TResult), funcAdd, funcRemove, (Functions<TResult, TResult>.AlwaysTrue), selector, (IdentityFunction<TResult>.Function))
		{
		}

		protected override UnaryView<TSource, TResult> Clone(ViewArgument<TSource> newSource)
		{
			return new SumWithSelectorViewImpl<TSource, TResult>(newSource, RawFuncAdd, RawFuncRemove, _selector);
		}
	}

	internal class NullableSumViewImpl<TSource> : SumViewImpl<TSource?> where TSource : struct
	{
		internal NullableSumViewImpl(ViewArgument<TSource?> source, Function<TSource?, TSource?, TSource?> funcAdd, Function<TSource?, TSource?, TSource?> funcRemove)
			: base(source, funcAdd, funcRemove)
		{
			// The base constructor seeded with default(TSource?), which is null; this replaces it
			// with a wrapped default(TSource), for example 0 for int?.
			_seed = new TSource?(default(TSource));
		}

		protected override UnaryView<TSource?, TSource?> Clone(ViewArgument<TSource?> newSource)
		{
			return new NullableSumViewImpl<TSource>(newSource, RawFuncAdd, RawFuncRemove);
		}
	}

	internal class NullableSumWithSelectorViewImpl<TSource, TResult> : SumWithSelectorViewImpl<TSource, TResult?> where TResult : struct
	{
		internal NullableSumWithSelectorViewImpl(ViewArgument<TSource> source, Function<TResult?, TResult?, TResult?> funcAdd, Function<TResult?, TResult?, TResult?> funcRemove, Function<TSource, TResult?> selector)
			: base(source, funcAdd, funcRemove, selector)
		{
			// As in NullableSumViewImpl, the null seed from the base is replaced with a
			// value-holding zero, for example 0 for decimal?.
			_seed = new TResult?(default(TResult));
		}

		protected override UnaryView<TSource, TResult?> Clone(ViewArgument<TSource> newSource)
		{
			return new NullableSumWithSelectorViewImpl<TSource, TResult>(newSource, RawFuncAdd, RawFuncRemove, _selector);
		}
	}
}
