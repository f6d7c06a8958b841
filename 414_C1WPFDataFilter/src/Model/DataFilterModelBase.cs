// Written from its callers (DataFilterModel, FilterInitializer, the filters): no part holds it. It is the WPF data
// filter's engine, as FilterControlBase (505_C1) is the Windows Forms one: it generates a filter for each property of
// the data items, fills the checklists and their summaries, and applies the filters' expressions to the data
// collection.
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
using C1.WPF.Core;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Holds a data filter's filters over its data items and applies them.
    /// </summary>
    internal abstract class DataFilterModelBase : INotifyPropertyChanged, IDisposable
    {
        private IEnumerable _itemsSource;
        private IDataCollection<object> _collection;
        private bool _autoGenerateFilters = true;
        private bool _autoApply = true;
        private bool _filterChanging;
        private List<Expression> _expressions;

        protected DataFilterModelBase()
        {
            Filters = new FilterCollection();
            Filters.CollectionChanged += OnFiltersCollectionChanged;
            Filters.CollectionResetting += OnFiltersResetting;
        }

        /// <summary>
        /// Occurs for each generated filter before it is added; a handler may replace or cancel it.
        /// </summary>
        public event EventHandler<FilterAutoGeneratingEventArgs> FilterAutoGenerating;

        /// <summary>
        /// Occurs when a value of one of the filters changes.
        /// </summary>
        public event EventHandler<FilterChangedEventArgs> FilterValueChanged;

        /// <summary>
        /// Occurs before the filters are applied to the data; a handler may cancel it.
        /// </summary>
        public event EventHandler<CancelEventArgs> FilterChanging;

        /// <summary>
        /// Occurs when the data collection has been filtered.
        /// </summary>
        public event EventHandler FilterChanged;

        /// <summary>
        /// Gets the filters.
        /// </summary>
        public FilterCollection Filters { get; }

        /// <summary>
        /// Gets or sets whether a filter is generated for each property of the data items.
        /// </summary>
        public bool AutoGenerateFilters
        {
            get => _autoGenerateFilters;
            set
            {
                if (SetProperty(ref _autoGenerateFilters, value) && value)
                    GenerateFilters();
            }
        }

        /// <summary>
        /// Gets or sets whether a change of a filter that asks for it is applied at once.
        /// </summary>
        public bool AutoApply
        {
            get => _autoApply;
            set => SetProperty(ref _autoApply, value);
        }

        /// <summary>
        /// Gets or sets the data the filters apply to: a data collection, or any list, which is wrapped in one.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (value == _itemsSource)
                    return;
                _itemsSource = value;
                DetachDataCollection();
                if (value is IDataCollection<object> dataCollection)
                    _collection = dataCollection;
                else if (value != null)
                    _collection = new C1FilterDataCollection<object>(value);
                else
                    _collection = null;
                if (_collection != null)
                {
                    _collection.AttachFilterChanged(OnCollectionFilterChanged);
                    ((INotifyCollectionChanged)_collection).CollectionChanged += OnDataCollectionChanged;
                }
                if (value != null)
                {
                    GenerateFilters();
                    RefreshAllChecklists();
                }
                else
                {
                    Filters.Clear();
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the data collection the filters are applied to; its items are the rows that pass them.
        /// </summary>
        public IDataCollection<object> DataCollection => _collection;

        /// <summary>
        /// Creates the object that picks the filter for a property of the data items.
        /// </summary>
        protected abstract FilterInitializerBase GetFilterInitializer(PropertyDescriptor property);

        /// <summary>
        /// Reads a property of a data item.
        /// </summary>
        protected virtual object GetItemValue(PropertyInfo pi, object item)
        {
            return pi.GetValue(item);
        }

        /// <summary>
        /// Replaces the generated filters with new ones made for the properties of the data items.
        /// </summary>
        public void GenerateFilters()
        {
            if (!AutoGenerateFilters || _collection == null)
                return;
            foreach (var filter in Filters.Where(f => f.IsAutoGenerated).ToList())
                Filters.Remove(filter);
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(_collection.GetItemType()))
            {
                var filter = GetFilterInitializer(property).Filter;
                if (filter == null)
                    continue;
                FillChecklistItems(filter, property);
                var e = new FilterAutoGeneratingEventArgs(property, filter);
                FilterAutoGenerating?.Invoke(this, e);
                if (!e.Cancel && e.Filter != null)
                    Filters.Add(e.Filter);
            }
        }

        private void FillChecklistItems(Filter filter, PropertyDescriptor property)
        {
            if (filter is ChecklistFilterBase checklist && checklist.ItemsSource == null)
            {
                checklist.ValueMemberPath = property.Name;
                checklist.DisplayMemberPath = property.Name;
                checklist.SetItems(_collection);
                checklist.DisplayMemberPath = string.Empty;
                checklist.ValueMemberPath = string.Empty;
            }
        }

        /// <summary>
        /// Gets the expression of the applied filters, combined with And; null when no filter is applied.
        /// </summary>
        public FilterExpression GetFilterExpression()
        {
            var expressions = Filters.Where(f => f.IsApplied)
                .Select(f => f.Expression?.GetExpression())
                .Where(e => e != null && !IsEmpty(e))
                .ToArray();
            return expressions.Length == 0 ? null : FilterExpression.Combine(FilterCombination.And, expressions);
        }

        private static bool IsEmpty(FilterExpression e)
        {
            return e is FilterNaryExpression c && c.Expressions.All(IsEmpty);
        }

        /// <summary>
        /// Applies the filters to the data collection, or removes its filter when no filter is applied.
        /// </summary>
        public async Task ApplyFilterAsync()
        {
            if (_collection == null)
                return;
            var expression = GetFilterExpression();
            var e = new CancelEventArgs();
            if (expression == null)
            {
                if (_collection.GetFilterExpression() == null)
                    return;
                RaiseFilterChanging(e);
                if (!e.Cancel)
                    await _collection.RemoveFilterAsync();
            }
            else if (_collection.CanFilter(expression))
            {
                RaiseFilterChanging(e);
                if (!e.Cancel)
                    await _collection.FilterAsync(expression);
            }
        }

        /// <summary>
        /// Sets the filters' expressions, each to the filter of its property, and keeps them for the next data source.
        /// </summary>
        public void SetExpressions(List<Expression> expressions)
        {
            _expressions = expressions;
            SetExpressionsFromFilterExpression();
        }

        /// <summary>
        /// Sets the kept expressions to the filters again and applies them.
        /// </summary>
        protected void SetExpressionsFromFilterExpression()
        {
            if (_expressions == null)
                return;
            foreach (var expression in _expressions)
            {
                var propertyName = GetPropertyName(expression);
                var filter = Filters.FirstOrDefault(f => f.PropertyName == propertyName);
                if (filter != null)
                    filter.Expression = expression;
            }
            // on the UI thread the awaited continuations are posted to its dispatcher, which runs a frame until
            // filtering completes
            var task = ApplyFilterAsync();
            if (System.Threading.SynchronizationContext.Current is System.Windows.Threading.DispatcherSynchronizationContext)
            {
                var frame = new System.Windows.Threading.DispatcherFrame();
                task.ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
                System.Windows.Threading.Dispatcher.PushFrame(frame);
            }
            task.Wait();
        }

        private static string GetPropertyName(Expression expression)
        {
            if (expression is OperationExpression operation)
                return operation.PropertyName;
            if (expression is CombinationExpression combination)
                return combination.Expressions.Select(GetPropertyName).FirstOrDefault(n => n != null);
            return null;
        }

        private void RaiseFilterChanging(CancelEventArgs e)
        {
            _filterChanging = true;
            FilterChanging?.Invoke(this, e);
            if (e.Cancel)
                _filterChanging = false;
        }

        private void OnCollectionFilterChanged(object sender, EventArgs e)
        {
            _filterChanging = false;
            FilterChanged?.Invoke(this, e);
        }

        private void OnDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While a filter is applied the view changes again and again; the summaries are counted afterwards.
            if (!_filterChanging)
                RefreshAllChecklists();
        }

        private async void OnFilterValueChanged(object sender, ValueChangedEventArgs e)
        {
            FilterValueChanged?.Invoke(this, new FilterChangedEventArgs((Filter)sender));
            if (AutoApply && e.ApplyFilter)
                await ApplyFilterAsync();
        }

        private void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ChecklistFilterBase checklist && (e.PropertyName == nameof(ChecklistFilterBase.Items)
                || e.PropertyName == nameof(FilterWithSummary.FilterSummary)))
                RefreshChecklist(checklist);
        }

        private void RefreshAllChecklists()
        {
            foreach (var filter in Filters)
                RefreshChecklist(filter);
        }

        private void RefreshChecklist(Filter filter)
        {
            if (filter is ChecklistFilterBase checklist && checklist.HasSummary)
                UpdateChecklistItemValues(checklist);
        }

        /// <summary>
        /// Computes the summary of each checklist item over the data rows that hold its value.
        /// </summary>
        protected virtual void UpdateChecklistItemValues(ChecklistFilterBase filter)
        {
            if (_collection == null)
                return;
            var type = _collection.GetItemType().GetNonNullableType();
            var property = type.GetProperty(filter.PropertyName);
            var summaryProperty = type.GetProperty(filter.FilterSummary.PropertyName);
            if (property == null || summaryProperty == null)
                return;
            var rows = _collection.GetSource().Cast<object>().ToList();
            foreach (var item in filter.Items)
            {
                var matching = rows.Where(x => Equals(item.Value, GetItemValue(property, x)))
                    .Select(x => GetItemValue(summaryProperty, x)).ToList();
                switch (filter.FilterSummary.AggregateType)
                {
                    case AggregateType.Count:
                        item.SummaryValue = matching.Count;
                        break;
                    case AggregateType.Min:
                        item.SummaryValue = matching.Count == 0 ? null : matching.Min();
                        break;
                    case AggregateType.Max:
                        item.SummaryValue = matching.Count == 0 ? null : matching.Max();
                        break;
                    case AggregateType.Sum:
                        item.SummaryValue = matching.Where(v => v != null).Sum(v => Convert.ToDouble(v));
                        break;
                }
                item.SummaryText = filter.FilterSummary.GetText(item.SummaryValue);
            }
            filter.RaiseSummaryValueChanged();
        }

        private void OnFiltersResetting(object sender, EventArgs e)
        {
            foreach (var filter in Filters)
                DetachFilter(filter);
        }

        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (Filter filter in e.OldItems)
                    DetachFilter(filter);
            if (e.NewItems != null)
                foreach (Filter filter in e.NewItems)
                {
                    AttachFilter(filter);
                    RefreshChecklist(filter);
                }
        }

        private void AttachFilter(Filter filter)
        {
            filter.ValueChanged += OnFilterValueChanged;
            filter.PropertyChanged += OnFilterPropertyChanged;
            filter.AttachedState = AttachedFilterState.Attached;
        }

        private void DetachFilter(Filter filter)
        {
            filter.ValueChanged -= OnFilterValueChanged;
            filter.PropertyChanged -= OnFilterPropertyChanged;
            filter.AttachedState = AttachedFilterState.Detached;
        }

        private void DetachDataCollection()
        {
            if (_collection != null)
            {
                _collection.DetachFilterChanged(OnCollectionFilterChanged);
                ((INotifyCollectionChanged)_collection).CollectionChanged -= OnDataCollectionChanged;
            }
        }

        public void Dispose()
        {
            DetachDataCollection();
            Filters.CollectionChanged -= OnFiltersCollectionChanged;
            Filters.CollectionResetting -= OnFiltersResetting;
            foreach (var filter in Filters)
                DetachFilter(filter);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
