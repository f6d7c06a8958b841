/*
 * Wraps an arbitrary collection in an IDataCollection<object> and lets the user add, remove and
 * reorder its items while editing the selected item in an embedded property grid. Setting
 * ItemsSource picks an adapter: plain values such as numbers, enums or strings go through
 * WrapValueCollection, and other sources get a matching data collection. Once the template is
 * applied, InitializeUI binds the list view to DataCollection, hooks the four buttons and the
 * selection event, and copies the editor and attribute lists into the inner grid. Every button
 * handler sets _isPerformingAction, awaits the asynchronous collection call and then calls
 * DisableEditorParts again. That last call recomputes which buttons are enabled from the selection
 * and from what the collection allows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.DataCollection;
using C1.DataCollection.BindingList;
using C1.WPF.Core;
using C1.WPF.DataCollection;
using C1.WPF.ListView;
using C1.WPF.PropertyGrid.Resources;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents a control for editing items in an <see cref="IEnumerable"/>.
    /// </summary>
    [C1TemplatePart(Name = "ItemsEditor", Type = typeof(C1PropertyGrid))]
    [C1TemplatePart(Name = "ItemsSelector", Type = typeof(C1.WPF.ListView.C1ListView))]
    [C1TemplatePart(Name = "UpButton", Type = typeof(Button))]
    [C1TemplatePart(Name = "DownButton", Type = typeof(Button))]
    [C1TemplatePart(Name = "AddButton", Type = typeof(Button))]
    [C1TemplatePart(Name = "RemoveButton", Type = typeof(Button))]
    [TemplatePart(Name = "ItemsEditor", Type = typeof(C1PropertyGrid))]
    [TemplatePart(Name = "ItemsSelector", Type = typeof(C1.WPF.ListView.C1ListView))]
    [TemplatePart(Name = "UpButton", Type = typeof(Button))]
    [TemplatePart(Name = "DownButton", Type = typeof(Button))]
    [TemplatePart(Name = "AddButton", Type = typeof(Button))]
    [TemplatePart(Name = "RemoveButton", Type = typeof(Button))]
    [C1Control]
    [StyleTypedProperty(StyleTargetType = typeof(C1PropertyGrid), Property = "EditorStyle")]
    [StyleTypedProperty(StyleTargetType = typeof(ListBox), Property = "SelectorStyle")]
    public class CollectionEditorControl : Control, IComponent
    {
        #region ** fields

        /// <summary>
        /// True while an add, remove or move is being awaited. DisableEditorParts then turns every
        /// button off, so a second click cannot start another operation on the same collection.
        /// </summary>
        private bool _isPerformingAction;

        [C1DependencyProperty]
        private C1PropertyGrid _itemsEditor;
        [C1DependencyProperty]
        private ListBox _itemsSelector;
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private IEnumerable _itemsSource;

        [C1DependencyProperty]
        private Style _editorStyle;
        [C1DependencyProperty]
        private Style _selectorStyle;

        [C1DependencyProperty]
        private bool _canUserAddItems = true;
        [C1DependencyProperty]
        private bool _canUserRemoveItems = true;
        [C1DependencyProperty]
        private bool _canUserSortItems = true;

        /// <summary>
        /// Set when ItemsSource was not already an IDataCollection&lt;object&gt;, meaning this
        /// control built the adapter itself.
        /// </summary>
        private bool _isInternalDataCollection;
        private bool _collectionChanged;

        /// <summary>
        /// Template parts, looked up by name in OnApplyTemplate. They are separate from the
        /// ItemsEditor and ItemsSelector dependency properties, which this class never reads.
        /// </summary>
        private C1PropertyGrid _elementItemsEditor;
        private C1ListView _elementItemsSelector;
        private Button _elementUpButton;
        private Button _elementDownButton;
        private Button _elementAddButton;
        private Button _elementRemoveButton;

        #endregion

        #region ** object model

        /// <summary>
        /// Dependency property for the <see cref="ItemsEditor"/> property.
        /// </summary>
        public static readonly DependencyProperty ItemsEditorProperty = DependencyPropertyEx.Register<CollectionEditorControl, C1PropertyGrid>("ItemsEditor", null, null,
            (c, o, n) => { }, null);
        /// <summary>
        /// Dependency property for the <see cref="ItemsSelector"/> property.
        /// </summary>
        public static readonly DependencyProperty ItemsSelectorProperty = DependencyPropertyEx.Register<CollectionEditorControl, ListBox>("ItemsSelector", null, null,
            (c, o, n) => { }, null);
        /// <summary>
        /// Dependency property for the <see cref="ItemsSource"/> property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyPropertyEx.Register<CollectionEditorControl, IEnumerable>("ItemsSource", null, null,
            (c, o, n) => c.OnItemsSourceChanged(o, n));
        /// <summary>
        /// Dependency property for the <see cref="EditorStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty EditorStyleProperty = DependencyPropertyEx.Register<CollectionEditorControl, Style>("EditorStyle", null, null,
            (c, o, n) => c.OnEditorStyleChanged());
        /// <summary>
        /// Dependency property for the <see cref="SelectorStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectorStyleProperty = DependencyPropertyEx.Register<CollectionEditorControl, Style>("SelectorStyle", null, null,
            (c, o, n) => c.OnSelectorStyleChanged());

        /// <summary>
        /// Dependency property for the <see cref="CanUserAddItems"/> property.
        /// </summary>
        public static readonly DependencyProperty CanUserAddItemsProperty = DependencyPropertyEx.Register<CollectionEditorControl, bool>("CanUserAddItems", true, null,
            (c, o, n) => { });
        /// <summary>
        /// Dependency property for the <see cref="CanUserRemoveItems"/> property.
        /// </summary>
        public static readonly DependencyProperty CanUserRemoveItemsProperty = DependencyPropertyEx.Register<CollectionEditorControl, bool>("CanUserRemoveItems", true, null,
            (c, o, n) => { });
        /// <summary>
        /// Dependency property for the <see cref="CanUserSortItems"/> property
        /// </summary>
        public static readonly DependencyProperty CanUserSortItemsProperty = DependencyPropertyEx.Register<CollectionEditorControl, bool>("CanUserSortItems", true, null,
            (c, o, n) => { });

        /// <summary>
        /// A list of editors that are available in the PropertyGrid.
        /// </summary>
        public PropertyGridEditorsCollection AvailableEditors { get; } = new PropertyGridEditorsCollection();
        /// <summary>
        /// A list of PropertyAttributes that are available in the PropertyGrid.
        /// </summary>
        public PropertyGridAttributeCollection PropertyAttributes { get; } = new PropertyGridAttributeCollection();

        public event EventHandler ValueChanged;
        public event EventHandler<CommitChangesEventsArgs> ValueChanging;

        /// <summary>
        /// The adapter built from ItemsSource by OnItemsSourceChanged. It is the list view's items
        /// source and the target of every add, remove and move.
        /// </summary>
        public IDataCollection<object> DataCollection { get; private set; }

        internal Type PropertyType { get; set; }
        #endregion

        #region ** ctor

        static CollectionEditorControl()
        {
            // Points the default style key at this type so the theme style defined for
            // CollectionEditorControl supplies the template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(CollectionEditorControl), new FrameworkPropertyMetadata(typeof(CollectionEditorControl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionEditorControl"/> class.
        /// </summary>
        public CollectionEditorControl()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(CollectionEditorControl), this);
            this.InitializeModel();
        }

        #endregion

        #region ** template

        /// <summary>
        /// Builds the visual tree for the control when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // When a template is applied again, the handlers are first removed from the old parts
            // so they are not left subscribed alongside the new ones.
            if (IsUIInitialized)
            {
                this.FinalizeUI();
            }
            base.OnApplyTemplate();
            // Set before InitializeUI runs, because OnEditorStyleChanged, OnSelectorStyleChanged
            // and DisableEditorParts do nothing while this flag is false.
            IsUIInitialized = true;

            // The parts are fetched with 'as', but InitializeUI and FinalizeUI dereference all six
            // without null checks, so the template must provide each of them with the right type.
            _elementItemsEditor = GetTemplateChild("ItemsEditor") as C1PropertyGrid;
            _elementItemsSelector = GetTemplateChild("ItemsSelector") as C1ListView;
            _elementUpButton = GetTemplateChild("UpButton") as Button;
            _elementDownButton = GetTemplateChild("DownButton") as Button;
            _elementAddButton = GetTemplateChild("AddButton") as Button;
            _elementRemoveButton = GetTemplateChild("RemoveButton") as Button;

            this.InitializeUI();
        }

        #endregion

        #region ** internal

        private async void OnAddButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.DataCollection != null)
            {
                try
                {
                    // The new item is created before the busy flag is set. If CreateNewItem
                    // throws, the catch block still shows the add error and the finally block
                    // re-enables the buttons.
                    object item = this.DataCollection.CreateNewItem();
                    _isPerformingAction = true;
                    this.DisableEditorParts();
                    await this.DataCollection.AddAsync(item);
                    // Selects the last row, which is where the new item sits when AddAsync appends
                    // it. For example, three items plus one new item gives index 3.
                    _elementItemsSelector.SelectedIndex = this.DataCollection.Count - 1;
                    _collectionChanged = true;
                }
                catch
                {
                    // Any failure is reported in a message box; the owning window's title is used
                    // as the caption when Parent is a Window.
                    MessageBox.Show(C1.WPF.PropertyGrid.Resources.Resources.CollectionEditorControl_AddErrorMessage, (Parent as Window)?.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    _isPerformingAction = false;
                    this.DisableEditorParts();
                }
            }
        }

        private async void OnRemoveButtonClick(object sender, RoutedEventArgs e)
        {
            // Nothing is removed unless a row is selected.
            if (_elementItemsSelector.SelectedIndex != -1)
            {
                try
                {
                    _isPerformingAction = true;
                    this.DisableEditorParts();
                    var newIndex = _elementItemsSelector.SelectedIndex;
                    var item = _elementItemsSelector.Items[newIndex];
                    // A grouped row carries its own DataCollection and DataIndex, so the removal
                    // targets the group's collection at the item's index there. Otherwise it
                    // targets the top-level collection.
                    await (item.DataCollection ?? this.DataCollection).RemoveAsync(item.DataIndex);
                    _collectionChanged = true;
                    // The selection is only restored when there is no grouping and items remain;
                    // with groups, list indexes and data indexes need not match.
                    if ((this.DataCollection.GetGroupDescriptions().Count == 0) && (this.DataCollection?.Count > 0))
                    {
                        // Keeps the same position, or steps back one when the last row was
                        // removed. For example, with 3 items and row 2 selected, removal leaves 2
                        // items, 2 > 2 is false, so row 1 is selected.
                        newIndex = this.DataCollection.Count > newIndex ? newIndex : newIndex - 1;
                        _elementItemsSelector.SelectedIndex = newIndex;
                    }
                }
                catch
                {
                    MessageBox.Show(C1.WPF.PropertyGrid.Resources.Resources.CollectionEditorControl_RemoveErrorMessage, (Parent as Window)?.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    _isPerformingAction = false;
                    this.DisableEditorParts();
                }
            }
        }

        private async void OnUpButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                _isPerformingAction = true;
                this.DisableEditorParts();
                var index = _elementItemsSelector.SelectedIndex;
                // Arguments are evaluated left to right, so the first one is the current index and
                // the second is one less. With row 3 selected this calls MoveItem(3, 2).
                await this.MoveItem(index, --index);
            }
            catch
            {
                MessageBox.Show(C1.WPF.PropertyGrid.Resources.Resources.CollectionEditorControl_MoveErrorMessage, (Parent as Window)?.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                _isPerformingAction = false;
                this.DisableEditorParts();
            }
        }

        private async void OnDownButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                _isPerformingAction = true;
                this.DisableEditorParts();
                var index = _elementItemsSelector.SelectedIndex;
                // Same as the up handler but with an increment: with row 3 selected this calls
                // MoveItem(3, 4), which MoveItem ignores when 4 is past the end.
                await this.MoveItem(index, ++index);
            }
            catch
            {
                MessageBox.Show(C1.WPF.PropertyGrid.Resources.Resources.CollectionEditorControl_MoveErrorMessage, (Parent as Window)?.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                _isPerformingAction = false;
                this.DisableEditorParts();
            }
        }

        private void OnItemsSelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            // Hands the selected item to the inner property grid for editing, then re-evaluates
            // the buttons because their state depends on the selected index.
            _elementItemsEditor.SelectedObject = _elementItemsSelector.SelectedItem;
            this.DisableEditorParts();
        }

        private void OnItemValueChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void AttachToDataCollection()
        {
        }

        private void DetachFromDataCollection()
        {
        }

        /// <summary>
        /// Computes the enabled state of all four buttons. Each flag requires no operation in
        /// progress, the matching CanUser* property, and the collection's own permission.
        /// </summary>
        private void DisableEditorParts()
        {
            if (IsUIInitialized)
            {
                // With no selection it checks the top-level collection at index 0. With a grouped
                // selection it checks the group's collection at the item's DataIndex.
                var collection = (_elementItemsSelector.SelectedIndex < 0)
                    ? this.DataCollection
                    : _elementItemsSelector.Items[_elementItemsSelector.SelectedIndex].DataCollection ?? this.DataCollection;
                var index = (_elementItemsSelector.SelectedIndex >= 0)
                    ? _elementItemsSelector.Items[_elementItemsSelector.SelectedIndex].DataIndex
                    : 0;

                var tempItem = (object)null;
                // A throwaway item is built only so CanInsert can be asked about it. A failure
                // here just leaves null, which CanInsert then judges.
                try { tempItem = collection?.CreateNewItem(); } catch { }
                // Asks about inserting at position Count, the end of the collection, which is
                // where the add handler expects the new item.
                var canAdd = !_isPerformingAction && (CanUserAddItems) && (collection?.CanInsert(collection.Count, tempItem) ?? false);
                var canRemove = !_isPerformingAction && (CanUserRemoveItems) && (collection?.CanRemove(index) ?? false) && (collection?.Count > 0);
                // Reordering is judged by probing a move from 0 to 1 and requires at least two
                // items, because a single item cannot be moved.
                var canSort = !_isPerformingAction && (CanUserSortItems) && (collection?.CanMove(0, 1) ?? false) && (collection?.Count > 1);

                _elementRemoveButton.IsEnabled = canRemove;
                // Up also needs an item above the selection; Down also needs an item below it. For
                // example, with 4 items and index 3 selected, Up is on and Down is off because 3 <
                // 3 is false.
                _elementUpButton.IsEnabled = canSort && (index > 0);
                _elementDownButton.IsEnabled = canSort && (index < collection.Count - 1);
                _elementAddButton.IsEnabled = canAdd;
            }
        }

        private void CloseWindow()
        {
            (Parent as Window)?.Close();
        }

        private async Task MoveItem(int oldindex, int newIndex)
        {
            if (this.DataCollection == null) return;

            // When you remove an item, there may be some problems with the specified index
            oldindex = Math.Max(0, oldindex);
            // Negative indexes are clamped to 0. For example, Down with no selection gives
            // MoveItem(-1, 0), which becomes a move from 0 to 0.
            newIndex = Math.Max(0, newIndex);

            // Both indexes must lie inside the collection; out-of-range moves, such as Down from
            // the last row, are silently skipped.
            if ((newIndex >= 0) && (newIndex < this.DataCollection.Count) && (oldindex >= 0) && (oldindex < this.DataCollection.Count))
                await this.DataCollection.MoveAsync(oldindex, newIndex);
        }

        /// <summary>
        /// Builds a blank item of the ItemsSource element type. Strings and value types get a
        /// PropertyWrapper holding a zero or empty default, and reference types get a new instance.
        /// </summary>
        private object CreateDataItem()
        {
            Type type = C1.Core.TypeEx.GetItemType(this.ItemsSource);
            if (type == null) return null;

            // Value types outside the fourteen types handled by PropertyWrapperFactory, such as
            // enums or other structs, make GetDefaultWrapper return null.
            if (type == typeof(string) || type.IsValueType) 
            {
                return PropertyWrapperFactory.GetDefaultWrapper(type);
            }
            else
                return type.New();
        }

        #endregion

        #region ** IComponent Implementation

        /// <summary>
        /// Represents the method that will handle the <see cref="Disposed"/> event of a component.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Gets a value indicating whether the component is disposed.
        /// </summary>
        /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets an <see cref="T:System.ComponentModel.ISite"/> associated with the <see cref="T:System.ComponentModel.Component"/>.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Unhooks the part handlers and clears the flag, so a later OnApplyTemplate does not
            // try to unhook them a second time.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }

            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #region ** initialization

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
            // Style changes made before the template existed were skipped, so both styles are
            // pushed to the parts here.
            this.OnEditorStyleChanged();
            this.OnSelectorStyleChanged();

            // Binds the list view to whatever adapter ItemsSource has already produced. Later
            // changes to ItemsSource rebind it in OnItemsSourceChanged.
            _elementItemsSelector.ItemsSource = this.DataCollection;
            _elementItemsSelector.SelectionChanged += OnItemsSelectionChanged;
            if (this.DataCollection?.Count > 0)
            {
                // Preselecting the first row fires the selection event, which loads that item into
                // the editor.
                _elementItemsSelector.SelectedIndex = 0;
            }

            _elementRemoveButton.Click += OnRemoveButtonClick;
            _elementUpButton.Click += OnUpButtonClick;
            _elementDownButton.Click += OnDownButtonClick;
            _elementAddButton.Click += OnAddButtonClick;

            // The inner grid receives a copy of the editor and attribute lists as they are at this
            // moment; entries added afterwards reach it only when the template is applied again.
            _elementItemsEditor.AvailableEditors.Clear();
            _elementItemsEditor.AvailableEditors.AddRange(this.AvailableEditors);
            _elementItemsEditor.PropertyAttributes.Clear();
            foreach (var item in this.PropertyAttributes)
            {
                _elementItemsEditor.PropertyAttributes.Add(item);
            }
            _elementItemsEditor.ValueChanged += OnItemValueChanged;

            this.DisableEditorParts();
        }

        /// <summary>
        /// Removes exactly the handlers InitializeUI added. It is used before a template is
        /// reapplied and on Dispose.
        /// </summary>
        private void FinalizeUI()
        {
            _elementItemsSelector.SelectionChanged -= OnItemsSelectionChanged;

            _elementRemoveButton.Click -= OnRemoveButtonClick;
            _elementUpButton.Click -= OnUpButtonClick;
            _elementDownButton.Click -= OnDownButtonClick;
            _elementAddButton.Click -= OnAddButtonClick;
            _elementItemsEditor.ValueChanged -= OnItemValueChanged;
        }
        #endregion

        #region ** dependency properties

        /// <summary>
        /// Gets or sets the <see cref="C1PropertyGrid"/> control for editing an item type.
        /// </summary>
        public C1PropertyGrid ItemsEditor
        {
            get { return (C1PropertyGrid)GetValue(ItemsEditorProperty); }
            set { SetValue(ItemsEditorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="ListBox"/> control for selecting items of an item type.
        /// </summary>
        public ListBox ItemsSelector
        {
            get { return (ListBox)GetValue(ItemsSelectorProperty); }
            set { SetValue(ItemsSelectorProperty, value); }
        }
        /// <summary>
        /// Gets or sets a collection of items to edit.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // Setting the same collection again does nothing, so the adapter and the selection are
            // kept.
            if (object.Equals(oldValue, newValue)) return;

            if (this.DataCollection != null)
            {
                DetachFromDataCollection();
            }

            if (newValue != null)
            {
                // The adapter is chosen in order: an existing IDataCollection<object> is used as
                // is, then ICollectionView, IBindingList and DataTable get their dedicated
                // adapters.
                this.DataCollection = newValue as IDataCollection<object>;
                _isInternalDataCollection = this.DataCollection == null;

                if (this.DataCollection == null)
                {
                    if (newValue is System.ComponentModel.ICollectionView)
                    {
                        this.DataCollection = new C1CollectionViewDataCollection(newValue as System.ComponentModel.ICollectionView);
                    }
                    else if (newValue is System.ComponentModel.IBindingList)
                    {
                        this.DataCollection = (newValue as System.ComponentModel.IBindingList).AsDataCollection();
                    }
                    else if (newValue is System.Data.DataTable)
                    {
                        this.DataCollection = (newValue as System.Data.DataTable).AsDataCollection();
                    }
                }

                if (this.DataCollection == null)
                {
                    Type type = C1.Core.TypeEx.GetItemType(newValue);
                    // Collections of primitives, enums or strings are wrapped so each element
                    // becomes an object with a settable Value property that the property grid can
                    // edit.
                    if (type.IsPrimitive || type.IsEnum || (type == typeof(string)))
                    {
                        // WrapValueCollection is generic in the element type, known only at run
                        // time, so its constructor that takes the source IEnumerable is found and
                        // invoked through reflection.
                        var cn = typeof(WrapValueCollection<>).MakeGenericType(type).GetConstructors().FirstOrDefault();
                        this.DataCollection = (IDataCollection<object>)cn.Invoke(new object[] { newValue });
                    }
                    else
                    {
                        // Any other enumerable is wrapped in a general C1DataCollection over its
                        // items.
                        this.DataCollection = new C1DataCollection<object>(newValue);
                    }
                }
                AttachToDataCollection();

            }
            else
            {
                this.DataCollection = null;
            }
            // The buttons are re-evaluated against the new collection, and a null source leaves
            // all of them disabled.
            DisableEditorParts();

            // The list view only exists after the template is applied; before that, InitializeUI
            // binds it.
            if (IsUIInitialized)
            {
                _elementItemsSelector.ItemsSource = this.DataCollection;
            }
        }

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Gets or sets a style used by the <see cref="C1PropertyGrid"/> contained inside <see cref="CollectionEditorControl"/>.
        /// </summary>
        public Style EditorStyle
        {
            get => (Style)GetValue(EditorStyleProperty);
            set => SetValue(EditorStyleProperty, value);
        }

        private void OnEditorStyleChanged()
        {
            // Also guards against a template that did not provide the part.
            if (IsUIInitialized && _elementItemsEditor != null)
            {
                _elementItemsEditor.Style = EditorStyle;
            }
        }

        /// <summary>
        /// Gets or sets a style used by the <see cref="ListView.C1ListView"/> contained inside <see cref="CollectionEditorControl"/>.
        /// </summary>
        public Style SelectorStyle
        {
            get => (Style)GetValue(SelectorStyleProperty);
            set => SetValue(SelectorStyleProperty, value);
        }

        private void OnSelectorStyleChanged()
        {
            if (IsUIInitialized && _elementItemsSelector != null)
            {
                _elementItemsSelector.Style = SelectorStyle;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to add items.
        /// </summary>
        public bool CanUserAddItems
        {
            get => (bool)GetValue(CanUserAddItemsProperty);
            set => SetValue(CanUserAddItemsProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to remove items.
        /// </summary>
        public bool CanUserRemoveItems
        {
            get => (bool)GetValue(CanUserRemoveItemsProperty);
            set => SetValue(CanUserRemoveItemsProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to sort items.
        /// </summary>
        public bool CanUserSortItems
        {
            get => (bool)GetValue(CanUserSortItemsProperty);
            set => SetValue(CanUserSortItemsProperty, value);
        }

        #endregion
    }
}
