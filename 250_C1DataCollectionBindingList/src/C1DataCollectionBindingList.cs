/*
 * Adapts an IDataCollection<object> to the IBindingListView, ITypedList and ICancelAddNew
 * contracts used by list-based data binding. Setting DataCollection builds a pipeline of layers.
 * Edits go through a C1EditableDataCollection, and items from AddNew that are not yet committed
 * sit in a separate observable collection appended after it. A select layer wraps every element in
 * a DataCollectionBindingListItem, and a cache layer on top serves Count, the indexer and
 * enumeration and raises the CollectionChanged events that become ListChanged. Insert, remove,
 * replace and sort all wait on one single-slot semaphore, so they run one at a time and
 * IsCommitting reads true meanwhile. Filter strings are parsed into FilterExpression trees, and
 * many public mutators are async void, so they return before their work finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using System.Text;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using C1.Core;
using DataSortDirection = global::C1.DataCollection.SortDirection;

namespace C1.DataCollection.BindingList
{
    /// <summary>
    /// Binds a collection implementing the <see cref="IDataCollection{T}"/> interface to a list.
    /// </summary>
    public class C1DataCollectionBindingList : IBindingListView, ICollection, IEnumerable, IList, IBindingList, ICancelAddNew, ITypedList
    {
        /// <summary>
        /// The source as supplied; filtering and the null sentinel's CreateNewItem go to it
        /// directly instead of through the editable layer.
        /// </summary>
        private IDataCollection<object> _dataCollection;
        /// <summary>
        /// Editing layer over the source; its Count marks where committed rows end, so pending new
        /// item k has list index EditableDataCollection.Count + k.
        /// </summary>
        private C1EditableDataCollection<object> _editableDataCollection;
        /// <summary>
        /// Top of the pipeline (cache over select over sequence); every read and every
        /// CollectionChanged notification that becomes ListChanged comes from this object.
        /// </summary>
        private IDataCollection<object> _baseDataCollection;
        /// <summary>
        /// Pending items created by AddNew; the sequence built in the DataCollection setter wraps
        /// this same instance, so adding or removing here shows up at the end of the combined list.
        /// </summary>
        private readonly ObservableCollection<object> _newItemCollection = new ObservableCollection<object>();
        /// <summary>
        /// Last sort request accepted by ApplySort; compared against new requests to skip repeats,
        /// and read by SortProperty and SortDirection.
        /// </summary>
        private ListSortDescriptionCollection _sortDescriptions = new ListSortDescriptionCollection();
        /// <summary>
        /// Initial count 1, so at most one edit commit or sort holds it at a time; IsCommitting
        /// treats a current count of 0 as busy.
        /// </summary>
        private SemaphoreSlim _busySemaphore = new SemaphoreSlim(1);
        [NonSerialized]
        private object _syncRoot = new object();
        /// <summary>
        /// Filled on first use of NullSentinel and then reused for every null element.
        /// </summary>
        private object _nullSentinel;
        /// <summary>
        /// While above zero, OnCollectionChanged drops every notification; EndNew raises it around
        /// its removal from the pending collection.
        /// </summary>
        private int _suppressNotificationCount;
        /// <summary>
        /// Characters that GetWildcardPositions treats as wildcards in a LIKE-style pattern.
        /// </summary>
        private static char[] WildcardCharacters = new char[] { '*', '%' };

        /// <summary>
        /// Creates a new instance of the <see cref="C1DataCollectionBindingList"/> class.
        /// </summary>
        public C1DataCollectionBindingList() { }

        /// <summary>
        /// Creates a new instance of the <see cref="C1DataCollectionBindingList"/> class.
        /// </summary>
        /// <param name="dataCollection">The <see cref="IDataCollection{T}"/> to bound to.</param>
        public C1DataCollectionBindingList(IDataCollection<object> dataCollection, bool useNullSentinel = false, bool notifiesReplaceAsReset = false)
        {
            // Goes through the property setter, which rebuilds the descriptors and the whole
            // pipeline before the two flags are set.
            DataCollection = dataCollection;
            UseNullSentinel = useNullSentinel;
            NotifiesReplaceAsReset = notifiesReplaceAsReset;
        }

        /// <summary>
        /// Wrapped descriptors for the item type; returned by GetItemProperties and handed to every
        /// item wrapper, and replaced each time DataCollection is set.
        /// </summary>
        private PropertyDescriptorCollection _properties = new PropertyDescriptorCollection(new PropertyDescriptor[] { });

        /// <summary>
        /// Gets or sets the <see cref="IDataCollection{T}"/> to bound to.
        /// </summary>
        public IDataCollection<object> DataCollection
        {
            get { return _dataCollection; }
            set
            {
                // Detaches from the old pipeline first, so the discarded cache layer no longer
                // raises ListChanged through this instance.
                if (_baseDataCollection != null)
                {
                    _baseDataCollection.CollectionChanged -= OnCollectionChanged;
                }
                _dataCollection = value;
                // Descriptors are rebuilt from the item type reported by the new source before any
                // wrapper is created, so new wrappers share the current set.
                _properties = CreateCustomProperties(TypeDescriptor.GetProperties(_dataCollection?.GetItemType()));
                if (_dataCollection != null)
                {
                    // Order of layers: committed rows from the editable layer first, then pending
                    // new items; e.g. with 5 committed rows and one pending item, Count is 6 and
                    // index 5 is the pending item.
                    _editableDataCollection = new C1EditableDataCollection<object>(_dataCollection);
                    var sequence = new C1SequenceDataCollection<object>(new IDataCollection<object>[] { _editableDataCollection, _newItemCollection.AsDataCollection() });
                    // The select layer maps each element forward through WrapSourceItem and back
                    // through GetSourceItem, and the cache layer sits on top of that.
                    _baseDataCollection = new C1CacheDataCollection<object>(
                        new C1SelectDataCollection<object, object>(sequence, WrapSourceItem, GetSourceItem));
                    // Only the top layer is observed, so every change, whether from an edit, a
                    // pending item or the source, arrives as a notification from the cache.
                    _baseDataCollection.CollectionChanged += OnCollectionChanged;
                }
                else
                {
                    // With no source, Count is 0, the indexer returns null, and insert, remove,
                    // sort and RemoveSort throw.
                    _editableDataCollection = null;
                    _baseDataCollection = null;
                }
            }
        }

        private C1EditableDataCollection<object> EditableDataCollection => _editableDataCollection;

        private IDataCollection<object> BaseDataCollection => _baseDataCollection;

        #region IList

        /// <summary>
        /// Gets the number of elements contained in the list.
        /// </summary>
        public int Count => BaseDataCollection?.Count ?? 0;

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public object this[int index]
        {
            // Returns the wrapper held by the cache, not the raw source item; null when no source
            // is set.
            get { return BaseDataCollection?[index]; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets a value indicating whether to use a sentinel value 
        /// when replacing <see langword="null" /> value items with non-null values
        /// so that all the items are non-null internally.
        /// </summary>
        public bool UseNullSentinel { get; private set; }

        /// <summary>
        /// Created once from the source's CreateNewItem; stays null with no source or when
        /// CreateNewItem returns null, and then AllowNew reports false unless the source is a
        /// binding-list collection.
        /// </summary>
        private object NullSentinel => _nullSentinel ?? (_nullSentinel = DataCollection?.CreateNewItem());

        /// <summary>
        /// Gets a value indicating whether pending changes should be notified as a BindingList's reset event.
        /// </summary>
        public bool NotifiesReplaceAsReset { get; }

        /// <summary>
        /// Gets a value indicating whether you can add items to the list using AddNew.
        /// </summary>
        public bool AllowNew => IsCommitting ? false : (DataCollection is C1BindingListDataCollection o && o.BindingList.AllowNew) ? true : NullSentinel != null ? DataCollection?.CanInsert(0, NullSentinel) ?? false : false;

        /// <summary>
        /// Gets a value indicating whether the collection is busy committing changes.
        /// </summary>
        public bool IsCommitting => _busySemaphore.CurrentCount == 0;

        /// <summary>
        /// Gets a value indicating whether you can edit items in the list.
        /// </summary>
        public bool AllowEdit => !IsCommitting;

        /// <summary>
        /// Gets a value indicating whether you can remove items from the list, using Remove or RemoveAt.
        /// </summary>
        public bool AllowRemove => IsCommitting ? false : DataCollection?.CanRemove(0) ?? false;

        /// <summary>
        /// Gets a value indicating whether the list supports change notification.
        /// </summary>
        public bool SupportsChangeNotification => true;

        /// <summary>
        /// Gets a value indicating whether the list supports searching using the Find method.
        /// </summary>
        public bool SupportsSearching => false;

        /// <summary>
        /// Gets a value indicating whether the Binding list view is read-only.
        /// </summary>
        public bool IsReadOnly => false;

        /// <summary>
        /// Gets a value indicating whether the list has a fixed length.
        /// </summary>
        public bool IsFixedSize => false;

        /// <summary>
        /// Gets a value that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot => _syncRoot;

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized.
        /// </summary>
        public bool IsSynchronized => false;

        /// <summary>
        /// Occurs when an item added to, removed from, changed in, or moved within the list. 
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Raises the ListChanged event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        protected void OnListChanged(object sender, ListChangedEventArgs e)
        {
            // Raised with the given sender; for forwarded collection events that is the cache
            // layer, not this list.
            ListChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Determines whether the list contains a specific value.
        /// </summary>
        public bool Contains(object value) => IndexOf(value) != -1;

        /// <summary>
        /// Copies the elements of the list to an <see cref="Array"/>, starting at a particular <see cref="Array"/> index.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            // With no source, nothing is copied and no error is raised.
            if (BaseDataCollection == null) return;
            // Copies only what fits after index: with a 10-slot array, index 4 and Count 8, six
            // wrappers are copied and the last two items are left out.
            for (int i = 0; i < Math.Min(array.Length - index, Count); i++)
            {
                array.SetValue(BaseDataCollection[i], i + index);
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the list.
        /// </summary>
        /// <returns>An enumerator that iterates through the list.</returns>
        public IEnumerator GetEnumerator() => 
            BaseDataCollection != null ? BaseDataCollection.GetEnumerator() : throw new Exception("Can not enumerate if the underlying data collection is null.");

        /// <summary>
        /// Determines the index of a specific item in the list.
        /// </summary>
        public int IndexOf(object value) => BaseDataCollection?.IndexOf(value) ?? -1;

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Inserts an item to the list at the specified index.
        /// </summary>
        public void Insert(int index, object value)
        {
            // Unwraps so the editable layer receives the raw source item, the same mapping
            // GetSourceItem uses.
            if (value is DataCollectionBindingListItem wrapper)
            {
                value = wrapper.Item;
            }

            // The task is discarded, so Insert returns before the commit finishes, and an
            // exception carried by the task does not reach the caller.
            _ = InsertAsync(index, value);
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        public int Add(object value)
        {
            // The position is the committed count, so the item goes after the committed rows and
            // ahead of any pending new item; the index is returned before the asynchronous insert
            // completes.
            var index = EditableDataCollection?.Count ?? 0;
            Insert(index, value);
            return index;
        }

        /// <summary>
        /// Adds a new item to the list.
        /// </summary>
        public object AddNew()
        {
            // Commits any pending item first, since EndNew acts only when given the position of
            // the first pending item; EndNew is async void, so its commit may still hold the
            // semaphore at the next line.
            EndNew(EditableDataCollection?.Count ?? 0);
            // While an earlier commit still runs, no item is created and null is returned.
            if (IsCommitting) { return null; }
            // Created through the editable layer rather than the source, and appended to the
            // pending collection instead of being inserted.
            var item = EditableDataCollection?.CreateNewItem();
            if (item != null)
            {
                // The pending collection feeds the sequence, so this surfaces through the cache as
                // an add notification and ListChanged.
                _newItemCollection.Add(item);
            }
            // Returns the wrapper of the new item, which is last: with 5 committed rows it sits at
            // index 5, which is Count - 1.
            return this[Count - 1];
        }

        /// <summary>
        /// Discards a pending new item from the collection.
        /// </summary>
        public void CancelNew(int itemIndex)
        {
            // Only the first pending item can be cancelled, and only when addressed by its list
            // position: with 5 committed rows itemIndex must be 5; any other index is ignored.
            if (_newItemCollection.Count > 0 && itemIndex == (EditableDataCollection?.Count ?? 0))
            {
                _newItemCollection.RemoveAt(0);
            }
        }

        /// <summary>
        /// Commits a pending new item to the collection.
        /// </summary>
        public async void EndNew(int itemIndex)
        {
            // Same position rule as CancelNew: the index must equal the committed count.
            if (_newItemCollection.Count > 0 && itemIndex == (EditableDataCollection?.Count ?? 0))
            {
                // Both the item and its target position are captured before removal; the insert
                // puts it right after the committed rows.
                var item = _newItemCollection[0];
                var index = EditableDataCollection?.Count ?? 0;
                try
                {
                    // Suppressed so removing it from the pending collection raises no ItemDeleted;
                    // the insert and the Reset below describe the net change instead.
                    _suppressNotificationCount++;
                    _newItemCollection.RemoveAt(0);
                }
                finally
                {
                    _suppressNotificationCount--;
                }
                await InsertAsync(index, item);
                // Raised after the insert has committed or been undone; because this method is
                // async void, callers see it after EndNew has returned.
                OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        /// <summary>
        /// Shared shape of insert, remove and replace: take the semaphore, apply one edit, commit,
        /// and undo on any exception; the exception is caught here, so a failed commit is rolled
        /// back without an error reaching the caller.
        /// </summary>
        private async Task InsertAsync(int index, object item, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Thrown inside the async method, so it is carried by the returned task rather than
            // thrown at the call site.
            if (EditableDataCollection == null)
            {
                throw new Exception("Can not insert items if the underlying collection is null.");
            }

            // While waiting here and until release, IsCommitting is true, which turns AllowNew,
            // AllowEdit and AllowRemove to false.
            await _busySemaphore.WaitAsync(cancellationToken);
            try
            {
                await EditableDataCollection.InsertAsync(index, item, cancellationToken);
                await EditableDataCollection.CommitChangesAsync(cancellationToken);
            }
            catch
            {
                // The undo call takes no cancellation token, so it still runs after a cancelled
                // insert or commit.
                await EditableDataCollection.UndoChangesAsync();
            }
            finally
            {
                // Released in finally so the count returns to 1 after failure too; otherwise
                // IsCommitting would stay true and block every later edit.
                _busySemaphore.Release();
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the list.
        /// </summary>
        public void Remove(object value)
        {
            // The cache is searched, so value must be an item as returned by the indexer for a
            // match; not found means nothing is removed.
            var index = IndexOf(value);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        public async void RemoveAt(int index)
        {
            // Lets a removal at the position of the first pending item discard that pending item
            // first.
            CancelNew(index);
            // While a commit runs, AllowRemove is false and the request is dropped rather than
            // queued.
            if (!AllowRemove) { return; }

            // The index goes to the editable layer unchanged, where it addresses committed rows,
            // which come first in the combined list.
            await RemoveAsync(index);
            // A Reset follows whether the removal committed or was undone.
            OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Same semaphore, commit and undo shape as InsertAsync.
        /// </summary>
        private async Task RemoveAsync(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (EditableDataCollection == null)
            {
                throw new Exception("Can not remove an item if the underlying data collection is null.");
            }

            await _busySemaphore.WaitAsync(cancellationToken);
            try
            {
                await EditableDataCollection.RemoveAsync(index, cancellationToken);
                await EditableDataCollection.CommitChangesAsync(cancellationToken);
            }
            catch
            {
                await EditableDataCollection.UndoChangesAsync();
            }
            finally
            {
                _busySemaphore.Release();
            }
        }

        /// <summary>
        /// Called on a cancelled edit; only pending items are handled, mapping pending index k to
        /// list position committed count + k, so CancelNew acts only for k = 0.
        /// </summary>
        internal void OnItemCancelEdit(object item, bool hasChanges)
        {
            var index = _newItemCollection.IndexOf(item);
            if (index != -1)
            {
                CancelNew((EditableDataCollection?.Count ?? 0) + index);
                return;
            }
        }

        /// <summary>
        /// Called after an edit ends: a pending item is committed through EndNew, while a committed
        /// row is replaced only when hasChanges is true.
        /// </summary>
        internal async void OnItemEndEdit(object item, bool hasChanges)
        {
            var index = _newItemCollection.IndexOf(item);
            if (index != -1)
            {
                EndNew((EditableDataCollection?.Count ?? 0) + index);
                return;
            }
            // Looked up in the editable layer, so the index counts committed rows only; an item
            // not found there is ignored.
            index = EditableDataCollection?.IndexOf(item) ?? -1;
            if (index < 0 || !hasChanges) { return; }

            // The replacement is committed under the semaphore, then a single Reset is raised.
            await ReplaceAsync(item, index);
            OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Same semaphore, commit and undo shape as InsertAsync, applied to a replacement at index.
        /// </summary>
        private async Task ReplaceAsync(object item, int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (EditableDataCollection == null)
            {
                throw new Exception("Can not replace an item if the underlying data collection is null.");
            }

            await _busySemaphore.WaitAsync(cancellationToken);
            try
            {
                await EditableDataCollection.ReplaceAsync(index, item, cancellationToken);
                await EditableDataCollection.CommitChangesAsync(cancellationToken);
            }
            catch
            {
                await EditableDataCollection.UndoChangesAsync();
            }
            finally
            {
                _busySemaphore.Release();
            }
        }

        #endregion IList

        #region IBindingList

        /// <summary>
        /// Gets a value indicating whether the list supports sorting.
        /// </summary>
        public bool SupportsSorting => EditableDataCollection?.CanSort() ?? false;

        /// <summary>
        /// Gets a value indicating whether the list supports advanced sorting.
        /// </summary>
        public bool SupportsAdvancedSorting => SupportsSorting;

        /// <summary>
        /// Gets a value indicating whether the list has been sorted.
        /// </summary>
        public bool IsSorted => EditableDataCollection?.GetSortDescriptions().Count > 0;

        /// <summary>
        /// Gets the <see cref="PropertyDescriptor"/> that is being used for sorting.
        /// </summary>
        public PropertyDescriptor SortProperty => _sortDescriptions.Count > 0 ? _sortDescriptions[0].PropertyDescriptor : null;

        /// <summary>
        /// Gets the direction the list is sorted.
        /// </summary>
        public ListSortDirection SortDirection => _sortDescriptions.Count > 0 ? _sortDescriptions[0].SortDirection : ListSortDirection.Ascending;

        /// <summary>
        /// Gets the <see cref="ListSortDescriptionCollection"/> used for sorting.
        /// </summary>
        public ListSortDescriptionCollection SortDescriptions => _sortDescriptions;

        /// <summary>
        /// Sorts the list based on a <see cref="PropertyDescriptor"/> and a <see cref="ListSortDirection"/>.
        /// </summary>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction) =>
            ApplySort(new ListSortDescriptionCollection(new[] { new ListSortDescription(property, direction) }));

        /// <summary>
        /// Sorts the list based on a <see cref="ListSortDescriptionCollection"/>.
        /// </summary>
        public async void ApplySort(ListSortDescriptionCollection sorts)
        {
            // Identical requests (same descriptors and directions in the same order) do nothing
            // and raise no event.
            if (SameSortDescriptors(sorts, _sortDescriptions)) { return; }
            // Stored before sorting, so SortProperty and SortDirection report the new request
            // while the sort is still waiting or running.
            _sortDescriptions = sorts;
            // Waits on the same semaphore as edit commits, so a sort queues behind a running
            // insert, removal or replacement.
            await SortAsync(sorts);
            OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private async Task SortAsync(ListSortDescriptionCollection sorts)
        {
            if (EditableDataCollection == null)
            {
                throw new Exception("Can not apply sort if the underlying data collection is null.");
            }

            await _busySemaphore.WaitAsync();
            try
            {
                // Maps each description to a SortDescription by property name, ascending to
                // ascending and anything else to descending; e.g. (Name, Descending) becomes
                // SortDescription("Name", Descending). Unlike the edit paths, no undo is attempted
                // on failure.
                await EditableDataCollection.SortAsync(sorts.Cast<ListSortDescription>().Select(desc => new SortDescription(desc.PropertyDescriptor.Name, desc.SortDirection == ListSortDirection.Ascending ? DataSortDirection.Ascending : DataSortDirection.Descending)).ToArray());
            }
            finally
            {
                _busySemaphore.Release();
            }
        }

        /// <summary>
        /// Compares ordered (descriptor, direction) pairs with SequenceEqual, so the same
        /// properties in another order count as different.
        /// </summary>
        private bool SameSortDescriptors(ListSortDescriptionCollection sorts1, ListSortDescriptionCollection sorts2)
        {
            return sorts1.Cast<ListSortDescription>().Select(desc => new KeyValuePair<PropertyDescriptor, ListSortDirection>(desc.PropertyDescriptor, desc.SortDirection)).SequenceEqual(
                   sorts2.Cast<ListSortDescription>().Select(desc => new KeyValuePair<PropertyDescriptor, ListSortDirection>(desc.PropertyDescriptor, desc.SortDirection)));
        }

        /// <summary>
        /// Removes any sort applied using ApplySort.
        /// </summary>
        public void RemoveSort()
        {
            if (EditableDataCollection == null)
            {
                throw new Exception("Can not remove sort if the underlying data collection is null.");
            }

            // Nothing to remove when ApplySort has not stored a sort.
            if (_sortDescriptions.Count == 0)
            {
                return;
            }
            // The stored sort is cleared at once; the unsort call runs without the semaphore, is
            // not awaited, and this method raises no ListChanged itself.
            _sortDescriptions = new ListSortDescriptionCollection();
            EditableDataCollection.SortAsync();
        }

        /// <summary>
        /// Gets a value indicating whether the list supports filtering.
        /// </summary>
        public bool SupportsFiltering => true;

        /// <summary>
        /// Gets or sets the filter to be used to exclude items from the collection of items returned by the data source.
        /// </summary>
        public string Filter
        {
            get
            {
                // Converts the source's current filter expression back into a string.
                return C1BindingListDataCollection.ToFilterString(DataCollection?.GetFilterExpression(), null);
            }
            set
            {
                // SetFilter is async void, so the filter is applied after the setter returns and
                // the getter may still report the old one.
                SetFilter(value);
            }
        }

        /// <summary>
        /// Exceptions from parsing or filtering are caught and dropped; when parsing fails,
        /// FilterAsync is never called.
        /// </summary>
        private async void SetFilter(string value)
        {
            try
            {
                if (DataCollection != null)
                {
                    await DataCollection.FilterAsync(FromFilterString(value));
                }
            }
            catch { }
        }

        /// <summary>
        /// Removes the filter associated with the list.
        /// </summary>
        public void RemoveFilter()
        {
            // Not awaited, so the filter is removed asynchronously after this call returns.
            DataCollection?.RemoveFilterAsync();
        }

        /// <summary>
        /// Creates a filter expression from a filter string.
        /// </summary>
        public static FilterExpression FromFilterString(string expression)
        {
            // Parses the string into a node tree, then translates it; shapes the translator does
            // not recognise come back as null.
            ExpressionParser parser = new ExpressionParser();
            parser.LoadExpression(expression);

            var root = parser.Parse();
            return GetExpressionFromNode(root);
        }

        /// <summary>
        /// Recursive translation: parentheses unwrap, NOT wraps, AND and OR combine both sides, and
        /// comparisons need a column name on the left and a literal on the right; e.g.
        /// BinaryNode(Gt, NameNode "Age", ConstNode 30) becomes FilterOperationExpression("Age",
        /// Greater, 30). Any other shape yields null.
        /// </summary>
        private static FilterExpression GetExpressionFromNode(ExpressionNode node)
        {
            if (node is UnaryNode unaryNode)
            {
                switch (unaryNode.Op)
                {
                    // Parentheses only group, so the inner node is translated directly.
                    case C1FilterExpressionTokens.Parens:
                        return GetExpressionFromNode(unaryNode.Right);
                    case C1FilterExpressionTokens.Not:
                        return new FilterNotExpression(GetExpressionFromNode(unaryNode.Right));
                    default:
                        break;
                }
            }
            else if (node is BinaryNode binaryNode)
            {
                switch (binaryNode.Op)
                {
                    case C1FilterExpressionTokens.And:
                        // A child that translates to null is passed into the combined expression
                        // unchanged.
                        return new FilterBinaryExpression(FilterCombination.And, GetExpressionFromNode(binaryNode.Left), GetExpressionFromNode(binaryNode.Right));
                    case C1FilterExpressionTokens.Or:
                        return new FilterBinaryExpression(FilterCombination.Or, GetExpressionFromNode(binaryNode.Left), GetExpressionFromNode(binaryNode.Right));
                    // Eq and Eq2 produce the same Equal operation.
                    case C1FilterExpressionTokens.Eq:
                        if (TryGetColumnName(binaryNode.Left, out string s1) && TryGetValue(binaryNode.Right, out object v1))
                        {
                            return new FilterOperationExpression(s1, FilterOperation.Equal, v1);
                        }
                        break;
                    case C1FilterExpressionTokens.Like:
                        if (TryGetColumnName(binaryNode.Left, out string s2) && TryGetValue(binaryNode.Right, out object v2))
                        {
                            return new FilterOperationExpression(s2, FilterOperation.NotEqual, v2);
                        }
                        break;
                    case C1FilterExpressionTokens.Eq2:
                        if (TryGetColumnName(binaryNode.Left, out string s9) && TryGetValue(binaryNode.Right, out object v8))
                        {
                            return new FilterOperationExpression(s9, FilterOperation.Equal, v8);
                        }
                        break;
                    case C1FilterExpressionTokens.Gt:
                        if (TryGetColumnName(binaryNode.Left, out string s3) && TryGetValue(binaryNode.Right, out object v3))
                        {
                            return new FilterOperationExpression(s3, FilterOperation.Greater, v3);
                        }
                        break;
                    case C1FilterExpressionTokens.Lt:
                        if (TryGetColumnName(binaryNode.Left, out string s4) && TryGetValue(binaryNode.Right, out object v4))
                        {
                            return new FilterOperationExpression(s4, FilterOperation.Less, v4);
                        }
                        break;
                    case C1FilterExpressionTokens.Ge:
                        if (TryGetColumnName(binaryNode.Left, out string s5) && TryGetValue(binaryNode.Right, out object v5))
                        {
                            return new FilterOperationExpression(s5, FilterOperation.GreatorEqual, v5);
                        }
                        break;
                    case C1FilterExpressionTokens.Le:
                        if (TryGetColumnName(binaryNode.Left, out string s6) && TryGetValue(binaryNode.Right, out object v6))
                        {
                            return new FilterOperationExpression(s6, FilterOperation.LessEqual, v6);
                        }
                        break;
                    case C1FilterExpressionTokens.In:
                        // IN needs a function-style argument list on the right in which every
                        // argument is a literal; one non-literal argument makes the whole node
                        // untranslatable.
                        if (TryGetColumnName(binaryNode.Left, out string s7) && binaryNode.Right is FunctionNode funcNode)
                        {
                            if (funcNode.Arguments.All(arg => TryGetValue(arg, out _)))
                            {
                                // Each argument is evaluated twice, once in the check and once to
                                // collect it; the values go in as an object array.
                                return new FilterOperationExpression(s7, FilterOperation.In, funcNode.Arguments.Select(arg => { TryGetValue(arg, out object v); return v; }).ToArray());
                            }
                        }
                        break;
                    // The pattern is classified by where the unbracketed wildcards sit: "abc"
                    // gives EqualText, "abc*" StartsWith, "*abc" EndsWith and "*abc*" Contains,
                    // all with text "abc"; other layouts, such as "a*c", fall through to null.
                    case C1FilterExpressionTokens.Like2:
                        if (TryGetColumnName(binaryNode.Left, out string s8) && TryGetValue(binaryNode.Right, out object v7))
                        {
                            if (v7 is string stringVal)
                            {
                                var positions = GetWildcardPositions(WildcardCharacters, stringVal);
                                if (positions.Count == 0)
                                {
                                    // Bracketed characters count as literals: "a[*]b" has no
                                    // wildcard positions and becomes EqualText "a*b".
                                    stringVal = UnescapeString(stringVal);
                                    return new FilterOperationExpression(s8, FilterOperation.EqualText, stringVal);
                                }
                                else if (positions.Count == 1 && positions[0] == stringVal.Length - 1)
                                {
                                    stringVal = UnescapeString(stringVal.Substring(0, stringVal.Length - 1));
                                    return new FilterOperationExpression(s8, FilterOperation.StartsWith, stringVal);
                                }
                                else if (positions.Count == 1 && positions[0] == 0)
                                {
                                    stringVal = UnescapeString(stringVal.Substring(1));
                                    return new FilterOperationExpression(s8, FilterOperation.EndsWith, stringVal);
                                }
                                else if (positions.Count == 2 && positions[0] == 0 && positions[1] == stringVal.Length - 1)
                                {
                                    // Drops the last character, then the first: "*ab*" becomes
                                    // "*ab" and then "ab".
                                    stringVal = UnescapeString(stringVal.Substring(0, stringVal.Length - 1).Substring(1));
                                    return new FilterOperationExpression(s8, FilterOperation.Contains, stringVal);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes bracket delimiters only: the first '[' opens, the next ']' closes, and
        /// everything in between is kept literally; e.g. "[%]50" becomes "%50" and "[[]" becomes
        /// "[".
        /// </summary>
        private static string UnescapeString(string stringVal)
        {
            StringBuilder builder = new StringBuilder();
            bool inBrackets = false;
            for (int i = 0; i < stringVal.Length; i++)
            {
                char c = stringVal[i];
                if (!inBrackets && c == '[')
                {
                    inBrackets = true;
                }
                else if (inBrackets && c == ']')
                {
                    inBrackets = false;
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the indexes of '*' or '%' outside brackets; e.g. "*a[*]*" gives [0, 5], the '*'
        /// at 3 being inside brackets, so a length of 6 classifies it as Contains with text "a*".
        /// </summary>
        private static List<int> GetWildcardPositions(char[] wildcardCharacters, string stringVal)
        {
            List<int> positions = new List<int>();
            bool inBrackets = false;
            for (int i = 0; i < stringVal.Length; i++)
            {
                char c = stringVal[i];
                if (!inBrackets || c == ']')
                {
                    inBrackets = false;
                    if (c == '[')
                    {
                        inBrackets = true;
                    }
                    if (wildcardCharacters.Contains(c))
                    {
                        positions.Add(i);
                    }
                }
            }
            return positions;
        }

        /// <summary>
        /// A column is a plain name, a name in parentheses, or the first argument of Convert
        /// matched case-insensitively, so Convert(Col, Type) filters on Col itself.
        /// </summary>
        private static bool TryGetColumnName(ExpressionNode node, out string columnName)
        {
            switch (node)
            {
                case NameNode nameNode:
                    columnName = nameNode.Name;
                    return true;
                case FunctionNode funcNode:
                    if (funcNode.Name.Equals("Convert", StringComparison.InvariantCultureIgnoreCase) && funcNode.Arguments.Any())
                    {
                        return TryGetColumnName(funcNode.Arguments.First(), out columnName);
                    }
                    break;
                case UnaryNode unaryNode:
                    if (unaryNode.Op == C1FilterExpressionTokens.Parens)
                    {
                        return TryGetColumnName(unaryNode.Right, out columnName);
                    }
                    break;
                default:
                    break;
            }
            // Callers test the return value before using the name, so the empty string here is
            // never used as a column.
            columnName = "";
            return false;
        }

        /// <summary>
        /// Accepts constants, the null, true and false keywords, parenthesised values, negated
        /// numeric values and Convert(constant, TypeName); anything else returns false with a null
        /// value.
        /// </summary>
        private static bool TryGetValue(ExpressionNode node, out object value)
        {
            switch (node)
            {
                case ConstNode constNode:
                    value = constNode.Val;
                    return true;
                case ZeroOpNode zeroNode:
                    switch (zeroNode.Op)
                    {
                        case C1FilterExpressionTokens.Null:
                            value = null;
                            return true;
                        case C1FilterExpressionTokens.True:
                            value = true;
                            return true;
                        case C1FilterExpressionTokens.False:
                            value = false;
                            return true;
                        default:
                            break;
                    }
                    break;
                case UnaryNode unaryNode:
                    if (unaryNode.Op == C1FilterExpressionTokens.Parens)
                    {
                        return TryGetValue(unaryNode.Right, out value);
                    }
                    else if ( unaryNode.Op == C1FilterExpressionTokens.Minus && TryGetValue(unaryNode.Right, out value) && value != null && value.GetType().IsNumeric())
                    {
                        switch (value)
                        {
                            case double doubleVal:
                                value = -doubleVal;
                                break;
                            case float floatVal:
                                value = -floatVal;
                                break;
                            case int intVal:
                                value = -intVal;
                                break;
                            case uint uintVal:
                                // C# negation promotes uint to long and short, ushort, sbyte and
                                // byte to int, so the negated value's type can differ from the
                                // literal's.
                                value = -uintVal;
                                break;
                            case long longVal:
                                value = -longVal;
                                break;
                            case short shortVal:
                                value = -shortVal;
                                break;
                            case ushort ushortVal:
                                value = -ushortVal;
                                break;
                            case sbyte sbyteVal:
                                value = -sbyteVal;
                                break;
                            case byte byteVal:
                                value = -byteVal;
                                break;
                            case decimal decimalVal:
                                value = -decimalVal;
                                break;
                        }
                        return true;
                    }
                    break;
                case FunctionNode funcNode:
                    // Unlike TryGetColumnName, the name match here is case-sensitive and needs
                    // exactly two arguments; the type comes from Type.GetType on the second
                    // argument's name, e.g. "System.Int32", and an unresolved name yields false.
                    if (funcNode.Name == "Convert" && funcNode.Arguments.Count == 2)
                    {
                        if (funcNode.Arguments[0] is ConstNode constArg && funcNode.Arguments[1] is NameNode nameArg)
                        {
                            var convertType = Type.GetType(nameArg.Name);
                            if (convertType != null)
                            {
                                value = constArg.Val.Convert(convertType);
                                return true;
                            }
                        }
                    }
                    break;
            }
            value = null;
            return false;
        }

        #endregion IBindingList

        #region ITypedList

        /// <summary>
        /// Returns the name of the list.
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors) => "";

        /// <summary>
        /// Returns the collection of <see cref="PropertyDescriptor"/> objects representing the schema for the data source.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) => _properties;

        #endregion ITypedList

        /// <summary>
        /// Create custom <see cref="PropertyDescriptor"/>s to be used by <see cref="GetItemProperties(PropertyDescriptor[])"/>.
        /// </summary>
        private PropertyDescriptorCollection CreateCustomProperties(PropertyDescriptorCollection properties)
        {
            // Wraps every descriptor of the item type one for one, so the set returned by
            // GetItemProperties has the same count and order as the item type's properties.
            var props = properties.Cast<PropertyDescriptor>()
                .Select(prop => CreatePropertyWrapper(prop))
                .ToArray();
            return new PropertyDescriptorCollection(props);
        }

        /// <summary>
        /// Create a custom <see cref="PropertyDescriptor"/> to be used by <see cref="GetItemProperties(PropertyDescriptor[])"/>.
        /// </summary>
        private PropertyDescriptor CreatePropertyWrapper(PropertyDescriptor prop) => new PropertyDescriptorWrapper(prop);

        /// <summary>
        /// Forward mapping of the select layer: each element becomes a new wrapper carrying this
        /// list and the current descriptors; a null element gets NullSentinel when UseNullSentinel
        /// is set, otherwise null.
        /// </summary>
        private object WrapSourceItem(IReadOnlyList<object> list, int index)
        {
            var item = list[index];
            if (item == null)
            {
                return new DataCollectionBindingListItem(this, _properties, UseNullSentinel ? NullSentinel : null);
            }
            return new DataCollectionBindingListItem(this, _properties, item);
        }

        /// <summary>
        /// Reverse mapping: a wrapper yields the item it holds, and any other value maps to null.
        /// </summary>
        private object GetSourceItem(object arg)
        {
            if (arg is DataCollectionBindingListItem wrapper)
            {
                return wrapper.Item;
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the row that has the given <see cref="PropertyDescriptor"/>.
        /// </summary>
        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds the <see cref="PropertyDescriptor"/> to the indexes used for searching.
        /// </summary>
        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes the <see cref="PropertyDescriptor"/> from the indexes used for searching.
        /// </summary>
        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Item wrappers report property changes here; the wrapper is located in the cache and
        /// reported as ItemChanged at its index with this list as sender, and senders not found are
        /// ignored.
        /// </summary>
        internal void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = BaseDataCollection?.IndexOf(sender) ?? -1;
            if (index != -1)
            {
                ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Set only while EndNew moves an item out of the pending collection.
            if (_suppressNotificationCount > 0)
            {
                return;
            }

            // Single-item adds, removes and moves map to their specific ListChanged type, batches
            // of several become one Reset, and zero-item cases raise nothing.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // E.g. three items added in one notification give a single Reset rather than
                    // three ItemAdded events.
                    if (e.NewItems.Count > 1)
                    {
                        OnListChanged(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
                        return;
                    }
                    else if (e.NewItems.Count == 1)
                    {
                        OnListChanged(sender, new ListChangedEventArgs(ListChangedType.ItemAdded, e.NewStartingIndex));
                        return;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems.Count > 1)
                    {
                        OnListChanged(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
                        return;
                    }
                    else if (e.OldItems.Count == 1)
                    {
                        OnListChanged(sender, new ListChangedEventArgs(ListChangedType.ItemDeleted, e.OldStartingIndex));
                        return;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Replace becomes either one Reset or one ItemChanged per new item at
                    // consecutive indexes: two items replaced from index 4 give ItemChanged at 4
                    // and 5.
                    if (NotifiesReplaceAsReset)
                    {
                        OnListChanged(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            OnListChanged(sender, new ListChangedEventArgs(ListChangedType.ItemChanged, e.NewStartingIndex + i));
                        }
                        return;
                    }
                case NotifyCollectionChangedAction.Move:
                    if (e.NewItems.Count > 1)
                    {
                        OnListChanged(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
                        return;
                    }
                    else if (e.NewItems.Count == 1)
                    {
                        // ListChangedEventArgs takes the new index first and the old index second.
                        OnListChanged(sender, new ListChangedEventArgs(ListChangedType.ItemMoved, e.NewStartingIndex, e.OldStartingIndex));
                        return;
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    OnListChanged(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
                    break;
                default:
                    break;
            }
        }
    }
}
