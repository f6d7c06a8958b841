// Written from its callers (the FlexGrid's group rows and group header converter): no part holds C1.Xaml's
// CollectionViewGroup.
using System.Collections.ObjectModel;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// A group of a collection view: its name, its items (data items, or subgroups above the bottom level) and how
    /// many data items it holds in all.
    /// </summary>
    public abstract class CollectionViewGroup : ICollectionViewGroup
    {
        readonly ObservableCollection<object> _items = new ObservableCollection<object>();

        /// <summary>Creates a group with a name.</summary>
        protected CollectionViewGroup(object name)
        {
            Name = name;
        }

        /// <summary>Gets the group's name.</summary>
        public object Name { get; private set; }

        /// <summary>Gets the group's items: data items at the bottom level, else subgroups.</summary>
        public ObservableCollection<object> Items { get { return _items; } }

        /// <summary>Gets or sets the number of data items in the group and its subgroups.</summary>
        public int ItemCount { get; protected set; }

        /// <summary>Gets whether the group's items are data items.</summary>
        public abstract bool IsBottomLevel { get; }

        /// <summary>Gets the group itself, as WinRT's group interface hands it to the controls.</summary>
        public virtual object Group { get { return this; } }

        /// <summary>Gets the group's items as a WinRT vector.</summary>
        public abstract IObservableVector<object> GroupItems { get; }
    }
}
