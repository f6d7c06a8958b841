/*
 * Keeps a filtered view over a source collection and keeps it in step with that collection.
 * FilterAsync turns a FilterExpression tree into a compiled predicate with LINQ expression trees,
 * using BuildExpressionBody and BuildOperationExpression. RefreshAsync then rebuilds the visible
 * list and raises Reset, Count and FilterChanged notifications. Afterwards,
 * OnSourceCollectionChanged applies each source Add, Replace, Remove or Move to the visible list
 * one item at a time, or calls RefreshAsync again on Reset. A one-slot semaphore keeps filter
 * refreshes and these incremental updates from running at the same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using C1.Core;

namespace C1.CollectionView
{
	// Realization of ICollectionView intended for work with collections
	// that can be filtered.
	internal class C1CollectionViewWithFiltering<T> : C1CollectionViewWithSource<T>, ISupportFiltering
		where T : class
	{
		#region fields

		// The semaphore for synchronization refreshing and CollectionChanged handling.
		private System.Threading.SemaphoreSlim _refreshSemaphore = new System.Threading.SemaphoreSlim(1, 1);

		/// <summary>
		/// The filter most recently applied by RefreshAsync; a source Reset reapplies it.
		/// </summary>
		private FilterExpression _filterExpression;
		/// <summary>
		/// The compiled form of _filterExpression, used by the incremental handlers to decide
		/// whether an item belongs in the view; null means the view shows the source unfiltered.
		/// </summary>
		private Func<T, bool> _filterPredicate;

		#endregion fields

		#region constructors

		public C1CollectionViewWithFiltering()
			: base()
		{
		}

		public C1CollectionViewWithFiltering(IEnumerable source)
			: base(source)
		{
		}

		#endregion constructors

		#region Properties

		/// <summary>
		/// When true, RefreshAsync filters with PLINQ across several cores instead of a sequential
		/// Where; the result order is the same either way.
		/// </summary>
		public bool UseCPUsInParallel
		{
			get;
			set;
		}

		/// <summary>
		/// Hides the base property to allow Insert and RemoveAt; the 'as' cast yields null when the
		/// base content is not a List&lt;T&gt;.
		/// </summary>
		protected List<T> InternalList
		{
			get
			{
				return base.InternalList as List<T>;
			}
		}

		#endregion Properties

		#region interface ISupportFiltering implementation

		public FilterExpression FilterExpression
		{
			get
			{
				return _filterExpression;
			}
		}

		/// <summary>
		/// Builds the predicate before taking the semaphore, so compilation does not block other
		/// updates. A null or unrecognised expression compiles to a constant-true predicate, so
		/// this method always passes a non-null predicate on.
		/// </summary>
		public async Task FilterAsync(FilterExpression filterExpression)
		{
			Func<object, bool> filterPredicate = null;

			FilterPredicateExpression filterPredicateExpression = filterExpression as FilterPredicateExpression;
			if (filterPredicateExpression != null)
			{
				// Predicate is specified.
				filterPredicate = filterPredicateExpression.Predicate;
			}
			else
			{
				// Build predicate from the filterExpression.
				Type itemType = this.GetItemType();
				// Typed as object, so one compiled delegate works for any item; the body converts
				// it to the item type.
				ParameterExpression dataItem = Expression.Parameter(typeof (object), "dataItem");
				// The TryCatch makes the predicate return false instead of throwing. For example,
				// a property path that hits a null or an invalid cast excludes that item rather
				// than aborting the whole refresh.
				Expression<Func<object, bool>> predicateExpression = Expression.Lambda<Func<object, bool>>(
					Expression.TryCatch(
						C1CollectionViewWithFiltering<T>.BuildExpressionBody(Expression.Convert(dataItem, itemType),
							filterExpression),
						Expression.Catch(typeof (Exception), Expression.Constant(false))),
					dataItem);
				filterPredicate = predicateExpression.Compile();
			}

			// Waits for any running refresh or source-change handler to finish before the visible
			// list is replaced.
			await _refreshSemaphore.WaitAsync();
			try
			{
				await RefreshAsync(filterExpression, filterPredicate);
			}
			finally
			{
				_refreshSemaphore.Release();
			}
		}

		public event EventHandler FilterChanged;

		#endregion interface ISupportFiltering implementation

		#region private methods

		/// <summary>
		/// Must be called while holding _refreshSemaphore. IsUpdating stays true for the whole
		/// rebuild, and the finally resets it even if filtering throws.
		/// </summary>
		private async Task RefreshAsync(FilterExpression filterExpression, Func<T, bool> filterPredicate)
		{
			IsUpdating = true;
			try
			{
				IReadOnlyList<T> newInternalList;
				// Filtering runs on the thread pool so the caller is not blocked. AsOrdered keeps
				// the filtered items in source order, which InsertVisible and the Move handler
				// rely on.
				if (filterPredicate != null)
				{
					// Filter.
					newInternalList = await System.Threading.Tasks.Task.Run(() =>
					{
						return this.UseCPUsInParallel
							? this.Source.AsParallel()
								.AsOrdered()
								.WithExecutionMode(ParallelExecutionMode.ForceParallelism)
								.WithMergeOptions(ParallelMergeOptions.NotBuffered)
								.Where(filterPredicate)
								.ToList()
							: this.Source.Where(filterPredicate).ToList();
					});
				}
				else
				{
					// With no predicate the view shares the source list itself;
					// OnSourceCollectionChanged detects this and forwards events unchanged.
					newInternalList = this.Source;
				}

				// Update the current data content.
				base.InternalList = newInternalList;
				// The new content and filter are stored before any event is raised, so handlers
				// already see the updated view.
				_filterPredicate = filterPredicate;
				_filterExpression = filterExpression;
				// Notify that the current data content has changed.
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

				// Notify that the current count is changed.
				OnPropertyChanged("Count");

				// Notify that the filter is changed.
				OnFilterChanged();
			}
			finally
			{
				IsUpdating = false;
			}
		}

		/// <summary>
		/// Recursively turns a FilterExpression tree into a bool expression over 'param'. Binary
		/// nodes combine their two subtrees, unary nodes become comparisons, and predicate nodes
		/// become direct calls. Any other node type yields constant true.
		/// </summary>
		private static Expression BuildExpressionBody(Expression param, FilterExpression filterExpression)
		{
			// just in case
			const bool defaultValue = true;

			FilterBinaryExpression binaryExpr = filterExpression as FilterBinaryExpression;
			if (binaryExpr != null)
			{
				// Recoursively build expression from binary expression. 
				if (binaryExpr.FilterCombination == FilterCombination.Or)
				{
					// Expression.Or and Expression.And build non-short-circuit operators, so both
					// subtrees are always evaluated.
					return Expression.Or(
						C1CollectionViewWithFiltering<T>.BuildExpressionBody(param, binaryExpr.LeftExpression),
						C1CollectionViewWithFiltering<T>.BuildExpressionBody(param, binaryExpr.RightExpression));
				}
				else
				{
					return Expression.And(
						C1CollectionViewWithFiltering<T>.BuildExpressionBody(param, binaryExpr.LeftExpression),
						C1CollectionViewWithFiltering<T>.BuildExpressionBody(param, binaryExpr.RightExpression));
				}
			}

			FilterUnaryExpression unaryExpr = filterExpression as FilterUnaryExpression;
			if (unaryExpr != null)
			{
				// Build expression that repesents filter operation (like Equal, NotEqual, GreaterThen etc).
				Expression result = null;
				try
				{
					// The first attempt compares the property in its own type. If building the
					// comparison throws InvalidOperationException (for example, no operator is
					// defined between the two types), the retry converts the property value to the
					// filter value's type first.
					result = C1CollectionViewWithFiltering<T>.BuildOperationExpression(
						param, unaryExpr.FilterPath, unaryExpr.FilterOperation, unaryExpr.Value, false);
				}
				catch (InvalidOperationException)
				{
					result = C1CollectionViewWithFiltering<T>.BuildOperationExpression(
						param, unaryExpr.FilterPath, unaryExpr.FilterOperation, unaryExpr.Value, true);
				}

				return result;
			}

			FilterPredicateExpression predicateExpression = filterExpression as FilterPredicateExpression;
			if (predicateExpression != null)
			{
				// Build call expression.
				Expression result = null;
				try
				{
					// Embeds the delegate's target object as a constant and calls its method
					// directly with the converted item.
					result = Expression.Call(
						Expression.Constant(predicateExpression.Predicate.Target),
						predicateExpression.Predicate.GetMethodInfo(),
						param);
				}
				catch (InvalidOperationException)
				{
					throw;
				}

				return result;
			}

			return Expression.Constant(defaultValue, typeof (bool));
		}

		/// <summary>
		/// Builds one comparison between the value at 'propertyPath' on 'param' and the constant
		/// 'value'. The result starts as constant false, so an operation not handled by the switch
		/// matches nothing.
		/// </summary>
		private static Expression BuildOperationExpression(
			Expression param, string propertyPath, FilterOperation filterOperation, object value, bool forceConvertion)
		{
			// Build expression that repesents filter operation (like Equal, NotEqual, GreaterThen etc).

			// Result.
			Expression result = Expression.Constant(false, typeof (bool));

			// Left.
			Expression propertyAccess = ExpressionEx.GetPropertyPathExpression(param, propertyPath);

			// A null value takes the property's type when that type can hold null; otherwise it is
			// typed as object. For example, a null filter value against an int property gives an
			// object-typed constant.
			Type valueType = value == null
				? (TypeEx.IsNullableType(propertyAccess.Type) || propertyAccess.Type.GetTypeInfo().IsClass)
					? propertyAccess.Type
					: typeof (object)
				: value.GetType();
			Expression right = Expression.Constant(value, valueType);

			// Set only on the retry from BuildExpressionBody. The generated code calls
			// Convert.ChangeType on each item's property at run time and then casts the result to
			// the constant's type.
			if (forceConvertion)
			{
				// Try to convert object type.
				MethodInfo miConvert = TypeEx.GetMethod(typeof (System.Convert), "ChangeType",
					new Type[] { typeof (object), typeof (Type), typeof (IFormatProvider) });
				propertyAccess = Expression.Call(miConvert, propertyAccess, Expression.Constant(right.Type, typeof (Type)),
					Expression.Constant(null, typeof (IFormatProvider)));
				propertyAccess = Expression.Convert(propertyAccess, right.Type);
			}

			// See http://msdn.microsoft.com/en-us/library/hd61ef64.aspx.
			MethodInfo miIsNullOrEmpty = TypeEx.GetMethod(typeof (string), "IsNullOrEmpty",
				new Type[] { typeof (string) });

			switch (filterOperation)
			{
				// Text operations compare case-insensitively by upper-casing both sides. For
				// example, value "ab" against property "xAbc" tests "XABC".Contains("AB"), which
				// is true.
				case FilterOperation.EqualText:
				case FilterOperation.NotEqualText:
				case FilterOperation.Contains:
				case FilterOperation.StartsWith:
				case FilterOperation.EndsWith:
					{
						// Converts expression to string.
						if (propertyAccess.Type != typeof (string))
						{
							MethodCallExpression toString =
								Expression.Call(propertyAccess, TypeEx.GetMethod(typeof (object), "ToString", new Type[0]));

							// A value type can never be null, so ToString is called directly; a
							// reference type is null-checked first, and null maps to an empty
							// string.
							if (propertyAccess.Type.GetTypeInfo().IsValueType)
							{
								propertyAccess = toString;
							}
							else
							{
								propertyAccess = Expression.Condition(
									Expression.Equal(Expression.Convert(propertyAccess, typeof (object)),
										Expression.Constant(null)), Expression.Constant(string.Empty), toString);
							}
						}
						else
						{
							// Maps a null string to empty so the ToUpper call below cannot throw
							// on null.
							propertyAccess = Expression.Condition(Expression.Call(miIsNullOrEmpty, propertyAccess),
								Expression.Constant(string.Empty), propertyAccess);
						}

						// A null filter value becomes an empty string; a non-string value uses its
						// ToString form.
						string strValue = (value != null ? value as string ?? value.ToString() : "");
						right = Expression.Constant(strValue.ToUpper(), typeof (string));
						propertyAccess = Expression.Call(propertyAccess,
							TypeEx.GetMethod(typeof (string), "ToUpper", new Type[0]));
						if ((filterOperation == FilterOperation.Contains) ||
							(filterOperation == FilterOperation.StartsWith) ||
							(filterOperation == FilterOperation.EndsWith))
						{
							// The string method is found by the operation's own name, so this
							// relies on those enum member names matching string.Contains,
							// StartsWith and EndsWith.
							result =
								Expression.Call(propertyAccess,
									TypeEx.GetMethod(typeof (string), filterOperation.ToString(),
										new Type[] { typeof (string) }), right);
						}
						else if (filterOperation == FilterOperation.EqualText)
						{
							MethodInfo miEquals = TypeEx.GetMethod(typeof (string), "Equals",
								new Type[] { typeof (string) });
							result = Expression.Call(propertyAccess, miEquals, right);
						}
						else if (filterOperation == FilterOperation.NotEqualText)
						{
							MethodInfo miEquals = TypeEx.GetMethod(typeof (string), "Equals",
								new Type[] { typeof (string) });
							result = Expression.Not(Expression.Call(propertyAccess, miEquals, right));
						}

						break;
					}
				case FilterOperation.Equal:
				case FilterOperation.NotEqual:
				case FilterOperation.GreaterThan:
				case FilterOperation.GreaterThanOrEqual:
				case FilterOperation.LessThan:
				case FilterOperation.LessThanOrEqual:
					{
						// Types that differ only in nullability skip ChangeType and just get the
						// cast below. For example, an int value against an int? property becomes
						// Convert(5, int?). A string "5" against an int property is first changed
						// to 5 using invariant culture.
						if (valueType != propertyAccess.Type)
						{
							if (TypeEx.GetNonNullableType(valueType) !=
								TypeEx.GetNonNullableType(propertyAccess.Type))
							{
								// See http://msdn.microsoft.com/en-us/library/1dfhk679.aspx.
								value = System.Convert.ChangeType(value, TypeEx.GetNonNullableType(propertyAccess.Type),
									CultureInfo.InvariantCulture);
							}
							right =
								Expression.Convert(
									Expression.Constant(value),
									propertyAccess.Type);
						}
						if (filterOperation == FilterOperation.Equal)
						{
							result = Expression.Equal(propertyAccess, right);
						}
						else if (filterOperation == FilterOperation.NotEqual)
						{
							result = Expression.NotEqual(propertyAccess, right);
						}
						else if (filterOperation == FilterOperation.GreaterThan)
						{
							result = Expression.GreaterThan(propertyAccess, right);
						}
						else if (filterOperation == FilterOperation.GreaterThanOrEqual)
						{
							result = Expression.GreaterThanOrEqual(propertyAccess, right);
						}
						else if (filterOperation == FilterOperation.LessThan)
						{
							result = Expression.LessThan(propertyAccess, right);
						}
						else if (filterOperation == FilterOperation.LessThanOrEqual)
						{
							result = Expression.LessThanOrEqual(propertyAccess, right);
						}
						break;
					}
				case FilterOperation.IsOneOf:
					{
						// The value must be enumerable. Each non-null element is converted to the
						// property's underlying type where possible; an element that fails
						// conversion is kept as it is.
						IEnumerable<object> valueList =
							((IEnumerable) value).Cast<object>().Select(i =>
							{
								if (i != null)
								{
									Type valueTypeI = i.GetType();
									try
									{
										// See http://msdn.microsoft.com/en-us/library/1dfhk679.aspx.
										if (TypeEx.GetNonNullableType(valueTypeI) !=
											TypeEx.GetNonNullableType(propertyAccess.Type))
										{
											i = System.Convert.ChangeType(i, TypeEx.GetNonNullableType(propertyAccess.Type),
												CultureInfo.InvariantCulture);
										}
									}
									catch
									{
									}
								}

								return i;
							}).ToArray();

						// The property is boxed to object so that it matches the object parameter
						// of IsOneOf, which receives the converted values as an array constant.
						MethodInfo mi = TypeEx.GetMethod(typeof (C1CollectionViewEx), "IsOneOf",
							new Type[] { typeof (object[]), typeof (object) });
						if (propertyAccess.Type != typeof (object))
						{
							propertyAccess = Expression.Convert(propertyAccess, typeof (object));
						}
						result = Expression.Call(mi, Expression.Constant(valueList), propertyAccess);
						break;
					}}

			return result;
		}

		/// <summary>
		/// Inserts a source item that passes the filter into the current content and notifies of it.
		/// </summary>
		private void InsertVisible(T item, int sourceIndex)
		{
			// Insert the item into the current content.
			int index = sourceIndex;
			// The insert position is the number of source items before sourceIndex that pass the
			// filter. For example, with source [a,b,c,d], where only a and c pass and an item is
			// added at 3, Take(3) gives a,b,c, which yields index 2.
			if (this._filterPredicate != null)
			{
				// Calculate inserting index for the current content.
				index =
					this.Source.Take(sourceIndex)
						.Where(this._filterPredicate)
						.Count();
			}
			this.InternalList.Insert(index, item);

			// Notify that the item has been added.
			this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));

			// Notify that the current count is changed.
			this.OnPropertyChanged("Count");
		}

		/// <summary>
		/// Removes the item at 'index' of the current content and notifies of it.
		/// </summary>
		private void RemoveVisibleAt(T item, int index)
		{
			// Remove the item from the current content.
			this.InternalList.RemoveAt(index);

			// Notify that the item has been removed.
			this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));

			// Notify that the current count is changed.
			this.OnPropertyChanged("Count");
		}

		#endregion private methods

		#region event invokers

		/// <summary>
		/// Raised by RefreshAsync only after the new content and its notifications are in place.
		/// </summary>
		private void OnFilterChanged()
		{
			if (this.FilterChanged != null)
			{
				this.FilterChanged(this, new EventArgs());
			}
		}

		#endregion event invokers

		#region event handlers

		/// <summary>
		/// Each action handles only the first item of NewItems or OldItems. Each branch takes
		/// _refreshSemaphore, so an incremental update cannot interleave with a filter refresh.
		/// </summary>
		protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The reference comparison is true only while no filter has been applied and the view
			// shares the source list.
			if (base.InternalList == this.Source)
			{
				// The current content and the source collection are the same. The base behavior must be called
				// for proper completion.
				this.OnCollectionChanged(e);
				return;
			}

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					{
						await this._refreshSemaphore.WaitAsync();
						try
						{
							// Add the new item to the current content according to the filter expression and sorting.
							T newItem = (T)e.NewItems[0];
							// Items rejected by the filter are ignored; they would not be visible.
							if ((this._filterPredicate == null) || (this._filterPredicate(newItem)))
							{
								this.InsertVisible(newItem, e.NewStartingIndex);
							}
						}
						finally
						{
							this._refreshSemaphore.Release();
						}
					}
					break;

				case NotifyCollectionChangedAction.Replace:
					{
						await this._refreshSemaphore.WaitAsync();
						try
						{
							// With a filter set, the old item leaves the view and the new item enters it if it passes.
							if (_filterPredicate == null)
							{
								// Remove and insert, because View and Source are the same collections.
								this.InternalList.RemoveAt(e.OldStartingIndex);
								this.InternalList.Insert(e.NewStartingIndex, e.NewItems[0] as T);
								// Notify that the item has been replaced.
								this.OnCollectionChanged(e);
							}
							else
							{
								// With a filter, there are four cases: the old item is visible and
								// the new one passes (replace in place); only the old one is
								// visible (remove it); only the new one passes (insert it);
								// neither (do nothing).
								T oldItem = (T)e.OldItems[0];
								T newItem = (T)e.NewItems[0];
								int oldIndex = this.InternalList.IndexOf(oldItem);
								bool showNew = this._filterPredicate(newItem);
								if ((oldIndex >= 0) && showNew)
								{
									this.InternalList[oldIndex] = newItem;
									this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, oldIndex));
								}
								else if (oldIndex >= 0)
								{
									this.RemoveVisibleAt(oldItem, oldIndex);
								}
								else if (showNew)
								{
									this.InsertVisible(newItem, e.NewStartingIndex);
								}
							}
						}
						finally
						{
							this._refreshSemaphore.Release();
						}
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					{
						// Removed the specified item from the current content.
						await this._refreshSemaphore.WaitAsync();
						try
						{
							// Search for the item in the current content.
							T item = (T)e.OldItems[0];
							// An item that fails the filter cannot be in the view, so the IndexOf
							// search is skipped for it.
							if ((this._filterPredicate == null) || (this._filterPredicate(item)))
							{
								int index = this.InternalList.IndexOf(item);
								if (index >= 0)
								{
									this.RemoveVisibleAt(item, index);
								}
							}
						}
						finally
						{
							this._refreshSemaphore.Release();
						}
					}
					break;

				case NotifyCollectionChangedAction.Move:
					{
						await this._refreshSemaphore.WaitAsync();
						try
						{
							T item = (T)e.OldItems[0];
							T newItem = (T)e.NewItems[0];
							// Remove the specified item from the current position.
							int oldIndex = this.InternalList.IndexOf(item);
							// The item is taken out of the view first, so the scan below sees only
							// the other items.
							if (oldIndex >= 0)
							{
								this.InternalList.RemoveAt(oldIndex);
							}

							// Calculate new position for the item in the current content.
							int newIndex = -1;
							// The new index is the first view item whose source position is past
							// the moved item's new position, or the end of the view. For example,
							// with view items at source positions 1, 4 and 7 and a move to 5, the
							// new index is 2.
							if ((this._filterPredicate == null) || (this._filterPredicate(newItem)))
							{
								int newItemPosition = e.NewStartingIndex;
								for (int i = 0; i < this.InternalList.Count; i++)
								{
									T currentItem = this.InternalList[i];
									int currentItemPosition = this.Source.IndexOf(currentItem);
									if (currentItemPosition > newItemPosition)
									{
										newIndex = i;
										break;
									}
								}
								if (newIndex < 0)
								{
									newIndex = this.InternalList.Count;
								}
							}

							// Insert the specified item in the new position.
							if ((oldIndex >= 0) && (newIndex >= 0) && (oldIndex == newIndex))
							{
								// An item that ends up at the same visible index is reported as a
								// Replace. Otherwise a Remove and/or an Add is raised, depending
								// on whether it was visible before and after the move.
								this.InternalList.Insert(newIndex, newItem);
								// Notify that the item has been moved.
								this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, item, newIndex));
							}
							else
							{
								if (oldIndex >= 0)
								{
									this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, oldIndex));
								}
								if (newIndex >= 0)
								{
									this.InternalList.Insert(newIndex, newItem);
									this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, newIndex));
								}
							}
						}
						finally
						{
							this._refreshSemaphore.Release();
						}
					}
					break;

				case NotifyCollectionChangedAction.Reset:
					{
						await this._refreshSemaphore.WaitAsync();
						try
						{
							// Rebuilds the view from the new source contents using the filter that
							// is already set.
							await this.RefreshAsync(this._filterExpression, this._filterPredicate);
						}
						finally
						{
							this._refreshSemaphore.Release();
						}
					}
					break;
			}
		}

		#endregion event handlers
	}
}
