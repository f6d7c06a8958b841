using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing;
using System.Web;
using System.Web.Compilation;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using C1.Web.UI;

using C1.Web.UI.Localization;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using C1.Web.UI.Controls.C1Accordion;
using C1.Web.UI.Controls.C1Expander;

namespace C1.Web.UI.Controls.C1NavPanel
{
	#region C1NavPanel.

	/// <summary>
	/// The <see cref="C1NavPanel"/> represents a AJAX-enabled Web Accordion control.  
	/// </summary>
	[LicenseProviderAttribute()]
	[ParseChildren(true)]
	[ToolboxData("<{0}:C1NavPanel runat=\"server\" Width=\"300px\" Height=\"300px\"></{0}:C1NavPanel>")]
	[ToolboxBitmap(typeof(C1NavPanel), "C1NavPanel.png")]
	[Designer("C1.Web.UI.Design.C1NavPanelDesigner, C1.Web.UI.Design.3")]
    public class C1NavPanel : C1Accordion.C1Accordion
	{
		private C1NavPanelContentContainer _outlookUIContentContainer;
		private C1NavPanelResizer _outlookUIResizer;
		private C1AccordionOutlookUIMenu _outlookUIMenu;
		private C1AccordionOutlookUISettings _outlookUISettings;
		#region public

		/// <summary>
		/// Initializes a new instance of the <see cref="C1NavPanel"/> control.
		/// </summary>
		public C1NavPanel()
		{
		}

		/// <summary>
		/// Validate License.
		/// </summary>
		internal override void VerifyLicense()
		{
			C1.Util.Licensing.LicenseInfo info = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1NavPanel), this);

			// Local-host requests also count as licensed.
			this._productLicensed = (info.IsValid || info.IsLocalHost);
		}


		#region AnimationEasing

		/// <summary>
		/// Specifies easing of C1NavPanel animation.
		/// </summary>
		/// <value>
		/// The AnimationEasing property specifies easing of C1NavPanel animation.		
		/// </value>
		[NotifyParentProperty(true)]
		[Description("Specifies the transition for animation.")]
		[DefaultValue(Easing.Swing)]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, Easing.Swing)]
        [Category("Behavior")]
		public virtual Easing AnimationEasing
		{
			get
			{
				if (ViewState["AnimationEasing"] != null)
				{
					return (Easing)ViewState["AnimationEasing"];
				}
				else
				{
					return Easing.Swing;
				}
			}
			set
			{
				ViewState["AnimationEasing"] = value;
			}
		}
		#endregion

		#region ExpandEasing

		/// <summary>
		/// Specifies easing of C1NavPanel animation when expanding.
		/// </summary>
		/// <value>
		/// The ExpandAnimationEasing property specifies easing of C1NavPanel animation when expanding.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Easing ExpandEasing
		{
			get { return base.ExpandEasing; }
			// The setter is empty; the pane does not take separate expand and collapse easings,
			// and AnimationEasing is the one exposed.
			set { }
		}
		#endregion

		#region CollapseEasing

		/// <summary>
		/// Specifies easing of C1NavPanel animation when collapsing.
		/// </summary>
		/// <value>
		/// The CollapseEasing property specifies easing of C1NavPanel animation when collapsing.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Easing CollapseEasing
		{
			get { return base.CollapseEasing; }
			set { }
		}
		#endregion

		#region AutoSize

		/// <summary>
		/// The deafault value of the AutoSize is C1AccordionAutoSize.Fill.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(C1AccordionAutoSize.Fill)]
		[Json(false)]
		public override C1AccordionAutoSize AutoSize
		{
			get
			{
				// Fixed to Fill and the setter ignores input; CalculateFillSizeForExpandedPane
				// assumes the panes share the whole panel.
				return C1AccordionAutoSize.Fill;
			}
			set
			{
			}
		}
		#endregion

		#region Expand Direction
		/// <summary>
		/// The deafault value of the ExpandDirection is C1ExpandDirection.Bottom.
		/// </summary>
		[Browsable(false)]
		[Json(false)]
		[DefaultValue(C1ExpandDirection.Bottom)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override C1ExpandDirection ExpandDirection
		{
			get
			{
				// Always Bottom; the Outlook layout stacks headers and the setter has no effect.
				return C1ExpandDirection.Bottom;
			}
			set
			{
			}
		}
		#endregion

        #region Outlook UI

        /// <summary>
        /// Outlook user interface settings.
        /// </summary>
        /// <value>
        /// The <see cref="OutlookUISettings"/> property gets an instance of <see cref="C1AccordionOutlookUISettings"/> object that 
        /// contains all Outlook user interface settings.
        /// </value>
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Browsable(true)]
        [Description("Outlook user interface settings.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("OutlookUI")]
        [Json(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public C1AccordionOutlookUISettings OutlookUISettings
        {
            get
            {
                if (_outlookUISettings == null)
                {
                    _outlookUISettings = new C1AccordionOutlookUISettings();

                    // A settings object created after tracking began must start tracking at once,
                    // otherwise changes made now are missing from SaveViewState.
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_outlookUISettings).TrackViewState();
                    }
                }
                return _outlookUISettings;
            }
        }


        /// <summary>
        /// Gets client id of the C1Menu that used for Outlook user interface to hide/show additional buttons.
        /// </summary>
        /// <value>
        /// Client id of the C1Menu control that is generated automatically.
        /// </value>
        [Json(true, true, "")]
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Gets client id of the C1Menu that used for Outlook user interface to hide/show additional buttons.")]
        [DefaultValue("")]
        public string OutlookUIMenuID
        {
            get
            {
                // Empty until CreateChildControlsFromPanes has built the menu.
                if (OutlookUI && _outlookUIMenu != null)
                {
                    return _outlookUIMenu.ClientID;
                }
                return "";
            }
        }

        /// <summary>
        /// C1Menu that used for Outlook user interface to hide/show additional buttons.
        /// </summary>
        [Browsable(false)]
        [Description("C1Menu that used for Outlook user interface to hide/show additional buttons.")]
        public C1AccordionOutlookUIMenu OutlookUIMenu
        {
            get
            {
                if (_outlookUIMenu != null)
                {
                    return _outlookUIMenu;
                }
                return null;
            }
        }

        #endregion
		#endregion

		#region protected
		/// <summary>
		/// Create children control container and resizer.
		/// </summary>
		/// <param name="dataBinding">A Boolean value indicates whether the C1NavPanel embeds the data bound control. </param>
		protected override void CreateChildControlsFromPanes(bool dataBinding)
		{
			// The content container is added before the resizer and the panes, so it comes first
			// among Controls.
			_outlookUIContentContainer = new C1NavPanelContentContainer();
			this.Controls.Add(_outlookUIContentContainer);

			// The resizer is always created, even when it is not displayed, because OnRenderStart
			// sets its size without checking.
			_outlookUIResizer = new C1NavPanelResizer(this);

			if (OutlookUISettings.DisplayResizeHolder)
				this.Controls.Add(_outlookUIResizer);

			// Create panels
			base.CreateChildControlsFromPanes(dataBinding);
            // The menu is created after the base panes whether or not the bar is shown, for the
            // same reason as the resizer.
            _outlookUIMenu = new C1AccordionOutlookUIMenu(this);
			_outlookUIMenu.ID = "OutlookMenu";
			for (int i = 0; i < this.Panes.Count; i++)
			{
				ContentPanel content = this.Panes[i].ContentPanel;
				// Derives the content ID from the pane ID, so pane IDs must be unique for content
				// IDs to be unique.
				content.ID = this.Panes[i].ID + "_cnt";

				// In design mode only expanded panes' content goes into the container; at run time
				// every pane's content does.
				if (IsDesignMode)
				{
					if (this.Panes[i].Expanded)
						this._outlookUIContentContainer.Controls.Add(this.Panes[i].ContentPanel);
				}
				else
					this._outlookUIContentContainer.Controls.Add(this.Panes[i].ContentPanel);
			}
			if (OutlookUISettings.DisplayHiddenTopicsBar)
				this.Controls.Add(_outlookUIMenu);

		}

		/// <summary>
		/// Calculate the size of the C1NavPanel and child controls when performs a rendering procedure.
		/// </summary>
		/// <param name="writer">An object represent the HtmlTextWriter.</param>
		protected override void OnRenderStart(HtmlTextWriter writer)
		{
			// Calculate here
			if (this.DetermineOrientation() == Orientation.Vertical)
			{
				// In vertical layout the resizer and bar span the full width, and their height
				// comes from the settings. An empty HiddenTopicsBarSize falls back to the header
				// size.
				_outlookUIResizer.Width = this.Width;
				_outlookUIResizer.Height = OutlookUISettings.ResizeHolderSize;
				_outlookUIMenu.Width = this.Width;
				_outlookUIMenu.Height = (OutlookUISettings.HiddenTopicsBarSize.IsEmpty) ? this.DefaultHeaderSize : OutlookUISettings.HiddenTopicsBarSize;
			}
			else
			{
				_outlookUIResizer.Width = OutlookUISettings.ResizeHolderSize;
				_outlookUIResizer.Height = this.Height;
				_outlookUIMenu.Width = (OutlookUISettings.HiddenTopicsBarSize.IsEmpty) ? this.DefaultHeaderSize : OutlookUISettings.HiddenTopicsBarSize;
				_outlookUIMenu.Height = this.Height;
			}
			// Sizes must be set before the base render start, because it computes pane fill sizes
			// through GetOutlookUIControlsSize.
			base.OnRenderStart(writer);
		}


		/// <summary>
		/// Calculates the size for panes with Fill AutoSizeMode
		/// </summary>
		/// <param name="headersSize">The sum of the height of all pane headers</param>
		/// <param name="expandedPanes">The collection of all pane with AutoSizeMode mode, </param>
		/// <returns>
		/// The total size of the Expanded, having AutoSizeMode.Fill Panes. 
		/// </returns>
		protected override double CalculateFillSizeForExpandedPane(double headersSize, ArrayList expandedPanes)
		{
			if (this.DetermineOrientation() == Orientation.Vertical)
			{
				Unit navPanelHeight = this.Height;
				// Space left after the headers, resizer and bar is split evenly among the expanded
				// panes. Example: a 300px height with 90 of headers and 30 of controls gives 60
				// each for 3 panes. Unit.Value is used without checking its type, so percent sizes
				// are handled as plain numbers. With no expanded panes the double division gives
				// infinity or NaN, not an exception.
				return (navPanelHeight.Value - headersSize - GetOutlookUIControlsSize()) / expandedPanes.Count;
			}
			else
			{
				return (this.Width.Value - headersSize - GetOutlookUIControlsSize()) / expandedPanes.Count;
			}
		}

		/// <summary>
		/// Get the toolkit layout resource path.
		/// </summary>
		/// <returns></returns>
		protected override string GetCssLayoutResourcePath()
		{
			return "C1.Web.UI.Controls.C1NavPanel.Resources.C1NavPanel.css";
		}

		/// <summary>
		/// Get the C1NavPanel top selector css class name.
		/// </summary>
		/// <returns>The C1NavPanel top selector css class name.</returns>
		protected override string GetTopSelectorCssClassName()
		{
			return "C1NavPanel";
		}

		/// <summary>
		/// Get the C1NavPanel visual style css class name by current visual style name.
		/// </summary>
		/// <returns>The C1NavPanel visual style css class name.</returns>
		protected override string GetVisualStyleCssClassName()
		{
			string visualStyleCssClass = this.VisualStyle;
			// With no visual style, no style class is added.
			if (visualStyleCssClass == string.Empty)
			{
				return string.Empty;
			}
			return string.Format("C1NavPanel_{0}", visualStyleCssClass);
		}
		/// <summary>
		/// Create a C1NavPanelPane object.
		/// </summary>
		/// <returns>An instance of C1NavPanelPane.</returns>
		internal override C1AccordionPane CreateAccordionPane()
		{
			return new C1NavPanelPane(this);
		}

		/// <summary>
		/// Gets a collection of the ScriptDescriptor objects that represent the script controls.
		/// </summary>
		/// <returns>An System.Collections.Generic.IEnumerable of ScriptDescriptor objects.</returns>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> descriptors = new List<ScriptDescriptor>();

			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1NavPanel.C1NavPanel", this.ClientID);

			descriptors.Add(descriptor);

			return descriptors;
		}

		/// <summary>
		/// Gets a collection of the ScriptReference objects that represent the client script libraries.
		/// </summary>
		/// <returns>An System.Collections.Generic.IEnumerable of ScriptReference objects.</returns>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> references = base.GetScriptReferences();

			ScriptReference reference = new ScriptReference("C1.Web.UI.Controls.C1NavPanel.Resources.C1NavPanelClient.js", "C1.Web.UI.Controls.3");
			reference.NotifyScriptLoaded = true;

			references.Add(reference);

			return references;
		}
		/// <summary>
		/// Restores view-state information from a previous page request that was saved by the SaveViewState() method.
		/// </summary>
		/// <param name="savedState">An System.Object that represents the control state to be restored.</param>
		protected override void LoadViewState(object savedState)
		{
			// The layout is [base state, settings state]; it has to match what SaveViewState
			// writes.
			if (savedState != null)
			{
				object[] states = (object[])savedState;

				base.LoadViewState(states[0]);

				// Settings are created only when a saved state exists for them.
				if (states[1] != null)
					((IStateManager)this.OutlookUISettings).LoadViewState(states[1]);
			}
		}

		/// <summary>
		/// Saves any state that was modified after the TrackViewState() method was invoked.
		/// </summary>
		/// <returns>An System.Object that contains the current view state of the control.</returns>
		protected override object SaveViewState()
		{
			object[] states = new object[2];

			states[0] = base.SaveViewState();

			// Creating the settings here just to save them is avoided, leaving states[1] null.
			if (_outlookUISettings != null)
				states[1] = ((IStateManager)_outlookUISettings).SaveViewState();

			return states;
		}

		/// <summary>
		/// Causes the control to track changes to its view state so they can be stored in the object's System.Web.UI.Control.ViewState property.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			if (_outlookUISettings != null)
				((IStateManager)_outlookUISettings).TrackViewState();
		}
		#endregion

		#region internal
		internal override bool OutlookUI
		{
			get { return true; }
		}
		#endregion

		#region private
		/// <summary>
		/// Gets the size taken by the resize holder and the hidden topics bar.
		/// </summary>
		/// <returns></returns>
		private double GetOutlookUIControlsSize()
		{
			double size = 0;
			if (OutlookUI)
			{
				if (this.DetermineOrientation() == Orientation.Vertical)
				{
					if (OutlookUISettings.DisplayResizeHolder)
						size += (double)_outlookUIResizer.Height.Value;
					if (OutlookUISettings.DisplayHiddenTopicsBar)
						size += (double)_outlookUIMenu.Height.Value;
				}
				else
				{
					if (OutlookUISettings.DisplayResizeHolder)
						size += (double)_outlookUIResizer.Width.Value;
					if (OutlookUISettings.DisplayHiddenTopicsBar)
						size += (double)_outlookUIMenu.Width.Value;
				}
			}
			return size;
		}

		private int CalculateNavPanelPanes()
		{
			int cntNavPanelPane = 0;
			// Compares type names, not types, so subclasses with other names are not counted.
			for (int i = 0; i < this.Controls.Count; i++)
				if (this.Controls[i].GetType().Name == "C1NavPanelPane" || this.Controls[i].GetType().Name == "C1AccordionPane")
					cntNavPanelPane++;
			return cntNavPanelPane;
		}

		public override void EnsureChildControlsInternalEnd()
		{
			int ctlNavPanelPaneCount = CalculateNavPanelPanes();
			// If there are fewer pane controls than available panes, the child tree is rebuilt
			// from scratch. Clear also discards the container, resizer and menu, which
			// CreateChildControlsFromPanes then creates again.
			if (AvailablePanes.Count > ctlNavPanelPaneCount)
			{
				Controls.Clear();
				CreateChildControlsFromPanes(false);
			}
		}
		#endregion

	}
	#endregion

    public class C1NavPanelSerializer<TControl, TItem, TICollectionOwner> : C1BaseSerializer<TControl, TItem, TICollectionOwner>
    {
        public C1NavPanelSerializer(object obj) : base(obj)
        {
        }
    }
}
