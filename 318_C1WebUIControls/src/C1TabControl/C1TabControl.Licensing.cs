using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

using System.Collections.Specialized;
using System.Collections.Generic;
using System.Drawing.Design;

using C1.Util;
using C1.Util.Licensing;
using C1.Web.UI.Controls.Licensing;
using C1.Web.UI.Controls.C1TabControl;
using System.Web;
using C1.Web.UI.Localization;
using C1.Web.UI.Controls.C1TabStrip;
using C1.Web.UI.Controls.C1MultiPage;
namespace C1.Web.UI.Controls.C1TabControl
{
	/// <summary>
	/// Represents an ASP.NET server control must be licensed.
	/// </summary>
	[LicenseProvider()]
	[ParseChildren(true)]
	[Designer("C1.Web.UI.Design.C1TabControlDesigner, C1.Web.UI.Design.3")]
	[ToolboxData("<{0}:C1TabControl  width=300px height=250px runat=server></{0}:C1TabControl>")]
	[ToolboxBitmap(typeof(C1TabControl), "C1TabControl.png")]
	public class C1TabControl : C1ThemeableControl, INamingContainer, IPostBackEventHandler, IPostBackDataHandler
	{
		internal bool _productLicensed = false;
		/// <summary>
		/// Default constructor for the control.
		/// </summary>
		public C1TabControl()
		{
			// Sets the license flag that OnPreRender checks before rendering.
			VerifyLicense();
		}

		/// <summary>
		/// Used when the control is created with a key; the calling assembly takes part in the
		/// check.
		/// </summary>
		internal C1TabControl(string key)
		{
			LicenseInfo info = ProviderInfo.Validate(typeof(C1TabControl), this, System.Reflection.Assembly.GetCallingAssembly(), key);
			this._productLicensed = info.IsValid || info.IsLocalHost;
		}

		internal virtual void VerifyLicense()
		{
			LicenseInfo info = ProviderInfo.Validate(typeof(C1TabControl), this);
			this._productLicensed = info.IsValid || info.IsLocalHost;
		}

		private C1TabStrip.C1TabStrip _tabStrip;

		/// <summary>
		/// Gets a reference to <see cref="C1TabStrip"/> which represents tab strip in <see cref="C1TabControl"/>.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TabStrip.C1TabStrip TabStrip
		{
			get
			{
				// Reading this property before the children exist creates them and applies the
				// current state.
				if (_tabStrip == null)
				{
					InitTabAndPages(true);
				}
				return _tabStrip;
			}
		}

		private C1.Web.UI.Controls.C1MultiPage.C1MultiPage _multiPage;

		/// <summary>
		/// Gets a reference to <see cref="C1MultiPage"/> which represents pages in <see cref="C1TabControl"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Web.UI.Controls.C1MultiPage.C1MultiPage MultiPage
		{ 
			get {

				// Reading this property creates the children on first access, the same as
				// TabStrip.
				if (_multiPage == null)
				{
					InitTabAndPages(true);
				}
				return _multiPage;
			}
		}

		/// <summary>
		/// Gets the embedded visual styles.
		/// </summary>
		/// <value>An array of visual styles.</value>
		[Browsable(false)]
		[C1Description("C1TabControl.EmbeddedVisualStyles")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				return new string[] { "ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista" };
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the alignment of tabs
		/// in the tab strip.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue(TabAlignment.Left)]
		[C1Description("C1TabControl.Alignment")]
		public TabAlignment Alignment
		{
			get { 

				if (ViewState["Alignment"] == null) {
                    return TabAlignment.Left;
				}
				return (TabAlignment)ViewState["Alignment"];
			}
			set
			{
				ViewState["Alignment"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the direction of the UI.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue(TabDirection.Top)]
		[C1Description("C1TabControl.Direction")]
		public TabDirection Direction
		{
			get
			{
				if (ViewState["Direction"] == null)
				{
					return TabDirection.Top;
				}
				return (TabDirection)ViewState["Direction"];
			}
			set
			{
				ViewState["Direction"] = value;
			}
		}

		private ScrollBehaviorSettings _scrollSettings;

		/// <summary>
		/// Gets the <see cref="ScrollBehaviorSettings"/> object that contains settings
		/// for the scroll buttons behavior.
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ScrollBehaviorSettings ScrollSettings
		{
			get
			{
				// Created on first read. If ViewState is already being tracked, tracking starts on
				// the new object too, so changes made after this point are saved.
				if (_scrollSettings == null)
				{
					_scrollSettings = new ScrollBehaviorSettings();
					if ((this).IsTrackingViewState)
					{
						((IStateManager)_scrollSettings).TrackViewState();
					}
				}
				return _scrollSettings;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the text's the relative position
		/// in reference to an image.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue(TextImageRelation.ImageBeforeText)]
		[C1Description("C1TabControl.TextImageRelation")]
		public TextImageRelation TextImageRelation
		{
			get
			{
				if (ViewState["TextImageRelation"] == null)
				{
					return TextImageRelation.ImageBeforeText;
				}
				return (TextImageRelation)ViewState["TextImageRelation"];
			}
			set
			{
				ViewState["TextImageRelation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a post back to the server
		/// automatically occurs when a new tab is selected.
		/// </summary>
		[C1Category("Category.Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TabControl.AutoPostBack")]
		public bool AutoPostBack
		{
			get
			{
				if (ViewState["AutoPostBack"] == null)
				{
                    return false;
				}
				return (bool)ViewState["AutoPostBack"];
			}
			set
			{
				ViewState["AutoPostBack"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether it cause validation.
		/// </summary>
		[C1Category("Category.Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TabControl.CausesValidation")]
		public virtual bool CausesValidation
		{
			get
			{
				if (ViewState["CausesValidation"] == null)
				{
					return false;
				}
				return (bool)ViewState["CausesValidation"];
			}
			set
			{
				ViewState["CausesValidation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the name of the control's validation group.
		/// </summary>
		[C1Category("Category.Behavior")]
		[DefaultValue("")]
		[Bindable(true)]
		[C1Description("C1TabControl.ValidationGroup")]
		public string ValidationGroup
		{
			get
			{
				string s = (string)ViewState["ValidationGroup"];
				// A null entry is returned as an empty string.
				return s == null ? string.Empty : s;
			}
			set
			{
				ViewState["ValidationGroup"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the position of the currently
		/// selected tab in the tab strip.
		/// </summary>
		[C1Category("Category.Behavior")]
		[DefaultValue(0)]
		[C1Description("C1TabControl.SelectedIndex")]
		public int SelectedIndex
        {
			// An index stored earlier can point past the end after pages were removed or not
			// rebuilt. In that case the stored value is cleared and 0 is returned, so with 3 pages
			// a stored 5 reads back as 0. A negative stored value is returned unchanged.
			get {
				if (ViewState["SelectedIndex"] == null) {
					return 0;
				}
				int value = (int)ViewState["SelectedIndex"];
				if (value >= this.TabPages.Count)
				{
                    ViewState["SelectedIndex"] = null;
                    value = 0;
                }
            	return value;
            }
			// Storing and raising happen only when the value differs from the current one as read
			// through the getter. An out-of-range stored value therefore counts as 0 for this
			// comparison.
			set
			{
				// Negative or too large values are stored without checking. SelectedTabPage then
				// returns null for them, and the getter resets only values that are too large.
				if (value != this.SelectedIndex) {
				ViewState["SelectedIndex"] = value;
				this.OnSelectedIndexChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="C1TabPage"/> of the currently selected tab.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1TabPage SelectedTabPage
		{
			get
			{
				if (this.SelectedIndex < 0 || this.SelectedIndex >= this.TabPages.Count)
				{
					return null;
				}
				return (C1TabPage)this.TabPages[this.SelectedIndex];
			}
		}

		/// <summary>
		/// Gets the collection of <see cref="C1.Web.UI.Controls.C1TabControl.C1TabPage"/> objects.
		/// </summary>
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1TabPageCollection TabPages
		{
			get { 
				// The control collection itself is the page collection; CreateControlCollection
				// supplies this type, so the cast always holds.
				return (C1TabPageCollection)this.Controls;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether use embedded visual styles.
		/// </summary>
		/// <value>true if use the embedded visual styles; otherwise false.</value>
		[C1Category("Category.Appearance")]
		[C1Description("C1TabControl.UseEmbeddedVisualStyles")]
		[DefaultValue(true)]
		public override bool UseEmbeddedVisualStyles
		{
			get
			{
				return base.UseEmbeddedVisualStyles;
			}
			// The setter passes the value to children that already exist.
			// ApplyTabAndPageProperties copies it again from ViewState, which covers children
			// created later.
			set
			{
				if (_tabStrip != null)
				{
					_tabStrip.UseEmbeddedVisualStyles = value;
				}
				if (_multiPage != null)
				{
					_multiPage.UseEmbeddedVisualStyles = value;
				}
				base.UseEmbeddedVisualStyles = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the embedded visual style title attribute.
		/// </summary>
		/// <value>The value of the embedded visual style title attribute.</value>
		[Editor("C1.Web.UI.Design.UITypeEditors.C1VisualStyleUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Description("C1TabControl.VisualStyle")]
		[C1Category("Category.Appearance")]
		[DefaultValue("ArcticFox")]
		[Bindable(true)]
		[Json(true, true, "ArcticFox")]
		public override string VisualStyle
		{
			get
			{
				return base.VisualStyle;
			}
			// Children are updated only if they exist, and ApplyTabAndPageProperties reapplies the
			// stored style to children created later.
			set
			{
				if (_tabStrip != null)
				{
					_tabStrip.VisualStyle = value; 
				}
				if (_multiPage != null)
				{
					_multiPage.VisualStyle = value; 
				}
				base.VisualStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the theme resources path.
		/// </summary>
		/// <remarks>
		/// Use this property to modify the path of the theme css resource file.
		/// </remarks>
		[C1Description("C1TabControl.VisualStylePath")]
		[C1Category("Category.Appearance")]
		[Bindable(true)]
		public override string VisualStylePath
		{
			get
			{
				return base.VisualStylePath;
			}
			// Like VisualStyle, existing children get the path at once and new ones receive it
			// from ViewState later.
			set
			{
				if (_tabStrip != null)
				{
					_tabStrip.VisualStylePath = value;
				}
				if (_multiPage != null)
				{
					_multiPage.VisualStylePath = value;
				}
				base.VisualStylePath = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating the animation to use when switching views
		/// when the control is rendered in client-side mode.
		/// </summary>
		/// <value>a value indicating the animation to use when switching views.</value>
		[DefaultValue(PageSwitchEffect.Auto)]
		[C1Description("C1TabControl.Animation")]
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public PageSwitchEffect Animation
		{
			get
			{
				if (ViewState["Animation"] != null)
				{
					return ((PageSwitchEffect)(ViewState["Animation"]));
				}
				return PageSwitchEffect.Auto;
			}
			set
			{
				ViewState["Animation"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the duration of the animation when switching views
		/// when the control is rendered in client-side mode.
		/// </summary>
		/// <remarks>
		/// This value is a number of milliseconds to animate; values below 1 are ignored.
		/// The default value is 500 milliseconds.
		/// </remarks>
		[DefaultValue(500)]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		[C1Description("C1TabControl.Duration")]
		[NotifyParentProperty(true)]
		public int Duration
		{
			get
			{
				if (ViewState["Duration"] != null)
				{
					return ((int)(ViewState["Duration"]));
				}
				return 500;
			}
			set
			{
				// Values below 1 are ignored and the previous value stays, so 0 or -100 leave
				// Duration unchanged.
				if (value < 1)
				{
					return;
				}
				ViewState["Duration"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the easing function to use when animating views
		/// when the control is rendered in client-side mode.
		/// </summary>
		/// <value>The easing function to use when animating views.</value>
		[DefaultValue(Easing.Swing)]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		[C1Description("C1TabControl.Easing")]
		[NotifyParentProperty(true)]
		public Easing Easing
		{
			get
			{
				if (ViewState["Easing"] != null)
				{
					return ((Easing)(ViewState["Easing"]));
				}
				return Easing.Swing;
			}
			set
			{
				ViewState["Easing"] = value;
			}
		}

		#region methods

		/// <summary>
		/// Finds the location of TabPage which are find by specified text.
		/// </summary>
		/// <param name="text">The text</param>
		/// <returns></returns>
		public int FindTabPageByText(string text)
		{
			for (int i = 0; i < this.TabPages.Count; i++)
			{
				if (((C1TabPage)this.TabPages[i]).Text == text)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Finds the location of TabPage which are find by specified ID.
		/// </summary>
		/// <param name="id">The ID</param>
		/// <returns></returns>
		public int FindTabPageByID(string id)
		{
			for (int i = 0; i < this.TabPages.Count; i++)
			{
				if (((C1TabPage)this.TabPages[i]).ID == id)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Moves to the first Tab.
		/// </summary>
		public void MoveFirst()
		{
			// Does nothing when there are no pages or the first page is already selected, so no
			// change event fires.
			if (this.TabPages.Count > 0 && this.SelectedIndex != 0)
			{
				this.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Moves to the previous Tab.
		/// </summary>
		public void MovePrevious()
		{
			// Stops at 0, and setting the index raises SelectedIndexChanged.
			if (this.SelectedIndex > 0)
			{
				this.SelectedIndex -= 1;
			}
		}

		/// <summary>
		/// Moves to the next Tab.
		/// </summary>
		public void MoveNext()
		{
			// With no pages, Count - 1 is -1, so nothing moves.
			if (this.SelectedIndex < this.TabPages.Count - 1)
			{
				this.SelectedIndex += 1;
			}
		}

		/// <summary>
		/// Moves to the last Tab.
		/// </summary>
		public void MoveLast()
		{
			// With 4 pages the target index is 3; nothing happens when that page is already
			// selected or there are none.
			if (this.TabPages.Count > 0 && this.SelectedIndex != this.TabPages.Count - 1)
			{
				this.SelectedIndex = this.TabPages.Count - 1;
			}
		}

		/// <summary>
		/// Removes a specified <see cref="C1TabPage"/> from the tab control.
		/// </summary>
		/// <param name="index">Index of the tab page.</param>
		public void RemoveTabPage(int index)
		{
			// Removing a page before the selected one shifts the selected page down by one, so the
			// index is decremented to keep the same page selected. Removing the selected page
			// itself leaves the index unchanged, which then points at the page that followed it.
			// An index that is out of range is handled by the collection's RemoveAt.
			this.TabPages.RemoveAt(index);
			if (index < this.SelectedIndex)
			{
				// Math.Max keeps the result at 0 or above, for example selected 0 with removal at
				// -1 would not reach here since RemoveAt runs first.
				this.SelectedIndex = Math.Max(0, this.SelectedIndex - 1);
			}
		}

		#endregion


		#region overloaded methods
		/// <summary>
		/// Gets a collection of <see cref="ScriptDescriptor"/> objects that represent ECMAScript(JavaScript) client component
		/// descriptors for this server controls.
		/// </summary>
		/// <remarks>
		/// It's server controls responsibility to return collection of client component 
		/// descriptors for which corresponding ECMAScript(JavaScript) client component
		/// objects should be created on the page.
		/// When override this method in the derived class, make sure that it calls
		/// the one on the base class as well.
		/// </remarks>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			// Assumes the children exist, which OnPreRender guarantees before descriptors are
			// collected. Script components are created for the tab strip and the multipage, keyed
			// by their client IDs.
			List<ScriptDescriptor> scripts = base.GetScriptDescriptors();
			ScriptControlDescriptor stripBarScript = new ScriptControlDescriptor("C1.Web.UI.Controls.C1TabStrip.C1TabStrip", this._tabStrip.ClientID);
			scripts.Add(stripBarScript);

			ScriptControlDescriptor pagesScript = new ScriptControlDescriptor("C1.Web.UI.Controls.C1MultiPage.C1MultiPage", this._multiPage.ClientID);
			scripts.Add(pagesScript);
			return scripts;
		}
		#endregion

		#region IPostBackEventHandler Members

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
		}


		#endregion

		#region IPostBackDataHandler Members


		/// <summary>
		/// Rebuilds the children before they read their posted values, because on a postback they
		/// do not exist yet at this stage. Returning false means RaisePostDataChangedEvent is never
		/// requested, so selection changes are raised from LoadClientProperties instead.
		/// </summary>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			CreateTabAndPages();

			// Each child looks up its own posted value by its own ID, not by the key the page
			// passed in.
			this._tabStrip.LoadPostData(this._tabStrip.ID, postCollection);
			this._multiPage.LoadPostData(this._multiPage.ID, postCollection);
			this.LoadClientProperties();
			return false; //the first version PostDataChangedEvent isn't used. 
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

		#endregion

		#region  layout

		/// <summary>
		/// Gets or sets OnClientAfterTabSelect
		/// This is a client-side event that fires when a tab has been selected, and after a new multipage view has been displayed.
		/// </summary>
		[C1Description("C1TabControl.OnClientAfterTabSelect")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		public string OnClientAfterTabSelect
		{
			get
			{
				if (this.ViewState["OnClientAfterTabSelect"] == null)
				{
					return string.Empty;
				}
				return (string)this.ViewState["OnClientAfterTabSelect"];
			}
			set
			{
				// An empty string is stored as null, which removes it from ViewState and keeps the
				// child's own value.
				this.ViewState["OnClientAfterTabSelect"] = (value == string.Empty ? null : value);
			}
		}

		/// <summary>
		/// Gets or sets OnClientBeforeTabSelect
		/// This is a client-side event that fires when a tab has been selected, but before a new multipage view has been displayed.
		/// </summary>
		[C1Description("C1TabControl.OnClientBeforeTabSelect")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		public string OnClientBeforeTabSelect
		{
			get
			{
				if (this.ViewState["OnClientBeforeTabSelect"] == null)
				{
					return string.Empty;
				}
				return (string)this.ViewState["OnClientBeforeTabSelect"];
			}
			set
			{
				this.ViewState["OnClientBeforeTabSelect"] = (value == string.Empty ? null : value);
			}
		}


		/// <summary>
		/// Gets or sets OnClientTabUnSelect
		/// This is a client-side event that fires when a tab loses selection.
		/// </summary>
		[C1Description("C1TabControl.OnClientTabUnSelect")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		public string OnClientTabUnSelect
		{
			get
			{
				if (this.ViewState["OnClientTabUnSelect"] == null)
				{
					return string.Empty;
				}
				return (string)this.ViewState["OnClientTabUnSelect"];
			}
			set
			{
				this.ViewState["OnClientTabUnSelect"] = (value == string.Empty ? null : value);
			}
		}

		/// <summary>
		/// Gets or sets OnClientTabMouseEnter
		/// This is a client-side event that fires when the mouse enters a tab.
		/// </summary>
		[C1Description("C1TabControl.OnClientTabMouseEnter")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		public string OnClientTabMouseEnter
		{
			get
			{
				if (this.ViewState["OnClientTabMouseEnter"] == null)
				{
					return string.Empty;
				}
				return (string)this.ViewState["OnClientTabMouseEnter"];
			}
			set
			{
				this.ViewState["OnClientTabMouseEnter"] = (value == string.Empty ? null : value);
			}
		}


		/// <summary>
		/// Gets or sets OnClientTabMouseOut
		/// This is a client-side event that fires when the mouse leaves a tab.
		/// </summary>
		[C1Description("C1TabControl.OnClientTabMouseOut")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		public string OnClientTabMouseOut
		{
			get
			{
				if (this.ViewState["OnClientTabMouseOut"] == null)
				{
					return string.Empty;
				}
				return (string)this.ViewState["OnClientTabMouseOut"];
			}
			set
			{
				this.ViewState["OnClientTabMouseOut"] = (value == string.Empty ? null : value);
			}
		}

		#endregion

        #region event
		static readonly object BeforeSelectedIndexChangeEventKey = new object();

		/// <summary>
		/// Occurs before selected index change.
		/// </summary>
		[C1Description("C1TabControl.BeforeSelectedIndexChange")]
		public event System.ComponentModel.CancelEventHandler BeforeSelectedIndexChange
		{
			add { Events.AddHandler(BeforeSelectedIndexChangeEventKey, value); }
			remove { Events.RemoveHandler(BeforeSelectedIndexChangeEventKey, value); }
		}

		/// <summary>
		/// Raises the BeforeSelectedIndexChange event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected void OnBeforeSelectedIndexChange(System.ComponentModel.CancelEventArgs e)
		{
			System.ComponentModel.CancelEventHandler eh = Events[BeforeSelectedIndexChangeEventKey] as System.ComponentModel.CancelEventHandler;
			if (eh != null)
			{
				eh(this, e);
			}
		}

		static readonly object SelectedIndexChangedEventKey = new object();

		/// <summary>
		/// Occurs when selected index changed.
		/// </summary>
		[C1Description("C1TabControl.SelectedIndexChanged")]
		public event EventHandler SelectedIndexChanged
		{
			add { Events.AddHandler(SelectedIndexChangedEventKey, value); }
			remove { Events.RemoveHandler(SelectedIndexChangedEventKey, value); }
		}

		/// <summary>
		/// Raises the SelectedIndexChanged event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected void OnSelectedIndexChanged(EventArgs e)
		{
			EventHandler eh = Events[SelectedIndexChangedEventKey] as EventHandler;
			if (eh != null)
			{
				eh(this, e);
			}
		}
		#endregion

        #region protected

        /// <summary>
        /// Overridden. Raises the <see cref="Control.PreRender"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs"/> object that contains
        /// the event data.
        /// </param>
        protected override void OnPreRender(EventArgs e)
        {
			LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);

            base.OnPreRender(e);
			this.InitTabAndPages(false);

			if (!IsDesignMode)
			{
				ThemeHelper.RegisterRunTimeVisualStyle();
				// Registers the control for script output and asks for both post data and a raise
				// event on every request. Without RegisterRequiresPostBack, LoadPostData would not
				// be called, because no form field carries this control's own ID.
				CurrentScriptManager.RegisterScriptControl<C1TabControl>(this);

				if (Page != null)
				{
					this.Page.RegisterRequiresRaiseEvent(this);
					this.Page.RegisterRequiresPostBack(this);
				}
			}
			// The children are not in the control tree, so their PreRender work is started here by
			// hand.
			this._tabStrip.InternalOnPreRender(e);
			this._multiPage.InternalOnPreRender(e);
        }

		#endregion

		#region private
		/// <summary>
		/// Creates new children every time it is called and links each tab page to one page view by
		/// position. Tab i and PageView{i} must stay in the same order, because
		/// ApplyTabAndPageProperties pairs them by index.
		/// </summary>
		internal void CreateTabAndPages()
		{
			this._tabStrip = new C1.Web.UI.Controls.C1TabStrip.C1TabStrip("ttZzKzJ5mwNr/IihpBl2pA==");
			this._tabStrip.ID = "StripBar";
			this._tabStrip.AccessKey = this.AccessKey;

			this._multiPage = new C1.Web.UI.Controls.C1MultiPage.C1MultiPage("ttZzKzJ5mwNr/IihpBl2pA==");
			this._multiPage.ID = "Pages";
			this._multiPage.ParentId = this.ID;
			this._multiPage.ParentClientId = this.ClientID;
			this._multiPage.ShowToolBar = false;

			this._multiPage.CssClass = this.CssClass;

			// The children are not added to this control's collection, which holds only tab pages,
			// so Page and the naming container are set by hand.
			this._tabStrip.Page = this.Page;
			this._multiPage.Page = this.Page;

			this._tabStrip.MultiPage = this._multiPage;
			this._tabStrip.CssClass = this.CssClass;

			this._tabStrip._nameContainer = this;
			this._multiPage._nameContainer = this;

			for (int i = 0; i < this.TabPages.Count; i++)
			{
				C1TabPage tabPage = (C1TabPage)this.TabPages[i];

				C1Tab tab = new C1Tab();
				this._tabStrip.Tabs.Add(tab);

				C1PageView pageView = new C1PageView();
				// Page view IDs come from position only, for example the third page is PageView2.
				// Reordering pages changes which ID a page's content gets.
				pageView.ID = string.Format("PageView{0}", i.ToString());
				pageView._content = tabPage;
				// Carries the designer region marker from the tab page to its view so design-time
				// editing regions survive the wrapping.
				if (tabPage.Attributes[System.Web.UI.Design.DesignerRegion.DesignerRegionAttributeName] != null)
				{
					pageView.Attributes.Add(System.Web.UI.Design.DesignerRegion.DesignerRegionAttributeName, tabPage.Attributes[System.Web.UI.Design.DesignerRegion.DesignerRegionAttributeName]);
				}
				this._multiPage.PageViews.Add(pageView);
			}
		}

		/// <summary>
		/// Requires CreateTabAndPages to have run with the same page count, because tabs and views
		/// are read by index i. Only values explicitly present in ViewState are copied, so unset
		/// properties keep the children's own defaults.
		/// </summary>
		internal void ApplyTabAndPageProperties()
		{
			for (int i = 0; i < this.TabPages.Count; i++)
			{
				C1TabPage tabPage = (C1TabPage)this.TabPages[i];
				C1Tab tab = this._tabStrip.Tabs[i];
				tab.Text = tabPage.Text;
				tab.Value = tabPage.Value;
				tab.ToolTip = tabPage.ToolTip;
				// A page is enabled only when both it and this control are enabled.
				tab.Enabled = tabPage.Enabled && this.Enabled;

				tab.ImageUrl = tabPage.ImageUrl;
				tab.ForceNewLine = tabPage.ForceNewLine;
				tab.Visible = tabPage.Visible; //it is dynamic property


				C1PageView pageView = (C1.Web.UI.Controls.C1MultiPage.C1PageView)this._multiPage.PageViews[i];

				pageView.ScrollBars = tabPage.ScrollBars;
				pageView.Enabled = tabPage.Enabled && this.Enabled;
				pageView.Direction = tabPage.Direction;

				pageView.CssClass = tabPage.CssClass;
				pageView.Visible = tabPage.Visible; //it is dynamic property
				// An empty ContentUrl is never copied, so a view keeps a URL set earlier if the
				// page's value is cleared.
				if (!string.IsNullOrEmpty(tabPage.ContentUrl))
				{
					pageView.ContentUrl = tabPage.ContentUrl;
				}
			}


			if (ViewState["Direction"] != null)
			{
				this._tabStrip.Direction = (TabDirection)ViewState["Direction"];
			}

			if (_scrollSettings != null)
			{
				this._tabStrip.ScrollSettings.CloneFrom(_scrollSettings);
			}

			if (ViewState["UseEmbeddedVisualStyles"] != null)
			{
				this._tabStrip.UseEmbeddedVisualStyles = (bool)ViewState["UseEmbeddedVisualStyles"];
				this._multiPage.UseEmbeddedVisualStyles = (bool)ViewState["UseEmbeddedVisualStyles"];
			}
			if (ViewState["VisualStyle"] != null)
			{
				this._tabStrip.VisualStyle = (string)ViewState["VisualStyle"];
				this._multiPage.VisualStyle = (string)ViewState["VisualStyle"];
			}

			if (ViewState["VisualStylePath"] != null)
			{
				this._tabStrip.VisualStylePath = (string)ViewState["VisualStylePath"];
				this._multiPage.VisualStylePath = (string)ViewState["VisualStylePath"];
			}

			// Reads the raw ViewState value rather than the SelectedIndex getter, so an
			// out-of-range stored index reaches the children unchanged.
			if (this.ViewState["SelectedIndex"] != null)
			{
				this._tabStrip.SelectedIndex = (int)ViewState["SelectedIndex"];
				this._multiPage.SetSelectedIndex((int)ViewState["SelectedIndex"]);
			}

			if (ViewState["Alignment"] != null)
			{
				this._tabStrip.Alignment = (TabAlignment)ViewState["Alignment"];
			}


			if (ViewState["OnClientAfterTabSelect"] != null)
			{
				this._tabStrip.OnClientAfterTabSelect = (string)ViewState["OnClientAfterTabSelect"];
			}

			if (ViewState["OnClientBeforeTabSelect"] != null)
			{
				this._tabStrip.OnClientBeforeTabSelect = (string)ViewState["OnClientBeforeTabSelect"];
			}
			if (ViewState["OnClientTabUnSelect"] != null)
			{
				this._tabStrip.OnClientTabUnSelect = (string)ViewState["OnClientTabUnSelect"];
			}
			if (ViewState["OnClientTabMouseEnter"] != null)
			{
				this._tabStrip.OnClientTabMouseEnter = (string)ViewState["OnClientTabMouseEnter"];
			}
			if (ViewState["OnClientTabMouseOut"] != null)
			{
				this._tabStrip.OnClientTabMouseOut = (string)ViewState["OnClientTabMouseOut"];
			}

			if (ViewState["TextImageRelation"] != null)
			{
				this._tabStrip.TextImageRelation = (TextImageRelation)ViewState["TextImageRelation"];
			}

			if (ViewState["CausesValidation"] != null)
			{
				this._tabStrip.CausesValidation = (bool)ViewState["CausesValidation"];
			}

			if (ViewState["ValidationGroup"] != null)
			{
				this._tabStrip.ValidationGroup = (string)ViewState["ValidationGroup"];
			}

			// AutoPostBack is applied to the multipage, not the tab strip.
			if (ViewState["AutoPostBack"] != null)
			{
				this._multiPage.AutoPostBack = (bool)ViewState["AutoPostBack"];
			}

			if (ViewState["Animation"] != null)
			{
				this._multiPage.Animation = (PageSwitchEffect)ViewState["Animation"];
			}

			if (ViewState["Duration"] != null)
			{
				this._multiPage.Duration = (int)ViewState["Duration"];
			}
			if (ViewState["Easing"] != null)
			{
				this._multiPage.Easing = (Easing)ViewState["Easing"];
			}
        }

		/// <summary>
		/// Runs during post data loading, after the tab strip has read the browser's selection.
		/// Server handlers get a chance to cancel before the change is accepted. Cancelling pushes
		/// the old index back into both children so the page renders the previous tab again.
		/// </summary>
		private void LoadClientProperties()
		{
			if (this._tabStrip.SelectedIndex == this.SelectedIndex)
			{
				return;
			}
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
			this.OnBeforeSelectedIndexChange(e);
			if (e.Cancel)
			{
				this.TabStrip.SelectedIndex = this.SelectedIndex;
				this.MultiPage.SelectedIndex = this.SelectedIndex;
				return;
			}
			// Goes through the SelectedIndex setter, so SelectedIndexChanged fires only when the
			// posted index differs from the stored one.
			this.SelectedIndex = this._tabStrip.SelectedIndex;
		}

		/// <summary>
		/// Builds the child strip and multipage when asked or when none exist yet, then always
		/// copies this control's state onto them. Callers that pass true throw away any existing
		/// children, so state set directly on the old children is lost and only what this control
		/// holds in ViewState is reapplied.
		/// </summary>
		internal void InitTabAndPages(bool forceCreate)
		{
			//just create new tabSrtip successfully will not ensure tab be created successfully! It needs viewstate to get it back.

			if (forceCreate || this._tabStrip == null)
			{
				this.CreateTabAndPages();
			}

			this.ApplyTabAndPageProperties();
		}

		/// <summary>
		/// Get Control Css Class for render.
		/// </summary>
		/// <returns>Control Css Class for render.</returns>
		protected virtual string GetControlCssClass()
		{
			// generate CssClass for control element.
			string controlCssClass = "C1TabControl";

			if (this.VisualStyle != "")
			{
				controlCssClass = controlCssClass + "_" + this.VisualStyle;
			}

			//Wijmo Needs.
			controlCssClass = controlCssClass + " " + controlCssClass;

			switch (this.Direction)
			{
				case TabDirection.Top:
					controlCssClass += "_C1Top";
					break;
				case TabDirection.Right:
					controlCssClass += "_C1Right";
					break;
				case TabDirection.Bottom:
					controlCssClass += "_C1Bottom";
					break;
				case TabDirection.Left:
					controlCssClass += "_C1Left";
					break;
			}
			controlCssClass = controlCssClass + " " + this.CssClass;
			controlCssClass = controlCssClass.Trim();
			return controlCssClass;
		}
		#endregion

		#region render
		/// <summary>
		/// Renders <see cref="C1TabControl"/> control to the specified HTML writer.
		/// </summary>
		/// <param name="writer">System.Web.UI.HtmlTextWriter that represents 
		/// the output stream to render HTML content on the client.
		/// </param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (this.Page != null)
			{
				this.Page.VerifyRenderingInServerForm(this);
			}
			LicCheck.RenderLicenseWebComment(writer, this.IsDesignMode);
			if (base.DesignMode)
			{
				this.InitTabAndPages(true);
			}
			// CssClass is saved here and written back after rendering, so it reads the same value
			// after rendering as before.
			string cssClass = this.CssClass;

			// render main div.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetControlCssClass());

			// Top and bottom layouts put size on the outer div. Left and right layouts put only
			// the height there and size the page cell instead, so the width applies to the content
			// area and not to the strip.
			if (this.Direction == TabDirection.Top || this.Direction == TabDirection.Bottom)
			{
				if (!this.Width.IsEmpty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
				}

				if (!this.Height.IsEmpty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Div);

				// Document order decides placement: strip first for Top, views first for Bottom.
				if (this.Direction == TabDirection.Top)
				{
					this._tabStrip.RenderControl(writer);
					this._multiPage.RenderControl(writer);
				}
				else
				{
					this._multiPage.RenderControl(writer);
					this._tabStrip.RenderControl(writer);
				}

				if (this.IsDesignMode)
				{
					ThemeHelper.RenderDesignTimeVisualStyle(writer);
				}
				writer.RenderEndTag();
			}
			else
			{
				// Overflow is made visible on the outer div, which holds the strip and page cells
				// for left and right tabs.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "visible");
				if (!this.Height.IsEmpty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
				}

				writer.RenderBeginTag(HtmlTextWriterTag.Div);

				if (this.Direction == TabDirection.Left)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1StripCell");
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					this._tabStrip.RenderControl(writer);
					writer.RenderEndTag();

					if (!this.Height.IsEmpty)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
					}
					if (!this.Width.IsEmpty)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
					}
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1PageCell");
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					this._multiPage.RenderControl(writer);
					writer.RenderEndTag();
				}
				else
				{
					if (!this.Height.IsEmpty)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
					}
					if (!this.Width.IsEmpty)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
					}
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1PageCell");
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					this._multiPage.RenderControl(writer);
					writer.RenderEndTag();

					writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1StripCell");
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					this._tabStrip.RenderControl(writer);
					writer.RenderEndTag();
				}

				if (this.IsDesignMode)
				{
					ThemeHelper.RenderDesignTimeVisualStyle(writer);
				}
				writer.RenderEndTag();
			}
			this.CssClass = cssClass;
			if (!this.IsDesignMode)
			{
				CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}
		#endregion

        /// <summary>
        /// Makes every child added to this control go into a C1TabPageCollection, which TabPages
        /// relies on.
        /// </summary>
        protected override ControlCollection CreateControlCollection()
        {
            return new C1TabPageCollection(this);
        }
    }
}
