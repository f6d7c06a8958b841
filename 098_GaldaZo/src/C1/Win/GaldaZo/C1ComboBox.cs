/*
 * Implements a text box with a drop-down item list whose selection is held in two linked fields,
 * the selected index and the selected item, which SelectedIndex, SetSelectedValue and
 * UpdateIndexWithValue keep in step. Items come either from the Items collection directly or from
 * a data source flattened into it. Each item's display text, value and image are read through
 * member-name lookups that handle DataRow, DataRowView and ordinary properties. Selecting an item
 * pushes its text or value into the editor, while a flag stops the text and value change handlers
 * from clearing the selection again. Items are rendered through HTML patterns chosen from the item
 * mode, word wrap, image list and reading direction, and the host interface exposes these settings
 * to the drop-down form.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// C1ComboBox is the base class for user edited combo boxes.
    /// </summary>
    [LicenseProvider]
    [ToolboxBitmap(typeof(C1ComboBox), "C1ComboBox.png")]
    [Designer(typeof(C1ComboBoxDesigner))]
    [DefaultProperty("Items")]
    [DefaultEvent("SelectedItemChanged")]
    [DesignTimeVisible(true)]
    [ToolboxItem(true)]
    [C1Description("C1ComboBox", "Provides a textbox with drop-down item list.")]
    public partial class C1ComboBox : C1DropDownControl, ISupportInitialize, IComboBoxHost
    {
        /// <summary>
        /// Upper bound for MaxDropDownItems; its setter rejects any value above this.
        /// </summary>
        internal const int MaxCountDropDownItems = 100;
        /// <summary>
        /// Number of rows that Page Up and Page Down move the selection when the drop-down list is
        /// closed.
        /// </summary>
        private const int SCROLL_COUNT = 22;

        /// <summary>
        /// Item templates returned by GetActualHtmlPattern when ItemMode is neither Html nor
        /// HtmlPattern; String.Format fills every {0} with the escaped item text, so in the image
        /// variants the text also serves as the 16 by 16 image source, placed right of the text for
        /// right-to-left and left of it otherwise.
        /// </summary>
        private const string ITEM_HTML_IMAGE_PATTERN_RTL = "<table><tr><td><div DIR='RTL'>{0}</div></td><td><img src='{0}' width=16 height=16 /></img></td></tr></table>";
        private const string ITEM_HTML_IMAGE_PATTERN_LTR = "<table><tr><td><img src='{0}' width=16 height=16></img></td><td><div>{0}</div></td></tr></table>";
        private const string ITEM_HTML_TEXT_PATTERN_LTR = "<div>{0}</div>";
        private const string ITEM_HTML_TEXT_PATTERN_RTL = "<div DIR='RTL'>{0}</div>";

        /// <summary>
        /// The same four templates for when Style.WordWrap is off; they differ only by
        /// white-space:nowrap on the text div.
        /// </summary>
        private const string ITEM_HTML_IMAGE_PATTERN_RTL_NOWRAP = "<table><tr><td><div style='white-space:nowrap' DIR='RTL'>{0}</div></td><td><img src='{0}' width=16 height=16 /></img></td></tr></table>";
        private const string ITEM_HTML_IMAGE_PATTERN_LTR_NOWRAP = "<table><tr><td><img src='{0}' width=16 height=16></img></td><td><div style='white-space:nowrap'>{0}</div></td></tr></table>";
        private const string ITEM_HTML_TEXT_PATTERN_LTR_NOWRAP = "<div style='white-space:nowrap'>{0}</div>";
        private const string ITEM_HTML_TEXT_PATTERN_RTL_NOWRAP = "<div style='white-space:nowrap' DIR='RTL'>{0}</div>";
        /// <summary>
        /// Gets or sets a value indicating whether the selected item changes using the mouse wheel when the C1ComboBox isn't dropped down.
        /// </summary>
        /// <remarks>Selected item changes by scrolling the mouse wheel up or down.</remarks>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.MouseWheelSelection", "Indicating whether the selected item changes using the mouse wheel when the C1ComboBox isn't dropped down.")]
        [DefaultValue(true)]
        public bool MouseWheelSelection { get; set; } = true;

        #region ctor

        /// <summary>
        /// Initializes a new C1ComboBox class.
        /// </summary>
        public C1ComboBox()
        {
            // Init runs last, after localization, so its assignments (buttons, HtmlPattern, style
            // and the type-ahead helper) are the ones in place when the constructor returns.
            Initialize();
            ControlLocalizer.Apply(typeof(C1ComboBox), this);
            Init();
        }

        /// <summary>
        /// Initializes a new C1ComboBox class.
        /// </summary>
        /// <param name="runtimeKey"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ComboBox(string runtimeKey)
            : base(runtimeKey)
        {
            Initialize();
            // Same sequence as the default constructor, except that localization is looked up
            // through the calling assembly and the runtime key.
            ControlLocalizer.ApplyWithKey(typeof(C1ComboBox), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);
            Init();
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the search and highlight method used in auto-suggest mode.
        /// </summary>
        [DefaultValue(AutoSuggestMode.Default)]
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.AutoSuggestMode", "The search method used in auto-suggest mode.")]
        public AutoSuggestMode AutoSuggestMode { get; set; }

        /// <summary>
        /// Determines whether the spinner moves to the first item when it reaches the last, or to the last when it reaches the first.
        /// </summary>
        /// <remarks>
        /// This property controls the spin loop behavior of the combobox when it's moved up or down in not an opened state. For example, 
        /// when the AllowSpinLoop is true and the first item is selected and the KeyUp is pressed - the last item will be selected.
        /// If the AllowSpinLoop is false, the first item will be selected in this case.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.AllowSpinLoop", "Determines whether the spinner moves to the first item when it reaches the last, or to the last when it reaches the first.")]
        public bool AllowSpinLoop { get; set; }

        /// <summary>
        /// Specifies autocomplete source type.
        /// </summary>
        [TypeConverterAttribute(typeof(EnumConverter))]
        public new AutoCompleteSource AutoCompleteSource
        {
            get
            {
                // ListItems is emulated: this flag is what gets reported, while the base editor
                // actually runs on CustomSource filled with the item texts.
                if (_autoCompleteSourceListItemsMode)
                {
                    return AutoCompleteSource.ListItems;
                }
                else
                {
                    return BaseAutoCompleteSource;
                }
            }
            set
            {
                // For ListItems the base source becomes CustomSource, and SetAutoCompleteSource
                // loads it with every item's display text; any other value passes straight to the
                // base.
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
        /// Specifies autocomplete custom source.
        /// </summary>
        public new AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get
            {
                // Recreated lazily if null was assigned, so the getter never returns null.
                if (_autoCompleteCustomSource == null)
                {
                    _autoCompleteCustomSource = new AutoCompleteStringCollection();
                }
                return _autoCompleteCustomSource;
            }
            set
            {
                if (this._autoCompleteCustomSource != value)
                {
                    this._autoCompleteCustomSource = value;
                    // Rebinds the base editor's custom source, unless ListItems mode is active, in
                    // which case the item texts stay in place.
                    SetAutoCompleteSource();
                }
            }
        }

        /// <summary>
        /// True while AutoCompleteSource is reported as ListItems.
        /// </summary>
        private bool _autoCompleteSourceListItemsMode = false;
        private AutoCompleteStringCollection _autoCompleteCustomSource = new AutoCompleteStringCollection();
        /// <summary>
        /// Item display texts handed to the base editor in ListItems mode; built by
        /// SetAutoCompleteSource.
        /// </summary>
        private AutoCompleteStringCollection _autoCompleteListItems;

        /// <summary>
        /// Specifies autocomplete mode.
        /// </summary>
        public new AutoCompleteMode AutoCompleteMode
        {
            get
            {
                return _autoCompleteMode;
            }
            set
            {
                // Only the local copy keeps the requested mode. The base editor's native
                // autocomplete is forced off, and the key handlers read this value to drive the
                // control's own suggest and append behaviour.
                this._autoCompleteMode = value;
                BaseAutoCompleteMode = global::System.Windows.Forms.AutoCompleteMode.None;
            }
        }
        AutoCompleteMode _autoCompleteMode;

        /// <summary>
        /// Gets a collection representing the items contained in this combobox.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [C1Category("Data")]
        [C1Description("C1ComboBox.Items", "The items in the combo box")]
        public ComboBoxItemList Items
        {
            get
            {
                if (_items == null)
                {
                    // Created on first access and subscribed once, so selection and autocomplete
                    // follow later changes to the list.
                    _items = CreateItemsCollection();
                    _items.CollectionChanged += Items_CollectionChanged;

                    if (_items == null)
                    {
                        throw new InvalidOperationException();
                    }
                }

                return _items;
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When items are removed or the list is reset, a selection inside the affected range
            // is cleared. For example, with OldStartingIndex 2 and three old items, a selected
            // index of 4 satisfies 4 >= 2 and 4 <= 5, so SelectedIndex becomes -1.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    if (this._selectedIndex == e.OldStartingIndex || (e.OldItems != null && _selectedIndex >= e.OldStartingIndex && _selectedIndex <= e.OldItems.Count + e.OldStartingIndex))
                    {
                        SelectedIndex = -1;
                    }
                    break;
            }

            // Other actions, such as adds, rebuild the autocomplete list so new item texts can be
            // suggested; removals and resets do not rebuild it here.
            if (!(e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset))
            {
                SetAutoCompleteSource();
            }
        }

        /// <summary>
        /// Specifies the rendering mode of the combobox items.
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
                    // Re-applies the current item so its text and image reflect the new mode, for
                    // example unescaped text in Html mode.
                    OnItemModeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the representation of <see cref="C1ComboBox"/> items in HTML pattern.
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
                    // OnHtmlPatternChanged has an empty body here; derived classes can override
                    // it.
                    OnHtmlPatternChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value to be displayed in the combobox.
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
        /// Init sets this to "&lt;div&gt;{Text}&lt;/div&gt;"; GetActualHtmlPattern turns {Text}
        /// into {0}.
        /// </summary>
        private string _htmlPattern = String.Empty;
        /// <summary>
        /// _selectedIndex and _selectedValue are the two halves of the selection; -1 together with
        /// null means nothing is selected.
        /// </summary>
        private int _selectedIndex = -1;
        private ComboBoxItemList _items;
        private ComboItemMode _itemMode;
        private object _selectedValue;
        private ImageList _itemImageList;
        private ComboBoxStyle _style;
        private string _itemsDisplayMember = "";
        private string _itemsValueMember = "";
        private string _itemsImageMember = "";
        private object _itemsDataSource;
        /// <summary>
        /// True while SelectItem pushes an item into the editor, so OnTextChanged and
        /// OnValueChanged don't treat that change as user input and clear the selection.
        /// </summary>
        private bool _selectingItem;
        /// <summary>
        /// Created in Init; answers the key-to-item lookups used for type-ahead in DropDownList
        /// style.
        /// </summary>
        private TypeAheadSearch _comboBoxSearchItemHelper;

        /// <summary>
        /// Gets or sets the currently selected item in the C1ComboBox.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public object SelectedItem
        {
            get
            {
                return this._selectedValue;
            }
            set
            {
                SetSelectedValue(value);
            }
        }

        /// <summary>
        /// Stores the item and raises SelectedItemChanged only when the reference differs. It then
        /// looks for a matching item starting at index, so among equal items the one at the hint
        /// wins; with no match the index drops to -1. SelectedIndex passes its own index as the
        /// hint, which keeps duplicates from jumping to the first copy.
        /// </summary>
        void SetSelectedValue(object value, int index = 0)
        {
            if (this._selectedValue != value)
            {
                this._selectedValue = value;
                OnSelectedItemChanged();
            }

            if (!UpdateIndexWithValue(this._selectedValue, index))
            {
                SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Gets or sets the index specifying the currently selected item.
        /// </summary>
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
                // Only -1 through Items.Count - 1 is accepted, so an empty list accepts only -1.
                if (value < -1 || value >= Items.Count)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (_selectedIndex != value)
                {
                    // The field is written first so that the nested SetSelectedValue call finds
                    // SelectedIndex already equal to value. It then re-applies the item through
                    // SelectItem instead of re-entering this setter.
                    _selectedIndex = value;

                    // Pushes the item's text, value and image into the editor before any event
                    // fires.
                    SelectItem(value);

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
                        // Passing the index as the start hint makes the match land on this
                        // position even when an earlier item is equal.
                        SetSelectedValue(Items[_selectedIndex], _selectedIndex);
                    }

                    OnSelectedIndexChanged();

                    // In auto-suggest mode the caret moves to the end when the new text still
                    // contains the typed fragment, so typing continues after it.
                    if (InAutoSuggestMode && Text.IndexOf(AutoSuggestText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        Select(Text.Length, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets an ImageList containing the images that are shown in the items when the Html is used for rendering.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ComboBox.ItemImageList", "The ImageList to get the images to display in the combobox items.")]
        [DefaultValue(null)]
        public ImageList ItemsImageList
        {
            get
            {
                return this._itemImageList;
            }
            set
            {
                if (this._itemImageList != value)
                {
                    this._itemImageList = value;
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="ComboBoxStyle"/> object that is used for drawing the combobox.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ComboBox.Style", "The style of the drop down form and combobox items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComboBoxStyle Style
        {
            get
            {
                if (this._style == null)
                    this._style = new ComboBoxStyle();
                return this._style;
            }
        }

        /// <summary>
        /// Gets or sets the initial index of the item selected when this <see cref="C1ComboBox"/> is initialized.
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

        /// <summary>
        /// Gets or sets the data source of the items that the C1ComboBox displays.
        /// </summary>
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
            set
            {
                _itemsDataSource = value;
                // The display member is passed as the data member; SetItemsDataSource decides how
                // each kind of source is loaded.
                SetItemsDataSource(_itemsDataSource, ItemsDisplayMember);
            }
        }

        /// <summary>
        /// Gets or sets a string that specifies the property of the data source to display in the items for the C1ComboBox control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1ComboBox.ItemsDisplayMember", "The property to display items for this C1ComboBox control.")]
        [DefaultValue("")]
        public string ItemsDisplayMember
        {
            get
            {
                return _itemsDisplayMember;
            }
            set
            {
                if (_itemsDisplayMember != value)
                {
                    // Null is stored as an empty string, which GetValueByMemberName treats as the
                    // item itself. A changed member reloads the data source with no selection.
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
        /// Gets or sets the name of the property of the data source to use as the actual value for the items in the C1ComboBox control.
        /// </summary>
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
                // Null becomes an empty string, so GetValue returns the whole item. Changing this
                // member does not reload the items.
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

        /// <summary>
        /// Gets or sets the name of the property of the data source to use as item image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [C1Category("Data")]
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
                    // Normalised the same way as the other member names; nothing is reloaded.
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
        /// Gets or sets a value indicating whether the combo box should handle position synchronization with its binding source
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1ComboBox.UseItemsDataSource", "Keeps SelectedIndex property synchronized with BindingSource.Position.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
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
                    // Outside initialization, this moves the selection to the binding source's
                    // current position.
                    OnUseItemsBindingSourceChanged();
                }
            }
        }

        private bool _useItemsBindingSource;

        /// <summary>
        /// Gets or sets a value indicating whether the combo box should translate value into text using its binging source
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1ComboBox.TranslateValue", "Translates Value to Text using items data source.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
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
                        // TranslateValue depends on TextDetached: turning it on detaches the text
                        // here, and OnTextDetachedChanged turns it off when the text is
                        // reattached.
                        this.TextDetached = true;
                    }
                }
            }
        }

        private bool _translateValue;

        /// <summary>
        /// Occurs when the value of the(SelectedItem) property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1ComboBox.SelectedItemChanged", "Occurs when the SelectedItem property changes.")]
        public event EventHandler SelectedItemChanged;

        /// <summary>
        /// Occurs when the value of the SelectedIndex property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1ComboBox.SelectedIndexChanged", "Occurs when the SelectedIndex property changes.")]
        public event EventHandler SelectedIndexChanged;

        #endregion

        #region internal properties
        /// <summary>
        /// BaseAutoCompleteMode and BaseAutoCompleteSource reach the base editor members that the
        /// new properties above hide.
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

        #region public methods

        /// <summary>
        /// This method returns a combo box item matching for the specified virtual key code.
        /// </summary>
        /// <param name="keyCode">The key code searching for.</param>
        /// <returns>The combo box item that starts with a character corresponding to keyCode. If no items is found, returns null.</returns>
        internal object GetItemByKeyCode(Keys keyCode)
        {
            return _comboBoxSearchItemHelper.SearchByKey(keyCode);
        }

        internal string GetKeyString(Keys keyCode)
        {
            return _comboBoxSearchItemHelper.GetKeyText(keyCode);
        }
        #endregion

        /// <summary>
        /// Item images are used only when an image list is assigned.
        /// </summary>
        private bool UseItemImages { get { return ItemsImageList != null; } }

        /// <summary>
        /// Without a display member, the text comes from the drop-down form's own rendering. With
        /// one, the member's value is converted to a string and, in Html mode, its markup is
        /// stripped by XmlUnescape.
        /// </summary>
        private string GetItemText(int index)
        {
            if (string.IsNullOrEmpty(ItemsDisplayMember))
            {
                return ((C1ComboBoxItemsForm)DropDownForm).GetItemText(index);
            }
            else
            {
                string s = Convert.ToString(GetValueByMemberName(Items.GetBoundItem(index), ItemsDisplayMember));
                if (ItemMode == ComboItemMode.Html)
                {
                    s = XmlUnescape(s);
                }
                return s;
            }
        }

        private Image GetHtmlItemImage(int index)
        {
            return ((C1ComboBoxItemsForm)DropDownForm).GetHtmlItemImage(index);
        }

        void IComboBoxHost.ItemClicked(int index, string text, Image image)
        {
            ItemClicked(index, text, image);
        }

        internal void ItemClicked(int index, string text, Image image)
        {
            // In Html mode the image is part of the markup, so the editor's image is set only for
            // the other modes.
            if (UseItemImages && ItemMode != ComboItemMode.Html)
            {
                this.Image = image;
            }
            // In auto-suggest mode the clicked text is matched against the items, and if none
            // matches it is simply placed in the editor. Otherwise the item's value member is
            // selected, with the clicked index as the start hint.
            if (InAutoSuggestMode)
            {
                if (!SelectItemByText(text))
                {
                    SetText(text);
                }
            }
            else
            {
                SetSelectedValue(GetValue(Items[index]), index);
            }

            CloseDropDown();
        }

        /// <summary>
        /// Selects the given item.
        /// </summary>
        /// <param name="index">Index of element to select.</param>
        internal void SelectItem(int index, bool force = false)
        {
            // Suppresses selection handling in OnTextChanged and OnValueChanged until the end of
            // this method.
            _selectingItem = true;
            object rawText = null;
            string itemText = string.Empty;
            Image itemImage = null;
            if (index != -1)
            {
                // With a data source the editor receives the bound item itself; otherwise it
                // receives the item's display text.
                if (ItemsDataSource != null)
                {
                    rawText = Items[index];
                }
                else
                {
                    rawText = GetItemText(index);
                }

                var text = rawText != null ? rawText.ToString() : string.Empty;

                // With detached text the editor shows the display text while Value keeps rawText,
                // and the image is then looked up by that display text.
                if (this.TextDetached)
                {
                    text = itemText = GetItemText(index);
                }

                if (UseItemImages)
                {
                    // Images are found by a key equal to the text; in Html mode a missing key
                    // falls back to the image embedded in the item's markup.
                    if (ItemsImageList.Images.ContainsKey(text))
                    {
                        itemImage = ItemsImageList.Images[text];
                    }
                    else if (ItemMode == ComboItemMode.Html)
                    {
                        itemImage = GetHtmlItemImage(index);
                    }
                }
            }
            // For index -1 both image and value are cleared, since rawText stays null and itemText
            // empty.
            Image = itemImage;

            // While editing, the item becomes a proposed value rather than the committed Value.
            if (EditMode)
            {
                SetProposedValue(rawText);
            }
            else
            {
                Value = rawText;
            }

            if (this.TextDetached)
            {
                Text = itemText;
            }

            // force lets a caller set the index field without raising SelectedIndexChanged or
            // SelectedItemChanged.
            if (force && this._selectedIndex != index)
            {
                this._selectedIndex = index;
            }

            // Moves an attached BindingSource to the same row when the index is within its range.
            SyncBindingSourcePosition(index);

            _selectingItem = false;
        }

        /// <summary>
        /// Create and return items collection object.
        /// </summary>
        /// <returns>C1ComboBoxItemCollection object.</returns>
        protected virtual ComboBoxItemList CreateItemsCollection()
        {
            return new ComboBoxItemList(this);
        }

        /// <summary>
        /// This method is called when <see cref="C1.Win.GaldaZo.C1ComboBox.ItemMode"/> property value is changing.
        /// </summary>
        protected virtual void OnItemModeChanged()
        {
            SelectItem(SelectedIndex);
        }

        /// <summary>
        /// This method is called when <see cref="C1.Win.GaldaZo.C1ComboBox.HtmlPattern"/> property value is changing.
        /// </summary>
        protected virtual void OnHtmlPatternChanged()
        {
        }

        /// <summary>
        /// Raises the TextChanged event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            // A change not caused by SelectItem or by initialization counts as user input. The
            // selection is cleared unless translated, detached text matches an item, in which case
            // that item is selected instead.
            if (!_isInitilizing && !_selectingItem)
            {
                if (!TextDetached || !TranslateValue || !SelectItemByText(Text))
                {
                    ClearSelected();
                }
            }
            base.OnTextChanged(e);

            // Set by OnKeyPress when auto-suggest starts without append, so the drop-down opens
            // only once the new text is in place; the flag is reset on every text change.
            if (_openDropDownOnTextChange)
            {
                ShowDropDown(false);

                if (InAutoSuggestMode)
                {
                    ((C1ComboBoxItemsForm)DropDownForm).SetFilter(AutoSuggestMode, AutoSuggestText);
                }
            }
            _openDropDownOnTextChange = false;
        }

        /// <summary>
        /// Selects the item whose display text matches; returns false and leaves the selection
        /// alone when none does.
        /// </summary>
        private bool SelectItemByText(string text)
        {
            var index = FindTextInBoundItems(text);
            if (index >= 0)
            {
                SelectedIndex = index;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);

            // A Value change from outside reselects the first matching item or clears the
            // selection; while editing it is left alone.
            if (!_selectingItem && !EditMode)
            {
                if (!UpdateIndexWithValue(Value))
                {
                    SelectedIndex = -1;
                }
            }
            // With translation and detached text, the same lookup also runs in edit mode, so a
            // typed value stays linked to its item.
            if (!_selectingItem && TranslateValue && TextDetached)
            {
                if (!UpdateIndexWithValue(Value))
                {
                    SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Raises the TextDetachedChanged event.
        /// </summary>
        protected override void OnTextDetachedChanged()
        {
            base.OnTextDetachedChanged();
            // Reattaching the text turns translation off, so TranslateValue is true only together
            // with TextDetached.
            if (!TextDetached)
            {
                TranslateValue = false;
            }
        }

        /// <summary>
        /// Raises the SelectedItemChanged event.
        /// </summary>
        protected virtual void OnSelectedItemChanged()
        {
            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the <see cref="E:SelectedIndexChanged"/> event.
        /// </summary>
        protected virtual void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, new EventArgs());
            }
        }

        #region internal members

        /// <summary>
        /// Clears the selection fields directly, without touching the editor text, and raises each
        /// change event only for a field that actually changed.
        /// </summary>
        private void ClearSelected()
        {
            if (this._selectedIndex != -1)
            {
                this._selectedIndex = -1;
                OnSelectedIndexChanged();
            }
            if (this._selectedValue != null)
            {
                this._selectedValue = null;
                OnSelectedItemChanged();
            }
        }

        /// <summary>
        /// Used by the arrow-key handlers to select the item matching typed text when nothing is
        /// selected yet.
        /// </summary>
        private bool UpdateItemWithCurrentText()
        {
            var index = FindTextInBoundItems(Text);
            if (index >= 0)
            {
                SelectedIndex = index;
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the match is already selected, SelectItem re-applies it so the editor shows the
        /// item again; otherwise the SelectedIndex setter performs the full change with its events.
        /// </summary>
        private bool UpdateIndexWithValue(object value, int startIndex = 0)
        {
            var index = FindValueInBoundItems(value, startIndex);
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

        /// <summary>
        /// True only for a valid position within Items.
        /// </summary>
        private bool CanSelectIndex(int index)
        {
            return index >= 0 && index < Items.Count;
        }

        private void SetItemsDataBinding(object dataSource)
        {
            // The selection is cleared before the list is swapped, so no stale index points into
            // the old items. Only IList and IListSource sources are assigned, and a null source
            // empties the list.
            ClearSelected();
            if (dataSource == null)
            {
                Items.ListAssignment(null);
            }
            else if (dataSource is System.Collections.IList)
            {
                Items.ListAssignment((System.Collections.IList)dataSource);
            }
            else if (dataSource is IListSource)
            {
                Items.ListAssignment(((IListSource)dataSource).GetList());
            }
            SetAutoCompleteSource();
        }

        internal string ActualHtmlPattern
        {
            get
            {
                return GetActualHtmlPattern(ItemMode, ItemsImageList);
            }
        }
        string GetActualHtmlPattern(ComboItemMode itemMode, ImageList itemsImageList)
        {
            // HtmlPattern mode turns the user template into a format string, so
            // "<div>{Text}</div>" becomes "<div>{0}</div>". Html mode uses the item text as markup
            // unchanged. The other modes pick one of the eight constants by word wrap, image list
            // and reading direction.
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
                    return IsRightToLeft ? ITEM_HTML_IMAGE_PATTERN_RTL : ITEM_HTML_IMAGE_PATTERN_LTR;
                }
                else
                {
                    return IsRightToLeft ? ITEM_HTML_TEXT_PATTERN_RTL : ITEM_HTML_TEXT_PATTERN_LTR;
                }
            }
            else
            {
                if (itemsImageList != null)
                {
                    return IsRightToLeft ? ITEM_HTML_IMAGE_PATTERN_RTL_NOWRAP : ITEM_HTML_IMAGE_PATTERN_LTR_NOWRAP;
                }
                else
                {
                    return IsRightToLeft ? ITEM_HTML_TEXT_PATTERN_RTL_NOWRAP : ITEM_HTML_TEXT_PATTERN_LTR_NOWRAP;
                }
            }
        }
        #endregion

        #region aux members

        internal bool IsRightToLeft
        {
            get
            {
                return RightToLeft == RightToLeft.Yes;
            }
        }

        internal bool IsRightToLeftItems
        {
            get
            {
                // True when the control itself is right-to-left, or when any item's display text
                // contains a right-to-left character; otherwise every item is scanned.
                if (IsRightToLeft)
                {
                    return true;
                }

                for (int i = 0; i < Items.Count; i++)
                {
                    if (IsRTLText(Convert.ToString(GetText(Items.GetBoundItem(i)))))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        bool IComboBoxHost.IsRightToLeft { get { return IsRightToLeft; } }
        bool IComboBoxHost.IsRightToLeftItems { get { return IsRightToLeftItems; } }
        bool IComboBoxHost.InAutoSuggestMode { get { return InAutoSuggestMode; } }
        ImageList IComboBoxHost.ItemsImageList { get { return ItemsImageList; } }
        ComboBoxStyle IComboBoxHost.Style { get { return Style; } }
        IntPtr IComboBoxHost.Handle
        {
            get
            {
                // Returns IntPtr.Zero before the window exists, rather than reading Handle, which
                // would create it.
                if (this.IsHandleCreated)
                {
                    return this.Handle;
                }
                return IntPtr.Zero;
            }
        }
        System.Collections.IList IComboBoxHost.BoundItems
        {
            get
            {
                // During auto-suggest the list shows suggestions for the first typed character
                // only; for example "ab" gives every suggestion matching "a", and the form then
                // narrows them with SetFilter. An empty fragment matches every suggestion, since
                // IndexOf with an empty string returns 0.
                if (InAutoSuggestMode)
                {
                    string s = _autoSuggestText.Length > 0 ? _autoSuggestText.Substring(0, 1) : "";
                    return FindSuggestions(s);
                }
                else
                {
                    return Items.GetBoundItems();
                }
            }
        }
        string IComboBoxHost.ActualHtmlPattern
        {
            get
            {
                // Suggestions are plain strings, so auto-suggest uses the default text pattern
                // without images.
                ComboItemMode itemMode = InAutoSuggestMode ? ComboItemMode.Default : ItemMode;
                ImageList itemsImageList = InAutoSuggestMode ? null : ItemsImageList;
                return GetActualHtmlPattern(itemMode, itemsImageList);
            }
        }
        string IComboBoxHost.ItemsDisplayMember { get { return ItemsDisplayMember; } }
        ComboItemMode IComboBoxHost.ItemMode { get { return ItemMode; } }

        /// <summary>
        /// Equality used to match values against items. Plain Equals is tried first, and null or
        /// DBNull on either side never matches otherwise. In Html mode two strings also match when
        /// the item unescapes to the value. Finally, an item of another type is converted to the
        /// value's type, so an int 5 matches a string item "5" if ChangeType converts it; same-type
        /// values that differ return false.
        /// </summary>
        internal bool ValuesAreEqual(object value, object expected)
        {
            if (object.Equals(value, expected))
            {
                return true;
            }

            if (value == null || value == DBNull.Value || expected == null || expected == DBNull.Value)
            {
                return false;
            }

            Type type = value.GetType();
            if (ItemMode == ComboItemMode.Html && expected.GetType() == type && type == typeof(string))
            {
                if (object.Equals(value, XmlUnescape(expected == null ? null : expected.ToString())))
                {
                    return true;
                }
            }

            if (expected.GetType() != type)
            {
                expected = ChangeType(expected, type);
                return value.Equals(expected);
            }

            return false;
        }

        internal int FindValueInBoundItems(object value, int index = 0)
        {
            // Searches from index to the end, then wraps round to the start; with five items and
            // index 3 the order is 3, 4, 0, 1, 2. Returns -1 when nothing matches.
            int startIndex = index;
            for (int i = startIndex; i < Items.Count; i++)
            {
                if (ValuesAreEqual(value, Items[i]))
                {
                    return i;
                }
            }
            if (startIndex > 0)
            {
                for (int i = 0; i < startIndex && i < Items.Count; i++)
                {
                    if (ValuesAreEqual(value, Items[i]))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        internal int FindTextInBoundItems(string text)
        {
            // An exact match returns at once; otherwise the last case-insensitive match wins. For
            // items "abc", "ABC" and "Abc" with text "aBc" there is no exact match, so the result
            // is 2.
            int result = -1;
            string s = text.ToUpper();
            for (int _i = Items.Count, i = 0; i < _i; i++)
            {
                string itemtext = Convert.ToString(GetText(Items.GetBoundItem(i)));
                if (ItemMode == ComboItemMode.Html)
                {
                    itemtext = XmlUnescape(itemtext);
                }
                if (itemtext == text)
                {
                    return i;
                }
                if (s == itemtext.ToUpper())
                {
                    result = i;
                }
            }
            return result;
        }

        internal static bool IsRTLText(string text)
        {
            // True as soon as CharHelper classifies any character as right-to-left.
            for (int _i = text.Length, i = 0; i < _i; i++)
            {
                char c = text[i];
                if (CharHelper.IsRTLChar(c))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one item's markup. In HtmlPattern mode {0} receives the escaped display text, and
        /// each {ColumnName} or {PropertyName} in the pattern is renumbered to the next free
        /// position: with "&lt;b&gt;{0}&lt;/b&gt; {Name}" the name becomes {1}, and without {0} it
        /// becomes {0}. Every inserted value is XML-escaped. Other modes format the pattern with
        /// the display text, which is escaped unless the mode is Html.
        /// </summary>
        internal static string GetHtmlItem(object item, string pattern, ComboItemMode itemMode, string itemsDisplayMember)
        {
            string text;
            List<object> parameters = new List<object>();

            if (itemMode == ComboItemMode.HtmlPattern)
            {
                if (pattern.Contains("{0}"))
                {
                    parameters.Add(XmlEscape(Convert.ToString(GetText(item, itemMode, itemsDisplayMember))));
                }
                string aPattern = pattern;

                DataRow row = item as DataRow;
                if (row != null)
                {
                    foreach (DataColumn column in row.Table.Columns)
                    {
                        if (pattern.Contains("{" + column.ColumnName + "}"))
                        {
                            aPattern = aPattern.Replace("{" + column.ColumnName + "}", "{" + parameters.Count + "}");
                            parameters.Add(XmlEscape(Convert.ToString(row[column.ColumnName])));
                        }
                    }
                }
                else
                {
                    foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(item))
                    {
                        if (pattern.Contains("{" + prop.Name + "}"))
                        {
                            aPattern = aPattern.Replace("{" + prop.Name + "}", "{" + parameters.Count + "}");
                            parameters.Add(XmlEscape(Convert.ToString(prop.GetValue(item))));
                        }
                    }
                }

                text = String.Format(aPattern, parameters.ToArray());
            }
            else
            {
                object val = GetText(item, itemMode, itemsDisplayMember);

                if (itemMode != ComboItemMode.Html)
                {
                    val = XmlEscape(Convert.ToString(val));
                }
                text = String.Format(pattern, val);
            }

            return text;
        }

        internal object GetText(object item)
        {
            return GetText(item, ItemMode, ItemsDisplayMember);
        }

        /// <summary>
        /// itemMode is not used here; the display value is the member's value, or the item itself
        /// when no member is set.
        /// </summary>
        internal static object GetText(object item, ComboItemMode itemMode, string itemsDisplayMember)
        {
            var res = GetValueByMemberName(item, itemsDisplayMember);
            return res;
        }

        /// <summary>
        /// Escapes by round-tripping through an XML element, so "a&lt;b" becomes "a&amp;lt;b".
        /// </summary>
        internal static string XmlEscape(string unescaped)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement node = doc.CreateElement("root");
            node.InnerText = unescaped;
            return node.InnerXml;
        }

        /// <summary>
        /// Reverse of XmlEscape; it also drops tags and trims whitespace. Input that is not
        /// well-formed XML makes the InnerXml assignment throw XmlException.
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
        /// An empty member name returns the item itself. A DataRow or DataRowView with that column
        /// yields the column value, otherwise a property of that name is read; an unknown name
        /// returns the item unchanged.
        /// </summary>
        internal static object GetValueByMemberName(object item, string memberName)
        {
            object res = item;
            if (memberName != "")
            {
                DataRow row = item as DataRow;
                DataRowView rowView = item as DataRowView;
                if (row != null && row.Table.Columns.Contains(memberName))
                {
                    res = row[memberName];
                }
                else if (rowView != null && rowView.DataView.Table.Columns.Contains(memberName))
                {
                    res = rowView[memberName];
                }
                else
                {
                    PropertyDescriptor prop = TypeDescriptor.GetProperties(item)[memberName];
                    if (prop != null)
                    {
                        res = prop.GetValue(item);
                    }
                }
            }
            return res;
        }

        #endregion

        #region Private methods and members
        private void Initialize()
        {
            // Runs before localization; starts the control's own autocomplete mode at None.
            this.DoubleBuffered = true;
            _autoCompleteMode = global::System.Windows.Forms.AutoCompleteMode.None;
        }

        private void Init()
        {
            // These assignments match the DefaultValue attributes declared on the properties, such
            // as VisibleButtons DropDown, HtmlPattern "<div>{Text}</div>" and InitialSelectedIndex
            // -1.
            VisibleButtons = DropDownControlButtonFlags.DropDown;
            AutoOpen = false;
            HtmlPattern = "<div>{Text}</div>";
            GapHeight = 0;
            InitialSelectedIndex = -1;
            ComboBoxStyleHelper.ApplyVisualStyleWithFont(Style, Font, C1.Win.GaldaZo.VisualStyle.System);
            // The type-ahead helper is created last; GetItemByKeyCode and GetKeyString depend on
            // it.
            _comboBoxSearchItemHelper = new TypeAheadSearch(this);
        }

        #endregion
    }
}
