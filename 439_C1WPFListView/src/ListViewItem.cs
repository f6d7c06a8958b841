using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using C1.DataCollection;

namespace C1.WPF.ListView
{
    /// <summary>
    /// represents a item in the C1ListView.Items collection.
    /// </summary>
    public class ListViewItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Marks items that wrap a data object, whether built from the source or by Add with a
        /// non-item. For these, GetActualItem returns Content instead of the wrapper.
        /// </summary>
        internal bool IsGenerated = false;
        private C1ListBoxItemState _state;
        private bool _isSelected;
        private int? _level;
        private object _tag;

        /// <summary>
        /// Constructor
        /// </summary>
        public ListViewItem() {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collection">List of data items in the current hierarchy level of list view</param>
        /// <param name="dataIndex">Index of the item in source list</param>
        public ListViewItem(IDataCollection<object> collection, int dataIndex)
        {
            DataIndex = dataIndex;
            DataCollection = collection;
            // Content is read once here; later changes to DataIndex do not read it again.
            Content = ((IReadOnlyList<object>)collection)[dataIndex];
        }

        internal object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                SetField(ref _tag, value);
            }
        }

        /// <summary>
        /// Gets or sets the content of the item represented by this C1ListViewItem. The content of the item can be an object, just as you can set a Button content to an object.
        /// </summary>
        public virtual object Content { get; set; }
        /// <summary>
        /// Gets or sets whether a ListViewItem object is in the Selected state or not.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetField(ref _isSelected, value); }
        }

        /// <summary>
        /// Gets or sets whether a C1ListViewItem object is in the Enabled state or not.
        /// </summary>
        protected internal bool IsEnabled { get; set; } = true;
        /// <summary>
        /// Gets or sets state of C1ListViewItem object.
        /// </summary>
        public C1ListBoxItemState State
        {
            get { return _state; }
            set { SetField(ref _state, value); }
        }

        /// <summary>
        /// Gets or sets the level of item in hierarchy
        /// </summary>
        public int Level
        {
            // An explicit value wins. Otherwise it is one deeper than the parent, and 0 with no
            // parent. A group under a top-level group with no set levels gets 1.
            get
            {
                if (_level != null)
                    return _level.Value;
                else if (Parent != null)
                    return Parent.Level + 1;
                else
                    return 0;
            }
            // Once set, the level stays fixed; it cannot go back to being derived from the parent.
            set { _level = value; }
        }

        /// <summary>
        /// Gets the C1ListView control to which the C1ListViewItem belongs.
        /// </summary>
        internal C1ListView ListView { get; set; }        

        /// <summary>
        /// Gets the C1ListViewItem.Content as a List of data items in the current hierarchy level of list view.
        /// </summary>
        public IDataCollection<object> DataCollection { get; set; }
        /// <summary>
        /// Gets the parent item of the current instance.
        /// </summary>
        public ListViewGroupItem Parent { get; set; }
        /// <summary>
        /// Gets or sets the index of the item in the List of data items in the current hierarchy level of list view.
        /// </summary>
        public int DataIndex { get; set; } = -1;

        /// <summary>
        /// Selection works on this value, so generated items select their data object and not the
        /// wrapper.
        /// </summary>
        internal object GetActualItem()
        {
            if (!IsGenerated)
            {
                return this;
            }
            return Content;
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes PropertyChanged event
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Invokes PropertyChanged event
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs customEventArgs)
        {
            PropertyChanged?.Invoke(this, customEventArgs);
        }

        /// <summary>
        /// Sets the value of a field and raises PropertyChanged.
        /// </summary>
        protected internal virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An unchanged value returns false, with no event, no selection sync and no refresh.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            // Selection is synced with the owner only in ListBox mode. Deselecting clears the
            // owner's selection only when this item is the selected one, so deselecting another
            // item keeps the current selection.
            if (propertyName == nameof(IsSelected))
            {
                if (ListView != null)
                {
                    var item = GetActualItem();
                    if (ListView.SelectionMode == Core.C1SelectionMode.ListBox)
                    {
                        if (IsSelected)
                        {
                            ListView.SelectedItem = item;
                        }
                        else if (ListView.SelectedItem == item)
                        { 
                            ListView.SelectedIndex = -1;
                        }
                    }
                }
            }
            // Runs for every changed property, Tag included, and only when the item has an owner.
            ListView?.Refresh(this, propertyName);
            return true;
        }
        #endregion INotifyPropertyChanged
    }

    /// <summary>
    /// Represents a group item in the C1ListView
    /// </summary>
    public class ListViewGroupItem : ListViewItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ListViewGroupItem() { }
        /// <summary>
        /// Constructor
        /// </summary>
        public ListViewGroupItem(IDataCollectionGroup<object, object> group, int dataIndex)
        {
            DataIndex = dataIndex;
            _group = group;
            Content = group;
        }

        /// <summary>
        /// Gets the group path which describe a hierarchy of the group item from the root to the current group item
        /// </summary>
        internal string GroupPath
        {
            get
            {
                // Level indexes the group descriptions; past the last one the result is null.
                // ListView must be set.
                IReadOnlyList<GroupDescription> groupDescriptions = ListView.DataCollection.GetGroupDescriptions<object>();
                if (Level < groupDescriptions.Count)
                    return groupDescriptions[Level].GroupPath;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the group text
        /// </summary>
        public string GroupText
        {
            get
            {
                // Valid only for items built with a group; the parameterless constructor leaves
                // _group null.
                return _group.Group.ToString();
            }
        }        

        /// <summary>
        /// The group of data items
        /// </summary>
        protected IDataCollectionGroup<object, object> _group;
    }
}
