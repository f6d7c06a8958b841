using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Util.Licensing;
using C1.WPF.Core;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using C1.DataCollection;

namespace C1.WPF.ListView
{
    /// <summary>
    /// The ListViewItem represents the each items of the C1ListView.
    /// </summary>
    public class ListViewItem : INotifyPropertyChanged
    {
        /// <summary>
        /// These back fields are set through SetField, so a change raises PropertyChanged and
        /// refreshes the owning list view.
        /// </summary>
        private C1ListBoxItemState _state;
        private bool _isSelected;
        /// <summary>
        /// Null means the level is derived from the parent chain rather than pinned.
        /// </summary>
        private int? _level;

        /// <summary>
        /// Gets the data index.
        /// </summary>
        public int DataIndex { get; set; } = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItem"/> class.
        /// </summary>
        public ListViewItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItem"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="dataIndex">Index of the data.</param>
        public ListViewItem(IDataCollection<object> collection, int dataIndex)
        {
            this.DataIndex = dataIndex;
            this.DataCollection = collection;
            // Content is read from the collection once, at construction.
            this.Content = collection[dataIndex];
        }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        public virtual object Content { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                this.SetField(ref this._isSelected, value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the item.
        /// </summary>
        public C1ListBoxItemState State
        {
            get { return _state; }
            set
            {
                this.SetField(ref this._state, value);
            }
        }

        /// <summary>
        /// Gets or sets the level of the item.
        /// </summary>
        public int Level
        {
            get
            {
                // Once Level has been assigned, that value wins and the entry no longer follows
                // its Parent.
                if (this._level.HasValue)
                    return this._level.Value;

                // For example, a top group with no parent is 0 and a row under it is 1.
                if (Parent != null)
                    return Parent.Level + 1;
                return 0;
            }
            set
            {
                this._level = value;
            }
        }

        internal C1ListView ListView { set; get; }

        /// <summary>
        /// Gets the original collection.
        /// </summary>
        /// <value>The data collection.</value>
        public IDataCollection<object> DataCollection { get; set; }
        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public ListViewGroupItem Parent { get; set; }

        /// <summary>
        /// OccursPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OccursOnPropertyChanged
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called when property changed.
        /// </summary>
        /// <param name="customEventArgs">The PropertyChangedEventArgs of the custom.</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs customEventArgs)
        {
            PropertyChanged?.Invoke(this, customEventArgs);
        }

        /// <summary>
        /// Sets the value of the field
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected internal virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values return false with no event and no refresh.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);

            // Runs after PropertyChanged, and only while the entry belongs to a list view.
            this.ListView?.Refresh(this, propertyName);

            return true;
        }
    }
}
