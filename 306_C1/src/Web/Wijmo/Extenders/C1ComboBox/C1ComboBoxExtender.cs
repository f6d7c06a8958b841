using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using C1.Web.Wijmo.Extenders.C1ComboBox;
using C1.Web.Wijmo.Extenders.C1List;
using C1.Web.Wijmo.Extenders.Localization;



using C1.Web.Wijmo.Extenders.Licensing;


using C1.Util.Licensing;



namespace C1.Web.Wijmo.Extenders.C1ComboBox
{
	[ToolboxBitmap(typeof(C1ComboBoxExtender), "ComboBox.png")]
	[WidgetDependencies(
		typeof(WijCombobox)
	)]
	[TargetControlType(typeof(Panel))]
	[TargetControlType(typeof(DropDownList))]
	[LicenseProvider()]
	[ToolboxItem(true)]
	public class C1ComboBoxExtender : WidgetExtenderControlBase
	{
		private List<C1ComboBoxColumn> _coloumns;
		private bool _productLicensed;
		private PositionSettings _dropDownListPosition;
		private Animation _showingAnimation;
		private Animation _hidingAnimation;

		/// <summary>
		/// Construct the instance of C1ComboBox Extender.
		/// </summary>
		public C1ComboBoxExtender()
		{
			// The license is checked before any option is set, and the result is kept for the
			// pre-render check.
			this.VerifyLicense();
			// The constructor sets every complex option up front, so the getters and
			// ShouldSerialize methods below never meet a null on a fresh instance.
			this.ShowingAnimation = new Animation();
			this.HidingAnimation = new Animation();
			this.DropDownListPosition = new PositionSettings();
			this.ListOptions = new C1ListExtender();
			this.Data = new DataSourceOption();
		}

		internal override bool IsWijMobileExtender
		{
			get
			{
				return false;
			}
		}

		private void VerifyLicense()
		{
			var licinfo = ProviderInfo.Validate(typeof(C1ComboBoxExtender), this, false);
			// A localhost run counts as licensed, so loading from the toolbox does not bring up
			// the license dialog.
			_productLicensed = licinfo.IsValid || licinfo.IsLocalHost;// we do not want to popup license dialog when loading from toolbox
		}

		protected override void OnPreRender(EventArgs e)
		{
			// The license check has to run before the base pre-render so it sees the result
			// recorded at construction.
			LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);
			base.OnPreRender(e);
		}
		#region ** Client options
		/// <summary>
		/// Collection contains columns of the basic list for displaying when multi-columns enabled.
		/// </summary>
		[C1Description("C1ComboBox.Columns")]
		[C1Category("Category.Data")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[WidgetOption]
		public List<C1ComboBoxColumn> Columns
		{
			get
			{
				// Created on first read, so Columns is never null and ShouldSerializeColumns can
				// read Count directly.
				if (this._coloumns == null)
				{
					this._coloumns = new List<C1ComboBoxColumn>();
				}

				return this._coloumns;
			}
		}

		/// <summary>
		/// Items of the dropdown list.
		/// </summary>
		[C1Description("C1ComboBox.Data")]
		[WidgetOption]
		[C1Category("Category.Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public DataSourceOption Data
		{
			get;
			set;
		}

		/// <summary>
		/// Options for creating the C1ComboBox client side object.C1ComboBox is inherited from the wijlist and wijinputtext client widgets. 
		/// </summary>
		/// <example>
		/// ListOptions.ListItems.Add(new ListItem("item1", "value1"));
		///</example>
		[C1Description("C1ComboBox.ListOptions")]
		[WidgetOption()]
		[C1Category("Category.Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public C1ListExtender ListOptions
		{
			get
			{
				// A new C1ListExtender is passed as the fallback whenever nothing is stored, so
				// each read without a stored value can hand back a different instance.
				return GetPropertyValue<C1ListExtender>("ListOptions", new C1ListExtender());
			}
			set
			{
				SetPropertyValue<C1ListExtender>("ListOptions", value);
			}
		}

		/// <summary>
		/// The value of C1ComboBox selected item.
		/// </summary>
		[C1Description("C1ComboBox.SelectedValue")]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public virtual string SelectedValue
		{
			get
			{
				int selectedIndex = SelectedIndex;
				// Returns null when there are no items or SelectedIndex is negative or at or
				// past Items.Count.
				if (Data != null && Data.Items.Count > 0 && selectedIndex >= 0 && selectedIndex < Data.Items.Count)
				{
					return Data.Items[selectedIndex].Value;
				}
				return null;
			}
			set
			{
				// With no items, setting a value is silently ignored and SelectedIndex is left
				// unchanged.
				if (Data.Items.Count != 0)
				{
					// A value that matches no item, or a null value, gives -1, which clears the
					// selection.
					int valueIndex = FindItemIndexByValue(value);
					SelectedIndex = valueIndex;
				}
			}
		}

		/// <summary>
		/// The index of C1ComboBox selected item.
		/// </summary>
		[C1Description("C1ComboBox.SelectedIndex")]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		[DefaultValue(-1)]
		public int SelectedIndex
		{
			get
			{
				return GetPropertyValue<int>("SelectedIndex", -1);
			}
			set
			{
				SetPropertyValue<int>("SelectedIndex", value);
			}
		}
			/// <summary>
		/// Determine whether the 'Data' properties is needed to serialize to client.
		/// </summary>
		/// <returns>True if needed to serialize; otherwise false.</returns>
		public bool ShouldSerializeData()
		{
			// Data is sent when it has items or names a data source; a data source ID alone is
			// enough even with no items.
			return ((Data.Items.Count != 0) || (!string.IsNullOrEmpty(Data.DataSourceID)));
		}

		/// <summary>
		/// Determine whether the 'Columns' property is needed to serialize to client.
		/// </summary>
		/// <returns>True if needed to serialize; otherwise false.</returns>
		public bool ShouldSerializeColumns()
		{
			return Columns.Count != 0;
		}

		/// <summary>
		/// Determine whether the 'ListOptions' properties is needed to serialize to client.
		/// </summary>
		/// <returns>True if needed to serialize; otherwise false.</returns>
		public bool ShouldSerializeListOptions()
		{
			// ListOptions is sent only when it holds list items; other settings on it are not
			// serialized by themselves.
			return this.ListOptions.ListItems.Count != 0;
		}
		#endregion

		/// <summary>
		/// Find item index by item value
		/// </summary>
		/// <param name="value">Value for searching</param>
		private int FindItemIndexByValue(string value)
		{
			if (Data != null)
			{
				List<C1ComboBoxItem> items = Data.Items;
				if (items != null && items.Count > 0)
				{
					for (int index = 0; index < items.Count; index++)
					{
						// Compares with ordinal, case-sensitive equality and returns the first
						// match, so duplicate values always resolve to the lowest index.
						if (value != null && value.Equals(items[index].Value))
						{
							return index;
						}
					}
				}
			}
			// Returns -1 for a null Data, empty items, a null value or no match.
			return -1;
		}

		/// <summary>
		/// Label on left of the combobox.
		/// </summary>
		[C1Description("C1ComboBox.LabelText")]
		[C1Category("Category.Appearance")]
		[WidgetOption]
		[DefaultValue("")]
		public string LabelText
		{
			get
			{
				return GetPropertyValue<string>("LabelText", "");
			}
			set
			{
				SetPropertyValue<string>("LabelText", value);
			}
		}

		/// <summary>
		/// The minimum text length to start a search.
		/// </summary>
		[C1Description("C1ComboBox.MinLength")]
		[DefaultValue(4)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public int MinLength
		{
			get
			{
				// The default is 4, so by default a search starts only once at least 4 characters
				// are typed.
				return GetPropertyValue<int>("MinLength", 4);
			}
			set
			{
				SetPropertyValue<int>("MinLength", value);
			}
		}

		/// <summary>
		/// A value determine how many time wait total after user typing the combobox text.
		/// </summary>
		[C1Description("C1ComboBox.Delay")]
		[C1Category("Category.Behavior")]
		[DefaultValue(300)]
		[WidgetOption]
		public int Delay
		{
			get
			{
				return GetPropertyValue<int>("Delay", 300);
			}
			set
			{
				// Zero is allowed and means no wait after typing; only negative values are
				// rejected.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Value", " 'Delay' should not be less than 0.");
				}

				SetPropertyValue<int>("Delay", value);
			}
		}

		/// <summary>
		/// Indicates whether to add a trigger button to c1combobox.
		/// </summary>
		[C1Description("C1ComboBox.ShowTrigger")]
		[DefaultValue(true)]	
		[WidgetOption]
		[C1Category("Category.Appearance")]
		public bool ShowTrigger
		{
			get
			{
				return GetPropertyValue<bool>("ShowTrigger", true);
			}
			set
			{
				SetPropertyValue<bool>("ShowTrigger", value);
			}
		}

		/// <summary>
		/// The position of the c1combobox trigger button.
		/// </summary>
		[C1Description("C1ComboBox.TriggerPosition")]
		[DefaultValue(TriggerPosition.Right)]
		[WidgetOption]
		[C1Category("Category.Appearance")]
		public TriggerPosition TriggerPosition
		{
			get
			{
				return GetPropertyValue<TriggerPosition>("TriggerPosition", TriggerPosition.Right);
			}
			set
			{
				SetPropertyValue<TriggerPosition>("TriggerPosition", value);
			}
		}

		/// <summary>
		/// The height of the c1combobox dropdown.
		/// </summary>
		[C1Description("C1ComboBox.DropdownHeight")]
		[DefaultValue(300)]
		[WidgetOption]
		[C1Category("Category.Appearance")]
		public int DropdownHeight
		{
			get
			{
				return GetPropertyValue<int>("DropdownHeight", 300);
			}
			set
			{
				SetPropertyValue<int>("DropdownHeight", value);
			}
		}

		/// <summary>
		/// The width of the c1combobox dropdown.
		/// </summary>
		[C1Description("C1ComboBox.DropdownWidth")]
		[DefaultValue(-1)]
		[WidgetOption]
		[C1Category("Category.Appearance")]
		public int DropdownWidth
		{
			get
			{
				// -1 is the default and is not range-checked here.
				return GetPropertyValue<int>("DropdownWidth", -1);
			}
			set
			{
				SetPropertyValue<int>("DropdownWidth", value);
			}
		}

		/// <summary>
		/// Indicates whether to set textbox value when list item got focus.
		/// </summary>
		[C1Description("C1ComboBox.SelectOnItemFocus")]
		[DefaultValue(false)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public bool SelectOnItemFocus
		{
			get
			{
				return GetPropertyValue<bool>("SelectOnItemFocus", false);
			}
			set
			{
				SetPropertyValue<bool>("SelectOnItemFocus", value);
			}
		}

		/// <summary>
		/// Indicates whether to filter list items by search.
		/// </summary>
		[C1Description("C1ComboBox.AutoFilter")]
		[DefaultValue(true)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public bool AutoFilter
		{
			get
			{
				return GetPropertyValue<bool>("AutoFilter", true);
			}
			set
			{
				SetPropertyValue<bool>("AutoFilter", value);
			}
		}

		/// <summary>
		/// Indicates whether to ensure dropdown on the body element,default is true.
		/// </summary>
		[C1Description("C1ComboBox.EnsureDropDownOnBody")]
		[DefaultValue(true)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public bool EnsureDropDownOnBody
		{
			get
			{
				return GetPropertyValue<bool>("EnsureDropDownOnBody", true);
			}
			set
			{
				SetPropertyValue<bool>("EnsureDropDownOnBody", value);
			}
		}

		/// <summary>
		/// Indicates whether to auto complete when typing.
		/// </summary>
		[C1Description("C1ComboBox.AutoComplete")]
		[DefaultValue(true)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public bool AutoComplete
		{
			get
			{
				return GetPropertyValue<bool>("AutoComplete", true);
			}
			set
			{
				SetPropertyValue<bool>("AutoComplete", value);
			}
		}
		
		/// <summary>
		/// Indicates whether to highlight the first matching item for AutoComplete.
		/// </summary>
		[C1Description("C1ComboBox.HighlightMatching")]
		[DefaultValue(true)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public bool HighlightMatching
		{
			get
			{
				return GetPropertyValue<bool>("HighlightMatching", true);
			}
			set
			{
				SetPropertyValue<bool>("HighlightMatching", value);
			}
		}

		/// <summary>
		/// Options for positioning the dropdown list.
		/// </summary>
		[C1Description("C1ComboBox.DropDownListPosition")]
		[C1Category("Category.Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[WidgetOption]
		public PositionSettings DropDownListPosition
		{
			get
			{
				// Re-created on read if it was set to null, so the ShouldSerialize method below
				// never sees null.
				if (_dropDownListPosition == null)
				{
					_dropDownListPosition = new PositionSettings();
				}

				return _dropDownListPosition;
			}
			set
			{
				_dropDownListPosition = value;
			}
		}

		/// <summary>
		/// Multiple or single mode.
		///		Single mode allow user to select one item at a time.
		///		Multiple mode allow user to select many items and those items separated by the MultipleSelectionSeparator.
		/// </summary>
		[C1Description("C1ComboBox.SelectionMode")]
		[DefaultValue(SelectionMode.Single)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public SelectionMode SelectionMode
		{
			get
			{
				return GetPropertyValue<SelectionMode>("SelectionMode", SelectionMode.Single);
			}
			set
			{
				SetPropertyValue<SelectionMode>("SelectionMode", value);
			}
		}

		/// <summary>
		/// The separator string for the value which has multi-select.
		/// </summary>
		[C1Description("C1ComboBox.MultipleSelectionSeparator")]
		[DefaultValue(",")]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public string MultipleSelectionSeparator
		{
			get
			{
				// A comma by default; used only to join values in Multiple selection mode.
				return GetPropertyValue<string>("MultipleSelectionSeparator", ",");
			}
			set
			{
				SetPropertyValue<string>("MultipleSelectionSeparator", value);
			}
		}

		/// <summary>
		/// Sets whether to force select text when allowing input the text and ensuring the text parse to an existing value.
		/// </summary>
		[C1Description("C1ComboBox.ForceSelectionText")]
		[DefaultValue(false)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public bool ForceSelectionText
		{
			get
			{
				return GetPropertyValue<bool>("ForceSelectionText", false);
			}
			set
			{
				SetPropertyValue<bool>("ForceSelectionText", value);
			}
		}

		/// <summary>
		/// Sets whether the text of combobox can be changed,if it was set false,the text only can be changed by select item return.
		/// </summary>
		[C1Description("C1ComboBox.IsEditable")]
		[DefaultValue(true)]
		[WidgetOption]
		[C1Category("Category.Behavior")]
		public bool IsEditable
		{
			get
			{
				return GetPropertyValue<bool>("IsEditable", true);
			}
			set
			{
				SetPropertyValue<bool>("IsEditable", value);
			}
		}

		/// <summary>
		///Set SelectElementWidthFix to fit the original HTML select element's size.
		/// </summary>
		/// <remarks>
		/// Different resulutions on different devices will cause different size based on an HTML original select element.
		/// On some devices,select element's width is a little narrow,some option texts would disappear on selecting the drop down.
		/// SelectElementWidthFix was used for fixing each item's width on drop down list after selecting.
		/// The default value is 6.
		/// This option is availible for C1ComboBoxExtender for C1ComboBox in desktop site.
		/// </remarks>
		[C1Description("C1ComboBox.SelectElementWidthFix")]
		[DefaultValue(6)]
		[C1Category("Category.Behavior")]
		[WidgetOption]
		public int SelectElementWidthFix
		{
			get
			{
				// Extra width added to each drop-down item after selecting, for devices where the
				// native select renders too narrow; the default is 6.
				return GetPropertyValue<int>("SelectElementWidthFix", 6);
			}
			set
			{
				SetPropertyValue<int>("SelectElementWidthFix", value);
			}
		}
		
		/// <summary>
		/// Contains animation settings for showing the C1ComboBox list when client element is in use.
		/// </summary>
		[C1Description("C1ComboBox.ShowingAnimation")]
		[C1Category("Category.Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[WidgetOption]
		public Animation ShowingAnimation
		{
			get
			{
				// Setting null is allowed, but the next read replaces it with a fresh default
				// Animation.
				if (_showingAnimation == null)
				{
					_showingAnimation = new Animation();
				}

				return _showingAnimation;
			}
			set
			{
				_showingAnimation = value;
			}
		}
		
		/// <summary>
		/// Controls how to hide the C1ComboBox based on the option when client element is in use.
		/// </summary>
		[C1Description("C1ComboBox.HidingAnimation")]
		[C1Category("Category.Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[WidgetOption]
		public Animation HidingAnimation
		{
			get
			{
				if (_hidingAnimation == null)
				{
					_hidingAnimation = new Animation();
				}

				return _hidingAnimation;
			}
			set
			{
				_hidingAnimation = value;
			}
		}
		/// <summary>
		/// Determine whether the 'ShowingAnimation' property should be serializer to client side.
		/// </summary>
		/// <returns>Returns true if any of the animation settings differs from its default; otherwise false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeShowingAnimation()
		{
			// These constants must match the defaults of Animation: not disabled, effect "slide",
			// 400 ms, Swing easing, no extra options. If any of them changes, defaults would be
			// sent to the client, or changes would be left out.
			return this.ShowingAnimation.Animated.Disabled != false
				|| this.ShowingAnimation.Animated.Effect != "slide"
				|| this.ShowingAnimation.Duration != 400
				|| this.ShowingAnimation.Easing != Easing.Swing
				|| this.ShowingAnimation.Option.Count != 0;
		}
		/// <summary>
		/// Determine whether the 'HidingAnimation' property should be serializer to client side.
		/// </summary>
		/// <returns>Returns true if any of the animation settings differs from its default; otherwise false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHidingAnimation()
		{
			// Same defaults as for ShowingAnimation; keep the two checks in step.
			return this.HidingAnimation.Animated.Disabled != false
				|| this.HidingAnimation.Animated.Effect != "slide"
				|| this.HidingAnimation.Duration != 400
				|| this.HidingAnimation.Easing != Easing.Swing
				|| this.HidingAnimation.Option.Count != 0;
		}

		/// <summary>
		/// Determine whether need to serialize position setting of the c1combobox list.
		/// </summary>
		/// <returns>true if need to serialize; else false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDropDownListPosition()
		{
			// The list position is sent only when it differs from center/middle for both at and
			// my, flip collision on both axes, and zero offset.
			return (this.DropDownListPosition.At.Left != PositionHorizontal.Center) ||
				(this.DropDownListPosition.At.Top != PositionVertical.Center) ||
				(this.DropDownListPosition.My.Left != PositionHorizontal.Center) ||
				(this.DropDownListPosition.My.Top != PositionVertical.Center) ||
				(this.DropDownListPosition.Collision.Left != CollisionHorizontal.Flip) ||
				(this.DropDownListPosition.Collision.Top != CollisionVertical.Flip) ||
				this.DropDownListPosition.Offset.Left != 0 ||
				this.DropDownListPosition.Offset.Top != 0;
		}

		#region ** Client-side events
		/// <summary>
		/// A function to call when an item is selected(C1ComboBox client-side event).
		/// </summary>
		[C1Description("C1ComboBox.OnClientSelect")]
		[C1Category("Category.ClientSideEvents")]
		[WidgetEvent]
		[WidgetOptionName("select")]
		[DefaultValue("")]
		public string OnClientSelect
		{
			get
			{
				return GetPropertyValue<string>("OnClientSelect", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientSelect", value);
			}
		}

		/// <summary>
		/// A function called after the dropdown list opens(c1combobox client-side event).
		/// </summary>
		[C1Description("C1ComboBox.OnClientOpen")]
		[C1Category("Category.ClientSideEvents")]
		[WidgetEvent]
		[WidgetOptionName("open")]
		[DefaultValue("")]
		public string OnClientOpen
		{
			get
			{
				return GetPropertyValue<string>("OnClientOpen", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientOpen", value);
			}
		}

		/// <summary>
		/// A function called after the dropdown list closes(c1combobox client-side event). 
		/// </summary>
		[C1Description("C1ComboBox.OnClientClose")]
		[C1Category("Category.ClientSideEvents")]
		[WidgetEvent]
		[WidgetOptionName("close")]
		[DefaultValue("")]
		public string OnClientClose
		{
			get
			{
				return GetPropertyValue<string>("OnClientClose", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientClose", value);
			}
		}

		/// <summary>
		/// A function called after search is done(c1combobox client-side event).
		/// For example:
		/// OnClientSearch="search"
		/// function search(e, data){
		///		alert("The item you search is \n\n" + data.term + "!");
		/// }
		/// </summary>
		[C1Description("C1ComboBox.OnClientSearch")]
		[C1Category("Category.ClientSideEvents")]
		[WidgetEvent]
		[WidgetOptionName("search")]
		[DefaultValue("")]
		public string OnClientSearch
		{
			get
			{
				return GetPropertyValue<string>("OnClientSearch", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientSearch", value);
			}
		}

		/// <summary>
		/// A function called after select item and, is useful when change C1ComboBox value by key(c1combobox client-side event).
		/// </summary>
		[C1Description("C1ComboBox.OnClientChanged")]
		[C1Category("Category.ClientSideEvents")]
		[WidgetEvent]
		[WidgetOptionName("changed")]
		[DefaultValue("")]
		public string OnClientChanged
		{
			get
			{
				return GetPropertyValue<string>("OnClientChanged", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientChanged", value);
			}
		}

		/// <summary>
		/// A function to be triggered when the drop-down selected index changed(client-side event).
		/// </summary>
		[C1Description("C1ComboBox.OnClientSelectedIndexChanged")]
		[C1Category("Category.ClientSideEvents")]
		[WidgetEvent]
		[WidgetOptionName("selectedIndexChanged")]
		[DefaultValue("")]
		public string OnClientSelectedIndexChanged
		{
			get
			{
				return GetPropertyValue<string>("OnClientSelectedIndexChanged", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientSelectedIndexChanged", value);
			}
		}

		/// <summary>
		/// Represents the function to be triggered when the drop-down selected index is changing(client-side event).
		/// </summary>
		[C1Description("C1ComboBox.OnClientSelectedIndexChanging")]
		[C1Category("Category.ClientSideEvents")]
		[WidgetEvent]
		[WidgetOptionName("selectedIndexChanging")]
		[DefaultValue("")]
		public string OnClientSelectedIndexChanging
		{
			get
			{
				return GetPropertyValue<string>("OnClientSelectedIndexChanging", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientSelectedIndexChanging", value);
			}
		}

		/// <summary>
		/// A function called when the text of combo is changed(c1combobox client-side event).
		/// </summary>
		[C1Description("C1ComboBox.OnClientTextChanged")]
		[C1Category("Category.ClientSideEvents")]
		[WidgetEvent]
		[WidgetOptionName("textChanged")]
		[DefaultValue("")]
		public string OnClientTextChanged
		{
			get
			{
				return GetPropertyValue<string>("OnClientTextChanged", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientTextChanged", value);
			}
		}

		#endregion
	}
}
