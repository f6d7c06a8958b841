using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;
using C1.Web.UI.Collections;
using System.Text;

namespace C1.Web.UI.Controls.C1ComboBox
{
	/// <summary>
	/// List item for the <see cref="C1ComboBox"/>.
	/// </summary>
	public class C1ComboBoxItem : UIElement, IComparable, IDataItemContainer, INamingContainer
	{
		#region Fileds

		private C1ComboBox _owner = null;
		private string _text;
		private string _value;			// for saving keys
		private string _staticKey;

		// this two is used to save corresponding information from its datasource
		private object _dataItem;
		private int _dataItemIndex;
		private int _displayIndex;		// display index in case Top N items are displayed

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxItem"/> class.
		/// </summary>
		/// <param name="text">Text of <see cref="C1ComboBoxItem"/>.</param>
		/// <param name="value">Value of <see cref="C1ComboBoxItem"/>.</param>
		public C1ComboBoxItem(string text, string value)
		{
			this.Text = text;
			this.Value = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxItem"/> class.
		/// </summary>
		/// <param name="text">Text of <see cref="C1ComboBoxItem"/>.</param>
		public C1ComboBoxItem(string text)
		{
			this.Text = text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxItem"/> class.
		/// </summary>
		public C1ComboBoxItem()
		{
		}

		internal C1ComboBoxItem(int itemIndex, object dataItem)
		{
			this._dataItemIndex = itemIndex;
			this._dataItem = dataItem;
		}

		#endregion

		#region Properties
		/// <summary>
		/// The disabled image is used only when the item is disabled and DisabledImageUrl is
		/// non-empty; otherwise ImageUrl is returned, even while disabled.
		/// </summary>
		internal string CurrentImageUrl
		{
			get
			{
				if (!Enabled)
				{
					if (!string.IsNullOrEmpty(this.DisabledImageUrl))
					{
						return this.DisabledImageUrl;
					}
				}
				return this.ImageUrl;
			}
		}

		[DefaultValue(null)]
		[Layout(LayoutType.Misc)]
		[Browsable(false)]
		[Json(true, true, null)]
		public Hashtable CustomAttributes
		{
			get
			{
				// Builds a fresh copy on every read, so changes made to the returned table do not
				// reach Attributes.
				Hashtable ht = new Hashtable();
				ICollection keys = this.Attributes.Keys;
				foreach (string key in keys)
				{
					ht.Add(key, this.Attributes[key]);
				}

				// Returns null rather than an empty table when there are no attributes, matching
				// the null default used for JSON output.
				return ht.Count > 0 ? ht : null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="C1ComboBoxItem"/> is enabled.
		/// </summary>
		[C1Category("Category.Behavior")]		
		[Layout(LayoutType.Behavior)]
		[C1Description("C1ComboBox.C1ComboBoxItem.Enabled")]
		[DefaultValue(true)]
		[Json(true, true, true)]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Determines whether this object stores its view state.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool EnableViewState
		{
			get
			{
				return base.EnableViewState;
			}
		}

		/// <summary>
		/// Gets or sets an URL to display a custom image for the current <see cref="C1ComboBoxItem"/>
		/// when it is highlighted.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[UrlProperty]
		[Json(true, true, "")]
		[Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Layout(LayoutType.Appearance)]
		[C1Description("C1ComboBox.C1ComboBoxItem.HighLightedImageUrl")]
		public string HighLightedImageUrl
		{
			get
			{
				// A value never set in view state reads as an empty string, never null.
				return (string)(ViewState["HighLightedImageUrl"] ?? "");
			}
			set
			{
				ViewState["HighLightedImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets an URL to display a custom image for the current <see cref="C1ComboBoxItem"/>.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[UrlProperty]
		[Json(true, true, "")]
		[Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Layout(LayoutType.Appearance)]
		[C1Description("C1ComboBox.C1ComboBoxItem.ImageUrl")]
		public string ImageUrl
		{
			get
			{
				return (string)(ViewState["ImageUrl"] ?? "");
			}
			set
			{
				ViewState["ImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets an URL to display a custom image for the current <see cref="C1ComboBoxItem"/>
		/// when it is disabled.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[UrlProperty]
		[Json(true, true, "")]
		[Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Layout(LayoutType.Appearance)]
		[C1Description("C1ComboBox.C1ComboBoxItem.DisabledImageUrl")]
		public string DisabledImageUrl
		{
			get
			{
				return (string)(ViewState["DisabledImageUrl"] ?? "");
			}
			set
			{
				ViewState["DisabledImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets the index of the <see cref="C1ComboBoxItem"/> within the Items collection of the control.
		/// </summary>
		/// <value>An int representing the current item's index within the Items collection of the control.</value>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Index
		{
			get
			{
				// Throws if the item has no owner; gives -1 if the owner's collection does not
				// contain this item.
				return _owner.Items.IndexOf(this);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="C1ComboBoxItem"/> ID.
		/// </summary>
		[C1Category("Category.Misc")]
		[DefaultValue(null)]
		[Json(true, true, null)]
		[Layout(LayoutType.Misc)]
		[C1Description("C1ComboBox.C1ComboBoxItem.ID")]
		public override string ID
		{
			get
			{
				return base.ID;
			}
			set
			{
				base.ID = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="C1ComboBoxItem"/> is a separator.
		/// </summary>
		[C1Description("C1ComboBox.C1ComboBoxItem.IsSeparator")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, false)]
		[DefaultValue(false)]
		[C1Category("Category.Behavior")]
		public bool IsSeparator
		{
			get
			{
				return (bool)(ViewState["IsSeparator"] ?? false);
			}
			set
			{
				ViewState["IsSeparator"] = value;
			}
		}

		/// <summary>
		/// Used to store <see cref="C1ComboBox"/> that owns current item.
		/// </summary>
		[Browsable(false)]
		internal C1ComboBox Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal C1ComboBox ParentComboBox
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="C1ComboBoxItem"/> is selected.
		/// </summary>
		/// <value>A boolean value indicating whether this <see cref="C1ComboBoxItem"/> is selected.</value>
		[Json(true, true, false)]
		[C1Category("Category.Behavior")]
		[C1Description("C1ComboBox.C1ComboBoxItem.Selected")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue(false)]
		public bool Selected
		{
			get
			{
				// The stored flag is combined with the current state, so a hidden, disabled or
				// separator item always reads as not selected even when the flag was set.
				bool selected = (bool)(ViewState["Selected"] ?? false) && Visible && !IsSeparator && Enabled;
				return selected;
			}
			set
			{
				ViewState["Selected"] = value;
			}
		}

		/// <summary>
		/// Gets the HTML tag to render.
		/// </summary>
		/// <remarks>Returns the <see cref="HtmlTextWriterTag"/>.Li enumeration value, which corresponds to the &lt;LI&gt; HTML tag.</remarks>
		protected override System.Web.UI.HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Li;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="C1ComboBoxItem"/> is templated.
		/// </summary>
		[Json(true, true, false)]
		[Browsable(false)]
		[DefaultValue(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Templated 
		{ 
			// Requires an owner; an item not yet added to a collection throws here.
			get {return _owner.ItemsTemplate != null;}
		}

		/// <summary>
		/// Gets or sets a value representing the <see cref="C1ComboBoxItem"/> text.
		/// </summary>
		[C1Category("Category.Misc")]
		[DefaultValue("")]
		[Layout(LayoutType.Misc)]
		[Json(true, true, "")]
		[C1Description("C1ComboBox.C1ComboBoxItem.Text")]
		public string Text 
		{ 
			get { return _text;}
			set { _text = value;}
		}

		/// <summary>
		/// Gets or sets the tooltip.
		/// </summary>
		/// <value>The ToolTip.</value>
		[C1Category("Category.Misc")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Layout(LayoutType.Misc)]
		[C1Description("C1ComboBox.C1ComboBoxItem.ToolTip")]
		public override string ToolTip
		{
			get
			{
				return (string)(ViewState["ToolTip"] ?? string.Empty);
			}
			set
			{
				ViewState["ToolTip"] = value;
			}
		}
		/// <summary>
		/// Gets or sets a value representing the <see cref="C1ComboBoxItem"/> value.
		/// </summary>
		[C1Category("Category.Misc")]
		[DefaultValue(null)]
		[Json(true, true, null)]
		[Layout(LayoutType.Misc)]
		[C1Description("C1ComboBox.C1ComboBoxItem.Value")]
		public string Value
		{ 
			get{ return _value;}
			set{ _value = value;}
		}

		/// <summary>
		/// Gets or sets the the static key from data source, if any.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Json(true, true, null)]
		[Browsable(false)]
		internal string StaticKey
		{
			get { return _staticKey; }
			set { _staticKey = value; }
		}

		/// <summary>
		/// Gets or sets the width of the item.
		/// </summary>
		[Browsable(false)]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the item.
		/// </summary>
		[Browsable(false)]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds HTML attributes and styles that need to be rendered to the specified <see cref="HtmlTextWriter">HtmlTextWriter</see>.
		/// This method is used primarily by control developers.
		/// </summary>
		/// <param name="writer">An <see cref="HtmlTextWriter"/> that represents the output stream to render HTML content on the client.</param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Class list is built up in order: base class, then disabled, then separator, e.g.
			// "C1cmbListItem C1cmbListItem-Disabled".
			string cls = "C1cmbListItem";

			if (!Enabled)
			{
				cls += " C1cmbListItem-Disabled";
			}

			if (IsSeparator)
			{
				cls += " C1cmbListItem-Separator";
			}

			string userCss = this.CssClass;
			bool classWritten = false;
			if (this.ParentComboBox != null)
			{
				// For templated items the class attribute goes out only when the combo box asks
				// for template items to be highlighted.
				if (!this.Templated || this.ParentComboBox.TemplateItemHighlighted)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, userCss.Equals(string.Empty) ? cls : string.Format("{0} {1}", cls, userCss));
					classWritten = true;
				}
			}
			// When the built classes already carry CssClass, it is held back from the base while
			// it writes its attributes and restored afterwards.
			if (classWritten)
			{
				this.CssClass = string.Empty;
			}
			
			base.AddAttributesToRender(writer);

			if (classWritten)
			{
				this.CssClass = userCss;
			}
		}

		/// <summary>
		/// Loads the state of the control from ViewState.
		/// </summary>
		/// <param name="savedState">An object that represents the control state to restore.</param>
		protected override void LoadViewState(object savedState)
		{
			// State wrapped by SaveViewState as an object array is skipped; only non-array state
			// is passed to the base.
			object[] baseState = savedState as object[];
			if (baseState == null)
			{
				base.LoadViewState(savedState);
			}
		}

		/// <summary>
		/// Removes the current <see cref="C1ComboBoxItem"/> from the <see cref="C1ComboBox"/> <see cref="C1ComboBoxItemCollection"/>.
		/// </summary>
		public void Remove()
		{
			if (this.ParentComboBox != null)
			{
				this.ParentComboBox.Items.RemoveAt(this.ParentComboBox.Items.IndexOf(this));
			}
		}

		/// <summary>
		/// Renders the contents of the component to the specified writer. This method is used primarily by control developers.
		/// </summary>
		/// <param name="writer">An <see cref="T:System.Web.UI.HtmlTextWriter"></see> that represents the output stream to render HTML content on the client.</param>
		protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
		{
				// Every item renders as a link wrapper inside the list element, whether templated
				// or not.
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1cmbTextNode C1cmbLink");
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				// With a template, the content comes from instantiating it into this item and
				// binding, so data binding expressions see this item as the container.
				if (_owner.ItemsTemplate != null)
				{
					_owner.ItemsTemplate.InstantiateIn(this);
					DataBind();
				}
				else
				{
					if (this.CurrentImageUrl != string.Empty)
					{
						this.RenderImage(writer);
					}
					// Text is HTML-encoded so item text cannot inject markup.
					writer.Write(HttpUtility.HtmlEncode(this.Text));
				}
				base.RenderContents(writer);

			writer.RenderEndTag();
		}

		private void RenderImage(System.Web.UI.HtmlTextWriter writer)
		{
			// The tooltip doubles as the image's alternate text.
			writer.AddAttribute(HtmlTextWriterAttribute.Alt, ToolTip);
			writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(this.CurrentImageUrl));
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1cmbImage");
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
			
		}

		/// <summary>
		/// Saves the state of the control to ViewState.
		/// </summary>
		/// <returns>The saved state.</returns>
		protected override object SaveViewState()
		{
			// A null base state is wrapped in a one-element array so something non-null is always
			// saved; LoadViewState recognises that array form and skips it.
			object baseState = base.SaveViewState();

			if (baseState == null)
			{
				object[] state = new object[] {baseState};
				baseState = state;
			}

			return baseState;
		}

		internal void SetParent(C1ComboBox owner)
		{
			this._owner = owner;
		}

		#endregion

		#region IComparable

		/// <summary>
		/// Compares by Text in the owner's sort direction; with neither ascending nor descending
		/// sort every pair compares equal (0).
		/// </summary>
		int IComparable.CompareTo(object obj)
		{

			// Only other combo box items can be compared; anything else, including null, throws
			// ArgumentException.
			if (!(obj is C1ComboBoxItem))
			{
				throw new ArgumentException();
			}

			// The sort settings live on the owner, so an item without one cannot be compared.
			if (ParentComboBox == null)
				throw new Exception(C1Localizer.GetString("C1ComboBox.Exception.CompareTo"));

			C1ComboBoxItem item = (C1ComboBoxItem)obj;
			int result = 0;

			if (ParentComboBox.Sort == SortType.Asc)
				result = string.Compare(this.Text, item.Text, !ParentComboBox.SortCaseSensitive);
			if (ParentComboBox.Sort == SortType.Desc)
				result = string.Compare(this.Text, item.Text, !ParentComboBox.SortCaseSensitive) * (-1);

			return result;
		}

		#endregion

		#region Properties of IDataItemContainer 

		[Browsable(false)]
		public object DataItem
		{
			get
			{
				return _dataItem;
			}
		}

		[Browsable(false)]
		public int DataItemIndex
		{
			get
			{
				return this._dataItemIndex;
			}
		}

		[Browsable(false)]
		public int DisplayIndex
		{
			get
			{
				return this._displayIndex;
			}
		}
		#endregion
		#region Internal Functions

		/// <summary>
		/// Applies JSON-loaded properties; only keys present with the expected type are applied,
		/// the rest keep their current values.
		/// </summary>
		internal void AssignProperties(Hashtable ht)
		{
			if (ht["CustomAttributes"] != null){
				Hashtable tbl = ht["CustomAttributes"] as Hashtable;
				// Present custom attributes replace all existing ones rather than merging with
				// them.
				this.Attributes.Clear();
				foreach(DictionaryEntry item in tbl){
					// Each key and value is stored as its string form; a null value in the table
					// throws here.
					this.Attributes.Add(item.Key.ToString(), item.Value.ToString());
				}
			}

			if (ht["Enabled"] is bool)
			{
				this.Enabled = (bool)ht["Enabled"];
			}

			if (ht["HighLightedImageUrl"] is string)
			{
				this.HighLightedImageUrl = ht["HighLightedImageUrl"] as string;
			}

			if (ht["ImageUrl"] is string)
			{
				this.ImageUrl = ht["ImageUrl"] as string;
			}

			if (ht["DisabledImageUrl"] is string)
			{
				this.DisabledImageUrl = ht["DisabledImageUrl"] as string;
			}

			if (ht["ID"] is string)
			{
				this.ID = ht["ID"] as string;
			}


			if (ht["IsSeparator"] is bool)
			{
				this.IsSeparator = (bool)ht["IsSeparator"];
			}

			if (ht["Selected"] is bool)
			{
				// Set before Text, Value and the other fields, but Selected reads back false if
				// the loaded state disables, hides or marks the item as a separator.
				this.Selected = (bool)ht["Selected"];
			}

			if (ht["Text"] is string)
			{
				this.Text = ht["Text"] as string;
			}
			if (ht["ToolTip"] is string)
			{
				this.ToolTip = ht["ToolTip"] as string;
			}

			if (ht["Value"] is string)
			{
				this.Value = ht["Value"] as string;
			}
			if (ht["StaticKey"] is string)
			{
				this.StaticKey = ht["StaticKey"] as string;
			}
		}

		#endregion
	}
}
