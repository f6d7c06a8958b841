using C1.DataCollection;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;





namespace C1.WPF.ListView
{
    /// <summary>
    /// Defines a complete Item that can be hosted in a <see cref="C1ListView"/>.
    /// </summary>
    public class ListViewItem : INotifyPropertyChanged
    {
        #region Internal fields

        private C1ListBoxItemState _state;
        private bool _isSelected;
        private object _content;
        /// <summary>
        /// Null means no level was set, so Level is derived from the Parent chain instead.
        /// </summary>
        private int? _level;
        private object _tag;
        /// <summary>
        /// True when this item wraps a data object rather than being an item the caller created.
        /// GetActualItem depends on it.
        /// </summary>
        internal bool IsGenerated;

        #endregion

        #region Ctor

        /// <summary>
        /// Create a <see cref="ListViewItem"/> object.
        /// </summary>
        public ListViewItem()
        {
        }

        /// <summary>
        /// Create a <see cref="ListViewItem"/> object.
        /// </summary>
        /// <param name="collection">IDataCollection of data.</param>
        /// <param name="dataIndex">DataIndex of the item.</param>
        public ListViewItem(IDataCollection<object> collection, int dataIndex)
        {
            DataIndex = dataIndex;
            DataCollection = collection;
            // dataIndex must be a valid index into collection. Content is read once here and is
            // not refreshed if the source item changes later.
            Content = collection[dataIndex];
        }
        #endregion Ctor

        #region Internal Properties


        /// <summary>
        /// Gets or sets the Tag of this item. For Internal use only.
        /// </summary>
        internal object Tag
        {
            get => _tag;
            set => this.SetField(ref _tag, value);
        }
        #endregion Internal Properties

        #region Dependency Properties, Public Properties

        /// <summary>
        /// Gets or sets the content of this item.
        /// </summary>
        public virtual object Content
        {
            get => _content;
            set => this.SetField(ref _content, value);
        }

        /// <summary>
        /// Gets or sets whether this item is selected or not.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set => this.SetField(ref _isSelected, value);
        }

        /// <summary>
        /// Gets the state of the item.
        /// </summary>
        public C1ListBoxItemState State
        {
            get => _state;
            set => this.SetField(ref _state, value);
        }

        /// <summary>
        /// Gets the level of this item in the tree. Usefull to calculate the indentation according to the hierarchy. 
        /// </summary>
        public int Level
        {
            get
            {
                // An explicitly set level wins over the computed one, even if Parent changes
                // later.
                if (_level != null)
                {
                    return _level.Value;
                }
                // Depth comes from the parent chain: a top-level item is 0, a child of a top-level
                // group is 1, and a grandchild is 2.
                if (Parent != null)
                {
                    return Parent.Level + 1;
                }
                return 0;
            }
            // Unlike the other properties, this setter raises no PropertyChanged.
            set => _level = value;
        }

        /// <summary>
        /// Gets the is this item enabled or not.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        #endregion Dependency Properties, Public Properties

        #region Internal Properties

        /// <summary>
        /// Reference to the actual instance of the ListView control.
        /// </summary>
        internal C1ListView ListView { get; set; }
        #endregion Internal Properties

        #region Public Properties

        /// <summary>
        /// The underlying <see cref="IDataCollection{T}"/>
        /// </summary>
        public IDataCollection<object> DataCollection { get; set; }
      

        /// <summary>
        /// <see cref="ListViewItem"/> gets passed in as the logical parent.
        /// If a node is a top level node, then this returns a null reference.
        /// </summary>
        public ListViewGroupItem Parent { get; set; }

        /// <summary>
        /// The Data index of the item corresponding to the IDataCollection.
        /// </summary>
        public int DataIndex { get; set; } = -1;
        #endregion Public Properties

        #region Methods

        /// <summary>
        /// The real object represented by this item.
        /// </summary>
        /// <returns></returns>
        internal object GetActualItem()
        {
            // Generated wrappers return the data object they wrap; caller-created items return
            // themselves.
            return IsGenerated ? Content : this;
        }
        #endregion Internal Methods

        #region INotifyPropertyChanged events
        /// <summary>
        /// Provides new instance of <see cref="PropertyChangedEventArgs"/> for PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">NAme of the property that has changed.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raise the <see cref="INotifyPropertyChanged.PropertyChanged"/> with a customized <see cref="PropertyChangedEventArgs"/>.
        /// </summary>
        /// <param name="customEventArgs">The custom event arguments for the event.</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs customEventArgs)
        {
            PropertyChanged?.Invoke(this, customEventArgs);
        }
        #endregion INotifyPropertyChanged events

        #region Override - ToString

        /// <summary>
        /// Returns a string representation of the current object.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // Null content gives the type name followed by ": ".
            return GetType().FullName + ": " + Content;
        }
        #endregion Override - ToString
    }
}
