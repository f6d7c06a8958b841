namespace C1.Win.TouchToolKit
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// Represents a panel that can be zoomed in the same manner as Microsoft® PowerPoint® viewer.
	/// </summary>
	[SRDescription("td:GcZoomPanel")]
	[ToolboxItem(true)]
	[DefaultProperty("MaxZoomFactor")]
	[DefaultEvent("ZoomFactorChanged")]
	[ToolboxBitmap(typeof(Resources.Resource), "ZoomPanel.png")]
	[Designer("C1.Win.TouchToolKit.Design.GcZoomPanelDesigner,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1ZoomPanel : Panel, IZoomCustimzeEvents
	{
		private PinchZoomProcessor _pinchZoomer;
		private List<Control> _zoomTargets = new List<Control>();
		private List<Control> _parents = new List<Control>();

		/// <summary>
		/// Initializes a new instance of the panel.
		/// </summary>
		public C1ZoomPanel()
		{
			// The licence is validated before the zoom processor is built, so an invalid licence
			// stops construction before any event wiring takes place.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ZoomPanel), this);

			_pinchZoomer = new PinchZoomProcessor();
			// The panel receives font and bounds zooming callbacks through the interface rather
			// than through events, and forwards them to its own public events.
			_pinchZoomer.ZoomCustimzeEvents = this;
			// The processor shares this panel's target list instance, so controls added to
			// ZoomTargets later are seen by the processor without copying.
			_pinchZoomer.ZoomTargets = ZoomTargets;
			_pinchZoomer.ZoomFactorChanged += _pinchZoomer_ZoomFactorChanged;
			_pinchZoomer.ManipulationStarting += new EventHandler<ZoomManipulationStartingEventArgs>(HandleManipulationStarting);
			_pinchZoomer.ControlAutoShowing += new EventHandler<ControlAutoShowingEventArgs>(HandleControlAutoShowing);
			_pinchZoomer.AnimationCompleted += new EventHandler(_pinchZoomer_AnimationCompleted);
			_pinchZoomer.AnimationStarting += new EventHandler<AnimationStartingEventArgs>(_pinchZoomer_AnimationStarting);
		}

		/// <inheritdoc />
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Attaching is deferred until the panel becomes visible, because the handle and form
			// may not exist when the panel is constructed.
			base.OnVisibleChanged(e);

			if (this.Visible)
			{
				AssignHandles();
			}
		}

		/// <inheritdoc />
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Attaching from creation only once the panel sits on a form. A panel created without
			// a form is attached later, when it becomes visible.
			if (this.FindForm() != null)
			{
				AssignHandles();
			}
		}

		/// <summary>
		/// Reassigns the handles to the form.
		/// </summary>
		private void AssignHandles()
		{
			// Attaching happens only at run time, only while the processor still exists (it is
			// null after disposal), and only when the processor is not already attached here, so
			// repeated visibility or creation events do not attach twice.
			if (!DesignModeHelper.IsInDesignMode && _pinchZoomer != null && _pinchZoomer.OwnerControl != this)
			{
				_pinchZoomer.AttachToControl(this, false);
			}
		}

		/// <inheritdoc />
		protected override void Dispose(bool disposing)
		{
			// Managed teardown runs only on explicit disposal; on the finalizer path the processor
			// and ancestors are left alone.
			if (disposing)
			{
				if (_pinchZoomer != null)
				{
					_pinchZoomer.ZoomFactorChanged -= _pinchZoomer_ZoomFactorChanged;
					_pinchZoomer.ManipulationStarting -= new EventHandler<ZoomManipulationStartingEventArgs>(HandleManipulationStarting);
					// Detaching from any owner control before disposing the processor, then
					// clearing the field so later visibility or creation events skip attaching.
					_pinchZoomer.AttachToControl(null, true);
					_pinchZoomer.Dispose();
					_pinchZoomer = null;
				}

				// Removes the ancestor subscriptions made by the parent-change walk, so disposed
				// panels are not kept alive by ancestor events or asked to run the checks.
				for (int i = 0; i < _parents.Count; i++)
				{
					_parents[i].ParentChanged -= _parent_ParentChanged;
				}

				_parents.Clear();
			}

			base.Dispose(disposing);
		}

		/// <inheritdoc />
		public override ISite Site
		{
			set
			{
				base.Site = value;

				// A null site means the panel is being removed from a design container, and there
				// is nothing to check.
				if (value != null)
				{
					// When sited in a container, the panel refuses to coexist with any zoom
					// component already in the same container. The base site is assigned before
					// the throw, so the panel is sited when the exception escapes.
					int count = value.Container.Components.Count;

					for (int i = 0; i < count; i++)
					{
						if (value.Container.Components[i] is C1Zoom)
						{
							throw new InvalidOperationException(SR<Resources.Resource>.GetString("GcZoomPanel.HasGcZoom"));
						}
					}
				}
			}
		}

		/// <inheritdoc />
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// Delegates to the ancestor handler with this panel as sender, so re-parenting the
			// panel itself rebuilds the ancestor subscriptions and reruns the nesting checks.
			this._parent_ParentChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Runs whenever this panel or any ancestor is re-parented, so the nesting rules are
		/// checked again each time the hierarchy changes above the panel, not only when its own
		/// parent changes.
		/// </summary>
		private void _parent_ParentChanged(object sender, EventArgs e)
		{
			Form form = this.FindForm();

			// A panel may not live on a form that already hosts an application-wide zoom
			// component; the check throws instead of letting both handle the same input.
			if (form != null && C1ApplicationZoom.HasGcZoom(form))
			{
				throw new InvalidOperationException(SR<Resources.Resource>.GetString("GcZoomPanel.HasGcZoom"));
			}

			// Handlers from the previous ancestor chain are removed first, so an ancestor that has
			// left the chain no longer raises this check and no ancestor holds a second
			// subscription.
			for (int i = 0; i < _parents.Count; i++)
			{
				_parents[i].ParentChanged -= _parent_ParentChanged;
			}

			_parents.Clear();

			// Walks up from the direct parent to the top, failing if any ancestor is itself a zoom
			// panel, so zoom panels never nest. Each ancestor is subscribed once, so moving any of
			// them triggers this walk again.
			for (Control c = this.Parent; c != null; c = c.Parent)
			{
				if (c is C1ZoomPanel)
				{
					throw new InvalidOperationException(SR<Resources.Resource>.GetString("GcZoomPanel.ParentIsGcZoomPanel"));
				}

				// The chain has no repeated ancestors, but the guard keeps the subscription list
				// free of duplicates.
				if (!_parents.Contains(c))
				{
					_parents.Add(c);
					c.ParentChanged += _parent_ParentChanged;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether users can use multi-finger zoom gestures to zoom in or out on the content of this control.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.AllowPinchZoom")]
		public bool AllowPinchZoom
		{
			get
			{
				return _pinchZoomer.AllowPinchZoom;
			}
			set
			{
				_pinchZoomer.AllowPinchZoom = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximium zoom factor.
		/// </summary>
		[DefaultValue(4f)]
		[SRDescription("pd:GcZoomPanel.MaxZoomFactor")]
		[TypeConverter(typeof(ZoomFactorConvertor))]
		[SRCategory("cd:Layout")]
		public float MaxZoomFactor
		{
			get
			{
				return _pinchZoomer.MaxZoomFactor;
			}
			set
			{
				// The allowed range is 1 to 4 inclusive, matching the default of 4. Values outside
				// it throw and leave the current maximum unchanged.
				if (value > 4 || value < 1)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("MaxZoomFactor", value, 1f, 4f, true);
				}

				_pinchZoomer.MaxZoomFactor = value;
			}
		}

		/// <summary>
		/// Adds Zoom snap points.
		/// </summary>
		[MergableProperty(false)]
		[SRDescription("pd:GcZoom.ZoomSnapPoints")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[SRCategory("cd:Behavior")]
		public List<float> ZoomSnapPoints
		{
			get
			{
				return _pinchZoomer.ZoomSnapPoints;
			}
		}

		/// <summary>
		/// Gets or sets the snap distance before zoom to the snap point.
		/// </summary>
		[TypeConverter(typeof(ZoomSnapDistanceConvertor))]
		[SRDescription("pd:GcZoomPanel.ZoomSnapDistance")]
		[DefaultValue(0.05f)]
		[SRCategory("cd:Behavior")]
		public float ZoomSnapDistance
		{
			get
			{
				return _pinchZoomer.ZoomSnapDistance;
			}
			set
			{
				// Zero and negative distances throw; any positive value is passed on unchanged.
				if (value <= 0)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomSnapDistance", value, NumberCondition.GreaterThan, 0f);
				}

				_pinchZoomer.ZoomSnapDistance = value;
			}
		}


		/// <summary>
		/// Gets or sets the zoom factor.
		/// </summary>
		[SRDescription("pd:GcZoomPanel.ZoomFactor")]
		[TypeConverter(typeof(ZoomFactorConvertor))]
		[DefaultValue(1f)]
		[SRCategory("cd:Layout")]
		public float ZoomFactor
		{
			get
			{
				return _pinchZoomer.ZoomFactor;
			}
			set
			{
				// Setting through the property never animates; use SetZoomFactor with useAnimation
				// for an animated change.
				this.SetZoomFactor(value, false);
			}
		}


		/// <summary>
		/// Gets or sets whether double-tapping the screen increases the zoom level. A second double tap resets the zoom level to 1.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[DefaultValue(false)]
		[SRDescription("pd:GcZoomPanel.AllowDoubleTapZoom")]
		public bool AllowDoubleTapZoom
		{
			get
			{
				return _pinchZoomer.AllowDoubleTapZoom;
			}
			set
			{
				_pinchZoomer.AllowDoubleTapZoom = value;
			}
		}

		/// <summary>
		/// Gets or sets whether its possible to zoom by mouse wheel.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[DefaultValue(false)]
		[SRDescription("pd:GcZoomPanel.AllowMouseWheelZoom")]
		public bool AllowMouseWheelZoom
		{
			get
			{
				return _pinchZoomer.AllowMouseWheelZoom;
			}
			set
			{
				_pinchZoomer.AllowMouseWheelZoom = value;
			}
		}


		/// <summary>
		/// Gets or sets whether vertical scroll by mouse wheel is allowed. If this property is true, pressing the mouse wheel may display an input resizeor.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.AllowMouseWheelScroll")]
		[DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
		public MouseWheelScrollMode AllowMouseWheelScroll
		{
			get
			{
				return _pinchZoomer.AllowMouseWheelScroll;
			}
			set
			{
				_pinchZoomer.AllowMouseWheelScroll = value;
			}
		}

		/// <summary>
		/// Gets or sets whether modify options how to display a preview on zooming.
		/// </summary>
		[SRDescription("pd:GcZoomPanel.ZoomPreviewMode")]
		[DefaultValue(ZoomPreviewMode.Bitmap)]
		[SRCategory("cd:Appearance")]
		public ZoomPreviewMode ZoomPreviewMode
		{
			get
			{
				return _pinchZoomer.ZoomPreviewMode;
			}
			set
			{
				_pinchZoomer.ZoomPreviewMode = value;
			}
		}

		/// <summary>
		/// Provides all related settings for display alternative content while zooming and after zooming out.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoomPanel.AlternativeContentSettings")]
		public AlternativeContentSettings AlternativeContentSettings
		{
			get
			{
				return _pinchZoomer.AlternativeContentSettings;
			}
		}

		/// <summary>
		/// Gets the controls collection of the panel inside this zoom panel.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control.ControlCollection InnerControls
		{
			get
			{
				// Falls back to the panel's own Controls while the processor exposes no inner
				// collection, so callers always get a non-null collection.
				if (_pinchZoomer.Controls != null)
				{
					return _pinchZoomer.Controls;
				}

				return this.Controls;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the zooming operation will be continuous or split into multiple sections at signal when reaching the zooming boundaries. 
		/// If this value is hosting a value located within BoundaryFeedbackMode and is zooming, animation will show in the appropriate way.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.BoundaryFeedbackMode")]
		[DefaultValue(BoundaryFeedbackMode.Split)]
		public BoundaryFeedbackMode BoundaryFeedbackMode
		{
			get
			{
				return _pinchZoomer.BoundaryFeedbackMode;
			}
			set
			{
				_pinchZoomer.BoundaryFeedbackMode = value;
			}
		}

		/// <summary>
		/// Specifies whether scrolling of the zoomable panel controlled by panning gestures typically used on touch screen interfaces.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.AllowPanScroll")]
		public bool AllowPanScroll
		{
			get
			{
				return _pinchZoomer.AllowPanScroll;
			}
			set
			{
				_pinchZoomer.AllowPanScroll = value;
			}
		}

		/// <summary>
		/// Gets or sets the location of the scroll bars.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point ScrollLocation
		{
			get
			{
				return _pinchZoomer.ScrollLocation;
			}

			set
			{
				// Setting through the property never animates; use SetScrollLocation for an
				// animated scroll.
				this.SetScrollLocation(value, false);
			}
		}

		/// <summary>
		/// Gets or sets whether show scroll indicators.
		/// </summary>
		[DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoomPanel.ScrollIndicatorMode")]
		public ScrollIndicatorMode ScrollIndicatorMode
		{
			get
			{
				return _pinchZoomer.ScrollIndicatorMode;
			}
			set
			{
				_pinchZoomer.ScrollIndicatorMode = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the horizontal rail is enabled in touch operation.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoomPanel.IsHorizontalRailEnabled")]
		public bool IsHorizontalRailEnabled
		{
			get
			{
				return _pinchZoomer.IsHorizontalRailEnabled;
			}
			set
			{
				_pinchZoomer.IsHorizontalRailEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the vertical rail is enabled in touch operation.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[DefaultValue(true)]
		[SRDescription("pd:GcZoomPanel.IsVerticalRailEnabled")]
		public bool IsVerticalRailEnabled
		{
			get
			{
				return _pinchZoomer.IsVerticalRailEnabled;
			}
			set
			{
				_pinchZoomer.IsVerticalRailEnabled = value;
			}
		}

		/// <summary>
		/// Gets a list of controls to which need to apply zooming.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public List<Control> ZoomTargets
		{
			get
			{
				return _zoomTargets;
			}
		}

		/// <summary>
		/// Gets a collection of custom zoom policies to indicate the controls at designer.
		/// </summary>
		[SRDescription("pd:GcZoom.ZoomPolicies")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(System.Drawing.Design.UITypeEditor))]
		[SRCategory("cd:Behavior")]
		[MergableProperty(false)]
		public List<ZoomPolicy> ZoomPolicies
		{
			get
			{
				// Returns the processor's live list, so edits made by the designer or by code
				// change the policies in use directly.
				return _pinchZoomer.ZoomPolicyStorege.CustomResizePolicies;
			}
		}

		/// <summary>
		/// Gets a read-only collection of default zoom policies for current active key.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
		{
			get
			{
				// A read-only wrapper, so callers can inspect the default policies but not change
				// them.
				return _pinchZoomer.DefaultStorege.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets or sets whether a zoom control automatically detect invisible controls and scroll to visible.
		/// </summary>
		[DefaultValue(false)]
		[SRDescription("pd:GcZoomPanel.AutoShowControl")]
		[SRCategory("cd:Layout")]
		public bool AutoShowControl
		{
			get
			{
				return _pinchZoomer.AutoShowControl;
			}
			set
			{
				_pinchZoomer.AutoShowControl = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color of the feedback area.
		/// </summary>
		[SRDescription("pd:GcZoomPanel.FeedbackAreaBackColor")]
		[SRCategory("cd:Appearance")]
		[DefaultValue(typeof(Color), "")]
		public Color FeedbackAreaBackColor
		{
			get
			{
				return _pinchZoomer.BackColor;
			}
			set
			{
				_pinchZoomer.BackColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image of the feedback area.
		/// </summary>
		[SRDescription("pd:GcZoomPanel.FeedbackAreaBackgroundImage")]
		[SRCategory("cd:Appearance")]
		[DefaultValue(null)]
		public Image FeedbackAreaBackgroundImage
		{
			get
			{
				return _pinchZoomer.BackgroundImage;
			}
			set
			{
				_pinchZoomer.BackgroundImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the layout of the background image of the feedback area.
		/// </summary>
		[SRDescription("pd:GcZoomPanel.BackgroundImageLayout")]
		[DefaultValue(ImageLayout.Tile)]
		[SRCategory("cd:Appearance")]
		public ImageLayout FeedbackAreaBackgroundImageLayout
		{
			get
			{
				return _pinchZoomer.BackgroundImageLayout;
			}
			set
			{
				_pinchZoomer.BackgroundImageLayout = value;
			}
		}

		/// <summary>
		/// Gets the panel for containing the zoomed controls.
		/// </summary>
		[Browsable(false)]
		public Panel InnerPanel
		{
			get
			{
				return _pinchZoomer.ZoomPanel;
			}
		}

		/// <summary>
		/// Gets or sets layout mode in the inner panel when zoom changed.
		/// </summary>
		[SRDescription("pd:GcZoom.InnerPanelLayoutMode")]
		[DefaultValue(InnerPanelLayoutMode.None)]
		[SRCategory("cd:Layout")]
		public InnerPanelLayoutMode InnerPanelLayoutMode
		{
			get
			{
				return _pinchZoomer.InnerPanelLayoutMode;
			}
			set
			{
				_pinchZoomer.InnerPanelLayoutMode = value;
			}
		}

		#region Events

		private EventHandler _zoomFactorChanged;
		private EventHandler<AnimationStartingEventArgs> _animationStarting;
		private EventHandler _animationCompleted;

		[SRDescription("ed:GcZoomPanel.ZoomFactorChanged")]
		public event EventHandler ZoomFactorChanged
		{
			add
			{
				// Lock-free add: combines the handler with a snapshot and publishes it only if the
				// field still holds that snapshot, retrying otherwise, so concurrent subscribers
				// are not lost. The same pattern is used by every event below.
				EventHandler EventHandler = _zoomFactorChanged;
				EventHandler EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler EventHandler2 = (EventHandler)System.Delegate.Combine(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _zoomFactorChanged, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
			remove
			{
				// Lock-free remove, retrying until the field is swapped from the snapshot it was
				// computed from.
				EventHandler EventHandler = _zoomFactorChanged;
				EventHandler EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler EventHandler2 = (EventHandler)Delegate.Remove(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _zoomFactorChanged, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
		}

		/// <inheritdoc />
		protected virtual void OnZoomFactorChanged(EventArgs e)
		{
			// Raises only when there is at least one subscriber; with none the call does nothing.
			if (_zoomFactorChanged != null)
			{
				_zoomFactorChanged(this, e);
			}
		}

		private EventHandler<ControlAutoShowingEventArgs> _controlAutoShowing;

		/// <summary>
		/// Occurs before a zooming operation or scrolling operation and after control bounds have been recalculated.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ControlAutoShowing")]
		public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing
		{
			add
			{
				EventHandler<ControlAutoShowingEventArgs> EventHandler = _controlAutoShowing;
				EventHandler<ControlAutoShowingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<ControlAutoShowingEventArgs> EventHandler2 = (EventHandler<ControlAutoShowingEventArgs>)System.Delegate.Combine(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ControlAutoShowingEventArgs>>(ref _controlAutoShowing, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
			remove
			{
				EventHandler<ControlAutoShowingEventArgs> EventHandler = _controlAutoShowing;
				EventHandler<ControlAutoShowingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<ControlAutoShowingEventArgs> EventHandler2 = (EventHandler<ControlAutoShowingEventArgs>)Delegate.Remove(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ControlAutoShowingEventArgs>>(ref _controlAutoShowing, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
		}

		/// <inheritdoc />
		protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
		{
			if (_controlAutoShowing != null)
			{
				_controlAutoShowing(this, e);
			}
		}

		private EventHandler<ControlFontZoomingEventArgs> _controlFontZooming;

		/// <summary>
		/// Occurs when font size are to be updated.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ControlFontZooming")]
		public event EventHandler<ControlFontZoomingEventArgs> ControlFontZooming
		{
			add
			{
				EventHandler<ControlFontZoomingEventArgs> EventHandler = _controlFontZooming;
				EventHandler<ControlFontZoomingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<ControlFontZoomingEventArgs> EventHandler2 = (EventHandler<ControlFontZoomingEventArgs>)System.Delegate.Combine(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ControlFontZoomingEventArgs>>(ref _controlFontZooming, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
			remove
			{
				EventHandler<ControlFontZoomingEventArgs> EventHandler = _controlFontZooming;
				EventHandler<ControlFontZoomingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<ControlFontZoomingEventArgs> EventHandler2 = (EventHandler<ControlFontZoomingEventArgs>)Delegate.Remove(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ControlFontZoomingEventArgs>>(ref _controlFontZooming, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
		}

		/// <inheritdoc />
		protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
		{
			if (_controlFontZooming != null)
			{
				_controlFontZooming(this, e);
			}
		}

		// Control Bounds Changing

		private EventHandler<ControlBoundsZoomingEventArgs> _controlBoundsZooming;

		/// <summary>
		/// Occurs when control bounds are to be updated.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ControlBoundsZooming")]
		public event EventHandler<ControlBoundsZoomingEventArgs> ControlBoundsZooming
		{
			add
			{
				EventHandler<ControlBoundsZoomingEventArgs> EventHandler = _controlBoundsZooming;
				EventHandler<ControlBoundsZoomingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<ControlBoundsZoomingEventArgs> EventHandler2 = (EventHandler<ControlBoundsZoomingEventArgs>)System.Delegate.Combine(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ControlBoundsZoomingEventArgs>>(ref _controlBoundsZooming, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
			remove
			{
				EventHandler<ControlBoundsZoomingEventArgs> EventHandler = _controlBoundsZooming;
				EventHandler<ControlBoundsZoomingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<ControlBoundsZoomingEventArgs> EventHandler2 = (EventHandler<ControlBoundsZoomingEventArgs>)Delegate.Remove(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ControlBoundsZoomingEventArgs>>(ref _controlBoundsZooming, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
		}

		/// <inheritdoc />
		protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
		{
			if (_controlBoundsZooming != null)
			{
				_controlBoundsZooming(this, e);
			}
		}

		// Manipulation

		private EventHandler<ZoomManipulationStartingEventArgs> _manipulationStarting;

		/// <summary>
		/// Occurs before load are to be updated.
		/// </summary>
		[SRDescription("ed:GcZoomPanel.ManipulationStarting")]
		public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting
		{
			add
			{
				EventHandler<ZoomManipulationStartingEventArgs> EventHandler = _manipulationStarting;
				EventHandler<ZoomManipulationStartingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<ZoomManipulationStartingEventArgs> EventHandler2 = (EventHandler<ZoomManipulationStartingEventArgs>)System.Delegate.Combine(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ZoomManipulationStartingEventArgs>>(ref _manipulationStarting, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
			remove
			{
				EventHandler<ZoomManipulationStartingEventArgs> EventHandler = _manipulationStarting;
				EventHandler<ZoomManipulationStartingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<ZoomManipulationStartingEventArgs> EventHandler2 = (EventHandler<ZoomManipulationStartingEventArgs>)Delegate.Remove(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ZoomManipulationStartingEventArgs>>(ref _manipulationStarting, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
		}

		/// <inheritdoc />
		protected internal virtual void OnManipulationStarting(ZoomManipulationStartingEventArgs e)
		{
			if (_manipulationStarting != null)
			{
				_manipulationStarting(this, e);
			}
		}


		/// <summary>
		/// Occurs after the control bounds have been recalculated and before the animation starts executing.
		/// </summary>
		[SRDescription("ed:AnimationStarting")]
		public event EventHandler<AnimationStartingEventArgs> AnimationStarting
		{

			add
			{
				EventHandler<AnimationStartingEventArgs> EventHandler = _animationStarting;
				EventHandler<AnimationStartingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<AnimationStartingEventArgs> EventHandler2 = (EventHandler<AnimationStartingEventArgs>)System.Delegate.Combine(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<AnimationStartingEventArgs>>(ref _animationStarting, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
			remove
			{
				EventHandler<AnimationStartingEventArgs> EventHandler = _animationStarting;
				EventHandler<AnimationStartingEventArgs> EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler<AnimationStartingEventArgs> EventHandler2 = (EventHandler<AnimationStartingEventArgs>)Delegate.Remove(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<AnimationStartingEventArgs>>(ref _animationStarting, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
		}

		/// <inheritdoc />
		protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
		{
			if (_animationStarting != null)
			{
				_animationStarting(this, e);
			}
		}

		/// <summary>
		/// Occurs after the zoom animation completes.
		/// </summary>
		[SRDescription("ed:AnimationCompleted")]
		public event EventHandler AnimationCompleted
		{
			add
			{
				EventHandler EventHandler = _animationCompleted;
				EventHandler EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler EventHandler2 = (EventHandler)System.Delegate.Combine(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _animationCompleted, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
			remove
			{
				EventHandler EventHandler = _animationCompleted;
				EventHandler EventHandler1;

				do
				{
					EventHandler1 = EventHandler;
					EventHandler EventHandler2 = (EventHandler)Delegate.Remove(EventHandler1, value);
					EventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _animationCompleted, EventHandler2, EventHandler1);
				}
				while ((object)EventHandler != (object)EventHandler1);
			}
		}

		/// <inheritdoc />
		protected virtual void OnAnimationCompleted(EventArgs e)
		{
			if (_animationCompleted != null)
			{
				_animationCompleted(this, e);
			}
		}
		#endregion

		#region public methods

		/// <summary>
		/// Retrieves the bounds within which a control is displayed.
		/// </summary>
		/// <param name="control">
		/// The control to get the display rectangle.
		/// </param>
		/// <returns>
		/// A Rectangle that represents the bounds within which the control is displayed.
		/// </returns>
		public Rectangle GetDisplayRectangle(Control control)
		{
			// A null control yields an empty rectangle at the origin instead of reaching the
			// processor.
			if (control == null)
			{
				return new Rectangle(0, 0, 0, 0);
			}

			return _pinchZoomer.GetDisplayRectangle(control);
		}

		/// <summary>
		/// Prepare to add controls.
		/// </summary>
		public void BeginAddControls()
		{
			_pinchZoomer.BeginAddControls();
		}

		/// <summary>
		/// Registers a control that is now completed to add to the inner panel when zoom factor changed.
		/// </summary>
		public void EndAddControls()
		{
			_pinchZoomer.EndAddControls();
		}


		/// <summary>
		/// Sets the zoom factor by an specified value.
		/// </summary>
		/// <param name="zoomFactor">The new value for zoom factor.</param>
		/// <param name="useAnimation">If this value is true, the zoom action will show zoom animation.</param>
		public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
		{
			// The lower bound is fixed at 1 and the upper bound is the current MaxZoomFactor, both
			// inclusive. With a maximum of 2.5, a value of 3 throws and a value of 2.5 is
			// accepted.
			if (zoomFactor > this.MaxZoomFactor || zoomFactor < 1)
			{
				throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomFactor", zoomFactor, 1f, this.MaxZoomFactor, true);
			}

			// An unchanged factor is not passed on, so no animation or change notification is
			// started for a repeated value.
			if (zoomFactor != _pinchZoomer.ZoomFactor)
			{
				_pinchZoomer.SetZoomFactor(zoomFactor, useAnimation);
			}
		}

		/// <summary>
		/// Sets the scroll bar locations by an specified value.
		/// </summary>
		/// <param name="scrollLocation">The value for scroll bar locations.</param>
		/// <param name="useAnimation">If true, the zoom action will show animation.</param>
		public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
		{
			_pinchZoomer.SetScrollLocation(scrollLocation, useAnimation);
		}
		#endregion

		private void _pinchZoomer_ZoomFactorChanged(object sender, EventArgs e)
		{
			OnZoomFactorChanged(e);
		}

		private void HandleControlAutoShowing(object sender, EventArgs e)
		{
			// The args are cast with "as", so a mismatched argument type reaches subscribers as
			// null.
			OnControlAutoShowing(e as ControlAutoShowingEventArgs);
		}

		/// <summary>
		/// Explicit implementation, so the processor's callback is reachable only through the
		/// interface, while subscribers use the ControlFontZooming event.
		/// </summary>
		void IZoomCustimzeEvents.OnControlFontZooming(ControlFontZoomingEventArgs e)
		{
			OnControlFontZooming(e);
		}

		private void HandleManipulationStarting(object sender, ZoomManipulationStartingEventArgs e)
		{
			OnManipulationStarting(e);
		}

		/// <summary>
		/// Explicit implementation for the bounds callback, forwarded to the public
		/// ControlBoundsZooming event.
		/// </summary>
		void IZoomCustimzeEvents.OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
		{
			this.OnControlBoundsZooming(e);
		}

		private void HandleControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
		{
			OnControlAutoShowing(e);
		}

		private void _pinchZoomer_AnimationStarting(object sender, AnimationStartingEventArgs e)
		{
			OnAnimationStarting(e);
		}

		private void _pinchZoomer_AnimationCompleted(object sender, EventArgs e)
		{
			OnAnimationCompleted(e);
		}

		/// <summary>
		/// Shows the about box of the control.
		/// </summary>
		public void AboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}
	}
}
