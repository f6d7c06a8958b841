using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections.Specialized;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Xml;
using C1.Util.Licensing;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a Windows C1ComboBox control.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType()]
	[ToolboxBitmap(typeof(global::C1.Win.GaldaZo.C1ComboBox), "C1ComboBox.png"), Designer(typeof(global::C1.Win.GaldaZo.Design.C1ComboBoxDesigner)), DefaultProperty("Items"), DefaultEvent("SelectedItemChanged")]
	[LicenseProvider(), ToolboxItem(true)]
    [DesignTimeVisible(true)]
	[C1Description("C1ComboBox", "Provides a textbox with drop-down item list.")]
	public class C1ComboBox : C1DropDownControl, System.ComponentModel.ISupportInitialize, IComboItemsFactoryData
	{
		// the combo box's UI Automation element (245's ComboBoxDropDownProvider: the expand-collapse pattern, the open list)
		internal override C1.Win.GaldaZo.UIAutomation.TextBoxProvider CreateUiaProvider()
		{
			return new ComboBoxDropDownProvider(this);
		}

		#region Initializers and constructors
        /// <summary>
        /// Upper bound accepted by the MaxDropDownItems setter; values 0 through 100 are valid.
        /// </summary>
        internal const int MaxCountDropDownItems = 100;
        /// <summary>
        /// Number of items moved by Page Up and Page Down when the list is not open; for example,
        /// from index 30 Page Up selects 8.
        /// </summary>
        const int SCROLL_COUNT = 22;

        /// <summary>
        /// Word-wrapping item layout with an image, for right-to-left text, with the text cell
        /// placed before the image cell. The single {0} fills both the text and the img src, so the
        /// item text also serves as the image source.
        /// </summary>
        const string ITEM_HTML_IMAGE_PATTERN_RTL = "<table><tr><td><div DIR='RTL'>{0}</div></td><td><img src='{0}' width=16 height=16 /></img></td></tr></table>";
        const string ITEM_HTML_IMAGE_PATTERN_LTR = "<table><tr><td><img src='{0}' width=16 height=16></img></td><td><div>{0}</div></td></tr></table>";

        /// <summary>
        /// Text-only patterns, used when no ItemsImageList is set; {0} receives the escaped item
        /// text from GetHtmlItem.
        /// </summary>
        const string ITEM_HTML_TEXT_PATTERN_LTR = @"<div>{0}</div>";
        const string ITEM_HTML_TEXT_PATTERN_RTL = @"<div DIR='RTL'>{0}</div>";

        /// <summary>
        /// The _NOWRAP variants match the four patterns above but add white-space:nowrap;
        /// GetActualHtmlPattern picks them when Style.WordWrap is false.
        /// </summary>
        const string ITEM_HTML_IMAGE_PATTERN_RTL_NOWRAP = "<table><tr><td><div style='white-space:nowrap' DIR='RTL'>{0}</div></td><td><img src='{0}' width=16 height=16 /></img></td></tr></table>";
        const string ITEM_HTML_IMAGE_PATTERN_LTR_NOWRAP = "<table><tr><td><img src='{0}' width=16 height=16></img></td><td><div style='white-space:nowrap'>{0}</div></td></tr></table>";

        const string ITEM_HTML_TEXT_PATTERN_LTR_NOWRAP = @"<div style='white-space:nowrap'>{0}</div>";
        const string ITEM_HTML_TEXT_PATTERN_RTL_NOWRAP = @"<div style='white-space:nowrap' DIR='RTL'>{0}</div>";

        /// <summary>
        /// Order matters here: Initialize sets fields before ProviderInfo.Validate runs. Init runs
        /// after it; Init assigns properties, creates the search helper and loads the predefined
        /// style.
        /// </summary>
        public C1ComboBox()
			: base()
		{
            Initialize();
			ProviderInfo.Validate(typeof(C1ComboBox), this);
			Init();
		}

		/// <summary>
		/// Same sequence as the parameterless constructor, but the runtime key and the calling
		/// assembly are passed to ProviderInfo.Validate.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public C1ComboBox(string runtimeKey)
			: base(runtimeKey)
		{
            Initialize();
			ProviderInfo.Validate(typeof(C1ComboBox), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);
			Init();
		}
		#endregion

        #region Properties

        /// <summary>
        /// Created lazily by the Items getter through CreateItemsCollection; stays null until first
        /// read.
        /// </summary>
        private ComboBoxItemList _items;

        private ComboItemMode _itemMode;
        /// <summary>
        /// Raw user pattern with {Text} placeholders; GetActualHtmlPattern turns {Text} into {0} in
        /// HtmlPattern mode.
        /// </summary>
        private string _htmlPattern = string.Empty;

        /// <summary>
        /// Chooses whether suggestions must start with the typed text or may contain it anywhere
        /// (see FindSuggestions).
        /// </summary>
        [DefaultValue(AutoSuggestMode.Default)]
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.AutoSuggestMode", "The search method used in auto-suggest mode.")]
        public AutoSuggestMode AutoSuggestMode
        {
            get;
            set;
        }

        /// <summary>
        /// When true, OnMouseWheel moves the selection while the list is closed and the control is
        /// not read-only.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.MouseWheelSelection", "Indicating whether the selected item changes using the mouse wheel when the C1ComboBox isn't dropped down.")]
        [DefaultValue(true)]
        public bool MouseWheelSelection
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Wrap-around for the Up and Down keys and for SpinUp and SpinDown; the page keys never
        /// wrap.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.AllowSpinLoop", "Determines whether the spinner moves to the first item when it reaches the last, or to the last when it reaches the first.")]
        public bool AllowSpinLoop
        {
            get;
            set;
        }

        /// <summary>
        /// Remembers that ListItems was requested, because the base control is given CustomSource
        /// instead, with the item texts supplied as that custom source.
        /// </summary>
        bool _autoCompleteSourceListItemsMode;

        /// <summary>
        /// ListItems is emulated. The setter stores the flag and passes CustomSource to the base,
        /// and the getter reports ListItems back; for example, after setting ListItems,
        /// BaseAutoCompleteSource reads CustomSource. Every assignment rebuilds the source list.
        /// </summary>
        [TypeConverter(typeof(EnumConverter))]
        public AutoCompleteSource AutoCompleteSource
        {
            get
            {
                if (_autoCompleteSourceListItemsMode)
                {
                    return AutoCompleteSource.ListItems;
                }

                return BaseAutoCompleteSource;
            }
            set
            {
                if (value == AutoCompleteSource.ListItems)
                {
                    _autoCompleteSourceListItemsMode = true;
                    BaseAutoCompleteSource = AutoCompleteSource.CustomSource;
                }
                else
                {
                    _autoCompleteSourceListItemsMode = false;
                    BaseAutoCompleteSource = value;
                }

                SetAutoCompleteSource();
            }
        }

        /// <summary>
        /// The getter recreates an empty collection whenever the field is null. The setter rebuilds
        /// the base source only when a different reference is assigned.
        /// </summary>
        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get
            {
                if (_autoCompleteCustomSource == null)
                {
                    _autoCompleteCustomSource = new AutoCompleteStringCollection();
                }               

                return _autoCompleteCustomSource;
            }
            set
            {
                if (_autoCompleteCustomSource != value)
                {
                    _autoCompleteCustomSource = value;

                    SetAutoCompleteSource();
                }
            }
        }

        AutoCompleteStringCollection _autoCompleteCustomSource = new AutoCompleteStringCollection();

        AutoCompleteMode _autoCompleteMode;

        /// <summary>
        /// Kept apart from the base mode, which the setter always forces to None; suggest and
        /// append behaviour comes from this control's own key handling, which tests these flags.
        /// </summary>
        public AutoCompleteMode AutoCompleteMode
        {
            get
            {
                return _autoCompleteMode;
            }
            set
            {
                _autoCompleteMode = value;

                BaseAutoCompleteMode = AutoCompleteMode.None;
            }
        }

        /// <summary>
        /// Lazily created; the first read also subscribes Items_CollectionChanged, so later list
        /// changes update the selection and the auto-complete source.
        /// </summary>
        [C1Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [C1Description("C1ComboBox.Items", "The items in the combo box")]
        public ComboBoxItemList Items
        {
            get
            {
                if (_items == null)
                {                    
                    _items = CreateItemsCollection();
                    _items.CollectionChanged += Items_CollectionChanged;
                    if (_items == null)
                        throw new InvalidOperationException();
                }
                return _items;
            }
        }

        /// <summary>
        /// Remove and Reset adjust or clear the selection; every other action only rebuilds the
        /// auto-complete list.
        /// </summary>
        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    // A removal or reset clears the selection when the selected index falls in the
                    // removed range; a selection after a removed block moves up with its item.
                    if (e.OldItems != null && e.OldStartingIndex >= 0 &&
                        _selectedIndex >= e.OldStartingIndex + e.OldItems.Count)
                    {
                        // Example: removing 2 items starting at 1 while index 4 is selected gives
                        // 4 >= 3, so the selection becomes 2 and still refers to the same item.
                        _selectedIndex -= e.OldItems.Count;
                    }
                    else if ((_selectedIndex == e.OldStartingIndex) ||
                        (e.OldItems != null && 
                        _selectedIndex >= e.OldStartingIndex &&
                        _selectedIndex <= e.OldItems.Count + e.OldStartingIndex ))
                    {
                        // Example: removing 2 items at 1 while index 2 is selected goes through
                        // the setter, which also nulls SelectedItem and raises both change events.
                        SelectedIndex = -1;
                    }                   
                    break;
                // Add, Replace, Move and any other action only refresh the auto-complete list.
                default:
                    SetAutoCompleteSource();
                    break;
            }
        }

        /// <summary>
        /// A real change re-renders the current selection through OnItemModeChanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(ComboItemMode.Default)]
        [C1Description("C1ComboBox.ItemMode", "Specifies the combobox item mode.")]
        public ComboItemMode ItemMode
        {
            get
            {
                return _itemMode;
            }
            set
            {
                if (_itemMode != value)
                {
                    _itemMode = value;
                    OnItemModeChanged();
                }
            }
        }

        /// <summary>
        /// Used only when ItemMode is HtmlPattern. {Text} stands for the display text, and {Name}
        /// stands for any column or property of the item (see GetHtmlItem).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("<div>{Text}</div>")]
        [C1Description("C1ComboBox.HtmlPattern", "Specifies the pattern to build HTML representation of combobox items.")]
        public string HtmlPattern
        {
            get
            {
                return _htmlPattern;
            }
            set
            {
                if (_htmlPattern != value)
                {
                    _htmlPattern = value;
                    OnHtmlPatternChanged();
                }
            }
        }

        /// <summary>
        /// Overridden only to declare the designer default; Init assigns DropDown as well.
        /// </summary>
        [DefaultValue(DropDownControlButtonFlags.DropDown)]
        public override DropDownControlButtonFlags VisibleButtons
        {
            get
            {
                return base.VisibleButtons;
            }
            set
            {
                base.VisibleButtons = value;
            }
        }

        /// <summary>
        /// -1 means nothing is selected; otherwise an index into Items, kept in range by the
        /// SelectedIndex setter.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Backing store for SelectedItem; it can hold a value that matches no item (see
        /// SetSelectedValue).
        /// </summary>
        private object _selectedValue;

        /// <summary>
        /// Reading returns the stored value; assigning goes through SetSelectedValue, which also
        /// looks the value up in Items.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public object SelectedItem
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                SetSelectedValue(value);
            }
        }

        /// <summary>
        /// Stores the value and raises SelectedItemChanged only when the reference differs, so an
        /// equal but separately boxed value still counts as a change. It then searches Items from
        /// index, wrapping around, and selects the match. When nothing matches, the index is set to
        /// -1. If the index was already -1, the setter does nothing and the unmatched value stays
        /// in SelectedItem; otherwise the setter clears it.
        /// </summary>
        void SetSelectedValue(object value, int index = 0)
        {
            if (_selectedValue != value)
            {
                _selectedValue = value;
                OnSelectedItemChanged();
            }

            if (!UpdateIndexWithValue(_selectedValue, index))
            {
                SelectedIndex = -1;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get 
            {
                return _selectedIndex;
            }
            set
            {
                // Valid range is -1 through Items.Count - 1; with an empty list only -1 is
                // accepted.
                if ((value < -1) ||
                    (value >= Items.Count))
                {
                    throw new System.ArgumentOutOfRangeException();
                }

                // Assigning the current index again does nothing, and no events fire.
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;

                    // update the bitmap and text shown in the combo
                    SelectItem(value);

                    // When the selection is cleared, SelectedItem is nulled directly. Otherwise
                    // SetSelectedValue stores the item and searches again from the same index; it
                    // hits at once and refreshes the display a second time through SelectItem.
                    if (_selectedIndex == -1)
                    {
                        if (_selectedValue != null)
                        {
                            _selectedValue = null;
                            OnSelectedItemChanged();
                        }
                    }
                    else
                    {
                        SetSelectedValue(Items[_selectedIndex], _selectedIndex);
                    }

                    // SelectedItemChanged, if raised, has already fired, so handlers of this event
                    // see the new item.
                    OnSelectedIndexChanged();

                    // if in auto-suggest mode, set the cursor after autosuggest text.
                    if (InAutoSuggestMode && Text.IndexOf(AutoSuggestText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        // Puts the caret at the end while auto-suggesting, so typing continues
                        // after the suggested text.
                        this.Select(this.Text.Length, 0);
                    }
                }
            }
        }

        /// <summary>
        /// SelectItem looks images up by a key equal to the item text; in Html mode a missing key
        /// falls back to GetHtmlItemImage from the drop-down form.
        /// </summary>
        ImageList _itemImageList;

        /// <summary>
        /// The ImageList to get the images to display in the combobox items.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ComboBox.ItemImageList", "The ImageList to get the images to display in the combobox items.")]
        [DefaultValue((ImageList)null)]
        public ImageList ItemsImageList
        {
            get
            {
                return _itemImageList;
            }
            set
            {
                if (_itemImageList != value)
                {
                    _itemImageList = value;
                }
            }
        }

        private ComboBoxStyle _style;

        [C1Category("Appearance")]
        [C1Description("C1ComboBox.Style", "The style of the drop down form and combobox items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComboBoxStyle Style
        {
            // Created on first read; Init loads predefined theme values into it.
            get
            {
                if (_style == null)
                {
                    _style = new ComboBoxStyle();
                }

                return _style;
            }
        }

        #region ** data properties        

        /// <summary>
        /// Specifies the index of the initially selected item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.InitialSelectedIndex", "Specifies the index of the initially selected item.")]
        [DefaultValue(-1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int InitialSelectedIndex
        {
            get;
            set;
        }

        object _itemsDataSource = null;

        [C1Category("Data")]
        [AttributeProvider(typeof(IListSource))]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public object ItemsDataSource
        {
            get
            {
                return _itemsDataSource;
            }
            // Any assignment, even of the same object, reloads the items and clears the selection
            // through SetItemsDataSource.
            set
            {
                _itemsDataSource = value;
                SetItemsDataSource(_itemsDataSource, ItemsDisplayMember);
            }
        }

        /// <summary>
        /// Empty means each item is displayed as itself; otherwise it names a column or property
        /// read by GetValueByMemberName.
        /// </summary>
        string _itemsDisplayMember = "";

        [C1Category("Data")]
        [C1Description("C1ComboBox.ItemsDisplayMember", "The property to display items for this C1ComboBox control.")]
        [DefaultValue("")]
        public string ItemsDisplayMember
        {
            get
            {
                return _itemsDisplayMember;
            }
            // Null is stored as empty. A real change reloads the items, and passing -1 leaves the
            // selection cleared.
            set
            {
                if (_itemsDisplayMember != value)
                {
                    if (value == null)
                    {
                        _itemsDisplayMember = "";
                    }
                    else
                    {
                        _itemsDisplayMember = value;
                    }

                    SetItemsDataSource(ItemsDataSource, _itemsDisplayMember, -1);
                }
            }
        }

        /// <summary>
        /// Read by GetValue when an item is clicked; changing it does not reload the items.
        /// </summary>
        string _itemsValueMember = "";
        [C1Category("Data")]
        [C1Description("C1ComboBox.ItemsValueMember", "The path of the property to use as the actual value for the items in the C1ComboBox control.")]
        [DefaultValue("")]
        public string ItemsValueMember
        { 
            get
            {
                return _itemsValueMember;
            }
            set
            {
                if (_itemsValueMember != value)
                {
                    if (value == null)
                    {
                        _itemsValueMember = "";
                    }
                    else
                    {
                        _itemsValueMember = value;
                    }
                }                
            }
        }

        string _itemsImageMember = "";

        [C1Category("Data")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ItemsImageMember
        {
            get
            {
                return _itemsImageMember;
            }
            set
            {
                if (_itemsImageMember != value)
                {
                    if (value == null)
                    {
                        _itemsImageMember = "";
                    }
                    else
                    {
                        _itemsImageMember = value;
                    }
                }
            }
        }

        /// <summary>
        /// When true, SelectedIndex follows BindingSource.Position on load and on PositionChanged.
        /// SelectItem writes Position back whatever this flag is.
        /// </summary>
        bool _useItemsBindingSource = false;
        [C1Category("Data")]
        [C1Description("C1ComboBox.UseItemsDataSource", "Keeps SelectedIndex property synchronized with BindingSource.Position.")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseItemsBindingSource
        {
            get
            {
                return _useItemsBindingSource;
            }
            set
            {
                if (_useItemsBindingSource != value)
                {
                    _useItemsBindingSource = value;
                    OnUseItemsBindingSourceChanged();
                }
            }
        }

        /// <summary>
        /// TranslateValue implies TextDetached: turning it on sets TextDetached, and
        /// OnTextDetachedChanged turns it off when TextDetached is cleared. With both on, typed
        /// text that names an item becomes that item as the parsed value.
        /// </summary>
        bool _translateValue = false;
        [C1Category("Data")]
        [C1Description("C1ComboBox.TranslateValue", "Translates Value to Text using items data source.")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool TranslateValue
        {
            get
            {
                return _translateValue;
            }
            set
            {
                if (_translateValue != value)
                {
                    _translateValue = value;
                    if (_translateValue)
                    {
                        TextDetached = true;
                    }
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Hooks the drop-down form's keys and tooltips, so auto-suggest typing inside the form
        /// reaches this control; Dispose removes the same handlers.
        /// </summary>
        protected override void OnCreateDropDownFrom(DropDownForm dropDownForm)
        {
            base.OnCreateDropDownFrom(dropDownForm);

            DropDownForm.KeyPress += DropDownForm_KeyPress;
            DropDownForm.KeyDown += DropDownForm_KeyDown;
            DropDownForm.TooltipShowing += DropDownForm_TooltipShowing;
        }

        void DropDownForm_TooltipShowing(object sender, TooltipShowingEventArgs e)
        {
            OnTooltipShowing(e);
        }

        /// <summary>
        /// Only the default form class name is accepted, because this control casts DropDownForm to
        /// C1ComboBoxItemsForm in many places.
        /// </summary>
        internal override void ValidateDropDownFormClassName(string value)
        {
            if(value != DefaultDropDownFormClassName)
            {
                throw new ArgumentException("C1ComboBox cannot use custom drop down forms.");
            }
        }

        /// <summary>
        /// Same rule for an assigned form instance: it must be a C1ComboBoxItemsForm.
        /// </summary>
        internal override void ValidateDropDownForm(object value)
        {
            if (!(value is C1ComboBoxItemsForm))
            {
                throw new ArgumentException("C1ComboBox cannot use custom drop down forms.");
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the CLR type of the custom drop down form for this C1ComboBox.
        /// </summary>
        [Browsable(false)]
        public override string DropDownFormClassName
        {
            get
            {
                return base.DropDownFormClassName;
            }
            set
            {
                base.DropDownFormClassName = value;
            }
        }

        /// <summary>
        /// Copied onto the drop-down form each time it opens; derived controls can return true.
        /// </summary>
        [Browsable(false)]
        protected virtual bool SetSelectedIndexImmediately { get { return false; }}

        int _maxDropDownItems = 0;
        [C1Category("Behavior")]

        [DefaultValue(0)]
        [Localizable(true)]
        [C1Description("C1ComboBox.MaxDropDownItems", "Gets or sets the maximum number of items to be shown in the drop-down portion of the C1ComboBox.")]
        public int MaxDropDownItems
        {
            get
            {
                return _maxDropDownItems;
            }
            set
            {
                // Accepts 0 through MaxCountDropDownItems; for example, 101 throws
                // ArgumentOutOfRangeException with a localized message.
                if (value < 0 || value > MaxCountDropDownItems)
                {
                    throw new System.ArgumentOutOfRangeException("MaxDropDownItems", string.Format(GaldaZo.GaldaZoStrings.errWrongMaxDropDownItems, value));
                }

                _maxDropDownItems = value;
            }
        }

        /// <summary>
        /// When true, OnMouseWheel marks the wheel event handled, whether or not the selection then
        /// moves.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.HandleScrolling", "Indicates whether the C1ComboBox handles the scrolling of the parent control or not.")]
        [DefaultValue(false)]
        public bool HandleScrolling
        {
            get;
            set;
        }

        [C1Category("Behavior")]
        [C1Description("C1ComboBox.ShowTooltip", "Indicates whether the C1ComboBox displays a tooltip for the highlighted drop-down list item or not.")]
        [DefaultValue(false)]
        public bool ShowTooltip
        {
            // The value lives on the drop-down form: it reads false and ignores writes while no
            // form exists.
            get
            {
                if(DropDownForm == null)
                {
                    return false;
                }

                return DropDownForm.ShowTooltip;
            }
            set
            {
                if(DropDownForm != null)
                {
                    DropDownForm.ShowTooltip = value;
                }
            }
        }

        /// <summary>
        /// Indicates whether C1ComboBox should preload items into the dropdown form after setting the data source.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.AllowPreload", "Indicates whether C1ComboBox should preload items into the dropdown form after setting the data source.")]
        [DefaultValue(false)]
        public bool AllowPreload
        {
            // Checked by SetItemsDataSource, which refreshes the form's cache only for lists of
            // more than 300 items.
            get; set;
        }

        /// <summary>
        /// Holds the explicit width. It is ignored while _isDefaultDropDownWidth is true, when the
        /// getter returns the control's Width instead.
        /// </summary>
        int _dropDownWidth;
        /// <summary>
        /// Gets or set the width of the drop down box in a combo box.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ComboBox.DropDownWidth", "Gets or set the width of the drop down box in a combo box.")]
        public int DropDownWidth
        {
            get
            {
                if (_isDefaultDropDownWidth)
                {
                    return Width;
                }
                else
                {
                    return _dropDownWidth;
                }
            }
            set
            {
                // Any value different from the current Width makes the width explicit; a value
                // equal to Width leaves the default state as it was. For example, with Width 120,
                // setting 200 fixes the list width at 200 even if the control later grows.
                _dropDownWidth = value;
                if (_dropDownWidth.Equals(Width) == false)
                {
                    _isDefaultDropDownWidth = false;
                }
            }
        }

        /// <summary>
        /// Designer convention methods found by name, so their names must match the property; the
        /// width is serialized only when it differs from Width.
        /// </summary>
        [global::System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDropDownWidth()
        {
            return (DropDownWidth.Equals(Width) == false);
        }

        [global::System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetDropDownWidth()
        {
            // The setter alone keeps the explicit state when given Width, so the flag is set
            // afterwards to make the width follow the control again.
            DropDownWidth = Width;
            _isDefaultDropDownWidth = true;
        }

        bool _isDefaultDropDownWidth = true;

        /// <summary>
        /// True whenever the effective width is positive, which under the default behaviour means
        /// whenever the control has a width.
        /// </summary>
        internal bool FixedWidth
        {
            get
            {
                return DropDownWidth > 0;
            }
        }

        #endregion // properties

        #region ** public

        /// <summary>
        /// Loads items without selecting any.
        /// </summary>
        public void SetItemsDataSource(object dataSource, string dataMember)
        {
            SetItemsDataSource(dataSource, dataMember, -1);
        }
        

        /// <summary>
        /// The BindingSource currently subscribed to; null when the data source is anything else.
        /// </summary>
        BindingSource _bindingSource;
        /// <summary>
        /// Resubscribes only when a different object is passed, then clears the selection and
        /// reloads Items. The order of the type checks matters: an enum Type becomes its values,
        /// anything enumerable, including BindingSource and DataView, is copied into a list, and
        /// the rest goes to SetItemsDataBinding, which handles IList and IListSource such as
        /// DataTable. Afterwards an in-range index is applied, auto-complete is rebuilt, and the
        /// BindingSource position is followed when enabled.
        /// </summary>
        public void SetItemsDataSource(object dataSource, string dataMember, int selectedIndex)
        {
            if (dataSource != _bindingSource)
            {
                // detach previous bindingsource
                if (_bindingSource != null)
                {
                    _bindingSource.ListChanged -= _bindingSource_ListChanged;
                    _bindingSource.PositionChanged -= _bindingSource_PositionChanged;
                }

                // attach to the new binding source
                if (dataSource is BindingSource)
                {
                    _bindingSource = dataSource as BindingSource;
                    _bindingSource.ListChanged += _bindingSource_ListChanged;
                    _bindingSource.PositionChanged += _bindingSource_PositionChanged;
                }
                else
                {
                    _bindingSource = null;
                }
            }


            // Cleared before loading, so no stale index refers into the new list.
            ClearSelected();

            if (dataSource == null)
            {
                SetItemsDataBinding(null);
            }
            else if (dataSource is Type && ((Type)dataSource).IsEnum)
            {
                SetEnum((Type)dataSource);
            }
            else if (dataSource is IEnumerable)
            {
                SetEnumerable((IEnumerable)dataSource);
            }
            else
            {
                SetItemsDataBinding(dataSource);
            }

            // Example: selectedIndex 5 with 3 loaded items is ignored, and the selection stays -1.
            if (selectedIndex > -1 && selectedIndex < Items.Count)
            {
                SelectedIndex = selectedIndex;
            }

            SetAutoCompleteSource();

            if (UseItemsBindingSource)
            {
                SyncToBindingSourcePosition();
            }

            if (AllowPreload)
            {
                // Preloading happens only for more than 300 items, and only when the form is a
                // C1ComboBoxItemsForm.
                if (Items.Count > 300)
                {
                    C1ComboBoxItemsForm frm = DropDownForm as C1ComboBoxItemsForm;
                    if (frm != null)
                        frm.UpdateCache();
                }
            }
        }

        /// <summary>
        /// Follows the source's current record while synchronization is on.
        /// </summary>
        void _bindingSource_PositionChanged(object sender, EventArgs e)
        {
            if (UseItemsBindingSource)
            {
                SyncToBindingSourcePosition();
            }
        }

        /// <summary>
        /// Skipped while Initialization is true; EndInit performs the sync then.
        /// </summary>
        void OnUseItemsBindingSourceChanged()
        {
            if (!Initialization)
            {
                SyncToBindingSourcePosition();
            }
        }

        internal void SyncBindingSourcePosition()
        {
            SyncBindingSourcePosition(SelectedIndex);
        }

        /// <summary>
        /// Writes Position only for an index inside the source, so -1 (no selection) leaves
        /// Position unchanged.
        /// </summary>
        internal void SyncBindingSourcePosition(int index)
        {
            if ((_bindingSource != null) && (index >= 0) && (index < _bindingSource.Count))
            {
                _bindingSource.Position = index;
            }
        }

        /// <summary>
        /// A Position of -1 or a Position beyond the loaded items leaves the selection as it is.
        /// </summary>
        internal void SyncToBindingSourcePosition()
        {
            if (_bindingSource != null)
            {
                if (_bindingSource.Position != -1)
                {
                    if (_bindingSource.Position < Items.Count)
                    {
                        SelectedIndex = _bindingSource.Position;
                    }
                }
            }
        }

        /// <summary>
        /// Any list change reloads all items from the same source, so the selection is cleared; it
        /// comes back only through UseItemsBindingSource.
        /// </summary>
        void _bindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            SetItemsDataSource(_bindingSource, "");
        }

        #endregion

        #region ** implementation

        /// <summary>
        /// Loads the enum's values, in Enum.GetValues order, as boxed enum items, and switches to
        /// DropDownList so only listed values can be picked; a non-enum type throws
        /// ArgumentException.
        /// </summary>
        void  SetEnum(Type T)
        {
            if (!T.IsEnum)
                throw new System.ArgumentException("Enum type expected.");

            IEnumerable array = Enum.GetValues(T);
            List<object> list = new List<object>();

            foreach (object item in array)
            {
                list.Add(item);
            }

            Items.SetBoundItems(list);
            this.DropDownStyle = DropDownStyle.DropDownList;
        }

        /// <summary>
        /// Copies the sequence once. Later changes to the source are seen only when a reload
        /// happens, such as the one a subscribed BindingSource triggers.
        /// </summary>
        void SetEnumerable(IEnumerable array)
        {
            List<object> list = new List<object>();

            foreach (object item in array)
            {
                list.Add(item);
            }

            Items.SetBoundItems(list);
        }
        #endregion

        #region ** events
        public event EventHandler SelectedItemChanged;

        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Occurs before a tooltip is displayed for a highlighted drop-down list item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.TooltipShowing", "Occurs before a tooltip is displayed for a highlighted drop-down list item.")]
        public event EventHandler<TooltipShowingEventArgs> TooltipShowing;
        #endregion

        #region ** IMPLEMENTATION

        #region Base

        /// <summary>
        /// Give access to the base auto-complete settings, which this class's own AutoCompleteMode
        /// and AutoCompleteSource properties hide.
        /// </summary>
        internal virtual AutoCompleteMode BaseAutoCompleteMode
        {
            get
            {
                return base.AutoCompleteMode;
            }
            set
            {
                base.AutoCompleteMode = value;
            }
        }

        internal virtual AutoCompleteSource BaseAutoCompleteSource
        {
            get
            {
                return base.AutoCompleteSource;
            }
            set
            {
                base.AutoCompleteSource = value;
            }
        }
        #endregion

        #region ** key processing
        /// <summary>
        /// Created in Init; GetItemByKeyCode and GetKeyString depend on it.
        /// </summary>
        ComboBoxSearchItemHelper _comboBoxSearchItemHelper;

        internal object GetItemByKeyCode(Keys keyCode)
        {
            return _comboBoxSearchItemHelper.GetItem(keyCode);
        }

        internal string GetKeyString(Keys keyCode)
        {
            return _comboBoxSearchItemHelper.GetKeyString(keyCode);
        }
        #endregion **
        bool UseItemImages
        {
            get
            {
                return ItemsImageList != null;
            }
        }

        /// <summary>
        /// With a display member, reads that member from the bound item and, in Html mode, strips
        /// the markup. Otherwise it asks the drop-down form, which must then be a
        /// C1ComboBoxItemsForm.
        /// </summary>
        string GetItemText(int index)
        {
            if (ItemsDisplayMember != "")
            {
                
                string text = System.Convert.ToString(GetValueByMemberName(Items.GetBoundItem(index), ItemsDisplayMember));

                if (ItemMode == ComboItemMode.Html)
                {
                    text = XmlUnescape(text);
                }

                return text;
            }
            else
            {
                return ((C1ComboBoxItemsForm)(object)DropDownForm).GetItemText(index);
            }
        }

        Image GetHtmlItemImage(int index)
        {
            return ((C1ComboBoxItemsForm)(object)DropDownForm).GetHtmlItemImage(index);
        }

        /// <summary>
        /// Called when a list item is clicked; the image is copied unless in Html mode. While
        /// auto-suggesting, the list shows suggestion strings, so the clicked text is matched
        /// against the items and, failing that, placed in the box as is. Otherwise the item's value
        /// member is selected, searching from the clicked index.
        /// </summary>
        internal void ItemClicked(int index, string text, Image image)
        {
            if (UseItemImages && ItemMode != ComboItemMode.Html)
            {
                Image = image;
            }

            if (InAutoSuggestMode)
            {
                if (!SelectItemByText(text))
                {
                    SetBaseText(text);
                }
            }
            else
            {
                // When the value matches the clicked item, starting the search at index picks that
                // row even if an earlier item is equal.
                SetSelectedValue(GetValue(Items[index]), index);                
            }

            CloseDropDown();
        }

        /// <summary>
        /// True while SelectItem runs, so OnTextChanged and OnValueChanged ignore the Text and
        /// Value changes it makes.
        /// </summary>
        bool _selectingItem;

        /// <summary>
        /// Shows the item at index, or nothing for -1. With a data source the bound item becomes
        /// Value; without one its text does. With TextDetached the item text is also written to
        /// Text, and in edit mode the item is only proposed. force writes _selectedIndex directly
        /// without raising events. The BindingSource position is updated last.
        /// </summary>
        internal void SelectItem(int index, bool force = false)
        {
            _selectingItem = true;

            object boundItem = null;
            string text = string.Empty;
            Image image = null;

            if (index != -1)
            {

                if(ItemsDataSource != null)
                {
                    boundItem = Items[index];
                }
                else
                {
                    boundItem = GetItemText(index);
                }

                // The image key defaults to the bound item's ToString and switches to the display
                // text when TextDetached is on.
                string textValue = boundItem != null ? boundItem.ToString() : string.Empty;

                if (TextDetached)
                {
                    textValue = text = GetItemText(index);
                }

                if (UseItemImages)
                {
                    if (ItemsImageList.Images.ContainsKey(textValue))
                    {
                        image = ItemsImageList.Images[textValue];
                    }
                    else if (ItemMode == ComboItemMode.Html)
                    {
                        image = GetHtmlItemImage(index);
                    }
                }
            }

            // Assigned even for -1 or without an image list, which removes any previous image.
            Image = image;

            if (EditMode)
            {
                SetProposedValue(boundItem);
            }
            else
            {
                Value = boundItem;
            }

            if(TextDetached)
            {
                Text = text;
            }

            if(force)
            {
                if(_selectedIndex != index)
                {
                    _selectedIndex = index;
                }
            }

            SyncBindingSourcePosition(index);

            _selectingItem = false;
        }

        /// <summary>
        /// Factory hook for Items; derived controls may return a derived list, but it must not be
        /// null.
        /// </summary>
        protected virtual ComboBoxItemList CreateItemsCollection()
        {
            return new ComboBoxItemList(this);
        }

        /// <summary>
        /// Re-applies the current index so text and image use the new mode; with -1 this clears
        /// them.
        /// </summary>
        protected virtual void OnItemModeChanged()
        {
            SelectItem(this.SelectedIndex, false);
        }

        protected virtual void OnHtmlPatternChanged()
        {
        }

        /// <summary>
        /// User edits, not those made by SelectItem, drop the selection. The exception is
        /// TextDetached with TranslateValue on, where text equal to an item selects that item.
        /// Afterwards a list requested by OnKeyPress is opened and filtered here, once Text holds
        /// the typed character.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (!_selectingItem)
            {
                if (!TextDetached || !TranslateValue || !SelectItemByText(Text))
                {
                    ClearSelected();
                }                
            }

            base.OnTextChanged(e);

            if(_openDropDownOnTextChange)
            {
                this.OpenDropDown(false);

                if(InAutoSuggestMode)
                {
                    ((C1ComboBoxItemsForm)(object)DropDownForm).SetFilter(AutoSuggestMode, AutoSuggestText);
                }
            }

            // Reset on every text change, so a later change, such as one made from code, does not
            // open the list.
            _openDropDownOnTextChange = false;
        }

        /// <summary>
        /// Uses FindTextInBoundItems: an exact match is preferred, otherwise the last
        /// case-insensitive match is taken.
        /// </summary>
        bool SelectItemByText(string text)
        {
            int index = FindTextInBoundItems(text);
            if (index >= 0)
            {
                SelectedIndex = index;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A Value set while not editing selects the matching item or clears the selection. The
        /// second block does the same lookup when TranslateValue and TextDetached are on, which
        /// also covers edit mode.
        /// </summary>
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);

            if (!_selectingItem && !EditMode)
            {
                if (!UpdateIndexWithValue(Value))
                {
                    SelectedIndex = -1;
                }
            }

            if (!_selectingItem && TranslateValue && TextDetached)
            {
                if(!UpdateIndexWithValue(Value))
                {
                    SelectedIndex = -1; // value not related to items
                }
            }
        }

        protected override void OnTextDetachedChanged()
        {
            base.OnTextDetachedChanged();

            if(!TextDetached)
            {
                TranslateValue = false;
            }
        }

        protected virtual void OnSelectedItemChanged()
        {
            SelectedItemChanged?.Invoke(this, new EventArgs());
        }

        protected virtual void OnSelectedIndexChanged()
        {
            SelectedIndexChanged?.Invoke(this, new EventArgs());
        }

        protected virtual void OnTooltipShowing(TooltipShowingEventArgs e)
        {
            TooltipShowing?.Invoke(this, e);
        }

        /// <summary>
        /// Resets index and item without calling SelectItem, so Text, Value and Image are left
        /// unchanged. SelectedIndexChanged fires before SelectedItemChanged here, the reverse of
        /// the SelectedIndex setter.
        /// </summary>
        void ClearSelected()
        {
            if (_selectedIndex != -1)
            {
                _selectedIndex = -1;
                OnSelectedIndexChanged();
            }

            if (_selectedValue != null)
            {
                _selectedValue = null;
                OnSelectedItemChanged();
            }
        }

        /// <summary>
        /// Used by Up and Down when nothing is selected but text is present, to select the item the
        /// text names.
        /// </summary>
        bool UpdateItemWithCurrentText()
        {
            int index = FindTextInBoundItems(Text);

            if (index >= 0)
            {
                SelectedIndex = index;
                return true;
            }

            return false;
        }

        /// <summary>
        /// If the matching index is already selected, the setter would do nothing, so SelectItem is
        /// called directly to refresh Text, Value and Image.
        /// </summary>
        bool UpdateIndexWithValue(object value, int startIndex = 0)
        {

            int index = FindValueInBoundItems(value, startIndex);

            if (index >= 0)

            {
                if (SelectedIndex == index)
                {
                    SelectItem(index);
                }
                else
                {
                    SelectedIndex = index;
                }

                return true;
            }

            return false;
        }

        bool CanSelectIndex(int index)
        {
            return index >= 0 && index < Items.Count;
        }
        #endregion ** IMPLEMENTATION

        /// <summary>
        /// Handles IList and IListSource through GetList; any other non-null source leaves Items as
        /// they were.
        /// </summary>
        void SetItemsDataBinding(object dataSource)
        {
            ClearSelected();

            if (dataSource == null)
            {
                Items.SetBoundItems(null);
            }
            else if (dataSource is IList)
            {
                Items.SetBoundItems((IList)dataSource);
            }
            else if (dataSource is IListSource)
            {
                Items.SetBoundItems(((IListSource)dataSource).GetList());
            }

            SetAutoCompleteSource();
        }
        #region Html Utils

        /// <summary>
        /// Pattern for the control's own items; IComboItemsFactoryData.ActualHtmlPattern
        /// substitutes the plain text pattern while auto-suggesting.
        /// </summary>
        internal string ActualHtmlPattern
        {
            get
            {
                return GetActualHtmlPattern(ItemMode, ItemsImageList);
            }
        }

        /// <summary>
        /// HtmlPattern mode uses the user pattern with {Text} turned into {0}. Html mode passes the
        /// item markup through the pattern "{0}". Otherwise one of eight fixed patterns is chosen
        /// by word wrap, image list and right-to-left. For example, WordWrap off, an image list and
        /// RightToLeft.Yes give ITEM_HTML_IMAGE_PATTERN_RTL_NOWRAP.
        /// </summary>
        string GetActualHtmlPattern(ComboItemMode itemMode, ImageList itemsImageList)
        {
            if (itemMode == ComboItemMode.HtmlPattern)
            {
                return _htmlPattern.Replace("{Text}", "{0}");
            }
            else if (itemMode == ComboItemMode.Html)
            {
                return "{0}";
            }

            if (Style.WordWrap)
            {
                if (itemsImageList != null)
                {
                    if (IsRightToLeft)
                    {
                        return ITEM_HTML_IMAGE_PATTERN_RTL;
                    }
                    else
                    {
                        return ITEM_HTML_IMAGE_PATTERN_LTR;
                    }
                }
                else
                {
                    if (IsRightToLeft)
                    {
                        return ITEM_HTML_TEXT_PATTERN_RTL;
                    }
                    else
                    {
                        return ITEM_HTML_TEXT_PATTERN_LTR;
                    }
                }
            }
            else
            {
                if (itemsImageList != null)
                {
                    if (IsRightToLeft)
                    {
                        return ITEM_HTML_IMAGE_PATTERN_RTL_NOWRAP;
                    }
                    else
                    {
                        return ITEM_HTML_IMAGE_PATTERN_LTR_NOWRAP;
                    }
                }
                else
                {
                    if (IsRightToLeft)
                    {
                        return ITEM_HTML_TEXT_PATTERN_RTL_NOWRAP;
                    }
                    else
                    {
                        return ITEM_HTML_TEXT_PATTERN_LTR_NOWRAP;
                    }
                }
            }
        }

        internal bool IsRightToLeft
        {
            get
            {
                return RightToLeft == RightToLeft.Yes;
            }
        }

        /// <summary>
        /// True when the control is right-to-left or any item's display text contains a character
        /// for which CharHelper.IsRTL is true; it scans all items, so the cost grows with the list.
        /// </summary>
        internal bool IsRightToLeftItems
        {
            get
            {
                if(IsRightToLeft)
                {
                    return true;
                }

                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (IsRTLText(System.Convert.ToString(GetText(Items.GetBoundItem(i)))))
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion

        /// <summary>
        /// Tries object.Equals first. Null or DBNull on either side matches only by that first
        /// test. In Html mode a string also matches when it equals the unescaped expected string.
        /// When the types differ, expected is passed through ChangeType with value's type and then
        /// compared. Same-type values that are not Equals never match.
        /// </summary>
        internal bool ValuesAreEqual(object value, object expected)
        {
            if (object.Equals(value, expected))
            {
                return true;
            }
            
            if (value == null || value == System.DBNull.Value || expected == null || expected == System.DBNull.Value)
            {
                return false;
            }

            Type type = value.GetType();

            if (ItemMode == ComboItemMode.Html)
            {
                // In Html mode, a string value also matches an item whose unescaped markup equals
                // it. For example, "a&amp;b" matches "a&b".
                if (expected.GetType() == type && type == typeof(string))
                {
                    if (object.Equals(value, XmlUnescape(expected != null ? expected.ToString() : null)))
                    {
                        return true;
                    }
                }
            }

            if (expected.GetType() != type)
            {
                // try conversion if type neeq is different but convertable
                expected = ChangeType(expected, type);
                return value.Equals(expected);
            }

            return false;
        }

        /// <summary>
        /// Searches from index to the end, then wraps to the items before index. Example: with 5
        /// items and index 3, the order is 3, 4, 0, 1, 2. Returns -1 when nothing matches; an index
        /// at or beyond Count only runs the wrapped pass over all items.
        /// </summary>
        internal int FindValueInBoundItems(object value, int index = 0)
        {
            int i, j;

            for (i = index, j = Items.Count; i < j; i++)
            {
                if (ValuesAreEqual(value, Items[i]))
                {
                    return i;
                }
            }

            if (index > 0)
            {
                for (i = 0, j = index < Items.Count ? index : Items.Count; i < j; i++)
                {
                    if (ValuesAreEqual(value, Items[i]))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// An exact match is returned at once; otherwise the last case-insensitive match wins.
        /// Example: items Apple and APPLE with text apple give 1. text must not be null, because
        /// ToUpper is called on it.
        /// </summary>
        internal int FindTextInBoundItems(string text)
        {
            int news = -1;

            string upperText = text.ToUpper();

            for (int count = Items.Count, i = 0; i < count; ++i)
            {
                string val = System.Convert.ToString(GetText(Items.GetBoundItem(i)));

                if (ItemMode == ComboItemMode.Html)
                {
                    val = XmlUnescape(val);
                }

                if (val == text)
                {
                    return i;
                }

                if (upperText == val.ToUpper())
                {
                    news = i;
                }
            }

            return news;
        }

        #region ** items splitting
        /// <summary>
        /// True when any character passes CharHelper.IsRTL; an empty string gives false.
        /// </summary>
        internal static bool IsRTLText(string text)
        {
            foreach (char c in text)
            {
                if (CharHelper.IsRTL(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one item's markup. In HtmlPattern mode {0} receives the escaped display text, and
        /// each {Name} that matches a DataRow column or an item property is renumbered to the next
        /// argument index. Example: "&lt;b&gt;{0}&lt;/b&gt; {Price}" becomes
        /// "&lt;b&gt;{0}&lt;/b&gt; {1}" with arguments text and price. Other modes format the
        /// pattern with the display text, which is escaped except in Html mode.
        /// </summary>
        internal static string GetHtmlItem(object item, string pattern, ComboItemMode itemMode, string itemsDisplayMember)
        {
            string text;
            List<object> args = new List<object>();

            if (itemMode == ComboItemMode.HtmlPattern)
            {
                // Checked first so that, when present, {0} keeps argument 0 and named placeholders
                // start at 1; without it, the first named placeholder becomes {0}.
                if (pattern.Contains("{0}"))
                {
                    args.Add(XmlEscape(System.Convert.ToString(GetText(item, itemMode, itemsDisplayMember))));
                }

                string tmpPattern = pattern;

                DataRow dr = item as DataRow;

                if (dr != null)
                {                    
                    foreach (System.Data.DataColumn dc in dr.Table.Columns)
                    {
                        if (pattern.Contains("{" + dc.ColumnName + "}"))
                        {
                            tmpPattern = tmpPattern.Replace("{" + dc.ColumnName + "}", "{" + args.Count + "}");
                            args.Add(XmlEscape(System.Convert.ToString(dr[dc.ColumnName])));
                        }
                    }
                }
                else
                {
                    foreach (System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(item))
                    {
                        if (pattern.Contains("{" + pd.Name + "}"))
                        {
                            tmpPattern = tmpPattern.Replace("{" + pd.Name + "}", "{" + args.Count + "}");
                            args.Add(XmlEscape(System.Convert.ToString(pd.GetValue(item))));
                        }
                    }
                }

                // string.Format rules apply: literal braces in the pattern must be written
                // doubled.
                text = string.Format(tmpPattern, args.ToArray());
            }
            else
            {
                object textValue = C1ComboBox.GetText(item, itemMode, itemsDisplayMember);

                if (itemMode != ComboItemMode.Html)
                {
                    textValue = XmlEscape(System.Convert.ToString(textValue));
                }

                text = string.Format(pattern, textValue);
            }

            return text;
        }

        internal object GetText(object item)
        {
            return GetText(item, ItemMode, ItemsDisplayMember);
        }

        /// <summary>
        /// Returns the member named by itemsDisplayMember, or the item itself when that name is
        /// empty.
        /// </summary>
        internal static object GetText(object item, ComboItemMode itemMode, string itemsDisplayMember)
        {
            return GetValueByMemberName(item, itemsDisplayMember);
        }

        /// <summary>
        /// Escapes XML special characters by assigning InnerText and reading InnerXml; for example,
        /// a&lt;b&amp;c becomes a&amp;lt;b&amp;amp;c.
        /// </summary>
        internal static string XmlEscape(string unescaped)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement node = doc.CreateElement("root");
            node.InnerText = unescaped;
            return node.InnerXml;
        }

        /// <summary>
        /// Parses the string as XML content and returns its text with tags removed and surrounding
        /// white space trimmed; for example, "&lt;b&gt;x&lt;/b&gt; " gives "x". Markup that is not
        /// well-formed makes the InnerXml setter throw XmlException.
        /// </summary>
        internal static string XmlUnescape(string escaped)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement node = doc.CreateElement("root");
            node.InnerXml = escaped;
            return node.InnerText.Trim();
        }

        internal object GetValue(object item)
        {
            return GetValueByMemberName(item, ItemsValueMember);
        }

        /// <summary>
        /// An empty member name returns the item itself. Otherwise a DataRow or DataRowView column
        /// of that name is read, then a property found through TypeDescriptor. When none exists,
        /// the item itself is returned. A DBNull column value is returned as is.
        /// </summary>
        internal static object GetValueByMemberName(object item, string memberName)
        {
            object result = item;

            if (memberName != "")
            {
                DataRow dr = item as DataRow;
                DataRowView drv = item as DataRowView;

                if ((dr != null) && dr.Table.Columns.Contains(memberName))
                {
                    result = dr[memberName];
                }
                else if ((drv != null) && drv.DataView.Table.Columns.Contains(memberName))
                {
                    result = drv[memberName];
                }
                else
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(item)[memberName];

                    if (pd != null)
                    {
                        result = pd.GetValue(item);
                    }
                }
            }

            return result;
        }

        #endregion
        /// <summary>
        /// Runs before ProviderInfo.Validate; it only turns on double buffering and sets the
        /// internal auto-complete mode field.
        /// </summary>
        private void Initialize()
        {
            DoubleBuffered = true;

            _autoCompleteMode = AutoCompleteMode.None;
        }

        /// <summary>
        /// Runs after validation. Assigning HtmlPattern goes through its setter and
        /// OnHtmlPatternChanged. The search helper is created here, so key lookups work only once
        /// construction has finished.
        /// </summary>
        private void Init()
        {
            VisibleButtons = DropDownControlButtonFlags.DropDown;
            AutoOpen = false;
            HtmlPattern = "<div>{Text}</div>";
            GapHeight = 0;

            InitialSelectedIndex = -1;

            ComboBoxThemeLoader.LoadPredifined(Style, this.Font, VisualStyle.System);

            _comboBoxSearchItemHelper = new ComboBoxSearchItemHelper(this);
        }

        /// <summary>
        /// In ListItems mode the item display texts are copied into AutoCompleteListItems, which is
        /// handed to the base as its custom source; otherwise the user's custom source is handed
        /// over. Called after changes to the items, the data source or the source setting.
        /// </summary>
        void SetAutoCompleteSource()
        {
            if (AutoCompleteSource == AutoCompleteSource.ListItems)
            {
                AutoCompleteListItems.Clear();

                if (Items.Count > 0)
                {
                    List<string> list = new List<string>();
                    for (int i = 0; i < Items.Count; i++)
                    {
                        // A null display value is added as an empty string.
                        list.Add(System.Convert.ToString(GetText(Items.GetBoundItem(i))));
                    }

                    AutoCompleteListItems.AddRange(list.ToArray());
                }

                base.AutoCompleteCustomSource = AutoCompleteListItems;
            }
            else
            {
                base.AutoCompleteCustomSource = _autoCompleteCustomSource;
            }
        }

        AutoCompleteStringCollection _autoCompleteListItems;

        /// <summary>
        /// Lazily created and reused across rebuilds; SetAutoCompleteSource clears and refills it.
        /// </summary>
        internal AutoCompleteStringCollection AutoCompleteListItems
        {
            get
            {
                if (_autoCompleteListItems == null)
                {
                    _autoCompleteListItems = new AutoCompleteStringCollection();
                }
                return _autoCompleteListItems;
            }
        }

        /// <summary>
        /// After a successful base parse with TranslateValue and TextDetached on, text that names
        /// an item is replaced by the item itself as the parsed value; text that names no item
        /// keeps the base result.
        /// </summary>
        internal override ErrorReasonEnum ParseContent(string text, out object parsedValue, ErrorInfo errorInfo, bool raiseEvents = true)
        {
            ErrorReasonEnum ret = base.ParseContent(text, out parsedValue, errorInfo, raiseEvents);

            if (ret == ErrorReasonEnum.NoErrors)
            {
                if (TranslateValue && TextDetached)
                {
                    int index = FindTextInBoundItems(text);

                    if (index >= 0)
                    {
                        parsedValue = Items[index];
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Only acts while both auto-suggest and auto-append are active. The timer switches
        /// HideSelection off after the list appears, and closing the list sets it back to true.
        /// </summary>
        internal override void OnDropDownFormVisibleChanged(bool visible)
        {
            base.OnDropDownFormVisibleChanged(visible);

            if(InAutoSuggestMode && InAutoAppendMode)
            {
                if(visible)
                {
                    if(HideSelection)
                    {
                        // when showing the drop down, auto append mode
                        // hides the selection, this is undesired in this case
                        _savedHideSelection = HideSelection;
                        RunHideSelectionTimer();
                    }
                }
                else
                {
                    if(!HideSelection && _savedHideSelection)
                    {
                        HideSelection = true;
                    }
                }
            }
        }

        /// <summary>
        /// Turns HideSelection off about 10 ms later on the UI thread; the timer stops itself on
        /// its first tick.
        /// </summary>
        void RunHideSelectionTimer()
        {
            Timer timer = new Timer() { Interval = 10 };

            timer.Tick += (s, e) =>
            {
                ((Timer)s).Stop();
                HideSelection = false;
            };

            timer.Start();
        }

        bool _savedHideSelection = true;

        /// <summary>
        /// Returns early if an earlier handler already handled the event. HandleScrolling marks the
        /// event handled before the selection logic runs. Wheel up (positive Delta) selects the
        /// previous item and wheel down the next, but only when editable, closed and
        /// MouseWheelSelection is on.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            HandledMouseEventArgs hae = e as HandledMouseEventArgs;

            if (hae != null && hae.Handled)
            {
                return;
            }
            
            if(hae != null && HandleScrolling)
            {
                hae.Handled = true;
            }

            if(!ReadOnly && !DroppedDown && MouseWheelSelection)
            {
                if (e.Delta > 0)
                {
                    SelectPrevItem();
                }
                else
                {
                    SelectNextItem();
                }
            }
        }

        /// <summary>
        /// Up and Down move by one item, and Page Up and Page Down (Prior and Next) by a page. In
        /// DropDownList style, other keys jump to an item found by the search helper when the key
        /// maps to a single character. Read-only controls pass every key straight to the base.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!ReadOnly)
            {
                if (e.KeyCode == Keys.Down)
                {
                    e.Handled = SelectNextItem();
                }
                else if (e.KeyCode == Keys.Next)
                {
                    e.Handled = SelectNextPage();
                }
                else if (e.KeyCode == Keys.Up)
                {
                    e.Handled = SelectPrevItem();
                }
                else if (e.KeyCode == Keys.Prior)
                {
                    e.Handled = SelectPrevPage();
                }
                else if (DropDownStyle == DropDownStyle.DropDownList)
                {
                    object item = GetItemByKeyCode(e.KeyCode);

                    if (GetKeyString(e.KeyCode).Length == 1 && item != null)
                    {
                        OpenDropDown(false);
                        SelectedItem = item;
                        e.Handled = true;
                    }
                }
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// With no selection but some text, first tries to select the item the text names.
        /// Otherwise it steps back one; from index 0 this reaches -1, which wraps to the last item
        /// only with AllowSpinLoop. It also moves the highlight in an open AutoOpen list. Returns
        /// true in every case.
        /// </summary>
        bool SelectPrevItem()
        {
            bool updated = false;

            if (SelectedIndex == -1 && Text != "")
            {
                updated = UpdateItemWithCurrentText();

                if (updated)
                {
                    SelectAll();
                }
            }

            if (!updated)
            {
                int newIndex = SelectedIndex - 1;

                if (newIndex >= 0 && newIndex < Items.Count)
                {
                    SelectedIndex = newIndex;
                }
                else if (AllowSpinLoop && newIndex == -1)
                {
                    SelectedIndex = Items.Count - 1;
                }

                updated = true;

                if (AutoOpen && DropDownForm.Visible)
                {
                    ((C1ComboBoxItemsForm)(object)DropDownForm).HighlightPrevItem(AllowSpinLoop, false);
                }
            }

            return updated;
        }

        /// <summary>
        /// With an open AutoOpen list, the page move happens in the list. Otherwise it steps back
        /// SCROLL_COUNT items and clamps to 0; for example, from 10 the target -12 selects 0.
        /// Always returns true.
        /// </summary>
        bool SelectPrevPage()
        {
            if (AutoOpen && DropDownForm.Visible)
            {
                ((C1ComboBoxItemsForm)(object)DropDownForm).HighlightPrevItem(AllowSpinLoop, true);
            }
            else
            {
                int newIndex = SelectedIndex - SCROLL_COUNT;

                if (newIndex >= 0 && newIndex < Items.Count)
                {
                    SelectedIndex = newIndex;
                }
                else if (Items.Count > 0)
                {
                    SelectedIndex = 0;
                }
            }

            return true;
        }

        /// <summary>
        /// Mirror of SelectPrevItem. Example with 3 items: index 2 gives 3, which wraps to 0 only
        /// with AllowSpinLoop. With an empty list and no selection newIndex is 0, which fails both
        /// tests, so nothing changes. Returns true in every case.
        /// </summary>
        bool SelectNextItem()
        {
            bool updated = false;

            if (SelectedIndex == -1 && Text != "")
            {
                updated = UpdateItemWithCurrentText();

                if (updated)
                {
                    SelectAll();
                }
            }

            if (!updated)
            {
                int newIndex = SelectedIndex + 1;

                if (newIndex >= 0 && newIndex < Items.Count)
                {
                    SelectedIndex = newIndex;
                }
                else if(AllowSpinLoop && newIndex > 0)
                {
                    SelectedIndex = 0;
                }

                updated = true;

                if (AutoOpen && DropDownForm.Visible)
                {
                    ((C1ComboBoxItemsForm)(object)DropDownForm).HighlightNextItem(AllowSpinLoop, false);
                }
            }

            return updated;
        }

        /// <summary>
        /// Example with 100 items: from 5 it selects 27; from 90 the target 112 clamps to 99.
        /// </summary>
        bool SelectNextPage()
        {
            if (AutoOpen && DropDownForm.Visible)
            {
                ((C1ComboBoxItemsForm)(object)DropDownForm).HighlightNextItem(AllowSpinLoop, true);
            }
            else
            {
                int newIndex = SelectedIndex + SCROLL_COUNT;

                if (newIndex >= 0 && newIndex < Items.Count)
                {
                    SelectedIndex = newIndex;
                }
                else if (Items.Count > 0)
                {
                    SelectedIndex = Items.Count - 1;
                }
            }

            return true;
        }

		/// <summary>
		/// Letters, digits, white space, punctuation and symbols count as typed characters, so
		/// Enter and Tab count as white space; Backspace and Escape do not.
		/// </summary>
		bool IsCharSymbol(char c)
		{
			return char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || char.IsPunctuation(c) || char.IsSymbol(c);
		}

        string GetSelectedText()
        {
            if (SelectionLength == 0)
            {
                return "";
            }

            return Text.Substring(SelectionStart, SelectionLength);
        }

        /// <summary>
        /// Predicts the text after a key press without changing the control. Escape yields empty
        /// text, and any selection is removed first. A printable key is appended in auto-suggest
        /// mode and otherwise inserted at the caret. Backspace with no removed selection drops the
        /// last character, wherever the caret is. Example: text abcd, selection start 1 length 2,
        /// key x outside auto-suggest gives ad, then axd.
        /// </summary>
        string CompileText(char key)
        {
            if (key == (char)Keys.Escape)
            {
                return "";
            }

            bool removed = false;
            string result = Text;

            if (SelectionLength > 0)
            {
                result = result.Remove(SelectionStart, SelectionLength);
                removed = true;
            }

            if (DropDownStyle != DropDownStyle.DropDownList)
            {
                result = Text;
                if (result.Length >= SelectionStart && SelectionLength > 0)
                    result = result.Remove(SelectionStart, SelectionLength);
            }

            if (IsCharSymbol(key))
            {                
                if (InAutoSuggestMode)
                {
                    result = result + key.ToString();
                }
                else if (SelectionStart < result.Length)
                {
                    result = result.Insert(SelectionStart, key.ToString());
                }
                else
                {
                    result = result + key.ToString();
                }
            }
            else if (key == (char)Keys.Back && !removed)
            {
                if (result.Length > 0)
                {
                    result = result.Remove(result.Length - 1);
                }
            }

            return result;
        }

        public void Select(int idx, int l)
        {
            base.Select(idx, l);
        }

        /// <summary>
        /// Yields lazily: custom-source strings or item display texts, depending on
        /// AutoCompleteSource; any other source yields nothing.
        /// </summary>
        private IEnumerable GetSuggestions()
        {
            if (AutoCompleteSource == AutoCompleteSource.CustomSource)
            {
                foreach (string item in AutoCompleteCustomSource)
                {
                    yield return item;
                }
            }
            else if (AutoCompleteSource == AutoCompleteSource.ListItems)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    string itemText = GetItemText(i);
                    yield return itemText;
                }
            }
        }

        /// <summary>
        /// Returns suggestions that start with text, or contain it anywhere when AutoSuggestMode is
        /// Contains, compared case-insensitively under the current culture, then sorted. Duplicates
        /// are dropped by exact string equality. Example: text an over Banana and Andes gives only
        /// Andes by prefix, but Andes and Banana in Contains mode. Empty text matches everything.
        /// </summary>
        private List<string> FindSuggestions(string text)
        {
            List<string> result = new List<string>();

            foreach (string suggestion in GetSuggestions())
            {
                if (!result.Contains(suggestion))
                {
                    int index = suggestion.IndexOf(text, StringComparison.CurrentCultureIgnoreCase);

                    if (index == 0 || (index > 0 && AutoSuggestMode == AutoSuggestMode.Contains))
                    {
                        result.Add(suggestion);
                    }
                }
            }

            result.Sort();

            return result;
        }

        /// <summary>
        /// Suggest mode needs typed text, no IME composition, a closed list, the Suggest flag, a
        /// non-empty source and at least one suggestion.
        /// </summary>
        bool CanEnterAutoSuggestMode(string text)
        {
            if (ImeCharComposition)
            {
                return false;
            }

            if (text == "")
            {
                return false;
            }

            if (DroppedDown)
            {
                return false;
            }

            if (!AutoCompleteMode.HasFlag(AutoCompleteMode.Suggest))
            {
                return false;
            }

            // empty sugestions
            if (AutoCompleteSource != AutoCompleteSource.ListItems)
            {
                // ListItems always passes this test; CustomSource needs at least one string; any
                // other source never suggests.
                if ((AutoCompleteSource != AutoCompleteSource.CustomSource) || (AutoCompleteCustomSource == null || AutoCompleteCustomSource.Count == 0))
                {
                    return false;
                }
            }

            if (FindSuggestions(text).Count == 0)
            {
                return false;
            }


            return true;
        }
        
        /// <summary>
        /// Append mode needs no IME composition, the caret at the end of the text unless already
        /// appending, the Append flag, a non-empty source, at least one suggestion and no
        /// suggestion equal to the text ignoring case. Example: typing app with Apple listed is
        /// allowed; typing apple is refused, as nothing would be appended.
        /// </summary>
        bool CanEnterAutoAppendMode(string text)
        {
            if (ImeCharComposition)
            {
                return false;
            }

            if (!InAutoAppendMode)
            {
                // SelectionStart plus SelectionLength reaching Text.Length means the caret, or the
                // end of the selection, sits at the end of the text.
                if (SelectionStart + this.SelectionLength < Text.Length)
                {
                    return false;
                }
            }

            if(text == "")
            {
                return false;
            }

            if (!AutoCompleteMode.HasFlag(AutoCompleteMode.Append))
            {
                return false;
            }

            // empty sugestions
            if (AutoCompleteSource != AutoCompleteSource.ListItems)
            {
                if ((AutoCompleteSource != AutoCompleteSource.CustomSource) || (AutoCompleteCustomSource == null || AutoCompleteCustomSource.Count == 0))
                {
                    return false;
                }
            }
            
            var suggestions = FindSuggestions(text);
            
            if (suggestions.Count == 0)
            {
                return false;
            }

            if (suggestions.FindAll(x => string.Compare(text, x, true) == 0).Count > 0)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Runs before the character reaches the text. If appending is possible, the key is
        /// swallowed and the text becomes the first sorted suggestion with the completed tail
        /// selected; for example, typing p after a with Apple listed gives Apple with ple selected.
        /// Otherwise, Enter while appending selects the whole text. Then, if suggesting is
        /// possible, the filter is set and the list opens now or after the text change.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string text = CompileText(e.KeyChar);

            if (e.KeyChar != (char)Keys.Back && CanEnterAutoAppendMode(text))
            {
                AutoSuggestText = text;
                InAutoAppendMode = true;
                e.Handled = true;
                e.KeyChar = '\0';

                // Index 0 exists because CanEnterAutoAppendMode required at least one suggestion,
                // and sorting makes it the alphabetically first.
                string newText = FindSuggestions(text)[0];

                SetBaseText(newText);

                // The selection starts after the typed part inside the suggestion. In Contains
                // mode the match may not start at 0: typing pl with Apple selects from 4, the
                // final e.
                int resultText = newText.IndexOf(AutoSuggestText, 0, StringComparison.CurrentCultureIgnoreCase) + AutoSuggestText.Length;
                Select(resultText, newText.Length - resultText);
            }
            else
            {
                if(InAutoAppendMode && e.KeyChar != (char)Keys.Back && e.KeyChar != '.')
                {
                    // enter in autoappend mode stops appending the text
                    if (e.KeyChar == '\r')
                    {
                        e.Handled = true;
                        e.KeyChar = '\0';
                        SelectAll();
                    }
                }

                // Any key that did not start appending ends append mode.
                InAutoAppendMode = false;
            }

            // Escape never starts suggesting.
            if (CanEnterAutoSuggestMode(text) && e.KeyChar != (char)Keys.Escape)
            {
                AutoSuggestText = text;
                InAutoSuggestMode = true;

                if(InAutoAppendMode)
                {
                    OpenDropDown(false);
                }
                else
                {
                    // the filtering of the ddl will be applied in onTextChanged
                    _openDropDownOnTextChange = true;
                }

                ((C1ComboBoxItemsForm)(object)DropDownForm).SetFilter(this.AutoSuggestMode, AutoSuggestText);
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// Handles keys the drop-down form reports in auto-suggest mode. Escape restores the typed
        /// text, and Enter and Tab keep the current text. Other keys update the filter and the
        /// appended completion in the same way OnKeyPress does.
        /// </summary>
        void DropDownForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (InAutoSuggestMode)
            {
                if (e.KeyChar == (char)Keys.Escape)
                {
                    ExitAutoSuggestMode(false);
                    e.Handled = true;
                    e.KeyChar = '\0'; // to not exit multiline edit control if presend
                }
                else if (e.KeyChar == (char)Keys.Enter || e.KeyChar == (char)Keys.Tab)
                {
                    ExitAutoSuggestMode(true, e.KeyChar == (char)Keys.Enter);
                    e.Handled = true;
                    e.KeyChar = '\0'; // to not exit multiline edit control if presend
                }
                else
                {
                    string text = CompileText(e.KeyChar);

                    this.AutoSuggestText = text;
                    ((C1ComboBoxItemsForm)(object)DropDownForm).SetFilter(AutoSuggestMode, AutoSuggestText);

                    // Backspacing to empty text, or typing something that no suggestion matches,
                    // leaves auto-suggest mode.
                    if (text.Length == 0 || FindSuggestions(AutoSuggestText).Count == 0)
                    {
                        ExitAutoSuggestMode(false);
                    }
                    else
                    {
                        if (InAutoAppendMode)
                        {
                            // Backspace while appending removes the completion and keeps only what
                            // was typed.
                            if (e.KeyChar == (char)Keys.Back)
                            {
                                InAutoAppendMode = false;
                                SetBaseText(text);
                            }
                            else
                            {
                                string newText = FindSuggestions(AutoSuggestText)[0];

                                SetBaseText(newText);

                                int resultText = newText.IndexOf(AutoSuggestText, 0, StringComparison.CurrentCultureIgnoreCase) + AutoSuggestText.Length;
                                Select(resultText, newText.Length - resultText);
                            }
                        }
                        else
                        {
                            // Starts appending only in SuggestAppend mode and for keys other than
                            // Backspace and the period; otherwise the box shows just the typed
                            // text.
                            if (e.KeyChar != (char)Keys.Back && e.KeyChar != '.' && AutoCompleteMode == AutoCompleteMode.SuggestAppend)
                            {
                                string newText = FindSuggestions(AutoSuggestText)[0];
                                InAutoAppendMode = true;

                                int resultText = newText.IndexOf(text, 0, StringComparison.CurrentCultureIgnoreCase) + text.Length;

                                SetBaseText(newText);
                                Select(resultText, newText.Length - resultText);
                            }
                            else
                            {
                                SetBaseText(AutoSuggestText);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delete while appending with a selection drops the completed tail:
        /// Text.Remove(SelectionStart) keeps what precedes the caret, so Apple with the caret at 2
        /// becomes Ap.
        /// </summary>
        void DropDownForm_KeyDown(object sender, KeyEventArgs e)
        {
            if((e.KeyCode == Keys.Delete) && (InAutoAppendMode && SelectedText != ""))
            {
                InAutoAppendMode = false;
                SetBaseText(Text.Remove(SelectionStart));
            }
        }

        /// <summary>
        /// Reads the highlighted row's text before closing the list. Afterwards the text becomes
        /// the typed text when it is not kept (editable styles), empty in DropDownList with no
        /// selection, or the highlighted row's text when kept with no selection; otherwise it is
        /// left alone. The filter is then cleared, and the caret moves to the end or all text is
        /// selected.
        /// </summary>
        internal void ExitAutoSuggestMode(bool keepText = false, bool selectAll = false)
        {
            C1ComboBoxItemsForm items = (C1ComboBoxItemsForm)(object)DropDownForm;

            string hotText = string.Empty;
            var idx = items.GetHotIndex();

            if(idx != -1)
            {
                hotText = items.GetElementText(items.GetHotIndex());
            }

            InAutoSuggestMode = false;
            CloseDropDown(false);
           
            if (!keepText && DropDownStyle != DropDownStyle.DropDownList)
            {
                SetBaseText(AutoSuggestText);
            }
            else if (DropDownStyle == DropDownStyle.DropDownList && SelectedIndex == -1)
            {
                SetBaseText("");
            }
            else if (keepText && SelectedIndex == -1 && idx != -1)
            {
                SetBaseText(hotText);
            }
            
            AutoSuggestText = "";
            items.SetFilter(AutoSuggestMode, AutoSuggestText);

            if (selectAll)
            {
                SelectAll();
            }
            else
            {
                Select(Text.Length, 0);
            }
        }

        /// <summary>
        /// Passes SetSelectedIndexImmediately to the form each time it opens, since the control
        /// does not store it on the form elsewhere.
        /// </summary>
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            DropDownForm.SetSelectedIndexImmediately = SetSelectedIndexImmediately;
            DropDownForm.ShowTooltip = ShowTooltip;
        }

        /// <summary>
        /// Closing the list in any way ends auto-suggest mode; only ExitAutoSuggestMode resets the
        /// filter.
        /// </summary>
        protected override void OnDropDownClosed(DropDownClosedEventArgs e)
        {
            base.OnDropDownClosed(e);
            InAutoSuggestMode = false;
        }

        /// <summary>
        /// Keeps the item style's font in step with the control's font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ComboBoxThemeLoader.SetPredifinedFont(Style, this.Font);
        }

        /// <summary>
        /// Set by OnKeyPress; cleared by ExitAutoSuggestMode and OnDropDownClosed.
        /// </summary>
        internal bool InAutoSuggestMode { get; private set; }

        /// <summary>
        /// True while a completion tail is shown selected; cleared by most keys that do not extend
        /// it, and by Backspace and Delete.
        /// </summary>
        internal bool InAutoAppendMode { get; private set; }

        /// <summary>
        /// Non-custom visual styles reset the list's scroll bars and load predefined values for
        /// VisualStyleBaseStyle. Custom applies the theme's scroll bars and loads the theme under
        /// DefaultThemeRootPath.
        /// </summary>
        internal override void OnThemeChanged(
            object       theme,
            ThemeDescriptor themeDescriptor, 
            VisualStyle visualStyle)
        {
            base.OnThemeChanged(theme, themeDescriptor, visualStyle);

            C1ComboBoxItemsForm items = DropDownForm as C1ComboBoxItemsForm;

            if (visualStyle != VisualStyle.Custom)
            {
                if (items != null)
                {
                    items.ApplyScrollBarsStyle(null);
                }

                ComboBoxThemeLoader.LoadPredifined(Style, this.Font, VisualStyleBaseStyle);
            }
            else
            {
                if (items != null)
                {
                    items.ApplyScrollBarsStyle(theme);
                }

                ComboBoxThemeLoader.LoadTheme(Style, theme, ((C1.Win.C1Themes.Shared.IC1ThemeControlEx)this).ThemeProxy, DefaultThemeRootPath);
            }
        }

        /// <summary>
        /// Reloads predefined values only when the base style differs from the one already loaded
        /// into Style.
        /// </summary>
        protected override void OnVisualStyleChanged(EventArgs e)
        {
            base.OnVisualStyleChanged(e);

            if (VisualStyleBaseStyle != Style.VisualStyle)
            {
                ComboBoxThemeLoader.LoadPredifined(Style, this.Font, VisualStyleBaseStyle);
            }
        }

        protected override CreationTime DropDownFormCreationTime
        {
            get
            {
                return CreationTime.Default;
            }
        }

        /// <summary>
        /// Moves up one item; at index 0 or -1 it wraps to the last item when AllowSpinLoop is on.
        /// Example with 5 items: 0 goes to 4. With a single item at index 0, 0 is not below 0, so
        /// nothing happens.
        /// </summary>
        public override void SpinUp()
        {
            if (SelectedIndex > 0)
            {
                SelectedIndex--;
            }
            else if (AllowSpinLoop && SelectedIndex < Items.Count - 1)
            {
                SelectedIndex = Items.Count - 1;
            }
        }

        /// <summary>
        /// Moves down one item, so from -1 it selects 0; at the last item it wraps to 0 when
        /// AllowSpinLoop is on and the list is not empty.
        /// </summary>
        public override void SpinDown()
        {
            if (SelectedIndex < Items.Count - 1)
            {
                SelectedIndex++;
            }
            else if (AllowSpinLoop && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // IsDisposed is checked before base.Dispose. Both binding source handlers
                // are detached here. The drop-down form stays set (the combo refuses a null
                // DropDownForm); base.Dispose disposes it.
                if(!IsDisposed)
                {
                    // The search helper is created in Init and disposed with the control.
                    _comboBoxSearchItemHelper.Dispose();

                    if (DropDownForm != null)
                    {
                        DropDownForm.KeyPress -= DropDownForm_KeyPress;
                        DropDownForm.KeyDown -= DropDownForm_KeyDown;
                        DropDownForm.TooltipShowing -= DropDownForm_TooltipShowing;
                    }

                    if (_bindingSource != null)
                    {
                        _bindingSource.ListChanged -= _bindingSource_ListChanged;
                        _bindingSource.PositionChanged -= _bindingSource_PositionChanged;
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The only class name that ValidateDropDownFormClassName accepts.
        /// </summary>
        protected override string DefaultDropDownFormClassName
        {
            get
            {
                return "C1.Win.GaldaZo.C1ComboBoxItemsForm";
            }
        }        

        /// <summary>
        /// Root path of this control's entries inside a theme, passed to
        /// ComboBoxThemeLoader.LoadTheme.
        /// </summary>
        protected internal override string DefaultThemeRootPath
        {
            get { return "GaldaZo\\C1ComboBox\\"; }
        }

        /// <summary>
        /// Style's own BeginInit is paired with the Style.EndInit call at the end of EndInit.
        /// </summary>
        protected override void BeginInit()
        {
            base.BeginInit();

            Style.BeginInit();
        }

        /// <summary>
        /// Runs once the designer has set the properties. A valid InitialSelectedIndex wins;
        /// otherwise the BindingSource position is followed, whatever UseItemsBindingSource is.
        /// Predefined style values are reloaded unless a theme is in use, Style initialization is
        /// ended, and the auto-complete list is rebuilt from the final items.
        /// </summary>
        protected override void EndInit()
        {
            base.EndInit();

            if (InitialSelectedIndex >= 0 && CanSelectIndex(InitialSelectedIndex))
            {
                SelectedIndex = InitialSelectedIndex;
            }
            else
            {
                SyncToBindingSourcePosition();
            }

            if (!((C1.Win.C1Themes.Shared.IC1ThemeControlEx)this).UseTheme)
            {
                ComboBoxThemeLoader.LoadPredifined(Style, this.Font, VisualStyleBaseStyle);
            }

            Style.EndInit();

            SetAutoCompleteSource();

        }

        #region ** IComboItemsFactoryData

        bool IComboItemsFactoryData.IsRightToLeft
        {
            get { return IsRightToLeft; }
        }

        bool IComboItemsFactoryData.IsRightToLeftItems
        {
            get { return IsRightToLeftItems; }
        }

        bool IComboItemsFactoryData.InAutoSuggestMode
        {
            get { return InAutoSuggestMode; }
        }

        ImageList IComboItemsFactoryData.ItemsImageList
        {
            get { return ItemsImageList; }
        }

        ComboBoxStyle IComboItemsFactoryData.Style
        {
            get { return Style; }
        }

        /// <summary>
        /// Reading Handle would create the window, so Zero is returned until the handle exists.
        /// </summary>
        IntPtr IComboItemsFactoryData.Handle
        {
            get 
            {
                if (IsHandleCreated)
                {
                    return Handle;
                }

                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Normally the bound items. While auto-suggesting it returns the suggestions for the first
        /// typed character, and the full typed text reaches the form through SetFilter. Example:
        /// typed ap gives the suggestions for a.
        /// </summary>
        IList IComboItemsFactoryData.BoundItems
        {
            get
            {
                if (false == InAutoSuggestMode)
                {
                    return Items.GetBoundItems();
                }

                string sugg = _autoSuggestText.Length > 0 ? _autoSuggestText.Substring(0, 1) : "";

                return FindSuggestions(sugg);
            }
        }

        string IComboItemsFactoryData.ActualHtmlPattern
        {
            get
            {
                // Suggestions are plain strings, so auto-suggest mode uses the default text
                // pattern without images.
                ComboItemMode mode = InAutoSuggestMode ? ComboItemMode.Default : ItemMode;
                var images = InAutoSuggestMode ? null : ItemsImageList;

                return GetActualHtmlPattern(mode, images);
            }
        }

        string IComboItemsFactoryData.ItemsDisplayMember
        {
            get { return ItemsDisplayMember; }
        }

        ComboItemMode IComboItemsFactoryData.ItemMode
        {
            get { return ItemMode; }
        }

        void IComboItemsFactoryData.ItemClicked(int index, string text, Image image)
        {
            ItemClicked(index, text, image);
        }

        #endregion

        /// <summary>
        /// Text typed so far in auto-suggest or append mode, without the appended completion; null
        /// until first assigned and empty after ExitAutoSuggestMode.
        /// </summary>
        string _autoSuggestText;
        /// <summary>
        /// Set by OnKeyPress when suggesting without appending; OnTextChanged opens the list and
        /// resets it.
        /// </summary>
        bool _openDropDownOnTextChange;

        private string AutoSuggestText
        {
            get
            {
                return _autoSuggestText;
            }
            set
            {
                _autoSuggestText = value;
            }
        }
    }
}
