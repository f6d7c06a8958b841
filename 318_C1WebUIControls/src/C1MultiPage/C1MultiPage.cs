using System;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Localization;
using C1.Util.Licensing;
using C1.Web.UI.Controls.Licensing;
using System.Collections.Specialized;

namespace C1.Web.UI.Controls.C1MultiPage
{
	/// <summary>
	/// The <see cref="C1MultiPage"/> is a collection of <see cref="C1PageView"/> objects. 
	/// Use the MultiPage to produce the effect of paging through the different pages representing by the PageViews.
	/// </summary>
	[Designer("C1.Web.UI.Design.C1MultiPageDesigner, C1.Web.UI.Design.3")]
	[ParseChildren(true), ToolboxData("<{0}:C1MultiPage width=300px height=250px runat=server></{0}:C1MultiPage>")]
	[ToolboxBitmap(typeof(C1MultiPage), "C1MultiPage.png")]
	[LicenseProvider()]
	public class C1MultiPage : C1ThemeableControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler
	{
		private JsonSerializableHelper _jsonSerializableImpl;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:C1MultiPage"/> class.
		/// </summary>
		public C1MultiPage()
		{
			VerifyLicense();
			_jsonSerializableImpl = new JsonSerializableHelper(this, this);
		}

		/// <summary>
		/// Validates the license against the calling assembly with the key. This runs after the
		/// default constructor's check and overrides its result.
		/// </summary>
		internal C1MultiPage(string key) : this()
		{
			LicenseInfo licInfo = ProviderInfo.Validate(typeof(C1MultiPage), this, Assembly.GetCallingAssembly(), key);
			_productLicensed = licInfo.IsValid || licInfo.IsLocalHost;
		}

		internal virtual void VerifyLicense()
		{
			LicenseInfo licInfo = ProviderInfo.Validate(typeof(C1MultiPage), this);
			_productLicensed = licInfo.IsValid || licInfo.IsLocalHost;
		}

		#region overrides

		internal bool _productLicensed;
		internal Control _nameContainer;

		/// <summary>
		/// Gets the naming container for this control.
		/// </summary>
		public override Control NamingContainer
		{
			get
			{
				if (_nameContainer != null)
				{
					return _nameContainer;
				}
				return base.NamingContainer;
			}
		}
		#endregion

		#region Parent

		private string _parentId = string.Empty;

		/// <summary>
		/// Gets or sets the ID of the parent control generating this instance.
		/// </summary>
		[Json(true, true, "")]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ParentId
		{
			get
			{
				return _parentId;
			}
			set
			{
				_parentId = value;
			}
		}

		private string _parentClientId = string.Empty;

		/// <summary>
		/// Gets or sets ID of the client parent generating this instance.
		/// </summary>
		[Json(true, true, "")]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ParentClientId
		{
			get
			{
				return _parentClientId;
			}
			set
			{
				_parentClientId = value;
			}
		}
		#endregion

		#region PageViews and SelectedIndex property

		/// <summary>
		/// Gets the collection of <see cref="PageViews"/>. Add any number of panel objects to this
		/// collection.
		/// </summary>
		[Json(true), C1Description("C1MultiPage.PageViews")]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), EditorBrowsable(EditorBrowsableState.Never)]
		public C1PageViewCollection PageViews
		{
			get
			{
				return (C1PageViewCollection) this.Controls;
			}
		}

		/// <summary>
		/// Converts a position among visible panels into a collection index. visibleIndex becomes 0
		/// at the first visible panel. Hidden panels are passed over until the count reaches index.
		/// If index is negative or past the last visible panel, nothing changes.
		/// </summary>
		internal void SetSelectedIndex(int index)
		{
			int visibleIndex = -1;
			for (int i = 0; i < PageViews.Count; i++)
			{
				if (PageViews[i].Visible)
				{
					visibleIndex++;
				}

				// A hidden panel that follows the target can never match here, because
				// visibleIndex only increases on visible panels. Only the first panel at each
				// count can match, and before the first visible panel the count is still -1.
				if (index == visibleIndex)
				{
					this.SelectedIndex = i;
					break;
				}
			}
		}

		/// <summary>
		/// Gets asctual selected index
		/// </summary>
		/// <returns>Integer value which is asctual selected index</returns>
		internal int GetSelectedIndex()
		{
			// An unset or out-of-range stored index falls back to 0. An index past the end is also
			// cleared from view state, so a later set always counts as a change. Negative values
			// are returned unchanged.
			if (this.ViewState["SelectedIndex"] == null)
			{
				return 0;
			}
			else
			{
				if (PageViews.Count == 0)
				{
					return 0;
				}
				int index = (int) this.ViewState["SelectedIndex"];
				if (index >= PageViews.Count)
				{
					this.ViewState["SelectedIndex"] = null;
					index = 0;
				}

				return index;
			}
		}

		/// <summary>
		/// Adjust SelectedIndex when it is invalid
		/// </summary>
		internal void AdjustSelectedIndex()
		{
			// When the selected panel is hidden, the next visible panel after it is chosen, else
			// the nearest visible one before it. If no panel is visible, the stored index is left
			// as it is.
			int selectedIndex = GetSelectedIndex();
			if (selectedIndex < 0 || selectedIndex >= PageViews.Count)
			{
				return;
			}
			if (!PageViews[selectedIndex].Visible)
			{
				bool success = false;
				for (int i = selectedIndex + 1; i < PageViews.Count; i++)
				{
					if (PageViews[i].Visible)
					{
						selectedIndex = i;
						success = true;
						break;
					}
				}
				if (!success)
				{
					for (int i = selectedIndex - 1; i >= 0; i--)
					{
						if (PageViews[i].Visible)
						{
							selectedIndex = i;
							success = true;
							break;
						}
					}
				}
				if (success)
				{
					this.ViewState["SelectedIndex"] = selectedIndex;
				}
			}
		}


		/// <summary>
		/// Gets or sets the zero-based index of the selected <see cref="PageViews"/> 
		/// </summary>
		/// <remarks>
		/// this property indicate the state of selected <see cref="PageViews"/> 
		/// specify that selected <see cref="PageViews"/>
		/// </remarks>
		[DefaultValue(0), C1Category("Category.Behavior")]
		[C1Description("C1MultiPage.SelectedIndex")]
		[Json(true, true, 0)]
		public int SelectedIndex
		{
			get
			{
				// The getter may rewrite view state so that it never reports a hidden panel while
				// a visible one exists.
				AdjustSelectedIndex();
				return GetSelectedIndex();
			}
			set
			{
				// The comparison uses the adjusted current index. A handler of
				// BeforeSelectedIndexChange can cancel the change, in which case view state and
				// events are left untouched.
				if (value != this.SelectedIndex)
				{
					CancelEventArgs arg = new CancelEventArgs();
					OnBeforeSelectedIndexChange(arg);
					if (arg.Cancel)
					{
						return;
					}
					// The new value is stored before it is adjusted. A value pointing at a hidden
					// panel moves to a visible neighbour before SelectedIndexChanged fires, so
					// handlers see the adjusted index.
					this.ViewState["SelectedIndex"] = value;
					AdjustSelectedIndex();
					this.OnSelectedIndexChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the last selected <see cref="PageView"/> 
		/// </summary>
		/// <example>
		/// C1PageView pageView = (C1PageView)this.C1MultiPage1.PageViews[C1MultiPage1.SelectedIndex];
		/// </example>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public C1PageView SelectedPageView
		{
			get
			{
				if (SelectedIndex < 0 || SelectedIndex >= PageViews.Count)
				{
					return null;
				}
				return (C1PageView) PageViews[SelectedIndex];
			}
		}

		#endregion

		#region ToolBar properties

		/// <summary>
		/// Gets or sets a value that indicates whether the page number and total page
		/// count are displayed in the container control.
		/// </summary>
		[DefaultValue(true), C1Category("Category.Appearance")]
		[C1Description("C1MultiPage.ShowPageIndex")]
		public bool ShowPageIndex
		{
			get
			{
				if (this.ViewState["ShowPageIndex"] == null)
				{
					return true;
				}
				return (bool) this.ViewState["ShowPageIndex"];
			}
			set
			{
				this.ViewState["ShowPageIndex"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the taskbar should be rendered.
		/// the taskbar contains the navigation buttons or element.
		/// </summary>
		[DefaultValue(false), C1Category("Category.Appearance")]
		[C1Description("C1MultiPage.ShowToolBar")]
		public bool ShowToolBar
		{
			get
			{
				if (this.ViewState["ShowToolBar"] == null)
				{
					return false;
				}
				return (bool) this.ViewState["ShowToolBar"];
			}
			set
			{
				this.ViewState["ShowToolBar"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the label text for the navigation button labeled as "FIRST".
		/// </summary>
		[DefaultValue(""), C1Category("Category.Appearance")]
		[C1Description("C1MultiPage.FirstButtonText")]
		public string FirstButtonText
		{
			get
			{
				if (this.ViewState["FirstButtonText"] == null)
				{
					return "";
				}
				return (string) this.ViewState["FirstButtonText"];
			}
			set
			{
				this.ViewState["FirstButtonText"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the label text for the navigation button labeled as "PREVIOUS".
		/// </summary>
		[DefaultValue(""), C1Category("Category.Appearance")]
		[C1Description("C1MultiPage.PrevButtonText")]
		public string PrevButtonText
		{
			get
			{
				if (this.ViewState["PrevButtonText"] == null)
				{
					return "";
				}
				return (string) this.ViewState["PrevButtonText"];
			}
			set
			{
				this.ViewState["PrevButtonText"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the label text for the navigation button labeled as "NEXT".
		/// </summary>
		[DefaultValue(""), C1Category("Category.Appearance")]
		[C1Description("C1MultiPage.NextButtonText")]
		public string NextButtonText
		{
			get
			{
				if (this.ViewState["NextButtonText"] == null)
				{
					return "";
				}
				return (string) this.ViewState["NextButtonText"];
			}
			set
			{
				this.ViewState["NextButtonText"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the label text for the navigation button labeled as "LAST".
		/// </summary>
		[DefaultValue(""), C1Category("Category.Appearance")]
		[C1Description("C1MultiPage.LastButtonText")]
		public string LastButtonText
		{
			get
			{
				if (this.ViewState["LastButtonText"] == null)
				{
					return "";
				}
				return (string) this.ViewState["LastButtonText"];
			}
			set
			{
				this.ViewState["LastButtonText"] = value;
			}
		}
		#endregion

		#region auto play
		/// <summary>
		/// Gets or sets a value indicating whether the C1MultiPage should play automatically.
		/// </summary>
		[Json(true, true, false)]
		[DefaultValue(false), C1Category("Category.Behavior")]
		[C1Description("C1MultiPage.AutoPlay")]
		public bool AutoPlay
		{
			get
			{
				if (this.ViewState["AutoPlay"] == null)
				{
					return false;
				}
				return (bool) this.ViewState["AutoPlay"];
			}
			set
			{
				this.ViewState["AutoPlay"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the delay in millisecond of the AutoPlay.
		/// </summary>
		[Json(true, true, 3000)]
		[DefaultValue(3000), C1Category("Category.Behavior")]
		[C1Description("C1MultiPage.Delay")]
		public int Delay
		{
			get
			{
				if (this.ViewState["Delay"] == null)
				{
					return 3000;
				}
				return (int) this.ViewState["Delay"];
			}
			set
			{
				this.ViewState["Delay"] = value;
			}
		}

		/// <summary>
		/// Indicates whether the C1MultiPage should discontinue playing after all items have played.
		/// </summary>
		[Json(true, true, true)]
		[DefaultValue(true), C1Category("Category.Behavior")]
		[C1Description("C1MultiPage.Loop")]
		public bool Loop
		{
			get
			{
				if (this.ViewState["Loop"] == null)
				{
					return true;
				}
				return (bool) this.ViewState["Loop"];
			}
			set
			{
				this.ViewState["Loop"] = value;
			}
		}
		#endregion

		#region postback support

		/// <summary>
		/// Gets or sets a value indicating whether the page should be automatically posted when SelectedIndexChange.
		/// </summary>
		[Json(true, true, false)]
		[DefaultValue(false), C1Category("Category.Behavior")]
		[C1Description("C1MultiPage.AutoPostBack")]
		public bool AutoPostBack
		{
			get
			{
				if (this.ViewState["AutoPostBack"] == null)
				{
					return false;
				}
				return (bool) this.ViewState["AutoPostBack"];
			}
			set
			{
				this.ViewState["AutoPostBack"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether this control causes validation when it posts back to the server.
		/// </summary>
		[DefaultValue(false), C1Category("Category.Behavior")]
		[Json(true, true, false)]
		[C1Description("C1MultiPage.CausesValidation")]
		public virtual bool CausesValidation
		{
			get
			{
				if (this.ViewState["CausesValidation"] == null)
				{
					return false;
				}
				return (bool) this.ViewState["CausesValidation"];
			}
			set
			{
				this.ViewState["CausesValidation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the group of controls for which this tool bar button causes validation
		/// when it posts back to the server.
		/// </summary>
		[Bindable(true), DefaultValue(""), C1Category("Category.Behavior")]
		[Json(true, true, "")]
		[C1Description("C1MultiPage.ValidationGroup")]
		public string ValidationGroup
		{
			get
			{
				string s = (string) this.ViewState["ValidationGroup"];
				if (s == null)
				{
					return string.Empty;
				}
				else
				{
					return s;
				}
			}
			set
			{
				this.ViewState["ValidationGroup"] = value;
			}
		}
		#endregion

		#region visual styles

		/// <summary>
		/// Gets the available CSS name in visualStyle.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("C1MultiPage.EmbeddedVisualStyles")]
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				return new string[]
                {
                    "ArcticFox",
                    "Office2007Black",
                    "Office2007Blue",
                    "Office2007Silver",
                    "Vista"
                };
			}
		}
		#endregion

		#region load on demand

		/// <summary>
		/// Indicate whether to load a PageView on demand.
		/// </summary>
		[DefaultValue(false), C1Category("Category.Behavior")]
		[C1Description("C1MultiPage.LoadOnDemand")]
		[Json(true, true, false)]
		public bool LoadOnDemand
		{
			get
			{
				if (this.ViewState["LoadOnDemand"] == null)
				{
					return false;
				}
				return (bool) this.ViewState["LoadOnDemand"];
			}
			set
			{
				this.ViewState["LoadOnDemand"] = value;
			}
		}

        #endregion

	    #region animation
        /// <summary>
        /// Determines a value indicating whether the widget is enabled or not.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Category.Appearance")]
        [Json(true, true, true)]
        [Layout(LayoutType.Appearance)]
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

        ///<summary> 
        ///Gets or sets the animation used when hiding the C1MultiPage panels and showing new ones.
        ///</summary>
        [C1Description("C1MultiPage.Animation")]
        [DefaultValue(PageSwitchEffect.Auto)]
        [C1Category("Category.Behavior")]
        [Json(true, true, PageSwitchEffect.Auto)]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Sizes)]
        public PageSwitchEffect Animation
        {
            get
            {
                if (this.ViewState["Animation"] != null)
                {
                    return (PageSwitchEffect)this.ViewState["Animation"];
                }
                else
                {
                    return PageSwitchEffect.Auto;
                }
            }
            set
            {
                this.ViewState["Animation"] = value;
            }
        }

        ///<summary> 
        ///The speed (in milliseconds) of image transition.
        ///</summary>
        [C1Description("C1MultiPage.Duration")]
        [DefaultValue(500)]
        [C1Category("Category.Behavior")]
        [Json(true, true, 500)]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Sizes)]
        public int Duration
        {
            get
            {
                if (this.ViewState["Duration"] != null)
                {
                    return (int)this.ViewState["Duration"];
                }
                else
                {
                    return 500;
                }
            }
            set
            {
                // Values below 1 are silently ignored, so the previous duration, 500 by default,
                // stays in effect.
                if (value < 1)
                {
                    return;
                }
                this.ViewState["Duration"] = value;
            }
        }

        ///<summary> 
        ///Gets or sets an easing animation used when hiding the C1MultiPage panels and showing new ones.
        ///</summary>
        [C1Description("C1MultiPage.Easing")]
        [DefaultValue(Easing.Linear)]
        [C1Category("Category.Behavior")]
        [Json(true, true, Easing.Linear)]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Sizes)]
        public Easing Easing
        {
            get
            {
                if (this.ViewState["Easing"] != null)
                {
                    return (Easing)this.ViewState["Easing"];
                }
                else
                {
                    return Easing.Linear;
                }
            }
            set
            {
                this.ViewState["Easing"] = value;
            }
        }

	    #endregion

		#region NavBar

		/// <summary>
		/// Moves the selected element to the first element.
		/// </summary>
		public void MoveFirst()
		{
			if (PageViews.Count > 0 && SelectedIndex != 0)
			{
				SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Moves the selected element to the previous element.
		/// </summary>
		public void MovePrevious()
		{
			int selectedIndex = SelectedIndex;
			if (selectedIndex > 0)
			{
				// Searches backwards from the panel before the current one, skipping hidden
				// panels; -1 means no visible panel precedes it.
				selectedIndex = PrevPageView(selectedIndex - 1);
				if (selectedIndex != -1)
				{
					SelectedIndex = selectedIndex;
				}
			}
		}

		/// <summary>
		/// Moves the selected element to the next element.
		/// </summary>
		public void MoveNext()
		{
			int selectedIndex = SelectedIndex;
			if (selectedIndex < PageViews.Count - 1)
			{
				// Searches forwards from the panel after the current one, skipping hidden panels;
				// -1 means no visible panel follows it.
				selectedIndex = NextPageView(selectedIndex + 1);
				if (selectedIndex != -1)
				{
					SelectedIndex = selectedIndex;
				}
			}
		}


		/// <summary>
		/// Moves the selected element to the last element.
		/// </summary>
		public void MoveLast()
		{
			if (PageViews.Count > 0 && SelectedIndex != PageViews.Count - 1)
			{
				// The last panel may be hidden. The SelectedIndex setter then moves the selection
				// to the nearest visible panel before it.
				SelectedIndex = PageViews.Count - 1;
			}
		}
		#endregion

		#region Search

		/// <summary>
		/// Finds the <see cref="C1PageView"/> with the specified ID.
		/// </summary>
		/// <param name="pageViewID">The ID of the panel to find.</param>
		/// <returns>
		/// int - Zero based index of the target panel, or -1 if it is not found
		/// </returns>
		/// <remarks>
		/// this method is user to search for expected C1PageView.
		/// </remarks>
		/// <example>
		/// Example demostrate how to search expected C1PageView
		/// <code lang="C#">
		/// private void C1MultiPage_Click(object sender, EventArgs args)
		/// {
		/// C1PageView pViewChecked = (C1PageView)this.C1MultiPage1.PageViews[this.C1MultiPage1.FindPageView
		///	(this.tempSelectedPageViewID)];
		/// }
		/// </code>
		/// </example>
		public int FindPageView(string pageViewID)
		{
			for (int i = 0; i < PageViews.Count; i++)
			{
				if (PageViews[i].ID == pageViewID)
				{
					return i;
				}
			}
			return -1;
		}

		#endregion

		#region Select and Remove

		/// <summary>
		/// Selects the panel at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the panel to select.</param>
		public void SelectPageView(int index)
		{
			if (index >= 0 && index < PageViews.Count)
			{
				this.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Selects the panel with the specified ID.
		/// </summary>
		/// <param name="pageViewID">The ID of the panel to select.</param>
		public void SelectPageView(string pageViewID)
		{
			int index = this.FindPageView(pageViewID);
			// An unknown ID gives -1. That is stored as is, and the getter returns it unchanged,
			// because only indices past the end are reset.
			SelectedIndex = index;
		}

		/// <summary>
		/// Removes the panel at the specified index from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the panel to remove.</param>
		public void RemovePageView(int index)
		{
			// The collection's RemoveAt shifts the selection itself: removing a panel before the
			// selection moves it down one, so the same panel stays selected; removing the selected
			// last panel selects the new last one.
			PageViews.RemoveAt(index);
		}

		#endregion
		protected override ControlCollection CreateControlCollection()
		{
			return new C1PageViewCollection(this);
		}


		#region OnPreRender

		/// <summary>
		/// Gets or sets whether the visual style is applied to this control.
		/// </summary>
		internal bool VisualStyleEnabled
		{
			get
			{
				if (this.ViewState["VisualStyleEnabled"] == null)
				{
					return true;
				}
				return (bool) this.ViewState["VisualStyleEnabled"];
			}
			set
			{
				this.ViewState["VisualStyleEnabled"] = value;
			}
		}

		/// <summary>
		/// This method is a helper for the OnPreRender method,
		/// because sometimes we may want to call the InternalOnPreRender,
		/// not always the OnPreRender method.
		/// </summary>
		/// <param name="e">The event data.</param>
		/// <remarks>Internal use only.</remarks>
		internal void InternalOnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
		}

		/// <summary>
		/// Checks the license, registers the visual style and the script control,
		/// and registers the control for postback handling.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
            // The license is checked before any registration so the rest of prerender runs with
            // the licensing result already applied.
            LicCheck.OnPreRenderCheckLicense(_productLicensed, Page, this);

			base.OnPreRender(e);
			if (!IsDesignMode)
			{
				if (VisualStyleEnabled)
				{
					ThemeHelper.MasterControl = this._nameContainer;
					ThemeHelper.RegisterRunTimeVisualStyle();
				}

				CurrentScriptManager.RegisterScriptControl(this);

				// Registering for postback data makes LoadPostData run on every postback, even
				// when the form posted no field for this control.
				if (Page != null)
				{
					Page.RegisterRequiresPostBack(this);
				}
			}
		}

		#endregion

		#region Rendering

		/// <summary>
		/// Gets a string that indicates the style CSS class to apply for rendering in HTML.
		/// </summary>
		/// <returns>
		/// A string that indicates the style CSS class to apply for rendering in HTML.
		/// </returns>
		/// <example>
		/// Example of how to add new CSS class of the widget by override GetControlCssClass method:
		/// <code lang="CS">
		/// protected override string GetControlCssClass()
		/// {
		///     string c1MultiPage_ClassName = base.GetControlCssClass();
		///		//add new CSS class
		///     c1MultiPage_ClassName += " MyCssClass";
		///     return c1MultiPage_ClassName;
		/// }
		/// </code>
		/// </example>
		protected virtual string GetControlCssClass()
		{
			string widgetClass = "C1MultiPage";
			// With VisualStyle "Vista" and CssClass "x", this yields "C1MultiPage_Vista x".
			if (VisualStyle != "")
			{
				widgetClass = widgetClass + "_" + VisualStyle;
			}
			widgetClass = widgetClass + " " + this.CssClass;
			widgetClass = widgetClass.Trim();
			return widgetClass;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Page != null)
			{
				Page.VerifyRenderingInServerForm(this);
			}

		    if (_nameContainer == null)
		    {
		        LicCheck.RenderLicenseWebComment(writer, IsDesignMode);
		    }

			// CssClass is replaced only for the duration of AddAttributesToRender and restored
			// afterwards, so the generated widget class is never saved into view state.
			string originalCssClass = this.CssClass;
			this.CssClass = GetControlCssClass();
			AddAttributesToRender(writer);

			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			//Render outer container
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1Container");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_PageContainer");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			if (!this.Height.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			
			bool renderSelectedPageViewOnly = false;
			// In design mode, or when panels load on demand with postback, only the selected panel
			// is rendered. The other panels are produced by a later request.
			if (this.DesignMode || (LoadOnDemand && AutoPostBack))
			{
				renderSelectedPageViewOnly = true;
			}
			if (renderSelectedPageViewOnly)
			{
				int selectedIndex = this.SelectedIndex;
				if (selectedIndex >= 0 && selectedIndex < PageViews.Count)
				{
					C1PageView pageView = (C1PageView) PageViews[selectedIndex];

					pageView.RenderControl(writer);
				}
			}
			else
			{
				foreach (C1PageView pageView in this.Controls)
				{
					pageView.RenderControl(writer);
				}
			}
			writer.RenderEndTag();

			if (ShowToolBar)
			{
				RenderToolBar(writer);
			}

			if (VisualStyleEnabled)
			{
				ThemeHelper.RenderDesignTimeVisualStyle(writer);
			}

			writer.RenderEndTag();

			this.CssClass = originalCssClass;

			if (!IsDesignMode)
			{
				_jsonSerializableImpl.RenderJsonDataField(writer);
				CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}

		#endregion Rendering

		#region Used for load on demand mode

		/// <summary>
		/// Visible index of selected pageview.
		/// For example, if there are two visible pageviews and a invisible pageview in the pageview array,
		/// the second visible pageview is the selected one. In the LoadOnDemand mode the selectedIndex
		/// is not equal to the indexOf index, thus we have to set the selectedIndex of the client widget with visibleIndex.
		///
		/// After the selectedIndex has been transfered to the server side, value of the visibleIndex is useless
		/// since we use value of the selectedIndex to calculate visibleIndex of every pageview.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Json(true, true, 0)]
		public int VisibleIndex
		{
			// Counts visible panels that come before the selected one. With panels [visible,
			// hidden, visible] and SelectedIndex 2, this returns 1. The setter ignores the value,
			// because the client's value is applied through LoadClientData instead.
			get
			{
				int selectedIndex = this.SelectedIndex;
				int visibleIndex = 0;

				for (int i = 0; i < PageViews.Count; i++)
				{
					if (PageViews[i].Visible)
					{
						if (i >= selectedIndex)
						{
							break;
						}

						visibleIndex++;
					}
				}

				return visibleIndex;
			}
			set
			{
				//Use value of the selectedIndex to calculate visibleIndex of every pageview,
				//it makes the value of the visibleIndex useless.
			}
		}

		/// <summary>
		/// Builds the "n of m" counter over visible panels only. With no visible panels it yields
		/// "0 of 0". If the selected panel is hidden while others are visible, the counter reads "1
		/// of m".
		/// </summary>
		internal string GetPageInfo()
		{
			int selectedIndex = this.SelectedIndex;
			int pageInfoIndex = 0;

			int visibleIndex = 0;

			for (int i = 0; i < PageViews.Count; i++)
			{
				if (PageViews[i].Visible)
				{
					if (i == selectedIndex)
					{
						pageInfoIndex = visibleIndex;
					}
					visibleIndex++;
				}
			}


			if (visibleIndex == 0)
			{
				pageInfoIndex = -1;
			}

			return string.Format("{0} of {1}", pageInfoIndex + 1, visibleIndex);
		}
		#endregion

	    #region Tool Bar
        /// <summary>
        /// Every button carries its click handler only while the control is enabled. The handlers
        /// call the client widget found by ClientID, so the element IDs must stay in step with the
        /// client script.
        /// </summary>
        private void RenderToolBar(HtmlTextWriter writer)
        {
			//Renders navigation bar.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1NavBar");
	        writer.RenderBeginTag(HtmlTextWriterTag.Div);


			string js = "javascript:void(0);";

            //Build the "FirstButton"
		    string onclickjs = string.Format("$find('{0}').moveFirst();", this.ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Href, js);
			writer.AddAttribute(HtmlTextWriterAttribute.Title, "Go to the first page.");
            if (Enabled)
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onclickjs);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1Link");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1TextNode C1FirstButton");
	        writer.RenderBeginTag(HtmlTextWriterTag.Span);
			if (!string.IsNullOrEmpty(FirstButtonText))
			{
				writer.WriteEncodedText(FirstButtonText);
			}
	        writer.RenderEndTag();
	        writer.RenderEndTag();

			//Build the "PreviousButton"
            onclickjs = string.Format("$find('{0}').movePrevious();", this.ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Href, js);
			writer.AddAttribute(HtmlTextWriterAttribute.Title, "Go to the previous page.");
            if (Enabled)
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onclickjs);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1Link");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1TextNode C1PreviousButton");
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			if (!string.IsNullOrEmpty(PrevButtonText))
			{
				writer.WriteEncodedText(PrevButtonText);
			}
			writer.RenderEndTag();
			writer.RenderEndTag();

			//Build the "NextButton"
			onclickjs = string.Format("$find('{0}').moveNext();", this.ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Href, js);
			writer.AddAttribute(HtmlTextWriterAttribute.Title, "Go to the next page.");
            if (Enabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onclickjs);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1Link");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1TextNode C1NextButton");
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			if (!string.IsNullOrEmpty(NextButtonText))
			{
				writer.WriteEncodedText(NextButtonText);
			}
			writer.RenderEndTag();
			writer.RenderEndTag();

			//Build the "LastButton"
			onclickjs = string.Format("$find('{0}').moveLast();", this.ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Href, js);
			writer.AddAttribute(HtmlTextWriterAttribute.Title, "Go to the last page.");
            if (Enabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onclickjs);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1Link");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1TextNode C1LastButton");
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			if (!string.IsNullOrEmpty(LastButtonText))
			{
				writer.WriteEncodedText(LastButtonText);
			}
			writer.RenderEndTag();
			writer.RenderEndTag();
            //Build the page info
			if (ShowPageIndex)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_PageInfo");
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1TextNode C1PageInfo");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);

				writer.Write(GetPageInfo());
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
		#endregion

        #region save and load state
        //The unique IDs of the page views are saved so that page views deleted or hidden
        //on the client side are removed when the view state is loaded.

        protected override object SaveViewState()
        {
            List<string> pageViewArray = new List<string>();
            foreach (C1PageView pageView in PageViews)
            {
                pageViewArray.Add(pageView.UniqueID);
            }

            // Element 0 is the base state and element 1 the UniqueID array; LoadViewState reads
            // them in this order.
            return new object[] { base.SaveViewState(), pageViewArray.ToArray() };
        }

        /// <summary>
        /// The saved panel IDs are the UniqueIDs present when the state was saved. Any panel now in
        /// the collection whose UniqueID is not in that list is removed. This relies on the state
        /// having the two-element shape written by SaveViewState.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            object[] states = (object[])savedState;
            base.LoadViewState(states[0]);
            string[] pageIdArray = (string[])states[1];
            Hashtable pageIdTable = new Hashtable();
            foreach (string pageId in pageIdArray)
            {
                // Hashtable.Add throws on a duplicate key, so two panels with the same UniqueID in
                // the saved list would fail the load.
                pageIdTable.Add(pageId, pageId);
            }
            for (int i = 0; i < PageViews.Count; i++)
            {
                C1PageView pageView = PageViews[i] as C1PageView;
                if (pageView != null && !pageIdTable.ContainsKey(pageView.UniqueID))
                {
                    PageViews.RemoveAt(i);
                    // Step back after RemoveAt so the panel that shifted into slot i is not
                    // skipped.
                    i--;
                }
            }
        }
	    #endregion

		#region Help function
		/// <summary>
		/// Returns the first visible panel at or after index, or -1 when index is out of range or
		/// none follows.
		/// </summary>
		private int NextPageView(int index)
		{
			if (index >= 0 && index < PageViews.Count)
			{
				for (; index < PageViews.Count; index++)
				{
					C1PageView view = (C1PageView) PageViews[index];
					if (view.Visible)
					{
						return index;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns the first visible panel at or before index, or -1 when index is out of range or
		/// none precedes it.
		/// </summary>
		private int PrevPageView(int index)
		{
			if (index >= 0 && index < PageViews.Count)
			{
				for (; index >= 0; index--)
				{
					C1PageView view = (C1PageView) PageViews[index];
					if (view.Visible)
					{
						return index;
					}
				}
			}

			return -1;
		}
		#endregion

		#region IScriptControl members
		/// <summary>
		/// Generate js to initialize the data.
		/// </summary>
		/// <returns>
		/// List of initializtions for type script descriptor.
		/// </returns>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> list = base.GetScriptDescriptors();
			// Only a top-level instance creates its own client component. When hosted by a parent
			// through _nameContainer, the parent is left to do it.
			if (_nameContainer == null)
			{
				ScriptControlDescriptor descriptor;
				descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1MultiPage.C1MultiPage", ClientID);
				list.Add(descriptor);
			}

			return list;
		}

		/// <summary>
		/// Get references for scripts to display correctly.
		/// </summary>
		/// <returns>
		/// For type <see cref="List<ScriptReference>"/> scripts.
		/// </returns>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> list = base.GetScriptReferences();
			ScriptReference reference = new ScriptReference("C1.Web.UI.Controls.C1MultiPage.Resources.C1MultiPageClient.js", "C1.Web.UI.Controls.3");
			reference.NotifyScriptLoaded = true;
			list.Add(reference);
			return list;
		}

        #endregion

        #region IPostBackDataHandler Members

        /// <summary>
        /// Processes postback data for the specified Web control associated 
        /// with the specified unique identifier.
        /// </summary>
        /// <param name="postDataKey">The key to use to get data from the collection</param>
        /// <param name="postCollection">Collection of postback data</param>
        /// <returns></returns>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
			// Always reports no change, so RaisePostDataChangedEvent is never called by the page.
			bool result = false;

			Hashtable jsonData = _jsonSerializableImpl.GetJsonData(postCollection);
			LoadClientData(jsonData);
			return result;
		}

        /// <summary>
        /// When implemented by a class, signals the server control to notify the
        ///     application that the state of the control has changed.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
        }
        #endregion

        #region IPostBackEventHandler Members

        /// <summary>
        /// When implemented by a class, enables a server control to process an 
        /// event raised when a form is posted to the server.
        /// </summary>
        /// <param name="eventArgument">A <see cref="T:System.String"/> that represents
        /// an optional event argument to be passed to the event handler.</param>
        public void RaisePostBackEvent(string eventArgument)
        {
			// The argument is the collection index to select. int.Parse throws on an empty or
			// non-numeric argument.
			int popupState = int.Parse(eventArgument);
			this.SelectedIndex = popupState;
        }
        #endregion

		#region add events
		/// <summary>
		/// Occurs before the SelectedIndex is changed.
		/// </summary>
		[C1Description("Occurs before the SelectedIndex is changed.")]
		public event CancelEventHandler BeforeSelectedIndexChange;

		/// <summary>
		/// Raises the BeforeSelectedIndexChange event.
		/// </summary>
		/// <param name="e">Occurs before the SelectedIndex is changed.</param>
		protected void OnBeforeSelectedIndexChange(CancelEventArgs e)
		{
			if (BeforeSelectedIndexChange != null)
			{
				BeforeSelectedIndexChange(this, e);
			}
		}

		/// <summary>
		/// occurs after the selected page view has changed (after the user clicks to advance to the next page or previous page)
		/// </summary>
		[C1Description("Occurs when the SelectedIndex is changed.")]
		public event EventHandler SelectedIndexChanged;
		/// <summary>
		/// Raises the SelectedIndexChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, e);
			}
		}

		#endregion

		#region Callback support

		/// <summary>
		/// Applies client state posted back as JSON. Keys are visited in hashtable order, so
		/// "VisibleIndex" is not guaranteed to run before or after "SelectedIndex"; whichever runs
		/// last decides the selection. Null data is ignored.
		/// </summary>
		internal void LoadClientData(Hashtable data)
		{
			if (data == null)
			{
				return;
			}
			foreach (string key in data.Keys)
            {
				if (key == "PageViews")
				{
					if (data["PageViews"] != null)
					{
						ArrayList dataAL = (ArrayList)data["PageViews"];
						for (int i = 0; i < dataAL.Count; i ++)
						{
							// Posted entries beyond the current panel count are dropped; entries
							// are matched to panels by position, not by ID.
							if (i >= PageViews.Count)
							{
								break;
							}
							if (dataAL[i] != null && PageViews[i] != null)
							{
								((C1PageView)PageViews[i]).LoadClientData((Hashtable)dataAL[i]);
							}
						}
					}
				}
				else if (key == "VisibleIndex")  //Set visible index property first
				{
					// The client sends the position among visible panels only. SetSelectedIndex
					// maps it back to a collection index: with panels [visible, hidden, visible],
					// visible index 1 becomes SelectedIndex 2.
					SetSelectedIndex((int)data[key]);
				}
				else 
				{
					// Only public properties marked with JsonAttribute are written back from the
					// client, so posted keys cannot reach other members by reflection.
					PropertyInfo prop = GetType().GetProperty(key);
					if (prop != null && prop.IsDefined(typeof(JsonAttribute), true))
					{
						// This compares boxed references, not values, so for value types it is
						// nearly always true and the setter runs. Setting SelectedIndex this way
						// still raises the change events only when the value differs.
						if (prop.GetValue(this, null) != data[key])
						{
							prop.SetValue(this, data[key], null);
						}
					}
				}
			}
		}

		#endregion
	}
}
