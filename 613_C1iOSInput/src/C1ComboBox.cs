/*
 * Implements an iOS combo box: a header shows or edits the text, and a drop-down table lists the
 * items of an items source. Every public property is stored through a DependencyProperty
 * registered at the bottom of the class. Each registration's change callback runs an
 * On...PropertyChanged method that keeps SelectedIndex, SelectedItem, SelectedValue and Text in
 * step, often by setting another of these in turn. Items are wrapped in a collection view, and
 * DisplayList holds one display string per item at the same index. Views are built only once the
 * control gets a superview. Typing and key commands then flow through HandleTextChanged and
 * GetHandledIndex, and OnItemSelected commits an index and closes the drop-down.
 */
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.CollectionView;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Input
{
    /// <summary>
    /// Represents the combo box or auto-complete control
    /// </summary>
    [Foundation.Register("C1ComboBox"), DesignTimeVisible(true), C1LicensedControlAttribute()]
    public class C1ComboBox : C1DropDown
    {
        #region Constructors

        /// <summary>
        /// Read-only header, created once by InitializeHeader and assigned to Header in
        /// InitializeUI; SelectAll and UpdateHeaderView act on it.
        /// </summary>
        internal ComboBoxHeaderView _headerView;
        /// <summary>
        /// Table that lists the items. It is recreated by InitializeUI, and most methods check it
        /// for null because property callbacks can run before the control has a superview.
        /// </summary>
        internal ComboBoxDropDownView _dropdownView;
        /// <summary>
        /// Second header, used only when the control is editable in a full-screen drop-down mode;
        /// it is null in every other mode.
        /// </summary>
        internal ComboBoxHeaderView _editableHeaderView;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.iOS.Input.C1ComboBox"/> class.
        /// </summary>
        public C1ComboBox()
        {
            // Only non-visual state is set here; the views themselves wait for MovedToSuperview.
            Initialize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="handle">Handle.</param>
        public C1ComboBox(nint handle)
            : base(handle)
        {
            Initialize();
        }
        #endregion

        double __kScreenHeight = UIScreen.MainScreen.Bounds.Size.Height;
        double __kScreenWidth = UIScreen.MainScreen.Bounds.Size.Width;

        /// <summary>
        /// Reuse identifier that CreateItemView passes both when dequeuing a cell and when creating
        /// one, so the table can recycle cells.
        /// </summary>
        string CellIdentifier = "CellIdentifier";

        // Resources
        UIColor DEFAULT_SELECTION_BACKGROUND_COLOR;

        /// <summary>
        /// Horizontal inset of an item label on each side of its cell; CreateItemView subtracts it
        /// twice from the cell width.
        /// </summary>
        nfloat CELL_LEFT_MARGIN = 8;

        /// <summary>
        /// Row that is highlighted in the drop-down. It can move ahead of SelectedIndex while arrow
        /// keys are used, and CommitSelection turns it into the real selection; -1 means no row.
        /// </summary>
        internal int _selectedItemPosition = -1;

        /// <summary>
        /// One display string per collection item, at the same index as the item, so SelectedIndex
        /// can index both lists.
        /// </summary>
        internal IList<string> DisplayList { get; set; } = new List<string>();

        /// <summary>
        /// Set to false by HandleTextChanged when typed text matches no item, so that clearing
        /// SelectedIndex does not also wipe the text being typed.
        /// </summary>
        bool hasFilteredItem = true;

        /// <summary>
        /// Initialize sets this to true, and OnSelectedBackgroundColorPropertyChanged reselects a
        /// row only when it is false.
        /// </summary>
        bool _isFirstOpenDropDownView;
        /// <summary>
        /// While true, OnTextPropertyChanged ignores changes, so UpdateTextInternal can set Text
        /// without refreshing the header or raising TextChanged.
        /// </summary>
        bool _internalUpdate;

        /// <summary>
        /// Called when control is moved from one superview to another.
        /// </summary>
        public override void MovedToSuperview()
        {
            // The header and drop-down views are rebuilt every time the control is attached to a
            // superview; nothing is built when it is detached (Superview null).
            base.MovedToSuperview();

            if (Superview != null)
            {
                InitializeUI();
            }
        }

        void InitializeFonts()
        {
            // The wrapper gets a getter rather than a font, so it always reads the current
            // TextFont value.
            _textFont = new C1.iOS.Core.C1Font(() => TextFont);
        }

        void Initialize()
        {
            // The collection view stays null until ItemsSource is set; later code uses null to
            // mean that there are no items.
            CollectionView = null;

            _isFirstOpenDropDownView = true;

            // The default selection color is kept so that SelectedBackgroundColor, whose
            // registered default is null, starts with a visible color.
            DEFAULT_SELECTION_BACKGROUND_COLOR = new UIColor(0f, 0.47843137254902f, 1f, 1f);

            SelectedBackgroundColor = DEFAULT_SELECTION_BACKGROUND_COLOR;

            InitializeFonts();

            // TextFontProperty's callback calls OnChanged on this wrapper, and this handler turns
            // that into a header refresh.
            _textFont.Changed += (s, e) =>
            {
                UpdateHeaderView();
            };
        }

        /// <summary>
        /// The order matters. The drop-down must exist before UpdateDropDownView and
        /// UpdateDropDownSource can reach it, and DisplayList must be rebuilt before
        /// UpdateDropDownSelected indexes it to set Text.
        /// </summary>
        void InitializeUI()
        {
            _dropdownView = new ComboBoxDropDownView();
            _dropdownView.ComboBox = this;
            DropDown = _dropdownView;

            // The header has to exist before it is assigned to Header and refreshed.
            InitializeHeader();
            Header = _headerView;
            UpdateHeaderView();

            UpdateDropDownView();

            UpdateDisplayList();
            UpdateDropDownSource();
            // Applies a SelectedIndex that was set before the views existed, filling SelectedItem,
            // SelectedValue and Text from it.
            UpdateDropDownSelected();
            UpdateButton();
        }

        /// <summary>
        /// Creates the read-only header only once, then re-evaluates whether an editable header is
        /// needed for the current mode.
        /// </summary>
        internal virtual void InitializeHeader()
        {
            if (_headerView == null)
            {
                _headerView = new ComboBoxHeaderView(this);
            }

            InitializeEditableHeader();
        }

        /// <summary>
        /// Does nothing until the main header exists, so a mode or editability change that comes
        /// before InitializeUI is picked up later, when InitializeHeader runs.
        /// </summary>
        internal virtual void InitializeEditableHeader()
        {
            if (_headerView != null)
            {
                // An editable header is needed only when typing is allowed and the drop-down fills
                // the screen, either through FullScreen mode or through System mode with
                // ShowFullScreen set.
                if (IsEditable && (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.System && ShowFullScreen)))
                {
                    if (_editableHeaderView == null)
                    {
                        _editableHeaderView = new ComboBoxHeaderView(this);
                    }

                    EditableHeader = _editableHeaderView;
                }
                else
                {
                    // In every other mode, the editable header is detached and forgotten, and its
                    // visibility is updated to match.
                    EditableHeader = null;
                    _editableHeaderView = null;
                    UpdateEditableHeaderVisibility();
                }
            }
        }

        #region Properties

        [C1FontAttribute(Prefix = "Text", TextForComment = "text")]
        internal C1Font _textFont { get; set; }

        /// <summary>
        /// Every property setter of the control goes through here, so each assignment reaches the
        /// change callback registered for that property.
        /// </summary>
        void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        /// <summary>
        /// Reads the stored value for the property; the callers cast it to the property's type.
        /// </summary>
        object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>The items source.</value>
        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Gets the collection view.
        /// </summary>
        /// <value>The collection view.</value>
        public ICollectionView<object> CollectionView { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the popup should automatically complete text as the user types.
        /// </summary>
        /// <value><c>true</c> if Autocomplete; otherwise, <c>false</c>.</value>
        public bool AutoComplete
        {
            get
            {
                return (bool)GetValue(AutoCompleteProperty);
            }
            set
            {
                SetValue(AutoCompleteProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the display member path.
        /// </summary>
        /// <value>The display member path.</value>
        public string DisplayMemberPath
        {
            get
            {
                return (string)GetValue(DisplayMemberPathProperty);
            }
            set
            {
                SetValue(DisplayMemberPathProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        /// <value>The selected index.</value>
        public int SelectedIndex
        {
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }
            set
            {
                SetValue(SelectedIndexProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        /// <value>The selected value.</value>
        public object SelectedValue
        {
            get
            {
                return GetValue(SelectedValueProperty);
            }
            set
            {
                SetValue(SelectedValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected value path.
        /// </summary>
        /// <value>The selected value path.</value>
        public string SelectedValuePath
        {
            get
            {
                return (string)GetValue(SelectedValuePathProperty);
            }
            set
            {
                SetValue(SelectedValuePathProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the placeholder.
        /// </summary>
        /// <value>The placeholder.</value>
        public string Placeholder
        {
            get
            {
                return (string)GetValue(PlaceholderProperty);
            }
            set
            {
                SetValue(PlaceholderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the color of the selected background cell.
        /// </summary>
        /// <value>The color of the selected background.</value>
        public UIColor SelectedBackgroundColor
        {
            get
            {
                return (UIColor)GetValue(SelectedBackgroundColorProperty);
            }
            set
            {
                SetValue(SelectedBackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>The color of the text.</value>
        public UIColor TextColor
        {
            get
            {
                return (UIColor)GetValue(TextColorProperty);
            }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        /// <value>The text alignment.</value>
        public UITextAlignment TextAlignment
        {
            get
            {
                return (UITextAlignment)GetValue(TextAlignmentProperty);
            }
            set
            {
                SetValue(TextAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Occurs when selected index changed.
        /// </summary>
        public event EventHandler<EventArgs> SelectedIndexChanged;

        /// <summary>
        /// Occurs when item loading.
        /// </summary>
        public event EventHandler<ComboBoxItemLoadingEventArgs> ItemLoading;

        #endregion

        #region Event handling

        /// <summary>
        /// Raises the selected index changed event.
        /// </summary>
        /// <param name="e">E.</param>
        protected internal virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the item loading event.
        /// </summary>
        /// <param name="e">Event information to send to registered event handlers.</param>
        protected virtual void OnItemLoading(ComboBoxItemLoadingEventArgs e)
        {
            if (ItemLoading != null)
            {
                ItemLoading(this, e);
            }
        }

        /// <summary>
        /// Occurs when text changed.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Raises the text changed event.
        /// </summary>
        /// <param name="e">Event information to send to registered event handlers.</param>
        protected internal virtual void OnTextChanged(TextChangedEventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Select all text of combobox.
        /// </summary>
        public void SelectAll()
        {
            // Selects the text in the read-only header, not in the editable one.
            EntryEx.SelectAll(_headerView);
        }

        /// <summary>
        /// Rebuilds the list from scratch, so it reflects the current items and DisplayMemberPath;
        /// with no collection view it stays empty.
        /// </summary>
        internal void UpdateDisplayList()
        {
            DisplayList = new List<string>();
            if (CollectionView != null)
            {
                foreach (var item in CollectionView)
                {
                    // When a member path is set, the path's value on each item is shown, and a
                    // null value becomes an empty string so that indexes stay aligned.
                    if (DisplayMemberPath != null && DisplayMemberPath.Length > 0)
                    {
                        var val = item.GetPropertyValue<object>(DisplayMemberPath);
                        if (val == null)
                        {
                            DisplayList.Add("");
                        }
                        else
                        {
                            DisplayList.Add(val.ToString());
                        }
                    }
                    else
                    {
                        // Without a path, the item itself is shown; a null item becomes an empty
                        // string.
                        DisplayList.Add(item?.ToString() ?? "");
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selection to the index chosen by the key; -1 means that the key was not
        /// handled, and the selection is left as it was.
        /// </summary>
        internal virtual void ProcessKeyboardHandling(NSString key)
        {
            int position = GetHandledIndex(key);
            if (position != -1)
            {
                SelectedIndex = position;
            }
        }

        /// <summary>
        /// Handles Up, Down, Enter and Escape and returns the index to select, or -1 for other keys
        /// or when there are no items.
        /// </summary>
        internal int GetHandledIndex(NSString key)
        {
            if (key == KeyboardEx.Up || key == KeyboardEx.Down || key == KeyboardEx.Enter || key == KeyboardEx.Escape)
            {
                var _position = -1;
                var move = 0;
                if(key == KeyboardEx.Enter)
                {
                    // Enter commits the highlighted row and keeps the resulting index.
                    CommitSelection();
                    return SelectedIndex;
                }
                if(key == KeyboardEx.Escape)
                {
                    // Escape closes the drop-down without changing the selection.
                    IsDropDownOpen = false;
                    return SelectedIndex;
                }
                if (key == KeyboardEx.Down)
                {
                    move = 1;
                }
                else if (key == KeyboardEx.Up)
                {
                    move = -1;
                }

                // Arrow keys need a drop-down and at least one display string; otherwise the
                // method falls through to -1.
                if (_dropdownView != null && CollectionView != null && DisplayList != null && DisplayList.Count > 0)
                {
                    // An auto-complete control moves from its highlighted row, and a plain combo
                    // box moves from its selected index.
                    _position = this is C1AutoComplete ? _selectedItemPosition : SelectedIndex;
                    // Clamps the move into the item range. For example, Down at index 4 of 5 items
                    // gives min(max(0,5),4)=4; Up at 0, or from -1, gives 0.
                    int newIndex = Math.Min(Math.Max(0, _position + move), CollectionView.Count - 1);
                    if (newIndex >= 0 && newIndex < CollectionView.Count)
                    {
                        SetSelectedItem(_position, newIndex);

                        // On an auto-complete control with a closed drop-down that is not full
                        // screen, an arrow key commits the new row at once, because no open list
                        // is there to confirm it.
                        if (move != 0 && !IsDropDownOpen && this is C1AutoComplete && DropDownMode != DropDownMode.FullScreen)
                        {
                            if (DropDownMode != DropDownMode.System || !ShowFullScreen)
                            {
                                CommitSelection();
                            }
                        }
                    }

                    return newIndex;
                }
            }

            return -1;
        }

        /// <summary>
        /// Moves the table highlight from the old row to the new one and records the new row,
        /// without touching SelectedIndex.
        /// </summary>
        void SetSelectedItem(int oldIndex, int newIndex)
        {
            NSIndexPath oldPath = NSIndexPath.FromRowSection(oldIndex, 0);
            _dropdownView.DeselectRow(oldPath, false);

            NSIndexPath newPath = NSIndexPath.FromRowSection(newIndex, 0);
            _dropdownView.SelectRow(newPath, false, UITableViewScrollPosition.Top);

            _selectedItemPosition = newIndex;
        }

        /// <summary>
        /// Makes the highlighted row the selected item, then closes the drop-down through
        /// OnItemSelected.
        /// </summary>
        void CommitSelection()
        {
            // With no highlighted row or no items, SelectedItem is left unchanged and only the
            // close-and-caret step runs.
            if(_selectedItemPosition != -1 && CollectionView != null && CollectionView.Count != 0)
            {
                SelectedItem = CollectionView[_selectedItemPosition];
            }
            // SelectedIndex is already updated at this point, because setting SelectedItem runs
            // OnSelectedItemPropertyChanged, which assigns it.
            OnItemSelected(SelectedIndex, false);
        }

        #region Properties Changed Events

        void OnTextAlignmentPropertyChanged(UITextAlignment oldValue, UITextAlignment newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        internal virtual void OnTextColorPropertyChanged(UIColor oldValue, UIColor newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
                UpdateDropDownView();
            }
        }

        /// <summary>
        /// Refreshes the header and raises TextChanged when the text really changes, unless
        /// UpdateTextInternal is setting it.
        /// </summary>
        internal virtual void OnTextPropertyChanged(string oldValue, string newValue)
        {
            if (_internalUpdate)
            {
                return;
            }

            if (oldValue != newValue)
            {
                UpdateHeaderView();
                OnTextChanged(new TextChangedEventArgs(oldValue, newValue));
            }
        }

        /// <summary>
        /// When a new, non-empty path is set, either derives SelectedValue from the current item,
        /// or, with no item selected, finds the first item whose path value equals SelectedValue
        /// and selects it.
        /// </summary>
        void OnSelectedValuePathPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue &&
                !string.IsNullOrEmpty(SelectedValuePath))
            {
                if (SelectedItem != null)
                {
                    SelectedValue = SelectedItem.GetPropertyValue<object>(SelectedValuePath);
                }
                else if (SelectedValue != null && CollectionView != null)
                {
                    foreach (var item in CollectionView)
                    {
                        var itemValue = item.GetPropertyValue<object>(SelectedValuePath);
                        if (Equals(SelectedValue, itemValue))
                        {
                            SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first item whose value equals SelectedValue. The value is the path's value
        /// when SelectedValuePath is set, and the item itself otherwise. When nothing matches,
        /// SelectedIndex is left unchanged.
        /// </summary>
        protected virtual void OnSelectedValuePropertyChanged(object oldValue, object newValue)
        {
            if (oldValue != newValue && CollectionView != null)
            {
                for (uint i = 0; i < CollectionView.Count; i++)
                {
                    var val = CollectionView[(int)i];
                    if (!string.IsNullOrEmpty(SelectedValuePath))
                    {
                        val = val.GetPropertyValue<object>(SelectedValuePath);
                    }
                    if (Equals(val, SelectedValue))
                    {
                        SelectedIndex = (int)i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the new item's position and pushes it into SelectedIndex. An item that is not
        /// in the collection, or a null item, gives -1.
        /// </summary>
        internal virtual void OnSelectedItemPropertyChanged(object oldValue, object newValue)
        {
            if (oldValue != newValue && CollectionView != null)
            {
                var newIndex = SelectedItem == null ? -1 : ((IReadOnlyList<object>)CollectionView).IndexOf(SelectedItem);
                SelectedIndex = newIndex;
                if (newIndex >= 0)
                {
                    if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                    {
                        SelectedValue = SelectedItem.GetPropertyValue<object>(SelectedValuePath);
                    }
                    // Text comes from DisplayList at the same index, so it matches what the
                    // drop-down shows for that row.
                    Text = DisplayList[SelectedIndex];
                }
            }
        }

        /// <summary>
        /// Central selection handler: a valid index fills SelectedItem, SelectedValue and Text and
        /// raises SelectedIndexChanged, and an out-of-range index clears them.
        /// </summary>
        internal virtual void OnSelectedIndexPropertyChanged(int oldValue, int newValue)
        {
            // The highlighted row always follows the selected index, including -1.
            _selectedItemPosition = newValue;

            if (oldValue != newValue)
            {
                // The index must be valid for both the collection and DisplayList. For example,
                // with 3 items an index of 3 or -1 takes the clearing branch.
                if (CollectionView != null && DisplayList != null && SelectedIndex >= 0 && SelectedIndex < CollectionView.Count && SelectedIndex < DisplayList.Count)
                {
                    // Setting SelectedItem re-enters OnSelectedItemPropertyChanged, which finds
                    // the same index through IndexOf and assigns SelectedIndex again.
                    SelectedItem = CollectionView[SelectedIndex];
                    if (!string.IsNullOrEmpty(SelectedValuePath))
                    {
                        SelectedValue = SelectedItem.GetPropertyValue<object>(SelectedValuePath);
                    }
                    Text = DisplayList[SelectedIndex];

                    OnSelectedIndexChanged(new EventArgs());
                }
                else
                {
                    // Clears the table highlight of the previously selected row before the item
                    // and value are reset.
                    if (_dropdownView != null)
                    {
                        NSIndexPath removePath = NSIndexPath.FromRowSection(oldValue, 0);
                        _dropdownView.DeselectRow(removePath, false);
                    }
                    SelectedItem = null;
                    SelectedValue = null;

                    // Text is emptied only when the clear did not come from typed text that
                    // matches nothing; HandleTextChanged sets hasFilteredItem to false for that
                    // case.
                    if (hasFilteredItem && Text != null)
                    {
                        Text = "";
                    }
                }
            }
            else
            {
                // Only handling this in case combo is editable and user
                // Starts typing to a value other than the matching one
                if (SelectedIndex >= 0 && SelectedIndex < CollectionView.Count)
                {
                    var itemDisplay = DisplayList[SelectedIndex];
                    if (!Text.Equals(itemDisplay))
                    {
                        Text = itemDisplay;
                    }
                }
            }
        }

        /// <summary>
        /// New cells take their selected-background color when they are built, so the table is
        /// reloaded to rebuild them with the new color.
        /// </summary>
        internal virtual void OnSelectedBackgroundColorPropertyChanged(UIColor oldValue, UIColor newValue)
        {
            if (oldValue != newValue)
            {
                if (_dropdownView != null &&
                    ItemsSource != null)
                {
                    _dropdownView.ReloadData();
                }

                // A reload drops the table selection, so the selected row is selected again, but
                // only when _isFirstOpenDropDownView is false.
                if (!_isFirstOpenDropDownView && SelectedIndex >= 0 && SelectedIndex < CollectionView.Count)
                {
                    NSIndexPath indexPath = NSIndexPath.FromRowSection(SelectedIndex, 0);
                    _dropdownView.SelectRow(indexPath, false, UITableViewScrollPosition.Top);
                }
            }
        }

        internal virtual void OnPlaceholderPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        /// <summary>
        /// Editability changes which header is needed, so both headers are re-evaluated before the
        /// refresh.
        /// </summary>
        internal override void OnIsEditablePropertyChanged(bool oldValue, bool newValue)
        {
            base.OnIsEditablePropertyChanged(oldValue, newValue);

            InitializeHeader();
            InitializeEditableHeader();

            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        /// <summary>
        /// Full-screen modes decide whether an editable header exists, so a mode change
        /// re-evaluates the headers in the same way.
        /// </summary>
        internal override void OnDropDownModePropertyChanged(DropDownMode oldValue, DropDownMode newValue)
        {
            base.OnDropDownModePropertyChanged(oldValue, newValue);

            InitializeHeader();
            InitializeEditableHeader();

            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        /// <summary>
        /// A null path is ignored. Any other new path rebuilds the display strings and reloads the
        /// table so that the rows show them.
        /// </summary>
        internal virtual void OnDisplayMemberPathPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue && newValue != null)
            {
                UpdateDisplayList();
                if (_dropdownView != null)
                {
                    _dropdownView.ReloadData();
                }
            }
        }

        /// <summary>
        /// Replaces the collection view, rebinds the drop-down, and resets the selection when there
        /// are no items left.
        /// </summary>
        internal virtual void OnItemsSourcePropertyChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue != newValue)
            {
                if (newValue != null)
                {
                    // Detaches from the old collection so that its changes no longer rebuild this
                    // control's DisplayList.
                    if (CollectionView != null)
                    {
                        CollectionView.CollectionChanged -= OnCollectionChanged;
                    }

                    // A source that is already a collection view is used directly; any other
                    // enumerable is wrapped in a new C1CollectionView.
                    CollectionView = newValue as ICollectionView<object>;
                    if (CollectionView == null)
                    {
                        CollectionView = new C1CollectionView<object>(newValue);
                    }

                    CollectionView.CollectionChanged += OnCollectionChanged;
                    UpdateDisplayList();
                    UpdateDropDownSource();
                    UpdateDropDownSelected();
                    // Each item counts as 44 points of drop-down height, so 5 items give 220.
                    dropDownHeightOfItems = CollectionView.Count * 44.0;
                }
                else
                {
                    CollectionView = null;
                    UpdateDropDownSource();
                    // With no source, the text is emptied, and the check below resets the
                    // selection to -1.
                    Text = "";
                }

                // An empty or missing collection always leaves the control with no selection.
                if (CollectionView == null || CollectionView.Count == 0)
                {
                    var newIndex = -1;
                    SelectedIndex = newIndex;
                }

                // The button's visibility depends on ItemsSource, so it is updated after every
                // change of the source.
                UpdateButton();
            }
        }

        /// <summary>
        /// Keeps DisplayList aligned with the collection after items are added, removed or moved.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDisplayList();
        }

        /// <summary>
        /// When the drop-down opens, it scrolls to the selected row and, except in the editable
        /// full-screen case, takes focus.
        /// </summary>
        internal override void OnIsDropDownOpenPropertyChanged(bool oldValue, bool newValue)
        {
            base.OnIsDropDownOpenPropertyChanged(oldValue, newValue);

            ShowDropdownViewSelectedItem();

            if (newValue && _dropdownView != null)
            {
                if (!IsEditable || (IsEditable &&
                    (DropDownMode != DropDownMode.FullScreen && (DropDownMode != DropDownMode.System || !ShowFullScreen))))
                {
                    // The drop-down takes focus only if the header is not already being edited, so
                    // typing in the header is not interrupted.
                    if (!Header.IsFirstResponder)
                    {
                        _dropdownView.BecomeFirstResponder();
                    }
                }
            }
        }

        /// <summary>
        /// Selects and scrolls to the selected row, but only while the drop-down is open and the
        /// index is in range.
        /// </summary>
        internal void ShowDropdownViewSelectedItem()
        {
            if (_dropdownView != null && CollectionView != null && IsDropDownOpen)
            {
                if (SelectedIndex >= 0 && SelectedIndex < CollectionView.Count)
                {
                    NSIndexPath selectedPath = NSIndexPath.FromRowSection(SelectedIndex, 0);
                    _dropdownView.SelectRow(selectedPath, false, UITableViewScrollPosition.Top);
                }
            }
        }

        void UpdateDropDownSource()
        {
            if (_dropdownView != null)
            {
                _dropdownView.SetSource(CollectionView);
            }
        }

        /// <summary>
        /// Pushes an existing SelectedIndex into SelectedItem, SelectedValue and Text after the
        /// items have been (re)loaded, and raises SelectedIndexChanged. Out-of-range indexes, or a
        /// missing collection, change nothing.
        /// </summary>
        void UpdateDropDownSelected()
        {
            if (CollectionView == null || DisplayList == null)
            {
                return;
            }

            if (SelectedIndex >= 0 && SelectedIndex < CollectionView.Count && (uint)SelectedIndex < DisplayList.Count)
            {
                SelectedItem = CollectionView[SelectedIndex];
                if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                {
                    SelectedValue = SelectedItem.GetPropertyValue<object>(SelectedValuePath);
                }
                Text = DisplayList[SelectedIndex];
                OnSelectedIndexChanged(new EventArgs());
            }
        }

        internal override void OnDropDownBackgroundColorPropertyChanged(UIColor oldValue, UIColor newValue)
        {
            base.OnDropDownBackgroundColorPropertyChanged(oldValue, newValue);

            UpdateDropDownView();
        }

        /// <summary>
        /// Applies the drop-down background and the item text color to the table.
        /// </summary>
        void UpdateDropDownView()
        {
            if (_dropdownView != null)
            {
                _dropdownView.BackgroundColor = DropDownBackgroundColor;
                _dropdownView.SetTextColor(TextColor);
            }
        }

        /// <summary>
        /// Refreshes the read-only header and, when one exists, the editable header, giving the
        /// editable one the header's border color and width.
        /// </summary>
        void UpdateHeaderView()
        {
            if (_headerView != null)
            {
                _headerView.Update();
            }

            if (EditableHeader != null && _editableHeaderView != null)
            {
                _editableHeaderView = EditableHeader as ComboBoxHeaderView;
                if (_editableHeaderView != null)
                {
                    _editableHeaderView.Update();
                    _editableHeaderView.Layer.BorderColor = HeaderBorderColor.CGColor;
                    _editableHeaderView.Layer.BorderWidth = (System.nfloat)(HeaderBorderWidth);
                }
            }
        }

        void UpdateButton()
        {
            if (Button != null)
            {
                // The button is hidden when ShowButton is false, or when there is no items source
                // to open.
                Button.Hidden = ShowButton ? ItemsSource == null : true;
            }
        }

        /// <summary>
        /// Returns the index of an item whose display string equals the text (fullMatch) or starts
        /// with it, or -1 when none does.
        /// </summary>
        internal int MatchIndex(string text, bool fullMatch)
        {
            if (fullMatch)
            {
                // An exact match uses the list's own equality, so it is case-sensitive.
                return DisplayList.IndexOf(text);
            }
            for (int i = 0; i < DisplayList.Count; i++)
            {
                // A prefix match ignores case and returns the first hit, so typing "ap" matches
                // "Apple" before "apricot". An empty text matches index 0, which is why
                // HandleTextChanged skips empty input.
                if (DisplayList[i].StartsWith(text, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        /// <summary>
        /// Commits an index, places the caret after the new text, and closes the drop-down.
        /// </summary>
        internal void OnItemSelected(int index, bool clearFocus = true)
        {
            SelectedIndex = index;

            // A caret at offset Text.Length with zero length puts the cursor at the end of the
            // text, with nothing selected.
            SelectedText(Header as UITextField, this.Text.Length, 0);

            IsDropDownOpen = false;
        }

        /// <summary>
        /// Every key command below dispatches to this Objective-C selector; the commands are
        /// static, so all instances share them.
        /// </summary>
        static ObjCRuntime.Selector selector = new ObjCRuntime.Selector("OnKeyDown:");

        static UIKeyCommand CommandUp = UIKeyCommand.Create((NSString)KeyboardEx.Up, (UIKeyModifierFlags)0, selector, (NSString)"Up");
        static UIKeyCommand CommandDown = UIKeyCommand.Create((NSString)KeyboardEx.Down, (UIKeyModifierFlags)0, selector, (NSString)"Down");
        static UIKeyCommand CommandEsc = UIKeyCommand.Create((NSString)KeyboardEx.Escape, (UIKeyModifierFlags)0, selector, (NSString)"Escape");
        /// <summary>
        /// Return is the only command created without a title.
        /// </summary>
        static UIKeyCommand CommandReturn = UIKeyCommand.Create((NSString)KeyboardEx.Enter, (UIKeyModifierFlags)0, selector);

        /// <summary>
        /// Returns the four key commands in a fixed order: Up, Down, Escape, Return.
        /// </summary>
        internal UIKeyCommand[] GetCommands()
        {
            return new UIKeyCommand[] { CommandUp, CommandDown, CommandEsc, CommandReturn };
        }

        /// <summary>
        /// Raises ItemLoading with a factory for the default cell and a dequeue function, and
        /// returns whatever ItemView the event args hold after the handlers have run.
        /// </summary>
        protected internal virtual UITableViewCell GetItemView(object item)
        {
            ComboBoxItemLoadingEventArgs e = new ComboBoxItemLoadingEventArgs(item, () =>
            {
                return CreateItemView(item);
            },
            (cellIdentifier) =>
            {
                // Lets handlers reuse cells from the drop-down table under their own identifier.
                return (UITableViewCell)(_dropdownView.DequeueReusableCell(cellIdentifier));
            });
            OnItemLoading(e);

            return e.ItemView;
        }

        /// <summary>
        /// Builds the default cell for an item: a reused or new cell holding one inset label with
        /// the item's display text.
        /// </summary>
        protected internal virtual UITableViewCell CreateItemView(object item)
        {
            UITableViewCell tableCell = null;
            if (tableCell == null)
            {
                // A cell is reused when the table has one for CellIdentifier; otherwise a new one
                // is created with the same identifier.
                tableCell = (UITableViewCell)_dropdownView.DequeueReusableCell(CellIdentifier);
                if (tableCell == null)
                {
                    tableCell = new UITableViewCell(UITableViewSellaRex.Subtitle, CellIdentifier);
                }
                // A fresh selected-background view is attached each time, so a reused cell picks
                // up the current SelectedBackgroundColor.
                var selectedBackgroundView = new UIView();
                selectedBackgroundView.BackgroundColor = this.SelectedBackgroundColor;
                tableCell.SelectedBackgroundView = selectedBackgroundView;

                // The content view is widened to the drop-down's width before the label frame is
                // derived from it.
                tableCell.ContentView.Frame = new CGRect(tableCell.ContentView.Frame.X, tableCell.ContentView.Frame.Y, _dropdownView.Frame.Width, tableCell.ContentView.Frame.Height);
                var frame = tableCell.ContentView.Frame;
                // The label is inset by the margin on both sides. For example, a 320-point content
                // view gives a label at x=8 that is 304 points wide.
                frame.X = CELL_LEFT_MARGIN;
                frame.Width = tableCell.ContentView.Frame.Width - 2 * CELL_LEFT_MARGIN;
                UILabel label = new UILabel(frame);
                // The label text comes from DisplayMemberPath through a value converter, and a
                // null result becomes an empty string.
                label.Text = item.GetPropertyValue<string>(DisplayMemberPath, new DefaultValueConverter()) ?? string.Empty;
                label.TextColor = _dropdownView.TextColor;
                // A reused cell still holds the label of its previous item, so every old subview
                // is removed before the new label is added.
                foreach (var view in tableCell.ContentView.Subviews)
                {
                    view.RemoveFromSuperview();
                }
                tableCell.ContentView.AddSubview(label);
                // When the drop-down has its own background color, the cell is cleared so that the
                // color shows through.
                if (_dropdownView.BackgroundColor != null)
                {
                    tableCell.BackgroundColor = UIColor.Clear;
                }
                label.SetFont(_textFont);
            }

            return tableCell;
        }

        /// <summary>
        /// Reacts to text typed in the header. Without items, the text is taken as is; with
        /// AutoComplete, the text is completed to the first matching item, or kept as typed when
        /// nothing matches.
        /// </summary>
        internal virtual void HandleTextChanged(UITextField textView, string currentStr)
        {
            // With no collection view, the text is stored and the caret is placed at its end.
            if (CollectionView == null)
            {
                Text = currentStr;
                SelectedText(textView, currentStr.Length, 0);
            }
            else
            {
                if (AutoComplete)
                {
                    var currentLength = currentStr.Length;

                    // Empty input never matches, so deleting all the text clears the selection
                    // instead of jumping to the first item.
                    var matchingIndex = currentLength > 0 ? MatchIndex(currentStr, false) : -1;

                    if (matchingIndex != -1)
                    {
                        // The completed text is written back to the field only when it differs, so
                        // the field does not change without need.
                        hasFilteredItem = true;
                        Text = DisplayList[matchingIndex];
                        if (!textView.Text.Equals(this.Text))
                        {
                            textView.Text = Text;
                        }

                        SelectedIndex = matchingIndex;

                        ShowDropdownViewSelectedItem();

                        // The completed suffix is selected. For example, typing "ba" against
                        // "Banana" selects offsets 2 to 6, so "nana" stays highlighted and the
                        // next keystroke replaces it.
                        var start = Text.Length - currentLength;
                        SelectedText(textView, currentLength, start);
                    }
                    else
                    {
                        // hasFilteredItem is cleared before SelectedIndex becomes -1, so the index
                        // handler keeps the typed text instead of emptying it.
                        hasFilteredItem = false;
                        Text = currentStr;
                        if (!textView.Text.Equals(this.Text))
                        {
                            textView.Text = Text;
                        }
                        SelectedText(textView, currentLength, 0);
                        SelectedIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Selects len characters starting start characters from the beginning of the field; a len
        /// of 0 only moves the caret.
        /// </summary>
        void SelectedText(UITextField textView, int start, int len)
        {
            if (textView.BeginningOfDocument != null)
            {
                // The positions are offsets from the start of the document, so the call does
                // nothing on a field that has no beginning position.
                var selectionStart = textView.GetPosition(textView.BeginningOfDocument, start);
                var selectionEnd = textView.GetPosition(selectionStart, len);
                textView.SelectedTextRange = textView.GetTextRange(selectionStart, selectionEnd);
            }
        }

        /// <summary>
        /// Sets Text without the header refresh and TextChanged event that OnTextPropertyChanged
        /// would otherwise trigger.
        /// </summary>
        internal void UpdateTextInternal(string text)
        {
            // The flag is raised only for this one assignment, and it is cleared right after.
            _internalUpdate = true;
            Text = text;
            _internalUpdate = false;
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Gets or sets the font of the text.
        /// </summary>
        /// <value>The font of the text.</value>
        public UIFont TextFont
        {
            get
            {
                return (UIFont)GetValue(TextFontProperty);
            }
            // Assigning runs TextFontProperty's callback, which makes _textFont raise Changed,
            // which in turn refreshes the header.
            set
            {
                SetValue(TextFontProperty, value);
            }
        }

        /// <summary>
        /// Register the <see cref="TextColorProperty"/>.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty =
            DependencyPropertyEx.Register<C1ComboBox, UIColor>(p => p.TextColor, ColorEx.ThemeForegroundColor,
            null, (C1ComboBox s, UIColor o, UIColor n) => { s.OnTextColorPropertyChanged(o, n); });

        /// <summary>
        /// Register the <see cref="SelectedBackgroundColorProperty"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundColorProperty =
            DependencyPropertyEx.Register<C1ComboBox, UIColor>(p => p.SelectedBackgroundColor, null,
            null, (C1ComboBox s, UIColor o, UIColor n) => { s.OnSelectedBackgroundColorPropertyChanged(o, n); });


        /// <summary>
        /// Register the <see cref="TextAlignmentProperty"/>.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyPropertyEx.Register<C1ComboBox, UITextAlignment>(p => p.TextAlignment, UITextAlignment.Left,
            null, (C1ComboBox s, UITextAlignment o, UITextAlignment n) => { s.OnTextAlignmentPropertyChanged(o, n); });


        /// <summary>
        /// Register the <see cref="ItemsSourceProperty"/>.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<C1ComboBox, IEnumerable>(p => p.ItemsSource, null,
            null, (C1ComboBox s, IEnumerable o, IEnumerable n) => { s.OnItemsSourcePropertyChanged(o, n); });

        /// <summary>
        /// Register the <see cref="DisplayMemberPathProperty"/>.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyPropertyEx.Register<C1ComboBox, string>(p => p.DisplayMemberPath, "",
            null, (C1ComboBox s, string o, string n) => { s.OnDisplayMemberPathPropertyChanged(o, n); });

        /// <summary>
        /// Register the <see cref="AutoCompleteProperty"/>.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteProperty =
            DependencyPropertyEx.Register<C1ComboBox, bool>(p => p.AutoComplete, true,
            null, null);


        /// <summary>
        /// Register the <see cref="PlaceholderProperty"/>.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyPropertyEx.Register<C1ComboBox, string>(p => p.Placeholder, "",
            null, (C1ComboBox s, string o, string n) => { s.OnPlaceholderPropertyChanged(o, n); });


        /// <summary>
        /// Register the <see cref="TextProperty"/>.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1ComboBox, string>(p => p.Text, string.Empty,
            null, (C1ComboBox s, string o, string n) => { s.OnTextPropertyChanged(o, n); });


        /// <summary>
        /// Register the <see cref="SelectedIndexProperty"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyPropertyEx.Register<C1ComboBox, int>(p => p.SelectedIndex, -1,
            null, (C1ComboBox s, int o, int n) => { s.OnSelectedIndexPropertyChanged(o, n); });

        /// <summary>
        /// Register the <see cref="SelectedItemProperty"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyPropertyEx.Register<C1ComboBox, object>(p => p.SelectedItem, null,
            null, (C1ComboBox s, object o, object n) => { s.OnSelectedItemPropertyChanged(o, n); });

        /// <summary>
        /// Register the <see cref="SelectedValueProperty"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyPropertyEx.Register<C1ComboBox, object>(p => p.SelectedValue, null,
            null, (C1ComboBox s, object o, object n) => { s.OnSelectedValuePropertyChanged(o, n); });

        /// <summary>
        /// Register the <see cref="SelectedValuePathProperty"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty =
            DependencyPropertyEx.Register<C1ComboBox, string>(p => p.SelectedValuePath, null,
            null, (C1ComboBox s, string o, string n) => { s.OnSelectedValuePathPropertyChanged(o, n); });


        /// <summary>
        /// Register the <see cref="TextFontProperty"/>.
        /// </summary>
        public static readonly DependencyProperty TextFontProperty =
            DependencyPropertyEx.Register<C1ComboBox, UIFont>(p => p.TextFont, UIFont.FromDescriptor(UIFont.SystemFontOfSize(UIFont.SystemFontSize).FontDescriptor.CreateWithTraits(default(UIFontDescriptorSymbolicTraits)), UIFont.SystemFontSize),
                                                                  null, (C1ComboBox c, UIFont o, UIFont n) => { c._textFont?.OnChanged(); });
        #endregion
    }
}
