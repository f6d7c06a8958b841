/*
 * Shows a list of items from ItemsSource and keeps the selection in step with a header text field
 * and a drop-down list view, both taken from the control template. ItemsSource is wrapped in a
 * collection view, and a parallel DisplayList holds one display string per item, in the same
 * order. The change callbacks for SelectedIndex, SelectedItem, SelectedValue and Text set one
 * another, so each index into the view is also used as an index into DisplayList. Because of this,
 * DisplayList has to be rebuilt before any selection is synced. Arrow keys move the list
 * selection, Enter commits it, and typing in the header runs prefix auto-complete against
 * DisplayList. Item views come from the ItemLoading event, with a default built from ItemTemplate
 * or a plain TextBlock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using C1.CollectionView;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Input
{
    /// <summary>Provides a list of options to the user in a space-efficient manner.</summary>
    [TemplatePart(Name = "ComboHeader", Type = typeof(ComboBoxHeaderView))]
    [TemplatePart(Name = "DropDownList", Type = typeof(ComboBoxDropDownView))]
    [TemplateVisualState(Name = "Open", GroupName = "DropDownOpenStates")]
    [TemplateVisualState(Name = "Closed", GroupName = "DropDownOpenStates")]
    [TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [C1LicensedControl]
    public partial class C1ComboBox : C1DropDown
    {
        /// <summary>
        /// Header part from the template. It is looked up only while null, so after the first
        /// successful lookup it keeps the same instance.
        /// </summary>
        internal ComboBoxHeaderView _headerView;
        internal ComboBoxDropDownView _dropdownView;
        /// <summary>
        /// Extra header created only when the control is editable and the drop-down shows full
        /// screen. In every other case it is null.
        /// </summary>
        internal ComboBoxHeaderView _editableHeaderView;

        internal const string ComboHeaderElementName = "ComboHeader";
        internal const string ComboDropDownListElementName = "DropDownList";

        internal bool DropDownListItemClicked { get; set; }

        /// <summary>
        /// Becomes false after typed text matched no item. While it is false, clearing the
        /// selection keeps the typed text instead of emptying Text. It starts true.
        /// </summary>
        private bool hasFilteredItem = true;

        /// <summary>
        /// One string per CollectionView item, in the same order. Code indexes it with
        /// SelectedIndex, so it must be rebuilt whenever the view's contents or DisplayMemberPath
        /// change.
        /// </summary>
        internal IList<string> DisplayList { get; set; } = new List<string>();

        /// <summary>Initializes a new instance of the <see cref="C1ComboBox"/> class.</summary>
        public C1ComboBox()
        {
            Initialize();
        }

        ///<inheritdoc />
        protected override void OnApplyTemplate()
        {
            InitializeUI();
        }

        /// <summary>
        /// Copies a custom Background into HeaderBackground, but only while the header background
        /// is still at the default or theme value. A HeaderBackground set explicitly is kept.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (Background != ColorEx.Default && Background != ColorEx.ThemeBackgroundColor)
            {
                if (HeaderBackground == ColorEx.Default || HeaderBackground == ColorEx.ThemeBackgroundColor)
                {
                    HeaderBackground = Background;
                }
            }
        }

        /// <summary>
        /// Links the list part back to this control only when the part was found and no errors were
        /// reported. If items and a selection already exist, it pushes the selection into the list
        /// and scrolls to it.
        /// </summary>
        private void InitializeComboDropDownList()
        {
            string errors = string.Empty;
            _dropdownView = GetTemplateChild<ComboBoxDropDownView>(ComboDropDownListElementName, true, ref errors);
            if (_dropdownView != null && string.IsNullOrEmpty(errors))
            {
                _dropdownView.ComboBox = this;
                if (CollectionView != null && CollectionView.Count > 0 && SelectedIndex != -1)
                {
                    _dropdownView.SelectedIndex = SelectedIndex;
                    ShowDropdownViewSelectedItem();
                }
            }
        }

        /// <summary>
        /// Verifies the named part and adds any problems to the errors string passed by ref. The
        /// as-cast returns null when the part is missing or has the wrong type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject part = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, part, required, ref errors);
            return part as T;
        }

        [C1Font(Prefix = "Text", TextForComment = "text")]
        internal C1Font _textFont { get; set; }

        /// <summary>
        /// The font is built from lambdas, so it reads the current Text font property values each
        /// time. The four Text font property callbacks notify it through OnChanged.
        /// </summary>
        private void InitializeFonts()
        {
            _textFont = new C1Font(() => TextFontSize,
                () => TextFontFamily,
                () => TextFontWeight,
                () => TextFontStyle);
        }

        /// <summary>
        /// The header part is fetched once. The editable-header setup runs on every call, so
        /// changes to IsEditable or DropDownMode are applied again.
        /// </summary>
        internal virtual void InitializeHeader()
        {
            if (_headerView == null)
            {
                string errors = string.Empty;
                _headerView = GetTemplateChild<ComboBoxHeaderView>(ComboHeaderElementName, true, ref errors);
                if (_headerView != null && string.IsNullOrEmpty(errors))
                {
                    _headerView.SetComboBox(this);
                }
            }
            InitializeEditableHeader();
        }

        /// <summary>
        /// The header is writable and a tab stop only when IsEditable is true. In the full-screen
        /// case the main header becomes read-only and a new header handles editing. That branch
        /// returns early and skips UpdateEditableHeaderVisibility.
        /// </summary>
        internal virtual void InitializeEditableHeader()
        {
            if (_headerView != null)
            {
                _headerView.IsReadOnly = !IsEditable;
                _headerView.IsTabStop = IsEditable;
                if (IsEditable)
                {
                    if (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Auto && ShowFullScreen))
                    {
                        _headerView.IsReadOnly = true;
                        _editableHeaderView = new ComboBoxHeaderView();
                        _editableHeaderView.SetComboBox(this);
                        EditableHeader = _editableHeaderView;
                        return;
                    }
                }
                EditableHeader = null;
                _editableHeaderView = null;
                UpdateEditableHeaderVisibility();
            }
        }

        #region public

        #region Properties

        #region Style and Text

        /// <summary>
        /// Defaults to the theme foreground. A change refreshes both the header and the drop-down
        /// view.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty = 
            DependencyPropertyEx.Register<C1ComboBox, Brush>(p => p.TextColor,
            ColorEx.ThemeForegroundColor, null, (s, o, n) => s.OnTextColorPropertyChanged(o, n));

        public Brush TextColor 
        { 
            get { return (Brush)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); } 
        }

        public static readonly DependencyProperty SelectedBackgroundColorProperty = 
            DependencyPropertyEx.Register<C1ComboBox, Brush>(p => p.SelectedBackgroundColor,
            null, null, (s, o, n) => s.OnSelectedBackgroundColorPropertyChanged(o, n));

        public Brush SelectedBackgroundColor
        {
            get { return (Brush)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty , value); }
        }

        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyPropertyEx.Register<C1ComboBox, TextAlignment>(p => p.TextAlignment,
            TextAlignment.Left, null, (s, o, n) => s.OnTextAlignmentPropertyChanged(o, n));

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyPropertyEx.Register<C1ComboBox, DataTemplate>(p => p.ItemTemplate, null);

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        #endregion

        #region Item

        /// <summary>
        /// Setting this rebuilds CollectionView and DisplayList through
        /// OnItemsSourcePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<C1ComboBox, IEnumerable>(
                p => p.ItemsSource, null, null, (s, o, n) => s.OnItemsSourcePropertyChanged(o, n));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Either ItemsSource itself, when it already implements ICollectionView&lt;object&gt;, or
        /// a C1CollectionView wrapped around it. It is null while ItemsSource is null.
        /// </summary>
        public ICollectionView<object> CollectionView { get; private set; }

        /// <summary>
        /// An empty path makes UpdateDisplayList use each item's ToString().
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyPropertyEx.Register<C1ComboBox, string>(p => p.DisplayMemberPath,
            string.Empty, null, (s, o, n) => s.OnDisplayMemberPathPropertyChanged(o, n));

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        #endregion

        #region Common

        /// <summary>
        /// When this is false and items exist, HandleTextChanged changes neither Text nor the
        /// selection.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteProperty =
            DependencyPropertyEx.Register<C1ComboBox, bool>(p => p.AutoComplete, true);

        public bool AutoComplete
        {
            get { return (bool)GetValue(AutoCompleteProperty); }
            set { SetValue(AutoCompleteProperty, value); }
        }

        public static readonly DependencyProperty PlaceholderProperty = 
            DependencyPropertyEx.Register<C1ComboBox, string>(p => p.Placeholder,
            string.Empty, null, (s, o, n) => s.OnPlaceholderPropertyChanged(o, n));

        public string Placeholder 
        { 
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); } 
        }

        /// <summary>
        /// A change refreshes the header and raises TextChanged with the old and new strings.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1ComboBox, string>(p => p.Text, 
            string.Empty, null, (s, o, n) => s.OnTextPropertyChanged(o, n));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// -1 means no selection. Values outside the item range clear SelectedItem and
        /// SelectedValue.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyPropertyEx.Register<C1ComboBox, int>(p => p.SelectedIndex,
            -1, null, (s, o, n) => s.OnSelectedIndexPropertyChanged(o, n));

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyPropertyEx.Register<C1ComboBox, object>(p => p.SelectedItem,
            null, null, (s, o, n) => s.OnSelectedItemPropertyChanged(o, n));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Matched against the value at SelectedValuePath for each item, or against the item itself
        /// when no path is set.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyPropertyEx.Register<C1ComboBox, object>(p => p.SelectedValue, 
            null, null, (s, o, n) => s.OnSelectedValuePropertyChanged(o, n));

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public static readonly DependencyProperty SelectedValuePathProperty = 
            DependencyPropertyEx.Register<C1ComboBox, string>(p => p.SelectedValuePath, 
            null, null, (s, o, n) => s.OnSelectedValuePathPropertyChanged(o, n));

        public string SelectedValuePath
        {
            get { return (string)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }

        #endregion

        #region Text Font

        /// <summary>
        /// NaN is the default size. Each Text font property change uses a null-conditional call
        /// because the font may not be built yet.
        /// </summary>
        public static readonly DependencyProperty TextFontSizeProperty =
            DependencyPropertyEx.Register<C1ComboBox, double>(p => p.TextFontSize,
            double.NaN, null, (c, o, n) => { c._textFont?.OnChanged(); });

        public double TextFontSize
        {
            get { return (double)GetValue(TextFontSizeProperty); }
            set { SetValue(TextFontSizeProperty, value); }
        }

        public static readonly DependencyProperty TextFontFamilyProperty =
            DependencyPropertyEx.Register<C1ComboBox, FontFamily>(p => p.TextFontFamily,
            null, null, (c, o, n) => { c._textFont?.OnChanged(); });

        public FontFamily TextFontFamily
        {
            get { return (FontFamily)GetValue(TextFontFamilyProperty); }
            set { SetValue(TextFontFamilyProperty, value); }
        }

        public static readonly DependencyProperty TextFontWeightProperty =
            DependencyPropertyEx.Register<C1ComboBox, FontWeight>(p => p.TextFontWeight,
            FontWeights.Normal, null, (c, o, n) => { c._textFont?.OnChanged(); });

        public FontWeight TextFontWeight
        {
            get { return (FontWeight)GetValue(TextFontWeightProperty); }
            set { SetValue(TextFontWeightProperty, value); }
        }
        public static readonly DependencyProperty TextFontStyleProperty =
            DependencyPropertyEx.Register<C1ComboBox, FontStyle>(p => p.TextFontStyle,
            FontStyle.Normal, null, (c, o, n) => { c._textFont?.OnChanged(); });

        public FontStyle TextFontStyle
        {
            get { return (FontStyle)GetValue(TextFontStyleProperty); }
            set { SetValue(TextFontStyleProperty, value); }
        }

        #endregion

        #endregion

        #region Event

        /// <summary>Occurs when selected index changed.</summary>
        public event EventHandler<EventArgs> SelectedIndexChanged;

        /// <summary>Occurs when the item is loading.</summary>
        public event EventHandler<ComboBoxItemLoadingEventArgs> ItemLoading;

        /// <summary>Raises the <see cref="SelectedIndexChanged"/> event.</summary>
        /// <param name="e">The arguments that corresponds to the event.</param>
        protected internal virtual void OnSelectedIndexChanged(EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);
        }

        /// <summary>Raises the <see cref="ItemLoading"/> event.</summary>
        /// <param name="e">The arguments that corresponds to the event.</param>
        protected virtual void OnItemLoading(ComboBoxItemLoadingEventArgs e)
        {
            ItemLoading?.Invoke(this, e);
        }

        /// <summary>Occurs when the text changes.</summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>Raises the <see cref="TextChanged"/> event.</summary>
        /// <param name="e">The arguments that corresponds to the event.</param>
        protected internal virtual void OnTextChanged(TextChangedEventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }

        #endregion

        #region Methods

        /// <summary>Selects all the text in the <see cref="C1ComboBox"/> input field.</summary>
        public void SelectAll()
        {
            // Forwards to the header part, so the template must already be applied.
            _headerView.SelectAll();
        }

        /// <summary>
        /// Builds a new list rather than clearing the old one. With a path, a null value becomes
        /// "". Without a path, a null item becomes "". For example, items Name="A" and Name=null
        /// with path "Name" give ["A", ""].
        /// </summary>
        internal void UpdateDisplayList()
        {
            DisplayList = new List<string>();
            if (CollectionView != null)
            {
                foreach (var item in CollectionView)
                {
                    if (DisplayMemberPath != null && DisplayMemberPath.Length > 0)
                    {
                        var obj = item.GetPropertyValue<object>(DisplayMemberPath, null, null, null);
                        if (obj == null)
                        {
                            DisplayList.Add("");
                        }
                        else
                        {
                            DisplayList.Add(obj.ToString());
                        }
                    }
                    else
                    {
                        DisplayList.Add(item?.ToString() ?? "");
                    }
                }
            }
        }

        /// <summary>
        /// Only a non-negative result is written back, so keys that are not handled leave the
        /// selection alone.
        /// </summary>
        internal virtual void ProcessKeyboardHandling(VirtualKey key)
        {
            int index = GetHandledIndex(key);
            if (index != -1)
            {
                SelectedIndex = index;
            }
        }

        /// <summary>
        /// Handles only Up, Down, Enter and Escape. Enter commits and Escape closes the list, and
        /// both return the current SelectedIndex. Up and Down move from the list's own selection
        /// and clamp to the item range. For example, with 5 items, Down from 2 gives 3, Down from 4
        /// stays at 4, and Up or Down with nothing selected gives 0.
        /// </summary>
        internal int GetHandledIndex(VirtualKey key)
        {
            if (key == VirtualKey.Up || key == VirtualKey.Down || key == VirtualKey.Enter || key == VirtualKey.Escape)
            {
                int selIndex = -1;
                int offset = 0;
                if (key == VirtualKey.Enter)
                {
                    CommitSelection();
                    return SelectedIndex;
                }
                else if (key == VirtualKey.Escape)
                {
                    IsDropDownOpen = false;
                    return SelectedIndex;
                }
                if (key == VirtualKey.Down)
                {
                    offset = 1;
                }
                else if (key == VirtualKey.Up)
                {
                    offset = -1;
                }
                if (_dropdownView != null && CollectionView != null && DisplayList != null && DisplayList.Count > 0)
                {
                    // Starts from the list's selection, not SelectedIndex, so arrow moves can run
                    // ahead of the committed selection. A null item at that position counts as no
                    // selection.
                    if (_dropdownView.SelectedIndex > -1 && CollectionView[_dropdownView.SelectedIndex] != null)
                    {
                        selIndex = _dropdownView.SelectedIndex;
                    }
                    var index = Math.Min(Math.Max(0, selIndex + offset), CollectionView.Count - 1);
                    // With an empty view the clamp gives -1, so this check skips the list update.
                    if (index >= 0 && index < CollectionView.Count)
                    {
                        _dropdownView.SelectedIndex = index;
                        _dropdownView.ScrollIntoView(_dropdownView.SelectedItem, ScrollIntoViewAlignment.Leading);
                        // For a C1AutoComplete whose list is closed and not full screen, each
                        // arrow move commits at once. In all other cases the move stays in the
                        // list until Enter.
                        if (offset != 0 && !IsDropDownOpen && this is C1AutoComplete && DropDownMode != DropDownMode.FullScreen)
                        {
                            if (DropDownMode != DropDownMode.Auto || !ShowFullScreen)
                            {
                                CommitSelection();
                            }
                        }
                    }
                    // Returns the clamped index, which is -1 only when the view is empty.
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Writing SelectedItem makes its callback set SelectedIndex. OnItemSelected then moves the
        /// caret and closes the list. If the list has no selection, the current SelectedIndex is
        /// simply applied again.
        /// </summary>
        private void CommitSelection()
        {
            if (_dropdownView.SelectedIndex != -1)
            {
                SelectedItem = CollectionView[_dropdownView.SelectedIndex];
            }
            OnItemSelected(SelectedIndex, false);
        }

        private void OnTextAlignmentPropertyChanged(TextAlignment oldValue, TextAlignment newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        internal virtual void OnTextColorPropertyChanged(Brush oldValue, Brush newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
                UpdateDropDownView();
            }
        }

        internal virtual void OnTextPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
                OnTextChanged(new TextChangedEventArgs(oldValue, newValue));
            }
        }

        /// <summary>
        /// With a selected item, the value is recomputed from the new path. With only a value, the
        /// first item whose path value equals it becomes SelectedItem.
        /// </summary>
        private void OnSelectedValuePathPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                {
                    if (SelectedItem != null)
                    {
                        SelectedValue = SelectedItem.GetPropertyValue<object>(SelectedValuePath, null, null, null);
                    }
                    else if (SelectedValue != null && CollectionView != null)
                    {
                        foreach (var item in CollectionView)
                        {
                            var val = item.GetPropertyValue<object>(SelectedValuePath, null, null, null);
                            if (object.Equals(SelectedValue, val))
                            {
                                SelectedItem = item;
                                return;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Linear search in which the first match wins. If nothing matches, SelectedIndex is left
        /// unchanged. The guard compares object references, so two separate boxes holding the same
        /// value still run the search.
        /// </summary>
        protected virtual void OnSelectedValuePropertyChanged(object oldValue, object newValue)
        {
            if (oldValue != newValue)
            {
                if (CollectionView != null)
                {
                    for (uint i = 0; i < CollectionView.Count; i++)
                    {
                        if (object.Equals(
                            !string.IsNullOrEmpty(SelectedValuePath) ? CollectionView[(int)i].GetPropertyValue<object>(SelectedValuePath, null, null, null) : CollectionView[(int)i]
                            , SelectedValue))
                        {
                            SelectedIndex = (int)i;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the item to its index. A null or unknown item gives -1, which the SelectedIndex
        /// callback turns into a cleared selection. Text and SelectedValue are set only for a found
        /// item.
        /// </summary>
        internal virtual void OnSelectedItemPropertyChanged(object oldValue, object newValue)
        {
            if (oldValue != newValue && CollectionView != null)
            {
                var index = SelectedItem == null ? -1 : CollectionView.IndexOf(SelectedItem);
                SelectedIndex = index;
                if (index >= 0)
                {
                    if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                    {
                        SelectedValue = SelectedItem.GetPropertyValue<object>(SelectedValuePath, null, null, null);
                    }
                    Text = DisplayList[SelectedIndex];
                }
            }
        }

        /// <summary>
        /// Keeps item, value, Text, event and list in step with the index. Setting SelectedItem
        /// here re-enters OnSelectedItemPropertyChanged, which sets the same index again. At most
        /// that reaches the equal-value branch, so the recursion stops.
        /// </summary>
        internal virtual void OnSelectedIndexPropertyChanged(int oldValue, int newValue)
        {
            if (oldValue != newValue)
            {
                // Both collections are bounds-checked, because DisplayList can lag behind the view
                // until it is rebuilt.
                if (CollectionView != null && DisplayList != null 
                    && SelectedIndex >= 0 && SelectedIndex < CollectionView.Count && SelectedIndex < DisplayList.Count)
                {
                    SelectedItem = CollectionView[SelectedIndex];
                    if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                    {
                        SelectedValue = SelectedItem.GetPropertyValue<object>(SelectedValuePath, null, null, null);
                    }
                    Text = DisplayList[SelectedIndex];
                    OnSelectedIndexChanged(new EventArgs());
                    if (_dropdownView != null)
                    {
                        _dropdownView.SelectedIndex = SelectedIndex;
                        ShowDropdownViewSelectedItem();
                    }
                }
                else
                {
                    if (_dropdownView != null)
                    {
                        // Clears the highlight on the old index's container so the list no longer
                        // shows it as selected.
                        var oldItem = _dropdownView.ContainerFromIndex(oldValue) as ListViewItem;
                        if (oldItem != null)
                        {
                            oldItem.IsSelected = false;
                        }
                    }
                    SelectedItem = null;
                    SelectedValue = null;
                    // Skipped after typing that matched nothing, so the user's text is not wiped
                    // when the selection clears.
                    if (hasFilteredItem)
                    {
                        if (Text != null)
                        {
                            Text = string.Empty;
                        }
                    }
                }
            }
            else
            {
                // Same index again, for example after DisplayList was rebuilt with a new string.
                // Text is refreshed to match the entry.
                if (SelectedIndex >= 0 && SelectedIndex < CollectionView.Count)
                {
                    var item = DisplayList[SelectedIndex];
                    if (!Text.Equals(item))
                    {
                        Text = item;
                    }
                }
            }
        }

        internal virtual void OnSelectedBackgroundColorPropertyChanged(Brush oldValue, Brush newValue)
        {

        }

        /// <summary>
        /// Only refreshes the header, which shows the placeholder.
        /// </summary>
        internal virtual void OnPlaceholderPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        /// <summary>
        /// The header is rebuilt before the equality check, so its configuration is applied again
        /// even when the value did not change.
        /// </summary>
        internal override void OnIsEditablePropertyChanged(bool oldValue, bool newValue)
        {
            base.OnIsEditablePropertyChanged(oldValue, newValue);
            InitializeHeader();
            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        /// <summary>
        /// Full-screen mode decides whether a separate editable header exists, so the header is
        /// rebuilt here as well.
        /// </summary>
        internal override void OnDropDownModePropertyChanged(DropDownMode oldValue, DropDownMode newValue)
        {
            base.OnDropDownModePropertyChanged(oldValue, newValue);
            InitializeHeader();
            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        /// <summary>
        /// A null path skips the rebuild. An empty string rebuilds using ToString().
        /// </summary>
        internal virtual void OnDisplayMemberPathPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue && newValue != null)
            {
                UpdateDisplayList();
            }
        }

        /// <summary>
        /// The old view's handler is removed before the view is replaced. The display list is
        /// rebuilt before UpdateDropDownSelected because that method indexes DisplayList. A null
        /// source clears the view and Text. A null or empty source resets SelectedIndex to -1.
        /// </summary>
        internal virtual void OnItemsSourcePropertyChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue != newValue)
            {
                if (newValue != null)
                {
                    if (CollectionView != null)
                    {
                        CollectionView.CollectionChanged -= OnCollectionChanged;
                    }
                    CollectionView = newValue as ICollectionView<object>;
                    if (CollectionView == null)
                    {
                        CollectionView = new C1CollectionView<object>(newValue);
                    }
                    CollectionView.CollectionChanged += OnCollectionChanged;
                    UpdateDisplayList();
                    UpdateDropDownSource();
                    UpdateDropDownSelected();
                }
                else
                {
                    CollectionView = null;
                    UpdateDropDownSource();
                    Text = string.Empty;
                }
                if (CollectionView == null || CollectionView.Count == 0)
                {
                    SelectedIndex = -1;
                }
                UpdateButton();
            }
        }

        /// <summary>
        /// Only display strings are rebuilt. The selection is not adjusted when items move.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDisplayList();
        }

        /// <summary>
        /// Scrolls to the selected item after the open state changes, so reopening shows the
        /// current choice.
        /// </summary>
        internal override void OnIsDropDownOpenPropertyChanged(bool oldValue, bool newValue)
        {
            base.OnIsDropDownOpenPropertyChanged(oldValue, newValue);
            ShowDropdownViewSelectedItem();
        }

        /// <summary>
        /// Scrolls only when the list is open and SelectedIndex points to an existing item.
        /// </summary>
        internal void ShowDropdownViewSelectedItem()
        {
            if (_dropdownView != null && IsDropDownOpen && CollectionView != null && DisplayList != null
                && DisplayList.Count > 0
                && SelectedIndex >= 0 && SelectedIndex < CollectionView.Count)
            {
                _dropdownView.ScrollIntoView(SelectedItem, ScrollIntoViewAlignment.Leading);
            }
        }

        private void UpdateDropDownSource()
        {
            if (_dropdownView != null)
            {
                _dropdownView.SetSource(CollectionView);
            }
        }

        /// <summary>
        /// Applies an existing SelectedIndex to newly arrived items. For example, if SelectedIndex
        /// 2 was set before a 5-item source arrived, item 2 is selected, Text is set and
        /// SelectedIndexChanged is raised. An out-of-range index does nothing here.
        /// </summary>
        private void UpdateDropDownSelected()
        {
            if (CollectionView == null || DisplayList == null)
            {
                return;
            }
            if (SelectedIndex >= 0 && SelectedIndex < CollectionView.Count && SelectedIndex < DisplayList.Count)
            {
                SelectedItem = CollectionView[SelectedIndex];
                if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                {
                    SelectedValue = SelectedItem.GetPropertyValue<object>(SelectedValuePath, null, null, null);
                }
                Text = DisplayList[SelectedIndex];
                OnSelectedIndexChanged(new EventArgs());
                if (_dropdownView != null)
                {
                    _dropdownView.SelectedIndex = SelectedIndex;
                    ShowDropdownViewSelectedItem();
                }
            }
        }

        private void UpdateDropDownView()
        {
            
        }

        /// <summary>
        /// The editable header copies placeholder, alignment, background and text colour only while
        /// EditableHeader is a ComboBoxHeaderView and the field was already set.
        /// </summary>
        private void UpdateHeaderView()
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
                    _editableHeaderView.PlaceholderText = Placeholder;
                    _editableHeaderView.TextAlignment = TextAlignment;
                    _editableHeaderView.Background = HeaderBackground;
                    _editableHeaderView.Foreground = TextColor;
                    _editableHeaderView.PlaceholderText = Placeholder;
                }
            }
        }

        /// <summary>
        /// The button is visible only when ShowButton is true and ItemsSource is set.
        /// </summary>
        private void UpdateButton()
        {
            if (Button != null)
            {
                Button.Visibility = ShowButton ? (ItemsSource != null ? Visibility.Visible : Visibility.Collapsed) : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A full match uses IndexOf, which is exact and case-sensitive. Otherwise it returns the
        /// first entry that starts with the text, ignoring case. For example, with ["Apple",
        /// "apricot"], the text "AP" gives 0. An empty text would match index 0, so callers pass
        /// only non-empty text.
        /// </summary>
        internal int MatchIndex(string text, bool fullMatch)
        {
            if (fullMatch)
            {
                return DisplayList.IndexOf(text);
            }
            for (int i = 0; i < DisplayList.Count; i++)
            {
                if (DisplayList[i].StartsWith(text, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Applies only while DropDownWidth is NaN and the control has been laid out. For example,
        /// a 180 header plus a 32 button gives a list 212 wide.
        /// </summary>
        private void UpdateDropDownWidth()
        {
            if (double.IsNaN(DropDownWidth) && ActualWidth > 0)
            {
                if (_dropdownView != null && _headerView != null && Button != null)
                {
                    _dropdownView.Width = _headerView.ActualWidth + Button.ActualWidth;
                }
            }
        }

        internal override FrameworkElement GetHeaderElement()
        {
            return _headerView;
        }

        /// <summary>
        /// Commits the index, refreshes the header state, puts the caret after the last character
        /// of Text, and closes the list.
        /// </summary>
        internal void OnItemSelected(int index, bool clearFocus = true)
        {
            SelectedIndex = index;
            UpdateHeaderState(_headerView);
            SelectedText(_headerView, Text.Length, 0);
            IsDropDownOpen = false;
        }

        /// <summary>
        /// The default view is handed to the event args as a factory delegate instead of being
        /// built here. The result is whatever the args hold as ItemView once the handlers have run.
        /// </summary>
        protected internal virtual FrameworkElement GetItemView(object item)
        {
            var itemLoadingEventArgs = new ComboBoxItemLoadingEventArgs(item, () => CreateItemView(item), (cellIdentifier) => null);
            OnItemLoading(itemLoadingEventArgs);

            var itemView = itemLoadingEventArgs.ItemView;
            return itemView;
        }

        /// <summary>
        /// Uses ItemTemplate when its content is a FrameworkElement, with the item as its data
        /// context. Otherwise it builds a TextBlock from the DisplayMemberPath value, coloured with
        /// TextColor and using the text font.
        /// </summary>
        protected internal virtual FrameworkElement CreateItemView(object item)
        {
            FrameworkElement itemView = null;

            var itemTemplate = ItemTemplate;
            if (itemTemplate != null)
            {
                itemView = itemTemplate.CreateContent() as FrameworkElement;
                if (itemView != null)
                {
                    itemView.SetDataContext(item);
                }
            }

            if (itemView == null)
            {
                var textBlock = new TextBlock();
                textBlock.Text = item.GetPropertyValue<string>(DisplayMemberPath, new DefaultValueConverter(), null, null) ?? string.Empty;
                textBlock.Foreground = TextColor;
                itemView = textBlock;
                textBlock.SetFont(_textFont);
            }

            return itemView;
        }

        /// <summary>
        /// Without items, the typed text becomes Text and the caret moves to the end. With
        /// AutoComplete, a prefix match replaces Text with the full entry and selects the completed
        /// tail. For example, typing "ap" matches "Apple", and Select(2, 3) highlights "ple" so the
        /// next keystroke replaces it.
        /// </summary>
        internal virtual void HandleTextChanged(ComboBoxHeaderView textView, string currentStr)
        {
            if (CollectionView == null)
            {
                Text = currentStr;
                SelectedText(textView, currentStr.Length, 0);
                return;
            }
            if (AutoComplete)
            {
                var prevLen = currentStr.Length;
                var index = prevLen > 0 ? MatchIndex(currentStr, false) : -1;
                if (index != -1)
                {
                    // Set before SelectedIndex so that any later clearing of the selection follows
                    // the matched-text rule.
                    hasFilteredItem = true;
                    Text = DisplayList[index];
                    if (!textView.Text.Equals(Text))
                    {
                        textView.Text = Text;
                    }
                    SelectedIndex = index;
                    ShowDropdownViewSelectedItem();
                    // Length of the suggested tail beyond what was typed. It is 0 when the entry
                    // equals the typed text.
                    var autoLen = Text.Length - prevLen;
                    SelectedText(textView, prevLen, autoLen);
                }
                else
                {
                    // Must be false before SelectedIndex is set to -1 below. Otherwise the index
                    // callback would empty the text the user just typed.
                    hasFilteredItem = false;
                    Text = currentStr;
                    if (!textView.Text.Equals(Text))
                    {
                        textView.Text = Text;
                    }
                    C1KeyEventArgs ke = textView.lastKey;
                    // Moves the caret to the end only when no key was recorded or the last key was
                    // a navigation key. Ordinary typing leaves the caret where it was.
                    if (ke == null || ke != null && (ke.Key == VirtualKey.Up || ke.Key == VirtualKey.Down || ke.Key == VirtualKey.Enter || ke.Key == VirtualKey.Escape))
                    {
                        SelectedText(textView, prevLen, 0);
                    }
                    SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Selects len characters starting at start. A length of 0 just places the caret.
        /// </summary>
        private void SelectedText(ComboBoxHeaderView textView, int start, int len)
        {
            textView.Select(start, len);
        }
        #endregion

        #endregion public

        #region Eventhandlers

        #region Elment
        /// <summary>
        /// Sets the hover flag while the pointer is over the control.
        /// </summary>
        private void OnPointerEntered(object sender, PointerRoutedEventArgs e)
        {
            IsMouseOver = true;
        }

        private void OnPointerExited(object sender, PointerRoutedEventArgs e)
        {
            IsMouseOver = false;
        }

        #endregion

        #region DropDownListWindow

        /// <summary>
        /// Font changes only need a header refresh.
        /// </summary>
        private void OnFontChanged(object s, EventArgs e)
        {
            UpdateHeaderView();
        }

        /// <summary>
        /// Recomputes the list width whenever the list is resized.
        /// </summary>
        private void OnDropDownListSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateDropDownWidth();
        }
        #endregion

        #endregion
    }
}
