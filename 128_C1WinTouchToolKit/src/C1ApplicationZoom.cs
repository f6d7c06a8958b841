namespace C1.Win.TouchToolKit
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Reflection;
	using System.Windows.Forms;
	using C1.Win.TouchToolKit.Common;
	using C1.Util.Licensing;
	using VSDesignAttribute = System.ComponentModel.DesignerAttribute;
	using System.ComponentModel;
	using System.Collections.ObjectModel;
	using C1.Win.TouchToolKit.Resources;

	[ToolboxItem(true)]
	[DefaultEvent("OnC1ZoomAttaching")]
	[ToolboxBitmap(typeof(Resource), "ApplicationZoom.png")]
	[VSDesign("C1.Win.TouchToolKit.Design.GcApplicationZoomDesigner,"
		+ "C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	[ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Prevent)]
	[SRDescription("td:GcApplicationZoom")]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1ApplicationZoom : Component
	{
		/// <summary>
		/// These caches are static, so every instance in the process shares them. All are keyed by
		/// the form instance.
		/// </summary>
		private static Dictionary<Form, C1Zoom> _gobleCache;
		private static Dictionary<Form, object> _blockedForms;
		private static Dictionary<Form, C1Zoom> _attachedCache;
		private static Dictionary<Form, C1Zoom> _attachingCache;
		private static Timer _timer;
		private static List<C1ApplicationZoom> _referenceCounter;

		private bool _allowDoubleTapZoom;
		private bool _allowMouseWheelZoom;
		private ZoomPreviewMode _zoomPreviewMode;
		private bool _autoShowControl;
		private bool _keepAspectRatio;
		private FullScreenMode _fullScreenMode;
		private Image _backgroundImage;
		private InnerPanelLayoutMode _innerPanelLayoutMode;
		private bool _allowResizeByZoom;

			/// <summary>
			/// The list is created here, and the ReferenceCounter getter also creates it lazily if
			/// it is ever null.
			/// </summary>
			static C1ApplicationZoom()
		{
			_referenceCounter = new List<C1ApplicationZoom>();
		}

		/// <summary>
		/// An instance takes part in auto-attaching only at run time. In design mode it is not
		/// registered, so it never starts the timer.
		/// </summary>
		public C1ApplicationZoom()
		{
			ProviderInfo.Validate(typeof(C1ApplicationZoom), this);
			if (!DesignModeHelper.IsInDesignMode)
			{
				ReferenceCounter.Add(this);
				// There is a single timer per process, started by the first run-time instance.
				// Later instances only add themselves to the list.
				if (_timer == null)
				{
					StartTimer();
				}
			}
		}

		/// <summary>
		/// Create a new instance of <see cref="C1ApplicationZoom"/>.
		/// </summary>
		/// <param name="container">Typically the Forms Designer.</param>
		public C1ApplicationZoom(IContainer container)
			: this()
		{
			// The container takes ownership, so disposing the container disposes this component
			// and unregisters it.
			container.Add(this);
		}

		private bool _allowPinchZoom = true;
		private bool _allowPanScroll = true;
		private float _maxZoomFactor = 4;
		private List<float> _zoomSnapPoints = new List<float>();
		private float _zoomSnapDistance = 0.05f;

		private static Dictionary<Form, C1Zoom> GobleCache
		{
			get
			{
				if (_gobleCache == null)
				{
					_gobleCache = new Dictionary<Form, C1Zoom>();
				}
				return _gobleCache;
			}
		}

		private static Dictionary<Form, object> BlockedForms
		{
			get
			{
				if (_blockedForms == null)
				{
					_blockedForms = new Dictionary<Form, object>();
				}
				return _blockedForms;
			}
		}

		private static Dictionary<Form, C1Zoom> AttachedCache
		{
			get
			{
				if (_attachedCache == null)
				{
					_attachedCache = new Dictionary<Form, C1Zoom>();
				}
				return _attachedCache;
			}
		}

		private static Dictionary<Form, C1Zoom> AttachingCache
		{
			get
			{
				if (_attachingCache == null)
				{
					_attachingCache = new Dictionary<Form, C1Zoom>();
				}
				return _attachingCache;
			}
		}

		private static List<C1ApplicationZoom> ReferenceCounter
		{
			get
			{
				if (_referenceCounter == null)
				{
					_referenceCounter = new List<C1ApplicationZoom>();
				}
				return _referenceCounter;
			}
		}

		/// <summary>
		/// Gets or sets whether pinch zoom via touch screen is enabled.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowPinchZoom")]
		public bool AllowPinchZoom
		{
			get { return _allowPinchZoom; }
			set { _allowPinchZoom = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.MaxZoomFactor"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(4f)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.MaxZoomFactor")]
		[TypeConverter(typeof(ZoomFactorConvertor))]
		public float MaxZoomFactor
		{
			get
			{
				return _maxZoomFactor;
			}
			set
			{
				// The accepted range is 1 to 4 inclusive. For example, 1 and 4 are accepted, while
				// 0.5 and 4.5 throw.
				if ((value > 4) || (value < 1))
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("MaxZoomFactor", value, 1f, 4f, true);
				}
				_maxZoomFactor = value;
			}
		}

		/// <summary>
		/// Gets or sets the zoom snap points.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.ZoomSnapPoints")]
		[Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false)]
		public List<float> ZoomSnapPoints
		{
			get { return _zoomSnapPoints; }
		}

		[TypeConverter(typeof(ZoomSnapDistanceConvertor))]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.ZoomSnapDistance")]
		[DefaultValue(0.05f)]
		public float ZoomSnapDistance
		{
			get { return _zoomSnapDistance; }
			set
			{
				// Zero and negative values throw. Any positive value is accepted, with no upper
				// bound checked here.
				if (value <= 0)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomSnapDistance", value, NumberCondition.GreaterThan, 0f);
				}
				_zoomSnapDistance = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.AllowDoubleTapZoom"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowDoubleTapZoom")]
		public bool AllowDoubleTapZoom
		{
			get { return _allowDoubleTapZoom; }
			set { _allowDoubleTapZoom = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.AllowMouseWheelZoom"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowMouseWheelZoom")]
		public bool AllowMouseWheelZoom
		{
			get { return _allowMouseWheelZoom; }
			set { _allowMouseWheelZoom = value; }
		}

		private MouseWheelScrollMode _allowMouseWheelScroll = MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel;
		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.AllowMouseWheelScroll"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowMouseWheelScroll")]
		public MouseWheelScrollMode AllowMouseWheelScroll
		{
			get { return _allowMouseWheelScroll; }
			set { _allowMouseWheelScroll = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.ZoomPreviewMode"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(ZoomPreviewMode.Bitmap)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.ZoomPreviewMode")]
		public ZoomPreviewMode ZoomPreviewMode
		{
			get { return _zoomPreviewMode; }
			set { _zoomPreviewMode = value; }
		}

		private AlternativeContentSettings _alternativeContentSettings = new AlternativeContentSettings();

		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.AlternativeContentSettings")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AlternativeContentSettings AlternativeContentSettings
		{
			get { return _alternativeContentSettings; }
		}

		private BoundaryFeedbackMode _boundaryFeedbackMode = BoundaryFeedbackMode.Split;

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.BoundaryFeedbackMode"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.BoundaryFeedbackMode")]
		[DefaultValue(BoundaryFeedbackMode.Split)]
		public BoundaryFeedbackMode BoundaryFeedbackMode
		{
			get { return _boundaryFeedbackMode; }
			set { _boundaryFeedbackMode = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.AllowPanScroll"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowPanScroll")]
		[DefaultValue(true)]
		public bool AllowPanScroll
		{
			get { return _allowPanScroll; }
			set { _allowPanScroll = value; }
		}

		private bool _allowZoomByResize = true;
		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.AllowZoomByResize"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowZoomByResize")]
		public bool AllowZoomByResize
		{
			get { return _allowZoomByResize; }
			set { _allowZoomByResize = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.AllowResizeByZoom"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowResizeByZoom")]
		public bool AllowResizeByZoom
		{
			get { return _allowResizeByZoom; }
			set { _allowResizeByZoom = value; }
		}

		private ScrollIndicatorMode _scrollIndicatorMode = ScrollIndicatorMode.ScrollIndicator;

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.ScrollIndicatorMode"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.ScrollIndicatorMode")]
		[DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
		public ScrollIndicatorMode ScrollIndicatorMode
		{
			get { return _scrollIndicatorMode; }
			set { _scrollIndicatorMode = value; }
		}

		private bool _isHorizontalRailEnabled = true;
		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.IsHorizontalRailEnabled"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.IsHorizontalRailEnabled")]
		public bool IsHorizontalRailEnabled
		{
			get { return _isHorizontalRailEnabled; }
			set { _isHorizontalRailEnabled = value; }
		}

		private bool _isVerticalRailEnabled = true;
		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.IsVerticalRailEnabled"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(true)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.IsVerticalRailEnabled")]
		public bool IsVerticalRailEnabled
		{
			get { return _isVerticalRailEnabled; }
			set { _isVerticalRailEnabled = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.AutoShowControl"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.AutoShowControl")]
		public bool AutoShowControl
		{
			get { return _autoShowControl; }
			set { _autoShowControl = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.KeepAspectRatio"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.KeepAspectRatio")]
		public bool KeepAspectRatio
		{
			get { return _keepAspectRatio; }
			set { _keepAspectRatio = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.FullScreenMode"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(FullScreenMode.None)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.FullScreenMode")]
		public FullScreenMode FullScreenMode
		{
			get { return _fullScreenMode; }
			set { _fullScreenMode = value; }
		}

		private Color _backColor = Color.Empty;
		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.BackColor"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.BackColor")]
		[DefaultValue(typeof(Color), "")]
		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.BackgroundImage"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.BackgroundImage")]
		[DefaultValue((string)null)]
		public Image BackgroundImage
		{
			get { return _backgroundImage; }
			set { _backgroundImage = value; }
		}

		private ImageLayout _backgroundImageLayout = ImageLayout.Tile;
		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.BackgroundImageLayout"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.BackgroundImageLayout")]
		[DefaultValue(ImageLayout.Tile)]
		public ImageLayout BackgroundImageLayout
		{
			get { return _backgroundImageLayout; }
			set { _backgroundImageLayout = value; }
		}

		private List<ControlBar> _controlBars = new List<ControlBar>();

		/// <summary>
		/// Gets a <see cref="List{ControlBar}"/> containing the <see cref="C1.Win.TouchToolKit.ControlBar"/> instances defined by user.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[SRCategory("cd:Misc")]
		[SRDescription("pd:GcZoom.ControlBars")]
		public List<ControlBar> ControlBars
		{
			get { return _controlBars; }
		}

		private List<ZoomPolicy> _zoomPolicies = new List<ZoomPolicy>();

		/// <summary>
		/// Gets a <see cref="List{ZoomPolicy}"/> containing the <see cref="C1.Win.TouchToolKit.ZoomPolicy"/> instances defined by user.
		/// </summary>
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[SRDescription("pd:GcZoom.ZoomPolicies")]
		[Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,"
			+ "C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(UITypeEditor))]
		[SRCategory("cd:Behavior")]
		public List<ZoomPolicy> ZoomPolicies
		{
			get { return _zoomPolicies; }
		}

		private DefaultZoomPolicyStorege _defaultStorege = new DefaultZoomPolicyStorege();

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
		{
			get
			{
				return _defaultStorege.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.TouchToolKit.C1Zoom.InnerPanelLayoutMode"/> property of <see cref="C1Zoom"/> class.
		/// </summary>
		[DefaultValue(InnerPanelLayoutMode.None)]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.InnerPanelLayoutMode")]
		public InnerPanelLayoutMode InnerPanelLayoutMode
		{
			get { return _innerPanelLayoutMode; }
			set { _innerPanelLayoutMode = value; }
		}

		/// <summary>
		/// The timer polls Application.OpenForms every 500 ms. A Windows Forms timer ticks on the
		/// thread that created it, so a newly opened form can wait up to about half a second before
		/// it is attached.
		/// </summary>
		private static void StartTimer()
		{
			if (_timer == null)
			{
				_timer = new Timer();
				_timer.Interval = 500;
				_timer.Tick += Timer_Tick;
				_timer.Start();
			}
		}

		/// <summary>
		/// Unhooking Tick before disposing stops any further polling. Clearing the field lets a
		/// later instance start a new timer.
		/// </summary>
		private static void StopTimer()
		{
			if (_timer != null)
			{
				_timer.Tick -= Timer_Tick;
				_timer.Dispose();
				_timer = null;
			}
		}

		/// <summary>
		/// Each tick looks for open forms that are not yet blocked, registered or being attached,
		/// filters them, and asks for a zoom to be attached.
		/// </summary>
		private static void Timer_Tick(object sender, EventArgs e)
		{
			// If any registered instance reports design mode, the whole tick is skipped for all
			// instances.
			foreach (var instance in ReferenceCounter)
			{
				if (instance.DesignMode)
				{
					return;
				}
			}
			if (ReferenceCounter.Count > 0)
			{
				foreach (Form form in Application.OpenForms)
				{
					// A form found in any of these caches is left alone on this tick. This is what
					// stops the same form being attached again every 500 ms.
					if (form != null &&
						!BlockedForms.ContainsKey(form) &&
						!GobleCache.ContainsKey(form) &&
						!AttachingCache.ContainsKey(form))
					{
						// Only top-level forms and MDI children are considered. A form hosted
						// inside another control is skipped.
						if (form.Parent != null && !form.IsMdiChild)
						{
							continue;
						}
						// This drop-down holder is a form that the property grid opens, and it is
						// skipped by its full type name.
						if (form.GetType().FullName == "System.Windows.Forms.PropertyGridInternal.PropertyGridView+DropDownHolder")
						{
							continue;
						}
						// The toolkit's own popup windows (scroll indicator, control bar and pan
						// window) must not receive a zoom of their own.
						if (form.GetType() == typeof(ScrollIndicator))
						{
							continue;
						}
						if (form.GetType() == typeof(ControlBarForm))
						{
							continue;
						}
						if (form.GetType() == typeof(PanWindow))
						{
							continue;
						}
						// A form that already contains a C1ZoomPanel is skipped.
						if (CheckControlHelper.HasType(form, typeof(C1ZoomPanel)))
						{
							continue;
						}
						// A match below does not skip the form. It only sets the initial Cancel
						// value, so attaching handlers still see the form and can reset Cancel to
						// false.
						bool cancel = false;

						string asmName = form.GetType().Assembly.GetName().Name;
						// The match is a case-insensitive prefix test on the assembly's simple
						// name.
						string[] pns = {"FarPoint.Win", "GrapeCity.Win.PlusPak", "GrapeCity.Win.MultiRow", "GrapeCity.Win.Editors", "C1.Win.C1", "ActiveReports", "GrapeCity.Win.BaseGrid", "Leadtools.WinForms" };
						foreach (var pn in pns)
						{
							if (asmName.StartsWith(pn, StringComparison.OrdinalIgnoreCase))
							{
								cancel = true;
								break;
							}
						}
						if (!cancel)
						{
							string ns = form.GetType().Namespace;
							// BaseType is read without a null check. A Form subclass always has a
							// base type, so this is never null here.
							string baseCtrlNs = form.GetType().BaseType.Namespace;
							// A form is also pre-cancelled when its base type's namespace starts
							// with the framework prefix, or when "License" appears in its type
							// name, base type name, namespace or base namespace.
							if ((!String.IsNullOrEmpty(ns) && !String.IsNullOrEmpty(baseCtrlNs) && baseCtrlNs.StartsWith("GrapeCity.Framework", StringComparison.OrdinalIgnoreCase)) ||
								form.GetType().Name.Contains("License") ||
								form.GetType().BaseType.Name.Contains("License") ||
								(!String.IsNullOrEmpty(ns) && ns.Contains("License")) ||
								(!String.IsNullOrEmpty(baseCtrlNs) && baseCtrlNs.Contains("License")))
							{
								cancel = true;
							}
						}
						// The attach is always performed by the most recently registered instance,
						// so that instance's settings are the ones copied into the new zoom. The
						// events are still raised on every registered instance.
						ReferenceCounter[ReferenceCounter.Count - 1].AttachGcZoom(form, cancel);
					}
				}
			}
		}

		/// <summary>
		/// This method creates a zoom from this instance's settings and raises Attaching on all
		/// instances. It then either blocks the form or attaches the zoom and raises Attached.
		/// </summary>
		private void AttachGcZoom(Form form, bool cancel)
		{
			// The attach is marshalled to the form's own thread, because setting Target and
			// hooking events touch the form.
			if (form.InvokeRequired)
			{
				form.Invoke(new Action<Form>(o => AttachGcZoom(o, cancel)), form);
				return;
			}
			C1Zoom gcZoom = new C1Zoom();
			InitGcZoom(gcZoom);
			C1ZoomAttachingEventArgs e = new C1ZoomAttachingEventArgs(gcZoom, form);
			e.Cancel = cancel;
			// The form is marked as attaching while handlers run. A nested tick or re-entrant call
			// therefore skips it instead of attaching twice.
			AttachingCache.Add(form, gcZoom);
			for (int i = 0; i < ReferenceCounter.Count; i++)
			{
				ReferenceCounter[i].OnC1ZoomAttaching(e);
				// Cancel is checked after each handler. The first instance whose handler leaves it
				// true stops the loop, and later instances never see the event.
				if (e.Cancel)
				{
					AttachingCache.Remove(form);
					// A cancelled form stays blocked until it closes, so the timer does not offer
					// it again on every tick. Dictionary.Add would throw on a duplicate, but the
					// tick filter excludes blocked forms.
					BlockedForms.Add(form, null);
					form.FormClosed += blocked_FormClosed;
					return;
				}
			}
			AttachingCache.Remove(form);
			// Target is set only after all Attaching handlers have accepted, and before Attached
			// is raised. Attached handlers therefore see the zoom already bound to the form.
			gcZoom.Target = form;
			C1ZoomAttachedEventArgs e2 = new C1ZoomAttachedEventArgs(gcZoom, form);
			for (int i = 0; i < ReferenceCounter.Count; i++)
			{
				ReferenceCounter[i].OnC1ZoomAttached(e2);
			}
			// The form goes into AttachedCache only after the Attached handlers return. An
			// exception in a handler leaves the form out of AttachedCache with no closed handler
			// hooked.
			AttachedCache.Add(form, gcZoom);
			form.FormClosed += attached_FormClosed;
		}

		/// <summary>
		/// When a blocked form closes, its entries are dropped so the dictionaries do not keep
		/// closed forms alive.
		/// </summary>
		private void blocked_FormClosed(object sender, FormClosedEventArgs e)
		{
			Form form = sender as Form;
			form.FormClosed -= blocked_FormClosed;
			if (BlockedForms.ContainsKey(form))
			{
				BlockedForms.Remove(form);
			}
			if (GobleCache.ContainsKey(form))
			{
				GobleCache.Remove(form);
			}
		}

		/// <summary>
		/// The handler is unhooked first so it runs once per form. The AttachedCache entry is not
		/// removed here.
		/// </summary>
		private void attached_FormClosed(object sender, FormClosedEventArgs e)
		{
			Form form = sender as Form;
			form.FormClosed -= attached_FormClosed;
			C1Zoom gcZoom;
			if (AttachedCache.TryGetValue(form, out gcZoom))
			{
				// BeginInvoke defers clearing Target until the current FormClosed processing has
				// finished, rather than detaching in the middle of the close.
				form.BeginInvoke(new MethodInvoker(() =>
					{
						gcZoom.Target = null;
					}));
			}
		}

		/// <summary>
		/// This copies the component-wide settings into one new zoom. Each attached form gets its
		/// own zoom configured with the same values.
		/// </summary>
		private void InitGcZoom(C1Zoom gcZoom)
		{
			// properties
			gcZoom.AllowPinchZoom = _allowPinchZoom;
			gcZoom.MaxZoomFactor = _maxZoomFactor;
			// The zoom's snap list is cleared and refilled, so it holds exactly this component's
			// points.
			gcZoom.ZoomSnapPoints.Clear();
			gcZoom.ZoomSnapPoints.AddRange(_zoomSnapPoints);
			foreach (ControlBar bar in _controlBars)
			{
				// Control bars are cloned for each form, so one bar instance is never shared
				// between zooms.
				gcZoom.ControlBars.Add(bar.Clone());
			}
			// AddRange copies references, so the same ZoomPolicy objects are shared by every zoom
			// created from this component.
			gcZoom.ZoomPolicies.AddRange(_zoomPolicies);
			// Default policies are matched by index. Only the Enabled flag is copied, which relies
			// on both lists having the same order and at least as many entries in the zoom.
			for (int i = 0; i < _defaultStorege.Count; i++)
			{
				gcZoom.DefaultZoomPolicies[i].Enabled = _defaultStorege[i].Enabled;
			}
			gcZoom.ZoomSnapDistance = _zoomSnapDistance;
			gcZoom.AllowDoubleTapZoom = _allowDoubleTapZoom;
			gcZoom.AllowMouseWheelZoom = _allowMouseWheelZoom;
			gcZoom.AllowMouseWheelScroll = _allowMouseWheelScroll;
			gcZoom.ZoomPreviewMode = _zoomPreviewMode;
			gcZoom.AlternativeContentSettings.Font = _alternativeContentSettings.Font;
			gcZoom.AlternativeContentSettings.ForeColor = _alternativeContentSettings.ForeColor;
			gcZoom.AlternativeContentSettings.Format = _alternativeContentSettings.Format;
			gcZoom.BoundaryFeedbackMode = _boundaryFeedbackMode;
			gcZoom.AllowPanScroll = _allowPanScroll;
			gcZoom.ScrollIndicatorMode = _scrollIndicatorMode;
			gcZoom.IsHorizontalRailEnabled = _isHorizontalRailEnabled;
			gcZoom.IsVerticalRailEnabled = _isVerticalRailEnabled;
			gcZoom.AutoShowControl = _autoShowControl;
			gcZoom.KeepAspectRatio = _keepAspectRatio;
			gcZoom.FullScreenMode = _fullScreenMode;
			gcZoom.BackColor = _backColor;
			gcZoom.BackgroundImage = _backgroundImage;
			gcZoom.BackgroundImageLayout = _backgroundImageLayout;
			gcZoom.InnerPanelLayoutMode = _innerPanelLayoutMode;
			gcZoom.AllowResizeByZoom = _allowResizeByZoom;
			gcZoom.AllowZoomByResize = _allowZoomByResize;
		}

		internal static bool HasGcZoom(Form form)
		{
			return GobleCache.ContainsKey(form);
		}

		/// <summary>
		/// A form may be registered only once. A second registration throws, so callers must remove
		/// a form before adding it again.
		/// </summary>
		internal static void AddGcZoom(Form form, C1Zoom gcZoom)
		{
			if (GobleCache.ContainsKey(form))
			{
				throw new InvalidOperationException("");
			}
			GobleCache.Add(form, gcZoom);
		}

		/// <summary>
		/// This removes the form from every cache. Detached is raised on all instances only when
		/// the form had been attached through this component, and only before its entry is removed.
		/// </summary>
		internal static void RemoveGcZoom(Form form)
		{
			if (BlockedForms.ContainsKey(form))
			{
				BlockedForms.Remove(form);
			}
			if (GobleCache.ContainsKey(form))
			{
				GobleCache.Remove(form);
			}
			if (AttachingCache.ContainsKey(form))
			{
				AttachingCache.Remove(form);
			}
			if (AttachedCache.ContainsKey(form))
			{
				C1ZoomDetachedEventArgs e = new C1ZoomDetachedEventArgs(AttachedCache[form], form);
				for (int i = 0; i < ReferenceCounter.Count; i++)
				{
					ReferenceCounter[i].OnC1ZoomDetached(e);
				}
				AttachedCache.Remove(form);
			}
		}

		/// <summary>
		/// Gets <see cref="C1Zoom"/> object refer to specific <see cref="Form"/> object.
		/// </summary>
		/// <param name="form">The target form.</param>
		/// <returns>Returns the retrieved <see cref="C1Zoom"/> object refer to specific <see cref="Form"/> object.</returns>
		public static C1Zoom GetC1Zoom(Form form)
		{
			// Returns null when the form has no registered zoom. An attached-but-unregistered form
			// also yields null, because only GobleCache is consulted.
			C1Zoom gcZoom;
			if (GobleCache.TryGetValue(form, out gcZoom))
			{
				return gcZoom;
			}
			return null;
		}

		internal static C1Zoom GetGcZoom(Form form)
		{
			return GetC1Zoom(form);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1.Win.TouchToolKit.C1ApplicationZoom"/> object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">To release only unmanaged resources, set to false. To release both managed and unmanaged resources, set to true.</param>
		protected override void Dispose(bool disposing)
		{
			// The attaching cache is static, so disposing any one instance clears pending attaches
			// for every instance.
			if (_attachingCache != null)
			{
				_attachingCache.Clear();
			}
			if (ReferenceCounter.Contains(this))
			{
				ReferenceCounter.Remove(this);
			}
			// The shared timer stops only when the last registered instance is disposed. Other
			// instances keep polling.
			if (ReferenceCounter.Count == 0)
			{
				StopTimer();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Shows the about box.
		/// </summary>
		public void AboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Occurs before the <see cref="C1Zoom"/> component gets attached to a form.
		/// </summary>
		[SRDescription("ed:GcApplicationZoom.GcZoomAttaching")]
		public event EventHandler<C1ZoomAttachingEventArgs> C1ZoomAttaching;

		/// <summary>
		/// Handlers may set e.Cancel to true to keep the zoom off the form.
		/// </summary>
		protected virtual void OnC1ZoomAttaching(C1ZoomAttachingEventArgs e)
		{
			if (C1ZoomAttaching != null)
			{
				C1ZoomAttaching(this, e);
			}
		}

		[SRDescription("ed:GcApplicationZoom.GcZoomAttached")]
		public event EventHandler<C1ZoomAttachedEventArgs> C1ZoomAttached;
		/// <summary>
		/// The zoom's Target is already set when this event is raised.
		/// </summary>
		protected virtual void OnC1ZoomAttached(C1ZoomAttachedEventArgs e)
		{
			if (C1ZoomAttached != null)
			{
				C1ZoomAttached(this, e);
			}
		}

		[SRDescription("ed:GcApplicationZoom.GcZoomDetached")]
		public event EventHandler<C1ZoomDetachedEventArgs> C1ZoomDetached;
		/// <summary>
		/// The zoom and form are passed while the form is still in AttachedCache.
		/// </summary>
		protected virtual void OnC1ZoomDetached(C1ZoomDetachedEventArgs e)
		{
			if (C1ZoomDetached != null)
			{
				C1ZoomDetached(this, e);
			}
		}
	}

	/// <summary>
	/// Provides information about parameters while <see cref="C1.Win.TouchToolKit.C1ApplicationZoom.OnC1ZoomAttaching"/> event occurs.
	/// </summary>
	public class C1ZoomAttachingEventArgs : EventArgs
	{
		private C1Zoom _gcZoom;
		private Form _form;
		private bool _cancel;

		public C1ZoomAttachingEventArgs(C1Zoom gcZoom, Form form)
		{
			_gcZoom = gcZoom;
			_form = form;
		}

		/// <summary>
		/// <see cref="C1Zoom"/> object will attach to specific <see cref="Form"/> object.
		/// </summary>
		public C1Zoom GcZoom
		{
			get { return _gcZoom; }
		}

		/// <summary>
		/// The form will attach.
		/// </summary>
		public Form Form
		{
			get { return _form; }
		}

		/// <summary>
		/// To cancel attach action, set to true; to accept, set to false.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}

	/// <summary>
	/// Provides information about parameters while <see cref="C1.Win.TouchToolKit.C1ApplicationZoom.OnC1ZoomAttached"/> event occurs.
	/// </summary>
	public class C1ZoomAttachedEventArgs : EventArgs
	{
		private C1Zoom _gcZoom;
		private Form _form;

		public C1ZoomAttachedEventArgs(C1Zoom gcZoom, Form form)
		{
			_gcZoom = gcZoom;
			_form = form;
		}

		/// <summary>
		/// <see cref="C1Zoom"/> object has attached to specific <see cref="Form"/> object.
		/// </summary>
		public C1Zoom GcZoom
		{
			get { return _gcZoom; }
		}

		/// <summary>
		/// The form has attached.
		/// </summary>
		public Form Form
		{
			get { return _form; }
		}
	}

	/// <summary>
	/// Provides information about parameters while <see cref="C1.Win.TouchToolKit.C1ApplicationZoom.OnC1ZoomDetached"/> event occurs.
	/// </summary>
	public class C1ZoomDetachedEventArgs : EventArgs
	{
		private C1Zoom _gcZoom;
		private Form _form;

		public C1ZoomDetachedEventArgs(C1Zoom gcZoom, Form form)
		{
			_gcZoom = gcZoom;
			_form = form;
		}

		/// <summary>
		/// <see cref="C1Zoom"/> object has detached from specific <see cref="Form"/> object.
		/// </summary>
		public C1Zoom GcZoom
		{
			get { return _gcZoom; }
		}

		/// <summary>
		/// The form has detached.
		/// </summary>
		public Form Form
		{
			get { return _form; }
		}
	}
}
