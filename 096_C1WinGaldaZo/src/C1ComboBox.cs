using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	[
	C1Description("C1ComboBox", "A composite control combining a textbox and a drop-down item list."),
	ToolboxItem(true),
	ToolboxBitmap(typeof(C1ComboBox), "C1ComboBox.png"),
	DesignTimeVisible(true),
	LicenseProvider,
	DefaultProperty("Items"),
	DefaultEvent("SelectedItemChanged"),
	Designer(typeof(Design.C1ComboBoxDesigner))
	]
	public class C1ComboBox : C1DropDownControl, ISupportInitialize
	{
		#region Fields

		private ComboBoxItemList _items;
		private IList _boundItems;
		private ComboItemMode _itemMode;
		private int _selectedIndex = -1;
		private object _selectedValue;
		private ImageList _itemImageList;
		private string _htmlPattern = string.Empty;
		private ComboBoxStyle _style;
		private bool _initialization;

		private object _itemsDataSource;
		private string _itemsDisplayMember = "";
		private string _itemsValueMember = "";
		private string _itemsImageMember = "";

		private bool _autoCompleteSourceListItemsMode;
		private AutoCompleteStringCollection _autoCompleteCustomSource = new AutoCompleteStringCollection();
		private AutoCompleteStringCollection _autoCompleteListItems;

		private BindingSource _bindingSource;
		private bool _selectingItem;
		private bool _useItemsBindingSource;
		private bool _translateValue;
		private ComboBoxSearchItemHelper _comboBoxSearchItemHelper;

		#endregion

		public C1ComboBox()
			: base()
		{
			this.Initialize();
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1.Win.GaldaZo.C1ComboBox), this);
			this.Init();
		}

		/// <summary>
		///	The constructor is for internal purpose only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1ComboBox(string runtimeKey)
			: base(runtimeKey)
		{
			this.Initialize();
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1.Win.GaldaZo.C1ComboBox), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);
			this.Init();
		}

		#region Behavioral Properties

		/// <summary>
		/// Determines whether the spinner moves to the first item when it reaches the last, or to the last when it reaches the first.
		/// </summary>
		[C1Description("C1ComboBox.AllowSpinLoop", "Determines whether the spinner moves to the first item when it reaches the last, or to the last when it reaches the first.")]
		[C1Category("Behavior")]
		public bool AllowSpinLoop
		{
			get;
			set;
		}

		#region AutoComplete

		/// <summary>
		/// Determines the source of the data for the AutoComplete feature of the <see cref="TextBox"/>.
		/// </summary>
		[TypeConverter(typeof(EnumConverter))]
		public new AutoCompleteSource AutoCompleteSource
		{
			get
			{
				if (_autoCompleteSourceListItemsMode)
				{
					return AutoCompleteSource.ListItems;
				}
				return base.AutoCompleteSource;
			}
			set
			{
				// ListItems is emulated. The base box gets CustomSource, which
				// SetAutoCompleteSource fills from item texts, and the flag lets the getter report
				// ListItems back.
				if (value == AutoCompleteSource.ListItems)
				{
					_autoCompleteSourceListItemsMode = true;
					base.AutoCompleteSource = AutoCompleteSource.CustomSource;
				}
				else
				{
					_autoCompleteSourceListItemsMode = false;
					base.AutoCompleteSource = value;
				}
				SetAutoCompleteSource();
			}
		}

		/// <summary>
		/// Gets or sets the custom autocomplete strings for autocomplete feature of the control.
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

		#endregion

		#region Items

		/// <summary>
		/// The collection of items in the combo.
		/// </summary>
		[
		Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public ComboBoxItemList Items
		{
			get
			{
				if (_items == null)
				{
					_items = CreateItemsCollection();
					_items.ListChanged += new EventHandler(Items_ListChanged);
					_items.Removed += new ListEventHandler(Items_Removed);
					// CreateItemsCollection must return a non-null list.
					if (_items == null)
					{
						throw new InvalidOperationException();
					}
				}
				return _items;
			}
		}

		/// <summary>
		/// Handles removal of items from the <see cref="Items"/> collection.
		/// </summary>
		void Items_Removed(object sender, ListEventArgs e)
		{
			// Clears the selection when the removed range From..To includes the selected index.
			if (_selectedIndex >= e.From && _selectedIndex <= e.To)
			{
				SelectedIndex = -1;
			}
			else if (_selectedIndex > e.To)
			{
				_selectedIndex -= e.To - e.From + 1;
			}
		}

		#endregion

		#region ItemMode

		/// <summary>
		/// Specifies the combobox item mode.
		/// </summary>
		[
		DefaultValue(ComboItemMode.Default),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Description("C1ComboBox.ItemMode", "Specifies the combobox item mode.")
		]
		public ComboItemMode ItemMode
		{
			get { return _itemMode; }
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
		/// Specifies the pattern to build HTML representation of combobox items.
		/// </summary>
		[
		DefaultValue("<div>{Text}</div>"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Description("C1ComboBox.HtmlPattern", "Specifies the pattern to build HTML representation of combobox items.")
		]
		public string HtmlPattern
		{
			get { return _htmlPattern; }
			set
			{
				if (_htmlPattern != value)
				{
					_htmlPattern = value;
					OnHtmlPatternChanged();
				}
			}
		}

		#endregion

		#region VisibleButtons

		/// <summary>
		/// Flags that determine which buttons are shown on the right of the item text area.
		/// The default is <see cref="C1.Win.GaldaZo.DropDownControlButtonFlags.DropDown"/>.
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

		#endregion

		#region SelectedItem

		/// <summary>
		/// Gets or sets the object that is selected in the combobox's item data source.
		/// </summary>
		[
		Bindable(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object SelectedItem
		{
			get { return _selectedValue; }
			set
			{
				if (_selectedValue != value)
				{
					_selectedValue = value;
					OnSelectedItemChanged();
					if (BoundItems.Contains(_selectedValue))
					{
						SelectedIndex = BoundItems.IndexOf(_selectedValue);
					}
				}
			}
		}

		#endregion

		#region SelectedIndex

		/// <summary>
		/// Gets or sets the index specifying the currently selected item.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				// Valid range is -1 to BoundItems.Count - 1, and -1 clears the selection. With 3
				// items, 2 selects the last one and 3 throws.
				if (value < -1 || value >= this.BoundItems.Count)
				{
					throw new ArgumentOutOfRangeException();
				}

				if (_selectedIndex != value)
				{
					// The index is stored before SelectItem and the nested SelectedItem
					// assignment, so when SelectedItem maps the value back through IndexOf it
					// finds the same index and the setter returns without recursing.
					_selectedIndex = value;
					SelectItem(value);
					OnSelectedIndexChanged();

					if (_selectedIndex == -1)
					{
						// Cleared directly, so no SelectedItemChanged is raised for the reset.
						// SelectItem has already emptied Value and Image.
						_selectedValue = null;
					}
					else
					{
						SelectedItem = GetValue(this.BoundItems[_selectedIndex]);
					}
				}
			}
		}

		#endregion

		#region ItemsImageList

		/// <summary>
		/// The ImageList to get the images to display in the combobox items.
		/// </summary>
		[
		DefaultValue(null),
		C1Description("C1ComboBox.ItemImageList", "The ImageList to get the images to display in the combobox items."),
		C1Category("Appearance")
		]
		public ImageList ItemsImageList
		{
			get { return _itemImageList; }
			set
			{
				if (_itemImageList != value)
				{
					_itemImageList = value;
				}
			}
		}

		#endregion

		#region Style

		/// <summary>
		/// The style of the drop down form and combobox items.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Description("C1ComboBox.Style", "The style of the drop down form and combobox items."),
		C1Category("Appearance")
		]
		public ComboBoxStyle Style
		{
			get
			{
				if (_style == null)
				{
					_style = new ComboBoxStyle();
				}
				return _style;
			}
		}

		#endregion

		#region InitialSelectedIndex

		/// <summary>
		/// Specifies the index of the initially selected item.
		/// </summary>
		[
		DefaultValue(-1),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Category("Behavior"),
		C1Description("C1ComboBox.InitialSelectedIndex", "Specifies the index of the initially selected item.")
		]
		public int InitialSelectedIndex { get; set; }

		#endregion

		#endregion

		#region Data Binding

		#region ItemsDataSource

		/// <summary>
		/// Gets or sets the data source for this combobox.
		/// </summary>
		[
		DefaultValue(null),
		AttributeProvider(typeof(IListSource)),
		C1Category("Data"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public object ItemsDataSource
		{
			get { return _itemsDataSource; }
			set
			{
				_itemsDataSource = value;
				SetItemsDataSource(_itemsDataSource, ItemsDisplayMember);
			}
		}

		#endregion

		#region ItemsDisplayMember

		/// <summary>
		/// Gets or sets the property used to return item text.
		/// </summary>
		[
		C1Category("Data")
		]
		public string ItemsDisplayMember
		{
			get { return _itemsDisplayMember; }
			set
			{
				if (_itemsDisplayMember != value)
				{
					if (value == null)
					{
						// Null is stored as "" because GetText tests for "" to skip the member
						// lookup.
						_itemsDisplayMember = "";
					}
					else
					{
						_itemsDisplayMember = value;
					}
					SetItemsDataSource(ItemsDataSource, _itemsDisplayMember);
				}
			}
		}

		#endregion

		#region ItemsValueMember

		/// <summary>
		/// Gets or sets the property used to return item value.
		/// </summary>
		[
		C1Category("Data")
		]
		public string ItemsValueMember
		{
			get { return _itemsValueMember; }
			set
			{
				// No reload is needed, since GetValue reads this member per item.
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

		#endregion

		#region ItemsImageMember

		/// <summary>
		/// The member name to use to obtain the image to display from the component's data source.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		C1Category("Data"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string ItemsImageMember
		{
			get { return _itemsImageMember; }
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

		#endregion

		#region UseItemsBindingSource

		/// <summary>
		/// Keeps SelectedIndex property synchronized with BindingSource.Position.
		/// </summary>
		[
		DefaultValue(false),
		C1Category("Data"),
		C1Description("C1ComboBox.UseItemsDataSource", "Keeps SelectedIndex property synchronized with BindingSource.Position."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool UseItemsBindingSource
		{
			get { return _useItemsBindingSource; }
			set
			{
				if (_useItemsBindingSource != value)
				{
					_useItemsBindingSource = value;
					OnUseItemsBindingSourceChanged();
				}
			}
		}

		#endregion

		#region TranslateValue

		/// <summary>
		/// Translates <see cref="C1.Win.GaldaZo.C1DropDownControl.Value"/> to <see cref="Control.Text"/> using items data source.
		/// </summary>
		[
		DefaultValue(false),
		C1Category("Data"),
		C1Description("C1ComboBox.TranslateValue", "Translates Value to Text using items data source."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool TranslateValue
		{
			get { return _translateValue; }
			set
			{
				if (_translateValue != value)
				{
					_translateValue = value;
					// TranslateValue requires TextDetached. OnTextDetachedChanged clears
					// TranslateValue when TextDetached is switched off, keeping the pair
					// consistent.
					if(_translateValue)
					{
						TextDetached = true;
					}
				}
			}
		}

		#endregion

		#endregion

		#region Overrides

		/// <summary>
		/// Specifies the <see cref="System.Windows.Forms.Form"/> which will be located below the combobox text area and shown.<br/>
		/// If not set, the default <see cref="C1.Win.GaldaZo.C1ComboBoxItemsForm"/> form is used.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override DropDownForm DropDownForm
		{
			get
			{
				if (base.DropDownForm == null)
				{
					base.DropDownForm = new C1ComboBoxItemsForm(this);
				}
				return base.DropDownForm;
			}
			set
			{
				base.DropDownForm = value;
			}
		}

		#endregion

		#region Methods

		#region Data Binding

		#region SetItemsDataSource

		/// <summary>
		/// Sets combobox items data source.
		/// </summary>
		public void SetItemsDataSource(object dataSource, string dataMember)
		{
			SetItemsDataSource(dataSource, dataMember, -1);
		}

		/// <summary>
		/// Sets combobox items data source.
		/// </summary>
		public void SetItemsDataSource(object dataSource, string dataMember, int selectedIndex)
		{
			// Handlers move only when a different source object is given, so reassigning the same
			// BindingSource keeps a single subscription. Any non-BindingSource source unsubscribes
			// the previous one.
			if (dataSource != _bindingSource)
			{
				if (_bindingSource != null)
				{
					_bindingSource.ListChanged -= new ListChangedEventHandler(_bindingSource_ListChanged);
					_bindingSource.PositionChanged -= new EventHandler(_bindingSource_PositionChanged);
				}
				if (dataSource is BindingSource)
				{
					_bindingSource = (BindingSource)dataSource;
					_bindingSource.ListChanged += new ListChangedEventHandler(_bindingSource_ListChanged);
					_bindingSource.PositionChanged += new EventHandler(_bindingSource_PositionChanged);
				}
				else
				{
					_bindingSource = null;
				}
			}

			// Reset without events, since the old index may not exist in the new list.
			_selectedIndex = -1;
			_selectedValue = null;

			if (dataSource == null)
			{
				SetItemsDataBinding(null);
			}
			else if (dataSource is Type && (dataSource as Type).IsEnum)
			{
				SetEnum(dataSource as Type);
			}

			else if (dataSource is IEnumerable)
			{
				// A BindingSource, DataView or array is IEnumerable and is copied here as a
				// snapshot. A BindingSource's later changes arrive through the ListChanged reload.
				// A DataTable is not IEnumerable and goes to SetItemsDataBinding instead.
				SetEnumerable(dataSource as IEnumerable, dataMember);
			}
			else
			{
				SetItemsDataBinding(dataSource);
			}

			// The requested index is applied only if it is in range for the new list; otherwise
			// the selection stays empty.
			if (selectedIndex > -1 && selectedIndex < BoundItems.Count)
			{
				SelectedIndex = selectedIndex;
			}

			SetAutoCompleteSource();

			// Runs last, so the BindingSource position overrides the selectedIndex argument.
			if (UseItemsBindingSource)
			{
				SyncToBindingSourcePosition();
			}
		}

		private void _bindingSource_PositionChanged(object sender, EventArgs e)
		{
			if (UseItemsBindingSource)
			{
				SyncToBindingSourcePosition();
			}
		}

		private void OnUseItemsBindingSourceChanged()
		{
			// During ISupportInitialize loading the sync is deferred to EndInit.
			if (!_initialization)
			{
				SyncToBindingSourcePosition();
			}
		}

		/// <summary>
		/// Synchronizes BindingSource.Position with SelectedIndex.
		/// </summary>
		internal void SyncBindingSourcePosition()
		{
			SyncBindingSourcePosition(this.SelectedIndex);
		}

		internal void SyncBindingSourcePosition(int index)
		{
			// Only in-range indexes are pushed, so clearing the selection (-1) leaves Position as
			// it was.
			if (_bindingSource != null && index >= 0 && index < _bindingSource.Count)
			{
				_bindingSource.Position = index;
			}
		}

		/// <summary>
		/// Synchronizes SelectedIndex with BindingSource.Position.
		/// </summary>
		internal void SyncToBindingSourcePosition()
		{
			// Position -1 means an empty BindingSource. Positions past the end of BoundItems are
			// skipped because SelectedIndex would throw on them.
			if (_bindingSource != null && _bindingSource.Position != -1)
			{
				if (_bindingSource.Position < this.BoundItems.Count)
				{
					SelectedIndex = _bindingSource.Position;
				}
			}
		}

		private void _bindingSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Every list change rebuilds the snapshot and resets the selection. With
			// UseItemsBindingSource on, the selection is restored from Position.
			SetItemsDataSource(_bindingSource, "");
		}

		#endregion

		#region SetEnum

		private void SetEnum(Type T)
		{
			if (!T.IsEnum)
			{
				throw new ArgumentException("Enum type expected.");
			}
			Array values = Enum.GetValues(T);
			List<object> list = new List<object>();
			foreach (object val in values)
			{
				list.Add(val);
			}
			_boundItems = list;
			// Enum-bound combos accept only listed members, so free text entry is turned off.
			// Values come in Enum.GetValues order, sorted by unsigned magnitude, not declaration
			// order.
			DropDownStyle = C1.Win.GaldaZo.DropDownStyle.DropDownList;
		}

		#endregion

		#region SetEnumerable

		private void SetEnumerable(IEnumerable array, string dataMember)
		{
			List<object> list = new List<object>();
			foreach (object item in array)
			{
				list.Add(item);
			}
			_boundItems = list;
		}

		#endregion

		#endregion

		#region Item Events

		/// <summary>
		/// Fires when a new item is selected in the dropdown form.
		/// </summary>
		public event EventHandler SelectedItemChanged;

		/// <summary>
		/// Fires when a new index is selected in the dropdown form or the <see cref="SelectedIndex"/> property
		/// is changed programmatically.
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		#endregion

		#region Key Press

		internal object GetItemByKeyCode(Keys keyCode)
		{
			return _comboBoxSearchItemHelper.GetItem(keyCode);
		}

		internal string GetKeyString(Keys keyCode)
		{
			return _comboBoxSearchItemHelper.GetKeyString(keyCode);
		}

		#endregion

		#endregion

		#region Event Invocators

		private bool UseItemImages
		{
			get { return ItemsImageList != null; }
		}

		private bool HasHtmlItems()
		{
			// These helpers cast DropDownForm to C1ComboBoxItemsForm. A drop-down form of any
			// other type makes them throw InvalidCastException.
			return ((C1ComboBoxItemsForm)DropDownForm).HasItems;
		}

		private string GetHtmlItemText(int index)
		{
			return ((C1ComboBoxItemsForm)DropDownForm).GetHtmlItemText(index);
		}

		private Image GetHtmlItemImage(int index)
		{
			return ((C1ComboBoxItemsForm)DropDownForm).GetHtmlItemImage(index);
		}

		internal void ItemClicked(int index, string text, Image image)
		{
			// The clicked cell's image is used only outside Html mode, and SelectItem may replace
			// it when the index changes.
			if (UseItemImages && ItemMode != ComboItemMode.Html)
			{
				Image = image;
			}
			// SelectedItem is assigned before SelectedIndex. When the value is itself in
			// BoundItems this already moves the index, and the next line then does nothing.
			SelectedItem = GetValue(BoundItems[index]);
			SelectedIndex = index;
			CloseDropDown();
		}

		internal void SelectItem(int index)
		{
			// While this flag is set, OnTextChanged and OnValueChanged ignore the Text and Value
			// written below. Without it they would translate them back into another SelectedIndex
			// change.
			_selectingItem = true;
			object item;
			string textOverride;
			if (index != -1)
			{
				item = GetValue(BoundItems[index]);
				// In Html mode with a populated drop-down form, Value receives the rendered item
				// text rather than the raw item.
				if (ItemMode == ComboItemMode.Html)
				{
					if (HasHtmlItems())
					{
						item = GetHtmlItemText(index);
					}
				}
				textOverride = string.Empty;
				// The image lookup key is the value's string, or the display text when
				// TextDetached, because Text then shows the display text.
				string key = item != null ? item.ToString() : string.Empty;
				if (TextDetached)
				{
					key = textOverride = Convert.ToString(GetText(BoundItems[index]));
				}
				if (UseItemImages)
				{
					if (ItemsImageList.Images.ContainsKey(key))
					{
						Image = ItemsImageList.Images[key];
					}
					else if (ItemMode == ComboItemMode.Html)
					{
						if (HasHtmlItems())
						{
							Image = GetHtmlItemImage(index);
						}
						else
						{
							Image = null;
						}
					}
					else
					{
						Image = null;
					}
				}
			}
			else
			{
				item = null;
				textOverride = "";
				Image = null;
			}
			// Value is set before Text so that, with TextDetached, the display text written next
			// is what the box shows.
			Value = item;
			if (TextDetached)
			{
				Text = textOverride;
			}

			// Pushes the index to the BindingSource. The resulting PositionChanged calls
			// SyncToBindingSourcePosition, which finds SelectedIndex already equal and does
			// nothing.
			SyncBindingSourcePosition(index);

			_selectingItem = false;
		}

		#endregion

		#region Virtual protected methods

		/// <summary>
		/// Returns a new <see cref="ComboBoxItemList"/>. Inheriting classes can override this method to return a specialized
		/// <see cref="ComboBoxItemList"/> which uses a custom items collection.
		/// </summary>
		protected virtual ComboBoxItemList CreateItemsCollection()
		{
			return new ComboBoxItemList();
		}

		/// <summary>
		/// Called after the combobox item mode has changed.
		/// </summary>
		protected virtual void OnItemModeChanged()
		{
		}

		/// <summary>
		/// Called after the HTML pattern has changed.
		/// </summary>
		protected virtual void OnHtmlPatternChanged()
		{
		}

		/// <summary>
		/// Called after <see cref="Control.Text"/> has changed.
		/// Raises the <see cref="Control.TextChanged"/> event.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if (!_selectingItem)
			{
				// Typed text selects the first item whose display text matches exactly; other text
				// leaves the index as it is.
				if (TextDetached && TranslateValue)
				{
					int index = FindTextInBoundItems(Text);
					if (index >= 0)
					{
						SelectedIndex = index;
					}
				}
				else
				{
					// Typed text drops the index without raising events. _selectedValue and Value
					// keep their old contents.
					_selectedIndex = -1;
				}
			}
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Called after <see cref="C1.Win.GaldaZo.C1DropDownControl.Value"/> has changed.
		/// Raises the <see cref="C1.Win.GaldaZo.C1DropDownControl.ValueChanged"/> event.
		/// </summary>
		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			// An external Value is mapped to the first item whose value matches, and only while
			// translating. Unmatched values leave the index unchanged.
			if (!_selectingItem && TranslateValue && TextDetached)
			{
				int index = FindValueInBoundItems(Value);
				if (index >= 0)
				{
					SelectedIndex = index;
				}
			}
		}

		/// <summary>
		/// Called when the <see cref="C1.Win.GaldaZo.C1DropDownControl.TextDetached"/> property
		/// has changed and also when <see cref="TranslateValue"/> property should be reinitialized.
		/// </summary>
		protected override void OnTextDetachedChanged()
		{
			base.OnTextDetachedChanged();
			if (!TextDetached)
			{
				TranslateValue = false;
			}
		}

		/// <summary>
		/// Called after a new item is selected in the dropdown form or the SelectedItem property is changed.
		/// </summary>
		protected virtual void OnSelectedItemChanged()
		{
			if (SelectedItemChanged != null)
			{
				SelectedItemChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Called after a new index is selected in the dropdown form or the SelectedIndex property is changed.
		/// </summary>
		protected virtual void OnSelectedIndexChanged()
		{
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, new EventArgs());
			}
		}

		#endregion

		#region private methods

		private bool CanSelectIndex(int index)
		{
			return index >= 0 && index < this.BoundItems.Count;
		}

		/// <summary>
		/// Gets the list of items, using user list or data source if specified.
		/// </summary>
		internal IList BoundItems
		{
			get
			{
				if (_boundItems == null)
				{
					// Binding Items here also creates the collection, so BoundItems falls back to
					// a non-null list.
					SetItemsDataBinding(this.Items);
				}
				return _boundItems;
			}
		}

		private void SetItemsDataBinding(object dataSource)
		{
			_selectedIndex = -1;
			_selectedValue = null;

			if (dataSource == null)
			{
				// _items is null until Items has been read. In that case the next BoundItems
				// access binds Items.
				_boundItems = _items;
			}
			else if (dataSource is IList)
			{
				_boundItems = (IList)dataSource;
			}
			else if (dataSource is IListSource)
			{
				_boundItems = ((IListSource)dataSource).GetList();
			}
			SetAutoCompleteSource();
		}

		/// <summary>
		/// Gets the HTML item string pattern.
		/// It should contain single {0} in the place of text placement.
		/// </summary>
		internal string ActualHtmlPattern
		{
			get
			{
				ComboItemMode itemMode = ItemMode;
				if (itemMode == ComboItemMode.HtmlPattern)
				{
					// {Text} becomes {0}, which GetHtmlItem fills with the item's display text.
					return _htmlPattern.Replace("{Text}", "{0}");
				}
				if (itemMode == ComboItemMode.Html)
				{
					return @"{0}";
				}
				if (null != ItemsImageList)
				{
					if (!IsRightToLeft)
					{
						// Both the image src and the cell text use {0}, so the image is looked up
						// by the item text. The right-to-left variant puts the text cell before
						// the image cell.
						return @"<table><tr><td><img src='{0}' width=16 height=16></img></td><td><div style='white-space:nowrap'>{0}</div></td></tr></table>";
					}
					else
					{
						return @"<table><tr><td DIR='RTL'>{0}</td><td><img src='{0}' width=16 height=16 /></img></td></tr></table>";
					}
				}
				else
				{
					if (IsRightToLeft)
					{
						return @"<div style='white-space:nowrap;' DIR='RTL'>{0}</div>";
					}
					return @"<div style='white-space:nowrap'>{0}</div>";
				}
			}
		}

		internal bool IsRightToLeft
		{
			get { return RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
		}

		internal bool IsRightToLeftItems
		{
			get
			{
				if (IsRightToLeft)
				{
					return true;
				}
				IList boundItems = BoundItems;
				for (int i = 0; i < boundItems.Count; i++)
				{
					// Scans every item, so the cost grows with the list size.
					if (IsRTLText(Convert.ToString(GetText(boundItems[i]))))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Checks if two values are the same. Same means the expected could be converted to value type
		/// and values match with each other.
		/// </summary>
		private bool ValuesAreEqual(object value, object expected)
		{
			if (object.Equals(value, expected))
			{
				return true;
			}
			if (value == null || expected == null)
			{
				return false;
			}
			Type typeV = value.GetType();
			if (expected.GetType() != typeV)
			{
				// Converts to the runtime type of value, so a string "5" can match an int 5 when
				// the conversion succeeds. Same-type values that Equals rejected stay unequal.
				expected = ChangeType(expected, typeV);
				return value.Equals(expected);
			}
			return false;
		}

		internal int FindValueInBoundItems(object value)
		{
			for (int i = 0; i < BoundItems.Count; ++i)
			{
				if (ValuesAreEqual(value, GetValue(BoundItems[i])))
				{
					return i;
				}
			}
			return -1;
		}

		internal int FindTextInBoundItems(string text)
		{
			for (int i = 0; i < BoundItems.Count; ++i)
			{
				if (text == Convert.ToString(GetText(BoundItems[i])))
				{
					return i;
				}
			}
			return -1;
		}

		/// <exclude/>
		internal static bool IsRTLText(string text)
		{
			string str = text;
			for (int i = 0; i < str.Length; i++)
			{
				if (CharHelper.IsRTL(str[i]))
				{
					return true;
				}
			}
			return false;
		}

		internal static string GetHtmlItem(object item, string pattern, ComboItemMode itemMode, string itemsDisplayMember)
		{
			string result = "";
			List<object> pars = new List<object>();
			if (itemMode == ComboItemMode.HtmlPattern)
			{
				if (pattern.Contains("{0}"))
				{
					pars.Add(GetText(item, itemMode, itemsDisplayMember));
				}
				string p = pattern;
				foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(item))
				{
					if (pattern.Contains("{" + pd.Name + "}"))
					{
						// Each {Property} named in the pattern is renumbered to the next
						// positional slot. For example, "<b>{0}</b> {Name}" becomes "<b>{0}</b>
						// {1}", with the display text at 0 and the escaped Name value at 1. If the
						// pattern has no {0}, the first property takes slot 0.
						p = p.Replace("{" + pd.Name + "}", "{" + pars.Count + "}");
						pars.Add(XmlEscape(Convert.ToString(pd.GetValue(item))));
					}
				}
				// string.Format applies here, so any other literal braces in the pattern must be
				// doubled or a FormatException is thrown.
				result = string.Format(p, pars.ToArray());
			}
			else
			{
				result = string.Format(pattern, GetText(item, itemMode, itemsDisplayMember));
			}
			return result;
		}

		internal object GetText(object item)
		{
			return GetText(item, ItemMode, ItemsDisplayMember);
		}

		internal static object GetText(
			object item,
			ComboItemMode itemMode,
			string itemsDisplayMember)
		{
			object text = item;
			if (itemsDisplayMember != "")
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(item)[itemsDisplayMember];
				// For DataRow and DataRowView items with no matching property, the member is read
				// as a column name, and a missing column throws ArgumentException.
				if (pd == null && (item as DataRow) != null)
				{
					text = (item as DataRow)[itemsDisplayMember];
				}
				else if (pd == null && (item as DataRowView) != null)
				{
					text = (item as DataRowView)[itemsDisplayMember];
				}
				if (pd != null)
				{
					text = pd.GetValue(item);
				}
			}
			// Default and HtmlPattern modes escape the text for the HTML renderer, so "A & B"
			// becomes "A &amp; B". Callers that compare or list text receive this escaped form.
			// Html mode returns the text unescaped because it is already markup.
			if (itemMode == ComboItemMode.Default ||
				itemMode == ComboItemMode.HtmlPattern)
			{
				text = XmlEscape(Convert.ToString(text));
			}
			return text;
		}

		/// <summary>
		/// Setting InnerText and reading InnerXml escapes &amp;, &lt; and &gt; as element content.
		/// Quote characters are left as they are.
		/// </summary>
		internal static string XmlEscape(string unescaped)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement node = doc.CreateElement("root");
			node.InnerText = unescaped;
			return node.InnerXml;
		}

		internal static string XmlUnescape(string escaped)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement node = doc.CreateElement("root");
			// Malformed markup makes this assignment throw XmlException.
			node.InnerXml = escaped;
			return node.InnerText;
		}

		private object GetValue(object item)
		{
			object value = item;
			// Without a value member, or when the item has no property of that name, the item
			// itself is the value. Unlike GetText, there is no DataRow column fallback.
			if (ItemsValueMember != "")
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(item)[ItemsValueMember];
				if (pd != null)
				{
					value = pd.GetValue(item);
				}
			}
			return value;
		}

		private void Initialize()
		{
			DoubleBuffered = true;
		}

		private void Init()
		{
			VisibleButtons = DropDownControlButtonFlags.DropDown;
			AutoOpen = false;
			HtmlPattern = "<div>{Text}</div>";
			GapHeight = 0;
			InitialSelectedIndex = -1;
			ComboBoxThemeLoader.LoadPredifined(Style, Font, C1.Win.GaldaZo.VisualStyle.System);
			// GetItemByKeyCode and GetKeyString depend on this helper, so they cannot be used
			// before it is created here.
			_comboBoxSearchItemHelper = new ComboBoxSearchItemHelper(this);
		}

		private void SetAutoCompleteSource()
		{
			if (AutoCompleteSource == AutoCompleteSource.ListItems)
			{
				// Rebuilt from the current display texts on every call, so it follows changes to
				// the data source and to Items.
				AutoCompleteListItems.Clear();
				foreach (object item in BoundItems)
				{
					AutoCompleteListItems.Add(System.Convert.ToString(GetText(item)));
				}
				base.AutoCompleteCustomSource = AutoCompleteListItems;
			}
			else
			{
				base.AutoCompleteCustomSource = _autoCompleteCustomSource;
			}
		}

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

		private void Items_ListChanged(object sender, EventArgs e)
		{
			SetAutoCompleteSource();
		}

		#endregion

		#region event handlers

		/// <summary>
		/// Called when the a key is pressed.
		/// Raises the <see cref="Control.KeyDown"/> event.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down)
			{
				// From -1 this selects item 0. At the last item, newIndex equals Count and wraps
				// to 0 only with AllowSpinLoop. The newIndex > 0 test keeps an empty list
				// (newIndex 0, Count 0) from setting an index that would throw.
				int newIndex = SelectedIndex + 1;
				if (newIndex >= 0 && newIndex < BoundItems.Count)
				{
					SelectedIndex = newIndex;
				}
				else if (AllowSpinLoop && newIndex > 0)
				{
					SelectedIndex = 0;
				}
				// Marked handled so the base text box does not also act on the arrow key.
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Up)
			{
				// From 0 this wraps to the last item with AllowSpinLoop. From -1, newIndex is -2
				// and nothing changes.
				int newIndex = SelectedIndex - 1;
				if (newIndex >= 0 && newIndex < BoundItems.Count)
				{
					SelectedIndex = newIndex;
				}
				else if (AllowSpinLoop && newIndex == -1)
				{
					SelectedIndex = BoundItems.Count - 1;
				}
				e.Handled = true;
			}
			else if (DropDownStyle == DropDownStyle.DropDownList)
			{
				object item = GetItemByKeyCode(e.KeyCode);
				string keyString = this.GetKeyString(e.KeyCode);
				// Only a key that maps to a single character and matches an item opens the
				// drop-down and selects it. The base handler runs either way.
				if (keyString.Length == 1 && item != null)
				{
					OpenDropDown();
					SelectedItem = item;
					e.Handled = true;
				}
				base.OnKeyDown(e);
			}
			else
			{
				base.OnKeyDown(e);
			}
		}

		/// <summary>
		/// Called after <see cref="Font"/> has changed.
		/// Raises the <see cref="Control.FontChanged"/> event.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Keeps the item style fonts in step with the control font.
			ComboBoxThemeLoader.SetPredifinedFont(Style, Font);
		}

		/// <summary>
		/// Called when the theme assigned to the control has changed.
		/// Raises the ThemeChanged event.
		/// </summary>
		/// <param name="theme">Control theme object.</param>
		/// <param name="themeDescriptor">Theme Descriptor object.</param>
		/// <param name="visualStyle">Value of the VisualStyle property.</param>
		internal override void OnThemeChanged(object theme, ThemeDescriptor themeDescriptor, C1.Win.GaldaZo.VisualStyle visualStyle)
		{
			base.OnThemeChanged(theme, themeDescriptor, visualStyle);
			if (visualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
			{
				ComboBoxThemeLoader.LoadTheme(Style, theme, ((C1.Win.C1Themes.Shared.IC1ThemeControlEx)this).ThemeProxy, DefaultThemeRootPath);
			}
			else
			{
				ComboBoxThemeLoader.LoadPredifined(Style, Font, VisualStyleBaseStyle);
			}
		}

		/// <summary>
		/// Called after <see cref="C1.Win.GaldaZo.C1DropDownControl.VisualStyle"/> property has changed.
		/// </summary>
		/// <param name="e">Standard EventArgs object.</param>
		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);
			// Skips the reload when Style already matches the visual style.
			if (VisualStyleBaseStyle != Style.VisualStyle)
			{
				ComboBoxThemeLoader.LoadPredifined(Style, Font, VisualStyleBaseStyle);
			}
		}

		/// <summary>
		/// Determines the time when the class of <see cref="DropDownForm"/> is instantiated.
		/// </summary>
		protected override CreationTime DropDownFormCreationTime
		{
			get { return CreationTime.OnFirstCall; }
		}

		#endregion

		#region Implementing INormeRel

		/// <summary>
		/// When the user clicks the spin up button.
		/// Implements <see cref="C1.Win.GaldaZo.INormeRel">C1.Win.GaldaZo.INormeRel</see> interface method.
		/// </summary>
		public override void SpinUp()
		{
			// With AllowSpinLoop, moving up from 0, or from -1 on a non-empty list, jumps to the
			// last item. With a single item already selected, nothing happens.
			if (SelectedIndex > 0)
			{
				SelectedIndex--;
			}
			else if (AllowSpinLoop && SelectedIndex < BoundItems.Count - 1)
			{
				SelectedIndex = BoundItems.Count - 1;
			}
		}

		/// <summary>
		/// When the user clicks the spin down button.
		/// Implements <see cref="C1.Win.GaldaZo.INormeRel">C1.Win.GaldaZo.INormeRel</see> interface method.
		/// </summary>
		public override void SpinDown()
		{
			// From -1 this selects item 0. Wrapping to 0 needs at least one item; on an empty list
			// both branches are skipped.
			if (SelectedIndex < BoundItems.Count - 1)
			{
				SelectedIndex++;
			}
			else if (AllowSpinLoop && BoundItems.Count > 0)
			{
				SelectedIndex = 0;
			}
		}

		#endregion Implementing INormeRel

		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources used by this Component, and optionally releases the managed resources.
		/// </summary>
		/// <remarks>
		/// <para>This method releases the unmanaged resources used by this Component, and optionally releases
		/// the managed resources. If disposing is true, it releases both managed and unmanaged resources; if false, it releases
		/// only unmanaged resources.</para>
		/// <para>This method overrides Dispose() of the Component class. Dispose() cannot be overridden.</para>
		/// <para>This method is called by the public method, <see cref="System.ComponentModel.Component.Dispose()"/>, and the
		/// destructor. Dispose() invokes the protected Dispose(Boolean) method with the disposing parameter set to true.
		/// Garbage collection invokes Dispose(Boolean) with disposing set to false.</para>
		/// <para>When the disposing parameter is true, this method releases all resources held by any managed objects that
		/// this Component references.</para>
		/// </remarks>
		/// <param name="disposing">If true, this method releases all resources held by managed and unmanaged objects
		///   this Component references. Otherwise, it only releases all resources held by unmanaged objects
		///   this Component references.</param>
		protected override void
		  Dispose(bool disposing)
		{
			// Runs before base.Dispose, while IsDisposed is still false. Detaching the handlers
			// stops the BindingSource from reloading into this control after disposal. The
			// drop-down form is left to base.Dispose, which disposes it.
			if (disposing && !IsDisposed)
			{
				_comboBoxSearchItemHelper.Dispose();

				if (_bindingSource != null)
				{
					_bindingSource.ListChanged -= new ListChangedEventHandler(_bindingSource_ListChanged);
					_bindingSource.PositionChanged -= new EventHandler(_bindingSource_PositionChanged);
				}
			}

			base.Dispose(disposing);
		}
		#endregion

		#region 2.0 theming
		/// <summary>
		/// Gets the default value of the DropDownFormClassName property.
		/// </summary>
		protected override string DefaultDropDownFormClassName
		{
			get
			{
				return "C1.Win.GaldaZo.C1ComboBoxItemsForm";
			}
		}

		/// <summary>
		/// Gets the default root path of the theme bundle used in the component.
		/// In this implementation it's a common path with "_theme.xml" appended to this root.
		/// </summary>
		protected internal override string DefaultThemeRootPath
		{
			get { return "GaldaZo\\C1ComboBox\\"; }
		}
		#endregion

		#region ISupportInitialize

		void ISupportInitialize.BeginInit()
		{
			_initialization = true;
			Style.BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			_initialization = false;
			// InitialSelectedIndex is honoured only when it is in range. Otherwise the
			// BindingSource position, if any, decides the selection.
			if (InitialSelectedIndex >= 0 && CanSelectIndex(InitialSelectedIndex))
			{
				SelectedIndex = InitialSelectedIndex;
			}
			else
			{
				SyncToBindingSourcePosition();
			}

			// Styles are reloaded once the deserialized Font and visual style are known.
			ComboBoxThemeLoader.LoadPredifined(Style, Font, VisualStyleBaseStyle);
			Style.EndInit();
			SetAutoCompleteSource();
		}

		#endregion
	}
}
