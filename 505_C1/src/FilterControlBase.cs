using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using C1.DataCollection;
using C1.DataFilter;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;

internal abstract class FilterControlBase : IDisposable, INotifyPropertyChanged, ISupportInitialize
{
	private bool showClearFilterButtons;

	private IEnumerable itemsSource;

	private bool autoGenerateFilters;

	private bool autoApply;

	private string headerText;

	private IDataCollection<object> collection;

	private AutoWidthMode autoWidthMode;

	/// <summary>
	/// Set between BeginInit and EndInit; while true, GenerateFilters returns at once, so
	/// properties can be set in any order during initialization without building filters early.
	/// </summary>
	private bool initializing;

	/// <summary>
	/// True from RaiseFilterChanging until RaiseFilterChanged; after a cancelled request it stays
	/// true until FilterUpdated is next raised.
	/// </summary>
	private bool filterChanging;

	private readonly FilterCollection filters;

	/// <summary>
	/// When true, ApplyFilterAsync does nothing and GenerateFilters only runs when forced.
	/// </summary>
	private bool skipFiltering;

	public event EventHandler<FilterAutoGeneratingEventArgs> AutoGeneratingFilter;

	public event EventHandler<FilterChangedEventArgs> ValueChanged;

	public event EventHandler<CancelEventArgs> FilterChangeRequested;

	public event EventHandler FilterUpdated;

	public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipDisplay;

	protected abstract FilterFactoryBase CreateFilterInfo(PropertyDescriptor property);

	protected FilterControlBase()
	{
		autoApply = true;
		headerText = string.Empty;
		filters = new FilterCollection();
		// Removals by reset are not covered by CollectionChanged here, so the resetting event
		// detaches every filter instead.
		Filters.CollectionChanged += OnFiltersCollectionChanged;
		Filters.CollectionResetting += OnFiltersResetting;
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Removes all handlers this control placed on the collection, the filter list and each filter.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			DetachDataCollection();
			Filters.CollectionChanged -= OnFiltersCollectionChanged;
			Filters.CollectionResetting -= OnFiltersResetting;
			DetachAllFilters();
		}
	}

	public FilterCollection Filters => filters;

	public bool ShowClearFilterButtons
	{
		get
		{
			return showClearFilterButtons;
		}
		set
		{
			SetProperty(ref showClearFilterButtons, value, "ShowClearFilterButtons");
		}
	}

	public bool AutoGenerateFilters
	{
		get
		{
			return autoGenerateFilters;
		}
		set
		{
			// Only a change to true regenerates; turning it off keeps the existing filters.
			if (SetProperty(ref autoGenerateFilters, value, "AutoGenerateFilters") && value)
			{
				GenerateFilters();
			}
		}
	}

	public virtual IEnumerable ItemsSource
	{
		get
		{
			return itemsSource;
		}
		set
		{
			// Reassigning the same reference is a no-op and keeps the current filters.
			if (value == itemsSource)
			{
				return;
			}
			itemsSource = value;
			// Runs before the collection field is replaced, so it unhooks the previous collection.
			DetachDataCollection();
			// A source that already is a data collection is used directly, any other enumerable is
			// wrapped, and null leaves no collection.
			if (ItemsSource is IDataCollection<object> dataCollection)
			{
				collection = dataCollection;
			}
			else if (ItemsSource != null)
			{
				collection = new C1FilterDataCollection<object>(ItemsSource);
			}
			else
			{
				collection = null;
			}
			RefreshAllChecklists();
			if (collection != null)
			{
				collection.AttachFilterChanged(OnCollectionFilterChanged);
				((INotifyCollectionChanged)collection).CollectionChanged += OnDataCollectionChanged;
			}
			if (itemsSource != null)
			{
				GenerateFilters();
			}
			else
			{
				Filters.Clear();
			}
			RaisePropertyChanged("ItemsSource");
		}
	}

	public bool AutoApply
	{
		get
		{
			return autoApply;
		}
		set
		{
			SetProperty(ref autoApply, value, "AutoApply");
		}
	}

	public AutoWidthMode AutoWidthMode
	{
		get
		{
			return autoWidthMode;
		}
		set
		{
			SetProperty(ref autoWidthMode, value, "AutoWidthMode");
		}
	}

	public string HeaderText
	{
		get
		{
			return headerText;
		}
		set
		{
			SetProperty(ref headerText, value, "HeaderText");
		}
	}

	// read by the view's binder (FilterViewBinder), which shows or hides the caption with it
	private bool showHeader = true;

	public bool ShowHeader
	{
		get
		{
			return showHeader;
		}
		set
		{
			SetProperty(ref showHeader, value, "ShowHeader");
		}
	}

	/// <summary>
	/// Null when there is no source.
	/// </summary>
	public IReadOnlyList<object> DataItems => collection;

	public bool SkipFiltering
	{
		get
		{
			return skipFiltering;
		}
		set
		{
			skipFiltering = value;
		}
	}

	private bool CanApplyFilter => itemsSource != null && collection != null;

	private void OnFiltersResetting(object sender, EventArgs e)
	{
		DetachAllFilters();
	}

	/// <summary>
	/// Remove needs no checklist refresh; added or replacing filters get their summary tags
	/// computed against the current items.
	/// </summary>
	private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		switch (e.Action)
		{
		case NotifyCollectionChangedAction.Add:
			foreach (Filter item in e.NewItems.Cast<Filter>())
			{
				AttachFilter(item);
			}
			RefreshAllChecklists();
			break;
		case NotifyCollectionChangedAction.Remove:
			{
				foreach (Filter item2 in e.OldItems.Cast<Filter>())
				{
					DetachFilter(item2);
				}
				break;
			}
		case NotifyCollectionChangedAction.Replace:
			{
				foreach (Filter item3 in e.OldItems.Cast<Filter>())
				{
					DetachFilter(item3);
				}
				foreach (Filter item4 in e.NewItems.Cast<Filter>())
				{
					AttachFilter(item4);
				}
				RefreshAllChecklists();
				break;
			}
		}
	}

	/// <summary>
	/// The event is raised first, then the filter is applied only if AutoApply is on and the change
	/// asks for it.
	/// </summary>
	private async void OnFilterValueChanged(object sender, ValueChangedEventArgs e)
	{
		RaiseFilterValueChanged(new FilterChangedEventArgs((Filter)sender));
		if (AutoApply && e.ApplyFilter)
		{
			await ApplyFilterAsync();
		}
	}

	private void OnCollectionFilterChanged(object sender, EventArgs e)
	{
		RaiseFilterChanged(e);
	}

	private void OnFilterSummaryPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		FilterSummary filterSummary = sender as FilterSummary;
		// Only the aggregate kind or the summarised property alter the tags; Owner is the filter
		// the summary belongs to.
		if (e.PropertyName == "AggregateType" || e.PropertyName == "PropertyName")
		{
			RefreshChecklist(filterSummary.Owner);
		}
	}

	private void OnDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		// Skips refreshes while a filter request is in progress.
		if (!filterChanging)
		{
			RefreshAllChecklists();
		}
	}

	private void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (sender is ChecklistFilterBase checklistFilterBase2 && e.PropertyName == "Items")
		{
			RefreshChecklist(checklistFilterBase2);
		}
	}

	protected void RaiseFilterAutoGenerating(FilterAutoGeneratingEventArgs e)
	{
		this.AutoGeneratingFilter?.Invoke(this, e);
	}

	protected void RaiseFilterValueChanged(FilterChangedEventArgs e)
	{
		this.ValueChanged?.Invoke(this, e);
	}

	protected void RaiseFilterChanging(CancelEventArgs e)
	{
		filterChanging = true;
		this.FilterChangeRequested?.Invoke(this, e);
	}

	protected void RaiseFilterChanged(EventArgs e)
	{
		filterChanging = false;
		this.FilterUpdated?.Invoke(this, e);
	}

	protected void RaiseBeforeTooltipShow(BeforeTooltipShowEventArgs e)
	{
		this.BeforeTooltipDisplay?.Invoke(this, e);
	}

	internal void NotifyBeforeTooltipShow(BeforeTooltipShowEventArgs e)
	{
		RaiseBeforeTooltipShow(e);
	}

	protected void RefreshAllChecklists()
	{
		foreach (Filter item in Filters)
		{
			RefreshChecklist(item);
		}
	}

	private void RefreshChecklist(Filter filter)
	{
		// Only checklist filters that have a summary carry aggregate tags.
		if (filter is ChecklistFilterBase checklistFilterBase && checklistFilterBase.HasSummary)
		{
			UpdateChecklistItemValues(checklistFilterBase);
		}
	}

	protected virtual void UpdateChecklistItemValues(ChecklistFilterBase filter)
	{
		if (collection == null)
		{
			return;
		}
		// Nullable item types are unwrapped so reflection finds the properties on the underlying
		// type.
		Type t = TypeExtensions.GetNonNullableType(collection.GetItemType());
		PropertyInfo property = t.GetProperty(filter.PropertyName);
		PropertyInfo property2 = t.GetProperty(filter.FilterSummary.PropertyName);
		// If either the filter property or the summary property is missing, tags stay as they are
		// and no summary change is raised.
		if (!(property != null) || !(property2 != null))
		{
			return;
		}
		// Each checklist item is matched against every source row with Equals on the filter
		// property, so the work grows as items times rows.
		IEnumerable<object> source = IDataCollectionEx.GetSource(collection).Cast<object>();
		foreach (ChecklistItem item in filter.Items)
		{
			IEnumerable<object> source2 = from x in source
				where item.Value?.Equals(GetPropertyValue(property, x)) == true
				select x;
			switch (filter.FilterSummary.AggregateType)
			{
			// Example: if three rows hold the item's value, its Tag becomes 3; for Sum over values
			// 2, 3.5 and a string, Tag is 5.5.
			case AggregateType.Count:
				item.Tag = source2.Count();
				break;
			case AggregateType.Min:
				item.Tag = source2.Min((object x) => GetPropertyValue(property2, x));
				break;
			case AggregateType.Max:
				item.Tag = source2.Max((object x) => GetPropertyValue(property2, x));
				break;
			case AggregateType.Sum:
				// Numeric values of any type are converted to double; other values give null and
				// Sum skips them.
				item.Tag = source2.Sum((object x) => ToSummableDouble(GetPropertyValue(property2, x)));
				break;
			}
		}
		// Raised once, after every item's tag is set.
		filter.NotifySummaryChanged();
	}

	protected virtual object GetPropertyValue(PropertyInfo property, object item)
	{
		// Overridable so derived controls can read values other than by reflection.
		return property.GetValue(item);
	}

	private static double? ToSummableDouble(object value)
	{
		// An enum's type code is its underlying integer's, but it is no number to add up.
		if (value == null || value is Enum || !FilterFactoryBase.IsNumericType(value.GetType()))
		{
			return null;
		}
		// Example: int 4 gives 4.0 and decimal 4.5 gives 4.5.
		return Convert.ToDouble(value);
	}

	public void ExpandAll()
	{
		foreach (Filter item in Filters)
		{
			item.Expanded = true;
		}
	}

	public void CollapseAll()
	{
		foreach (Filter item in Filters)
		{
			item.Expanded = false;
		}
	}

	public FilterExpression GetFilterExpression()
	{
		// Only applied filters contribute, expressions converting to null are dropped, and the
		// rest are joined with And; ApplyFilterAsync treats a null result as no filter.
		return Expression.Combine(FilterCombination.And, Filters.Where((Filter x) => x.IsApplied).Select((Filter x) => x.Expression.ToFilterExpression()).Where((FilterExpression x) => x != null).ToList());
	}

	public async Task ApplyFilterAsync()
	{
		if (!CanApplyFilter || SkipFiltering)
		{
			return;
		}
		FilterExpression filterExpression = GetFilterExpression();
		CancelEventArgs cancelEventArgs = new CancelEventArgs();
		// No combined expression while the collection still has one means the filter is removed;
		// otherwise the expression is applied only if the collection accepts it, and nothing is
		// raised when it does not.
		if (filterExpression == null && collection.GetFilterExpression() != null)
		{
			// Listeners may cancel through the event args; filterChanging is set either way.
			RaiseFilterChanging(cancelEventArgs);
			if (!cancelEventArgs.Cancel)
			{
				await collection.RemoveFilterAsync();
			}
		}
		else if (collection.CanFilter(filterExpression))
		{
			RaiseFilterChanging(cancelEventArgs);
			if (!cancelEventArgs.Cancel)
			{
				await collection.FilterAsync(filterExpression);
			}
		}
	}

	public void ApplyFilter()
	{
		// Blocks until the asynchronous apply finishes.
		WaitPumpingMessages(ApplyFilterAsync());
	}

	/// <summary>
	/// Waits for the task. On the UI thread the awaited continuations are posted to this thread's
	/// message queue, so the queue is pumped while the task runs.
	/// </summary>
	internal static void WaitPumpingMessages(Task task)
	{
		// Under a Windows Forms context the queue is pumped, polling every 10 ms; under any other
		// context the loop is skipped and the call blocks on Wait.
		while (System.Threading.SynchronizationContext.Current is System.Windows.Forms.WindowsFormsSynchronizationContext
			&& !task.Wait(10))
		{
			System.Windows.Forms.Application.DoEvents();
		}
		// Also rethrows a failure of the task, wrapped in an AggregateException.
		task.Wait();
	}

	/// <summary>
	/// Each expression goes to the first filter with the same property name, and expressions
	/// matching no filter are ignored.
	/// </summary>
	protected void SetFilterExpressions(List<Expression> expressions)
	{
		foreach (Expression item in expressions)
		{
			if (item is OperationExpression operationExpression)
			{
				Filter filter = Filters.FirstOrDefault((Filter x) => x.PropertyName == operationExpression.PropertyName);
				if (filter != null)
				{
					filter.Expression = operationExpression;
				}
			}
			if (item is CombinationExpression combinationExpression && combinationExpression.Expressions.Count > 0)
			{
				// A combination is matched by its first inner expression, which must be an
				// operation expression.
				Filter filter2 = Filters.FirstOrDefault((Filter x) => x.PropertyName == ((OperationExpression)combinationExpression.Expressions[0]).PropertyName);
				if (filter2 != null)
				{
					filter2.Expression = combinationExpression;
				}
			}
		}
	}

	protected virtual PropertyDescriptorCollection GetItemProperties()
	{
		if (collection != null)
		{
			return TypeDescriptor.GetProperties(collection.GetItemType());
		}
		return null;
	}

	public void GenerateFilters(bool force = false)
	{
		if (initializing)
		{
			return;
		}
		// The non-short-circuit | binds tighter than &&, so this reads ((auto generation on and
		// not skipping) or forced) and a source with a collection exists.
		if ((AutoGenerateFilters && !SkipFiltering) | force && CanApplyFilter)
		{
			foreach (Filter item in Filters.Where((Filter filter) => filter.IsAutoGenerated).ToList())
			{
				Filters.Remove(item);
			}
			PropertyDescriptorCollection propertyDescriptorCollection = GetItemProperties();
			if (propertyDescriptorCollection == null)
			{
				return;
			}
			foreach (PropertyDescriptor item2 in propertyDescriptorCollection)
			{
				FilterFactoryBase filterInfo = CreateFilterInfo(item2);
				// Properties whose factory marks them unsupported get no filter.
				if (!filterInfo.IsUnsupported)
				{
					FillChecklistItems(filterInfo.Filter, item2);
					FilterAutoGeneratingEventArgs filterAutoGeneratingEventArgs = new FilterAutoGeneratingEventArgs(item2, filterInfo.Filter);
					RaiseFilterAutoGenerating(filterAutoGeneratingEventArgs);
					// Handlers may cancel or swap the filter through the args, and the args'
					// Filter is what gets added.
					if (!filterAutoGeneratingEventArgs.Cancel)
					{
						Filters.Add(filterAutoGeneratingEventArgs.Filter);
					}
				}
			}
		}
	}

	private void FillChecklistItems(Filter filter, PropertyDescriptor property)
	{
		if (filter is ChecklistFilterBase checklistFilterBase)
		{
			// The member paths name the property only while items are read from the source, then
			// are cleared.
			checklistFilterBase.ValueMemberPath = property.Name;
			checklistFilterBase.DisplayMemberPath = property.Name;
			checklistFilterBase.RefreshItems(ItemsSource);
			checklistFilterBase.DisplayMemberPath = string.Empty;
			checklistFilterBase.ValueMemberPath = string.Empty;
		}
	}

	private void DetachAllFilters()
	{
		foreach (Filter item in Filters)
		{
			DetachFilter(item);
		}
	}

	private void DetachDataCollection()
	{
		if (collection != null)
		{
			collection.DetachFilterChanged(OnCollectionFilterChanged);
			((INotifyCollectionChanged)collection).CollectionChanged -= OnDataCollectionChanged;
		}
	}

	/// <summary>
	/// Filters in Filters are attached through OnFiltersCollectionChanged; each attach is undone by
	/// DetachFilter.
	/// </summary>
	private void AttachFilter(Filter filter)
	{
		filter.ValueChanged += OnFilterValueChanged;
		filter.PropertyChanged += OnFilterPropertyChanged;
		if (filter is FilterWithSummary filterWithSummary)
		{
			filterWithSummary.FilterSummary.PropertyChanged += OnFilterSummaryPropertyChanged;
		}
	}

	private void DetachFilter(Filter filter)
	{
		filter.ValueChanged -= OnFilterValueChanged;
		filter.PropertyChanged -= OnFilterPropertyChanged;
		if (filter is FilterWithSummary filterWithSummary)
		{
			filterWithSummary.FilterSummary.PropertyChanged -= OnFilterSummaryPropertyChanged;
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
	{
		this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
	{
		// Equal values raise no PropertyChanged, and false tells callers such as
		// AutoGenerateFilters that nothing changed.
		if (EqualityComparer<T>.Default.Equals(field, value))
		{
			return false;
		}
		field = value;
		RaisePropertyChanged(propertyName);
		return true;
	}

	void ISupportInitialize.BeginInit()
	{
		initializing = true;
	}

	void ISupportInitialize.EndInit()
	{
		// Generates once, after all properties set during initialization are in place.
		initializing = false;
		GenerateFilters();
	}
}
