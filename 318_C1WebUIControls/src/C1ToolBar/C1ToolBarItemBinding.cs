using System;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1ToolBar
{
	/// <summary>
	/// This class allows you to specify the DataMember and DataValue fields.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	[DefaultProperty("TextField")]
	public sealed class C1ToolBarItemBinding: IStateManager, ICloneable, IDataSourceViewSchemaAccessor
	{
		private bool _isTrackingViewState;
		private StateBag _viewState;
		
		#region ** constructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1ToolBarItemBinding()
		{ }

		/// <summary>
		/// Overload constructor.
		/// </summary>
		/// <param name="dataMember">dataMember</param>
		public C1ToolBarItemBinding(string dataMember)
		{
			// The value is stored through the property, so it goes into the lazily created
			// StateBag like any other setting.
			DataMember = dataMember;
		}
		#endregion

		#region ** binding properties

		/// <summary>
		/// Gets or sets the access key. This provides an easier way to access an item from the keyboard.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[C1Description("C1ToolBarItemBinding.AccessKey")]
		[DefaultValue("")]
		public string AccessKey
		{
			get {
				object accessKey = ViewState["AccessKey"];
				if (accessKey != null)
				{
					return (string)accessKey;
				}
				return string.Empty;
			}
			set 
			{
				ViewState["AccessKey"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the access key.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.AccessKeyField")]
		public string AccessKeyField
		{
			get 
			{
				object accessKeyField = ViewState["AccessKeyField"];
				if (accessKeyField != null)
				{
					return (string)accessKeyField;
				}
				return string.Empty;
			}
			set 
			{
				ViewState["AccessKeyField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the data field from which this
		/// property should take its value.
		/// </summary>
		[C1Category("Category.Data")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.DataMember")]
		public string DataMember
		{
			get 
			{ 
				object dataMember = ViewState["DataMember"];
				if (dataMember == null)
					return string.Empty;
				return (string)dataMember;
			}
			set 
			{ 
				ViewState["DataMember"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to an image to display.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.DisabledImageUrl")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string DisabledImageUrl
		{
			get 
			{
				object disabledImageUrl = ViewState["DisabledImageUrl"];
				if (disabledImageUrl == null)
					return string.Empty;
				return (string)disabledImageUrl;
			}
			set 
			{
				ViewState["DisabledImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the image URL.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.DisabledImageUrlField")]
		public string DisabledImageUrlField
		{
			get 
			{
				// The view state key is "ImageUrlDisabledField", not the property name. Persisted
				// state and IsEmpty calls must use this key.
				object disabledImageUrlField = ViewState["ImageUrlDisabledField"];
				if (disabledImageUrlField == null)
					return string.Empty;
				return (string)disabledImageUrlField;
			}
			set 
			{
				ViewState["ImageUrlDisabledField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether current item is enabled or not.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue(true)]
		[C1Description("C1ToolBarItemBinding.Enabled")]
		public bool Enabled
		{
			get 
			{
				object enabled = ViewState["Enabled"];
				// A missing entry counts as enabled; only a stored false disables.
				return (enabled == null || (bool)enabled);
			}
			set 
			{
				ViewState["Enabled"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for enabled/disabled state of current item.
		/// </summary>		
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.EnabledField")]
		public string EnabledField
		{
			get 
			{
				object enabledField = ViewState["EnabledField"];
				if (enabledField != null)
				{
					return (string)enabledField;
				}
				return string.Empty;
			}
			set 
			{
				ViewState["EnabledField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the format string applied to the bound data.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("C1ToolBarItemBinding.FormatString")]
		public string FormatString
		{
			get 
			{
				object formatString = ViewState["FormatString"];
				if (formatString == null)
					return string.Empty;
				return (string)formatString;
			}
			set 
			{
				ViewState["FormatString"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to an image to display.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.ImageUrl")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string ImageUrl
		{
			get 
			{
				object imageUrl = ViewState["ImageUrl"];
				if (imageUrl == null)
					return string.Empty;
				return (string)imageUrl;
			}
			set 
			{
				ViewState["ImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the image URL.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.ImageUrlField")]
		public string ImageUrlField
		{
			get 
			{
				object imageUrlField = ViewState["ImageUrlField"];
				if (imageUrlField == null)
					return string.Empty;
				return (string)imageUrlField;
			}
			set 
			{
				ViewState["ImageUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to an image to display.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.MouseOverImageUrl")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string MouseOverImageUrl
		{
			get 
			{
				object mouseOveRimageUrl = ViewState["MouseOverImageUrl"];
				if (mouseOveRimageUrl == null)
					return string.Empty;
				return (string)mouseOveRimageUrl;
			}
			set
			{
				ViewState["MouseOverImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the image URL.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.MouseOverImageUrlField")]
		public string MouseOverImageUrlField
		{
			get
			{
				object mouseOverImageUrlField = ViewState["MouseOverImageUrlField"];
				if (mouseOverImageUrlField == null)
					return string.Empty;
				return (string)mouseOverImageUrlField;
			}
			set
			{
				ViewState["MouseOverImageUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to an image to display.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.SelectedImageUrl")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string SelectedImageUrl
		{
			get 
			{
				object selectedImageUrl = ViewState["SelectedImageUrl"];
				if (selectedImageUrl == null)
					return string.Empty;
				return (string)selectedImageUrl;
			}
			set
			{
				ViewState["SelectedImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the image URL.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.SelectedImageUrlField")]
		public string SelectedImageUrlField
		{
			get 
			{
				object selectedImageUrlField = ViewState["SelectedImageUrlField"];
				if (selectedImageUrlField == null)
					return string.Empty;
				return (string)selectedImageUrlField;
			}
			set
			{
				ViewState["SelectedImageUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to an image to display.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.SelectedDisabledImageUrl")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string SelectedDisabledImageUrl
		{
			get 
			{
				object selectedDisabledImageUrl = ViewState["SelectedDisabledImageUrl"];
				if (selectedDisabledImageUrl == null)
					return string.Empty;
				return (string)selectedDisabledImageUrl;
			}
			set
			{
				ViewState["SelectedDisabledImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the image URL.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.SelectedDisabledImageUrlField")]
		public string SelectedDisabledImageUrlField
		{
			get 
			{
				object selectedDisabledImageUrlField = ViewState["SelectedDisabledImageUrlField"];
				if (selectedDisabledImageUrlField == null)
					return string.Empty;
				return (string)selectedDisabledImageUrlField;
			}
			set
			{
				ViewState["SelectedDisabledImageUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to an image to display.
		/// </summary>		
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.SelectedHoverImageUrl")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty]
		public string SelectedHoverImageUrl
		{
			get 
			{
				object selectedHoverImageUrl = ViewState["SelectedHoverImageUrl"];
				if (selectedHoverImageUrl == null)
					return string.Empty;
				return (string)selectedHoverImageUrl;
			}
			set
			{
				ViewState["SelectedHoverImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the image URL.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.SelectedHoverImageUrlField")]
		public string SelectedHoverImageUrlField
		{
			get 
			{
				object selectedHoverImageUrlField = ViewState["SelectedHoverImageUrlField"];
				if (selectedHoverImageUrlField == null)
					return string.Empty;
				return (string)selectedHoverImageUrlField;
			}
			set
			{
				ViewState["SelectedHoverImageUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating where to display the linked Web page when clicked.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[UrlProperty]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("C1ToolBarItemBinding.NavigateUrl")]
		public string NavigateUrl
		{
			get 
			{
				object navigateUrl = ViewState["NavigateUrl"];
				if (navigateUrl == null)
					return string.Empty;
				return (string)navigateUrl;
			}
			set 
			{
				ViewState["NavigateUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the navigate URL.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.NavigateUrlField")]
		public string NavigateUrlField
		{
			get 
			{
				object navigateUrlField = ViewState["NavigateUrlField"];
				if (navigateUrlField == null)
					return string.Empty;
				return (string)navigateUrlField;
			}
			set 
			{
				ViewState["NavigateUrlField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the target attribute value for the Web server control.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.Target")]
		public string Target
		{
			get 
			{
				object target = ViewState["Target"];
				if (target == null)
					return string.Empty;
				return (string)target;
			}
			set 
			{
				ViewState["Target"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the target attribute binding field.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.TargetField")]
		public string TargetField
		{
			get
			{
				// Unlike its sibling properties, this getter casts straight to string. The result
				// is the same for strings, but a non-string entry would throw here.
				string targetField = (string)ViewState["TargetField"];
				if (targetField == null)
					return string.Empty;
				return targetField;
			}
			set 
			{
				ViewState["TargetField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the text caption for the current item.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("C1ToolBarItemBinding.Text")]
		public string Text
		{
			get 
			{
				// Text falls back to the Value entry when no Text has been stored, and Value falls
				// back to Text in the same way. So setting only one of them makes both read the
				// same string.
				object text = ViewState["Text"];
				if (text == null)
				{
					text = ViewState["Value"];
					if (text == null)
						return string.Empty;
				}
				return (string)text;
			}
			set 
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the binding field for the text item caption.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		[C1Description("C1ToolBarItemBinding.TextField")]
		public string TextField
		{
			get 
			{
				object textField = ViewState["TextField"];
				if (textField == null)
					return string.Empty;
				return (string)textField;
			}
			set 
			{
				ViewState["TextField"] = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating the tooltip.
		/// </summary>
		[C1Category("Category.DefaultProperties")]
		[C1Description("C1ToolBarItemBinding.ToolTip")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ToolTip
		{
			get 
			{
				object toolTip = ViewState["ToolTip"];
				if (toolTip == null)
					return string.Empty;
				return (string)toolTip;
			}
			set 
			{
				ViewState["ToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the field name used for the tooltip binding.
		/// </summary>
		[C1Category("Category.Databindings")]
		[C1Description("C1ToolBarItemBinding.ToolTipField")]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string ToolTipField
		{
			get 
			{
				object toolTipField = ViewState["ToolTipField"];
				if (toolTipField == null)
					return string.Empty;
				return (string)toolTipField;
			}
			set 
			{
				ViewState["ToolTipField"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value assigned to the C1ToolBarItem.
		/// </summary>		
		[C1Category("Category.DefaultProperties")]
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("C1ToolBarItemBinding.Value")]
		public string Value
		{
			get 
			{
				// This mirrors the fallback in Text: an unset Value returns the stored Text, and
				// an empty string only when neither is set.
				object value = ViewState["Value"];
				if (value == null)
				{
					value = ViewState["Text"];
					if (value == null)
						return string.Empty;
				}
				return (string)value;
			}
			set 
			{
				ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the field from which the C1ToolBarItem 
		/// object gets its value.
		/// </summary>
		[C1Category("Category.Databindings")]
		[DefaultValue("")]
		[C1Description("C1ToolBarItemBinding.ValueField")]
		[TypeConverter(typeof(DataSourceViewSchemaConverter))]
		public string ValueField
		{
			get 
			{
				object valueField = ViewState["ValueField"];
				if (valueField == null)
					return string.Empty;
				return (string)valueField;
			}
			set 
			{
				ViewState["ValueField"] = value;
			}
		}
		#endregion

		#region ** override methods
		/// <summary>
		/// Gets value (string) representing current instance of the C1ToolBarItemBinding.
		/// </summary>
		public override string ToString()
		{
			// An empty DataMember shows the localized placeholder, for example in designer lists.
			if (!string.IsNullOrEmpty(DataMember))
				return DataMember;
			return C1Localizer.GetString("C1ToolBarItemBinding.EmptyBinding");
		}

		/// <summary>
		/// Gets new C1ToolBarItemBinding which contains the previous values.
		/// </summary>		
		public object Clone()
		{
			// Each value is copied through its public getter. The Text and Value fallbacks
			// therefore turn into explicit entries on the clone: a source with only Text set
			// produces a clone with both set. IDataSourceViewSchemaAccessor.DataSourceViewSchema
			// is not copied.
			return new C1ToolBarItemBinding
			{
				DataMember = this.DataMember,
				FormatString = this.FormatString,
				AccessKey = this.AccessKey,
				AccessKeyField = this.AccessKeyField,
				Enabled = this.Enabled,
				EnabledField = this.EnabledField,
				Text = this.Text,
				TextField = this.TextField,
				NavigateUrl = this.NavigateUrl,
				NavigateUrlField = this.NavigateUrlField,
				Target = this.Target,
				TargetField = this.TargetField,
				ToolTip = this.ToolTip,
				ToolTipField = this.ToolTipField,
				ImageUrl = this.ImageUrl,
				ImageUrlField = this.ImageUrlField,
				DisabledImageUrl = this.DisabledImageUrl,
				DisabledImageUrlField = this.DisabledImageUrlField,
				MouseOverImageUrl = this.MouseOverImageUrl,
				MouseOverImageUrlField = this.MouseOverImageUrlField,
				SelectedImageUrl = this.SelectedImageUrl,
				SelectedImageUrlField = this.SelectedImageUrlField,
				SelectedDisabledImageUrl = this.SelectedDisabledImageUrl,
				SelectedDisabledImageUrlField = this.SelectedDisabledImageUrlField,
				SelectedHoverImageUrl = this.SelectedHoverImageUrl,
				SelectedHoverImageUrlField = this.SelectedHoverImageUrlField,
				Value = this.Value,
				ValueField = this.ValueField
			};
		}
		#endregion

		#region ** implementation IStateManager
		void IStateManager.LoadViewState(object state)
		{
			// Null state leaves the bag untouched. Non-null state forces the bag to be created
			// through the ViewState property, which starts tracking if tracking is already on.
			if (state != null)
				((IStateManager)ViewState).LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			// If no property was ever read or set, there is no bag yet and nothing is saved.
			if (_viewState != null)
				return ((IStateManager)_viewState).SaveViewState();
			return null;
		}

		void IStateManager.TrackViewState()
		{
			// The flag is kept so a bag created later starts tracking at once; otherwise changes
			// made after TrackViewState would not be marked dirty.
			_isTrackingViewState = true;
			if (_viewState != null)
				((IStateManager)_viewState).TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return _isTrackingViewState; }
		}
		#endregion

		#region ** attributes

		StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					_viewState = new StateBag();
					if (_isTrackingViewState)
						((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}

		internal bool IsEmpty(string propName)
		{
			// True only when the key has no entry. This checks the raw view state key, not what
			// the property getter returns after its fallbacks.
			return ViewState[propName] == null;
		}

		internal void SetDirty()
		{
			// Marking every entry dirty makes SaveViewState include all current values, even ones
			// set before tracking began.
			ViewState.SetDirty(true);
		}
		#endregion

		object IDataSourceViewSchemaAccessor.DataSourceViewSchema
		{
			// The schema is kept in the same StateBag as the properties, so it is saved and
			// restored along with them.
			get { return ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"]; }
			set { ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"] = value; }
		}
	}
}
