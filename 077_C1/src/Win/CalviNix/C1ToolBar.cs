/*
 * Implements a Windows Forms toolbar control that hosts a collection of command links and hands
 * layout, painting, mouse handling and popup state to a HostContext created in Init. Most property
 * setters store a value, invalidate the cached link measurements, refresh through
 * ICommandBarHost.Refresh (which resets the host layout) and raise a matching changed event.
 * Appearance comes from a LookAndFeelBase that IStyledControl.ResumeLocationTracking rebuilds
 * whenever the style, command holder or theme changes. Explicit colors or a background image
 * switch VisualStyle to Custom. The control hooks its owner form's and parent's Resize and Layout
 * events to re-arrange itself, and outside design mode the form's Deactivate to close open bars.
 * It finds its command holder through the parent chain, waiting on ParentChanged until one
 * appears.
 */
namespace C1.Win.CalviNix
{
	#region Using
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using C1.Util.Win;
	using C1.Win.CalviNix.Design;
	using C1.Win.C1Themes.Shared;
	using C1.Win.Localization;
	#endregion

	// Both constructors run Init, so the host, link collections, style provider and look-and-feel
	// exist before any property or handler touches them. Dispose undoes every subscription made on
	// the form, parent and command holder.
	[DesignerAttribute(typeof(C1.Win.CalviNix.Design.C1ToolBarDesigner))]
	[LicenseProvider]
	[DesignerCategory("Form")]
	[ToolboxBitmap(typeof(C1.Win.CalviNix.C1ToolBar), "C1ToolBar.png")]
	#region C1ToolBar class		
	/// <summary>
	/// Command toolbar.
	/// </summary>
	public class C1ToolBar : Control, ICommandBarHost, IUpdateValidatorProvider, ILayoutTransactionContent, IC1ThemeControl, IThemeElement
	{
		#region Fields (Private)

		/// <summary>
		/// While true, OnLocationChanged does not copy the new location into oldLocation.
		/// SuspendLocationTracking and ILayoutTransactionContent.BeginTransaction set it, and their
		/// counterparts clear it, so programmatic moves keep the last recorded position.
		/// </summary>
		private bool internalMoving;
		/// <summary>
		/// This is a plain flag, not a counter: one ResumeLocationTracking or EndTransaction ends
		/// the suspension no matter how many suspends came before it.
		/// </summary>
		internal void SuspendLocationTracking()
		{
			internalMoving = true;
		}

		internal void ResumeLocationTracking()
		{
			internalMoving = false;
		}
		/// <summary>
		/// Stays null until a location is recorded by OnLocationChanged, OnInitComplete, or the
		/// OldLocation or ManualLocation setters; ManualLocation can also set it back to null.
		/// </summary>
		private Point? oldLocation;
		internal Point OldLocation
		{
			get
			{
				// Falls back to the current Location when nothing has been recorded, so readers
				// always get a concrete point.
				return this.oldLocation.HasValue ? this.oldLocation.Value : this.Location;
			}
			set
			{
				this.oldLocation = value;
			}
		}
		/// <summary>
		/// Created at the end of Init for the CustomizeOptions property. GetValidator returns it
		/// for any property name, and the CustomizeOptions setter asks it whether to accept a new
		/// value.
		/// </summary>
		private IPropertyUpdateValidator validator;
		private VisibleLinkCollection visibleLinks;
		private CalviNixLinks commandLinks;
		/// <summary>
		/// Rebuilt by IStyledControl.ResumeLocationTracking. It is null only until Init reaches
		/// that call, which is why the color getters and OnBackColorChanged check it for null.
		/// </summary>
		private LookAndFeelBase lookAndFeel;
		private VisualStyleSettings provider;
		/// <summary>
		/// Does most of the bar's work: layout (Reset), painting (DrawBar), mouse tracking, popup
		/// focus and several stored settings. Many public properties here are thin wrappers over
		/// its state.
		/// </summary>
		private HostContext host;
		/// <summary>
		/// Cached owner form whose events are hooked. It is resolved lazily by OwnerForm,
		/// InitLayout and OnInitComplete, and replaced when it is null or disposed.
		/// </summary>
		private Form e_Form;
		/// <summary>
		/// The parent whose Resize and Layout events are hooked. It is kept separately so
		/// OnParentChanged and Dispose can unhook the previous parent after Parent already points
		/// elsewhere.
		/// </summary>
		private Control e_Parent;
		/// <summary>
		/// Records which handlers are attached to e_Form, so UnsubscribeFormEvents removes exactly
		/// those. Deactivate is hooked only outside design mode.
		/// </summary>
		private HookFlags subscribedFormEvents;
		/// <summary>
		/// Set by OnParentCursorChanged just before the base class raises the cursor change, so
		/// OnCursorChanged can tell an inherited change from one made on this bar.
		/// </summary>
		private bool fParentCursorChanged;

		/// <summary>
		/// style is what VisualStyle reports unless a theme object model is active. baseStyle keeps
		/// the last non-Custom style, and ICommandTextStyle.TextLayout picks its renderer from it,
		/// so a Custom bar still renders with a concrete style.
		/// </summary>
		private VisualStyle style = VisualStyle.OfficeXP;
		private VisualStyle baseStyle = VisualStyle.OfficeXP;
		/// <summary>
		/// Color.Empty means "not set". The getters then fall back to the look-and-feel color, and
		/// the ShouldSerialize methods return false.
		/// </summary>
		private Color backHiColor = Color.Empty;
		private Color foreHiColor = Color.Empty;
		private Color backColor = Color.Empty;
		private bool movable = true;
		private bool autosize = true;
		private StringAlignment buttonAlign = StringAlignment.Center;
		private ButtonLayoutEnum ButtonLayoutVertCore = ButtonLayoutEnum.TextBelow;
		private bool customizeButton;
		private ButtonLayoutEnum ButtonLayoutHorzCore;

		private bool showToolTips = true;

		/// <summary>
		/// A value of ButtonLookFlags.Default is resolved to Image by ButtonLookCurrent.
		/// </summary>
		private ButtonLookFlags currentLookHorz;
		private ButtonLookFlags currentLookVert;

		private bool buttonLookEnforceHorz = false;
		private bool buttonLookEnforceVert = false;
		private bool bIsWrapText = false;

		/// <summary>
		/// Returned and replaced through the Border property; the Reset and ShouldSerialize calls
		/// for Border are delegated to this object.
		/// </summary>
		private C1Border currentBorder;
		private ToolBarStyleEnum toolBarStyle = ToolBarStyleEnum.Default;

		private bool backImageInImageBar = false;
		private bool closeMoreOnItemClick = true;

		/// <summary>
		/// Backing store for CustomizeOptions; it changes only when the validator accepts a new
		/// value.
		/// </summary>
		private CustomizeOptionsFlags cs = CustomizeOptionsFlags.AllowAll;

		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// The public constructor validates the license for this type before running the shared
		/// Init.
		/// </summary>
		public C1ToolBar()
		{
			// C1 licensing 
			C1.Util.Licensing.ProviderInfo.ValidateInstance(typeof(C1ToolBar), this);
			Init();
		}

		/// <summary>
		/// Library-side constructor: it runs only Init and performs no license validation.
		/// </summary>
		internal C1ToolBar(bool asInternal)
		{
			Init();
		}

		/// <summary>
		/// Order matters here. host and both link collections must exist before
		/// ResumeLocationTracking, which invalidates the links and builds lookAndFeel. lookAndFeel
		/// must exist before the base BackColor is set below, because OnBackColorChanged may use
		/// it.
		/// </summary>
		private void Init()
		{
			// All painting happens in OnPaint through host.DrawBar, using double buffering.
			// Transparent back color support is needed because the base color is set to
			// Transparent below.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			host = new HostContext(this);
			visibleLinks = new VisibleLinkCollection(this);
			commandLinks = new CalviNixLinks(this);
			provider = new VisualStyleSettings(this, "VisualStyle");
			((IStyledControl)this).ResumeLocationTracking();
			currentBorder = new C1Border(this);

			// The base TabStop is turned off, and the shadowed TabStop and TabIndex properties
			// ignore assignments, so tab settings made through this class have no effect.
			base.TabStop = false;
			// This sets only the base color. The overridden BackColor getter reports the stored
			// color or the look-and-feel color; here the stored color is still empty, so
			// OnBackColorChanged only invalidates the appearance.
			base.BackColor = Color.Transparent;
			validator = FlagsConverter.NewUpdateValidator(this, "CustomizeOptions");
		}

		/// <summary>
		/// Event unhooking runs whether or not disposing is true; the style provider is disposed
		/// only on explicit disposal. If the shared registry still lists this bar, all bars are
		/// closed through CommandBarBase.CloseAll before the base dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && provider != null)
			{
				provider.Dispose();
				provider = null;
			}

			this.UnsubscribeFormEvents();

			if (e_CommandHolder != null)
			{
				e_CommandHolder.InitComplete -= new EventHandler(OnInitComplete);
			}

			if (e_Parent != null)
			{
				// Any exception from unhooking the parent is swallowed, so the rest of Dispose
				// still runs.
				try
				{
					e_Parent.Resize -= new EventHandler(OnResize);
					e_Parent.Layout -= new LayoutEventHandler(OnParentLayout);
				}
				catch { }
			}

			if (ComponentRegistry.GetOrCreateInstance().ContainsBar(this))
				CommandBarBase.CloseAll(false);

			base.Dispose(disposing);
		}

		/// <summary>
		/// Accessibility clients get a toolbar-specific object built over this control.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ToolBarAccessibleObject(this);
		}
		#endregion

		#region Interface implementations

		VisibleLinkCollection ICommandBarHost.VisibleLinks
		{
			get { return visibleLinks; }
		}

		Control IStyledControl.SimulateMouseUp
		{
			get { return this; }
		}

		VisibleLinkCollection ICommandBarHost.OverflowLinks
		{
			get { return host.OverflowLinks; }
		}

		CalviNixHolder ICommandBarHost.CommandHolder
		{
			get { return e_CommandHolder; }
		}

		Font IStyledControl.Font
		{
			get { return base.Font; }
		}

		Color IStyledControl.ForeColor
		{
			get { return base.ForeColor; }
		}

		Color IStyledControl.HighlightBackColor
		{
			get { return BackHiColor; }
		}

		Color IStyledControl.IsFocusable
		{
			get { return ForeHiColor; }
		}

		bool ICommandTextStyle.IsRightToLeft
		{
			get { return ToolBarStyle == ToolBarStyleEnum.DropDownMenu; }
		}

		ISite ICommandBarHost.Site
		{
			get { return this.Site; }
		}

		/// <summary>
		/// At run time a bar without a command holder is not refreshed; in the designer it always
		/// is. host.Reset rebuilds the layout before the repaint, and a bar on a C1OutPage also
		/// refreshes the page's parent. Exceptions are swallowed, so a failed refresh leaves the
		/// previous drawing on screen.
		/// </summary>
		void ICommandBarHost.Refresh()
		{
			if (CommandHolder == null && !this.DesignMode)
				return;
			try
			{
				host.Reset();
				base.Refresh();
				C1OutPage page = Parent as C1OutPage;
				if (page != null && page.Parent != null)
					page.Parent.Refresh();
			}
			catch { }
		}

		void ICommandBarHost.Invalidate()
		{
			Invalidate();
		}

		void ICommandBarHost.Invalidate(Rectangle r)
		{
			Invalidate(r);
		}

		bool ICommandBarHost.IsToolBar
		{
			get { return true; }
		}

		void ICommandBarHost.CaptureFocus(ICommandBarHost parent, CalviNixLink cl)
		{
			if (host != null)
				host.CaptureFocus(parent, cl);
		}

		void ICommandBarHost.Dismiss(bool restoreActive)
		{
			if (host != null)
				host.Dismiss(restoreActive);
		}

		/// <summary>
		/// The getter re-resolves the form when none is cached or the cached one was disposed,
		/// moving the event hooks to the new form. It returns null while the control is not on a
		/// form.
		/// </summary>
		Form ICommandBarHost.OwnerForm
		{
			get
			{
				if (e_Form == null || e_Form.IsDisposed)
				{
					this.UnsubscribeFormEvents();
					e_Form = this.FindForm();
					if (e_Form != null)
						this.SubscribeFormEvents();
				}
				return e_Form;
			}
			// Assigning the form already cached does nothing, so its handlers are never attached
			// twice through this path.
			set
			{
				if (e_Form != value)
				{
					this.UnsubscribeFormEvents();
					e_Form = value;
					if (e_Form != null)
						this.SubscribeFormEvents();
				}
			}
		}

		/// <summary>
		/// Prefers the owner form. Otherwise it climbs Parent links to the topmost control, which
		/// is this bar itself when it has no parent.
		/// </summary>
		Control ICommandBarHost.RootContainer
		{
			get
			{
				Control root = ((ICommandBarHost)this).OwnerForm;
				if (root != null)
					return root;
				root = this;
				while (root.Parent != null)
					root = root.Parent;
				return root;
			}
		}

		/// <summary>
		/// Bars placed on a FloatingHost ignore Attach. Otherwise the holder and owner form are
		/// set, which rehooks the form events, and OnLayout runs so the host layout is rebuilt.
		/// </summary>
		void ICommandBarHost.Attach(CalviNixHolder holder, Form form)
		{
			if (form is FloatingHost)
				return;
			CommandHolder = holder;
			((ICommandBarHost)this).OwnerForm = form;
			OnLayout(new LayoutEventArgs(form, string.Empty));
		}

		Form ICommandBarHost.FloatingParent
		{
			get { return Parent as FloatingForm; }
		}

		/// <summary>
		/// Returns the nearest ancestor that implements IContainerControl, or null when no ancestor
		/// does.
		/// </summary>
		IContainerControl ICommandBarHost.ParentContainer
		{
			get
			{
				for (Control p = Parent; p != null; p = p.Parent)
				{
					if (p is IContainerControl)
						return p as IContainerControl;
				}
				return null;
			}
		}

		/// <summary>
		/// The bar's screen rectangle is clipped by every ancestor's client rectangle, so a hidden
		/// part of the bar does not count as a hit. Example: a bar at screen (0,0,200,30) inside a
		/// parent showing (0,0,120,30) reports false for the point (150,10).
		/// </summary>
		bool ICommandBarHost.HitTest(Point p)
		{
			Rectangle visible = RectangleToScreen(ClientRectangle);
			for (Control parent = Parent; parent != null; parent = parent.Parent)
			{
				Rectangle parentRect = parent.RectangleToScreen(parent.ClientRectangle);
				visible.Intersect(parentRect);
			}
			return visible.Contains(p);
		}

		/// <summary>
		/// After a hit, ctrl is the first child control whose client area contains the point; it is
		/// null when the point is over the bar's own surface.
		/// </summary>
		bool ICommandBarHost.HitTest(Point p, out Control ctrl)
		{
			bool hit = ((ICommandBarHost)this).HitTest(p);
			ctrl = null;
			if (hit)
			{
				foreach (Control c in Controls)
				{
					if (c.ClientRectangle.Contains(c.PointToClient(p)))
					{
						ctrl = c;
						break;
					}
				}
			}
			return hit;
		}

		LookAndFeelBase IStyledControl.LookAndFeel
		{
			get { return lookAndFeel; }
		}

		void IStyledControl.RaiseBorderChanged()
		{
			Invalidate();
		}

		bool IStyledControl.ShouldSerializeStyle
		{
			get { return ShouldSerializeVisualStyle(); }
		}

		CommandBarBase ICommandBarHost.CommandBar
		{
			get { return host; }
		}

		ICommandBarHost ICommandBarHost.ParentBar
		{
			get { return null; }
		}

		ICommandBarHost ICommandBarHost.RootBar
		{
			get { return this; }
		}

		CalviNixLink ICommandBarHost.OwnerLink
		{
			get { return null; }
		}

		/// <summary>
		/// Each non-null link asks its command to refresh its state.
		/// </summary>
		void ICommandBarHost.UpdateCommandStates()
		{
			foreach (CalviNixLink link in CommandLinks)
			{
				if (link != null)
					link.Command.StateQuery();
			}
		}

		bool ICommandBarHost.IsInDesignMode
		{
			get { return this.DesignMode; }
		}

		/// <summary>
		/// The setter repaints immediately. CustomizeMode reads this same host flag.
		/// </summary>
		bool ICommandBarHost.Highlighted
		{
			get { return host.Highlighted; }
			set
			{
				host.Highlighted = value;
				Refresh();
			}
		}

		bool ICommandBarHost.AllowsDrop
		{
			get { return AllowDrop; }
		}

		/// <summary>
		/// Returns null when no bar designer helper is registered.
		/// </summary>
		IBarDesigner ICommandBarHost.Designer
		{
			get
			{
				if (CalviNix.BarDesignerHelper != null)
					return CalviNix.BarDesignerHelper.GetDesigner(this);
				return null;
			}
		}

		/// <summary>
		/// These On* members forward host callbacks to the public owner-draw events and do nothing
		/// when no handler is attached.
		/// </summary>
		void ICommandBarHost.OnMeasureLink(object sender, MeasureLinkEventArgs e)
		{
			if (MeasureLink != null)
				MeasureLink(sender, e);
		}

		void ICommandBarHost.OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if (DrawLink != null)
				DrawLink(sender, e);
		}

		void ICommandBarHost.OnDrawBar(object sender, DrawBarEventArgs e)
		{
			if (DrawBar != null)
				DrawBar(sender, e);
		}

		void ICommandBarHost.OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if (LayoutLink != null)
				LayoutLink(sender, e);
		}

		/// <summary>
		/// A toolbar always reports false and ignores assignments.
		/// </summary>
		bool ICommandBarHost.KeepOpen
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Rebuilds appearance from the current settings: cached link measurements are invalidated,
		/// a new LookAndFeelBase is created for this control, and its appearance is marked for
		/// recomputation. Init, the VisualStyle and CommandHolder setters and ThemeChanged all go
		/// through here.
		/// </summary>
		void IStyledControl.ResumeLocationTracking()
		{
			((ICommandBarHost)this).CommandLinks.InvalidateLinks(false);
			lookAndFeel = LookAndFeelBase.Create(this);
			lookAndFeel.InvalidateAppearance();
		}

		/// <summary>
		/// Only updates the style provider; the internal GetHorizontalPreferredSize method is the
		/// one that measures the bar.
		/// </summary>
		void IStyledControl.GetHorizontalPreferredSize()
		{
			provider.Update();
		}

		void ICommandBarHost.ResetState()
		{
			host.ResetState();
		}

		bool ICommandTextStyle.IsWordWrap
		{
			get { return host.IsOpen; }
		}

		bool ICommandTextStyle.IsTrimmed
		{
			get { return host.IsHoverSuppressed; }
		}

		int ICommandTextStyle.LineSpacing
		{
			get { return host.BarHeight; }
		}

		StringFormat ICommandTextStyle.Style
		{
			get { return host.TextFormat; }
		}

		/// <summary>
		/// RtlNearFormat is returned when RightToLeft is No, and RtlFarFormat otherwise.
		/// </summary>
		StringFormat ICommandTextStyle.Alignment2
		{
			get
			{
				if (RightToLeft == RightToLeft.No)
					return CommandBarBase.RtlNearFormat;
				return CommandBarBase.RtlFarFormat;
			}
		}

		int ICommandTextStyle.IndentWidth
		{
			get { return host.HorizontalPadding; }
		}

		int ICommandTextStyle.TextPadding
		{
			get { return host.VerticalPadding; }
		}

		/// <summary>
		/// Uses baseStyle rather than style, so a bar whose style is Custom still gets the renderer
		/// of its last concrete style.
		/// </summary>
		MenuStyle ICommandTextStyle.TextLayout
		{
			get { return RendererFactory.GetRenderer(baseStyle); }
		}

		/// <summary>
		/// Gets or sets the base visual style of the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			get { return baseStyle; }
			// The VisualStyle setter writes this for every non-Custom value; assigning Custom
			// leaves it unchanged.
			set { baseStyle = value; }
		}

		/// <summary>
		/// The same validator is returned whatever property name is requested.
		/// </summary>
		IPropertyUpdateValidator IUpdateValidatorProvider.GetValidator(string propertyName)
		{
			return validator;
		}

		void ICommandBarHost.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			if (CurrentLinkChanged != null)
				CurrentLinkChanged(this, e);
		}
		#endregion

		#region Events and Delegates

		/// <summary>
		/// Each changed event below is raised by its protected On* method, after the matching
		/// setter has stored the value and, for most properties, refreshed the bar.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1ToolBar.Reset", "Event fired when Reset command from Customize dialog is clicked.")]
		public event EventHandler Reset;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookHorzChanged", "Occurs when the value of the ButtonLookHors property changes.")]
		public event EventHandler ButtonLookHorzChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookVertChanged", "Occurs when the value of the ButtonLookVert property changes.")]
		public event EventHandler ButtonLookVertChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookEnforceHorzChanged", "Occurs when the value of the ButtonLookEnforceHors property changes.")]
		public event EventHandler ButtonLookEnforceHorzChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookEnforceVertChanged", "Occurs when the value of the ButtonLookEnforceVert property changes.")]
		public event EventHandler ButtonLookEnforceVertChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLayoutHorzChanged", "Occurs when the value of the ButtonLayoutHors property changes.")]
		public event EventHandler ButtonLayoutHorzChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLayoutVertChanged", "Occurs when the value of the ButtonLayoutVert property changes.")]
		public event EventHandler ButtonLayoutVertChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ButtonAlignChanged", "Occurs when the value of the ButtonAlign property changes.")]
		public event EventHandler ButtonAlignChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ButtonWidthChanged", "Occurs when the value of the ButtonWidth property changes.")]
		public event EventHandler ButtonWidthChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.MinButtonSizeChanged", "Occurs when the value of the MinButtonSize property changes.")]
		public event EventHandler MinButtonSizeChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.CustomizeButtonChanged", "Occurs when the value of the CustomizeButton property changes.")]
		public event EventHandler CustomizeButtonChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.BorderChanged", "Occurs when the value of the Border property changes.")]
		public event EventHandler BorderChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ToolBarStyleChanged", "Occurs when the value of the ToolBarStyle property changes.")]
		public event EventHandler ToolBarStyleChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.HorizontalChanged", "Occurs when the value of the Horizontal property changes.")]
		public event EventHandler HorizontalChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged;
		[C1Description(typeof(CommandStrings), "C1Bar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged;
		[C1Description(typeof(CommandStrings), "C1Bar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged;
		[C1Description(typeof(CommandStrings), "C1Bar.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
		public event MeasureLinkEventHandler MeasureLink;
		[C1Description(typeof(CommandStrings), "C1Bar.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
		public event LayoutLinkEventHandler LayoutLink;
		[C1Description(typeof(CommandStrings), "C1Bar.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
		public event DrawLinkEventHandler DrawLink;
		[C1Description(typeof(CommandStrings), "C1Bar.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
		public event DrawBarEventHandler DrawBar;
		[C1Description(typeof(CommandStrings), "C1ToolBar.MeasureFloatingCaption", "Occurs when a floating toolbar's caption needs to be measured. Allows to customize the toolbar's size.")]
		public event MeasureFloatingCaptionEventHandler MeasureFloatingCaption;
		[C1Description(typeof(CommandStrings), "C1ToolBar.DrawFloatingCaption", "Occurs when a floating toolbar's caption needs to be drawn. Allows to owner draw the caption.")]
		public event DrawFloatingCaptionEventHandler DrawFloatingCaption;
		[C1Description(typeof(CommandStrings), "C1Bar.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged;
		[C1Description(typeof(CommandStrings), "C1ToolBar.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged;

		[C1Description(typeof(CommandStrings), "C1ToolBar.WrapTextChanged", "Occurs when the value of the WrapText property changes.")]
		public event EventHandler WrapTextChanged;

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged;
		#endregion

		#region Methods (Private)

		/// <summary>
		/// Requires e_Form to be non-null. Callers unsubscribe first, so handlers are not doubled.
		/// Flags are or-ed in so UnsubscribeFormEvents knows exactly what to remove.
		/// </summary>
		private void SubscribeFormEvents()
		{
			e_Form.Resize += new EventHandler(OnResize);
			e_Form.Layout += new LayoutEventHandler(OnParentLayout);
			subscribedFormEvents |= HookFlags.ResizeHooked | HookFlags.LayoutHooked;
			if (!this.DesignMode)
			{
				e_Form.Deactivate += new EventHandler(OnFormDeactivate);
				subscribedFormEvents |= HookFlags.DeactivateHooked;
			}
		}

		/// <summary>
		/// The flags are cleared even when no form is cached, so the next subscribe starts from a
		/// clean record.
		/// </summary>
		private void UnsubscribeFormEvents()
		{
			if (e_Form != null)
			{
				if ((subscribedFormEvents & HookFlags.ResizeHooked) != 0)
					e_Form.Resize -= new EventHandler(OnResize);
				if ((subscribedFormEvents & HookFlags.LayoutHooked) != 0)
					e_Form.Layout -= new LayoutEventHandler(OnParentLayout);
				if ((subscribedFormEvents & HookFlags.DeactivateHooked) != 0)
					e_Form.Deactivate -= new EventHandler(OnFormDeactivate);
			}
			subscribedFormEvents = HookFlags.None;
		}

		/// <summary>
		/// One bit per form event, so any subset of hooked events can be recorded in
		/// subscribedFormEvents.
		/// </summary>
		[Flags]
		private enum HookFlags
		{
			None = 0,
			ResizeHooked = 0x1,
			LayoutHooked = 0x2,
			DeactivateHooked = 0x4
		};

		/// <summary>
		/// Acts only when the registry is neither active nor locked. Open bars stay open if the
		/// mouse is over any registered bar (checked with the clipped HitTest); otherwise all bars
		/// are closed.
		/// </summary>
		void OnFormDeactivate(object sender, System.EventArgs evt)
		{
			if (!ComponentRegistry.GetOrCreateInstance().IsActive && !ComponentRegistry.GetOrCreateInstance().IsLocked)
			{
				Point pt = Control.MousePosition;
				foreach (ICommandBarHost b in ComponentRegistry.GetOrCreateInstance())
					if (b.HitTest(pt))
						return;
				CommandBarBase.CloseAll(true);
			}
		}

		private void OnResize(object sender, System.EventArgs e)
		{
			ArrangeBars();
		}

		private void OnParentLayout(object sender, LayoutEventArgs e)
		{
			ArrangeBars();
		}

		/// <summary>
		/// Nothing is recomputed while the owner form or its MDI parent is minimized.
		/// </summary>
		void ArrangeBars()
		{
			Form form = this.FindForm();
			if (form != null && form.WindowState == FormWindowState.Minimized)
				return;
			if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized)
				return;

			// Applies only to autosized bars with a parent. The available area is the parent's
			// client size, or the grandparent's when the parent is a CalviNixDock. A zero width or
			// height skips the reset; otherwise host.Reset(true) and then host.Reset() run in that
			// order.
			if (this.AutoSize && this.Parent != null)
			{
				Size sz = this.Parent.ClientSize;
				if (this.Parent is CalviNixDock && this.Parent.Parent != null)
				{
					sz = this.Parent.Parent.ClientSize;
				}
				if (sz.Width > 0 && sz.Height > 0)
				{
					host.Reset(true);
					host.Reset();
				}
			}
		}

		/// <summary>
		/// Returns the component that supplies the ambient value of the specified property.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <returns>The command holder whose visual style applies, or null.</returns>
		public Component IC1GetAmbientRootSource(string propertyName)
		{
			// Only VisualStyle has an ambient source. A holder whose own style is Custom is not
			// returned, so its style is not pushed onto the bar.
			if (propertyName == "VisualStyle")
			{
				CalviNixHolder holder = ControlHelper.GetHolderForComponent(this);
				if (holder != null && holder.VisualStyle != VisualStyle.Custom)
					return holder;
			}
			return null;
		}

		/// <summary>
		/// Docking turns AutoSize and Movable off through their property descriptors. The bar is
		/// then stretched to the parent's client extent along the docked side. Example: with Dock
		/// set to Top in a parent 640 pixels wide, Width becomes 640; with Left, only Height is
		/// copied.
		/// </summary>
		protected override void OnDockChanged(EventArgs e)
		{
			if (this.Dock != DockStyle.None)
			{
				TypeDescriptor.GetProperties(this)["AutoSize"].SetValue(this, false);
				TypeDescriptor.GetProperties(this)["Movable"].SetValue(this, false);
			}
			// Link measurements are invalidated on every dock change, including a change back to
			// None.
			commandLinks.InvalidateLinks(false);
			if (this.Parent != null && this.Dock != DockStyle.None)
			{
				switch (this.Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
						this.Height = this.Parent.ClientRectangle.Height;
						break;
					case DockStyle.Top:
					case DockStyle.Bottom:
						this.Width = this.Parent.ClientRectangle.Width;
						break;
					case DockStyle.Fill:
						this.SetBounds(0, 0, this.Parent.ClientRectangle.Width, this.Parent.ClientRectangle.Height);
						break;
				}
			}

			base.OnDockChanged(e);
		}

		/// <summary>
		/// A one-shot handler that climbs the tree. It removes itself from the sender and retries
		/// the lookup. If there is still no holder, it subscribes to ParentChanged on the sender's
		/// topmost ancestor, so the next reparenting of that tree tries again.
		/// </summary>
		private void TryCommandHolder(object sender, EventArgs e)
		{
			((Control)sender).ParentChanged -= new EventHandler(TryCommandHolder);
			if (CommandHolder == null)
			{
				CommandHolder = CommandBarBase.GetCommandHolder(this);
				if (CommandHolder == null)
				{
					Control lastParent = null;
					for (Control p = sender as Control; p != null; p = p.Parent)
						lastParent = p;
					if (lastParent != null)
						lastParent.ParentChanged += new EventHandler(TryCommandHolder);
				}
			}
		}

		/// <summary>
		/// Runs after the base handler. It unhooks the old parent's Resize and Layout (swallowing
		/// errors), hooks the new parent, refreshes the appearance and notifies the host.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// When no holder is reachable yet, the bar waits on the parent's ParentChanged;
			// TryCommandHolder then keeps climbing until a holder is found.
			if (CommandHolder == null && this.Parent != null)
			{
				CommandHolder = CommandBarBase.GetCommandHolder(this.Parent);
				if (CommandHolder == null)
					this.Parent.ParentChanged += new EventHandler(TryCommandHolder);
			}

			if (e_Parent != null)
			{
				try
				{
					e_Parent.Resize -= new EventHandler(OnResize);
					e_Parent.Layout -= new LayoutEventHandler(OnParentLayout);
				}
				catch { }
			}

			e_Parent = Parent;
			commandLinks.InvalidateLinks(false);

			if (e_Parent != null)
			{
				e_Parent.Resize += new EventHandler(OnResize);
				e_Parent.Layout += new LayoutEventHandler(OnParentLayout);
				lookAndFeel.InvalidateAppearance();
				// Under any parent other than a CalviNixDock or FloatingForm, CustomizeButton is
				// cleared without raising an event. This is the same parent rule the setter checks
				// through LineSpacing.
				if (!(Parent is CalviNixDock) && !(Parent is FloatingForm) && customizeButton)
					customizeButton = false;
			}
			host.OnIdle(e);
		}

		/// <summary>
		/// The base paints the background first, and the host then draws the bar's content over it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			host.DrawBar(e);
		}

		/// <summary>
		/// A hosted child with a Transparent back color takes the bar's effective BackColor at the
		/// moment it is added; later BackColor changes are not copied to it here.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			commandLinks.InvalidateLinks(false);
			base.OnControlAdded(e);
			if (e.Control.BackColor == Color.Transparent)
				e.Control.BackColor = this.BackColor;
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			commandLinks.InvalidateLinks(false);
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// The host layout is reset before the base layout positions the child controls.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			host.Reset();
			base.OnLayout(e);
		}

		/// <summary>
		/// The new location is recorded as the user position unless an internal move is in
		/// progress. Autosized bars also reset their host layout on every move.
		/// </summary>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			if (!internalMoving)
				oldLocation = this.Location;
			if (autosize)
				host.Reset();
		}

		/// <summary>
		/// A font change alters link sizes, so the links are re-measured and the layout is rebuilt.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			commandLinks.InvalidateLinks(false);
			host.Reset();
		}

		/// <summary>
		/// Recomputes the look-and-feel first, then lets the host update its colors from it.
		/// </summary>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			lookAndFeel.InvalidateAppearance();
			host.UpdateColors();
		}

		/// <summary>
		/// Hooks the owner form if none is cached yet, then redraws the host before the base layout
		/// setup. OnInitComplete calls this again if no form had been found by the time the holder
		/// finishes initializing.
		/// </summary>
		protected override void InitLayout()
		{
			if (e_Form == null)
			{
				this.UnsubscribeFormEvents();
				e_Form = this.FindForm();
				if (e_Form != null)
				{
					this.SubscribeFormEvents();
				}
			}
			host.Redraw();
			base.InitLayout();
		}

		/// <summary>
		/// In design mode the mouse handlers skip both the host and the base calls, so no mouse
		/// events are raised on the bar in the designer. Only MouseDown and MouseLeave are routed
		/// to the bar designer instead.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			if (!this.DesignMode)
			{
				host.ClearLinkOnLeave(e);
				base.OnMouseEnter(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				host.ProcessMouseMove(e);
				base.OnMouseMove(e);
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			if (!this.DesignMode)
			{
				host.OnGotFocus(e);
				base.OnMouseHover(e);
			}
		}

		/// <summary>
		/// In design mode this reaches the designer only when a designer helper is registered.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				host.OnMouseDown(e);
				base.OnMouseDown(e);
			}
			else
			{
				if (CalviNix.BarDesignerHelper != null)
					CalviNix.BarDesignerHelper.GetDesigner(this).OnBarMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				host.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				host.OnMouseMove(e);
				base.OnMouseWheel(e);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (!this.DesignMode)
			{
				host.HandleLeave(e);
				base.OnMouseLeave(e);
			}
			else
			{
				if (CalviNix.BarDesignerHelper != null)
					CalviNix.BarDesignerHelper.GetDesigner(this).OnBarMouseLeave();
			}
		}

		/// <summary>
		/// Assigning any background image switches VisualStyle to Custom; clearing the image leaves
		/// the style unchanged.
		/// </summary>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			if (BackgroundImage != null)
				this.VisualStyle = VisualStyle.Custom;
		}

		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			lookAndFeel.InvalidateAppearance();
			base.OnBackgroundImageLayoutChanged(e);
		}

		/// <summary>
		/// An explicitly stored color forces VisualStyle to Custom, whose setter rebuilds the
		/// look-and-feel; otherwise only the appearance is recomputed. The parent is invalidated in
		/// both cases.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			if (ShouldSerializeBackColor())
				this.VisualStyle = VisualStyle.Custom;
			else if (lookAndFeel != null)
				lookAndFeel.InvalidateAppearance();
			if (Parent != null)
				Parent.Invalidate();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			// Any fore color other than the ambient one (the parent's, else the default) makes the
			// style Custom.
			if (ForeColor != (Parent != null ? Parent.ForeColor : System.Windows.Forms.Control.DefaultForeColor))
				this.VisualStyle = VisualStyle.Custom;
		}

		/// <summary>
		/// host.Suspended simply mirrors the visibility value passed in.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);
			host.Suspended = value;
		}

		/// <summary>
		/// Text changes repaint the parent only while the bar is floating.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (Floating)
				Parent.Invalidate();
		}

		/// <summary>
		/// Overrides the OnCursorChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnCursorChanged(EventArgs e)
		{
			// A cursor change made on the bar itself cancels the host's mouse-over state; one
			// inherited from the parent does not. The flag is cleared after the base call, so it
			// applies to one notification only.
			if (!fParentCursorChanged)
				host.CancelMouseOver();
			base.OnCursorChanged(e);
			fParentCursorChanged = false;
		}

		/// <summary>
		/// Overrides the OnParentCursorChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnParentCursorChanged(EventArgs e)
		{
			// The flag must be set before the base call, because the base raises the CursorChanged
			// that OnCursorChanged inspects.
			fParentCursorChanged = true;
			base.OnParentCursorChanged(e);
		}

		/// <summary>
		/// Overrides the OnRightToLeftChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Right-to-left changes flip the link positions, so links are re-measured and the
			// layout rebuilt before the repaint.
			commandLinks.InvalidateLinks(false);
			host.Reset();
			Invalidate();
			base.OnRightToLeftChanged(e);
		}

		#endregion

		#region Properties (Public)

		/// <summary>
		/// These shadows ignore assignments and always report the defaults, so designer
		/// serialization never writes them.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool TabStop
		{
			get { return false; }
			set { }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(0)]
		public new int TabIndex
		{
			get { return 0; }
			set { }
		}

		#region Docs for HideFirstDelimiter START
		/// <summary>
		/// Gets or sets a value indicating whether the control should hide the first delimiter
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		DefaultValue(false),
		C1Description(typeof(CommandStrings), "C1ToolBar.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")
		]
		public bool HideFirstDelimiter
		{
			get
			{
				return bHideFirstDelimiter;
			}
			set
			{
				bHideFirstDelimiter = value;
			}
		}
		/// <summary>
		/// Only stored here; changing it triggers no relayout or repaint in this class.
		/// </summary>
		bool bHideFirstDelimiter = false;
		#endregion

		#region Docs for VisualStyle
		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Description(typeof(CommandStrings), "Common.VisualStyle", "Gets or sets the visual style of the control.")
		]
		public VisualStyle VisualStyle
		{
			// Reports Custom while a theme object model is active, whatever value is stored in
			// style.
			get
			{
				if (c1ThemeSet)
					return VisualStyle.Custom;
				else
					return style;
			}
			set
			{
				// Changes are detected against the stored field, not the getter. Non-Custom values
				// clear explicit colors and the background image and become the base style; Custom
				// keeps them. Example: setting BackColor to Red makes the style Custom; assigning
				// Office2010Blue then clears Red, and the look-and-feel color shows again.
				bool valueChanged = style != value;
				style = value;
				if (value != VisualStyle.Custom)
				{
					ResetVisualStyleValues();
					VisualStyleBase = value;
				}
				((IStyledControl)this).ResumeLocationTracking();
				if (valueChanged)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Indicates whether the VisualStyle property should be serialized to code.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeVisualStyle()
		{
			// Nothing is serialized while themed or while the provider reports IsRootValue;
			// otherwise only values other than OfficeXP are written.
			if (c1ThemeSet)
				return false;
			if (provider == null || provider.IsRootValue)
				return false;
			return this.VisualStyle != VisualStyle.OfficeXP;
		}

		/// <summary>
		/// Indicates whether the VisualStyleBase property should be serialized to code.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeVisualStyleBase()
		{
			// While themed, the base style is not serialized either.
			if (c1ThemeSet)
				return false;
			return VisualStyleBase != VisualStyle.OfficeXP;
		}
		/// <summary>
		/// Resets the VisualandStyle property to its factory settings.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			// Does nothing when the provider reports IsRootValue. Otherwise explicit values are
			// cleared, the style falls back to OfficeXP, and the provider then restores its
			// ambient value.
			if (provider.IsRootValue)
				return;
			ResetVisualStyleValues();
			this.VisualStyle = VisualStyle.OfficeXP;
			provider.RestoreAmbientValue();
		}

		/// <summary>
		/// Clearing the image raises OnBackgroundImageChanged, which leaves the style alone because
		/// the image is now null. ResetBackColor needs lookAndFeel to exist.
		/// </summary>
		private void ResetVisualStyleValues()
		{
			ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();
			BackgroundImage = null;
		}
		#endregion

		#region Docs for BackColor
		/// <summary>
		/// Gets or sets the background color of the toolbar.
		/// </summary>
		override public Color BackColor
		{
			get
			{
				// Priority order: the explicit color, then the look-and-feel color, then
				// SystemColors.Control before the look-and-feel has been built.
				if (!backColor.IsEmpty)
					return backColor;
				return lookAndFeel != null ? lookAndFeel.BackColor : SystemColors.Control;
			}
			set
			{
				// The change handler runs even when the same color is assigned again.
				backColor = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			// Unlike the setter, this raises no change notification and does not alter the style;
			// it only marks the appearance for recomputation.
			backColor = Color.Empty;
			lookAndFeel.InvalidateAppearance();
		}
		/// <summary>
		/// Indicates whether the BackColor property should be serialized to code.
		/// </summary>
		/// <returns></returns>
		protected new bool ShouldSerializeBackColor()
		{
			// Only an explicitly stored color is serialized; colors taken from the look-and-feel
			// are not.
			return (!backColor.IsEmpty);
		}
		#endregion

		#region Docs for BackHiColor
		/// <summary>
		/// This gets or sets the background color of the highlighted item.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1ToolBar.BackHiColor", "Gets or sets the background color of the highlighted item.")
		]
		public Color BackHiColor
		{
			get
			{
				if (!backHiColor.IsEmpty)
					return backHiColor;
				return lookAndFeel != null ? lookAndFeel.BackHiColor : SystemColors.Highlight;
			}
			set
			{
				// The change handler and event run only when the value actually differs from the
				// stored one.
				if (backHiColor != value)
				{
					backHiColor = value;
					OnBackHiColorChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Resets the BackHiColor property to its default value.
		/// </summary>
		protected void ResetBackHiColor()
		{
			backHiColor = Color.Empty;
		}
		/// <summary>
		/// Indicates whether the BackHiColor property should be serialized to code.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeBackHiColor()
		{
			return (!backHiColor.IsEmpty);
		}
		#endregion

		#region Docs for ForeHiColor
		/// <summary>
		/// This gets or sets the text color of the highlighted item.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1ToolBar.ForeHiColor", "Gets or sets the text color of the highlighted item.")
		]
		public Color ForeHiColor
		{
			get
			{
				if (!foreHiColor.IsEmpty)
					return foreHiColor;
				return (lookAndFeel != null) ? lookAndFeel.ForeHiColor : SystemColors.HighlightText;
			}
			set
			{
				if (foreHiColor != value)
				{
					foreHiColor = value;
					OnForeHiColorChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Resets the ForeHiColor property to its default value.
		/// </summary>
		protected void ResetForeHiColor()
		{
			foreHiColor = Color.Empty;
		}
		/// <summary>
		/// Indicates whether the ForeHiColor property should be serialized to code.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeForeHiColor()
		{
			return (!foreHiColor.IsEmpty);
		}
		#endregion

		#region Docs for CommandHolder
		/// <summary>
		/// Holds a reference to the commandHolder (where CommandSource are stored)
		/// </summary>

		private CalviNixHolder e_CommandHolder;

		/// <summary>
		/// Gets or sets the associated CommandHolder
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public CalviNixHolder CommandHolder
		{
			get { return e_CommandHolder; }
			set
			{
				// If the current holder reports the new one through IsCommandHolderChain, the
				// assignment is ignored and the current holder is kept. Otherwise InitComplete is
				// moved from the old holder to the new one, and the look-and-feel is rebuilt in
				// between.
				if (value != e_CommandHolder)
				{
					if (e_CommandHolder != null)
					{
						if (value != null && e_CommandHolder.IsCommandHolderChain(value))
							return;
						e_CommandHolder.InitComplete -= new System.EventHandler(OnInitComplete);
					}
					e_CommandHolder = value;
					((IStyledControl)this).ResumeLocationTracking();
					if (e_CommandHolder != null)
					{
						e_CommandHolder.InitComplete += new System.EventHandler(OnInitComplete);
					}
				}
			}
		}
		#endregion

		#region Docs for IsFloating
		/// <summary>
		/// Indicates whether the toolbar is floating.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false),
		C1Description(typeof(CommandStrings), "C1ToolBar.Floating", "Indicates whether the toolbar is floating.")
		]
		public bool Floating
		{
			get
			{
				// Read-only here; the floating state is kept by the host.
				return host.Floating;
			}
		}
		#endregion

		#region Docs for Horizontal
		/// <summary>
		/// Gets or sets the orientation of the toolbar.
		/// </summary>
		[		
		C1Category(typeof(CommandStrings), "Layout"),
		C1Description(typeof(CommandStrings), "C1ToolBar.Horizontal", "Gets or sets the orientation of the toolbar."),
		Browsable(true),
		DefaultValue(true)
		]
		public bool Horizontal
		{
			get
			{
				// The orientation is stored in host.IsOpen, and ICommandTextStyle.IsWordWrap reads
				// the same flag.
				return host.IsOpen;
			}
			set
			{
				// After host.SetTracking(value), AdjustLayoutProperties calls SetTracking(false)
				// for DropDownMenu bars. Setting true on such a bar therefore leaves it vertical,
				// although HorizontalChanged is still raised.
				if (host.IsOpen != value)
				{
					host.SetTracking(value);
					AdjustLayoutProperties();
					commandLinks.InvalidateLinks(false);
					((ICommandBarHost)this).Refresh();
					OnHorizontalChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Docs for Movable
		/// <summary>
		/// Gets or sets the value indicating whether the toolbar can be moved by the user.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Layout"), 
		C1Description(typeof(CommandStrings), "C1ToolBar.Movable", "Gets or sets the value indicating whether the toolbar can be moved by the user."),
		RefreshProperties(RefreshProperties.All)
		]
		public bool Movable
		{
			get
			{
				// Parent is read without a null check outside design mode; IsDrawDragger is false
				// when there is no CalviNixDock parent, so the short-circuit keeps Parent from
				// being touched in that case.
				return IsDrawDragger && (DesignMode || this.Parent.Enabled);
			}
			set
			{
				// The dragger state is captured before the change, so a refresh happens only when
				// dragger visibility actually flips.
				bool oldIsDrawDraggerValue = IsDrawDragger;
				movable = value;
				AdjustLayoutProperties();
				if (Movable)
					TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
				if (oldIsDrawDraggerValue != IsDrawDragger)
					((ICommandBarHost)this).Refresh();
			}
		}

		/// <summary>
		/// Resets the Movable property to its default value.
		/// </summary>
		protected internal void ResetMovable()
		{
			// Only the field is restored; there is no relayout, refresh or event.
			movable = true;
		}
		/// <summary>
		/// Indicates whether the Movable property should be serialized to code.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeMovable()
		{
			return (movable == false);
		}


		internal bool IsDrawDragger
		{
			get
			{
				// In design mode a movable bar only needs a CalviNixDock parent.
				if (DesignMode)
					return movable && (Parent is CalviNixDock);
				// At run time the bar must also be undocked and have a Form as its root container.
				// Example: a movable bar docked Top inside a CalviNixDock shows no dragger.
				return movable && (Parent is CalviNixDock) && this.Dock == DockStyle.None && (((ICommandBarHost)this).RootContainer is System.Windows.Forms.Form);
			}
		}
		#endregion

		#region Docs for ButtonLayoutHors
		/// <summary>
		/// Gets or sets the layout of the buttons when the toolbar is horizontal.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLayoutHorz", "Gets or sets the layout of the buttons when the toolbar is horizontal."),
		DefaultValue(ButtonLayoutEnum.TextOnRight)
		]
		public ButtonLayoutEnum ButtonLayoutHorz
		{
			get
			{
				return ButtonLayoutHorzCore;
			}
			set
			{
				// Horizontal layout has no DropDownMenu constraint, so AdjustLayoutProperties is
				// not called here.
				if (ButtonLayoutHorzCore != value)
				{
					ButtonLayoutHorzCore = value;
					commandLinks.InvalidateLinks(false);
					((ICommandBarHost)this).Refresh();
					OnButtonLayoutHorzChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for ButtonLayoutVert
		/// <summary>
		/// Gets or sets the layout of the buttons when the toolbar is vertical.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		Browsable(true),
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLayoutVert", "Gets or sets the layout of the buttons when the toolbar is vertical."),
		DefaultValue(ButtonLayoutEnum.TextBelow)
		]
		public ButtonLayoutEnum ButtonLayoutVert
		{
			get
			{
				return ButtonLayoutVertCore;
			}
			set
			{
				if (ButtonLayoutVertCore != value)
				{
					ButtonLayoutVertCore = value;
					AdjustLayoutProperties();
					commandLinks.InvalidateLinks(false);
					((ICommandBarHost)this).Refresh();
					OnButtonLayoutVertChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for ButtonLookHors
		/// <summary>
		/// Gets or sets the default look of the buttons when the toolbar is horizontal.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookHorz", "Gets or sets the default look of the buttons when the toolbar is horizontal."),
		DefaultValue(ButtonLookFlags.Default)
		]
		public ButtonLookFlags ButtonLookHorz
		{
			get
			{
				return currentLookHorz;
			}
			set
			{
				if (currentLookHorz != value)
				{
					currentLookHorz = value;
					commandLinks.InvalidateLinks(false);
					((ICommandBarHost)this).Refresh();
					OnButtonLookHorzChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for ButtonLookVert
		/// <summary>
		/// Gets or sets the default look of the buttons when the toolbar is vertical.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookVert", "Gets or sets the default look of the buttons when the toolbar is vertical."),
		DefaultValue(ButtonLookFlags.Default)
		]
		public ButtonLookFlags ButtonLookVert
		{
			get
			{
				return currentLookVert;
			}
			set
			{
				if (currentLookVert != value)
				{
					currentLookVert = value;
					AdjustLayoutProperties();
					commandLinks.InvalidateLinks(false);
					((ICommandBarHost)this).Refresh();
					OnButtonLookVertChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for MinButtonSize
		/// <summary>
		/// Gets or sets the minimum size (width and height) of button in toolbar.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		Browsable(true),
		DefaultValue(24),
		C1Description(typeof(CommandStrings), "C1ToolBar.MinButtonSize", "Gets or sets the minimum size (width and height) of button in toolbar.")
		]
		public int MinButtonSize
		{
			get
			{
				return host.MinButtonSize;
			}
			set
			{
				if (host.MinButtonSize != value)
				{
					// The host may store something other than the requested value. Links, refresh
					// and the event are updated only when the host ends up holding exactly that
					// value; for example, if it keeps a different number after 4 is set, nothing
					// is raised.
					host.MinButtonSize = value;
					if (host.MinButtonSize == value)
					{
						commandLinks.InvalidateLinks(false);
						((ICommandBarHost)this).Refresh();
						OnMinButtonSizeChanged(EventArgs.Empty);
					}
				}
			}
		}
		#endregion

		#region Docs for ButtonWidth
		/// <summary>
		/// Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are 
		/// individually sized).
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Layout"),
		DefaultValue(0),
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonWidth", "Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized).")
		]
		public int ButtonWidth
		{
			get
			{
				return host.ButtonWidth;
			}
			set
			{
				if (host.ButtonWidth != value)
				{
					// Same rule as MinButtonSize: only a value the host keeps unchanged counts as
					// a change. A width of 0 means buttons are sized individually.
					host.ButtonWidth = value;
					if (value == host.ButtonWidth)
					{
						commandLinks.InvalidateLinks(false);
						((ICommandBarHost)this).Refresh();
						OnButtonWidthChanged(EventArgs.Empty);
					}
				}
			}
		}
		#endregion

		#region Docs for CustomizeButton
		/// <summary>
		/// Gets or sets the visibility of customize button.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Behavior"),
		DefaultValue(false),
		C1Description(typeof(CommandStrings), "C1ToolBar.CustomizeButton", "Gets or sets the visibility of customize button.")
		]
		public bool CustomizeButton
		{
			get
			{
				return customizeButton;
			}
			set
			{
				if (customizeButton != value)
				{
					// Turning the button on throws CalviNixException unless LineSpacing holds;
					// turning it off is always allowed. For DropDownMenu bars,
					// AdjustLayoutProperties then sets the field back to false, yet
					// CustomizeButtonChanged is still raised.
					if (value && !LineSpacing())
						throw new CalviNixException(CommandStrings.Strings.OnlyDockedBarsCustomizable);
					customizeButton = value;
					AdjustLayoutProperties();
					((ICommandBarHost)this).Refresh();
					OnCustomizeButtonChanged(EventArgs.Empty);
				}
			}
		}

		internal bool LineSpacing()
		{
			// True when the bar has no parent, or its parent is a CalviNixDock or FloatingForm.
			return Parent == null || (Parent is CalviNixDock || Parent is FloatingForm);
		}
		#endregion

		#region Docs for ButtonLookEnforceHorz
		/// <summary>
		/// Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Behavior"),
		DefaultValue(false),
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookEnforceHorz", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz.")
		]
		public bool ButtonLookEnforceHorz
		{
			get { return buttonLookEnforceHorz; }
			set
			{
				if (this.buttonLookEnforceHorz != value)
				{
					this.buttonLookEnforceHorz = value;
					((ICommandBarHost)this).Refresh();
					OnButtonLookEnforceHorzChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for ButtonLookEnforceVert
		/// <summary>
		/// Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookEnforceVert", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert."),
		DefaultValue(false)
		]
		public bool ButtonLookEnforceVert
		{
			get { return buttonLookEnforceVert; }
			set
			{
				if (this.buttonLookEnforceVert != value)
				{
					this.buttonLookEnforceVert = value;
					((ICommandBarHost)this).Refresh();
					OnButtonLookEnforceVertChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for CommandLinks
		/// <summary>
		/// Gets the collection of commandlinks.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		C1Description(typeof(CommandStrings), "C1ToolBar.CommandLinks", "Gets the collection of commandlinks."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CalviNixLinks CommandLinks
		{
			get { return commandLinks; }
		}

		internal VisibleLinkCollection VisibleLinks
		{
			get { return visibleLinks; }
		}
		#endregion

		#region Docs for ButtonLayoutCurrent
		/// <summary>
		/// Gets the layout of the buttons when the toolbar is dynamic.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public ButtonLayoutEnum ButtonLayoutCurrent
		{
			get
			{
				// Chooses between the horizontal and vertical layout according to the current
				// orientation.
				return Horizontal ? ButtonLayoutHorzCore : ButtonLayoutVertCore;
			}
		}
		#endregion

		#region Docs for ButtonLookCurrent
		/// <summary>
		/// Gets default look of the buttons when the toolbar is dynamic.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public ButtonLookFlags ButtonLookCurrent
		{
			get
			{
				ButtonLookFlags look = (Horizontal ? currentLookHorz : currentLookVert);
				// Default resolves to Image. Example: a vertical bar whose ButtonLookVert is
				// Default reports Image.
				if (look == ButtonLookFlags.Default)
					return ButtonLookFlags.Image;
				else
					return look;
			}
		}
		#endregion

		#region Docs for ButtonLookEnforceCurrent
		/// <summary>
		/// Gets a value indicating whether to force all buttons to comply with ButtonLookHorz/ButtonLookVert depending on current horizontal state.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool ButtonLookEnforceCurrent
		{
			get { return Horizontal ? buttonLookEnforceHorz : buttonLookEnforceVert; }
		}
		#endregion

		#region Docs for BackImageInImageBar
		/// <summary>
		/// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		DefaultValue(false),
		C1Description(typeof(CommandStrings), "C1ToolBar.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")
		]
		public bool BackImageInImageBar
		{
			get
			{
				return this.backImageInImageBar;
			}
			set
			{
				// Only the appearance is invalidated; the links are not re-measured.
				this.backImageInImageBar = value;
				lookAndFeel.InvalidateAppearance();
			}
		}
		#endregion

		#region Docs for Border
		/// <summary>
		/// Gets the Border use by this class.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public C1Border Border
		{
			get
			{
				return this.currentBorder;
			}
			set
			{
				// A border owned by another control is given this bar as owner. Only a border
				// already owned by this bar raises BorderChanged directly here. The refresh runs
				// in both cases.
				if (currentBorder != value)
				{
					currentBorder = value;
					if (this.currentBorder.Owner != this)
						this.currentBorder.Owner = this;
					else
					    OnBorderChanged(EventArgs.Empty);
					((ICommandBarHost)this).Refresh();
				}
			}
		}
		/// <summary>
		/// Resets the Border property to its default value.
		/// </summary>
		public void ResetBorder()
		{
			this.currentBorder.Reset();
		}
		/// <summary>
		/// Indicates whether the Border property should be serialized to code.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeBorder()
		{
			return this.currentBorder.ShouldSerialize();
		}
		#endregion

		#region Docs for AutoSize
		/// <summary>
		/// Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items. 
		/// </summary>
		[
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Category(typeof(CommandStrings), "Layout"),
		C1Description(typeof(CommandStrings), "C1ToolBar.AutoSize", "Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items."),
		DefaultValue(true),
		RefreshProperties(RefreshProperties.All)
		]
		public new bool AutoSize
		{
			get
			{
				return autosize;
			}
			set
			{
				if (autosize != value)
				{
					// host.BuildLayout is zeroed and the links re-measured. Enabling AutoSize
					// undocks the bar; disabling it on a C1OutPage docks it Fill, which makes
					// OnDockChanged set AutoSize to false again, a no-op since it already is.
					autosize = value;
					host.BuildLayout = 0;
					commandLinks.InvalidateLinks(false);
					if (autosize)
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
					else if (Parent is C1OutPage)
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.Fill);
					host.Reset();
				}
			}
		}
		#endregion

		#region Docs for ButtonAlign
		/// <summary>
		/// Gets or sets the button alignment for vertical toolbars.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Layout"),
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonAlign", "Gets or sets the button alignment for vertical toolbars."),
		DefaultValue(StringAlignment.Center)
		]
		public StringAlignment ButtonAlign
		{
			get { return buttonAlign; }
			set
			{
				if (buttonAlign != value)
				{
					buttonAlign = value;
					AdjustLayoutProperties();
					commandLinks.InvalidateLinks(false);
					((ICommandBarHost)this).Refresh();
					OnButtonAlignChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for ToolBarStyle
		/// <summary>
		/// Gets or sets the style of the toolbar.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Layout"),
		DefaultValue(ToolBarStyleEnum.Default),
		C1Description(typeof(CommandStrings), "C1ToolBar.ToolBarStyle", "Gets or sets the style of the toolbar.")
		]
		public ToolBarStyleEnum ToolBarStyle
		{
			get
			{
				return toolBarStyle;
			}
			set
			{
				if (toolBarStyle != value)
				{
					// DropDownMenu forces its constraints through AdjustLayoutProperties.
					// Switching back to Default restores the vertical defaults only in design
					// mode; at run time the forced values, including Movable and CustomizeButton,
					// remain.
					toolBarStyle = value;
					AdjustLayoutProperties();
					if (toolBarStyle == ToolBarStyleEnum.Default && this.DesignMode)
					{
						buttonAlign = StringAlignment.Center;
						currentLookVert = ButtonLookFlags.Default;
						ButtonLayoutVertCore = ButtonLayoutEnum.TextBelow;
					}
					commandLinks.InvalidateLinks(false);
					((ICommandBarHost)this).Refresh();
					OnToolBarStyleChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for ShowToolTips
		/// <summary>
		/// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		DefaultValue(true),
		C1Description(typeof(CommandStrings), "C1ToolBar.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.")
		]
		public bool ShowToolTips
		{
			get
			{
				return this.showToolTips;
			}
			set
			{
				if (this.showToolTips != value)
				{
					this.showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for CustomizeOptions
		/// <summary>
		/// Gets or sets the value indicating what can be customized in this toolbar.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		DefaultValue(CustomizeOptionsFlags.AllowAll),
		C1Description(typeof(CommandStrings), "C1ToolBar.CustomizeOptions", "Gets or sets the value indicating what can be customized in this toolbar."),
		Localizable(true)
		]
		public CustomizeOptionsFlags CustomizeOptions
		{
			get { return cs; }
			// A value the validator rejects is not stored, and the previous flags stay in effect.
			set { if (validator.Validate(this.cs, value)) this.cs = value; }
		}
		#endregion

		#region Docs for Wrap
		/// <summary>
		/// Gets or sets the value indicating whether to wrap the toolbar or show a "More..." button if not all items fit on a single line.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		DefaultValue(false),
		C1Description(typeof(CommandStrings), "C1ToolBar.Wrap", "Gets or sets the value indicating whether to wrap the toolbar or show a \"More...\" button if not all items fit on a single line.")
		]
		public bool Wrap
		{
			get
			{
				// Floating bars always report Wrap as true and ignore assignments.
				if (this.host.Floating)
					return true;
				return host.Wrap;
			}
			set
			{
				// Outside floating, a real change relayouts and repaints the bar before
				// WrapChanged is raised.
				if (this.host.Floating)
					return;
				if (host.Wrap != value)
				{
					host.Wrap = value;
					host.Reset();
					Invalidate();
					OnWrapChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Behavior"),
		DefaultValue(false),
		C1Description(typeof(CommandStrings), "C1ToolBar.WrapText", "Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit.")
		]
		public bool WrapText
		{
			get
			{
				return bIsWrapText;
			}
			set
			{
				if (bIsWrapText != value)
				{
					// Links are re-measured, since wrapping changes their text size.
					bIsWrapText = value;
					commandLinks.InvalidateLinks(false);
					((ICommandBarHost)this).Refresh();
					OnWrapTextChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Docs for CustomizeMode
		/// <summary>
		/// Indicates whether the toolbar is in customize mode.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description(typeof(CommandStrings), "C1ToolBar.CustomizeMode", "Indicates whether the toolbar is in customize mode.")
		]
		public bool CustomizeMode
		{
			get
			{
				// Reads the same host flag as ICommandBarHost.Highlighted.
				return host.Highlighted;
			}
		}
		#endregion

		#region Docs for CloseMoreOnItemClick
		/// <summary>
		/// Gets or sets the value indicating whether the menu that is automatically created when some items
		/// do not fit on the toolbar closes when an item on that menu is clicked.
		/// </summary>
		[DefaultValue(true),
		C1Description(typeof(CommandStrings), "C1ToolBar.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the toolbar closes when an item on that menu is clicked."),
		C1Category(typeof(CommandStrings), "Behavior"),
		]
		public bool CloseMoreOnItemClick
		{
			get
			{
				return closeMoreOnItemClick;
			}
			set
			{
				closeMoreOnItemClick = value;
			}
		}
		#endregion

		#endregion

		#region Methods (Public)

		/// <summary>
		/// VisualStyleChanged event
		/// </summary>
		virtual protected void OnVisualStyleChanged(EventArgs e)
		{
			// Relayouts first, then asks CalviNixDock to broadcast an invalidate for the owning
			// form, which may be null here, and finally raises the event.
			host.Reset();
			CalviNixDock.BroadcastInvalidate(this.FindForm());
			if (VisualStyleChanged != null)
				VisualStyleChanged(this, e);
		}

		/// <summary>
		/// WrapChanged event
		/// </summary>
		/// <param name="e"></param>
		virtual protected void OnWrapChanged(EventArgs e)
		{
			if (WrapChanged != null)
				WrapChanged(this, e);
		}

		/// <summary>
		/// WrapTextChanged event
		/// </summary>
		/// <param name="e"></param>
		virtual protected void OnWrapTextChanged(EventArgs e)
		{
			if (WrapTextChanged != null)
				WrapTextChanged(this, e);
		}
		#region Code which is useful either for OnMethods to ensure correct behaviour / compatibility
		/// <summary>
		/// OnReset event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnReset(System.EventArgs e)
		{
			if (Reset != null)
			{
				Reset(this, e);
			}
		}

		/// <summary>
		/// OnButtonAlignChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnButtonAlignChanged(System.EventArgs e)
		{
			if (ButtonAlignChanged != null)
			{
				ButtonAlignChanged(this, e);
			}
		}

		/// <summary>
		/// OnButtonWidthChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnButtonWidthChanged(System.EventArgs e)
		{
			if (ButtonWidthChanged != null)
			{
				ButtonWidthChanged(this, e);
			}
		}

		/// <summary>
		/// MinButtonSizeChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnMinButtonSizeChanged(System.EventArgs e)
		{
			if (MinButtonSizeChanged != null)
			{
				MinButtonSizeChanged(this, e);
			}
		}

		/// <summary>
		/// OnCustomizeButtonChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnCustomizeButtonChanged(System.EventArgs e)
		{
			if (CustomizeButtonChanged != null)
			{
				CustomizeButtonChanged(this, e);
			}
		}

		/// <summary>
		/// OnToolBarStyleChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnToolBarStyleChanged(System.EventArgs e)
		{
			if (ToolBarStyleChanged != null)
			{
				ToolBarStyleChanged(this, e);
			}
		}

		/// <summary>
		/// OnHorizontalChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnHorizontalChanged(System.EventArgs e)
		{
			if (HorizontalChanged != null)
			{
				HorizontalChanged(this, e);
			}
		}

		/// <summary>
		/// OnBorderChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBorderChanged(System.EventArgs e)
		{
			if (BorderChanged != null)
			{
				BorderChanged(this, e);
			}
		}

		/// <summary>
		/// OnMeasureFloatingCaption event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			if (MeasureFloatingCaption != null)
				MeasureFloatingCaption(this, e);
		}

		/// <summary>
		/// OnDrawFloatingCaption event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			if (DrawFloatingCaption != null)
				DrawFloatingCaption(this, e);
		}

		/// <summary>
		/// OnBackHiColorChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// A non-empty highlight color switches the style to Custom before handlers run.
			// Setting Color.Empty raises the event but keeps the current style.
			if (ShouldSerializeBackHiColor())
				this.VisualStyle = VisualStyle.Custom;
			if (BackHiColorChanged != null)
				BackHiColorChanged(this, e);
		}

		/// <summary>
		/// OnForeHiColorChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			// Same rule as BackHiColor: only a non-empty color forces Custom.
			if (ShouldSerializeForeHiColor())
				this.VisualStyle = VisualStyle.Custom;
			if (ForeHiColorChanged != null)
				ForeHiColorChanged(this, e);
		}

		/// <summary>
		/// OnButtonLookHorzChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnButtonLookHorzChanged(EventArgs e)
		{
			if (this.ButtonLookHorzChanged != null)
				this.ButtonLookHorzChanged(this, e);
		}

		/// <summary>
		/// OnButtonLookVertChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnButtonLookVertChanged(EventArgs e)
		{
			if (this.ButtonLookVertChanged != null)
				this.ButtonLookVertChanged(this, e);
		}

		/// <summary>
		/// OnButtonLookEnforceHorzChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnButtonLookEnforceHorzChanged(EventArgs e)
		{
			if (this.ButtonLookEnforceHorzChanged != null)
				this.ButtonLookEnforceHorzChanged(this, e);
		}

		/// <summary>
		/// OnButtonLookEnforceVertChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnButtonLookEnforceVertChanged(EventArgs e)
		{
			if (this.ButtonLookEnforceVertChanged != null)
				this.ButtonLookEnforceVertChanged(this, e);
		}

		/// <summary>
		/// OnButtonLayoutHorzChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnButtonLayoutHorzChanged(EventArgs e)
		{
			if (this.ButtonLayoutHorzChanged != null)
				this.ButtonLayoutHorzChanged(this, e);
		}

		/// <summary>
		/// OnButtonLayoutVertChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnButtonLayoutVertChanged(EventArgs e)
		{
			if (this.ButtonLayoutVertChanged != null)
				this.ButtonLayoutVertChanged(this, e);
		}

		/// <summary>
		/// OnShowToolTipsChanged event.
		/// </summary>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (this.ShowToolTipsChanged != null)
				this.ShowToolTipsChanged(this, e);
		}
		#endregion
		#endregion

		#region methods (internal)
		internal bool IsDesignMode
		{
			get { return this.DesignMode; }
		}

		private void OnInitComplete(object sender, EventArgs e)
		{
			// Runs when the command holder finishes initializing. It records the current location
			// as the user position, and if no form was found earlier it retries InitLayout to hook
			// one.
			oldLocation = this.Location;
			if (e_Form == null)
				InitLayout();
		}

		internal void SimulateMouseUp()
		{
			// Passes null event arguments; in design mode OnMouseUp does nothing.
			OnMouseUp(null);
		}

		internal bool Restored
		{
			get
			{
				return restored;
			}
			set
			{
				restored = value;
			}
		}

		private bool restored;

		private Point? manualLocation;

		internal Point? ManualLocation
		{
			get
			{
				// The first read captures OldLocation. In design mode every later read re-syncs to
				// the current Location, so moves made in the designer are reflected.
				if (manualLocation == null)
					manualLocation = this.OldLocation;
				else if (DesignMode)
					manualLocation = this.Location;
				return manualLocation;
			}
			set
			{
				// Both fields are written together. Assigning null makes OldLocation fall back to
				// Location, and the next ManualLocation read captures it again.
				manualLocation = value;
				oldLocation = value;
			}
		}

		internal System.Drawing.Size GetHorizontalPreferredSize()
		{
			// Measures the bar as if horizontal (true); the next method measures it as if vertical
			// (false).
			return host.GetPreferredSize(true);
		}

		internal System.Drawing.Size IsRightToLeft()
		{
			// Returns the host's preferred size for the vertical (false) case.
			return host.GetPreferredSize(false);
		}

		internal bool WinVisible
		{
			get
			{
				// True only when every bit of 0x10000000 is set in the window style from
				// CreateParams.
				return (this.CreateParams.Style & 0x10000000) == 0x10000000;
			}
		}
		#endregion

		#region methods (private)
		private void AdjustLayoutProperties()
		{
			// Only DropDownMenu has constraints: near-aligned buttons, vertical orientation,
			// text-and-image look with text on the right, not movable and no customize button.
			// Fields are written directly, so no changed events fire for these values. The setters
			// of the constrained properties call this again after storing a value.
			if (toolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				buttonAlign = System.Drawing.StringAlignment.Near;
				host.SetTracking(false);
				currentLookVert = ButtonLookFlags.TextAndImage;
				ButtonLayoutVertCore = ButtonLayoutEnum.TextOnRight;
				movable = false;
				customizeButton = false;
			}
		}

		/// <summary>
		/// Lets other library code raise the protected caption events through the bar.
		/// </summary>
		internal void HandleMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			OnMeasureFloatingCaption(e);
		}

		internal void HandleDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			OnDrawFloatingCaption(e);
		}

		internal void RaiseBorderChanged()
		{
			OnBorderChanged(EventArgs.Empty);
		}
		#endregion

		#region implement ILayoutTransaction
		void ILayoutTransactionContent.BeginTransaction()
		{
			// BeginTransaction and EndTransaction bracket MoveTo calls, so those moves are not
			// recorded as the user position. They share the flag with SuspendLocationTracking, so
			// ending either one clears the other.
			internalMoving = true;
		}

		void ILayoutTransactionContent.EndTransaction()
		{
			internalMoving = false;
		}

		void ILayoutTransactionContent.MoveTo(Point location)
		{
			// Within a transaction this still raises LocationChanged, which may reset the host
			// layout, but it does not record oldLocation.
			this.Location = location;
		}

		#endregion

		#region Implement Theming
		internal object Theme
		{
			get { return theme; }
		}
		private object theme;

		bool IThemeElement.Style
		{
			get { return c1ThemeSet; }
		}
		private bool c1ThemeSet;

		ThemeKeyAdapter IThemeElement.Alignment2
		{
			get { return c1Theme; }
		}
		private ThemeKeyAdapter c1Theme;

		/// <summary>
		/// Notifies the control that a new theme has been specified.
		/// </summary>
		/// <param name="theme">Passed in as Object to keep references to the theme controller out of
		/// the object model of this control.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// Reset state on characteristics that will be determined by theme.
			this.theme = theme;

			// Without a theme, the object model is dropped and the style falls back to
			// Office2010Blue.
			if (theme == null)
			{
				c1Theme = null;
				c1ThemeSet = false;
				VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				// The marker key decides the mode. Custom, which is also the value when the key is
				// missing, means the theme object model drives appearance; any other value is
				// applied as a plain VisualStyle and the adapter is dropped.
				this.c1Theme = new ThemeKeyAdapter(theme);

				// obtain effective VisualStyle
				VisualStyle markerVs = c1Theme.GetValue<VisualStyle>("CalviNix\\C1ToolBar\\VisualStyle", VisualStyle.Custom);
				if (markerVs == VisualStyle.Custom)
				{
					// Theme object model is in effect
					c1ThemeSet = true;
					VisualStyle = VisualStyle.Office2007Blue; // Needed otherwise ResetVisualStyleValues() will no longer theme after the first usage.
					// Custom is stored last, so the field matches what the getter reports while
					// c1ThemeSet is true. VisualStyleChanged can fire for each of the two
					// assignments.
					VisualStyle = VisualStyle.Custom;

					// The font is taken from the theme only when the theme defines that setting;
					// otherwise the current font is kept.
					if (PaddingSettings.SettingExists(this.c1Theme, "CalviNix\\C1ToolBar\\Font"))
						this.Font = this.c1Theme.GetFont("CalviNix\\C1ToolBar\\Font");
				}
				else
				{
					// Theme object model unused; legacy style theme not dependent on object model.
					this.c1Theme = null;
					c1ThemeSet = false;
					VisualStyle = markerVs;
				}
			}

			((IStyledControl)this).ResumeLocationTracking();
			// After the look-and-feel is rebuilt, the host receives the raw theme object, null
			// included.
			this.host.ApplyTheme(theme);
			Invalidate();
		}
		#endregion
	}
		#endregion
}
