using C1.CodeGeneration;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.DataCollection;
using C1.WPF.Input.Resources;
using C1.WPF.ListView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ListViewItem = C1.WPF.ListView.ListViewItem;

namespace C1.WPF.Input
{
    /// <summary>
    /// 'C1MultiSelect' is a control that allows the user to select multiple items from pre-defined list or from list item sources.
    /// </summary>
    [C1ControlAttribute()]
    [C1TemplatePartAttribute(Name = "Editor", Type = typeof(C1TagEditor))]
    [C1TemplatePartAttribute(Name = "HeaderFormat", Type = typeof(ContentControl))]
    [C1TemplatePartAttribute(Name = "ItemList", Type = typeof(C1ListView))]
    [C1TemplatePartAttribute(Name = "SuggestList", Type = typeof(C1ListView))]
    [C1TemplatePartAttribute(Name = "DropDown", Type = typeof(C1DropDown))]
    [C1VisualStateAttribute(Name = "ShowHeaderFormat", GroupName = "HeaderFormat", Condition = "IsHeaderFormatVisible")]
    [C1VisualStateAttribute(Name = "HideHeaderFormat", GroupName = "HeaderFormat")]
    [TemplatePart(Name = "Editor", Type = typeof(C1TagEditor))]
    [TemplatePart(Name = "HeaderFormat", Type = typeof(ContentControl))]
    [TemplatePart(Name = "ItemList", Type = typeof(C1ListView))]
    [TemplatePart(Name = "SuggestList", Type = typeof(C1ListView))]
    [TemplatePart(Name = "DropDown", Type = typeof(C1DropDown))]
    [TemplateVisualState(Name = "ShowHeaderFormat", GroupName = "HeaderFormatStates")]
    [TemplateVisualState(Name = "HideHeaderFormat", GroupName = "HeaderFormatStates")]
    [StyleTypedProperty(Property = "CaptionStyle", StyleTargetType = typeof(C1CheckBox))]
    [StyleTypedProperty(Property = "TagStyle", StyleTargetType = typeof(C1Tag))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1PopupBorder))]
    public class C1MultiSelect : C1ItemsControl
    {
        /// <summary>
        /// Only true makes InitializeListViewPart copy Items into the list view; null and false
        /// both skip it.
        /// </summary>
        internal bool? _isUnbound;
        #region ctor
        /// <summary>
        /// Initializes static members of the <see cref="C1MultiSelect"/> class.
        /// </summary>
        static C1MultiSelect()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MultiSelect), new FrameworkPropertyMetadata(typeof(C1MultiSelect)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MultiSelect"/> class.
        /// </summary>
        public C1MultiSelect()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1MultiSelect), this);
            InitializeModel();
        }
        #endregion ctor

        private bool _isAllowSuggest = true;
        internal const int NOTHING_SELECTED_INDEX = -1;
        /// <summary>
        /// Position of the tag being edited, taken from the editor. In text mode -1 means a new tag
        /// is appended.
        /// </summary>
        private int _filterTagIndex = -1;
        /// <summary>
        /// Re-entrancy guard. The property and selection handlers return early while it is set, so
        /// updates made during a sync do not loop back.
        /// </summary>
        private bool _internalSelectionChanged;
        private IList<object> _suggestItems = new List<object>();
        private SelectedState _initSelectedState = SelectedState.None;
        private bool _dataCollectionChanged;
        /// <summary>
        /// Set only inside DisplayDDL, so that OnIsDropDownOpenChanged leaves list visibility
        /// alone.
        /// </summary>
        private bool _displayDDL;
        //暂存键盘导航的suggest item
        private int _navigateSuggestIndex;
        private ListViewItem _navigateItem;

        private Task _filterTask;
        private CancellationTokenSource _filterCancellationToken;
        private string _filterText;
        /// <summary>
        /// Set while ItemList_SelectionChanged edits SelectedItems, so only its one combined
        /// SelectionChanged is raised.
        /// </summary>
        private bool _skipSelectionEvent;
        /// <summary>
        /// Ensures InitializeListViewPart runs once, whether reached from OnApplyTemplate or
        /// Loaded.
        /// </summary>
        private bool _isListViewInitialized;

        private C1TagEditor _elementEditor;
        private ContentControl _elementHeaderFormat;
        private C1ListView _elementItemList;
        private C1ListView _elementSuggestList;
        private C1DropDown _elementDropDown;

        private bool IsUIInitialized { get; set; }

        #region Public Properties
        #region IsDropDownOpen
        /// <summary>
        /// Identifies the <see cref="IsDropDownOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsDropDownOpen), false, null, (c, o, n) => c.OnIsDropDownOpenChanged());

        /// <summary>
        /// Gets or sets a value indicating whether the control is currently dropped down.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private bool _isDropDownOpen;

        /// <summary>
        /// Gets or sets a value indicating whether the control is currently dropped down.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(C1MultiSelect.IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// A user open or close always shows the full item list and hides suggestions; DisplayDDL
        /// bypasses this.
        /// </summary>
        private void OnIsDropDownOpenChanged()
        {
            if (_elementItemList != null && !_displayDDL)
            {
                ChangeVisualStateFilter(false);
            }
        }
        #endregion IsDropDownOpen

        #region ShowDropDownButton
        /// <summary>
        /// Identifies the <see cref="ShowDropDownButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowDropDownButtonProperty =
            DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(ShowDropDownButton), true, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating whether the control has DropDown Button
        /// This is a bindable DependencyProperty.
        /// Default value is ture.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private bool _showDropDownButton = true;

        /// <summary>
        /// Gets or sets a value indicating whether the control has DropDown Button
        /// </summary>
        public bool ShowDropDownButton
        {
            get { return (bool)GetValue(C1MultiSelect.ShowDropDownButtonProperty); }
            set { SetValue(ShowDropDownButtonProperty, value); }
        }

        #endregion ShowDropDownButton

        #region AutoSuggestMode
        /// <summary>
        /// Identifies the <see cref="AutoSuggestMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSuggestModeProperty =
            DependencyPropertyEx.Register<C1MultiSelect, SuggestMode>(nameof(AutoSuggestMode), SuggestMode.Contains, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating the mode of auto suggest with keyboard typing.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private SuggestMode _autoSuggestMode = SuggestMode.Contains;

        /// <summary>
        /// Gets or sets a value indicating the mode of auto suggest with keyboard typing.
        /// </summary>
        public SuggestMode AutoSuggestMode
        {
            get { return (SuggestMode)GetValue(C1MultiSelect.AutoSuggestModeProperty); }
            set { SetValue(AutoSuggestModeProperty, value); }
        }
        #endregion AutoSuggestMode

        #region Separator
        /// <summary>
        /// Identifies the <see cref="Separator"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeparatorProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(Separator), ", ", null, (c, o, n) => c.OnSeparatorChanged());
        /// <summary>
        /// Gets or sets the character that is used to separate items.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private string _separator = ", ";

        /// <summary>
        /// Gets or sets the character that is used to separate items.
        /// </summary>
        public string Separator
        {
            get { return (string)GetValue(C1MultiSelect.SeparatorProperty); }
            set { SetValue(SeparatorProperty, value); }
        }

        /// <summary>
        /// Separator joins display texts in GetTextFromItems and splits the editor text in
        /// SuggestListSelectionChanged, so it may not be empty.
        /// </summary>
        private void OnSeparatorChanged()
        {
            if (Separator.Equals(string.Empty))
            {
                throw new ArgumentException("Cannot set value to an empty string!");
            }
        }
        #endregion Separator

        #region CheckedMemberPath
        /// <summary>
        /// Identifies the <see cref="CheckedMemberPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckedMemberPathProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(CheckedMemberPath), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the name of the property
        /// that provides the value for the checkbox status of each item.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private string _checkedMemberPath;

        /// <summary>
        /// Gets or sets the name of the property
        /// that provides the value for the checkbox status of each item.
        /// </summary>
        public string CheckedMemberPath
        {
            get { return (string)GetValue(C1MultiSelect.CheckedMemberPathProperty); }
            set { SetValue(CheckedMemberPathProperty, value); }
        }
        #endregion CheckedMemberPath

        #region DisabledMemberPath
        /// <summary>
        /// Identifies the <see cref="DisabledMemberPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledMemberPathProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(DisabledMemberPath), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the name of the property
        /// that provides the value for the disabled status of each item.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private string _disabledMemberPath;

        /// <summary>
        /// Gets or sets the name of the property
        /// that provides the value for the disabled status of each item.
        /// </summary>
        public string DisabledMemberPath
        {
            get { return (string)GetValue(C1MultiSelect.DisabledMemberPathProperty); }
            set { SetValue(DisabledMemberPathProperty, value); }
        }
        #endregion DisabledMemberPath

        #region Placeholder
        /// <summary>
        /// Identifies the <see cref="Placeholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(Placeholder), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the hint text for the control. It is always shown in the DropDown list.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private string _placeholder;

        /// <summary>
        /// Gets or sets the hint text for the control. It is always shown in the DropDown list.
        /// </summary>
        public string Placeholder
        {
            get { return (string)GetValue(C1MultiSelect.PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }
        #endregion Placeholder

        #region MaxHeaderItems
        /// <summary>
        /// Identifies the <see cref="MaxHeaderItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxHeaderItemsProperty =
            DependencyPropertyEx.Register<C1MultiSelect, int>(nameof(MaxHeaderItems), 5, null, (c, o, n) => c.OnMaxHeaderItemsChanged());

        /// <summary>
        /// Gets or sets the maximum number of selected items that can be displayed in the text box area.
        /// When the number of selected items is more than this value, the selected items will be displayed in the header format.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private int _maxHeaderItems = 5;

        /// <summary>
        /// Gets or sets the maximum number of selected items that can be displayed in the text box area.
        /// When the number of selected items is more than this value, the selected items will be displayed in the header format.
        /// </summary>
        public int MaxHeaderItems
        {
            get { return (int)GetValue(C1MultiSelect.MaxHeaderItemsProperty); }
            set { SetValue(MaxHeaderItemsProperty, value); }
        }

        /// <summary>
        /// Runs on change and from InitializeUI. Shows the count header when needed; otherwise
        /// rebuilds tags unless a selection update is already in progress.
        /// </summary>
        private void OnMaxHeaderItemsChanged()
        {
            if (SelectedItems != null)
            {
                if (!UpdateHeader() && !_internalSelectionChanged)
                {
                    SyncTagsWithSelection();
                }
            }
        }
        #endregion MaxHeaderItems

        #region ShowCheckBoxes
        /// <summary>
        /// Identifies the <see cref="ShowCheckBoxes"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxesProperty =
            DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(ShowCheckBoxes), false, null, (c, o, n) => { });
        /// <summary>
        /// Gets or sets a value that indicates whether to display checkboxes next to selection items in the dropdown.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private bool _showCheckBoxes;

        /// <summary>
        /// Gets or sets a value that indicates whether to display checkboxes next to selection items in the dropdown.
        /// </summary>
        public bool ShowCheckBoxes
        {
            get { return (bool)GetValue(C1MultiSelect.ShowCheckBoxesProperty); }
            set { SetValue(ShowCheckBoxesProperty, value); }
        }
        #endregion ShowCheckBoxes

        #region IsTagEditable
        /// <summary>
        /// Identifies the <see cref="IsTagEditable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTagEditableProperty =
            DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsTagEditable), true, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating whether the tags are editable.
        /// This is a bindable DependencyProperty.
        /// Default value is ture.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private bool _isTagEditable = true;

        /// <summary>
        /// Gets or sets a value indicating whether the tags are editable.
        /// </summary>
        public bool IsTagEditable
        {
            get { return (bool)GetValue(C1MultiSelect.IsTagEditableProperty); }
            set { SetValue(IsTagEditableProperty, value); }
        }
        #endregion IsTagEditable

        #region DisplayMode
        /// <summary>
        /// Identifies the <see cref="DisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty =
            DependencyPropertyEx.Register<C1MultiSelect, DisplayMode>(nameof(DisplayMode), DisplayMode.Tag, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating whether the control displays tags or editable text.
        /// This is a bindable DependencyProperty.
        /// Default value is Tag.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private DisplayMode _displayMode = DisplayMode.Tag;

        /// <summary>
        /// Gets or sets a value indicating whether the control displays tags or editable text.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return (DisplayMode)GetValue(C1MultiSelect.DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }
        #endregion DisplayMode

        #region HeaderFormat
        /// <summary>
        /// Identifies the <see cref="HeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFormatProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(HeaderFormat), "{count} items selected", null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a string displaying in TagEditor, which is formatted by the selected items count (with "Items selected"), when selected items exceeds MaxHeaderItems.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private string _headerFormat = "{count} items selected";

        /// <summary>
        /// Gets or sets a string displaying in TagEditor, which is formatted by the selected items count (with "Items selected"), when selected items exceeds MaxHeaderItems.
        /// </summary>
        public string HeaderFormat
        {
            get { return (string)GetValue(C1MultiSelect.HeaderFormatProperty); }
            set { SetValue(HeaderFormatProperty, value); }
        }
        #endregion HeaderFormat

        #region ShowSelectAll
        /// <summary>
        /// Identifies the <see cref="ShowSelectAll"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSelectAllProperty =
            DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(ShowSelectAll), false, null, (c, o, n) => { });
        /// <summary>
        /// Gets or sets a value that indicates whether to display the select-all checkbox next to selection items in the dropdown.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private bool _showSelectAll;

        /// <summary>
        /// Gets or sets a value that indicates whether to display the select-all checkbox next to selection items in the dropdown.
        /// </summary>
        public bool ShowSelectAll
        {
            get { return (bool)GetValue(C1MultiSelect.ShowSelectAllProperty); }
            set { SetValue(ShowSelectAllProperty, value); }
        }
        #endregion ShowSelectAll

        #region SelectAllCaption
        /// <summary>
        /// Identifies the <see cref="SelectAllCaption"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectAllCaptionProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(SelectAllCaption), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the caption to display next to the control's select-all check box.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private string _selectAllCaption;

        /// <summary>
        /// Gets or sets the caption to display next to the control's select-all check box.
        /// </summary>
        public string SelectAllCaption
        {
            get { return (string)GetValue(C1MultiSelect.SelectAllCaptionProperty); }
            set { SetValue(SelectAllCaptionProperty, value); }
        }
        #endregion SelectAllCaption

        #region UnSelectAllCaption
        /// <summary>
        /// Identifies the <see cref="UnSelectAllCaption"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UnSelectAllCaptionProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(UnSelectAllCaption), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the caption to display next to the control's unselect-all check box.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private string _unSelectAllCaption;

        /// <summary>
        /// Gets or sets the caption to display next to the control's unselect-all check box.
        /// </summary>
        public string UnSelectAllCaption
        {
            get { return (string)GetValue(C1MultiSelect.UnSelectAllCaptionProperty); }
            set { SetValue(UnSelectAllCaptionProperty, value); }
        }
        #endregion UnSelectAllCaption

        #region CaptionStyle
        /// <summary>
        /// Identifies the <see cref="CaptionStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionStyleProperty =
            DependencyPropertyEx.Register<C1MultiSelect, System.Windows.Style>(nameof(CaptionStyle), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="Style" /> applied to caption of this control.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private System.Windows.Style _captionStyle;

        /// <summary>
        /// Gets or sets the <see cref="Style" /> applied to caption of this control.
        /// </summary>
        public Style CaptionStyle
        {
            get { return (Style)GetValue(C1MultiSelect.CaptionStyleProperty); }
            set { SetValue(CaptionStyleProperty, value); }
        }
        #endregion CaptionStyle

        #region IsHeaderFormatVisible
        /// <summary>
        /// Identifies the <see cref="IsHeaderFormatVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHeaderFormatVisibleProperty =
            DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsHeaderFormatVisible), false, null, (c, o, n) => c.OnIsHeaderFormatVisibleChanged());
        /// <summary>
        /// Gets or sets a value indicating whether the header format displaying in TagEditor is visible.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private bool _isHeaderFormatVisible;

        /// <summary>
        /// Gets or sets a value indicating whether the header format displaying in TagEditor is visible.
        /// </summary>
        public bool IsHeaderFormatVisible
        {
            get { return (bool)GetValue(C1MultiSelect.IsHeaderFormatVisibleProperty); }
            set { SetValue(IsHeaderFormatVisibleProperty, value); }
        }

        private void OnIsHeaderFormatVisibleChanged()
        {
            ChangeVisualStateHeaderFormat(true);
        }
        #endregion IsHeaderFormatVisible

        #region IsEditable
        /// <summary>
        /// Identifies the <see cref="IsEditable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsEditable), true, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating whether the editor area is editable.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private bool _isEditable = true;

        /// <summary>
        /// Gets or sets a value indicating whether the editor area is editable.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(C1MultiSelect.IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }
        #endregion IsEditable

        #region TagStyle
        /// <summary>
        /// Identifies the <see cref="TagStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TagStyleProperty =
            DependencyPropertyEx.Register<C1MultiSelect, System.Windows.Style>(nameof(TagStyle), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="Style" /> applied to each tag of this control.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private System.Windows.Style _tagStyle;

        /// <summary>
        /// Gets or sets the <see cref="Style" /> applied to each tag of this control.
        /// </summary>
        public Style TagStyle
        {
            get { return (Style)GetValue(C1MultiSelect.TagStyleProperty); }
            set { SetValue(TagStyleProperty, value); }
        }

        #endregion TagStyle

        #region DropDownHeight
        /// <summary>
        /// Identifies the <see cref="DropDownHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownHeightProperty =
            DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(DropDownHeight), double.NaN, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating the height of the DropDownList.
        /// This is a bindable DependencyProperty.
        /// The default value is Double.NaN.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private double _dropDownHeight = double.NaN;

        /// <summary>
        /// Gets or sets a value indicating the height of the DropDownList.
        /// </summary>
        public double DropDownHeight
        {
            get { return (double)GetValue(C1MultiSelect.DropDownHeightProperty); }
            set { SetValue(DropDownHeightProperty, value); }
        }
        #endregion DropDownHeight

        #region DropDownWidth
        /// <summary>
        /// Identifies the <see cref="DropDownWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownWidthProperty =
            DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(DropDownWidth), double.NaN, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating the width of the DropDownList.
        /// This is a bindable DependencyProperty.
        /// The default value is Double.NaN.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private double _dropDownWidth = double.NaN;

        /// <summary>
        /// Gets or sets a value indicating the width of the DropDownList.
        /// </summary>
        public double DropDownWidth
        {
            get { return (double)GetValue(C1MultiSelect.DropDownWidthProperty); }
            set { SetValue(DropDownWidthProperty, value); }
        }
        #endregion DropDownWidth

        #region MinDropDownHeight
        /// <summary>
        /// Identifies the <see cref="MinDropDownHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDropDownHeightProperty =
            DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(MinDropDownHeight), 0d, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating the minimum height of the DropDownList.
        /// This is a bindable DependencyProperty.
        /// The default value is 0.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private double _minDropDownHeight;

        /// <summary>
        /// Gets or sets a value indicating the minimum height of the DropDownList.
        /// </summary>
        public double MinDropDownHeight
        {
            get { return (double)GetValue(C1MultiSelect.MinDropDownHeightProperty); }
            set { SetValue(MinDropDownHeightProperty, value); }
        }
        #endregion MinDropDownHeight

        #region MinDropDownWidth
        /// <summary>
        /// Identifies the <see cref="MinDropDownWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDropDownWidthProperty =
            DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(MinDropDownWidth), 0d, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating the minimum width of the DropDownList.
        /// This is a bindable DependencyProperty.
        /// The default value is 0.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private double _minDropDownWidth;

        /// <summary>
        /// Gets or sets a value indicating the minimum width of the DropDownList.
        /// </summary>
        public double MinDropDownWidth
        {
            get { return (double)GetValue(C1MultiSelect.MinDropDownWidthProperty); }
            set { SetValue(MinDropDownWidthProperty, value); }
        }
        #endregion MinDropDownWidth

        #region MaxDropDownHeight
        /// <summary>
        /// Identifies the <see cref="MaxDropDownHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDropDownHeightProperty =
            DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(MaxDropDownHeight), 300d, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating the maximum height of the DropDownList.
        /// This is a bindable DependencyProperty.
        /// The default value is 300.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private double _maxDropDownHeight = 300;

        /// <summary>
        /// Gets or sets a value indicating the maximum height of the DropDownList.
        /// </summary>
        public double MaxDropDownHeight
        {
            get { return (double)GetValue(C1MultiSelect.MaxDropDownHeightProperty); }
            set { SetValue(MaxDropDownHeightProperty, value); }
        }
        #endregion MaxDropDownHeight

        #region MaxDropDownWidth
        /// <summary>
        /// Identifies the <see cref="MaxDropDownWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDropDownWidthProperty =
            DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(MaxDropDownWidth), double.PositiveInfinity, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value indicating the maximum width of the DropDownList.
        /// This is a bindable DependencyProperty.
        /// The default value is Double.PositiveInfinity.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private double _maxDropDownWidth = double.PositiveInfinity;

        /// <summary>
        /// Gets or sets a value indicating the maximum width of the DropDownList.
        /// </summary>
        public double MaxDropDownWidth
        {
            get { return (double)GetValue(C1MultiSelect.MaxDropDownWidthProperty); }
            set { SetValue(MaxDropDownWidthProperty, value); }
        }
        #endregion MaxDropDownWidth

        #region SelectionMode
        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<C1MultiSelect, C1SelectionMode>(nameof(SelectionMode), C1SelectionMode.MultiSelect, null, (c, o, n) => c.OnSelectionModeChanged());

        /// <summary>
        /// Gets or sets the selection mode of this control.
        /// This is a bindable DependencyProperty.
        /// Default value is C1SelectionMode.MultiSelect.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private C1SelectionMode _selectionMode = C1SelectionMode.MultiSelect;

        /// <summary>
        /// Gets or sets the selection mode of this control.
        /// </summary>
        public C1SelectionMode SelectionMode
        {
            get { return (C1SelectionMode)GetValue(C1MultiSelect.SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Maps the mode onto the editor's tag limit: None gives 0, Single gives -1, and the other
        /// modes use MaxSelectedItems. Changes made before the template is applied are not pushed
        /// to the editor here.
        /// </summary>
        private void OnSelectionModeChanged()
        {
            if (IsUIInitialized)
            {
                if (SelectionMode == C1SelectionMode.None)
                {
                    _elementEditor.MaxSelectedItems = 0;
                }
                else if (SelectionMode == C1SelectionMode.Single)
                {
                    _elementEditor.MaxSelectedItems = -1;
                }
                else
                {
                    _elementEditor.MaxSelectedItems = MaxSelectedItems;
                }
            }
        }
        #endregion SelectionMode

        #region SelectedValuePath
        /// <summary>
        /// Identifies the <see cref="SelectedValuePath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(SelectedValuePath), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the path that is used to get the <see cref="SelectedValue"/> from the items defined in the control.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private string _selectedValuePath;

        /// <summary>
        /// Gets or sets the path that is used to get the <see cref="SelectedValue"/> from the items defined in the control.
        /// </summary>
        public string SelectedValuePath
        {
            get { return (string)GetValue(C1MultiSelect.SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }
        #endregion SelectedValuePath

        #region SelectedValue
        /// <summary>
        /// Identifies the <see cref="SelectedValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyPropertyEx.Register<C1MultiSelect, object>(nameof(SelectedValue), null, null, (c, o, n) => c.OnSelectedValueChanged());

        /// <summary>
        /// Gets or sets the value of the selected item in this control, obtained using the <see cref="SelectedValuePath" />.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private object _selectedValue;

        /// <summary>
        /// Gets or sets the value of the selected item in this control, obtained using the <see cref="SelectedValuePath" />.
        /// </summary>
        public object SelectedValue
        {
            get { return GetValue(C1MultiSelect.SelectedValueProperty); }
            set { SetValue(C1MultiSelect.SelectedValueProperty, value); }
        }

        private void OnSelectedValueChanged()
        {
            if (_internalSelectionChanged)
            {
                return;
            }
            UpdateFromSelectedValue();
        }
        #endregion SelectedValue

        #region SelectedItem
        /// <summary>
        /// Identifies the <see cref="SelectedItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyPropertyEx.Register<C1MultiSelect, object>(nameof(SelectedItem), null, null, (c, o, n) => c.OnSelectedItemChanged(o, n));

        /// <summary>
        /// Gets or sets the selected item in this control.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute(OnChangedNeedsValues = true)]
        private object _selectedItem;

        /// <summary>
        /// Gets or sets the selected item in this control.
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(C1MultiSelect.SelectedItemProperty); }
            set { SetValue(C1MultiSelect.SelectedItemProperty, value); }
        }

        /// <summary>
        /// Handles SelectedItem being set from outside. The order is: index, then SelectedValue,
        /// then SelectedItems and the list view, then tags and Text. The guard is held throughout,
        /// so the callbacks for SelectedIndex, SelectedValue and Text, which this method writes,
        /// return early.
        /// </summary>
        private void OnSelectedItemChanged(object oldValue, object newValue)
        {
            if (_internalSelectionChanged)
            {
                return;
            }
            _internalSelectionChanged = true;
            // MyIndexOf gives -1 for null or for an item not in Items, and in that case the item
            // is never added to SelectedItems below.
            SelectedIndex = MyIndexOf(SelectedItem);
            //1、Update SelectedValue
            SelectedValue = GetSelectedValue(SelectedItem);

            //2、Update UI
            if (SelectionMode == C1SelectionMode.Single)
            {
                // In Single mode the previous item is taken out before the new one is added, so at
                // most one stays selected.
                SelectedItems.Remove(oldValue);
                SelectListViewItem(oldValue, false);
            }
            if (SelectedIndex > -1)
            {
                // With the dropdown closed and the list view present, setting SelectedItem
                // replaces the whole selection. While the dropdown is open, the item joins the
                // existing ones.
                if (!IsDropDownOpen && _elementItemList != null)
                {
                    SelectedItems.Clear();
                }
                if (!SelectedItems.Contains(newValue))
                {
                    SelectedItems.Add(newValue);

                    if (_elementItemList != null)
                    {
                        if (!_elementItemList.SelectedItems.Contains(newValue))
                        {
                            SelectListViewItem(newValue, true);
                        }
                    }
                }
            }
            if (SelectedIndex > -1 && SelectedIndex < Items.Count)
            {
                Items[SelectedIndex].IsSelected = true;
            }
            // UpdateHeader returns true when the count header replaces the tags; tags are rebuilt
            // only otherwise.
            if (!UpdateHeader())
            {
                SyncTagsWithSelection();
            }
            // In MultiSelect and CheckBox modes this overwrites SelectedItem with the joined text.
            // The held guard keeps that write from re-entering here.
            if (SelectionMode != C1SelectionMode.Single)
            {
                UpdateSelectedItem();
            }
            // Without a template, Text is refreshed only for a non-null SelectedValue outside
            // MultiSelect mode.
            if (_elementEditor != null)
            {
                Text = GetTextFromItems();
            }
            else
            {
                if (SelectionMode != C1SelectionMode.MultiSelect && SelectedValue != null)
                {
                    Text = GetTextFromItems();
                }
            }
            _internalSelectionChanged = false;
        }


        #endregion SelectedItem

        #region SelectedIndex
        /// <summary>
        /// Identifies the <see cref="SelectedIndex"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyPropertyEx.Register<C1MultiSelect, int>(nameof(SelectedIndex), NOTHING_SELECTED_INDEX, null, (c, o, n) => c.OnSelectedIndexChanged(o, n));

        /// <summary>
        /// Gets or sets the index of the selected item in this control.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute(OnChangedNeedsValues = true)]
        private int _selectedIndex = NOTHING_SELECTED_INDEX;

        /// <summary>
        /// Gets or sets the index of the selected item in this control.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(C1MultiSelect.SelectedIndexProperty); }
            set { SetValue(C1MultiSelect.SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Out-of-range values are corrected by writing -1 back. That re-enters this callback and
        /// takes the -1 branch, so an invalid index clears the selection; for example, index 7 with
        /// five items. In design mode an index past the end is left as set.
        /// </summary>
        private void OnSelectedIndexChanged(int oldValue, int newValue)
        {
            if (_internalSelectionChanged || SelectionMode == C1SelectionMode.None)
            {
                return;
            }

            if (SelectedIndex < NOTHING_SELECTED_INDEX)
            {
                SelectedIndex = NOTHING_SELECTED_INDEX;
                return;
            }
            if (SelectedIndex >= Items.Count && !DesignerProperties.GetIsInDesignMode(this))
            {
                SelectedIndex = NOTHING_SELECTED_INDEX;
                return;
            }
            // A WPF Separator in Items cannot be selected; selecting it clears the selection.
            if (SelectedIndex >= 0 && SelectedIndex < Items.Count && Items[SelectedIndex] is System.Windows.Controls.Separator)
            {
                SelectedIndex = NOTHING_SELECTED_INDEX;
                return;
            }
            // -1 clears Text, SelectedItems and SelectedItem together.
            if (SelectedIndex == NOTHING_SELECTED_INDEX)
            {
                Text = null;
                FastClearSelectedItems();
                SelectedItem = null;
            }
            else if (SelectionMode == C1SelectionMode.Single)
            {
                // Single mode sets IsSelected without clearing first. The other modes clear
                // SelectedItems, so assigning an index replaces the selection.
                Items[newValue].IsSelected = true;
            }
            else
            {
                FastClearSelectedItems();
                Items[newValue].IsSelected = true;
            }
        }
        #endregion SelectedIndex

        #region IsSynchronizedWithCurrentItem
        /// <summary>
        /// Identifies the <see cref="IsSynchronizedWithCurrentItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty =
            DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsSynchronizedWithCurrentItem), false, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a value that indicates whether to synchronize the selected items with the current item pointer or leave them independent.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private bool _isSynchronizedWithCurrentItem;

        /// <summary>
        /// Gets or sets a value that indicates whether to synchronize the selected items with the current item pointer or leave them independent.
        /// </summary>
        public bool IsSynchronizedWithCurrentItem
        {
            get { return (bool)GetValue(C1MultiSelect.IsSynchronizedWithCurrentItemProperty); }
            set { SetValue(IsSynchronizedWithCurrentItemProperty, value); }
        }
        #endregion IsSynchronizedWithCurrentItem

        #region AutoCompleteMode
        /// <summary>
        /// Identifies the <see cref="AutoCompleteMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteModeProperty =
            DependencyPropertyEx.Register<C1MultiSelect, AutoCompleteMode>(nameof(AutoCompleteMode), AutoCompleteMode.None, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets a mode indicating whether suggest the next Item for auto completion.
        /// This is a bindable DependencyProperty.
        /// Default value is None.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private AutoCompleteMode _autoCompleteMode = AutoCompleteMode.None;

        /// <summary>
        /// Gets or sets a mode indicating whether suggest the next Item for auto completion.
        /// </summary>
        public AutoCompleteMode AutoCompleteMode
        {
            get { return (AutoCompleteMode)GetValue(C1MultiSelect.AutoCompleteModeProperty); }
            set { SetValue(AutoCompleteModeProperty, value); }
        }
        #endregion AutoCompleteMode

        #region HighlightColor
        /// <summary>
        /// Identifies the <see cref="HighlightColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightColorProperty =
            DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(HighlightColor), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the color for highlight Text in the suggestion item.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private Brush _highlightColor;

        /// <summary>
        /// Gets or sets the color for highlight Text in the suggestion item.
        /// </summary>
        public Brush HighlightColor
        {
            get { return (Brush)GetValue(C1MultiSelect.HighlightColorProperty); }
            set { SetValue(HighlightColorProperty, value); }
        }
        #endregion HighlightColor

        #region HighlightFontWeight
        /// <summary>
        /// Identifies the <see cref="HighlightFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightFontWeightProperty =
            DependencyPropertyEx.Register<C1MultiSelect, FontWeight>(nameof(HighlightFontWeight), default(FontWeight), null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="FontWeight" /> applied to highlight Text in the suggestion item.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private FontWeight _highlightFontWeight;

        /// <summary>
        /// Gets or sets the <see cref="FontWeight" /> applied to highlight Text in the suggestion item.
        /// </summary>
        public FontWeight HighlightFontWeight
        {
            get { return (FontWeight)GetValue(C1MultiSelect.HighlightFontWeightProperty); }
            set { SetValue(HighlightFontWeightProperty, value); }
        }
        #endregion HighlightFontWeight

        #region PopupStyle
        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty =
            DependencyPropertyEx.Register<C1MultiSelect, System.Windows.Style>(nameof(PopupStyle), null, null, (c, o, n) => { });
        /// <summary>
        /// Gets or sets the <see cref="Style" /> applied to the popup.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private System.Windows.Style _popupStyle;

        /// <summary>
        /// Gets or sets the <see cref="Style" /> applied to the popup.
        /// </summary>
        public System.Windows.Style PopupStyle
        {
            get { return (System.Windows.Style)GetValue(C1MultiSelect.PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }
        #endregion PopupStyle

        #region MaxSelectedItems
        /// <summary>
        /// Identifies the <see cref="MaxSelectedItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectedItemsProperty =
            DependencyPropertyEx.Register<C1MultiSelect, int>(nameof(MaxSelectedItems), -1, null, (c, o, n) => c.OnMaxSelectedItemsChanged());

        /// <summary>
        /// Gets or sets the maximum number of items that can be selected in this control.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private int _maxSelectedItems = -1;

        /// <summary>
        /// Gets or sets the maximum number of items that can be selected in this control.
        /// </summary>
        public int MaxSelectedItems
        {
            get { return (int)GetValue(C1MultiSelect.MaxSelectedItemsProperty); }
            set { SetValue(MaxSelectedItemsProperty, value); }
        }

        /// <summary>
        /// 0 is rejected and -1 means unlimited. Select-all is offered only when selecting
        /// everything cannot exceed the limit; for example, a limit of 3 with 10 items turns it
        /// off.
        /// </summary>
        private void OnMaxSelectedItemsChanged()
        {
            if (MaxSelectedItems == 0)
            {
                throw new ArgumentException();
            }
            if (IsUIInitialized)
            {
                _elementItemList.CanSelectAll = MaxSelectedItems == -1 || MaxSelectedItems >= Items.Count;
                // A lowered limit drops selections from the end; for example, 6 selected with a
                // new limit of 4 removes two. The loop relies on each RemoveLastItem taking one
                // item out of SelectedItems.
                while (MaxSelectedItems > 0 && SelectedItems.Count > MaxSelectedItems)
                {
                    _elementItemList.RemoveLastItem();
                }
            }
        }
        #endregion MaxSelectedItems

        #region MouseOverBorderBrush
        /// <summary>
        /// Identifies the <see cref="MouseOverBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderBrushProperty =
            DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(MouseOverBorderBrush), null, null, (c, o, n) => { });
        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the popup border 
        /// when the mouse is hovering over it.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private Brush _mouseOverBorderBrush;

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the popup border 
        /// when the mouse is hovering over it.
        /// </summary>
        public Brush MouseOverBorderBrush
        {
            get { return (Brush)GetValue(C1MultiSelect.MouseOverBorderBrushProperty); }
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }
        #endregion MouseOverBorderBrush

        #region MouseOverBrush
        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(MouseOverBrush), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the item background
        /// when the mouse is hovering over the item. 
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private Brush _mouseOverBrush;

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the item background
        /// when the mouse is hovering over the item. 
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(C1MultiSelect.MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        #endregion MouseOverBrush

        #region PressedBrush
        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(PressedBrush), null, null, (c, o, n) => { });

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the item background
        /// when an item is selected but the ListView does not have focus.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private Brush _pressedBrush;

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the item background
        /// when an item is selected but the ListView does not have focus.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(C1MultiSelect.PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
        #endregion PressedBrush

        #region FocusBrush
        /// <summary>
        /// Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(FocusBrush), null, null, (c, o, n) => { });
        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the suggestion item border
        /// when it has focus.
        /// This is a bindable DependencyProperty.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private Brush _focusBrush;

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the suggestion item border
        /// when it has focus.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(C1MultiSelect.FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        #endregion FocusBrush

        #region SelectedBackground
        /// <summary>
        /// Identifies the <see cref="SelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(SelectedBackground), null, null, (c, o, n) => { });
        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the item background 
        /// when an item is selected and the ListView has focus. 
        /// This is a bindable DependencyProperty.
        /// </summary>

        [C1DependencyPropertyAttribute()]
        private Brush _selectedBackground;

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the item background 
        /// when an item is selected and the ListView has focus. 
        /// This is a bindable DependencyProperty.
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(C1MultiSelect.SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
        #endregion SelectedBackground

        #region CursorBorderBrush
        /// <summary>
        /// Identifies the <see cref="CursorBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorBorderBrushProperty =
            DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(CursorBorderBrush), null, null, (c, o, n) => { });
        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the border 
        /// when the item is focused but not selected.
        /// </summary>
        [C1DependencyPropertyAttribute()]
        private Brush _cursorBorderBrush;

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> applied to the border 
        /// when the item is focused but not selected.
        /// This is a bindable DependencyProperty.
        /// </summary>
        public Brush CursorBorderBrush
        {
            get { return (Brush)GetValue(C1MultiSelect.CursorBorderBrushProperty); }
            set { SetValue(CursorBorderBrushProperty, value); }
        }
        #endregion CursorBorderBrush

        #region Text
        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(Text), string.Empty, null, (c, o, n) => c.OnTextPropertyChanged(o, n));

        /// <summary>
        /// Gets the text of the control
        /// This is a bindable DependencyProperty.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(C1MultiSelect.TextProperty); }
            internal set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Text can be set only from inside the assembly. Writes made while the guard is held are
        /// ignored.
        /// </summary>
        private void OnTextPropertyChanged(string oldValue, string newValue)
        {
            if (_internalSelectionChanged)
            {
                return;
            }
            string textTrim = newValue == null ? string.Empty : newValue.Trim();

            //Single select
            if (SelectionMode == C1SelectionMode.Single)
            {
                // Single mode: an exact ordinal match of the trimmed text selects that item, and
                // anything else clears SelectedItem.
                int index = DoCircularSearch(
                    x => (string.Compare(x, textTrim, StringComparison.Ordinal) == 0),
                    false);
                if (index != NOTHING_SELECTED_INDEX)
                {
                    SelectedItem = Items[index].GetActualItem();
                }
                else
                {
                    SelectedItem = null;
                }
                return;
            }

            //Mslti-selection
            if (SelectionMode == C1SelectionMode.MultiSelect && !string.IsNullOrEmpty(textTrim))
            {
                // MultiSelect splits on commas and trims each piece, so "Apple , Pear" gives Apple
                // and Pear. Unknown pieces are skipped and nothing already selected is removed.
                // CheckBox mode does not react to Text at all.
                var arr = textTrim.Split(',');
                for (int i = 0; i < arr.Length; i++)
                {
                    var text = arr[i];
                    int index = DoCircularSearch(
                        x => (string.Compare(x, text.Trim(), StringComparison.Ordinal) == 0),
                        false);
                    if (index == NOTHING_SELECTED_INDEX)
                    {
                        continue;
                    }
                    var item = Items[index].GetActualItem();
                    if (!SelectedItems.Contains(item))
                    {
                        SelectedItems.Add(item);
                    }
                }
            }
        }
        #endregion Text

        #region ItemsSource
        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<C1MultiSelect, IEnumerable>(
              nameof(ItemsSource),
              null,
              null,
              (s, o, n) => s.OnItemsSourceChanged(o, n));


        /// <summary>
        /// Gets or sets an object source used to generate the content of the control.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(C1MultiSelect.ItemsSourceProperty); }
            set { SetValue(C1MultiSelect.ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets a collection of <see cref="C1MultiSelectItem"/> instances assigned to the <see cref="C1MultiSelect"/>.
        /// </summary>
        public MultiSelectItemsCollection Items { get; internal set; }

        /// <summary>
        /// Gets the <see cref="IDataCollection"/> associated with this control.
        /// </summary>
        public IDataCollection<object> DataCollection { get; private set; }

        /// <summary>
        /// Gets the <see cref="C1ListView"/> instance on this control.
        /// </summary>
        public C1ListView ListBox
        {
            get { return _elementItemList; }
        }

        /// <summary>
        /// Gets the collection of <see cref="GroupStyle"/> definitions applied to ListBox that specify UI styles for displaying the items.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.GroupStyle> GroupStyle
        {
            // Before the template, the base collection holds the styles; InitializeUI moves them
            // here.
            get { return _elementItemList != null ? _elementItemList.GroupStyle : base.GroupStyle; }
        }

        /// <summary>
        /// Gets a value indicating whether the ItemsSource items are grouped in the view.
        /// </summary>
        public bool IsGrouping
        {
            get { return _elementItemList != null ? _elementItemList.IsGrouping : base.IsGrouping; }
        }
        #endregion ItemsSource

        #region SelectedItems
        /// <summary>
        /// Identifies the <see cref="SelectedItems"/> dependency property.
        /// </summary>
        private static readonly DependencyProperty SelectedItemsProperty =
                           DependencyProperty.Register(
                              "SelectedItems",
                              typeof(ObservableCollection<object>),
                              typeof(C1MultiSelect),
                              new PropertyMetadata(
                                  null,
                                  new PropertyChangedCallback(OnSelectedItemsChanged)));

        private bool _syncingTagsWithItems;
        private bool _updatingTags;

        private static void OnSelectedItemsChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as C1MultiSelect).OnSelectedItemsChanged(e);
        }

        /// <summary>
        /// Keeps SelectedItems_CollectionChanged attached to the current collection, so direct
        /// edits reach the list view.
        /// </summary>
        private void OnSelectedItemsChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null && e.NewValue != null)
            {
                (e.OldValue as ObservableCollection<object>).CollectionChanged -= new NotifyCollectionChangedEventHandler(SelectedItems_CollectionChanged);
            }
            if (e.NewValue != null)
            {
                (e.NewValue as ObservableCollection<object>).CollectionChanged += new NotifyCollectionChangedEventHandler(SelectedItems_CollectionChanged);
            }
        }

        /// <summary>
        /// Outside internal updates, direct changes to SelectedItems are mirrored into the list
        /// view. Only the first new or old item is used, and Reset unselects everything.
        /// SelectionChanged is raised unless ItemList_SelectionChanged is batching. Empty lists
        /// stand in for null because the args constructor does not accept null lists.
        /// </summary>
        void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_internalSelectionChanged)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        SelectListViewItem(e.NewItems[0], true);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        SelectListViewItem(e.OldItems[0], false);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        UnselectAll();
                        break;
                }
            }

            if (!_skipSelectionEvent)
            {
                OnSelectionChanged(sender, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, e.OldItems ?? new List<object>(), e.NewItems ?? new List<object>()));
            }
        }

        /// <summary>
        /// In MultiSelect and CheckBox modes SelectedItem holds the joined text, such as "Apple,
        /// Pear", rather than a data item. An empty selection gives null.
        /// </summary>
        private void UpdateSelectedItem()
        {
            if (SelectionMode == C1SelectionMode.MultiSelect || SelectionMode == C1SelectionMode.CheckBox)
            {
                Text = GetTextFromItems();
                SelectedItem = string.IsNullOrEmpty(Text) ? null : Text;
            }
        }

        /// <summary>
        /// Joins display texts with Separator; for example, Apple and Pear with the default ", "
        /// give "Apple, Pear". No selection gives an empty string.
        /// </summary>
        private string GetTextFromItems()
        {
            var result = new StringBuilder();
            bool isFirst = true;
            foreach (var item in SelectedItems)
            {
                if (!isFirst)
                {
                    result.Append(Separator);
                }
                result.Append(ConvertToString(item));
                isFirst = false;
            }
            return result.ToString();
        }

        /// <summary>
        /// Items that are not in Items are ignored. Selecting while a list view exists goes only
        /// through the list view, whose SelectionChanged updates the items. Deselecting, or working
        /// without a list view, sets IsSelected and SelectedItem directly.
        /// </summary>
        private void SelectListViewItem(object item, bool selected)
        {
            int index = MyIndexOf(item);
            if (index < 0)
            {
                return;
            }

            if (_elementItemList == null || !selected)
            {
                if (item is C1MultiSelectItem)
                {
                    var current = item as C1MultiSelectItem;
                    current.IsSelected = selected;

                    if (selected)
                    {
                        SelectedItem = current.GetActualItem();
                    }
                }
                else
                {
                    Items[index].IsSelected = selected;

                    if (selected)
                    {
                        SelectedItem = Items[index].GetActualItem();
                    }
                }
                if (_elementItemList == null)
                {
                    return;
                }
            }
            UpdateListView(index, selected, true);
        }

        /// <summary>
        /// Gets a collection of the currently selected items.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> SelectedItems
        {
            // The first read creates the collection, and setting it subscribes to its changes
            // through OnSelectedItemsChanged. A collection assigned through the setter is returned
            // as it is.
            get
            {
                if (GetValue(SelectedItemsProperty) == null)
                {
                    SetValue(SelectedItemsProperty, new C1MultiSelectCollection(this));
                }

                return GetValue(SelectedItemsProperty) as ObservableCollection<object>;
            }
            set { SetValue(SelectedItemsProperty, value); }
        }
        #endregion SelectedItems

        #region IsTextSearchEnabled
        /// <summary>
        /// This member or type is not suitable for <see cref="C1MultiSelect"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool IsTextSearchEnabled
        {
            get;
            set;
        }
        #endregion IsTextSearchEnabled
        #endregion Public Properties

        #region Override Methods
        /// <summary>
        /// Keys are handled in the preview phase, so they reach the lists before the editor. Escape
        /// closes the dropdown only when no suggestions are shown. F4, Up and Down act on the
        /// suggest list when it is visible and on the item list otherwise.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    if (_elementSuggestList.Visibility != Visibility.Visible)
                    {
                        IsDropDownOpen = false;
                        e.Handled = true;
                    }
                    break;
                case Key.F4:
                    if (CanSuggestListSelectItem(_elementSuggestList.Visibility == Visibility.Visible))
                    {
                        if (_navigateItem != null)
                            _elementSuggestList.SelectedItem = _navigateItem.Content as TextBlock;
                    }
                    else
                    {
                        IsDropDownOpen = !IsDropDownOpen;
                    }
                    e.Handled = true;
                    break;
                case Key.Up:
                    if (IsDropDownOpen)
                    {
                        if (CanSuggestListSelectItem(_elementSuggestList.Visibility == Visibility.Visible))
                        {
                            NavigationSuggestItem(e);
                            // Moving through suggestions writes the focused suggestion's full text
                            // into the editor.
                            AddNavigationAppendText();
                        }
                        else
                        {
                            _elementItemList.HandlePreviewKeyDown(e);
                        }
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                    if (IsDropDownOpen)
                    {
                        if (CanSuggestListSelectItem(_elementSuggestList.Visibility == Visibility.Visible))
                        {
                            NavigationSuggestItem(e);
                            AddNavigationAppendText();
                        }
                        else
                        {
                            _elementItemList.HandlePreviewKeyDown(e);
                        }
                        e.Handled = true;
                    }
                    break;
                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                    if (IsDropDownOpen && _elementItemList.Visibility == Visibility.Visible)
                    {
                        _elementItemList.HandlePreviewKeyDown(e);
                    }
                    break;
                case Key.Enter:
                case Key.Space:
                    if (IsDropDownOpen)
                    {
                        if (CanSuggestListSelectItem(_elementSuggestList.Visibility == Visibility.Visible))
                        {
                            // Setting SelectedIndex raises SuggestListSelectionChanged, which
                            // inserts the tag; the navigation index is then reset to -1.
                            _elementSuggestList.SelectedIndex = _navigateSuggestIndex;
                            ChangeVisualStateFilter(false);
                            DisplayDDL(false);
                            _navigateSuggestIndex = -1;
                            break;
                        }
                        else
                        {
                            // Space with no focused row is left unhandled, so it is typed into the
                            // editor.
                            if (e.Key == Key.Space && _elementItemList.FocusIndex < 0)
                            {
                                break;
                            }
                            if (SelectionMode == C1SelectionMode.Single)
                            {
                                // In Single mode, Enter or Space just closes the dropdown.
                                IsDropDownOpen = false;
                            }
                            else
                            {
                                // Other modes toggle the focused row by passing the key to the
                                // list view as a key-up.
                                _elementItemList.SkipSelection = true;
                                _elementItemList.HandlePreviewKeyUp(e);
                            }
                        }
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateDropDownWidth();
        }

        private bool CanSuggestListSelectItem(bool prerequisite)
        {
            return prerequisite && SelectionMode != C1SelectionMode.None;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateSelectedState();
            InitializeListViewPart();
        }

        /// <summary>
        /// Runs once, after the template is applied, from either OnApplyTemplate or Loaded. Only
        /// when _isUnbound is true are Items copied into the list view, batched between BeginUpdate
        /// and EndUpdate.
        /// </summary>
        private void InitializeListViewPart()
        {
            if (_elementItemList == null || !IsUIInitialized || _isListViewInitialized)
            {
                return;
            }
            if (_isUnbound == true)
            {
                _elementItemList.BeginUpdate();
                _elementItemList.Items.Clear();
                foreach (C1MultiSelectItem item in Items)
                {
                    _elementItemList.Items.Add(item);
                }
                _elementItemList.EndUpdate();
            }
            Items.ListView = _elementItemList;
            // CheckedMemberPath seeds the selection only when nothing is selected yet. Its value
            // is read through ToString and bool.TryParse, so both true and "True" check an item,
            // and other values are ignored.
            if (!string.IsNullOrEmpty(CheckedMemberPath) && SelectedItems != null && !SelectedItems.Any())
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    object checkedValue = Items[i].Content.GetPropertyValue<object>(CheckedMemberPath, null, null, null);
                    bool isChecked;
                    if (checkedValue != null && bool.TryParse(checkedValue.ToString(), out isChecked) && isChecked)
                    {
                        Items[i].IsSelected = true;
                    }
                }
            }
            _isListViewInitialized = true;
        }

        /// <summary>
        /// SelectAll and UnselectAll calls made before the template are stored and replayed here on
        /// Loaded. After one is applied, the state returns to None.
        /// </summary>
        private void UpdateSelectedState()
        {
            switch (_initSelectedState)
            {
                case SelectedState.SelectedAll:
                    SelectAll();
                    break;
                case SelectedState.UnSelectedAll:
                    UnselectAll();
                    break;
                default:
                    return;
            }
            _initSelectedState = SelectedState.None;
        }

        /// <summary>
        /// Commits a suggestion as a tag. The TextBlock's Tag carries the data item or group text
        /// set in HighlightingFilterText.
        /// </summary>
        void SuggestListSelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            if (_elementSuggestList.SelectedItem == null || SelectionMode == C1SelectionMode.None)
            {
                return;
            }
            var element = _elementSuggestList.SelectedItem as TextBlock;

            if (_navigateSuggestIndex >= 0)
            {
                _navigateSuggestIndex = -1;
            }
            if (element != null)
            {
                ChangeVisualStateFilter(false);
                DisplayDDL(false);
                // _updatingTags keeps SyncTagsWithSelection from rebuilding tags while this
                // inserts one. The previous value is restored so that nested calls keep it set.
                bool updating = _updatingTags;
                _updatingTags = true;
                string text = ConvertToString(element.Tag);

                if (DisplayMode == DisplayMode.Tag)
                {
                    // Tag mode picks the editor call by comparing the number of
                    // Separator-delimited pieces in the editor text with the tag count.
                    var arg1 = _elementEditor.Text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
                    if (arg1.Length == _elementEditor.Tags.Count)
                    {
                        _elementEditor.InsertTag(_filterTagIndex, text, null);
                    }
                    else
                    {
                        _elementEditor.InsertNewTextTag(_filterTagIndex, text, null);
                    }
                }
                else
                {

                    // In text mode, -1 means no tag is being edited, so a new tag is appended;
                    // otherwise the edited tag is replaced.
                    if (_filterTagIndex == -1)
                    {
                        InsertTag(FormattedString(text), element.Tag);
                    }
                    else
                    {
                        _elementEditor.UpdateCurrentTag(FormattedString(text), element.Tag, _filterTagIndex);
                    }

                }
                if (SelectionMode != C1SelectionMode.Single)
                {
                    // The picked item is moved in SelectedItems to the edited tag's position, so
                    // their order matches the tags, and then the joined text is refreshed.
                    int currentFilterPosition = SelectedItems.IndexOf(element.Tag);
                    if (currentFilterPosition != -1 && _filterTagIndex != -1 && currentFilterPosition != _filterTagIndex)
                    {
                        SelectedItems.Move(SelectedItems.IndexOf(element.Tag), _filterTagIndex);
                        UpdateSelectedItem();
                    }
                }
                _updatingTags = updating;
            }
        }
        #endregion Override Methods

        #region private methods
        /// <summary>
        /// Wraps any source as an IDataCollection. A C1CollectionView supplies its own collection,
        /// other ICollectionViews get a wrapper, an existing IDataCollection is used as is, and
        /// anything else gets a new C1DataCollection. Only the current DataCollection stays
        /// subscribed.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (DataCollection != null)
            {
                DataCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(DataCollection_CollectionChanged);
            }

            if (newValue != null)
            {
                var cv = newValue as C1CollectionView;
                if (cv != null)
                {
                    DataCollection = cv.DataCollection;
                }
                else if (newValue is ICollectionView)
                {
                    DataCollection = new C1CollectionViewDataCollection(newValue as ICollectionView, true);
                }
                else
                {
                    DataCollection = newValue as IDataCollection<object>;
                    if (DataCollection == null)
                    {
                        DataCollection = new C1DataCollection<object>(newValue);
                    }
                }

                if (DataCollection != null)
                {
                    DataCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(DataCollection_CollectionChanged);
                }

                // Items is rebuilt from the data collection, and a null source empties it.
                Items.BuildItems(DataCollection);
            }
            else
            {
                Items.Clear();
            }

            // The current SelectedItem is looked up in the new items. When the index changes to
            // -1, OnSelectedIndexChanged clears the selection.
            SelectedIndex = MyIndexOf(SelectedItem);
            SyncTagsWithSelection();
        }

        // update list of C1MultiSelectItem
        private void DataCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change rebuilds all of Items. Removed data items also leave SelectedItems, and
            // the joined text and SelectedIndex are refreshed.
            Items.BuildItems(DataCollection);
            _dataCollectionChanged = true;

            //clear removed items that were selected
            if (e.OldItems != null)
            {
                foreach (var itm in e.OldItems)
                {
                    if (SelectedItems.Contains(itm))
                        SelectedItems.Remove(itm);
                }
            }

            UpdateSelectedItem();

            if (SelectionMode == C1SelectionMode.Single)
            {
                SelectedIndex = MyIndexOf(SelectedItem);
            }
            else
            {
                bool wasInternal = _internalSelectionChanged;
                _internalSelectionChanged = true;
                SelectedIndex = SelectedItems.Count > 0 ? MyIndexOf(SelectedItems[0]) : NOTHING_SELECTED_INDEX;
                _internalSelectionChanged = wasInternal;
            }
        }

        /// <summary>
        /// The request is stored even when applied at once. ItemList_SelectionChanged clears it
        /// after the list view reports the result, and UpdateSelectedState replays it on Loaded
        /// when the template came later.
        /// </summary>
        public void SelectAll()
        {
            _initSelectedState = SelectedState.SelectedAll;
            if (IsUIInitialized)
            {
                _elementItemList.SelectAll();
            }
        }

        public void UnselectAll()
        {
            _initSelectedState = SelectedState.UnSelectedAll;
            if (IsUIInitialized)
            {
                _elementItemList.UnselectAll();
            }
        }

        internal void OnItemsCleared()
        {
            if (SelectedItem != null)
            {
                FastClearSelectedItems();
                SelectedItem = null;
            }
        }

        /// <summary>
        /// Opens or closes the dropdown without OnIsDropDownOpenChanged switching back to the item
        /// list.
        /// </summary>
        private void DisplayDDL(bool open)
        {
            _displayDDL = true;
            IsDropDownOpen = open;
            _displayDDL = false;
        }

        /// <summary>
        /// An ItemStringFormat containing braces is a composite format, such as "Name: {0}".
        /// Otherwise it is a format specifier wrapped as {0:...}; for example, "N2" turns 3.5 into
        /// "3.50" in an English culture. The culture comes from the Language property. Controls
        /// show their Content, and null stays null.
        /// </summary>
        private string FormattedString(object value)
        {
            if (!string.IsNullOrEmpty(ItemStringFormat))
            {
                if (ItemStringFormat.Contains("{") && ItemStringFormat.Contains("}"))
                {
                    return string.Format(Language.GetSpecificCulture(), ItemStringFormat, value);
                }
                return string.Format(Language.GetSpecificCulture(), "{0:" + ItemStringFormat + "}", value);
            }
            if (value is Control)
            {
                var content = value as ContentControl;
                if (content != null && content.Content != null)
                {
                    return content.Content.ToString();
                }
                else
                {
                    return value.ToString();
                }
            }
            if (value == null)
            {
                return null;
            }
            return value.ToString();
        }


        /// <summary>
        /// Only while DropDownWidth is NaN does the dropdown follow the control's ActualWidth; an
        /// explicit width is left alone.
        /// </summary>
        private void UpdateDropDownWidth()
        {
            if (_elementDropDown != null && double.IsNaN(DropDownWidth))
            {
                _elementDropDown.SetValue(C1DropDownButton.DropDownWidthProperty, ActualWidth);
            }
        }

        /// <summary>
        /// Leading spaces are dropped from the typed text. Filtering runs only for non-empty text,
        /// with neither AutoSuggestMode nor AutoCompleteMode set to None, and a running filter task
        /// is cancelled first.
        /// </summary>
        void Filter()
        {            
            _filterText = _filterText.TrimStart(' ');
            
            if (!string.IsNullOrEmpty(_filterText) && AutoSuggestMode != SuggestMode.None && AutoCompleteMode != AutoCompleteMode.None)
            {
                CancelFilter();
                _filterTask = Task.Factory.StartNew(Filtering, _filterCancellationToken.Token);
            }
        }

        /// <summary>
        /// Started as a task, its body only posts the work to the dispatcher. Items, SelectedItems
        /// and the list parts are therefore touched on the UI thread, and _filterText is read when
        /// the posted action runs, not when the task started.
        /// </summary>
        private void Filtering()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _suggestItems.Clear();
                MultiSelectItemsCollection items = Items;
                if (items != null && !string.IsNullOrEmpty(_filterText))
                {

                    foreach (object item in items)
                    {
                        // Suggestions are built only when ItemTemplate is null. With a template
                        // set nothing matches, and the suggest list is hidden below.
                        if (ItemTemplate == null)
                        {
                            var itemText = item as C1MultiSelectItem;
                            string s = ConvertToString(item);
                            if (IsFilterItem(s, _filterText))
                            {
                                // Items already selected are left out. A group item is left out
                                // when a selected ListViewGroupItem has the same GroupText.
                                if (SelectedItems == null || SelectedItems.Count < 1)
                                {
                                    _suggestItems.Add(HighlightingFilterText(s, _filterText, item));
                                }
                                else
                                {
                                    var it = item as C1MultiSelectGroupItem;
                                    if (it != null)
                                    {
                                        bool isExistGroup = false;
                                        foreach (var groupItem in SelectedItems)
                                        {
                                            ListViewGroupItem tempItem = groupItem as ListViewGroupItem;
                                            if (tempItem != null && tempItem.GroupText == it.GroupText)
                                            {
                                                isExistGroup = true;
                                                break;
                                            }
                                        }
                                        if (!isExistGroup)
                                        {
                                            _suggestItems.Add(HighlightingFilterText(s, _filterText, item));
                                        }
                                    }
                                    else if (!SelectedItems.Contains(itemText.Content))
                                    {
                                        _suggestItems.Add(HighlightingFilterText(s, _filterText, item));
                                    }
                                }
                            }
                        }
                    }
                }
                if (_suggestItems.Count > 0)
                {
                    ChangeVisualStateFilter(true);
                    // The Suggest flag fills the suggest list with nothing preselected. The Append
                    // flag passes the rest of the first match to the editor. Both flags can be set
                    // together.
                    if ((AutoCompleteMode & AutoCompleteMode.Suggest) == AutoCompleteMode.Suggest)
                    {
                        _elementSuggestList.Items.Clear();
                        _elementSuggestList.SelectedIndex = -1;
                        _elementSuggestList.SelectedItem = null;
                        foreach (var suggestItem in _suggestItems)
                        {

                            _elementSuggestList.Items.Add(suggestItem);

                        }
                        _elementSuggestList.UnselectAll();
                        DisplayDDL(true);
                    }
                    // _isAllowSuggest is false while the user is deleting text, so nothing is
                    // appended then.
                    if (_isAllowSuggest && (AutoCompleteMode & AutoCompleteMode.Append) == AutoCompleteMode.Append)
                    {
                        var firstSuggestItem = _suggestItems.FirstOrDefault() as TextBlock;
                        object tagSuggestItem = firstSuggestItem.Tag;
                        string tagSuggestItemString = ConvertToString(tagSuggestItem);
                        // position is where the appended part starts. In StartsWith mode it is the
                        // filter length; in Contains mode it is the end of the first match. For
                        // example, "Banana" with filter "an" gives IndexOf 1, position 3 and
                        // length 3, so the tail "ana" is handed to the editor.
                        int position = AutoSuggestMode == SuggestMode.StartsWith
                            ? _filterText.Length
                            : tagSuggestItemString.IndexOf(_filterText, IsTextSearchCaseSensitive
                                ? StringComparison.CurrentCulture
                                : StringComparison.CurrentCultureIgnoreCase) + _filterText.Length;
                        int length = tagSuggestItemString.Length - position;
                        if (DisplayMode == DisplayMode.Tag)
                        {
                            _elementEditor.SetTagAppendText(tagSuggestItemString, position, length);
                        }
                        else
                        {
                            _elementEditor.SetTextAppendText(tagSuggestItemString, position, length, _filterTagIndex);
                        }
                    }
                }
                else
                {
                    ChangeVisualStateFilter(false);
                    DisplayDDL(false);
                }
            }));
        }

        /// <summary>
        /// Builds one suggestion TextBlock. Its Tag holds the group text or the item's Content,
        /// which SuggestListSelectionChanged later turns into a tag. filterText must be non-empty,
        /// because an empty match would never advance highlight; Filtering checks this before
        /// calling.
        /// </summary>
        private FrameworkElement HighlightingFilterText(string itemString, string filterText, object item)
        {
            var result = new TextBlock { Text = string.Empty };
            var itemString1 = item as C1MultiSelectGroupItem;
            if (itemString1 != null)
            {
                result.Tag = itemString1.GroupText;
            }
            else
            {
                result.Tag = (item as C1MultiSelectItem).Content;
            }
            result.Margin = new Thickness(5);
            // Highlights every non-overlapping match. For example, "banana" with "an" gives the
            // runs "b", [an], [an], "a". A match at the very end leaves an empty trailing run.
            int highlight = 0;
            while (true)
            {
                int result2 = itemString.IndexOf(filterText, highlight, IsTextSearchCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
                if (result2 < 0)
                {
                    CreateRun(result, false, itemString.Substring(highlight));
                    break;
                }
                else
                {
                    if (result2 > highlight)
                    {
                        CreateRun(result, false, itemString.Substring(highlight, (result2 - highlight)));
                    }
                    CreateRun(result, true, itemString.Substring(result2, filterText.Length));
                    highlight = result2 + filterText.Length;
                }
            }
            return result;
        }
        private void CreateRun(TextBlock tb, bool highlight, string text)
        {
            Run tempRun = new Run()
            {
                Text = text
            };

            if (highlight)
            {
                tempRun.Foreground = HighlightColor;
            }
            else
            {
                tempRun.ClearValue(TextBlock.ForegroundProperty);
            }

            tempRun.FontWeight = (highlight ? HighlightFontWeight : FontWeights.Normal);

            tb.Inlines.Add(tempRun);
        }


        /// <summary>
        /// Maps a value to its position in Items, or -1 for null or no match. Strings are matched
        /// by displayed text through DoCircularSearch. A C1MultiSelectItem is matched by equality
        /// with the wrapper; this is an exact type test, so subclasses take the Content branch.
        /// Anything else is matched by equality with a non-group item's Content. checkSelected
        /// limits matches to selected items.
        /// </summary>
        private int MyIndexOf(object value, bool checkSelected = false)
        {
            if (value == null)
            {
                return NOTHING_SELECTED_INDEX;
            }
            Type type = value.GetType();
            if (type == typeof(string))
            {
                return DoCircularSearch(
                    item => string.Compare(item, (string)value, StringComparison.Ordinal) == 0, checkSelected);
            }
            else
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var item = Items[i];
                    if (type == typeof(C1MultiSelectItem))
                    {
                        var selectionItem = item as C1MultiSelectItem;
                        if (value.Equals(selectionItem))
                        {
                            return i;
                        }
                    }
                    else if (!(item is C1MultiSelectGroupItem))
                    {
                        if (item.Content != null && item.Content.Equals(value))
                        {
                            if (!checkSelected || item.IsSelected)
                            {
                                return i;
                            }
                        }
                    }
                }
                return NOTHING_SELECTED_INDEX;
            }
        }

        /// <summary>
        /// Searches items starting from the selected index.
        /// </summary>
        /// <param name="doComparission">A function that returns a value indicating whether
        /// a given text should be considered a match.</param>
        /// <returns>The index of the sought item or -1 if none is found.</returns>
        private int DoCircularSearch(Func<string, bool> doComparission, bool checkSelected = false)
        {
            // Starts at SelectedIndex and wraps around. With five items and SelectedIndex 3 the
            // order is 3, 4, 0, 1, 2, so among equal texts the first one from the current
            // selection onward wins. With ItemTemplate set no item is compared, and the result is
            // always -1.
            int start = (SelectedIndex == -1) ? 0 : SelectedIndex;
            for (int i = 0; i < Items.Count; i++)
            {
                // start is never negative, since an index of -1 maps to 0. The modulo wraps past
                // the end.
                int num2 = Math.Max(0, start + i) % Items.Count;
                var item = Items[num2];
                if (!checkSelected || item.IsSelected)
                {
                    if (ItemTemplate == null)
                    {
                        string text = ConvertToString(item);
                        if (doComparission(text))
                        {
                            return num2;
                        }
                    }
                }
            }
            return NOTHING_SELECTED_INDEX;
        }

        private string ConvertToString(object item)
        {
            return FormattedString(GetItemValue(item));
        }

        /// <summary>
        /// With DisplayMemberPath set, the property is read from the wrapper's Content, or from the
        /// item itself, falling back to that object when the property gives null. Without it, group
        /// items give GroupText, and ListViewItems give their Content as text, or an empty string
        /// when it is null.
        /// </summary>
        private object GetItemValue(object item)
        {
            if (!string.IsNullOrEmpty(DisplayMemberPath))
            {
                var itemText = item as C1MultiSelectItem;
                if (itemText != null)
                {
                    object obj3 = itemText.Content.GetPropertyValue<object>(DisplayMemberPath, null, null, null);
                    if (obj3 != null)
                    {
                        return obj3;
                    }
                    return itemText.Content;
                }
                object obj2 = item.GetPropertyValue<object>(DisplayMemberPath, null, null, null);
                if (obj2 != null)
                {
                    return obj2;
                }
                return item;
            }
            var itemGroup = item as C1MultiSelectGroupItem;
            if (itemGroup != null)
            {
                return itemGroup.GroupText;
            }
            var listItem = item as ListViewItem;
            if (listItem != null)
            {
                return listItem.Content == null ? "" : listItem.Content.ToString();
            }
            return item;
        }

        /// <summary>
        /// With SelectedValuePath set, the property value is returned, or the item itself when that
        /// value is null. Without it, the display value from GetItemValue is returned.
        /// </summary>
        private object GetSelectedValue(object item)
        {
            if (!string.IsNullOrEmpty(SelectedValuePath))
            {
                object obj2 = item.GetPropertyValue<object>(SelectedValuePath, null, null, null);
                if (obj2 != null)
                {
                    return obj2;
                }
                return item;
            }
            return GetItemValue(item);
        }

        /// <summary>
        /// Uses ordinal matching, case-insensitive unless IsTextSearchCaseSensitive is set. For
        /// example, "Apple" and "pp" match in Contains mode but not in StartsWith mode.
        /// </summary>
        private bool IsFilterItem(string itemText, string text)
        {
            return AutoSuggestMode == SuggestMode.Contains
                ? itemText.IndexOf(text, (IsTextSearchCaseSensitive
                    ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase)) >= 0
                : itemText.StartsWith(text, (IsTextSearchCaseSensitive
                    ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Only a running task is cancelled. Its token source is then replaced, so the next task
        /// starts with an uncancelled token. _filterTask is cleared in every case.
        /// </summary>
        internal void CancelFilter()
        {
            if (_filterTask != null && _filterTask.Status == TaskStatus.Running)
            {
                _filterCancellationToken.Cancel();
                _filterCancellationToken.Dispose();
                _filterCancellationToken = new CancellationTokenSource();
            }
            _filterTask = null;
        }


        /// <summary>
        /// A FocusIndex below 0 means no suggestion is focused, so _navigateItem is cleared.
        /// </summary>
        private void NavigationSuggestItem(KeyEventArgs e)
        {
            if (_elementSuggestList != null && _elementSuggestList.Items != null)
            {
                _elementSuggestList.NavigateItem(e);
                _navigateSuggestIndex = _elementSuggestList.FocusIndex;
                if (_navigateSuggestIndex >= 0)
                    _navigateItem = _elementSuggestList.Items[_navigateSuggestIndex];
                else
                    _navigateItem = null;
            }
        }

        private void AddNavigationAppendText()
        {
            if (_navigateItem != null)
            {
                var element = _navigateItem.Content as TextBlock;
                string text = ConvertToString(element.Tag);

                if (DisplayMode == DisplayMode.Tag)
                {
                    _elementEditor.SetTagAppendText(text, 0, text.Length);
                }
                else
                {
                    _elementEditor.SetTextAppendText(text, 0, text.Length, _filterTagIndex);
                }
            }
        }
        #endregion private methods

        #region public events
        /// <summary>
        /// Occurs when the selection changes.
        /// </summary> 
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// The sender argument is not passed on; handlers always receive this control.
        /// </summary>
        protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        /// <summary>
        /// Uses FastClearItems when the collection is a C1MultiSelectCollection, and plain Clear
        /// otherwise.
        /// </summary>
        private void FastClearSelectedItems()
        {
            var collection = SelectedItems as C1MultiSelectCollection;
            if (collection != null)
            {
                collection.FastClearItems();
            }
            else
            {
                SelectedItems.Clear();
            }
        }

        /// <summary>
        /// The first item whose value equals SelectedValue wins, compared either directly or after
        /// Convert.ChangeType to SelectedValue's type; for example, SelectedValue "5" matches an
        /// int property of 5. Conversion errors are skipped, and no match clears SelectedItem.
        /// </summary>
        private void UpdateFromSelectedValue()
        {
            foreach (C1MultiSelectItem item in Items)
            {
                object itemData = item.GetActualItem();
                if ((string.IsNullOrEmpty(SelectedValuePath)
                    && object.Equals(SelectedValue, itemData))
                    || (!string.IsNullOrEmpty(SelectedValuePath)
                    && object.Equals(SelectedValue, itemData.GetPropertyValue<object>(SelectedValuePath, null, null, null))))
                {
                    SelectedItem = itemData;
                    return;
                }
                try
                {
                    if (!string.IsNullOrEmpty(SelectedValuePath) && SelectedValue != null && object.Equals(SelectedValue, (Convert.ChangeType(itemData.GetPropertyValue<object>(SelectedValuePath, null, null, null), SelectedValue.GetType(), null)
                        )))
                    {
                        SelectedItem = itemData;
                        return;
                    }
                }
                catch
                {
                    //ignore if there is a conversion error
                }
            }

            SelectedItem = null;
        }

        /// <summary>
        /// Mirrors an item's own IsSelected into SelectedItems. Single mode also sets SelectedItem.
        /// On deselection it clears the index only when that item is the current SelectedItem, by
        /// reference comparison. Other modes add items without duplicates.
        /// </summary>
        internal void OnItemIsSelectedChanged(C1MultiSelectItem item)
        {
            if (_internalSelectionChanged)
            {
                return;
            }

            object itemData = item.GetActualItem();
            if (SelectionMode == C1SelectionMode.Single)
            {
                if (item.IsSelected)
                {
                    SelectedItems.Add(itemData);
                    SelectedItem = itemData;
                }
                else
                {
                    if (SelectedItem == itemData)
                    {
                        SelectedIndex = -1;
                    }
                }
            }
            else
            {
                if (item.IsSelected)
                {
                    if (!SelectedItems.Contains(itemData))
                    {
                        SelectedItems.Add(itemData);
                    }
                }
                else if (SelectedItems.Contains(itemData))
                {
                    SelectedItems.Remove(itemData);
                }
            }
        }
        #endregion public events

        #region visual state manager
        /// <summary>
        /// Responsible for the common state of the animation.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                if (!IsMouseOver)
                {
                    VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
                }
                else
                {
                    VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
                }
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
            }
        }

        /// <summary>
        /// Exactly one of the two lists is visible at a time, and both parts must exist.
        /// </summary>
        private void ChangeVisualStateFilter(bool showFilterList)
        {
            if (showFilterList)
            {
                _elementSuggestList.Visibility = Visibility.Visible;
                _elementItemList.Visibility = Visibility.Collapsed;
            }
            else
            {
                _elementItemList.Visibility = Visibility.Visible;
                _elementSuggestList.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Matches the HeaderFormat visual state to IsHeaderFormatVisible; called on change and
        /// when the template is applied.
        /// </summary>
        protected void ChangeVisualStateHeaderFormat(bool useTransitions)
        {
            if (IsHeaderFormatVisible)
            {
                VisualStateManagerEx.GoToState(this, "ShowHeaderFormat", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "HideHeaderFormat", useTransitions);
            }
        }
        #endregion

        #region initialize parts
        /// <summary>
        /// The captions are local values taken from resources, so a style setter for them has no
        /// effect, while bindings or explicit values replace them.
        /// </summary>
        private void InitializeModel()
        {
            _filterCancellationToken = new CancellationTokenSource();
            Items = new MultiSelectItemsCollection(this);
            SizeChanged += OnSizeChanged;
            Loaded += OnLoaded;
            SelectAllCaption = C1.WPF.Input.Resources.Resources.SelectAllCaption;
            UnSelectAllCaption = C1.WPF.Input.Resources.Resources.UnSelectAllCaption;
        }

        /// <summary>
        /// GroupStyle entries added before the template are moved to the list view. The base
        /// collection is cleared so they live in one place. The header or tags are then set for the
        /// current selection.
        /// </summary>
        private void InitializeUI()
        {
            InitializeEditorPart();
            InitializeCheckListPart();
            InitializeListViewPart();
            InitializeSuggestListPart();
            InitializeDropDownPart();
            if (base.GroupStyle.Count > 0)
            {
                var groupStyles = new System.Windows.Controls.GroupStyle[base.GroupStyle.Count];
                base.GroupStyle.CopyTo(groupStyles, 0);
                base.GroupStyle.Clear();
                foreach (var groupStyle in groupStyles)
                {
                    GroupStyle.Add(groupStyle);
                }
            }
            OnMaxHeaderItemsChanged();
        }

        /// <summary>
        /// Detaches the list view handlers before a new template replaces the parts.
        /// </summary>
        private void FinalizeUI()
        {
            Loaded -= OnLoaded;
            _elementItemList.SelectionChanged -= ItemList_SelectionChanged;
            _elementItemList.SelectionChanging -= ItemList_SelectionChanging;
        }

        /// <summary>
        /// A selection made before the template, for example in markup, is pushed into the list
        /// view when the counts differ. The list's handlers are attached only afterwards, so that
        /// push is not echoed back. OnMaxSelectedItemsChanged then applies a limit it skipped
        /// before the template existed.
        /// </summary>
        private void InitializeCheckListPart()
        {
            _navigateSuggestIndex = -1;
            _elementItemList.SetBinding(C1ListView.ItemsSourceProperty, this, "ItemsSource", BindingMode.Default, null, true);
            _elementItemList.IsSwipeEnabled = true;
            _elementItemList.SetBinding(ItemsControl.GroupStyleSelectorProperty, new Binding { Path = new PropertyPath("GroupStyleSelector"), Source = this, Mode = BindingMode.TwoWay });
            _elementItemList.SetBinding(C1ListView.SelectAllCaptionProperty, new Binding { Path = new PropertyPath("SelectAllCaption"), Source = this });
            _elementItemList.SetBinding(C1ListView.UnSelectAllCaptionProperty, new Binding { Path = new PropertyPath("UnSelectAllCaption"), Source = this });
            _elementItemList.SetBinding(C1ListView.SelectionModeProperty, new Binding { Path = new PropertyPath("SelectionMode"), Source = this });

            if (SelectedItems != null)
            {
                if (SelectedItems.Count != _elementItemList.SelectedItems.Count())
                {
                    foreach (var item in SelectedItems)
                    {
                        var index = MyIndexOf(item);
                        UpdateListView(index, true, true);
                    }
                    SyncTagsWithSelection();
                }
            }
            _elementItemList.SelectionChanged += ItemList_SelectionChanged;
            _elementItemList.SelectionChanging += ItemList_SelectionChanging;
            _elementItemList.Loaded += ItemList_Loaded;
            OnMaxSelectedItemsChanged();
        }

        private void ItemList_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateSelectedState();
        }

        /// <summary>
        /// Trims e.AddedItems in place before the list view applies them, so MaxSelectedItems is
        /// enforced where the selection starts. A negative limit (the default -1) means no limit,
        /// and a change that adds nothing cannot exceed it, so both return at once. The guard stops
        /// the SelectedItems edits below from being echoed back into the list view.
        /// </summary>
        private void ItemList_SelectionChanging(object sender, SelectionChangedEventArgs<int> e)
        {
            if (_internalSelectionChanged)
            {
                return;
            }
            if (MaxSelectedItems < 0 || e.AddedItems.Count == 0)
            {
                return;
            }

            // newSelection refers to the same set as e.AddedItems, not a copy, so each Remove
            // below also shrinks newSelection and lets the while loops end.
            IOrderedSet<int> newSelection = e.AddedItems;

            _internalSelectionChanged = true;

            if (SelectionMode == C1SelectionMode.CheckBox)
            {
                // No removals means a row was clicked. The newest additions are dropped until
                // existing plus new fit the limit; for example, with a limit of 3, 2 selected and
                // 2 added, the last added index is dropped.
                if (e.RemovedItems.Count == 0) //listviewitem selected
                {
                    int selectedCount = SelectedItems.Count;
                    while (selectedCount + newSelection.Count > MaxSelectedItems)
                    {
                        e.AddedItems.Remove(newSelection[newSelection.Count - 1]);
                    }
                }
                else // checkbox
                {
                    // With removals present, the checkbox path compares the count of AddedItems
                    // alone with the limit. If its last index is already selected, extras are
                    // dropped from the front; otherwise they are dropped from the back, keeping
                    // the earliest ones.
                    bool isLast = true;
                    if (SelectedItems.Select(x => MyIndexOf(x)).ToList().Contains(newSelection.Last()))
                    {
                        isLast = false;
                    }

                    if (isLast)
                    {
                        while (newSelection.Count > MaxSelectedItems)
                        {
                            e.AddedItems.Remove(newSelection[newSelection.Count - 1]);
                        }
                    }
                    else
                    {
                        while (newSelection.Count > MaxSelectedItems)
                        {
                            e.AddedItems.Remove(newSelection[0]);
                        }
                    }
                }
            }
            else if (SelectionMode == C1SelectionMode.MultiSelect)
            {
                // MultiSelect first cuts SelectedItems back to the limit from its end, so a
                // selection that grew past a lowered limit is brought in line before new items are
                // weighed.
                while (SelectedItems.Count > MaxSelectedItems)
                {
                    SelectedItems.RemoveAt(SelectedItems.Count - 1);
                }

                // At the limit every addition is refused. Below it, additions that are not already
                // selected are dropped from the end until the added set is within the limit; for
                // example, a limit of 2 with three new rows keeps the first two.
                if (SelectedItems.Count == MaxSelectedItems)
                {
                    e.AddedItems.Clear(); 
                }
                else
                {
                    for (int i = newSelection.Count - 1; i >= 0; i--)
                    {
                        if (newSelection.Count <= MaxSelectedItems)
                            break;
                        
                        if (!SelectedItems.Contains(Items[newSelection[i]].GetActualItem()))
                        {
                            e.AddedItems.Remove(newSelection[i]);
                        }
                    }                    
                }
            }

            _internalSelectionChanged = false;
        }

        /// <summary>
        /// Turns the list view's index changes into SelectedItems changes, then refreshes every
        /// dependent property in one pass. The guard keeps the property callbacks from feeding
        /// back. _skipSelectionEvent suppresses the per-item events from SelectedItems, so a single
        /// SelectionChanged carrying all removed and added items is raised at the end.
        /// </summary>
        private void ItemList_SelectionChanged(object sender, C1.WPF.Core.SelectionChangedEventArgs<int> e)
        {
            if (_internalSelectionChanged)
            {
                return;
            }
            if (_dataCollectionChanged)
            {
                _dataCollectionChanged = false;
            }
            _internalSelectionChanged = true;
            var items = new List<object>();
            int count = Items.Count;
            _skipSelectionEvent = true;
            // Indices at or beyond Items.Count are ignored, and a negative index clears
            // SelectedItem.
            foreach (var num in e.RemovedItems)
            {
                if (num > -1)
                {
                    if (num < count)
                    {
                        Items[num].IsSelected = false;
                        SelectedItems.Remove(Items[num].GetActualItem());
                        items.Add(Items[num].GetActualItem());
                    }
                }
                else
                {
                    SelectedItem = null;
                }
            }            

            // As a workaround to fix a 353584    [Input]	Selection and delimiters are broken in C1MultiSelect changed, because of the changes in our RatingControl
            // we need to disable 'CheckDuplicate' in SelectedItems collection. The whole issue is 
            // that listBox can contains duplicates, which can't contain SelectedItems.
            //The problem reproduced at our control sample (By applaing .NET data kind filter through multiselect).As a result of that filtering we will 
            // get 2 or 3 options from our list and keyboard navigation will break.
            // What is the point behind SelectedItems.. it is probably used for saving the selection of items in case if list source is changing, and we need to save previous state of the control before we will populate it with new source. 
            // What is the point behind CheckDuplicate.. it is probably used for saving selection state when data source is changed and there are 2 items that looks identical for end user, but they are not equals technically
            var multiSelectCollection = SelectedItems as C1MultiSelectCollection;
            if (multiSelectCollection != null)
            {
                multiSelectCollection.CheckDuplicate = false;
            }
            // arg gathers the added data items for the combined event. An item is added again when
            // it is not yet selected, or when the list view holds it a number of times other than
            // one.
            var arg = new List<object>();
            foreach (var num in e.AddedItems)
            {
                if (num < count && num > -1)
                {
                    object actualItem = Items[num].GetActualItem();
                    if (!SelectedItems.Contains(actualItem) || _elementItemList.SelectedItems.Count(x => x.Equals(actualItem)) != 1)
                    {
                        Items[num].IsSelected = true;
                        SelectedItems.Add(Items[num].GetActualItem());

                        arg.Add(Items[num].GetActualItem());
                    }
                }
            }

            if (multiSelectCollection != null)
            {
                multiSelectCollection.CheckDuplicate = true;
            }

            // In Single mode the first selected item becomes SelectedItem. With nothing selected,
            // both SelectedItem and SelectedIndex are cleared.
            if (SelectedItems != null && SelectedItems.Count > 0)
            {
                //Single Mode
                if (SelectionMode == C1SelectionMode.Single)
                {
                    SelectedItem = SelectedItems[0];
                    SelectedIndex = MyIndexOf(SelectedItem);
                }
            }
            else
            {
                SelectedItem = null;
                SelectedIndex = NOTHING_SELECTED_INDEX;
            }
            // Tags are rebuilt only when the count header is not shown. The duplicate check is off
            // because SelectedItems may hold equal items here.
            if (!UpdateHeader())
            {
                SyncTagsWithSelection(false);
            }
            if (SelectionMode != C1SelectionMode.Single)
            {
                UpdateSelectedItem();
            }
            // Text is rebuilt before SelectedValue, which is derived from the SelectedItem set
            // above. In the MultiSelect and CheckBox modes that SelectedItem is the joined text
            // from UpdateSelectedItem.
            Text = GetTextFromItems();
            SelectedValue = GetSelectedValue(SelectedItem);
            if (SelectionMode == C1SelectionMode.Single)
            {
                SelectedIndex = MyIndexOf(SelectedItem);
            }
            else if (SelectionMode == C1SelectionMode.MultiSelect || SelectionMode == C1SelectionMode.CheckBox)
            {
                if (SelectedItems != null && SelectedItems.Any())
                {
                    SelectedIndex = MyIndexOf(SelectedItems[0]);
                }
            }
            // SelectedIndex follows the first selected item only when no SelectAll or UnselectAll
            // is pending.
            if (_initSelectedState == SelectedState.None && SelectedItems.Count > 0)
            {
                SelectedIndex = MyIndexOf(SelectedItems[0]);
            }

            _internalSelectionChanged = false;
            _skipSelectionEvent = false;

            // The event is raised after both flags are lowered, so handlers see a settled state
            // and may change the selection themselves.
            OnSelectionChanged(sender, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, items, arg));
            // A pending SelectAll or UnselectAll counts as done once the list view has reported
            // the change it caused.
            if (_initSelectedState != SelectedState.None)
            {
                _initSelectedState = SelectedState.None;
            }
        }

        /// <summary>
        /// The editor is not a tab stop; focus that reaches the control is passed to it in
        /// OnGotFocus. Focusing the editor closes the dropdown. The editor's tag limit follows
        /// MaxSelectedItems one way.
        /// </summary>
        private void InitializeEditorPart()
        {
            _elementEditor.IsTabStop = false;
            _elementEditor.TagRemoved += Editor_TagRemoved;
            _elementEditor.Editing += Editor_Editing;
            _elementEditor.TagInserted += Editor_TagInserted;
            _elementEditor.TagExited += Editor_TagExited;
            _elementEditor.TagUpdating += Editor_TagUpdating;
            _elementEditor.TagInserting += Editor_TagInserting;
            _elementEditor.TagsReset += Editor_TagsReset;

            _elementEditor.GotFocus += (a, e) =>
            {
                DisplayDDL(false);
            };

            _elementEditor.SetBinding(C1TagEditor.MaxSelectedItemsProperty, new Binding("MaxSelectedItems") { Source = this, Mode = BindingMode.OneWay });
        }

        private void InitializeDropDownPart()
        {
            _elementDropDown.SetBinding(Control.IsTabStopProperty, new Binding { Path = new PropertyPath("IsTabStop"), Source = this, Mode = BindingMode.OneWay });
            UpdateDropDownWidth();
        }

        private void InitializeSuggestListPart()
        {
            _elementSuggestList.SelectionChanged += SuggestListSelectionChanged;
        }
        #endregion

        #region life cycle
        /// <summary>
        /// Builds the visual tree and connects the template parts.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // On a repeated template, handlers on the old parts are detached first. The template
            // must supply all five named parts, because InitializeUI uses them without null
            // checks.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;
            _elementEditor = GetTemplateChild("Editor") as C1TagEditor;
            _elementHeaderFormat = GetTemplateChild("HeaderFormat") as ContentControl;
            _elementItemList = GetTemplateChild("ItemList") as C1ListView;
            _elementSuggestList = GetTemplateChild("SuggestList") as C1ListView;
            _elementDropDown = GetTemplateChild("DropDown") as C1DropDown;
            ChangeVisualStateHeaderFormat(false);
            InitializeUI();
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the parts once, and only when disposing.
            if (!IsDisposed && disposing)
            {
                if (IsUIInitialized)
                {
                    FinalizeUI();
                    IsUIInitialized = false;
                }
                _elementEditor?.Dispose();
                ((C1ItemsControl)_elementItemList)?.Dispose();
                ((C1ItemsControl)_elementSuggestList)?.Dispose();
                _elementDropDown?.Dispose();
                _elementEditor = null;
                _elementHeaderFormat = null;
                _elementItemList = null;
                _elementSuggestList = null;
                _elementDropDown = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            _elementEditor?.Focus();
        }

        /// <summary>
        /// Tab moves focus to the next or previous element outside the control unless TabNavigation
        /// is Continue.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.Key == Key.Tab && KeyboardNavigation.GetTabNavigation(this) != KeyboardNavigationMode.Continue)
            {
                if (e.IsShiftPressed())
                {
                    e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                else
                {
                    e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        /// <summary>
        /// Shows the count header when more items are selected than MaxHeaderItems, for example 6
        /// with the default of 5. Returns true so callers skip rebuilding tags.
        /// </summary>
        private bool UpdateHeader()
        {
            if (SelectedItems != null)
            {
                IsHeaderFormatVisible = SelectedItems.Count > MaxHeaderItems;
                if (IsHeaderFormatVisible)
                {
                    // HeaderFormat is used only when set on this instance, whether directly or by
                    // binding. Otherwise, including when it comes from a style, the resource text
                    // is used.
                    string tempHeaderFormat = (ReadLocalValue(HeaderFormatProperty) != DependencyProperty.UnsetValue)
                        ? HeaderFormat : C1.WPF.Input.Resources.Resources.ItemsSelected;
                    // Both {count} and {0} are replaced with the count; for example, "{0} chosen"
                    // with 7 items gives "7 chosen".
                    tempHeaderFormat = tempHeaderFormat.Replace("{count}", SelectedItems.Count.ToString());
                    _elementHeaderFormat.Content = tempHeaderFormat.Replace("{0}", SelectedItems.Count.ToString());
                    _elementEditor.UpdateTextFromTags();
                    return true;
                }
            }
            IsHeaderFormatVisible = false;
            return false;
        }

        /// <summary>
        /// Tag changes made by SyncTagsWithSelection are ignored. Only a selected item matching the
        /// removed tag is deselected.
        /// </summary>
        private void Editor_TagRemoved(object sender, RoutedEventArgs e)
        {
            if (!_syncingTagsWithItems)
            {
                var tag = sender as C1Tag;
                if (tag != null)
                {
                    var index = MyIndexOf(tag.Tag, true);
                    UpdateListView(index, false, true);
                }
            }
        }

        private void Editor_Editing(object sender, TagEditorEditingEventArgs e)
        {
            // When the tag is deleted,the bindingSource is updated.The bindingSource is subscribed collectionChanged event,so it executes the subscribed event.In Filter(),filterText changes and there is no visible or suggestion.It makes the bug.
            if (!_syncingTagsWithItems)
            {
                // Empty text closes the dropdown. Otherwise the tag position and text start a
                // filter, and while text is being deleted nothing is appended.
                _filterText = string.Empty;
                if (string.IsNullOrEmpty(e.Text))
                {
                    DisplayDDL(false);
                    return;
                }
                _filterTagIndex = e.Position;
                _filterText = e.Text;
                _isAllowSuggest = !_elementEditor.IsDeletingText();
                Filter();
            }
        }

        /// <summary>
        /// A user-inserted tag selects its row and closes the suggest list.
        /// </summary>
        private void Editor_TagInserted(object sender, RoutedEventArgs e)
        {
            if (!_syncingTagsWithItems)
            {
                var tag = sender as C1Tag;
                if (tag != null)
                {
                    var index = MyIndexOf(tag.Tag);
                    UpdateListView(index, true, true);
                }

                if (_elementSuggestList.Visibility == Visibility.Visible)
                {
                    ChangeVisualStateFilter(false);
                    DisplayDDL(false);
                    _navigateSuggestIndex = -1;
                }
            }
        }

        /// <summary>
        /// Any open dropdown is closed. When the text changed, the tag is removed and re-inserted
        /// at the same place, bound to the matching item; text that matches no item leaves it
        /// removed.
        /// </summary>
        private void Editor_TagExited(object sender, RoutedEventArgs e)
        {
            if (IsDropDownOpen)
            {
                ChangeVisualStateFilter(false);
                DisplayDDL(false);
                _navigateSuggestIndex = -1;
            }
            var tag = sender as C1Tag;
            if (tag != null)
            {
                var ee = e as TagEndEditedEventArgs;
                if (ee != null && object.Equals(ee.OldText, ee.NewText))
                {
                    return;
                }
                bool updating = _updatingTags;
                _updatingTags = true;
                var tagIndex = _elementEditor.Tags.IndexOf(tag);
                _elementEditor.RemoveTagAt(tagIndex);
                var itemIndex = MyIndexOf(tag.Content);
                if (itemIndex != -1)
                {
                    InsertTag(tagIndex, tag.Content.ToString(), Items[itemIndex]);
                }
                _updatingTags = updating;
            }
        }

        /// <summary>
        /// An edit whose text matches no item is cancelled; otherwise the tag points to the item
        /// wrapper.
        /// </summary>
        private void Editor_TagUpdating(object sender, CancelEventArgs e)
        {
            var tag = sender as C1Tag;
            if (tag != null)
            {
                int index = MyIndexOf(tag.Text);
                if (index == NOTHING_SELECTED_INDEX)
                {
                    e.Cancel = true;
                    return;
                }
                tag.Tag = Items[index];
            }
        }

        /// <summary>
        /// Insertion is cancelled for unknown items, or when the limit is already exceeded. The tag
        /// is then pointed at the data object or group text, which MyIndexOf matches against
        /// Content.
        /// </summary>
        private void Editor_TagInserting(object sender, CancelEventArgs e)
        {
            var tag = sender as C1Tag;
            if (tag != null)
            {
                int index = MyIndexOf(tag.Tag);
                if (index == NOTHING_SELECTED_INDEX || (MaxSelectedItems > 0 && SelectedItems.Count > MaxSelectedItems && !SelectedItems.Contains(Items[index])))
                {
                    e.Cancel = true;
                    return;
                }
                C1MultiSelectGroupItem itemGroup = Items[index] as C1MultiSelectGroupItem;
                if (itemGroup != null)
                {
                    tag.Tag = itemGroup.GroupText;
                }
                else if (Items[index].Content != null)
                {
                    tag.Tag = Items[index].Content;
                }
            }
        }

        /// <summary>
        /// When all tags are cleared, Single mode drops SelectedItem. Other modes unselect the list
        /// view, whose SelectionChanged then updates SelectedItems.
        /// </summary>
        private void Editor_TagsReset(object sender, RoutedEventArgs e)
        {
            if (SelectionMode == C1SelectionMode.Single)
            {
                if (SelectedItem != null)
                {
                    SelectedItem = null;
                }
            }
            else
            {
                _elementItemList.UnselectAll();
            }
        }

        /// <summary>
        /// Rebuilds every tag from SelectedItems. While _syncingTagsWithItems is set, the editor
        /// handlers ignore these changes. Does nothing while _updatingTags is set or when there is
        /// no editor. With checkDuplicate false, equal items each get a tag.
        /// </summary>
        private void SyncTagsWithSelection(bool checkDuplicate = true)
        {
            if (_elementEditor == null || _updatingTags)
            {
                return;
            }
            _syncingTagsWithItems = true;
            _elementEditor.ClearTags();
            if (SelectedItems != null)
            {
                foreach (var item in SelectedItems)
                {
                    if (!checkDuplicate || !ContainsInTags(item))
                    {
                        InsertTag(ConvertToString(item), item);
                    }
                }
            }
            _syncingTagsWithItems = false;
        }

        private bool ContainsInTags(object obj)
        {
            for (int i = 0; i < _elementEditor.Tags.Count; i++)
            {
                if (_elementEditor.Tags[i].Tag != null && _elementEditor.Tags[i].Tag.Equals(obj))
                {
                    return true;
                }
            }
            return false;
        }

        private void InsertTag(string text, object tag)
        {
            InsertTag(_elementEditor.Tags.Count, text, tag);
        }

        /// <summary>
        /// Outside MultiSelect and CheckBox modes at most one tag exists, and a new one replaces
        /// all others.
        /// </summary>
        private void InsertTag(int index, string text, object tag)
        {
            if (SelectionMode == C1SelectionMode.MultiSelect || SelectionMode == C1SelectionMode.CheckBox)
            {
                _elementEditor.InsertTag(index, text, tag);
            }
            else
            {
                _elementEditor.ClearTags();
                _elementEditor.InsertTag(text, tag);
            }
        }

        private void UpdateListView(int index, bool isSelected, bool force = false)
        {
            if (_elementItemList != null)
            {
                _elementItemList.UpdateSelectedItem(index, isSelected, force);
            }
        }
        #endregion
    }
}
