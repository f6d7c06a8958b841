using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1Tile.Localization;
namespace C1.Win.C1Tile
{
    /// <summary>
    /// Encapsulates lookup properties.
    /// </summary>
    public class MappingLookup
    {
        #region Fields

        /// <summary>
        /// The owning mapping, used to reach the tile control and to notify it of changes.
        /// </summary>
        private PropertyMapping _mapping;
        /// <summary>
        /// An empty binding member means "not set". UpdateBinding stays inactive while ValueMember
        /// is empty.
        /// </summary>
        private BindingMemberInfo _displayMember = new BindingMemberInfo("");
        private BindingMemberInfo _valueMember = new BindingMemberInfo("");
        /// <summary>
        /// Non-null only while the lookup is fully bound; Active depends on this.
        /// </summary>
        private CurrencyManager _currencyManager;
        private object _dataSource;
        private PropertyDescriptor _displayMemberProperty;
        private PropertyDescriptor _valueMemberProperty;
        /// <summary>
        /// True while subscribed to Initialized, so UnhookDataSource only removes a handler that
        /// was added.
        /// </summary>
        private bool _listen;
        /// <summary>
        /// False while an ISupportInitializeNotification source is still initializing. Binding is
        /// deferred until it finishes.
        /// </summary>
        private bool _initialized;

        #endregion Fields
        #region Constructors

        internal MappingLookup(PropertyMapping map)
        {
            _mapping = map;
        }

        #endregion Constructors

        #region Public interface

        /// <summary>
        /// The source of data for the lookup. It can be any object that implements IList interface, for example, <see cref="System.Data.DataSet"/> or <see cref="System.Data.DataTable"/>.
        /// </summary>
        /// <remarks>
        /// This property is similar to the <see cref="System.Windows.Forms.ComboBox.DataSource"/> property.
        /// </remarks>
        [C1Category("Data")]
        [AttributeProvider(typeof(IListSource))]
        [DefaultValue((string)null)]
        [MergableProperty(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("MappingLookup.DataSource", "The data source object for the lookup.")]
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                // Null is allowed and clears the lookup. Anything else must be a list or a list
                // source, as for a combo box.
                if (value != null)
                {
                    if (!(value is IList) && !(value is IListSource))
                        throw new ApplicationException(Strings.MiscStrings.InsufficientDataSource);
                }

                if (!Equals(_dataSource, value))
                {
                    // Discard old value suppoed there is any
                    if (_dataSource != null)
                    {
                        // The members named fields of the old source and would not resolve against
                        // a new one, so they are reset. The first assignment keeps members that
                        // were set beforehand, such as by the designer.
                        _valueMember = new BindingMemberInfo("");
                        _displayMember = new BindingMemberInfo("");
                    }

                    // Unhook must run while _dataSource still holds the old object, otherwise its
                    // event handlers stay attached.
                    UnhookDataSource();
                    _dataSource = value;
                    HookDataSource();
                    // Rebinds and notifies the tile control. Passing true means the change is
                    // complete and tiles should be updated.
                    UpdateBinding(true);
                }
            }
        }

        /// <summary>
        /// The fully-qualified name of a field in the data source to use as value source (usually, the primary key).
        /// </summary>
        /// <remarks>
        /// <para>The value of this property is the fully-qualified name of the field that functions as the source of the
        /// value that matches the foreign key (same as <see cref="C1.Win.C1Tile.PropertyMapping.DataField"/>).</para>
        ///
        /// <para>If both <see cref="DisplayMember"/> and <see cref="ValueMember"/> are specified, the value of
        /// <see cref="ValueMember"/>, coupled with the foreign key specified
        /// by <see cref="C1.Win.C1Tile.PropertyMapping.DataField"/>, is used to search for the value of the corresponding <see cref="DisplayMember"/> item,
        /// which is then mapped to a <see cref="C1.Win.C1Tile.Tile"/> property.</para>
        ///
        /// <para>If <see cref="DisplayMember"/> is left blank, the record of the data source whose <see cref="ValueMember"/> field
        /// matches the <see cref="C1.Win.C1Tile.PropertyMapping.DataField"/> foreign key is mapped to the <see cref="C1.Win.C1Tile.Tile"/> property.</para>
        /// </remarks>
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [C1Category("Data")]
		[C1Description("MappingLookup.ValueMember", "The field to use as the source of value (primary key) matching the foreign key in DataField.")]
        public string ValueMember
        {
            get { return _valueMember.BindingMember; }
            set
            {
                // Null is stored as an empty string, which keeps the lookup inactive.
                if (value == null)
                    value = string.Empty;
                if (_valueMember.BindingMember != value)
                {
                    _valueMember = new BindingMemberInfo(value);
                    UpdateBinding(true);
                }
            }
        }

        /// <summary>
        /// The fully-qualified name of a field in the data source to use as the source of meaningful value (usually, a name of the entity, displayed instead of the primary key).
        /// </summary>
        /// <remarks>
        /// For more information on how this property works and how to use it, see remarks for <see cref="ValueMember"/> property.
        /// </remarks>
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [C1Category("Data")]
		[C1Description("MappingLookup.DisplayMember", "The field to use as the source of meaningful value.")]
        public string DisplayMember
        {
            get { return _displayMember.BindingMember; }
            set
            {
                // An empty display member means the whole matching record, not one of its fields,
                // becomes the looked-up value.
                if (value == null)
                    value = string.Empty;

                if (_displayMember.BindingMember != value)
                {
                    _displayMember = new BindingMemberInfo(value);
                    UpdateBinding(true);
                }
            }
        }

        /// <summary>
        /// Indicates if the lookup is currently active (that is, its <see cref="DataSource"/> with the necessary members have already been checked and hooked)
        /// </summary>
        internal bool Active
        {
            get { return _currencyManager != null; }
        }
        #endregion Public interface

        #region Internal functions

        /// <summary>
        /// Takes the source and members of another lookup, hooking events on this instance. No
        /// rebinding is done here; that waits until the mapping is given a control.
        /// </summary>
        internal void CopyFrom(MappingLookup map)
        {
            UnhookDataSource();

            _dataSource = map._dataSource;
            HookDataSource();

            _displayMember = map._displayMember;
            _valueMember = map._valueMember;
        }
        #endregion Internal functions
        #region Private functions

        void HookDataSource()
        {
            // If the source is a component, its disposal clears the lookup so no dead object is
            // kept.
            if (_dataSource is IComponent)
                ((IComponent)_dataSource).Disposed += OnComponentDisposed;

            ISupportInitializeNotification isupp = _dataSource as ISupportInitializeNotification;
            // A source still initializing is bound only once its Initialized event fires.
            if (isupp != null && !isupp.IsInitialized)
            {
                isupp.Initialized += OnDataSourceInitialized;
                _listen = true;
                _initialized = false;
            }
            else _initialized = true;
        }

        void UnhookDataSource()
        {
            if (_dataSource is IComponent)
                ((IComponent)_dataSource).Disposed -= OnComponentDisposed;

            ISupportInitializeNotification isupp = _dataSource as ISupportInitializeNotification;
            if (isupp != null && _listen)
            {
                isupp.Initialized -= OnDataSourceInitialized;
                _listen = false;
            }
        }

        /// <summary>
        /// Requires Active, because _currencyManager and _valueMemberProperty are dereferenced. key
        /// must not be null. Returns null when nothing matches, otherwise the record or its display
        /// field.
        /// </summary>
        internal object FindItemByValue(object key)
        {
            object res = null;
            IList list = _currencyManager.List;
            if (list.Count > 0)
            {
                IBindingList searchable = list as IBindingList;
                int row = -1;
                // A list that supports searching uses its own Find; otherwise the search is a
                // linear scan that takes the first match using key.Equals.
                if (searchable != null && searchable.SupportsSearching)
                    row = searchable.Find(_valueMemberProperty, key);
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (key.Equals(_valueMemberProperty.GetValue(list[i])))
                        {
                            row = i;
                            break;
                        }
                    }
                }
                if (row >= 0)
                {
                    res = list[row];
                    if (_displayMemberProperty != null)
                        res = _displayMemberProperty.GetValue(res);
                }
            }

            return res;
        }

        /// <summary>
        /// Rebuilds the currency manager and property descriptors from scratch. It stays inactive
        /// when any requirement fails. initComplete controls whether the tile control is notified
        /// afterwards.
        /// </summary>
        internal void UpdateBinding(bool initComplete)
        {
            // Always detach from the previous manager first, so a failed rebind leaves no stale
            // ListChanged handler.
            if (_currencyManager != null)
            {
                _currencyManager.ListChanged -= OnCurrencyManagerListChanged;
                _currencyManager = null;
            }

            _displayMemberProperty = null;
            _valueMemberProperty = null;

            C1TileControl tc = _mapping.TileControl;

            if (_dataSource == null || !_initialized)
            {
                if (initComplete && tc != null && !tc.IsDisposed)
                    _mapping.NotifyTileControl();
                return;
            }

            bool hasDisplay = _displayMember.BindingMember.Length > 0;
            string bindingPath = _valueMember.BindingPath;

            // Binding needs a live control, a value member and, when a display member is set, both
            // members under the same binding path, since one currency manager serves both.
            if (tc == null || tc.IsDisposed ||
                _valueMember.BindingMember.Length == 0 ||
                hasDisplay && _displayMember.BindingPath != bindingPath)
            {
                if (initComplete && tc != null && !tc.IsDisposed)
                    _mapping.NotifyTileControl();
                return;
            }

            BindingContext bindingContext = tc.BindingContext;

            if (bindingContext != null)
            {
                PropertyDescriptor valueProp = null;
                PropertyDescriptor displayProp = null;
                CurrencyManager cm = null;
                try
                {
                    // The BindingContext indexer can throw for an unknown path. Any failure in
                    // this block just leaves the lookup inactive.
                    cm = (CurrencyManager)bindingContext[_dataSource, bindingPath];
                    if (cm != null)
                    {
                        PropertyDescriptorCollection pdc;
                        // An ITypedList supplies its own item properties, such as the columns of a
                        // DataView.
                        ITypedList itl = cm.List as ITypedList;
                        if (itl != null)
                            pdc = itl.GetItemProperties(null);
                        else
                            pdc = cm.GetItemProperties();

                        string displayMember = null;
                        string valueMember = _valueMember.BindingField;
                        if (hasDisplay)
                            displayMember = _displayMember.BindingField;

                        foreach (PropertyDescriptor pd in pdc)
                        {
                            // List-typed properties are child relations, not fields, so they can
                            // never serve as a value or display member.
                            if (typeof(IList).IsAssignableFrom(pd.PropertyType))
                                continue;
                            if (hasDisplay && pd.Name == displayMember)
                                displayProp = pd;
                            if (pd.Name == valueMember)
                                valueProp = pd;
                        }
                    }
                }
                catch { }
                // All-or-nothing: state is only assigned when the value member, and a required
                // display member, were both found.
                if (cm != null && valueProp != null && (!hasDisplay || displayProp != null))
                {
                    _currencyManager = cm;
                    _displayMemberProperty = displayProp;
                    _valueMemberProperty = valueProp;
                    _currencyManager.ListChanged += OnCurrencyManagerListChanged;
                }
            }

            if (initComplete)
                _mapping.NotifyTileControl();
        }

        #endregion Private functions

        #region Event handlers

        /// <summary>
        /// Deferred binding for sources that were still initializing when assigned.
        /// </summary>
        void OnDataSourceInitialized(object sender, EventArgs e)
        {
            _initialized = true;

            UpdateBinding(true);
        }

        /// <summary>
        /// The disposed source is dropped and the lookup becomes inactive, and tiles are refreshed.
        /// </summary>
        void OnComponentDisposed(object sender, EventArgs e)
        {
            UnhookDataSource();

            _dataSource = null;

            UpdateBinding(true);
        }

        /// <summary>
        /// Any change in the lookup list may change looked-up values, so all tiles are updated.
        /// </summary>
        void OnCurrencyManagerListChanged(object sender, ListChangedEventArgs e)
        {
            _mapping.NotifyTileControl();
        }

        #endregion Event handlers
    }
}
