using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Win.TouchToolKit.Resources;
using C1.Util.Licensing;
using System.Drawing.Design;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Represents the Windows zoom panel.
	/// </summary>
	[ToolboxItem(true)]
	[DefaultProperty("MaxZoomFactor")]
	[DefaultEvent("ZoomFactorChanged")]
	[ToolboxBitmap(typeof(Resource), "ZoomPanel.png")]
	[Designer("C1.Win.TouchToolKit.Design.GcZoomPanelDesigner,C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	[SRDescription("td:GcZoomPanel")]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1ZoomPanel : Panel, IZoomCustimzeEvents
	{
		#region == Ctor and Dispose

		PinchZoomProcessor _zoomProcessor;
		bool _attaching;
		private List<Control> _zoomTargets = new List<Control>();
		private List<Control> _parents = new List<Control>();


		/// <summary>
		/// Initializes a new instance of the C1ZoomPanel class.
		/// </summary>
		public C1ZoomPanel()
		{
			// The license check runs before any processor is created, so a failure here leaves no
			// processor behind.
			ProviderInfo.Validate(typeof(C1ZoomPanel), this);

			_zoomProcessor = new PinchZoomProcessor();
			// Font and bounds zooming callbacks come through the IZoomCustimzeEvents interface,
			// not through events, so handlers can adjust the args before the processor applies
			// them.
			_zoomProcessor.ZoomCustimzeEvents = this;
			// The processor receives this panel's own list object, so controls added to
			// ZoomTargets later are also seen by the processor.
			_zoomProcessor.ZoomTargets = ZoomTargets;
			// Each processor event is re-raised from this panel, so subscribers see this panel as
			// the sender.
			_zoomProcessor.ZoomFactorChanged += new EventHandler(ZoomProcessor_ZoomFactorChanged);
			_zoomProcessor.ManipulationStarting += new EventHandler<ZoomManipulationStartingEventArgs>(ZoomProcessor_ManipulationStarting);
			_zoomProcessor.ControlAutoShowing += new EventHandler<ControlAutoShowingEventArgs>(_zoomProcessor_ControlAutoShowing);

			_zoomProcessor.AnimationCompleted += new EventHandler(_zoomProcessor_AnimationCompleted);
			_zoomProcessor.AnimationStarting += new EventHandler<AnimationStartingEventArgs>(_zoomProcessor_AnimationStarting);
		}

		/// <summary>
		/// Raises the Control.VisibleChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Only becoming visible triggers Attach; hiding the panel leaves the processor
			// attached.
			if (Visible)
			{
				Attach();
			}
		}

		/// <summary>
		/// Raises the Control.CreateControl event.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Attaching waits until the panel sits on a form; a panel created without a form
			// attaches later, through OnVisibleChanged when it becomes visible.
			if (FindForm() != null)
			{
				Attach();
			}
		}

		private void Attach()
		{
			// While attaching, the processor may change this panel's background image or layout;
			// the flag stops the overrides below from copying those values back into the inner
			// panel during that window.
			_attaching = true;
			// Processor attachment is skipped in design mode, so at design time the panel behaves
			// as a plain Panel.
			if (!DesignModeHelper.IsInDesignMode)
			{
				// Attach is reached from both OnCreateControl and OnVisibleChanged, so the owner
				// check keeps the processor from being attached a second time to this same panel.
				if (_zoomProcessor != null && _zoomProcessor.OwnerControl != this)
				{
					_zoomProcessor.AttachToControl(this, false);
				}
			}
			_attaching = false;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the C1ZoomPanel and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Handlers are detached and the processor is released from its owner before
				// disposal, so no zoom or manipulation events reach this panel once it is
				// disposed.
				if (_zoomProcessor != null)
				{
					_zoomProcessor.ZoomFactorChanged -= new EventHandler(ZoomProcessor_ZoomFactorChanged);
					_zoomProcessor.ManipulationStarting -= new EventHandler<ZoomManipulationStartingEventArgs>(ZoomProcessor_ManipulationStarting);
					_zoomProcessor.AttachToControl(null, true);
					_zoomProcessor.Dispose();
					// Clearing the field makes a second Dispose skip this block; property
					// accessors that read _zoomProcessor afterwards will fail with a null
					// reference.
					_zoomProcessor = null;
				}

				// Ancestors outlive this panel, so their ParentChanged subscriptions must be
				// removed or they would keep the disposed panel reachable and keep calling into
				// it.
				for (int i = 0; i < _parents.Count; i++)
				{
					_parents[i].ParentChanged -= new EventHandler(parent_ParentChanged);
				}
				_parents.Clear();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the ISite of the C1ZoomPanel.
		/// </summary>
		public override System.ComponentModel.ISite Site
		{
			set
			{
				base.Site = value;

				// In the designer the site's container lists every component on the design
				// surface; a C1Zoom already there makes this panel invalid, so the throw happens
				// as soon as the panel is sited, after base.Site has been assigned.
				if (value != null)
				{
					var container = value.Container;
					int n = container.Components.Count;
					for (int i = 0; i < n; i++)
					{
						if (container.Components[i] is C1Zoom)
						{
							throw new InvalidOperationException(SR<Resource>.GetString("GcZoomPanel.HasGcZoom"));
						}
					}
				}
			}
		}
		#endregion

		#region == The CanParentedChanged

		/// <summary>
		/// Raises the System.Windows.Forms.Control.ParentChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			parent_ParentChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Runs for this panel's own parent change and for a ParentChanged on any ancestor it
		/// subscribed to, so moving any container in the chain re-validates the whole chain and
		/// re-subscribes.
		/// </summary>
		void parent_ParentChanged(object sender, EventArgs e)
		{
			// A form that already has an application-wide C1Zoom cannot also host this panel; the
			// check repeats on every reparenting because the form is only known once the chain
			// reaches one.
			var form = FindForm();
			if (form != null && C1ApplicationZoom.HasGcZoom(form))
			{
				throw new InvalidOperationException(SR<Resource>.GetString("GcZoomPanel.HasGcZoom"));
			}

			// All old ancestor subscriptions are dropped first, because the chain may have changed
			// anywhere above; without this, former ancestors would keep calling back into this
			// panel after it moved away.
			for (int i = 0; i < _parents.Count; i++)
			{
				_parents[i].ParentChanged -= new EventHandler(parent_ParentChanged);
			}
			_parents.Clear();

			// Walks from the direct parent up to the top-level control, rejecting any enclosing
			// C1ZoomPanel, so zoom panels can never be nested at any depth.
			var ctrl = this.Parent;
			while (ctrl != null)
			{
				if (ctrl is C1ZoomPanel)
				{
					throw new InvalidOperationException(SR<Resource>.GetString("GcZoomPanel.ParentIsGcZoomPanel"));
				}

				// The Contains check keeps one subscription per ancestor, so a handler is never
				// attached twice to the same control.
				if (!_parents.Contains(ctrl))
				{
					_parents.Add(ctrl);
					ctrl.ParentChanged += new EventHandler(parent_ParentChanged);
				}

				ctrl = ctrl.Parent;
			}
		}
		#endregion

		#region == The Public Properties
		/// <summary>
		/// Gets or sets a value indicating whether this panel can be zoomed by user's pinching.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.AllowPinchZoom")]
		public bool AllowPinchZoom
		{
			get
			{
				return _zoomProcessor.AllowPinchZoom;
			}
			set
			{
				_zoomProcessor.AllowPinchZoom = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximal zoom factor.
		/// </summary>
		[DefaultValue(4f)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoomPanel.MaxZoomFactor")]
		[TypeConverter(typeof(ZoomFactorConvertor))]
		public float MaxZoomFactor
		{
			get
			{
				return _zoomProcessor.MaxZoomFactor;
			}
			set
			{
				// MaxZoomFactor is limited to the range 1 through 4, inclusive at both ends; for
				// example, 4 is accepted and 4.5 throws.
				if (value > 4 || value < 1)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("MaxZoomFactor", value, 1f, 4f, true);
				}
				_zoomProcessor.MaxZoomFactor = value;
			}
		}

		/// <summary>
		/// Gets the collection of ZoomSnapPoints.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.ZoomSnapPoints")]
		[Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false)]
		public List<float> ZoomSnapPoints
		{
			get
			{
				return _zoomProcessor.ZoomSnapPoints;
			}
		}

		/// <summary>
		/// Gets or sets zoom snap distance.
		/// </summary>
		[TypeConverter(typeof(ZoomSnapDistanceConvertor))]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.ZoomSnapDistance")]
		[DefaultValue(0.05f)]
		public float ZoomSnapDistance
		{
			get
			{
				return _zoomProcessor.ZoomSnapDistance;
			}
			set
			{
				// The snap distance must be strictly positive; zero or a negative value throws.
				if (value <= 0)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomSnapDistance", value, NumberCondition.GreaterThan, 0f);
				}
				_zoomProcessor.ZoomSnapDistance = value;
			}
		}

		/// <summary>
		/// Gets or sets the specified zoom factor.
		/// </summary>
		[TypeConverter(typeof(ZoomFactorConvertor))]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoomPanel.ZoomFactor")]
		[DefaultValue(1f)]
		public float ZoomFactor
		{
			get
			{
				return _zoomProcessor.ZoomFactor;
			}
			set
			{
				SetZoomFactor(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this panel can be zoomed by user's double tapping.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.AllowDoubleTapZoom")]
		public bool AllowDoubleTapZoom
		{
			get
			{
				return _zoomProcessor.AllowDoubleTapZoom;
			}
			set
			{
				_zoomProcessor.AllowDoubleTapZoom = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this panel can be zoomed by user's doing mouse wheel.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.AllowMouseWheelZoom")]
		public bool AllowMouseWheelZoom
		{
			get
			{
				return _zoomProcessor.AllowMouseWheelZoom;
			}
			set
			{
				_zoomProcessor.AllowMouseWheelZoom = value;
			}
		}

		/// <summary>
		/// Gets or sets the mouse wheel scroll mode.
		/// </summary>
		[DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.AllowMouseWheelScroll")]
		public MouseWheelScrollMode AllowMouseWheelScroll
		{
			get
			{
				return _zoomProcessor.AllowMouseWheelScroll;
			}
			set
			{
				_zoomProcessor.AllowMouseWheelScroll = value;
			}
		}

		/// <summary>
		/// Gets or sets zoom-preview mode.
		/// </summary>
		[DefaultValue(ZoomPreviewMode.Bitmap)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoomPanel.ZoomPreviewMode")]
		public ZoomPreviewMode ZoomPreviewMode
		{
			get
			{
				return _zoomProcessor.ZoomPreviewMode;
			}
			set
			{
				_zoomProcessor.ZoomPreviewMode = value;
			}
		}

		/// <summary>
		/// Gets the alternative content settings.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoomPanel.AlternativeContentSettings")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AlternativeContentSettings AlternativeContentSettings
		{
			get
			{
				return _zoomProcessor.AlternativeContentSettings;
			}
		}

		/// <summary>
		/// Gets the inner control collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control.ControlCollection InnerControls
		{
			get
			{
				// Until the processor provides its own control collection, this falls back to the
				// panel's own Controls.
				if (_zoomProcessor.Controls == null)
				{
					return Controls;
				}
				else
				{
					return _zoomProcessor.Controls;
				}
			}
		}

		/// <summary>
		/// Gets or sets the boundary feedback mode.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.BoundaryFeedbackMode")]
		[DefaultValue(BoundaryFeedbackMode.Split)]
		public BoundaryFeedbackMode BoundaryFeedbackMode
		{
			get
			{
				return _zoomProcessor.BoundaryFeedbackMode;
			}
			set
			{
				_zoomProcessor.BoundaryFeedbackMode = value;
			}
		}

		/// <summary>
		/// Gets or sets PanScroll
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.AllowPanScroll")]
		[DefaultValue(true)]
		public bool AllowPanScroll
		{
			get
			{
				return _zoomProcessor.AllowPanScroll;
			}
			set
			{
				_zoomProcessor.AllowPanScroll = value;
			}
		}

		/// <summary>
		/// Gets/Sets the scroll location of the inner control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point ScrollLocation
		{
			get
			{
				return _zoomProcessor.ScrollLocation;
			}
			set
			{
				SetScrollLocation(value);
			}
		}

		/// <summary>
		/// Gets/Sets whether to show the scroll indicator.
		/// </summary>
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoomPanel.ScrollIndicatorMode")]
		[DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
		public ScrollIndicatorMode ScrollIndicatorMode
		{
			get
			{
				return _zoomProcessor.ScrollIndicatorMode;
			}
			set
			{
				_zoomProcessor.ScrollIndicatorMode = value;
			}
		}

		/// <summary>
		/// Gets/Sets whether the horizontal rail is enabled.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.IsHorizontalRailEnabled")]
		public bool IsHorizontalRailEnabled
		{
			get
			{
				return _zoomProcessor.IsHorizontalRailEnabled;
			}
			set
			{
				_zoomProcessor.IsHorizontalRailEnabled = value;
			}
		}

		/// <summary>
		/// Gets/Sets whether the vertical rail is enabled.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.IsVerticalRailEnabled")]
		public bool IsVerticalRailEnabled
		{
			get
			{
				return _zoomProcessor.IsVerticalRailEnabled;
			}
			set
			{
				_zoomProcessor.IsVerticalRailEnabled = value;
			}
		}

		/// <summary>
		/// Gets zoom-target collection.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Control> ZoomTargets
		{
			get
			{
				return _zoomTargets;
			}
		}

		/// <summary>
		/// Gets all the ZoomPolicies.
		/// </summary>
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[SRDescription("pd:GcZoom.ZoomPolicies")]
		[Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(UITypeEditor))]
		[SRCategory("cd:Behavior")]
		public List<ZoomPolicy> ZoomPolicies
		{
			get
			{
				return _zoomProcessor.ZoomPolicyStorege.CustomResizePolicies;
			}
		}

		/// <summary>
		/// Gets the default zoompolicies.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
		{
			get
			{
				return _zoomProcessor.DefaultStorege.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets or sets whether to auto-show the control which is underneath the cursor.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoomPanel.AutoShowControl")]
		public bool AutoShowControl
		{
			get
			{
				return _zoomProcessor.AutoShowControl;
			}
			set
			{
				_zoomProcessor.AutoShowControl = value;
			}
		}

		/// <summary>
		/// Gets/Sets the background color of the feedback area.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoomPanel.FeedbackAreaBackColor")]
		[DefaultValue(typeof(Color), "")]
		public Color FeedbackAreaBackColor
		{
			get
			{
				return _zoomProcessor.BackColor;
			}
			set
			{
				_zoomProcessor.BackColor = value;
			}
		}

		/// <summary>
		/// Gets/Sets the background image of the feedback area.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoomPanel.FeedbackAreaBackgroundImage")]
		[DefaultValue(null)]
		public Image FeedbackAreaBackgroundImage
		{
			get
			{
				return _zoomProcessor.BackgroundImage;
			}
			set
			{
				_zoomProcessor.BackgroundImage = value;
			}
		}

		/// <summary>
		/// Gets/Sets which layout to draw the background image on.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoomPanel.BackgroundImageLayout")]
		[DefaultValue(ImageLayout.Tile)]
		public ImageLayout FeedbackAreaBackgroundImageLayout
		{
			get
			{
				return _zoomProcessor.BackgroundImageLayout;
			}
			set
			{
				_zoomProcessor.BackgroundImageLayout = value;
			}
		}

		/// <summary>
		/// Gets the inner panel.
		/// </summary>
		[Browsable(false)]
		public Panel InnerPanel
		{
			get
			{
				return _zoomProcessor.ZoomPanel;
			}
		}

		/// <summary> 
		/// Gets or sets the layout mode for inner controls which isn't inherited from AbstractControl.
		/// </summary>
		[DefaultValue(InnerPanelLayoutMode.None)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.InnerPanelLayoutMode")]
		public InnerPanelLayoutMode InnerPanelLayoutMode
		{
			get
			{
				return _zoomProcessor.InnerPanelLayoutMode;
			}
			set
			{
				_zoomProcessor.InnerPanelLayoutMode = value;
			}
		}

		#endregion

		#region == The Events
		/// <summary>
		/// Occurs when the zoom factor has changed.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ZoomFactorChanged")]
		public event EventHandler ZoomFactorChanged;

		/// <summary>
		/// Raises the ZoomFactorChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnZoomFactorChanged(EventArgs e)
		{
			if (ZoomFactorChanged != null)
				ZoomFactorChanged(this, e);
		}

		/// <summary>
		/// Raises the BackGroundImageChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			// When the user changes the panel's background, it is mirrored onto the inner panel,
			// because the inner panel is the surface that shows through; this is skipped during
			// Attach and whenever no inner panel exists yet.
			if (!_attaching && InnerPanel != null)
			{
				InnerPanel.BackgroundImage = this.BackgroundImage;
			}
		}

		/// <summary>
		/// Raises the BackGroundImageLayoutChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			base.OnBackgroundImageLayoutChanged(e);
			// Follows the same mirroring rule as the background image override above.
			if (!_attaching && InnerPanel != null)
			{
				InnerPanel.BackgroundImageLayout = this.BackgroundImageLayout;
			}
		}

		/// <summary>
		/// Occurs when a control is going to be auto-shown.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ControlAutoShowing")]
		public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;
		/// <summary>
		/// Raises the ControlAutoShowing event.
		/// </summary>
		/// <param name="e">A ControlAutoShowingEventArgs that contains the event data.</param>
		protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
		{
			if (ControlAutoShowing != null)
			{
				ControlAutoShowing(this, e);
			}
		}

		/// <summary>
		/// Occurs while the Font property of a control is going to be zoomed by this panel.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ControlFontZooming")]
		public event EventHandler<ControlFontZoomingEventArgs> ControlFontZooming;
		/// <summary>
		/// Raises the ControlFontZooming event.
		/// </summary>
		/// <param name="e">A ControlFontZoomingEventArgs that contains the event data.</param>
		protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
		{
			if (ControlFontZooming != null)
			{
				ControlFontZooming(this, e);
			}
		}

		/// <summary>
		/// Occurs while the Bounds property of a control is going to be zoomed by this panel.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ControlBoundsZooming")]
		public event EventHandler<ControlBoundsZoomingEventArgs> ControlBoundsZooming;
		/// <summary>
		/// Raises the ControlBoundsZooming event.
		/// </summary>
		/// <param name="e">A ControlBoundsZoomingEventArgs that contains the event data.</param>
		protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
		{
			if (ControlBoundsZooming != null)
			{
				ControlBoundsZooming(this, e);
			}
		}

		/// <summary>
		/// Occurs when the Manipulation process is starting.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ManipulationStarting")]
		public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;
		/// <summary>
		/// Raises the ManipulationStarting event.
		/// </summary>
		/// <param name="e">A ZoomManipulationStartingEventArgs that contains the event data.</param>
		protected internal virtual void OnManipulationStarting(ZoomManipulationStartingEventArgs e)
		{
			if (ManipulationStarting != null)
			{
				ManipulationStarting(this, e);
			}
		}

		/// <summary>
		/// Occurs when the animation is going to start.
		/// </summary>
		[SRDescription("ed:AnimationStarting")]
		public event EventHandler<AnimationStartingEventArgs> AnimationStarting;
		/// <summary>
		/// Raises the OnAnimationStarting event.
		/// </summary>
		/// <param name="e">A <see cref="AnimationStartingEventArgs"/> that contains the event data.</param>
		protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
		{
			if (AnimationStarting != null)
			{
				AnimationStarting(this, e);
			}
		}

		/// <summary>
		///  Occurs when the animation is completed.
		/// </summary>
		[SRDescription("ed:AnimationCompleted")]
		public event EventHandler AnimationCompleted;
		/// <summary>
		/// Raises the OnAnimationCompleted event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnAnimationCompleted(EventArgs e)
		{
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this, e);
			}
		}
		#endregion

		#region == GetDisplayRectangle

		/// <summary>
		/// Gets the rectangle where the specifies zoomtarget controls display.
		/// </summary>
		/// <param name="control">The specified zoomtarget control</param>
		/// <returns>The rectangle where the controls display.</returns>
		public Rectangle GetDisplayRectangle(Control control)
		{
			// A null control yields an empty rectangle at the origin instead of reaching the
			// processor.
			if (control == null)
			{
				return new Rectangle(0, 0, 0, 0);
			}

			return _zoomProcessor.GetDisplayRectangle(control);
		}

		/// <summary>
		/// Notifies the ZoomPanel to start to add controls.
		/// </summary>
		public void BeginAddControls()
		{
			// Paired with EndAddControls, which re-measures the controls once all of them have
			// been added, so bulk additions avoid repeated measuring.
			_zoomProcessor.BeginAddControls();
		}

		/// <summary>
		/// Notifies the ZoomPanel the completion of adding controls, and The ZoomPanel re-measures the size of controls then.
		/// </summary>
		public void EndAddControls()
		{
			_zoomProcessor.EndAddControls();
		}
		#endregion

		#region == Set ZoomFactor

		/// <summary>
		/// Sets the zoom factor.
		/// </summary>
		/// <param name="zoomFactor">the zoom factor of the inner control.</param>
		///  <param name="useAnimation">Whether to use animation or not.</param>
		public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
		{
			// The requested factor must lie between 1 and the current MaxZoomFactor, inclusive.
			// With MaxZoomFactor at 2, a value of 2 is accepted and 2.5 throws. The ZoomFactor
			// property setter goes through this same check.
			if (zoomFactor > MaxZoomFactor || zoomFactor < 1)
			{
				throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomFactor", zoomFactor, 1f, MaxZoomFactor, true);
			}

			// Setting the current value again does nothing, so no animation is started for it.
			if (zoomFactor != _zoomProcessor.ZoomFactor)
			{
				_zoomProcessor.SetZoomFactor(zoomFactor, useAnimation);
			}
		}
		#endregion

		#region == Set Scroll Locaiton

		/// <summary>
		/// Sets the scroll location of this inner panel.
		/// </summary>
		/// <param name="scrollLocation">The scroll location.</param>
		/// <param name="useAnimation">Whether to use animation or not.</param>
		public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
		{
			// Both the scroll location and the animation choice are passed straight through; any
			// range checking is left to the processor.
			_zoomProcessor.SetScrollLocation(scrollLocation, useAnimation);
		}
		#endregion

		#region == Forward events of my _zoomProcessor to myself externally

		void ZoomProcessor_ZoomFactorChanged(object sender, EventArgs e)
		{
			OnZoomFactorChanged(e);
		}

		/// <summary>
		/// Called by the processor through the interface before it changes a control's font; the
		/// args are passed on unchanged to ControlFontZooming subscribers.
		/// </summary>
		void IZoomCustimzeEvents.OnControlFontZooming(ControlFontZoomingEventArgs e)
		{
			OnControlFontZooming(e);
		}

		void ZoomProcessor_ManipulationStarting(object sender, ZoomManipulationStartingEventArgs e)
		{
			OnManipulationStarting(e);
		}

		/// <summary>
		/// Works the same way as the font callback, but for a control's bounds.
		/// </summary>
		void IZoomCustimzeEvents.OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
		{
			OnControlBoundsZooming(e);
		}

		void _zoomProcessor_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
		{
			OnControlAutoShowing(e);
		}

		void _zoomProcessor_AnimationStarting(object sender, AnimationStartingEventArgs e)
		{
			OnAnimationStarting(e);
		}

		void _zoomProcessor_AnimationCompleted(object sender, EventArgs e)
		{
			OnAnimationCompleted(e);
		}
		#endregion

		/// <summary>
		/// Displays the About box of the control.
		/// </summary>
		public void AboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}
	}
}
