using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Reflection;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1TabStrip
{
	/// <summary>
	/// Defines a strip of tabs for the web browser.
	/// </summary>
	[ToolboxData("<{0}:C1TabStrip runat=server></{0}:C1TabStrip>")]
	[ToolboxBitmap(typeof(C1TabStrip), "C1TabStrip.png")]
	[Designer("C1.Web.UI.Design.C1TabStripDesigner, C1.Web.UI.Design.3")]
	[LicenseProvider()]
	[ParseChildren(true)]
	public class C1TabStrip : C1ThemeableDataBoundControl, ITabOwner, ITabBindingFields, IPostBackDataHandler, INamingContainer, C1.Web.UI.Interfaces.IC1Serializable
	{
		internal bool _productLicensed = false;

		#region ** fields
		internal string StripAccessKey = "";
		private C1TabCollection _tabs = null;
		C1.Web.UI.Interfaces.JsonSerializableHelper _jsonSerializableImpl;
		#endregion

		#region ** constructor
		/// <summary>
		/// Initializes a new instance of the C1TabStrip class.
		/// </summary>
		public C1TabStrip()
		{
			VerifyLicense();
			_jsonSerializableImpl = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);
		}

		internal C1TabStrip(string key)
		{
			_jsonSerializableImpl = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);
			C1.Util.Licensing.LicenseInfo licenseInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TabStrip), this, Assembly.GetCallingAssembly(), key);
			_productLicensed = licenseInfo.IsValid || licenseInfo.IsLocalHost;;
		}

		internal virtual void VerifyLicense()
		{
			C1.Util.Licensing.LicenseInfo licenseInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TabStrip), this);
			_productLicensed = licenseInfo.IsValid || licenseInfo.IsLocalHost;
		}

		#endregion

		#region ** properties
		internal Control _nameContainer = null;
		/// <summary>
		/// The naming container of the server control.
		/// For internal usage only.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Control NamingContainer
		{
			get
			{
				if (_nameContainer != null)
					return _nameContainer;
				else
					return base.NamingContainer;
			}
		}

		/// <summary>
		/// The direction that is used to visualize the tabs of <see cref="C1TabStrip"/>.
		/// </summary>
		[Json(true, true, TabDirection.Top)]
		[C1Description("C1TabStrip.Direction")]
		[DefaultValue(TabDirection.Top)]
		[C1Category("Category.Appearance")]
		[Layout(LayoutType.Appearance)]
		public TabDirection Direction
		{
			get
			{
				if (this.ViewState["Direction"] == null)
					return TabDirection.Top;
				else
					return (TabDirection)this.ViewState["Direction"];
			}
			set
			{
				this.ViewState["Direction"] = value;
			}
		}


		/// <summary>
		/// Gets a value indicating whether the <see cref="C1TabStrip"/> control is enabled.
		/// Use the <see cref="Enabled"/> property to enable or disable a Web server control.
		/// Typically, this property is set to true when the control is rendered on
		/// the client; the client web page cannot change this value. However, you can implement
		/// a control that sets the value of the Enabled property depending on the requestor.
		/// For example, a control can display an enabled <see cref="C1TabStrip"/> for users
		/// who are authorized to modify the web page. For users who are not authorized to
		/// modify the page, the control can display a disabled <see cref="C1TabStrip"/>.
		/// When a <see cref="C1TabStrip"/> is disabled, it does not process the mouse event.
		/// </summary>
		[Bindable(true)]
		[Themeable(false)]
		[Json(true, true, true)]
		[C1Category("Category.Behavior")]
		[DefaultValue(true)]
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
		/// Determines whether the top-level tabs overlap or the child tabs overlap when the SelectedIndex
		/// of <see cref="C1TabStrip"/> control changes.
		/// </summary>
		[Json(true, true, C1.Web.UI.Controls.OverlapOrder.Ascending)]
		[C1Description("C1TabStrip.OverlapOrder")]
		[DefaultValue(OverlapOrder.Ascending)]
		[C1Category("Category.Appearance")]
		[Layout(LayoutType.Appearance)]
		public OverlapOrder OverlapOrder
		{
			get
			{
				object val = ViewState["OverlapOrder"];
				if (val == null)
					return OverlapOrder.Ascending;
				else
					return (OverlapOrder)val;

			}
			set
			{
				ViewState["OverlapOrder"] = value;
			}
		}

		/// <summary>
		/// Gets or sets which side the top-level tabs are aligned.
		/// </summary>
		[Json(true, true, TabAlignment.Left)]
		[C1Description("C1TabStrip.Alignment")]
		[DefaultValue(TabAlignment.Left)]
		[C1Category("Category.Appearance")]
		[Layout(LayoutType.Appearance)]
		public TabAlignment Alignment
		{
			get
			{
				if (this.ViewState["Alignment"] == null)
					return TabAlignment.Left;
				else
					return (TabAlignment)this.ViewState["Alignment"];
			}
			set
			{
				this.ViewState["Alignment"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether an automatic postback occurs if the user
		/// clicks a <see cref="C1TabStrip"/> control's tab.
		/// </summary>
		[Json(true, true, false)]
		[C1Description("C1TabStrip.AutoPostBack")]
		[DefaultValue(false)]
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		public bool AutoPostBack
		{
			get
			{
				if (this.ViewState["AutoPostBack"] == null)
					return false;
				else
					return (bool)this.ViewState["AutoPostBack"];
			}
			set
			{
				this.ViewState["AutoPostBack"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the URL of the page to post to when the <see cref="C1TabStrip"/> control
		/// causes a post back.
		/// </summary>
		[Themeable(false)]
		[C1Description("C1TabStrip.PostBackUrl")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[UrlProperty("*.aspx")]
		[Editor("System.Web.UI.Design.UrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[C1Category("Category.Behavior")]
		public virtual string PostBackUrl
		{
			get
			{
				string val = (string)this.ViewState["PostBackUrl"];
				if (val == null)
				{
					return string.Empty;
				}
				else
				{
					return val;
				}
			}
			set
			{
				this.ViewState["PostBackUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether validation is performed when the
		/// <see cref="C1TabStrip"/> control causes a post back.
		/// The default is false.
		/// </summary>
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		[C1Description("C1TabStrip.CausesValidation")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		public virtual bool CausesValidation
		{
			get
			{
				if (this.ViewState["CausesValidation"] == null)
					return false;
				else
					return (bool)this.ViewState["CausesValidation"];
			}
			set
			{
				this.ViewState["CausesValidation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the validation group for controls causing
		/// validation on postback.
		/// </summary>
		[Json(true, true, "")]
		[DefaultValue("")]
		[C1Category("Category.Behavior")]
		[C1Description("C1TabStrip.ValidationGroup")]
		[Layout(LayoutType.Behavior)]
		[Bindable(true)]
		public string ValidationGroup
		{
			get
			{
				string val = (string)this.ViewState["ValidationGroup"];
				if (val == null)
				{
					return string.Empty;
				}
				else
				{
					return val;
				}
			}
			set
			{
				this.ViewState["ValidationGroup"] = value;
			}
		}

		/// <summary>
		/// For internal use: gets embedded visual styles names
		/// for all embedded visual styles (*.css) in assembly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[C1Description("C1TabStrip.EmbeddedVisualStyles")]
		public override string[] EmbeddedVisualStyles
		{
			get 
			{
				return new string[]{"ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista"};
			}
		}

		/// <summary>
		/// Gets or sets the field from the data source to bind to the Text property of <see cref="C1Tab"/>.
		/// </summary>
		[DefaultValue("Text")]
		[C1Description("C1TabStrip.DataTextField")]
		[C1Category("Category.Data")]
		[Layout(LayoutType.Data)]
		public virtual string DataTextField
		{
			get
			{
				if (this.ViewState["DataTextField"] == null)
				{
					return "Text";
				}
				else
				{
					return (string)this.ViewState["DataTextField"];
				}
			}
			set
			{
				this.ViewState["DataTextField"] = value;
				OnDataPropertyChanged();
			}
		}
		
		/// <summary>
		/// Gets or sets the field from the data source to bind to the Value property of <see cref="C1Tab"/>.
		/// </summary>
		[DefaultValue("Value")]
		[C1Description("C1TabStrip.DataValueField")]
		[C1Category("Category.Data")]
		[Layout(LayoutType.Data)]
		public virtual string DataValueField
		{
			get
			{
				if (this.ViewState["DataValueField"] == null)
				{
					return "Value";
				}
				else
				{
					return (string)this.ViewState["DataValueField"];
				}
			}
			set
			{
				this.ViewState["DataValueField"] = value;
				OnDataPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the field from the data source to bind to the NavigateUrl property of <see cref="C1Tab"/>.
		/// </summary>
		[DefaultValue("Url")]
		[C1Description("C1TabStrip.DataUrlField")]
		[C1Category("Category.Data")]
		[Layout(LayoutType.Data)]
		public virtual string DataUrlField
		{
			get
			{
				if (this.ViewState["DataUrlField"] == null)
				{
					return "Url";
				}
				else
				{
					return (string)this.ViewState["DataUrlField"];
				}
			}
			set
			{
				this.ViewState["DataUrlField"] = value;
				OnDataPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the field from the data source to bind to the MasterID property of <see cref="C1Tab"/>.
		///	This option serves only for two-levels hierarchical data fields.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1TabStrip.MasterID")]
		[C1Category("Category.Data")]
		[Layout(LayoutType.Data)]
		public virtual string MasterID
		{
			get
			{
				if (this.ViewState["MasterID"] == null)
				{
					return string.Empty;
				}
				else
				{
					return (string)this.ViewState["MasterID"];
				}
			}
			set
			{
				this.ViewState["MasterID"] = value;
				OnDataPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the field from the data source to bind to the ParentID property of <see cref="C1Tab"/>.
		///	This option serves only for two-levels hierarchical data fields.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1TabStrip.ParentID")]
		[C1Category("Category.Data")]
		[Layout(LayoutType.Data)]
		public virtual string ParentID
		{
			get
			{
				if (this.ViewState["ParentID"] == null)
				{
					return string.Empty;
				}
				else
				{
					return (string)this.ViewState["ParentID"];
				}
			}
			set
			{
				this.ViewState["ParentID"] = value;
				OnDataPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the ID of the <see cref="C1MultiPage.C1MultiPage"/> for <see cref="C1TabStrip"/> to display.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1TabStrip.MultiPageID")]
		[TypeConverter("C1.Web.UI.Design.C1MultiPageIDTypeConverter, C1.Web.UI.Design.3")]
		[Layout(LayoutType.Data)]
		[Json(true, true, "")]
		public string MultiPageID
		{
			get
			{
				if (this.ViewState["MultiPageID"] == null)
					return "";
				else
					return (string)this.ViewState["MultiPageID"];
			}
			set
			{
				this.ViewState["MultiPageID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the ClientID of the <see cref="C1MultiPage.C1MultiPage"/> for <see cref="C1TabStrip"/> to display.
		/// </summary>
		[Json(true, true, "")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ClientMultiPageID
		{
			get
			{
				C1MultiPage.C1MultiPage multiPage = this.MultiPage;
				if (multiPage == null)
					return "";
				else
					return multiPage.ClientID;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the customization options associated with the <see cref="C1TabStrip"/>.
		/// Server side implementation.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Json(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ScrollBehaviorSettings ScrollSettings
		{
			get
			{
				if (_scrollSettings == null)
				{
					_scrollSettings = new ScrollBehaviorSettings();
					if (base.IsTrackingViewState)
					{
						((IStateManager)_scrollSettings).TrackViewState();
					}
				}

				return _scrollSettings;
			}
		}
		private ScrollBehaviorSettings _scrollSettings = null;

		C1MultiPage.C1MultiPage _multiPage;
		internal C1MultiPage.C1MultiPage MultiPage
		{
			get
			{
				if (_multiPage != null)
				{
					return _multiPage;
				}
				else
				{
					if (MultiPageID == string.Empty)
					{
						return null;
					}
					else
					{
						if (NamingContainer != null)
						{
							_multiPage = (C1MultiPage.C1MultiPage)NamingContainer.FindControl(this.MultiPageID);
						}
						if (_multiPage == null)
						{
							if (Page != null)
							{
								_multiPage = (C1MultiPage.C1MultiPage)Page.FindControl(this.MultiPageID);
							}
						}
						return _multiPage;
					}
				}
			}
			set
			{
				this._multiPage = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of the image relative to the text in <see cref="C1TabStrip"/> control.
		/// </summary>
		[Json(true, true, TextImageRelation.Default)]
		[C1Description("C1TabStrip.TextImageRelation")]
		[C1Category("Category.Appearance")]
		[DefaultValue(TextImageRelation.Default)]
		[Layout(LayoutType.Appearance)]
		public TextImageRelation TextImageRelation
		{
			get
			{
				if (this.ViewState["TextImageRelation"] == null)
					return TextImageRelation.Default;
				else
					return (TextImageRelation)this.ViewState["TextImageRelation"];
			}
			set
			{
				this.ViewState["TextImageRelation"] = value;
			}
		}
		#endregion

		#region ** post back support
		internal virtual PostBackOptions GetPostBackOptions(string url)
		{
			PostBackOptions options = new PostBackOptions(this, this.UniqueID);
			options.ClientSubmit = true; ;

			if (Page != null)
			{
				if (this.CausesValidation && Page.GetValidators(this.ValidationGroup).Count > 0)
				{
					options.PerformValidation = true;
					options.ValidationGroup = this.ValidationGroup;
				}
				if (!string.IsNullOrEmpty(this.PostBackUrl))
				{
					options.ActionUrl = System.Web.HttpUtility.UrlPathEncode(ResolveClientUrl(this.PostBackUrl));
				}
			}
			return options;
		}

		#endregion

		#region ** design time support and render
		/// <summary>
		/// Returns the CSS file containing the common declarations for the control.
		/// 	The CSS file contains the declarations which are independent from visual style type used.
		///		The function name is for server side use only.
		///		The user should not override this function.
		/// </summary>
		/// <returns>The name of the CSS file containing the common declarations</returns>
		protected virtual string GetCommonCssRef()
		{			
			string strRef = "";
			if (this.IsHorizontal())
			{
				strRef = "C1.Web.UI.Controls.C1TabStrip.VisualStyles.c1tabstriph.css";
			}
			else
			{
				strRef = "C1.Web.UI.Controls.C1TabStrip.VisualStyles.c1tabstripv.css";
			}
			return strRef;
		}

		/// <summary>
		/// Returns whether the control direction is horizontal or not.
		/// The user should not override this function.
		/// </summary>
		/// <returns></returns>
		protected virtual bool IsHorizontal()
		{
			return (this.Direction == TabDirection.Top || this.Direction == TabDirection.Bottom);
		}

		/// <summary>
		/// Returns the style class of the control.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetControlCssClass()
		{
			string controlCss = "C1TabStrip_H";
			if (!IsHorizontal())
				controlCss = "C1TabStrip_V";
			
			string ownStyle = "C1TabStrip";
			if (this.VisualStyle != "")
				ownStyle += "_" + VisualStyle;
			ownStyle = ownStyle + " " + ownStyle;

			switch (this.Direction)
			{
				case TabDirection.Top:
					ownStyle += "_C1Top";
					break;
				case TabDirection.Right:
					ownStyle += "_C1Right";
					break;
				case TabDirection.Bottom:
					ownStyle += "_C1Bottom";
					break;
				case TabDirection.Left:
					ownStyle += "_C1Left";
					break;

			}
			
			controlCss = controlCss + " " + ownStyle + " " + this.CssClass;
			controlCss = controlCss.Trim();
			return controlCss;
		} /* end of GetControlCssClass */

		/// <summary>
		/// Renders visual style links for design time.
		/// </summary>
		/// <param name="writer">Writer with which visual style links should be rendered.</param>
		/// <param name="beforeVisualStyle">If <c>true</c> - renders links for elements added before visual style links else renders ones for elements added after.</param>
		public override void RenderDesignTimeStyleSheets(HtmlTextWriter writer, bool beforeVisualStyle)
		{
			if (!this.IsDesignMode)
				return;
			if (beforeVisualStyle)
				ThemeHelper.RenderDesignTimeStyleSheet(writer, this.GetCommonCssRef(), true);
		}


		/// <summary>
		/// Registers stylesheets for runtime.
		/// </summary>
		/// <param name="beforeVisualStyle"><c>True</c> if registiring css reference before visual style references, <c>False</c> otherwise.</param>
		public override void RegisterRunTimeStyleSheets(bool beforeVisualStyle)
		{
			if (this.IsDesignMode)
				return;
			if (beforeVisualStyle)
			{
				string resfullName = Page.ClientScript.GetWebResourceUrl(GetType(), this.GetCommonCssRef()).Replace("&t", "&amp;t");
				if (IsHorizontal())
					ThemeHelper.RegisterRunTimeStyleSheet(resfullName, "c1tabstrip_common_css_h");
				else
					ThemeHelper.RegisterRunTimeStyleSheet(resfullName, "c1tabstrip_common_css_v");

			}
		}

		bool _isDirty = false;
		/// <summary>
		/// Flag to indicate that the control must create child controls all over again.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true)]
		public bool IsDirty
		{
			get
			{
				return _isDirty;
			}
			set
			{
				_isDirty = value;
			}
		}

		#endregion

		#region ** event handling

		/// <summary>
		/// This function creates all of the controls that represents the child items
		/// of this <see cref="C1TabStrip"/>, adds them to its control collection, and indicates whether or not
		/// the child controls have been created.
		/// </summary>
		protected override void CreateChildControls()
		{
			Controls.Clear();

			C1TabGroup t = new C1TabGroup(this, this);
			t.GroupCssClass = this.ChildGroupCssClass;
			this.Controls.Add(t);
		}

		internal void InternalOnPreRender(EventArgs e)
		{
			this.OnPreRender(e);
		}

		/// <summary>
		/// Performs tasks that require prerendering information after loads
		///	the view state of <see cref="C1TabStrip"/>.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);
			base.OnPreRender(e);

			if (!this.IsDesignMode)
			{
				this.ThemeHelper.MasterControl = this._nameContainer;
				this.ThemeHelper.RegisterRunTimeVisualStyle();

				this.CurrentScriptManager.RegisterScriptControl<C1TabStrip>(this);

				if (this.Page != null)
					Page.RegisterRequiresPostBack(this);

			}
		}

		private bool HasChildTabs()
		{
			if (this.Tabs.Count == 0)
				return false;
			for (int i = 0; i < this.Tabs.Count; i++)
				if (this.Tabs[i].Visible == true)
					return true;
			return false;
		}

		/// <summary>
		/// Outputs server control content to a provided <see cref="HtmlTextWriter" />
		/// object and stores tracing information about the control if tracing is
		/// enabled.
		/// </summary>
		/// <param name="writer">The <see cref="HtmlTextWriter" /> object that receives the
		/// control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (Page != null)
				Page.VerifyRenderingInServerForm(this);

			if (_nameContainer == null)
				C1.Web.UI.Controls.Licensing.LicCheck.RenderLicenseWebComment(writer, IsDesignMode);

			if (IsDirty)
			{
				ChildControlsCreated = false;
				IsDirty = false;
			}

			EnsureChildControls();
			StripAccessKey = this.AccessKey;
			this.AccessKey = string.Empty;
			string TCSSClass = this.CssClass;
			this.CssClass = GetControlCssClass();
			
			if (DesignMode && !HasChildTabs())
			{
				if (IsHorizontal())
				{
					if (this.Height.IsEmpty)
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "20px");
				}
				else
				{
					if (this.Width.IsEmpty)
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "20px");
				}
			}

			if (IsDesignMode)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				if (!IsHorizontal())
				{
					if (this.Height.IsEmpty && this._nameContainer == null)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "200px");
					}
				}
			}

			if (this.ID == null)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
			}

			AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			RenderContents(writer);

			writer.RenderEndTag();

			this.CssClass = TCSSClass;

			this.AccessKey = StripAccessKey;

			if (!IsDesignMode)
			{
				_jsonSerializableImpl.RenderJsonDataField(writer);

				this.CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		} /* end of Render */

		/// <summary>
		/// Renders the contents of the C1TabStrip control.
		/// </summary>
		/// <param name="writer">Writer with which contents should be rendered.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);
			this.ThemeHelper.RenderDesignTimeVisualStyle(writer);
		}
		
		#endregion

		#region ** data binding
		internal DataSet GetBindingDataSet(IListSource listSource)
		{
			DataTable dataTable = null;

			DataSet dataSet = listSource as DataSet;
			if (dataSet != null)
			{
				if (string.IsNullOrEmpty(DataMember))
				{
					dataTable = dataSet.Tables[0];
				}
				else
				{
					dataTable = dataSet.Tables[this.DataMember];
				}

			}
			if (dataTable == null)
			{
				DataView dataView = listSource as DataView;
				if (dataView != null)
				{
					dataTable = dataView.Table;
				}
			}

			if (dataTable == null)
			{
				dataTable = listSource as DataTable;
			}
			if (dataTable == null)
			{
				throw new ArgumentException(C1Localizer.GetString("Only DataSet/DataView/DataTable and IEnumerable are supported for databinding."));
			}

			// Copying dataTable to avoid a possible conflict with
			// the user defined design-time DataSet.
			DataTable dt = dataTable.Copy();

			//Bindingfield properties:
			DataColumn masterID = dt.Columns[this.MasterID];
			DataColumn parentID = dt.Columns[this.ParentID];

			if ((masterID == null || parentID == null))
			{
				throw new ArgumentException(C1Localizer.GetString("Columns specified by MasterID/ParentID not found."));
			}

			DataSet ds = new DataSet();
			ds.Tables.Add(dt);
			ds.Relations.Clear();	//remove any relations specificed by the data
			ds.Relations.Add(masterID, parentID);
			return ds;
		}

		/// <summary>
		/// Binds the tabs to the data and recreates
		///	the child controls.
		/// </summary>
		/// <param name="data">Data which to bind.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		protected override void PerformDataBinding(IEnumerable data)
		{
			if (this.DesignMode)
				return;

			if (data == null && DataSource == null)
				return;

			this.Tabs.Clear();
			this.Controls.Clear();
			((IStateManager)this).TrackViewState();

			IHierarchicalEnumerable enumerable = null;
			IDataSource dataSource = GetDataSource();
			IHierarchicalDataSource hDataSource = dataSource as IHierarchicalDataSource;
			if (hDataSource == null)
				hDataSource = this.DataSource as IHierarchicalDataSource;
			if (hDataSource != null)
				enumerable = hDataSource.GetHierarchicalView("").Select();
			if (enumerable == null)
				enumerable = data as IHierarchicalEnumerable;
			if (enumerable != null)
			{
				// IHierarchicalDataSource can contain few parent tabs
				this.BindToIHierarchicalEnumerable(this, this, enumerable);
			}
			else if (data is DataView)
			{
				DataView dataView = (DataView)data;
				if (!string.IsNullOrEmpty(this.MasterID) && !string.IsNullOrEmpty(this.ParentID))
				{
					// 2-levels hierarhical tree per one TabStrip
					if (!this.DesignMode)
					{
						DataSet ds = GetBindingDataSet(dataView.ToTable());
						if (ds != null)
							this.BindToDataView(this, this, ds.Tables[0].DefaultView, ds.Relations[0]);
					}
					else
					{
						BindToIEnumerable(this, dataView);
					}
				}
				else
				{
					BindToIEnumerable(this, dataView);
				}
			}
			else
			{
				BindToIEnumerable(this, data);
			}

			CreateChildControls();
		}

		internal void BindToIEnumerable(ITabBindingFields fields, IEnumerable enumerable)
		{
			foreach (object dataItem in enumerable)
			{
				object root = dataItem;
				C1Tab tab = new C1Tab();
				tab.BindToData(root, fields);
				this.Tabs.Add(tab);
			}
		}

		internal void BindToIHierarchicalEnumerable(ITabOwner tabOwner, ITabBindingFields fields, IHierarchicalEnumerable enumerable)
		{
			foreach (object item in enumerable)
			{
				IHierarchyData data = enumerable.GetHierarchyData(item);
				if (data != null)
				{
					C1Tab childTab = new C1Tab();
					object obj = data.Item;
					if (obj is System.Xml.XmlElement)
						childTab.BindToXmlElement((System.Xml.XmlElement)obj, fields);
					else
						childTab.BindToData(obj, fields);
					tabOwner.Tabs.Add(childTab);
					if (data.HasChildren)
					{
						IHierarchicalEnumerable children = data.GetChildren();
						if (children != null)
							BindToIHierarchicalEnumerable(childTab, fields, children);
					}
				}
			}
		}

		internal void BindToDataView(ITabOwner tabOwner, ITabBindingFields fields, DataView dataView, DataRelation relation)
		{
			foreach (DataRowView rowView in dataView)
			{
				if (tabOwner.Owner == null && !(rowView[fields.ParentID] is DBNull))
					continue;

				C1Tab childTab = new C1Tab();
				childTab.BindToData(rowView, fields);
				tabOwner.Tabs.Add(childTab);

				// handle hierarchy data
				if (relation != null)
				{
					DataView childView = rowView.CreateChildView(relation);
					if (childView != null)
						BindToDataView(childTab, fields, childView, relation);
				}
			}
		}

		#endregion

		#region ** misc

		/// <summary>
		/// Gets or sets the index of the currently selected tab.
		/// </summary>
		[Json(true, true, 0)]
		[NotifyParentProperty(true)]
		[C1Description("C1TabStrip.SelectedIndex")]
		[C1Category("Category.Behavior")]
		[DefaultValue(0)]
		public int SelectedIndex
		{
			get
			{
				if (this.ViewState["SelectedIndex"] == null)
					return 0;
				else
				{
					int index = (int)this.ViewState["SelectedIndex"];
					if (index >= this.Tabs.Count)
					{
						ViewState["SelectedIndex"] = null;
						index = 0;
					}

					return index;
				}
			}

			set
			{
				if (value != this.SelectedIndex)
				{
					ViewState["SelectedIndex"] = value;
					_selChanged = true;
				}
			}
		}

		/// <summary>
		/// Gets the tab which is currently selected.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1Tab SelectedTab
		{
			get
			{
				if (SelectedIndex == -1)
					return null;
				else
					return this.Tabs[SelectedIndex];
			}
		}

		/// <summary>
		/// Gets or sets the CSS class of the group of child tabs. 
		/// </summary>
		[Json(true, true, "")]
		[C1Description("C1TabStrip.ChildGroupCssClass")]
		[DefaultValue("")]
		[C1Category("Category.Appearance")]
		public string ChildGroupCssClass
		{
			get
			{
				if (this.ViewState["ChildGroupCssClass"] == null)
					return "";
				else
					return (string)this.ViewState["ChildGroupCssClass"];
			}
			set
			{
				this.ViewState["ChildGroupCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets the collection of tabs to display on the <see cref="C1TabStrip"/>.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		[Layout(LayoutType.Appearance)]
		[Json(true)]
		[C1Description("C1TabStrip.Tabs")]
		public C1TabCollection Tabs
		{
			get
			{
				if (_tabs == null)
					_tabs = new C1TabCollection(this);
				return _tabs;
			}
		}

		/// <summary>
		/// Gets a reference to the parent owner object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("C1TabStrip.Owner")]
		public ITabOwner Owner
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region ** client-side

		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> result = base.GetScriptDescriptors();

			if (this._nameContainer == null)
			{
				var sd = new ScriptControlDescriptor("C1.Web.UI.Controls.C1TabStrip.C1TabStrip", this.ClientID);
				result.Add(sd);
			}

			return result;
		}

		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> result = base.GetScriptReferences();

			ScriptReference r = new ScriptReference("C1.Web.UI.Controls.C1TabStrip.Resources.C1TabStripClient.js", "C1.Web.UI.Controls.3");
			r.NotifyScriptLoaded = true;
			result.Add(r);

			return result;
		}
		#endregion

		#region ** events

		#region IPostBackDataHandler Members
		internal bool _selChanged = false;

		/// <summary>
		/// Loads postback data to control.
		/// </summary>
		/// <param name="postDataKey">Key for post data.</param>
		/// <param name="postCollection">Post data values.</param>
		/// <returns>Return false.</returns>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			this._selChanged = false;

			bool retval = false;

			Hashtable data = _jsonSerializableImpl.GetJsonData(postCollection);
			this.LoadClientData(data);

			if (this._selChanged)
				this.OnSelectionChanged(EventArgs.Empty);

			this.EnsureChildControls();
			return retval;
		}

		/// <summary>
		/// Default implementation for raise post data changed event.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}

		#endregion

		private C1Tab FindTabByNavigateUrl(string url, C1Tab parentTab, Page page)
		{
			C1Tab childTab = parentTab.Tabs.FindTabByNavigateUrl(url, page);
			if (childTab == null)
			{
				foreach (C1Tab item in parentTab.Tabs)
				{
					childTab = FindTabByNavigateUrl(url, item, page);
					if (childTab != null)
						break;
				}
			}
			return childTab;
		}

		private C1Tab FindTabByText(string text, C1Tab parentTab)
		{
			C1Tab childTab = parentTab.Tabs.FindTabByText(text);
			if (childTab == null)
			{
				foreach (C1Tab item in parentTab.Tabs)
				{
					childTab = FindTabByText(text, item);
					if (childTab != null)
						break;
				}
			}
			return childTab;
		}

		private C1Tab FindTabByValue(string value, C1Tab parentTab)
		{
			C1Tab childTab = parentTab.Tabs.FindTabByValue(value);
			if (childTab == null)
			{
				foreach (C1Tab item in parentTab.Tabs)
				{
					childTab = FindTabByValue(value, item);
					if (childTab != null)
						break;
				}
			}
			return childTab;
		}

		/// <summary>
		/// Gets the tab by navigate url. 
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <returns></returns>
		public C1Tab FindTabByNavigateUrl(string url)
		{
			C1Tab childTab = this.Tabs.FindTabByNavigateUrl(url, Page);
			if (childTab == null)
			{
				foreach (C1Tab item in this.Tabs)
				{
					childTab = this.FindTabByNavigateUrl(url, item, Page);
					if (childTab != null)
						break;
				}
			}
			return childTab;
		}

		/// <summary>
		/// Gets the tab by text. 
		/// </summary>
		/// <param name="text">Value to find.</param>
		/// <returns></returns>
		public C1Tab FindTabByText(string text)
		{
			C1Tab childTab = this.Tabs.FindTabByText(text);
			if (childTab == null)
			{
				foreach (C1Tab item in this.Tabs)
				{
					childTab = this.FindTabByText(text, item);
					if (childTab != null)
						break;
				}
			}
			return childTab;
		}

		/// <summary>
		/// Gets the tab by value. 
		/// </summary>
		/// <param name="value">Value to find.</param>
		/// <returns></returns>
		public C1Tab FindTabByValue(string value)
		{
			C1Tab childTab = this.Tabs.FindTabByValue(value);
			if (childTab == null)
			{
				foreach (C1Tab item in this.Tabs)
				{
					childTab = this.FindTabByValue(value, item);
					if (childTab != null)
						break;
				}
			}
			return childTab;
		}

		internal void LoadClientData(Hashtable data)
		{
			if (data == null) return;

			foreach (string key in data.Keys)
			{
				if (key == "ScrollSettings") {
					if (data["ScrollSettings"] != null)
					{
						Hashtable scrollData = (Hashtable)data["ScrollSettings"];
						ScrollSettings.LoadClientData(scrollData);
					}
				}
				else if (key == "Tabs")
				{
					if (data["Tabs"] != null)
					{
						ArrayList tabsData = (ArrayList)data["Tabs"];
						for (int i = 0; i < tabsData.Count; i++)
						{
							if (tabsData[i] != null)
							{
								if (i >= this.Tabs.Count)
									this.Tabs.Add(new C1Tab());
								if (this.Tabs[i] != null)
								{
									this.Tabs[i].LoadClientData((Hashtable)tabsData[i]);
								}
							}
						}
					}
				}
				else
				{
					PropertyInfo pi = this.GetType().GetProperty(key);
					if (pi != null && pi.CanWrite && pi.IsDefined(typeof(JsonAttribute), true) && pi.GetValue(this, null) != data[key]) {
						pi.SetValue(this, data[key], null);
					}
				}
			}
		}

		/// <summary>
		/// Occurs when the <see cref="C1TabStrip"/> control's
		///	selection changes.
		/// </summary>
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Raises the <see cref="C1TabStrip"/>.SelectionChanged event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected void OnSelectionChanged(EventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

		#endregion

		#region Client Side events

		/// <summary>
		/// Sets the name of a client-side script function that 
		/// runs after when the user is going to change selection
		/// to the new tab.
		/// </summary>
		[Json(true, true, "")]
		[C1Description("C1TabStrip.OnClientAfterTabSelect")]
		[DefaultValue("")]
		[C1Category("Category.ClientSideEvents")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		[Layout(LayoutType.Behavior)]
		[Bindable(false)]
		public string OnClientAfterTabSelect
		{
			get
			{
				if (this.ViewState["OnClientAfterTabSelect"] == null)
					return string.Empty;
				else
					return (string)this.ViewState["OnClientAfterTabSelect"];
			}
			set
			{
				this.ViewState["OnClientAfterTabSelect"] = (value == string.Empty ? null : value);
			}
		}
		
		/// <summary>
		/// Sets the name of a client-side script function that 
		/// runs when the user is going to change selection
		/// to the new tab.
		/// </summary>
		[Json(true, true, "")]
		[C1Description("C1TabStrip.OnClientBeforeTabSelect")]
		[DefaultValue("")]
		[C1Category("Category.ClientSideEvents")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		[Layout(LayoutType.Behavior)]
		[Bindable(false)]
		public string OnClientBeforeTabSelect
		{
			get
			{
				if (this.ViewState["OnClientBeforeTabSelect"] == null)
					return string.Empty;
				else
					return (string)this.ViewState["OnClientBeforeTabSelect"];
			}
			set
			{
				this.ViewState["OnClientBeforeTabSelect"] = (value == string.Empty ? null : value);
			}
		}
		
		/// <summary>
		/// Sets the name of a client-side script function that 
		/// runs when the tab is deselected.
		/// </summary>
		[Json(true, true, "")]
		[C1Description("C1TabStrip.OnClientTabUnSelect")]
		[DefaultValue("")]
		[C1Category("Category.ClientSideEvents")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		[Layout(LayoutType.Behavior)]
		[Bindable(false)]
		public string OnClientTabUnSelect
		{
			get
			{
				if (this.ViewState["OnClientTabUnSelect"] == null)
					return string.Empty;
				else
					return (string)this.ViewState["OnClientTabUnSelect"];
			}
			set
			{
				this.ViewState["OnClientTabUnSelect"] = (value == string.Empty ? null : value);
			}
		}
		
		/// <summary>
		/// Sets the name of a client-side script function that 
		/// runs when the user moves the mouse on the tab.
		/// </summary>
		[Json(true, true, "")]
		[C1Description("C1TabStrip.OnClientTabMouseEnter")]
		[DefaultValue("")]
		[C1Category("Category.ClientSideEvents")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		[Layout(LayoutType.Behavior)]
		[Bindable(false)]
		public string OnClientTabMouseEnter
		{
			get
			{
				if (this.ViewState["OnClientTabMouseEnter"] == null)
					return string.Empty;
				else
					return (string)this.ViewState["OnClientTabMouseEnter"];
			}
			set
			{
				this.ViewState["OnClientTabMouseEnter"] = (value == string.Empty ? null : value);
			}
		}
		
		/// <summary>
		/// Sets the name of a client-side script function that 
		/// runs when the user moves the mouse away from the tab.
		/// </summary>
		[Json(true, true, "")]
		[C1Description("C1TabStrip.OnClientTabMouseOut")]
		[DefaultValue("")]
		[C1Category("Category.ClientSideEvents")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		[Layout(LayoutType.Behavior)]
		[Bindable(false)]
		public string OnClientTabMouseOut
		{
			get
			{
				if (this.ViewState["OnClientTabMouseOut"] == null)
					return string.Empty;
				else
					return (string)this.ViewState["OnClientTabMouseOut"];
			}
			set
			{
				this.ViewState["OnClientTabMouseOut"] = (value == string.Empty ? null : value);
			}
		}

		#endregion

		#region Save and Load Layout
		/// <summary>
		///  Save the settings of <see cref="C1TabStrip"/> control.
		/// </summary>
		/// <param name="filename">Name of file where we should serialize settings of C1TabStrip.</param>
		public void SaveLayout(string filename)
		{
			C1TabStripSerializer serializer = new C1TabStripSerializer(this);
			serializer.SaveLayout(filename);
		}

		/// <summary>
		/// Save the settings of <see cref="C1TabStrip"/> control.
		/// </summary>
		/// <param name="stream">Stream where we should serialize settings of C1TabStrip.</param>
		public void SaveLayout(Stream stream)
		{
			C1TabStripSerializer serializer = new C1TabStripSerializer(this);
			serializer.SaveLayout(stream);
		}

		/// <summary>
		/// Loads settings of <see cref="C1TabStrip"/> control.
		/// </summary>
		/// <param name="filename">Name of file where we should load settings for C1TabStrip.</param>
		public void LoadLayout(string filename)
		{
			LoadLayout(filename, LayoutType.Behavior | LayoutType.Appearance | LayoutType.Data | LayoutType.MiscAll);
		}

		/// <summary>
		/// Loads settings of <see cref="C1TabStrip"/> control.
		/// </summary>
		/// <param name="stream">Stream where we load settings of C1TabStrip from.</param>
		public void LoadLayout(Stream stream)
		{
			LoadLayout(stream, LayoutType.Behavior | LayoutType.Appearance | LayoutType.Data | LayoutType.MiscAll);
		}

		/// <summary>
		/// Loads settings of <see cref="C1TabStrip"/> control.
		/// </summary>
		/// <param name="filename">Name of file where we should load settings for C1TabStrip.</param>
		/// <param name="layoutTypes">We should load only settings, that described by this parameter.</param>
		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			C1TabStripSerializer serializer = new C1TabStripSerializer(this);
			serializer.LoadLayout(filename, layoutTypes);
			this.ChildControlsCreated = false;
		}

		/// <summary>
		/// Loads settings of <see cref="C1TabStrip"/> control.
		/// </summary>
		/// <param name="stream">Stream where we load settings of C1TabStrip from.</param>
		/// <param name="layoutTypes">We should load only settings, that described by this parameter.</param>
		public void LoadLayout(Stream stream, LayoutType layoutTypes)
		{
			C1TabStripSerializer serializer = new C1TabStripSerializer(this);
			serializer.LoadLayout(stream, layoutTypes);
			this.ChildControlsCreated = false;
		}
		#endregion
	} /* end of C1TabStrip */
} /* end of namespace C1.Web.UI.Controls.C1TabStrip */
