using System;
using System.Collections.Generic;
using System.Collections;
using C1.Core;
using System.Reflection;
using System.ComponentModel;
using System.Threading;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Linq;
using System.Reflection.Emit;
using System.Collections.Specialized;


namespace C1.DataCollection.BindingList
{
    /// <summary>
    /// Represents collection suitable for <see cref="IBindingList"/>.
    /// </summary>
    public class C1BindingListDataCollection : C1DataCollectionBase<object>,
        ISupportFiltering, ISupportSource, ISupportSorting, ISupportEditing<object>, ISupportCreateNewItem<object>
    {
        private ITypedList TypedList { get; set; }
        private Type ItemType { get; set; }
        private PropertyDescriptorCollection ItemProperties { get; set; }

        private bool IsAddingNewItem { get; set; }
        private bool IsEndingNewItem { get; set; }
        private object NewItem { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BindingListDataCollection"/> class.
        /// </summary>
        /// <param name="bindingList">The binding list.</param>
        public C1BindingListDataCollection(IBindingList bindingList)
        {
            BindingList = bindingList;
            BindingList.ListChanged += OnListChanged;
            TypedList = BindingList as ITypedList;

            InitializeInternalList();
        }

        private void InitializeInternalList()
        {
            if (TypedList != null)
            {
                ItemProperties = TypedList.GetItemProperties(null);
                ItemType = null;
                // Typed-list rows start as null placeholders, one per source row, and are wrapped
                // lazily by the indexer, so wrappers are only built for rows that are read.
                base.InternalList = Enumerable.Range(0, BindingList.Count).Select(i => (object)null).ToList();
            }
            else
            {
                base.InternalList = BindingList.Cast<object>().ToList();
                ItemType = BindingList.GetItemType();
            }
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <value>
        /// The item at the specified index.
        /// </value>
        /// <param name="index">The index.</param>
        public override object this[int index]
        {
            get
            {
                // For typed lists a null slot means the row has not been wrapped yet; the wrapper
                // is created on first access and cached in the same slot.
                if (TypedList != null)
                {
                    var item = base[index];
                    if (item == null)
                    {
                        item = CreateItem(BindingList[index]);
                        InternalList[index] = item;
                    }

                    return item;
                }

                return base[index];
            }
        }

        /// <summary>Gets the binding list.</summary>
        /// <value>The binding list.</value>
        public IBindingList BindingList { get; private set; }

        /// <summary>
        /// Gets the binding list view if the <see cref="BindingList"/> implements <see cref="IBindingListView"/>.
        /// </summary>
        public IBindingListView BindingListView => BindingList as IBindingListView;

        #region Internal List

        /// <summary>
        /// Gets the internal list.
        /// </summary>
        protected List<object> InternalList { get => (List<object>)base.InternalList; }

        #endregion

        #region Source

        /// <summary>
        /// Gets the source collection.
        /// </summary>
        public IEnumerable Source => BindingList.SyncRoot is DataView dataView ? dataView.Table.Select() : (IEnumerable)BindingList;

        #endregion

        #region Filter

        /// <summary>
        /// Occurs after the filter expression changes.
        /// </summary>
        public event EventHandler FilterChanged;

        /// <summary>
        /// Gets the filter expression of the collection.
        /// </summary>
        /// <value>The filter expression.</value>
        public FilterExpression FilterExpression { get; private set; }

        /// <summary>
        /// Determines whether the collection supports given <paramref name="filterExpression" />.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        public bool CanFilter(FilterExpression filterExpression) => BindingListView?.SupportsFiltering ?? false;

        /// <summary>
        /// Filters the collection using the specified <paramref name="filterExpression" />.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The task.</returns>
        public async Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The filter text is always built, even without a view, so an unsupported predicate
            // expression throws before any state changes.
            var filterString = ToFilterString(filterExpression, TypedList);
            if (BindingListView != null)
                BindingListView.Filter = filterString;

            FilterExpression = filterExpression;

            // Listeners may defer the reset; Count and FilterChanged are raised only after every
            // deferral has completed.
            var e = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
            OnCollectionChanged(this, e.EventArgs);
            await e.WaitDeferralsAsync();

            OnPropertyChanged(nameof(Count));
            FilterChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Converts the filter expression to the filter string.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <param name="typedList">The typed list.</param>
        /// <returns>The filter string.</returns>
        public static string ToFilterString(FilterExpression filterExpression, ITypedList typedList = null)
        {
            switch (filterExpression)
            {
                case FilterNaryExpression filterNaryExpression:
                    return filterNaryExpression.FilterCombination == FilterCombination.And
                        ? $"({string.Join(" AND ", filterNaryExpression.Expressions.Select(e => ToFilterString(e, typedList)))})"
                        : $"({string.Join(" OR ", filterNaryExpression.Expressions.Select(e => ToFilterString(e, typedList)))})";
                case FilterNotExpression filterNotExpression:
                    return $"NOT({ToFilterString(filterNotExpression.NotExpression, typedList)})";
                case FilterOperationExpression expression:
                    {
                        var columnName = GetStringColumnName(typedList, expression.FilterPath, expression.FilterOperation);

                        switch (expression.FilterOperation)
                        {
                            case FilterOperation.Equal:
                            default:
                                // Equality with null or DBNull becomes "is Null", because "= Null"
                                // never matches in row-filter syntax.
                                if (expression.Value == DBNull.Value || expression.Value == null) return $"{columnName} is Null";
                                return $"{columnName} = {StringifyValue(expression.Value)}";
                            case FilterOperation.NotEqual:
                                if (expression.Value == DBNull.Value || expression.Value == null) return $"Not {columnName} is Null";
                                return $"{columnName} <> {StringifyValue(expression.Value)}";
                            case FilterOperation.GreaterThan:
                                return $"{columnName} > {StringifyValue(expression.Value)}";
                            case FilterOperation.GreaterThanOrEqual:
                                return $"{columnName} >= {StringifyValue(expression.Value)}";
                            case FilterOperation.LessThan:
                                return $"{columnName} < {StringifyValue(expression.Value)}";
                            case FilterOperation.LessThanOrEqual:
                                return $"{columnName} <= {StringifyValue(expression.Value)}";
                            case FilterOperation.StringEqual:
                                return $"{columnName} = {StringifyValue(expression.Value)}";
                            case FilterOperation.StringNotEqual:
                                return $"{columnName} <> {StringifyValue(expression.Value)}";
                            case FilterOperation.StringContains:
                                return $"{columnName} LIKE '%{EscapeLikeValue(expression.Value)}%'";
                            case FilterOperation.StringStartsWith:
                                return $"{columnName} LIKE '{EscapeLikeValue(expression.Value)}%'";
                            case FilterOperation.StringEndsWith:
                                return $"{columnName} LIKE '%{EscapeLikeValue(expression.Value)}'";
                            case FilterOperation.In:
                                // Null and DBNull are pulled out of the list because IN cannot
                                // match them. For example, values {1, null, 3} give "(`Col` IN
                                // (1,3) OR `Col` is Null)", and an empty list gives "False".
                                var values = (expression.Value as IEnumerable).Cast<object>().ToList();
                                var includesNullOrDBNull = values.Contains(null) || values.Contains(DBNull.Value);
                                var filter = values.Where(o => o != null && o != DBNull.Value).ToList();
                                if (filter.Count == 0 && !includesNullOrDBNull) return "False";
                                var valuesString = string.Join(",", filter.Select(o => StringifyValue(o) ?? "").ToArray());
                                if (includesNullOrDBNull)
                                {
                                    if (filter.Count == 0) return $"{columnName} is Null";
                                    return $"({columnName} IN ({valuesString}) OR {columnName} is Null)";
                                }
                                return $"{columnName} IN ({valuesString})";
                        }
                    }
                case FilterPredicateExpression _:
                    throw new NotSupportedException("FilterPredicateExpression can not be used in DataTable.");
                default:
                    return "";
            }
        }

        private static bool IsStringOperation(FilterOperation operation)
        {
            return operation == FilterOperation.StringEqual
                || operation == FilterOperation.StringNotEqual
                || operation == FilterOperation.StringContains
                || operation == FilterOperation.StringEndsWith
                || operation == FilterOperation.StringStartsWith;
        }

        private static string GetStringColumnName(ITypedList typedList, string filterPath, FilterOperation operation)
        {
            var properties = typedList?.GetItemProperties(null).Cast<PropertyDescriptor>();

            if (properties != null)
            {
                foreach (var columnName in properties)
                {
                    if (columnName.Name != filterPath) continue;
                    var isStringOperation = IsStringOperation(operation);
                    // Under a non-string operation, a column that is not a string keeps its raw
                    // name.
                    if (!isStringOperation && columnName.PropertyType != typeof(string)) break;

                    // String columns, and any column under a string operation, are wrapped in
                    // Convert(..., System.String), so the expression is compared as text.
                    return "Convert(" + EscapeColumn(filterPath) + ", System.String)";
                }
            }

            return EscapeColumn(filterPath);
        }

        private static string EscapeColumn(string columnName)
        {
            // Names without a backtick are quoted in backticks; otherwise brackets are used, with
            // backslash and closing bracket escaped. For example, a`b becomes [a`b].
            if (!columnName.Contains("`"))
                return "`" + columnName + "`";

            var escapedColumn = columnName.Replace("\\", "\\\\").Replace("]", "\\]");

            return $"[{escapedColumn}]";
        }

        private static string StringifyValue(object value)
        {
            // Numbers and dates are written with the invariant culture, so the filter reads the
            // same whatever the current culture. Dates are wrapped in # as row-filter date
            // literals.
            if (value != null && value.GetType().IsNumeric())
                return Convert.ToString(value, CultureInfo.InvariantCulture);

            if (value?.GetType() == typeof(DateTime))
            {
                var dateTimeString = ((DateTime)value).ToString(CultureInfo.InvariantCulture.DateTimeFormat.FullDateTimePattern, CultureInfo.InvariantCulture);
                return "#" + dateTimeString + "#";
            }

            // Any other value becomes a quoted string with each single quote doubled. For example,
            // O'Neil becomes 'O''Neil'.
            return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }

        private static string EscapeLikeValue(object value)
        {
            return EscapeLikeValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private static string EscapeLikeValue(string value)
        {
            var sb = new StringBuilder(value.Length);

            for (int i = 0; i < value.Length; i++)
            {
                var ch = value[i];

                // Wildcard and bracket characters are enclosed in brackets so LIKE matches them
                // literally, and quotes are doubled. For example, 50% becomes 50[%].
                switch (ch)
                {
                    case ']':
                    case '[':
                    case '%':
                    case '*':
                        sb.Append("[").Append(ch).Append("]");
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }

            return sb.ToString();
        }

        #endregion

        #region Sort

        /// <summary>
        /// Occurs after <see cref="SortDescriptions"/> change
        /// </summary>
        public event EventHandler SortChanged;

        /// <summary>Gets a sequence of <see cref="SortDescription"/> that represent sort conditions of the collection.</summary>
        /// <value>A sequence of <see cref="SortDescription"/> that represent sort conditions of the collection.</value>
        public IReadOnlyList<SortDescription> SortDescriptions
        {
            get
            {
                // Advanced sorting reports every key; otherwise at most the single sort property
                // is reported.
                if (BindingListView?.SupportsAdvancedSorting == true)
                {
                    return BindingListView.SortDescriptions.Cast<ListSortDescription>().Select(
                        sortDesc => new SortDescription(sortDesc.PropertyDescriptor.Name, sortDesc.SortDirection == ListSortDirection.Ascending ? SortDirection.Ascending : SortDirection.Descending)).ToList();
                }

                if (BindingList.SortProperty == null) return new SortDescription[0];

                return new[]
                {
                    new SortDescription(BindingList.SortProperty.Name,
                        BindingList.SortDirection == ListSortDirection.Ascending ? SortDirection.Ascending : SortDirection.Descending)
                };
            }
        }

        /// <summary>Determines whether the collection can be sorted by specified <see cref="SortDescription"/>.</summary>
        /// <param name="sortDescriptions">The sequence of <see cref="SortDescription"/> that represent sort conditions</param>
        /// <returns><c>true</c> if the collection supports sorting, otherwise <c>false</c></returns>
        public bool CanSort(params SortDescription[] sortDescriptions)
        {
            // Several sort keys, or a source without simple sorting, need advanced sorting on the
            // view.
            if (!BindingList.SupportsSorting || sortDescriptions == null || sortDescriptions.Length > 1)
                return BindingListView?.SupportsAdvancedSorting ?? false;

            return true;
        }

        /// <summary>Sorts the collection using the specified <see cref="SortDescription"/>.</summary>
        /// <param name="sortDescriptions">The sequence of <see cref="SortDescription"/> that represent sort conditions</param>
        /// <returns>> Asynchronous operation.</returns>
        public Task SortAsync(params SortDescription[] sortDescriptions)
        {
            return SortAsync(sortDescriptions, CancellationToken.None);
        }

        /// <summary>
        /// Sorts records by specified condition asynchronously.
        /// </summary>
        /// <param name="sortDescriptions">Sort conditions - priority from higher index to 0.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Task object, representing the execution of this task.</returns>
        public Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null or empty array clears the sort.
            var sortDescriptor = sortDescriptions?.FirstOrDefault();
            if (sortDescriptions != null && sortDescriptor != null)
            {
                var propDescCollection = ItemProperties ?? TypeDescriptor.GetProperties(GetItemType());
                var propDescriptors = propDescCollection.Cast<PropertyDescriptor>();

                if (BindingListView?.SupportsAdvancedSorting == true)
                {
                    var sortDs = new List<ListSortDescription>();

                    foreach (var sortDescription in sortDescriptions)
                    {
                        // Sort paths that match no property are dropped silently instead of
                        // failing the whole sort.
                        var foundPropDesc = propDescriptors.FirstOrDefault(pd => pd.Name == sortDescription.SortPath);

                        if (foundPropDesc != null)
                        {
                            sortDs.Add(new ListSortDescription(foundPropDesc, sortDescription.Direction == SortDirection.Ascending
                                                                                  ? ListSortDirection.Ascending
                                                                                  : ListSortDirection.Descending));
                        }
                    }

                    BindingListView.ApplySort(new ListSortDescriptionCollection(sortDs.ToArray()));
                }
                else
                {
                    var foundPropDesc = propDescriptors.FirstOrDefault(pd => pd.Name == sortDescriptor.SortPath);
                    BindingList.ApplySort(foundPropDesc, sortDescriptor.Direction == SortDirection.Ascending
                                                             ? ListSortDirection.Ascending
                                                             : ListSortDirection.Descending);
                }
            }
            else
            {
                BindingList.RemoveSort();
            }

            SortChanged?.Invoke(this, new EventArgs());

            return Task.FromResult(true);
        }

        #endregion

        #region Edit
        /// <summary>
        /// Creates a new item.
        /// </summary>
        /// <returns>The new item created by the collection.</returns>
        public object CreateNewItem()
        {
            // A type that can be constructed directly is returned as a detached instance;
            // otherwise a row is created through AddNew and kept pending until it is committed or
            // cancelled.
            var item = GetItemType().New();

            if (item != null)
                return item;

            // Repeated calls while an add is pending return the same pending row instead of adding
            // another.
            if (!IsAddingNewItem)
                InitializeNewItem();

            return NewItem;
        }

        private void InitializeNewItem()
        {
            IsAddingNewItem = true;
            NewItem = CreateItem(BindingList.AddNew());
        }

        private void FinalizeNewItem()
        {
            NewItem = null;
            IsAddingNewItem = false;
        }

        private void OnBeganEditing(object sender, EventArgs e)
        {
            (((sender as IBindingListDataCollectionItem)?.Item) as IEditableObject)?.BeginEdit();
        }

        private void OnEndedEditing(object sender, EventArgs e)
        {
            // The pending new row is committed by InsertAsync, not by a plain EndEdit, so the
            // new-row case is skipped here.
            if (sender != NewItem)
                (((sender as IBindingListDataCollectionItem)?.Item) as IEditableObject)?.EndEdit();
        }

        private void OnCancelledEditing(object sender, EventArgs e)
        {
            try
            {
                // When the pending new row is cancelled, IsEndingNewItem stays set while
                // CancelEdit runs, so the ItemDeleted event raised by the source is ignored; the
                // finally block clears it even if CancelEdit throws.
                IsEndingNewItem = sender == NewItem;
                if (IsEndingNewItem)
                    FinalizeNewItem();

                (((sender as IBindingListDataCollectionItem)?.Item) as IEditableObject)?.CancelEdit();
            }
            finally
            {
                IsEndingNewItem = false;
            }
        }

        #endregion

        #region Insert/Remove/Replace

        /// <summary>
        /// Determines whether the item at the specified index can be inserted.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the item at the specified index can be inserted, otherwise <c>false</c>.</returns>
        public bool CanInsert(int index, object item)
        {
            return BindingList.AllowNew;
        }

        /// <summary>
        /// Determines whether the item at the specified index can be removed.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns><c>true</c> if the item at the specified index can be removed, otherwise <c>false</c>.</returns>
        public bool CanRemove(int index)
        {
            return BindingList.AllowRemove;
        }

        /// <summary>
        /// Determines whether the item at the specified index can be replaced.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the item at the specified index can be replaced, otherwise <c>false</c>.</returns>
        public bool CanReplace(int index, object item)
        {
            return BindingList.AllowEdit;
        }

        /// <summary>
        /// Determines whether the item at the specified index can be moved.
        /// </summary>
        /// <param name="fromIndex">From index.</param>
        /// <param name="toIndex">To index.</param>
        /// <returns><c>true</c> if the item at the specified index can be moved, otherwise <c>false</c>.</returns>
        public bool CanMove(int fromIndex, int toIndex)
        {
            return false;
        }

        /// <summary>
        /// Inserts the specified item asynchronously at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>> The task. Returns a new index of the item within the collection.</returns>
        public Task<int> InsertAsync(int index, object item, CancellationToken cancellationToken)
        {
            // While a new row is pending, the insert commits that row instead of inserting the
            // given item, and returns its position in the source, or -1 when it is not a wrapper.
            if (IsAddingNewItem)
            {
                if (NewItem is IBindingListDataCollectionItem wrapper)
                {
                    try
                    {
                        // The flag is set only to mark the commit in progress; the finally block
                        // restores it even if EndEdit throws.
                        IsEndingNewItem = true;
                        if (IsEndingNewItem)
                            FinalizeNewItem();

                        (wrapper.Item as IEditableObject)?.EndEdit();
                    }
                    finally
                    {
                        IsEndingNewItem = false;
                    }

                    return Task.FromResult(BindingList.IndexOf(wrapper.Item));
                }

                return Task.FromResult(-1);
            }
            else
            {
                BindingList.Insert(index, item);
                return Task.FromResult(BindingList.IndexOf(item));
            }
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The task.</returns>
        public Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            BindingList.RemoveAt(index);
            return Task.FromResult(true);
        }

        private static MethodInfo GetPropertyDescriptorMethod = typeof(C1BindingListDataCollection).GetMethod("GetPropertyDescriptorValue");
        private static MethodInfo SetPropertyDescriptorMethod = typeof(C1BindingListDataCollection).GetMethod("SetPropertyDescriptorValue");

        /// <summary>
        /// A base abstract wrapper for the <see cref="IBindingListDataCollectionItem"/> item.
        /// </summary>
        public abstract class ItemWrapper : IBindingListDataCollectionItem, IEditableObject, IDataErrorInfo, INotifyDataErrorInfo
        {
            /// <summary>Gets the item.</summary>
            /// <value>The item.</value>
            protected internal object Item { get; private set; }

            object IBindingListDataCollectionItem.Item => Item;

            internal event EventHandler BeganEditing;
            internal event EventHandler EndedEditing;
            internal event EventHandler CancelledEditing;

            /// <summary>
            /// Initializes a new instance of the <see cref="ItemWrapper"/> class.
            /// </summary>
            /// <param name="item">The item.</param>
            protected internal ItemWrapper(object item)
            {
                Item = item;
            }

            /// <summary>Determines whether the specified Object is equal to the current Object.</summary>
            /// <param name="obj">The Object to compare with the current Object.</param>
            /// <returns>
            /// true if the specified Object is equal to the current Object; otherwise, false.
            /// </returns>
            public override bool Equals(object obj)
            {
                // Wrappers are equal when they wrap the same row reference, so a re-created
                // wrapper matches the one it replaces.
                return obj is ItemWrapper wrapper && wrapper.Item == Item;
            }

            /// <summary>Serves as the default hash function.</summary>
            /// <returns>A hash code for the current Object.</returns>
            public override int GetHashCode()
            {
                return Item?.GetHashCode() ?? 0;
            }

            /// <summary>Returns a string that represents the current object.</summary>
            /// <returns>A string that represents the current object.</returns>
            public override string ToString()
            {
                return Item?.ToString() ?? string.Empty;
            }

            /// <summary>
            /// Begins an edit on an object.
            /// </summary>
            public void BeginEdit()
            {
                BeganEditing?.Invoke(this, new EventArgs());
            }

            /// <summary>
            /// Pushes changes since the last <see cref="M:System.ComponentModel.IEditableObject.BeginEdit"></see> or <see cref="M:System.ComponentModel.IBindingList.AddNew"></see> call into the underlying object.
            /// </summary>
            public void EndEdit()
            {
                EndedEditing?.Invoke(this, new EventArgs());
            }

            /// <summary>
            /// Discards changes since the last <see cref="M:System.ComponentModel.IEditableObject.BeginEdit"></see> call.
            /// </summary>
            public void CancelEdit()
            {
                CancelledEditing?.Invoke(this, new EventArgs());
            }

            string IDataErrorInfo.Error => (Item as IDataErrorInfo)?.Error ?? "";
            bool INotifyDataErrorInfo.HasErrors => (Item as INotifyDataErrorInfo)?.HasErrors ?? false;

            string IDataErrorInfo.this[string columnName] => (Item as IDataErrorInfo)?[columnName] ?? "";

            event EventHandler<DataErrorsChangedEventArgs> INotifyDataErrorInfo.ErrorsChanged
            {
                add
                {
                    if (Item is INotifyDataErrorInfo errorInfo) errorInfo.ErrorsChanged += value;
                }
                remove
                {
                    if (Item is INotifyDataErrorInfo errorInfo) errorInfo.ErrorsChanged -= value;
                }
            }

            IEnumerable INotifyDataErrorInfo.GetErrors(string propertyName)
            {
                return (Item as INotifyDataErrorInfo)?.GetErrors(propertyName) ?? new object[0];
            }
        }

        /// <summary>
        /// Replaces an item at a specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// > The task. Returns a new index of the item within the collection.
        /// </returns>
        public Task<int> ReplaceAsync(int index, object item, CancellationToken cancellationToken)
        {
            return Task.FromResult(-1);
        }

        /// <summary>
        /// Moves an item at a specified index to another index.
        /// </summary>
        /// <param name="fromIndex">The old index.</param>
        /// <param name="toIndex">The new index.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>> The task.</returns>
        public Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Item Type
        /// <summary>Gets the type of <see cref="P:System.ComponentModel.ICollectionView.CurrentItem"></see> values.</summary>
        /// <returns>The type of <see cref="P:System.ComponentModel.ICollectionView.CurrentItem"></see> values.</returns>
        public override Type GetItemType()
        {
            // The item type is generated once per descriptor set and cached until the columns
            // change.
            if (ItemType == null && TypedList != null && ItemProperties != null)
                ItemType = CreateItemType(ItemProperties);

            return ItemType ?? typeof(object);
        }

        private object CreateItem(object o)
        {
            var item = TypedList != null && ItemProperties != null
                ? CreateItem(GetItemType(), ItemProperties, o)
                : (object)o;

            // Only generated wrappers forward edit events; plain items are returned without
            // subscriptions.
            if (item is ItemWrapper wrapper)
            {
                wrapper.EndedEditing += OnEndedEditing;
                wrapper.CancelledEditing += OnCancelledEditing;
                wrapper.BeganEditing += OnBeganEditing;
            }

            return item;
        }

        #endregion

        #region BindingList changes
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.Reset:
                    // A reset rebuilds every entry and leaves out the pending new row, whether it
                    // appears raw or as its wrapper, so an add that is still in progress does not
                    // show up as a committed row.
                    base.InternalList = BindingList.Cast<object>()
                                .Where(o => o != NewItem && o != (NewItem as IBindingListDataCollectionItem)?.Item)
                                .Select(o => CreateItem(o)).ToList();
                    OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    break;
                case ListChangedType.ItemAdded:
                    // Rows added through AddNew while a new item is pending are not inserted here;
                    // the collection sees them only once the add is committed.
                    if (!IsAddingNewItem)
                    {
                        var item = BindingList[e.NewIndex];
                        if (ItemProperties != null) item = CreateItem(item);

                        InternalList.Insert(e.NewIndex, item);
                        OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, e.NewIndex));
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    // While the pending new row is being cancelled, the source deletes it, but it
                    // was never inserted here, so removing at that index would drop an unrelated
                    // row.
                    if (!IsEndingNewItem)
                    {
                        var removedItem = InternalList[e.NewIndex];
                        InternalList.RemoveAt(e.NewIndex);
                        OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, e.NewIndex));
                    }
                    break;
                case ListChangedType.ItemMoved:
                    // A move whose old index lies beyond the internal list refers to a row that
                    // was never inserted here, such as the pending new row, and is skipped.
                    if (e.OldIndex < InternalList.Count)
                    {
                        var movedItem = InternalList[e.OldIndex];
                        InternalList.RemoveAt(e.OldIndex);
                        InternalList.Insert(e.NewIndex, movedItem);
                        OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, new List<object> { movedItem }, e.NewIndex, e.OldIndex));
                    }
                    break;
                case ListChangedType.ItemChanged:
                    // The changed row is always re-read and re-wrapped, so the cached wrapper is
                    // replaced rather than patched in place.
                    var oldItem = InternalList[e.NewIndex];
                    var newRealItem = BindingList[e.NewIndex];
                    var newItem = ItemProperties != null ? CreateItem(newRealItem) : newRealItem;
                    InternalList[e.NewIndex] = newItem;
                    OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, e.NewIndex));
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.PropertyDescriptorChanged:
                    // A change in the column set invalidates the descriptors and the generated
                    // type; ItemType is cleared so GetItemType builds a new one.
                    InitializeInternalList();
                    OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    break;
            }
        }

        private static TypeInfo CreateItemType(PropertyDescriptorCollection properties)
        {
            var assemblyName = new AssemblyName("DynamicAssembly");
            var ab = AssemblyBuilder.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            var moBuilder = ab.DefineDynamicModule(assemblyName.Name + ".dll");

            // The generated type derives from ItemWrapper, so its constructor only forwards the
            // row to the base constructor.
            var tb = moBuilder.DefineType("MyDynamicType", TypeAttributes.Public, typeof(ItemWrapper));
            var itemField = typeof(ItemWrapper).GetProperty("Item", BindingFlags.Instance | BindingFlags.NonPublic);

            var ctor = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard | CallingConventions.HasThis, new[] { typeof(object) });
            var ctorIl = ctor.GetILGenerator();
            ctorIl.Emit(OpCodes.Ldarg_0);
            ctorIl.Emit(OpCodes.Ldarg_1);
            ctorIl.Emit(OpCodes.Call, typeof(ItemWrapper).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic).First());
            ctorIl.Emit(OpCodes.Ret);

            foreach (PropertyDescriptor p in properties)
            {
                // Every generated property uses the nullable form of the column type, so a DBNull
                // cell reads as null rather than failing a cast to a non-nullable value type.
                var nullablePropertyType = p.PropertyType.MakeNullableType();
                var propName = p.Name;

                CreateProperty(tb, itemField, propName, nullablePropertyType, p.IsReadOnly);
            }

            return tb.CreateTypeInfo();
        }

        private static void CreateProperty(TypeBuilder tb, PropertyInfo itemField, string propertyName, Type propertyType, bool isReadOnly)
        {
            // One public descriptor field per column, named "_" plus the column name; CreateItem
            // fills it by that same name through reflection, so both places must build the name
            // identically.
            var field = tb.DefineField("_" + propertyName, typeof(PropertyDescriptor), FieldAttributes.Public);
            var prop = tb.DefineProperty(propertyName, System.Reflection.PropertyAttributes.HasDefault, propertyType, null);

            var propertyGetMethod = tb.DefineMethod("get_" + propertyName, MethodAttributes.Public | MethodAttributes.SpecialName
                | MethodAttributes.HideBySig, propertyType, Type.EmptyTypes);
            var propertyGetIL = propertyGetMethod.GetILGenerator();
            propertyGetIL.Emit(OpCodes.Ldarg_0);
            propertyGetIL.Emit(OpCodes.Ldfld, field);
            propertyGetIL.Emit(OpCodes.Ldarg_0);
            propertyGetIL.Emit(OpCodes.Callvirt, itemField.GetMethod);
            // The generated getter pushes the descriptor field, then the wrapped item, matching
            // the parameter order of GetPropertyDescriptorValue<T>, and closes the generic method
            // over the nullable property type so the DBNull-to-default rule yields null for
            // value-type columns.
            propertyGetIL.Emit(OpCodes.Call, GetPropertyDescriptorMethod.MakeGenericMethod(propertyType));
            propertyGetIL.Emit(OpCodes.Ret);
            prop.SetGetMethod(propertyGetMethod);

            if (!isReadOnly)
            {
                var propertySetMethod = tb.DefineMethod("set_" + propertyName, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, null,
                    new Type[] {propertyType});
                var setIl = propertySetMethod.GetILGenerator();
                setIl.Emit(OpCodes.Ldarg_0);
                setIl.Emit(OpCodes.Ldfld, field);
                setIl.Emit(OpCodes.Ldarg_0);
                setIl.Emit(OpCodes.Callvirt, itemField.GetMethod);
                setIl.Emit(OpCodes.Ldarg_1);
                setIl.Emit(OpCodes.Call, SetPropertyDescriptorMethod.MakeGenericMethod(propertyType));
                setIl.Emit(OpCodes.Ret);
                prop.SetSetMethod(propertySetMethod);
            }
        }

        private static ItemWrapper CreateItem(Type type, PropertyDescriptorCollection propertiesDescriptors, object o)
        {
            var item = type.New<ItemWrapper, object>(o);

            for (int i = 0; i < propertiesDescriptors.Count; i++)
            {
                var property = propertiesDescriptors[i];
                // Each wrapper receives the descriptors after construction; until this loop
                // finishes, the generated getters and setters would see null descriptors.
                type.GetField("_" + property.Name).SetValue(item, property);
            }

            return item;
        }

        /// <summary>
        /// Gets the <see cref="PropertyDescriptor"/> value as generic type.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="propertyDescriptor">The property descriptor.</param>
        /// <param name="item">The item.</param>
        /// <returns>The value of the type <typeparamref name="T"/>.</returns>
        public static T GetPropertyDescriptorValue<T>(PropertyDescriptor propertyDescriptor, object item)
        {
            var value = propertyDescriptor.GetValue(item);
            if (value == DBNull.Value) return default(T);
            // Enum columns may hold the underlying integer, so it is converted back to the enum
            // before the cast.
            if (propertyDescriptor.PropertyType.IsEnum) return (T)Enum.ToObject(propertyDescriptor.PropertyType, value);
            return (T)value;
        }

        /// <summary>
        /// Sets the <see cref="PropertyDescriptor"/> value from the generic type.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="propertyDescriptor">The property descriptor.</param>
        /// <param name="item">The item.</param>
        /// <param name="value">The value.</param>
        public static void SetPropertyDescriptorValue<T>(PropertyDescriptor propertyDescriptor, object item, T value)
        {
            object newValue = value;

            // A null assigned to a value-type column is stored as DBNull, mirroring the getter,
            // which returns default for DBNull.
            if (newValue == null && propertyDescriptor.PropertyType.IsValueType)
            {
                newValue = DBNull.Value;
            }

            propertyDescriptor.SetValue(item, newValue);
        }
        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1DataCollectionBase{TItem}" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing releases the reference the source list holds to this collection
                // through its event.
                BindingList.ListChanged -= OnListChanged;
            }
            base.Dispose(disposing);
        }
    }
}
