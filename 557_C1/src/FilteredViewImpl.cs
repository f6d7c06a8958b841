using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using System.Windows.Data;
using C1;
using C1.Data;
using C1.Data.ClientDb;
using C1.Data.DataSource;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Selection;

/// <summary>
/// Filters the rows by comparing a value taken from each item against a filter value that can be
/// set directly or kept up to date through a WPF binding.
/// </summary>
internal class FilteredViewImpl<T0> : SourceViewBase<T0>
{
	/// <summary>
	/// Static singleton that means no filtering.
	/// </summary>
	/// <remarks>
	/// Use a unique type so it doesn't clash with any key names or null.
	/// </remarks>
	public static readonly Object UnfilteredSentinel = new UnfilteredMarker();

	internal readonly LambdaExpression FilterExpression;
	private Func<T0, object> _func;
	private FilterValueHolder _filterInfo;
	private bool _noCase = false;

	// Creates the filter for a given set of filter arguments.
	private Func<FilterArgs, IItemFilter<T0>> _cmd;

	// Filter for the current filter value. null means filtering disabled (Unfiltered).
	private IItemFilter<T0> _filter;

	private FilterOperator _fo = FilterOperator.IsEqualTo;

	public override ViewOption SourceKind
	{
		get { return ViewOption.Second; }
	}

	/// <summary>
	/// Builds a factory that turns filter arguments into an item filter, both as an expression tree
	/// and as a compiled delegate evaluated per item.
	/// </summary>
	private Func<FilterArgs, IItemFilter<T0>> _MakeFilter(LambdaExpression lex, Func<T0, object> func)
	{
		return ItemFilters.CreateFilterSelector<FilterArgs, T0>(args =>
		{
			var body = FilterExpressionBuilder.BuildComparison(
				lex.Body, args.Operator, args.Inverted,
					Expression.Constant(args.Value, lex.Body.Type));
			// When no comparison can be built for the operator and type, the filter rejects every
			// item instead of failing.
			if (body == null)
				body = Expression.Constant(false);

			return Expression.Lambda<Func<T0, bool>>(body, lex.Parameters);
		}, args =>
		{
			return c =>
			{
				return FilterExpressionBuilder.EvaluateFilter(args.Operator, args.Inverted, func(c), args.Value);
			}
			;
		}
		)
		;
	}

	// Invoked by name from the expression built in _RebuildGenericCommand.
	internal bool PassesFilter(object value)
	{
		// Uses the current operator, inversion flag and filter value at call time, so the
		// selection view follows later changes without being rebuilt.
		var key = _FilterKey;
		if (key is UnfilteredMarker)
			return true;
		return FilterExpressionBuilder.EvaluateFilter(this._fo, _noCase, value, key);
	}

	/// <summary>
	/// Creates a new <see cref="SelectionSetView{T}"/> which in turn simply just uses
	/// the <see cref="PassesFilter"/> method.
	/// </summary>
	private ViewImpl<T0> _RebuildGenericCommand()
	{
		//////////////////////////////////////
		// First reconstruct expression in the form of (c => this.PassesFilter(c.Value))
		var body = FilterExpression.Body;
		// The constant captures this instance, so the predicate always reads the live filter
		// settings rather than values copied at build time.
		var outExpr = Expression.Lambda<Func<T0, bool>>(
			Expression.Call(Expression.Constant(this), "PassesFilter", null, Expression.Convert(body, typeof(object))),
			FilterExpression.Parameters.ToArray());

		//////////////////////////////////////
		// Create the selection view over the source view.
		return new SelectionSetView<T0>(base.Source.RealView.MakeUnaryViewArgs(), outExpr.ToFunc());
	}

	/// <summary>
	/// Initializes the new view.
	/// </summary>
	/// <param name="dv">The source view.</param>
	/// <param name="source">The source expression used for filtering.</param>
	/// <param name="srcExtractor">Value accessor</param>
	internal FilteredViewImpl(ClientViewBase<T0> dv, LambdaExpression source, Func<T0, object> srcExtractor)
		: this(dv, source, srcExtractor, new FilterValueHolder())
	{
	}

	private FilteredViewImpl(ClientViewBase<T0> dv, LambdaExpression source, Func<T0, object> srcExtractor, FilterValueHolder args)
		: this(dv, null, source, srcExtractor, args)
	{
		// Real must exist before the second _BuildFilter so that call triggers Rebuild; the first
		// call inside the chained constructor runs while Real is still null.
		Real = _RebuildGenericCommand();
		_BuildFilter();
	}

	/// <summary>
	/// Initializes the new view.
	/// </summary>
	/// <param name="dv">The source view.</param>
	/// <param name="pres">The underlying <see cref="ViewImpl{T}" />.</param>
	/// <param name="source">The source expression used for filtering.</param>
	/// <param name="srcExtractor">Value accessor</param>
	/// <param name="args">Holder of the filter value.</param>
	private FilteredViewImpl(ClientViewBase<T0> dv, ViewImpl<T0> pres, LambdaExpression source, Func<T0, object> srcExtractor, FilterValueHolder args)
		: base(dv, pres)
	{
		_filterInfo = args;
		// Held weakly so a long-lived binding on the holder does not keep a discarded view alive.
		_filterInfo.Owner = new WeakReference(this);

		_func = srcExtractor;
		FilterExpression = source;

		// _cmd must be assigned before _BuildFilter, which calls it for any key other than the
		// unfiltered marker.
		_cmd = _MakeFilter(source, srcExtractor);
		_BuildFilter();
	}

	public object FilterValue
	{
		get { return _filterInfo.Value; }
		set { _filterInfo.Value = value; }
	}

	private object _FilterKey
	{
		get
		{
			var key = FilterValue;
			// A null key on a value-typed expression becomes that type's default, e.g. 0 for an
			// int key, so the constant in the comparison has a valid type.
			if (key == null && TypedWrapper.IsValueType)
				key = TypedWrapper.GetDefaultValue();
			return key;
		}
	}

	public new Type TypedWrapper
	{
		get { return FilterExpression.Body.Type; }
	}

	public bool TrySetBinding(Binding binding)
	{
		return _filterInfo.ApplyBinding(binding);
	}

	private void _CheckFilterKey()
	{
		var key = _FilterKey;
		// The unfiltered marker is accepted whatever the key type is, since it switches filtering
		// off.
		if (!TypedWrapper.IsValidValue(key) && !(key is UnfilteredMarker))
		{
			throw new ArgumentException(EMData.FilteredView_BadFilterKey.InvariantFormat(TypedWrapper, key.GetType()));
		}
		_BuildFilter();
	}

	public new FilterOperator AutoLoad
	{
		get { return this._fo; }
		set
		{
			if (this._fo == value)
				return;
			this._fo = value;
			_BuildFilter();
		}
	}

	public new Boolean IsLoadingData
	{
		get { return this._noCase; }
		set
		{
			if (this._noCase == value)
				return;
			this._noCase = value;
			_BuildFilter();
		}
	}

	private void _BuildFilter()
	{
		var key = _FilterKey;

		// A null filter means CreateBaseQuery adds no Where clause, so every row passes.
		_filter = (key is UnfilteredMarker)
				? null
				: _cmd(new FilterArgs { Value = key, Operator = AutoLoad, Inverted = IsLoadingData });

		base.OnInvalidated();

		if (Real != null)
			Rebuild();
	}

	internal override ClientQuery<T0> CreateBaseQuery()
	{
		var baseQuery = base.CreateBaseQuery();
		if (_filter != null)
		{
			return baseQuery.Where(_filter);
		}

		return baseQuery;
	}

	public override View<T0> CreateWrapper()
	{
		return new FilteredView<T0>(this);
	}

	protected override ViewImpl<T0> Clone(ViewImpl<T0> pres)
	{
		// The clone gets a fresh value holder, so it does not share any binding with this view;
		// the current filter value, operator and inversion are copied.
		var clone = new FilteredViewImpl<T0>(base.Source, pres, FilterExpression, _func, new FilterValueHolder());
		clone._fo = _fo;
		clone._noCase = _noCase;
		clone.FilterValue = FilterValue;
		clone._BuildFilter();
		return clone;
	}

	private class UnfilteredMarker
	{
		public override string ToString()
		{
			return string.Format("FilterView<{0}>.Unfiltered", typeof(T0).Name);
		}
	}

	private struct FilterArgs
	{
		public object Value;
		public FilterOperator Operator;
		public bool Inverted;
	}

	#region FilterValueHolder

	// Source object which holds the value used for filtering; a binding can be attached to it to maintain the filter predicate.
	// Uses dependency property notifications to track changes of the filter value.
	class FilterValueHolder : DependencyObject
	{
		internal WeakReference Owner;
		public object Value
		{
			get { return GetValue(FilterValueProperty); }
			set { SetValue(FilterValueProperty, value); }
		}

		// Gets notification when property is changed.
		private static void _OnFilterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var src = (FilterValueHolder)sender;

			// Duck out if owner no longer alive. Causes this source to stop doing anything on updates.
			if (!src.Owner.IsAlive)
			{
				// Clear the value if the owner is gone
				src.ClearValue(FilterValueProperty);
				return;
			}

			// Update info. Should re-eval contents and signal view updates.
			var view = src.Owner.Target as FilteredViewImpl<T0>;
			if (view != null)
				view._CheckFilterKey();
		}

		static readonly DependencyProperty FilterValueProperty = DependencyProperty.Register(@"Value", typeof(object), typeof(FilterValueHolder), new PropertyMetadata(_OnFilterChanged));

		// Establishes the binding to a property in a tree. This will receive future updates to the property identified in the binding.
		internal bool ApplyBinding(Binding theBinding)
		{
			// A null binding clears the value and always reports success.
			if (theBinding == null)
				this.ClearValue(FilterValueProperty);
			else
			{
				BindingOperations.SetBinding(this, FilterValueProperty, theBinding);
				// Reports false only when the binding path could not be resolved; other binding
				// states count as success.
				return BindingOperations.GetBindingExpressionBase(this, FilterValueProperty).Status != BindingStatus.PathError;
			}
			return true;
		}
	}
	#endregion
}
