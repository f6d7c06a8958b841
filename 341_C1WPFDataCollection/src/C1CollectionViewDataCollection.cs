// Written from its callers (C1ToolStrip of 177_C1WPFRibbon, 619's CollectionEditorControl, the WPF FlexGrid's items
// source; 171's multi-select calls it too): a WPF collection view seen as a data collection, in C1.WPF.DataCollection,
// where its namespace stands; no part holds it.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C1.DataCollection;

namespace C1.WPF.DataCollection
{
    /// <summary>
    /// Presents an <see cref="ICollectionView"/> (an items control's items, for example) as a data collection:
    /// it follows the view's changes, and edits it when the view is a list.
    /// </summary>
    public class C1CollectionViewDataCollection : C1WrapDataCollection<object>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CollectionViewDataCollection"/> class over a view.
        /// </summary>
        public C1CollectionViewDataCollection(ICollectionView collectionView)
            : base(collectionView is IList ? (IEnumerable)collectionView : new ViewItems(collectionView))
        {
        }

        /// <summary>
        /// The items of a view that is not a list (a list's default WPF view), in the view's order: the base would copy
        /// such a source once, so this copy is brought up to date by each change the view reports (an added or removed
        /// item in place, anything else such as a sort or a refresh by reading the view again) before the change is
        /// passed on. Its source is the view.
        /// </summary>
        class ViewItems : IReadOnlyList<object>, INotifyCollectionChanged, ISupportSource
        {
            readonly ICollectionView _view;
            List<object> _items;

            public ViewItems(ICollectionView view)
            {
                _view = view;
                _items = view.Cast<object>().ToList();
                view.CollectionChanged += OnViewChanged;
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;
            public IEnumerable Source => _view;
            public int Count => _items.Count;
            public object this[int index] => _items[index];
            public IEnumerator<object> GetEnumerator() => _items.GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            void OnViewChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
                    _items.InsertRange(e.NewStartingIndex, e.NewItems.Cast<object>());
                else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
                    _items.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                else
                    _items = _view.Cast<object>().ToList();
                CollectionChanged?.Invoke(sender, e);
            }
        }
    }
}
