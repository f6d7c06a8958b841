/*
 * Implements a server-side ASP.NET progress bar that keeps its settings in ViewState and trades
 * state with a client script through a JSON data field. Property setters write to ViewState and,
 * in the designer, reset ChildControlsCreated so the next render rebuilds the child tree.
 * CreateChildControls builds a rounded-corner root holding a backcloth panel (back label,
 * progress, front label) plus a hidden iframe. OnInit registers the control for postback data,
 * OnPreRender checks the license and registers styles and the script control, and Render writes
 * the markup, the JSON field and the script descriptors. On postback, LoadPostData either streams
 * a scripted run task into the iframe or copies posted values back into the properties.
 */
namespace C1.Web.UI.Controls.C1ProgressBar
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.IO;
	using System.Security.Permissions;
	using System.Threading;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using C1.Web.UI;
	using C1.Web.UI.Controls;
	using C1.Web.UI.Controls.Licensing;
	using C1.Web.UI.Localization;
	using C1.Util.Licensing;
	using DrawingImage = System.Drawing.Image;
	
	/// <summary>
	/// Progress bar control rendered as a div; it acts as a naming container, serializes its
	/// JsonAttribute-marked properties for the client, and receives posted data through
	/// IPostBackDataHandler.
	/// </summary>
	[Designer("C1.Web.UI.Design.C1ProgressBarDesigner, C1.Web.UI.Design.3")]
	[ToolboxBitmap(typeof(C1ProgressBar), "C1ProgressBar.png"), ToolboxData("<{0}:C1ProgressBar runat=server></{0}:C1ProgressBar>")]
	[LicenseProvider]
	public class C1ProgressBar : C1ThemeableControl, INamingContainer, C1.Web.UI.Interfaces.IC1Serializable, IPostBackDataHandler
	{
		#region constant
		/// <summary>
		/// Suffixes appended to the visual style class by DetermineCompoundCssClass, e.g.
		/// "C1ProgressBar_Vista" plus this gives "C1ProgressBar_Vista-C1Horizontal".
		/// </summary>
		private const string CONST_CSS_C1HORIZONTAL = "-C1Horizontal";
		private const string CONST_CSS_C1VERTICAL = "-C1Vertical";
		private const string CONST_CSS_C1DISABLED = "C1Disabled";
		/// <summary>
		/// Fallback class returned by GetVisualStyleCssClassName when VisualStyle is an empty
		/// string.
		/// </summary>
		private const string CONST_CSS_PROGRESSBAR = "C1ProgressBar_ArcticFox";
		/// <summary>
		/// Class names for the child panels built in CreateBackcloth and its helpers; they share
		/// the "C1pb" prefix that is also set as ClassPrefix on the rounded-corner root.
		/// </summary>
		private const string CONST_CSS_BACKCLOTH = "C1pbBackcloth";
		private const string CONST_CSS_BACKLABELAREA = "C1pbBacklabelArea";
		private const string CONST_CSS_BACKLABEL = "C1pbBacklabel";
		private const string CONST_CSS_PROGRESS = "C1pbProgress";
		private const string CONST_CSS_FRONTLABELAREA = "C1pbFrontlabelArea";
		private const string CONST_CSS_FRONTLABEL = "C1pbFrontlabel";
		#endregion

		#region json
		/// <summary>
		/// Created once in the constructor with this control as both arguments; Render uses it to
		/// write the JSON data field and LoadPostData uses it to read the posted data back.
		/// </summary>
		private C1.Web.UI.Interfaces.JsonSerializableHelper _JsonSerializableImpl;
		#endregion

		#region old license constant
		/// <summary>
		/// True when the license is valid or the request is local; OnPreRender hands it to the
		/// license check on every render.
		/// </summary>
		private bool _productLicensed;
		#endregion

		#region constructor
		public C1ProgressBar() :
			base()
		{
			// Validation runs in the constructor, so every instance, at design time or run time,
			// is checked before any property is set.
			LicenseInfo info = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ProgressBar), this);
			_productLicensed = info.IsValid || info.IsLocalHost;

			// json
			_JsonSerializableImpl = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);

			// default value
			this.Width = Unit.Parse("200");		/*DefaultValue*/
			// These constructor values equal the DefaultValue attributes on the overrides, so the
			// designer sees them as unchanged and does not persist them into the markup.
			this.Height = Unit.Parse("24");		/*DefaultValue*/
			// Same "{1}%" default as LabelFormatString; this class does no formatting of either
			// string on the server.
			this.ToolTip = "{1}%";				/*DefaultValue*/
		}
		#endregion

		#region public properties
		/// <summary>
		/// The setter flags a rebuild before storing, because CreateBackcloth and CreateProgress
		/// copy Height into child panels when the tree is next built.
		/// </summary>
		[DefaultValue(typeof(Unit), "24"), JsonAttribute(true), RefreshProperties(RefreshProperties.All)]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				NotifyToCreateChildControls();
				base.Height = value;
			}
		}

		/// <summary>
		/// Width is copied into the backcloth and, for vertical bars, into the progress panel, so
		/// changes must also trigger a design-time rebuild.
		/// </summary>
		[DefaultValue(typeof(Unit), "200"), JsonAttribute(true), RefreshProperties(RefreshProperties.All)]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				NotifyToCreateChildControls();
				base.Width = value;
			}
		}

		/// <summary>
		/// Overridden only to attach the default and attributes; storage stays in the base ToolTip.
		/// </summary>
		[DefaultValue("{1}%"), JsonAttribute(true)]
		[C1Description("C1ProgressBar.ToolTip", "String that will be used as a format for the progress bar labels.six different values may be inserted in C# style string formatting: {0} or {ProgressValue} - Current Progress Value, {1} or {PercentProgress}- Current Percent Progress, {2} or {RemainingProgress}- Remaining progress to be completed, {3} or {PercentageRemaining}- Percentage remaining, {4} or {Min}- Minimum value, {5} or {Max}- Maximum value.")]
		public override string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}

		#region Appearance category properties
		[C1Description("C1ProgressBar.IndicatorImage", "Gets or sets the URL of the image for the progress indicator.")]
		[Editor("System.Web.UI.Design.ImageUrlEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[JsonAttribute(true)]
		[C1Category("Category.Appearance")]
		public string IndicatorImage
		{
			get
			{
				// Returns an empty string when unset; server code in this class never reads the
				// image, it is only carried as a JsonAttribute property.
				object value = this.ViewState["IndicatorImage"];
				if (value == null)
				{
					return String.Empty;		/*DefaultValue*/
				}
				return (string)this.ViewState["IndicatorImage"];
			}
			set
			{
				NotifyToCreateChildControls();
				this.ViewState["IndicatorImage"] = value;
			}
		}

		[DefaultValue(1), JsonAttribute(true)]
		[C1Description("C1ProgressBar.IndicatorIncrement", "Gets or sets the minimum incrementing width (in pixel) of the indicator image when the indicator is advancing to a new position.")]
		[C1Category("Category.Appearance")]
		public int IndicatorIncrement
		{
			get
			{
				// Unlike most setters here, setting IndicatorIncrement does not flag a rebuild,
				// since no child control depends on it.
				object value = this.ViewState["IndicatorIncrement"];
				if (value == null)
				{
					return 1;					/*DefaultValue*/
				}
				return (int)this.ViewState["IndicatorIncrement"];
			}
			set
			{
				this.ViewState["IndicatorIncrement"] = value;
			}
		}
		#endregion

		#region Layout category properties
		[C1Description("C1ProgressBar.LabelFormatString", "String that will be used as a format for the progress bar labels.six different values may be inserted in C# style string formatting: {0} or {ProgressValue} - Current Progress Value, {1} or {PercentProgress}- Current Percent Progress, {2} or {RemainingProgress}- Remaining progress to be completed, {3} or {PercentageRemaining}- Percentage remaining, {4} or {Min}- Minimum value, {5} or {Max}- Maximum value.")]
		[DefaultValue("{1}%"), JsonAttribute(true)]
		[C1Category("Category.Layout")]
		public string LabelFormatString
		{
			get
			{
				// Unset returns "{1}%"; placeholder substitution is not done anywhere in this
				// class.
				object value = this.ViewState["LabelFormatString"];
				if (value == null)
				{
					return "{1}%";				/*DefaultValue*/
				}
				return (string)this.ViewState["LabelFormatString"];
			}
			set
			{
				NotifyToCreateChildControls();
				this.ViewState["LabelFormatString"] = value;
			}
		}

		[C1Description("C1ProgressBar.LabelAlign", "Positioning of the label within the progress bar.")]
		[DefaultValue(ProgressBarLabelAlign.LeftOrTop), JsonAttribute(true)]
		[C1Category("Category.Layout")]
		public ProgressBarLabelAlign LabelAlign
		{
			get
			{
				// Stored only; no server-side layout code reads LabelAlign.
				object value = this.ViewState["LabelAlign"];
				if (value == null)
				{
					return ProgressBarLabelAlign.LeftOrTop;		/*DefaultValue*/
				}
				return (ProgressBarLabelAlign)this.ViewState["LabelAlign"];
			}
			set
			{
				NotifyToCreateChildControls();
				this.ViewState["LabelAlign"] = value;
			}
		}

		[C1Description("C1ProgressBar.FillDirection", "Gets or sets the direction that the progress bar will fill.")]
		[DefaultValue(ProgressBarFillDirection.FromLeftOrTop), JsonAttribute(true)]
		[C1Category("Category.Layout")]
		public ProgressBarFillDirection FillDirection
		{
			get
			{
				// Read by CreateProgress at design time only, to anchor the filled panel at the
				// start or the end edge.
				object value = this.ViewState["FillDirection"];
				if (value == null)
				{
					return ProgressBarFillDirection.FromLeftOrTop;	/*DefaultValue*/
				}
				return (ProgressBarFillDirection)this.ViewState["FillDirection"];
			}
			set
			{
				NotifyToCreateChildControls();
				this.ViewState["FillDirection"] = value;
			}
		}

		[C1Description("C1ProgressBar.Orientation", "The direction in which control is laid out.")]
		[DefaultValue(System.Web.UI.WebControls.Orientation.Horizontal), JsonAttribute(true), RefreshProperties(RefreshProperties.All)]
		[C1Category("Category.Layout")]
		public System.Web.UI.WebControls.Orientation Orientation
		{
			get
			{
				// Drives which dimension CreateProgress copies, which length GetScrollableLength
				// measures, and which CSS suffix DetermineCompoundCssClass adds.
				object value = this.ViewState["Orientation"];
				if (value == null)
				{
					return System.Web.UI.WebControls.Orientation.Horizontal;	/*DefaultValue*/
				}
				return (System.Web.UI.WebControls.Orientation)this.ViewState["Orientation"];
			}
			set
			{
				NotifyToCreateChildControls();
				this.ViewState["Orientation"] = value;
			}
		}
		#endregion

		#region Data category properties
		[C1Description("C1ProgressBar.MaximumValue", "Gets or sets the maximum value of C1ProgressBar.")]
		[DefaultValue(100), JsonAttribute(true)]
		[C1Category("Category.Data")]
		public int MaximumValue
		{
			get
			{
				object value = this.ViewState["MaximumValue"];
				if (value == null)
				{
					return 100;					/*DefaultValue*/
				}
				return (int)this.ViewState["MaximumValue"];
			}
			set
			{
				// Maximum must stay strictly above the current minimum (stored or the implicit 0);
				// with minimum 0, setting 0 or -5 throws, so to use a negative range set
				// MinimumValue first, e.g. -10, then MaximumValue -5.
				if (value <= this.MinimumValue)
				{
					throw new Exception("MaximumValue of C1ProgressBar can't be less than or equal to MinimumValue");
				}

				NotifyToCreateChildControls();
				this.ViewState["MaximumValue"] = value;
			}
		}

		[C1Description("C1ProgressBar.MinimumValue", "Gets or sets the minimum value of C1ProgressBar.")]
		[DefaultValue(0), JsonAttribute(true)]
		[C1Category("Category.Data")]
		public int MinimumValue
		{
			get
			{
				object value = this.ViewState["MinimumValue"];
				if (value == null)
				{
					return 0;					/*DefaultValue*/
				}
				return (int)this.ViewState["MinimumValue"];
			}
			set
			{
				// The check is skipped while MaximumValue has never been stored, so a minimum is
				// then accepted without comparing it to the implicit 100.
				if (this.ViewState["MaximumValue"] != null && value >= this.MaximumValue)
				{
					throw new Exception("MinimumValue of C1ProgressBar can't be more than or equal to MaximumValue");
				}

				NotifyToCreateChildControls();
				this.ViewState["MinimumValue"] = value;
			}
		}

		[C1Description("C1ProgressBar.Value", "Gets or sets the value of C1ProgressBar.")]
		[DefaultValue(0), JsonAttribute(true)]
		[C1Category("Category.Data")]
		public int Value
		{
			get
			{
				object value = this.ViewState["Value"];
				if (value == null)
				{
					return 0;					/*DefaultValue*/
				}
				return (int)this.ViewState["Value"];
			}
			set
			{
				// Value is stored as given, with no range check; GetCurrentValue clamps it into
				// [MinimumValue, MaximumValue] only when the design-time width is computed.
				NotifyToCreateChildControls();
				this.ViewState["Value"] = value;
			}
		}
		#endregion

		[C1Description("C1ProgressBar.AnimationDelay", "Delay in milliseconds before the value of the progress bar is changing.")]
		[DefaultValue(0), JsonAttribute(true)]
		[C1Category("Category.Appearance")]
		public int AnimationDelay
		{
			get
			{
				object value = this.ViewState["AnimationDelay"];
				if (value == null)
				{
					return 0;					/*DefaultValue*/
				}
				return (int)this.ViewState["AnimationDelay"];
			}
			set
			{
				// Negative delays throw; zero is allowed. The setter does not flag a rebuild
				// because no child control depends on animation settings.
				if (value < 0)
				{
					throw new Exception("Out Of Range");
				}

				this.ViewState["AnimationDelay"] = value;
			}
		}

		[C1Description("C1ProgressBar.AnimationDuration", "Define how long (in milliseconds) the animation of the progress will run.")]
		[DefaultValue(100), JsonAttribute(true)]
		[C1Category("Category.Appearance")]
		public int AnimationDuration
		{
			get
			{
				object value = this.ViewState["AnimationDuration"];
				if (value == null)
				{
					return 100;					/*DefaultValue*/
				}
				return (int)this.ViewState["AnimationDuration"];
			}
			set
			{
				// Same rule as AnimationDelay: negative throws, zero passes.
				if (value < 0)
				{
					throw new Exception("Out Of Range");
				}

				this.ViewState["AnimationDuration"] = value;
			}
		}

		[C1Description("C1ProgressBar.Easing", "The easing that is applied to the animation.")]
		[DefaultValue(Easing.EaseOutBack), JsonAttribute(true)]
		[C1Category("Category.Appearance")]
		public Easing Easing
		{
			get
			{
				// Unset returns EaseOutBack, matching the DefaultValue attribute.
				object value = this.ViewState["Easing"];
				if (value == null)
				{
					return Easing.EaseOutBack;		/*DefaultValue*/
				}
				return (Easing)this.ViewState["Easing"];
			}
			set
			{
				this.ViewState["Easing"] = value;
			}
		}

		[DefaultValue("~/C1Controls/C1ProgressBar/VisualStyle")]
		public override string VisualStylePath
		{
			get
			{
				// Overridden only to declare the default path for the designer; behaviour stays in
				// the base class.
				return base.VisualStylePath;
			}
			set
			{
				base.VisualStylePath = value;
			}
		}

		[DefaultValue("ArcticFox")]
		[Bindable(true)]
		[C1Description("C1ProgressBar.VisualStyle", "The visual style name used by the control.")]
		[C1Category("Category.Appearance"), JsonAttribute(true)]
		[Layout(LayoutType.Appearance)]
		public override string VisualStyle
		{
			get
			{
				return base.VisualStyle;
			}
			set
			{
				// The new value is stored before the rebuild flag is set;
				// GetVisualStyleCssClassName turns it into the outer CSS class at render time.
				base.VisualStyle = value;
				NotifyToCreateChildControls();
			}
		}

		[JsonAttribute(true)]
		public override bool UseEmbeddedVisualStyles
		{
			get
			{
				// Overridden only to mark it for JSON serialization.
				return base.UseEmbeddedVisualStyles;
			}
			set
			{
				base.UseEmbeddedVisualStyles = value;
			}
		}

		public override string[] EmbeddedVisualStyles
		{
			get
			{
				// A new array of five names on every call; "ArcticFox" matches the VisualStyle
				// default and the fallback class name.
				return new string[]
				{
					"ArcticFox", 
					"Office2007Black", 
					"Office2007Blue", 
					"Office2007Silver", 
					"Vista", 
				};
			}
		}
		#endregion

		#region Protected properties
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				// The outer element is a div; AddAttributesToRender writes its class and
				// attributes.
				return HtmlTextWriterTag.Div;
			}
		}
		#endregion

		#region Public properties over-rided from base class
		[Layout(LayoutType.Behavior)]
		[C1Description("C1ProgressBar.Enabled", "Gets or sets if C1ProgressBar is Enabled.")]
		[C1Category("Category.Behavior"), JsonAttribute(true)]
		public override bool Enabled
		{
			get
			{
				// Overridden to expose it for layout and JSON; LoadPostData may also set it from
				// posted data.
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}
		#endregion

		#region Control events
		[C1Description("C1ProgressBar.OnClientBeforeProgressChanging", "Raised before the value of the progress bar has been changing.")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[ClientSideHandlerArgs("sender, eventargs"), JsonAttribute(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		public string OnClientBeforeProgressChanging
		{
			get
			{
				// Each client event property below stores a handler string in ViewState and
				// returns an empty string when unset; the server never invokes these handlers.
				if (this.ViewState["OnClientBeforeProgressChanging"] != null)
				{
					return (string)this.ViewState["OnClientBeforeProgressChanging"];
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				this.ViewState["OnClientBeforeProgressChanging"] = value;
			}
		}

		[C1Description("C1ProgressBar.OnClientProgressChanging", "Raised when the value of progress bar has been changing.")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[ClientSideHandlerArgs("sender, eventargs"), JsonAttribute(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		public string OnClientProgressChanging
		{
			get
			{
				if (this.ViewState["OnClientProgressChanging"] != null)
				{
					return (string)this.ViewState["OnClientProgressChanging"];
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				this.ViewState["OnClientProgressChanging"] = value;
			}
		}

		[C1Description("C1ProgressBar.OnClientProgressChanged", "Raised when the value of progress bar has been changed.")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[ClientSideHandlerArgs("sender, eventargs"), JsonAttribute(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		public string OnClientProgressChanged
		{
			get
			{
				if (this.ViewState["OnClientProgressChanged"] != null)
				{
					return (string)this.ViewState["OnClientProgressChanged"];
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				this.ViewState["OnClientProgressChanged"] = value;
			}
		}

		[C1Description("C1ProgressBar.OnClientClick", "Raised when the progress bar has been clicked.")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[ClientSideHandlerArgs("sender, eventargs"), JsonAttribute(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		public string OnClientClick
		{
			get
			{
				if (this.ViewState["OnClientClick"] != null)
				{
					// Like the other client event properties, changing it does not rebuild child
					// controls, as no child depends on it.
					return (string)this.ViewState["OnClientClick"];
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				this.ViewState["OnClientClick"] = value;
			}
		}

		[C1Description("C1ProgressBar.OnClientMouseDown", "Raised when the mouse is down on the progress bar.")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[ClientSideHandlerArgs("sender, eventargs"), JsonAttribute(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		public string OnClientMouseDown
		{
			get
			{
				if (this.ViewState["OnClientMouseDown"] != null)
				{
					return (string)this.ViewState["OnClientMouseDown"];
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				this.ViewState["OnClientMouseDown"] = value;
			}
		}

		[C1Description("C1ProgressBar.OnClientMouseOut", "Raised when the mouse is leave the progress bar.")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[ClientSideHandlerArgs("sender, eventargs"), JsonAttribute(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		public string OnClientMouseOut
		{
			get
			{
				if (this.ViewState["OnClientMouseOut"] != null)
				{
					return (string)this.ViewState["OnClientMouseOut"];
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				this.ViewState["OnClientMouseOut"] = value;
			}
		}

		[C1Description("C1ProgressBar.OnClientMouseOver", "Raised when the mouse is over the progress bar.")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[ClientSideHandlerArgs("sender, eventargs"), JsonAttribute(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		public string OnClientMouseOver
		{
			get
			{
				if (this.ViewState["OnClientMouseOver"] != null)
				{
					return (string)this.ViewState["OnClientMouseOver"];
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				this.ViewState["OnClientMouseOver"] = value;
			}
		}

		[C1Description("C1ProgressBar.OnClientMouseUp", "Raised when the mouse is up on the progress bar.")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[ClientSideHandlerArgs("sender, eventargs"), JsonAttribute(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(System.Drawing.Design.UITypeEditor))]
		public string OnClientMouseUp
		{
			get
			{
				if (this.ViewState["OnClientMouseUp"] != null)
				{
					return (string)this.ViewState["OnClientMouseUp"];
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				this.ViewState["OnClientMouseUp"] = value;
			}
		}
		#endregion

		#region Control Rendering
		// Dynamically builds C1ProgressBar control with child controls.
		protected override void CreateChildControls()
		{
			// Clearing first keeps a rebuild, triggered by a reset ChildControlsCreated, from
			// stacking a second copy of the tree next to the old one.
			Controls.Clear();

			// root control is C1RoundedCorner container
			var ctrRoot = new C1RoundedCornerPanelBase();
			if (this.DesignMode)
			{
				// in design-mode, must apply the Height to root control to make sure it rendered rightly.
				ctrRoot.Style[HtmlTextWriterStyle.Height] = this.Height.ToString();
			}
			// Gives the rounded-corner parts the same "C1pb" prefix as the child panel classes.
			ctrRoot.ClassPrefix = "C1pb";
				
			// The backcloth is added to the root before the root joins this control's Controls, so
			// the whole visual tree renders inside the outer div.
			ctrRoot.AddChildControls(this.CreateBackcloth());
			this.Controls.Add(ctrRoot);

			// create iframe to invoke task, for client runtask
			var ifrmPostback = new HtmlGenericControl("iframe");
			// The name lets a form post target this frame, so a run-task response loads here and
			// its scripts reach the page through parent, as LoadPostData expects.
			ifrmPostback.Attributes["name"] = "RunTaskTarget_" + this.ClientID;
			// Absolute position, 1px size and left -1000px keep the frame off screen while it
			// stays in the page.
			ifrmPostback.Style[HtmlTextWriterStyle.Position] = "absolute";
			ifrmPostback.Style[HtmlTextWriterStyle.Width] = "1px";
			ifrmPostback.Style[HtmlTextWriterStyle.Height] = "1px";
			ifrmPostback.Style[HtmlTextWriterStyle.Left] = "-1000px";
			this.Controls.Add(ifrmPostback);
		}

		/// <summary>
		/// Builds the sized backcloth and adds back label area, progress and front label area in
		/// that order, which is their order in the rendered markup.
		/// </summary>
		private Control CreateBackcloth()
		{
			var ctrBackcloth = new Panel();
			// The id is set through Attributes rather than ID, so it renders as exactly ClientID
			// plus "_Backcloth", e.g. "pb1_Backcloth"; the other panels follow the same pattern.
			ctrBackcloth.Attributes["id"] = this.ClientID + "_Backcloth";
			// The backcloth carries the control's size; at run time AddAttributesToRender strips
			// width and height from the outer div, so this panel holds the rendered dimensions.
			ctrBackcloth.Width = this.Width;
			ctrBackcloth.Height = this.Height;
			ctrBackcloth.CssClass = CONST_CSS_BACKCLOTH;

			ctrBackcloth.Controls.Add(this.CreateBacklabelArea());
			ctrBackcloth.Controls.Add(this.CreateProgress());
			ctrBackcloth.Controls.Add(this.CreateFrontlabelArea());

			return ctrBackcloth;
		}

		/// <summary>
		/// Back label area wrapping a single empty back label panel; no text is placed here on the
		/// server.
		/// </summary>
		private Control CreateBacklabelArea()
		{
			var ctrBacklabelArea = new Panel();
			ctrBacklabelArea.Attributes["id"] = this.ClientID + "_BacklabelArea";
			ctrBacklabelArea.CssClass = CONST_CSS_BACKLABELAREA;

			var ctrBacklabel = new Panel();
			ctrBacklabel.Attributes["id"] = this.ClientID + "_Backlabel";
			ctrBacklabel.CssClass = CONST_CSS_BACKLABEL;
			ctrBacklabelArea.Controls.Add(ctrBacklabel);

			return ctrBacklabelArea;
		}

		/// <summary>
		/// Front label area with one empty front label panel, built the same way as the back label
		/// area.
		/// </summary>
		private Control CreateFrontlabelArea()
		{
			var ctrFrontlabelArea = new Panel();
			ctrFrontlabelArea.Attributes["id"] = this.ClientID + "_FrontlabelArea";
			ctrFrontlabelArea.CssClass = CONST_CSS_FRONTLABELAREA;

			var ctrFrontlabel = new Panel();
			ctrFrontlabel.Attributes["id"] = this.ClientID + "_Frontlabel";
			ctrFrontlabel.CssClass = CONST_CSS_FRONTLABEL;
			ctrFrontlabelArea.Controls.Add(ctrFrontlabel);

			return ctrFrontlabelArea;
		}

		/// <summary>
		/// Builds the progress panel: the cross-axis size always copies the control, while the fill
		/// length is set only at design time from the current value.
		/// </summary>
		private Control CreateProgress()
		{
			var ctrProgress = new Panel();
			ctrProgress.Attributes["id"] = this.ClientID + "_Progress";
			ctrProgress.CssClass = CONST_CSS_PROGRESS;

			if (this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
			{
				// Horizontal bars take the full control height; the width is left unset at run
				// time.
				ctrProgress.Height = this.Height;

				if (this.DesignMode)
				{	// design-time present as percentage to value instead of current value
					// Example: Width 200, range 0 to 100, Value 30 gives 100/200 = 0.5 per pixel
					// and 30/0.5 = 60 px; the cast truncates any fraction.
					ctrProgress.Width = Unit.Pixel((int)this.GetCurValuePixel());
                    // FromLeftOrTop pins the fill to the left edge; any other direction pins it to
                    // the right so it grows from that side.
                    if (this.FillDirection == ProgressBarFillDirection.FromLeftOrTop)
					{
						ctrProgress.Style["left"] = "0px";
					}
					else
					{
						ctrProgress.Style["right"] = "0px";
					}
				}
			}
			else
			{
				// Vertical bars take the full control width and size the height instead.
				ctrProgress.Width = this.Width;

				if (this.DesignMode)
				{	// design-time present as percentage to value instead of current value
					// Example: Height 300, range 0 to 100, Value 50 gives 100/300 per pixel and
					// 50/(1/3) = 150 px of fill.
					ctrProgress.Height = Unit.Pixel((int)this.GetCurValuePixel());
					// Top anchoring for FromLeftOrTop, bottom anchoring otherwise, mirroring the
					// horizontal case.
					if (this.FillDirection == ProgressBarFillDirection.FromLeftOrTop)
					{
						ctrProgress.Style["top"] = "0px";
					}
					else
					{
						ctrProgress.Style["bottom"] = "0px";
					}
				}
			}

			// The indicator panel is absolutely positioned with no size or image set here; only
			// its id is fixed.
			var ctrProgressIndicator = new Panel();
			ctrProgressIndicator.Attributes["id"] = this.ClientID + "_ProgressIndicator";
			ctrProgressIndicator.Style[HtmlTextWriterStyle.Position] = "absolute";
			ctrProgress.Controls.Add(ctrProgressIndicator);

			return ctrProgress;
		}

		/// <summary>
		/// Gets the name of visual style css.
		/// </summary>
		/// <returns>
		/// The visual style css name.
		/// </returns>
		internal string GetVisualStyleCssClassName()
		{
			// Example: VisualStyle "Office2007Blue" gives "C1ProgressBar_Office2007Blue"; an empty
			// style falls back to the ArcticFox class.
			if (this.VisualStyle != String.Empty)
			{
                return String.Format("C1ProgressBar_{0}", this.VisualStyle);
			}
			else
			{
				return CONST_CSS_PROGRESSBAR;
			}
		}

		/// <summary>
		/// Gets the compound css for control, which include visual style css and css style classes.
		/// </summary>
		/// <returns>
		/// The compound css.
		/// </returns>
		private string DetermineCompoundCssClass()
		{
			// Example: style "Vista" with Horizontal gives "C1ProgressBar_Vista-C1Horizontal". An
			// Orientation value outside the two named members, such as one cast from posted data,
			// leaves the result empty.
			string strCssVStyle = GetVisualStyleCssClassName();
			string strCssDisplay = "";
			if (strCssVStyle != "")
			{
				if(this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
				{
					strCssDisplay = strCssVStyle + CONST_CSS_C1HORIZONTAL;
				}
				else if(this.Orientation == System.Web.UI.WebControls.Orientation.Vertical)
				{
					strCssDisplay = strCssVStyle + CONST_CSS_C1VERTICAL;
				}
			}

			return strCssDisplay;
		}

		/// <summary>
		/// NotifyToCreateChildControls, which is a internal using method.
		/// </summary>
		/// <returns>void.</returns>
		internal void NotifyToCreateChildControls()
		{
			// Has effect only in the designer; at run time children are created once per request
			// and setters never force a rebuild.
			if (this.DesignMode)
			{
				this.ChildControlsCreated = false;
			}
		}

		/// <summary>
		/// Adds the attributes to render.
		/// </summary>
		/// <returns>void.</returns>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Size is captured first so it can be put back after base attributes are written; in
			// design mode the outer div keeps its own size.
			System.Web.UI.WebControls.Unit width = System.Web.UI.WebControls.Unit.Empty;
			System.Web.UI.WebControls.Unit height = System.Web.UI.WebControls.Unit.Empty;
			if (!this.DesignMode)
			{
				width = this.Width;
				height = this.Height;
			}

			string strCssClassSave = this.CssClass;
			// Example: CssClass "myBar", ArcticFox, Horizontal renders
			// "C1ProgressBar_ArcticFox-C1Horizontal myBar"; an empty CssClass leaves a trailing
			// space.
			this.CssClass = string.Format("{0} {1}", DetermineCompoundCssClass(), strCssClassSave);

			if(!this.DesignMode)
			{
				// Blanking the size keeps base.AddAttributesToRender from writing width and height
				// on the outer div at run time, since the backcloth already carries them.
				this.Width = System.Web.UI.WebControls.Unit.Empty;
				this.Height = System.Web.UI.WebControls.Unit.Empty;
			}

			base.AddAttributesToRender(writer);
			// tabindex is always written, even when TabIndex is 0; accesskey only when non-empty.
			writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Tabindex, this.TabIndex.ToString());
			if (this.AccessKey.Length > 0)
			{
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Accesskey, this.AccessKey);
			}

			// restore css class property value
			this.CssClass = strCssClassSave;
			
			if(!this.DesignMode)
			{
				// Restores the size saved above, so the property values are unchanged after
				// rendering.
				this.Width = width;
				this.Height = height;
			}
		}

		/// <summary>
		/// Raises the <see cref="E:Init"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		/// <returns>
		/// nothing
		/// </returns>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Registration makes the page call LoadPostData on every postback, even though no form
			// field is named after this control.
			this.Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// Raises the <see cref="E:PreRender"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		/// <returns>
		/// nothing.
		/// </returns>
		protected override void OnPreRender(EventArgs e)
		{
			// The license check runs first, before base PreRender and script registration.
			C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);

			base.OnPreRender(e);
			// Run-time visual style CSS is registered only outside the designer; RenderContents
			// covers design mode.
			if (!this.IsDesignMode)
			{
				// register the control specific css file.
				this.ThemeHelper.RegisterRunTimeVisualStyle();
			}

			// register script control
			this.CurrentScriptManager.RegisterScriptControl<C1ProgressBar>(this);
		}

		/// <summary>
		/// Renders the control.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"/> instance that renders the control's content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Ensures the child tree exists before base rendering writes it inside the outer div.
			this.EnsureChildControls();

			base.Render(writer);

			if (!IsDesignMode)
			{
				// The JSON field and script descriptors are written only at run time, so the
				// designer shows static markup without client behaviour.
				_JsonSerializableImpl.RenderJsonDataField(writer);
				this.CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}

		/// <summary>
		/// Renders the contents.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);

			if (this.DesignMode)
			{
				// At design time the visual style CSS is written inline after the children, since
				// no script manager registration applies there.
				this.ThemeHelper.RenderDesignTimeVisualStyle(writer);
			}
		}
		#endregion

		#region Script
		/// <summary>
		/// Returns an enumerable collection of client script descriptors. 
		/// </summary>
		/// <returns>
		/// The list of script descriptors.
		/// </returns>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			// client script
			List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();
			// Binds the client type of that name to the element with this ClientID; it is appended
			// after any descriptors from the base class.
			ScriptControlDescriptor descript = new ScriptControlDescriptor("C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar", this.ClientID);
			descriptors.Add(descript);
			return descriptors;
		}

		/// <summary>
		/// Returns an enumerable collection of type ScriptReference. 
		/// </summary>
		/// <returns>
		/// The list of script references.
		/// </returns>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> resources = base.GetScriptReferences();
			// The client script comes from an embedded resource in the named assembly;
			// NotifyScriptLoaded is set so the script manager expects the script to report that it
			// has loaded.
			var scriptReference = new ScriptReference("C1.Web.UI.Controls.C1ProgressBar.Resources.C1ProgressBarClient.js", "C1.Web.UI.Controls.3");
			scriptReference.NotifyScriptLoaded = true;
			resources.Add(scriptReference);
			return resources;
		}
		#endregion

		#region Internal method
		/// <summary>
		/// Positive whenever the setters' rules hold, e.g. 0 to 100 gives 100; GetAPixelValue
		/// divides it by the bar length.
		/// </summary>
		private int GetTotalValue()
		{
			return this.MaximumValue - this.MinimumValue;
		}

		private int GetCurrentValue()
		{
			// Clamps into the range, e.g. Value 150 with Max 100 gives 100, and Value -5 with Min
			// 0 gives 0.
			int curValue = this.Value;
			if (curValue < this.MinimumValue)
			{
				curValue = this.MinimumValue;
			}
			if (curValue > this.MaximumValue)
			{
				curValue = this.MaximumValue;
			}

			return curValue;
		}

		/// <summary>
		/// Value units per pixel, e.g. range 100 over 200 px gives 0.5. A zero length gives
		/// Infinity in double arithmetic, which makes GetCurValuePixel return 0 px.
		/// </summary>
		private double GetAPixelValue()
		{
			int scrollableLength = GetScrollableLength();
			int totalValue = GetTotalValue();
		
			return Convert.ToDouble(totalValue) / Convert.ToDouble(scrollableLength);
		}

		/// <summary>
		/// Pixels to fill: offset from the minimum divided by value per pixel, so Min 20, Value 60,
		/// range 80 over 160 px gives 40/0.5 = 80 px.
		/// </summary>
		private double GetCurValuePixel()
		{
			int curValue = GetCurrentValue();
			double aPixelValue = GetAPixelValue();
		
			return System.Convert.ToDouble(curValue - this.MinimumValue) / System.Convert.ToDouble(aPixelValue);
		}

		// get the length of progress bar which the progress indicator can scroll in design-time.
		private int GetScrollableLength()
		{
			// get the length of progress bar which the progress indicator can scroll.
			if (this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
			{
				// Only the numeric Value of the Unit is used, whatever its unit type, so "50%"
				// counts as 50 pixels.
				System.Web.UI.WebControls.Unit width = this.Width;
				return (int)width.Value;
			}
			else
			{
				// Vertical bars measure along Height, mirroring the Width branch.
				return (int)this.Height.Value;
			}
		}
		#endregion

		#region Layout (save & load)
		/// <summary>
		/// Saves the Layout Properties of the control to an xml file.
		/// </summary>
		/// <param name="filename">The name of the file to save to.</param>
		public void SaveLayout(string filename)
		{
			// Each Save or Load call builds a new serializer bound to this control and delegates
			// all work to it.
			C1ProgressBarSerializer serializer = new C1ProgressBarSerializer(this);
			serializer.SaveLayout(filename);
		}

		/// <summary>
		/// Saves the Layout Properties of the control to a stream.
		/// </summary>
		/// <param name="stream">The stream to save to.</param>
		public void SaveLayout(System.IO.Stream stream)
		{
			C1ProgressBarSerializer serializer = new C1ProgressBarSerializer(this);
			serializer.SaveLayout(stream);
		}

		/// <summary>
		/// Loads the Layout Properties of the control from an xml file.
		/// </summary>
		/// <param name="filename">The name of the file to load.</param>
		public void LoadLayout(string filename)
		{
			// Overloads without a LayoutType load every layout category by passing LayoutType.All.
			LoadLayout(filename, LayoutType.All);
		}

		/// <summary>
		/// Loads the Layout Properties of the control from a stream.
		/// </summary>
		/// <param name="stream">The stream to load.</param>
		public void LoadLayout(System.IO.Stream stream)
		{
			LoadLayout(stream, LayoutType.All);
		}

		/// <summary>
		/// Loads the Layout Properties of the control from an xml file.
		/// </summary>
		/// <param name="filename">The name of the file to load.</param>
		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			C1ProgressBarSerializer serializer = new C1ProgressBarSerializer(this);
			serializer.LoadLayout(filename, layoutTypes);
		}

		/// <summary>
		/// Loads the Layout Properties of the control from a stream.
		/// </summary>
		/// <param name="stream">The stream to load.</param>
		public void LoadLayout(System.IO.Stream stream, LayoutType layoutTypes)
		{
			C1ProgressBarSerializer serializer = new C1ProgressBarSerializer(this);
			serializer.LoadLayout(stream, layoutTypes);
		}
		#endregion

		#region IPostBackDataHandler
		/// <summary>
		/// Processes posted descriptor data.
		/// </summary>
		/// <param name="postDataKey">
		/// Client control unique ID.
		/// </param>
		/// <param name="postCollection">
		/// Serialized control descriptor and related data.
		/// </param>
		/// <returns>
		/// True if the control state changed.
		/// </returns>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Run-task requests are identified by an __EVENTTARGET that starts with
			// "C1ProgressBarRunTask_" plus the ClientID.
			string eventTarget = postCollection["__EVENTTARGET"];
			if (eventTarget != null && eventTarget.StartsWith("C1ProgressBarRunTask_" + this.ClientID))
			{
				// The response loads in the hidden iframe, so these scripts find the client
				// control through parent; duration 0 makes each step jump rather than animate.
				Page.Response.Write("<script>var c1pb = parent.$find(\"" + this.ClientID + "\");</script>");
				Page.Response.Write("<script>c1pb.set_animationDuration(0);</script>");
				Page.Response.Write("<script>c1pb.set_value(0);</script>");
				Page.Response.Flush();
				// One step per second for 100 steps, about 100 seconds in total; flushing after
				// each write lets the browser run each script as it arrives. The values 1 through
				// 100 are sent as they are, without reference to MinimumValue or MaximumValue.
				for (int i = 1; i <= 100; i++)
				{
					Thread.Sleep(1000);
					Page.Response.Write("<script>c1pb.set_value(" + Convert.ToInt32(i) + ");</script>");
					Page.Response.Flush();
				}
				// Response.End stops the request here, so the rest of the page lifecycle does not
				// run for a run-task post.
				Page.Response.End();
			    return false;
			}

            bool bResult = false;
			// A null result means no JSON data was posted; the method then reports no change.
			var hashtable = _JsonSerializableImpl.GetJsonData(postCollection);
			if (hashtable != null)
			{
				if(hashtable["Value"] != null)
				{
					int tempVal = Convert.ToInt32(hashtable["Value"]);
					// Only a change in Value makes the method return true; the other posted fields
					// are applied without affecting the result.
					if(tempVal != this.Value)
					{
						this.Value = Convert.ToInt32(hashtable["Value"]);
						bResult = true;
					}
				}
				// When the posted minimum is not below the current maximum, the maximum is raised
				// first so the MinimumValue setter does not throw; e.g. current 0 to 100 with
				// posted 150 to 300 sets Max 300, then Min 150, then Max 300 again.
				if(hashtable["MinimumValue"] != null && hashtable["MaximumValue"] != null && Convert.ToInt32(hashtable["MinimumValue"]) >= this.MaximumValue)
					this.MaximumValue = Convert.ToInt32(hashtable["MaximumValue"]);
				if(hashtable["MinimumValue"] != null)
					this.MinimumValue = Convert.ToInt32(hashtable["MinimumValue"]);
				if(hashtable["MaximumValue"] != null)
					this.MaximumValue = Convert.ToInt32(hashtable["MaximumValue"]);
                if (hashtable["Orientation"] != null)
                    this.Orientation = (System.Web.UI.WebControls.Orientation)Convert.ToInt32(hashtable["Orientation"]);
                if (hashtable["Enabled"] != null)
                    this.Enabled = Convert.ToBoolean(hashtable["Enabled"]);
			}

			// True only when the posted Value differed from the stored one.
			return bResult;
		}

		/// <summary>
		/// Not used; the control raises no server-side change event.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}
		#endregion
	}
}
