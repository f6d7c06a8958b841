// Written from their callers (592's sum and min/max views): the bases of LiveLinq's aggregation views, which keep
// one value (a sum, a minimum, ...) of a source's items up to date as the source changes, and the small functions
// they are given. The library stands in no part; only what these views use is here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace C1.LiveLinq.Expressions
{
	/// <summary>A function of two arguments, as the aggregation views take their steps.</summary>
	public delegate TResult Function<T1, T2, TResult>(T1 arg1, T2 arg2);
}

namespace C1.LiveLinq.Expressions
{
	public static class Functions<T1, T2>
	{
		public static readonly Function<T1, T2, bool> AlwaysTrue = (a, b) => true;
	}

	public static class IdentityFunction<T>
	{
		public static readonly Function<T, T> Function = new Function<T, T>((Expression<Func<T, T>>)(x => x));
	}
}

namespace C1.LiveLinq.LiveViews
{
	using C1.LiveLinq.Expressions;

	/// <summary>
	/// The source a view is built over.
	/// </summary>
	public class ViewArgument<T>
	{
		public ViewArgument(IObservableSource<T> source)
		{
			Argument.NotNull(source, "source");
			Source = source;
		}

		public IObservableSource<T> Source { get; private set; }
	}

	/// <summary>
	/// A view over one source; a copy of it over another source is made by Clone.
	/// </summary>
	public abstract class UnaryView<TSource, TResult> : IDisposable
	{
		protected UnaryView(ViewArgument<TSource> source)
		{
			C1.Argument.NotNull(source, "source");
			SourceArgument = source;
		}

		public ViewArgument<TSource> SourceArgument { get; private set; }

		protected abstract UnaryView<TSource, TResult> Clone(ViewArgument<TSource> newSource);

		/// <summary>The same view over another source.</summary>
		public UnaryView<TSource, TResult> Over(ViewArgument<TSource> newSource)
		{
			return Clone(newSource);
		}

		public virtual void Dispose()
		{
		}
	}
}

namespace C1.LiveLinq.LiveViews.Aggregation
{
	using C1.LiveLinq.Expressions;

	/// <summary>
	/// Keeps an accumulator of the selected values of the source's items, from a seed: an added item is added to it,
	/// a removed one taken out (funcRemove) where the removal can change it (funcRemoveDefined), or the accumulator
	/// is built again from the source when there is no funcRemove. Value is the result of the accumulator.
	/// </summary>
	internal abstract class AggregationViewWithSeed<TSource, TSelected, TAccumulator, TResult> : UnaryView<TSource, TResult>
	{
		protected TAccumulator _seed;
		protected readonly Function<TSource, TSelected> _selector;
		readonly Func<TSource, TSelected> _select;
		readonly Function<TAccumulator, TSelected, bool> _funcRemoveDefined;
		readonly Function<TAccumulator, TResult> _resultSelector;
		readonly IObservableSource<TSource> _source;
		TAccumulator _accumulator;
		bool _empty;
		bool _built;

		protected AggregationViewWithSeed(ViewArgument<TSource> source, TAccumulator seed,
			Function<TAccumulator, TSelected, TAccumulator> funcAdd, Function<TAccumulator, TSelected, TAccumulator> funcRemove,
			Function<TAccumulator, TSelected, bool> funcRemoveDefined, Function<TSource, TSelected> selector,
			Function<TAccumulator, TResult> resultSelector)
			: base(source)
		{
			_seed = seed;
			RawFuncAdd = funcAdd;
			RawFuncRemove = funcRemove;
			_funcRemoveDefined = funcRemoveDefined;
			_selector = selector;
			_select = selector.AsDelegate();
			_resultSelector = resultSelector;
			_source = source.Source;
			_source.Changed += OnSourceChanged;
		}

		protected Function<TAccumulator, TSelected, TAccumulator> RawFuncAdd { get; private set; }

		protected Function<TAccumulator, TSelected, TAccumulator> RawFuncRemove { get; private set; }

		/// <summary>Adds x to the accumulator a; clears empty.</summary>
		protected virtual TAccumulator FuncAdd(TAccumulator a, TSelected x, ref bool empty)
		{
			empty = false;
			return RawFuncAdd(a, x);
		}

		/// <summary>Whether taking x out of a can change it.</summary>
		protected virtual bool FuncRemoveDefined(TAccumulator a, TSelected x)
		{
			return _funcRemoveDefined == null || _funcRemoveDefined(a, x);
		}

		/// <summary>Runs once the items are accumulated, to give an empty source its value.</summary>
		protected virtual void AfterAccumulationSteps(ref TAccumulator accumulator, bool empty)
		{
		}

		/// <summary>Whether an empty source has a value; else reading it throws, as LINQ's Min and Max do.</summary>
		protected virtual bool IsEmptyAllowed
		{
			get { return true; }
		}

		void Build()
		{
			_accumulator = _seed;
			_empty = true;
			foreach (var item in _source)
				_accumulator = FuncAdd(_accumulator, _select(item), ref _empty);
			_built = true;
		}

		void OnSourceChanged(object sender, SourceChangeEventArgs<TSource> e)
		{
			if (!_built)
				return;
			switch (e.ChangeType)
			{
				case SourceChangeType.Add:
					_accumulator = FuncAdd(_accumulator, _select(e.Item), ref _empty);
					break;
				case SourceChangeType.Remove:
					var x = _select(e.Item);
					if (!FuncRemoveDefined(_accumulator, x))
						break;
					if (RawFuncRemove != null && _source.Any())
						_accumulator = RawFuncRemove(_accumulator, x);
					else
						Build();
					break;
				default:
					// a changed item's old value is not known: build again
					Build();
					break;
			}
		}

		public TResult Value
		{
			get
			{
				if (!_built)
					Build();
				if (_empty && !IsEmptyAllowed)
					throw new InvalidOperationException("The sequence contains no elements.");
				var result = _accumulator;
				AfterAccumulationSteps(ref result, _empty);
				return _resultSelector.AsDelegate()(result);
			}
		}

		public override void Dispose()
		{
			_source.Changed -= OnSourceChanged;
		}
	}

	/// <summary>
	/// The minimum or maximum of the selected values: a removal of the extreme builds the value again. Without a
	/// value an empty source has none.
	/// </summary>
	internal abstract class MinMaxWithSelectorViewImpl<TSource, TResult> : AggregationViewWithSeed<TSource, TResult, TResult, TResult>
	{
		protected MinMaxWithSelectorViewImpl(ViewArgument<TSource> source, Function<TResult, TResult, TResult> funcAdd, Function<TSource, TResult> selector)
			: base(source, default(TResult), funcAdd, null, null, selector, IdentityFunction<TResult>.Function)
		{
		}

		protected override bool FuncRemoveDefined(TResult a, TResult x)
		{
			return EqualityComparer<TResult>.Default.Equals(a, x);
		}

		protected override bool IsEmptyAllowed
		{
			get { return false; }
		}
	}
}
