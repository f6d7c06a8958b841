namespace C1.Win.TouchToolKit
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using System.Diagnostics.CodeAnalysis;
	using System.ComponentModel;
	
	/// <summary>
	///  C1ApplicationZoom
	/// </summary>
	[ToolboxBitmap(typeof(C1.Win.TouchToolKit.Resources.Resource), "ApplicationZoom.png")]
	[SRDescription("td:GcApplicationZoom")]
	[Designer("C1.Win.TouchToolKit.Design.GcApplicationZoomDesigner,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	[ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Prevent)]
	[ToolboxItem(true)]
	[DefaultEvent("OnC1ZoomAttaching")]
	[LicenseProviderAttribute(typeof(LicenseProvider))]
	public class C1ApplicationZoom : Component
	{
		
		#region Constructor
		
		/// <summary>
		///  C1ApplicationZoom Consturctor
		/// </summary>
		public C1ApplicationZoom()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ApplicationZoom), this);
			
			// Nothing is registered and no timer runs while the designer hosts the component, so
			// the form scan only happens at run time.
			if (!DesignModeHelper.IsInDesignMode)
			{
				ReferenceCounter.Add(this);
				// The timer is static and shared by every instance, so only the first live
				// instance starts it; later instances just join the reference list.
				if (backTimer == null)
				{
					BackTimer_Start();
				}
			}
		}
		
		/// <summary>
		///  C1ApplicationZoom Consturctor
		/// </summary>
		/// <param name="container">Container</param>
		public C1ApplicationZoom(IContainer container) : this()
		{
			// This runs after the parameterless constructor, so the instance is already in the
			// reference list and the timer is already running before the container owns it.
			container.Add(this);
		}
		
		#endregion Constructor
		
		#region Static
		
		#region Fields
		
		/// <summary>
		/// These dictionaries are static, so every instance shares them. A form is in at most one
		/// state at a time: blocked, known to GobleCache, waiting in AttachingCache, or attached.
		/// </summary>
		private static Dictionary<Form, C1Zoom> goblecache;
		private static Dictionary<Form, object> blockedForms;
		private static Dictionary<Form, C1Zoom> attachedCache;
		private static Dictionary<Form, C1Zoom> attachingCache;
		private static Timer backTimer;
		/// <summary>
		/// Dispose removes instances from this list. The timer stops only when the list becomes
		/// empty.
		/// </summary>
		private static List<C1ApplicationZoom> referenceCounter = new List<C1ApplicationZoom>();
		
		#endregion Fields
		
		#region Properties

		private static Dictionary<Form, C1Zoom> GobleCache
		{
			get
			{
				if (goblecache == null)
				{
					goblecache = new Dictionary<Form, C1Zoom>();
				}
				
				return goblecache;
			}
		}

		private static Dictionary<Form, object> BlockedForms
		{
			get
			{
				if (blockedForms == null)
				{
					blockedForms = new Dictionary<Form, object>();
				}
				
				return blockedForms;
			}
		}

		private static Dictionary<Form, C1Zoom> AttachedCache
		{
			get
			{
				if (attachedCache == null)
				{
					attachedCache = new Dictionary<Form, C1Zoom>();
				}
				
				return attachedCache;
			}
		}
		
		private static Dictionary<Form, C1Zoom> AttachingCache
		{
			get
			{
				if (attachingCache == null)
				{
					attachingCache = new Dictionary<Form, C1Zoom>();
				}
				
				return attachingCache;
			}
		}
		
		private static List<C1ApplicationZoom> ReferenceCounter
		{
			get
			{
				if (referenceCounter == null)
				{
					referenceCounter = new List<C1ApplicationZoom>();
				}
				
				return referenceCounter;
			}
		}
		
		#endregion Properties
		
		#region Timer
		
		/// <summary>
		/// Calling this again while the timer exists does nothing, so there is never more than one
		/// timer.
		/// </summary>
		private static void BackTimer_Start()
		{
			if (backTimer == null)
			{
				backTimer = new Timer();
				// The open forms are polled every 500 ms, so a new form gets its helper up to half
				// a second after it opens.
				backTimer.Interval = 500;
				backTimer.Tick += new EventHandler(backTimer_Tick);
				backTimer.Start();
			}
		}
		
		/// <summary>
		/// The handler is detached before disposal so that a tick already queued cannot reach a
		/// timer that has been released.
		/// </summary>
		private static void BackTimer_Stop()
		{
			if (backTimer != null)
			{
				backTimer.Tick -= new EventHandler(backTimer_Tick);
				backTimer.Dispose();
				backTimer = null;
			}
		}
		
		/// <summary>
		/// This scans Application.OpenForms on each tick and offers every form not yet handled to
		/// the newest live instance. Forms that are blocked, cached or already being attached are
		/// skipped, so no form is offered twice.
		/// </summary>
		private static void backTimer_Tick(object sender, EventArgs e)
		{
			// If any instance is in design mode, the whole scan is skipped. One designer-hosted
			// instance therefore stops attachment for all of them.
			for (int j = 0; j < ReferenceCounter.Count; j++)
			{
				if (ReferenceCounter[j].DesignMode)
				{
					return;
				}
			}
			if (ReferenceCounter.Count > 0)
			{
				foreach (Form form in Application.OpenForms)
				{
					// AttachingCache is checked as well, because Form_Attach may have been invoked
					// onto the form's thread and not yet finished, and the same form must not be
					// offered again in that time.
					if (form != null && !BlockedForms.ContainsKey(form) && !GobleCache.ContainsKey(form) && !AttachingCache.ContainsKey(form))
					{
						// Only top-level forms and MDI children qualify. A form that is embedded
						// as a child control is left alone.
						if (!(form.Parent != null) || form.IsMdiChild)
						{
							// The property grid's drop-down holder and the toolkit's own popup
							// windows are excluded, as are forms that already contain a
							// C1ZoomPanel, so no form ever gets a second zoom layer.
							if (!(form.GetType().FullName == "System.Windows.Forms.PropertyGridInternal.PropertyGridView+DropDownHolder") && form.GetType() != typeof(ScrollIndicator) && form.GetType() != typeof(ControlBarForm) && form.GetType() != typeof(PanWindow) && !C1.Win.TouchToolKit.Common.CheckControlHelper.HasType(form, typeof(C1ZoomPanel)))
							{
								// When this is true the form is not skipped here. It is passed on
								// with Cancel already set, so the Attaching handlers can still
								// clear it and attach anyway.
								bool zoomForm = false;
								string asName = form.GetType().Assembly.GetName().Name;
								string[] systems = new string[] 
								{
									"FarPoint.Win", "GrapeCity.Win.PlusPak", "GrapeCity.Win.MultiRow", "GrapeCity.Win.Editors", "C1.Win.C1", "ActiveReports", "GrapeCity.Win.BaseGrid", "Leadtools.WinForms"
								};
								foreach (string str in systems)
								{
									// The match is a case-insensitive prefix test on the assembly
									// name. Because "C1.Win.C1" is a prefix, every assembly whose
									// name starts with it is pre-cancelled as well.
									if (asName.StartsWith(str, StringComparison.OrdinalIgnoreCase))
									{
										zoomForm = true;
										break;
									}
								}
								if (zoomForm == false)
								{
									string name1 = form.GetType().Namespace;
									string name2 = form.GetType().BaseType.Namespace;
									// && binds tighter than ||, so the two null/empty checks guard
									// only the GrapeCity.Framework test. BaseType is assumed
									// non-null, which holds because every Form derives from Form.
									if (!string.IsNullOrEmpty(name1) && !string.IsNullOrEmpty(name2) && name2.StartsWith("GrapeCity.Framework", StringComparison.OrdinalIgnoreCase) || form.GetType().Name.Contains("License") || form.GetType().BaseType.Name.Contains("License") || !string.IsNullOrEmpty(name1) && name1.Contains("License") || !string.IsNullOrEmpty(name2) && name2.Contains("License"))
									{
										zoomForm = true;
									}
								}
								
								// Only the last-registered instance builds the helper, so that
								// instance's settings are used. The Attaching and Attached events
								// are still raised on every instance.
								ReferenceCounter[ReferenceCounter.Count - 1].Form_Attach(form, zoomForm);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// This must run on the form's UI thread. When called from elsewhere it marshals itself
		/// there with a synchronous Invoke and returns.
		/// </summary>
		private void Form_Attach(Form form, bool cancel)
		{
			if (form.InvokeRequired)
			{
				// The lambda captures the cancel flag, and the form is passed as the argument, so
				// the marshalled call sees the same inputs.
				form.Invoke(new Action<Form>(o => this.Form_Attach(o, cancel)), form);
				return;
			}
			
			C1Zoom gcZoom = new C1Zoom();
			this.InitGcZoom(gcZoom);
			C1ZoomAttachingEventArgs args = new C1ZoomAttachingEventArgs(gcZoom, form);
			args.Cancel = cancel;
			
			// The form is recorded as "attaching" while the handlers run, so a timer tick pumped
			// during a handler does not offer it again.
			AttachingCache.Add(form, gcZoom);
			for (int i = 0; i < ReferenceCounter.Count; i++)
			{
				ReferenceCounter[i].OnC1ZoomAttaching(args);
				
				// The first instance whose handler leaves Cancel true stops the loop. Later
				// instances never see the event, and the form stays blocked until it closes.
				if (args.Cancel == true)
				{
					AttachingCache.Remove(form);
					// Dictionary.Add throws on a duplicate key. The guards in the timer keep a
					// form from being blocked twice.
					BlockedForms.Add(form, null);
					form.FormClosed += new FormClosedEventHandler(Form_FormClosedWidthBlockedForm);
					
					return;
				}
			}
			AttachingCache.Remove(form);
			// Target is assigned only after every handler has declined to cancel. A cancelled
			// helper is simply abandoned.
			gcZoom.Target = form;
			
			C1ZoomAttachedEventArgs attachedArgs = new C1ZoomAttachedEventArgs(gcZoom, form);
			for (int i = 0; i < ReferenceCounter.Count; i++)
			{
				ReferenceCounter[i].OnC1ZoomAttached(attachedArgs);
			}
			
			// The form goes into AttachedCache only after the Attached events have run. A handler
			// that looks in this cache for the current form will not find it yet.
			AttachedCache.Add(form, gcZoom);
			form.FormClosed += new FormClosedEventHandler(Form_FormClosed);
		}

		/// <summary>
		/// This drops a blocked form from the shared caches when it closes, so the dictionary keeps
		/// no reference to the closed form.
		/// </summary>
		private void Form_FormClosedWidthBlockedForm(object sender, FormClosedEventArgs e)
		{
			Form form = sender as Form;
			form.FormClosed -= Form_FormClosedWidthBlockedForm;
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
		/// This clears the helper's target asynchronously on the form's thread once the form
		/// closes. The AttachedCache entry itself is removed through RemoveGcZoom.
		/// </summary>
		private void Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			Form form = sender as Form;
			form.FormClosed -= new FormClosedEventHandler(Form_FormClosed);
			C1Zoom gcZoom;
			if (AttachedCache.TryGetValue(form, out gcZoom))
			{
				form.BeginInvoke(new MethodInvoker(() => gcZoom.Target=null));
			}
		}

		#endregion Timer
		
		/// <summary>
		/// This copies this instance's settings onto a new helper. Control bars are cloned so that
		/// no two helpers share a ControlBar object. Snap points and policies are copied into the
		/// helper's own lists.
		/// </summary>
		private void InitGcZoom(C1Zoom gcZoom)
		{
			gcZoom.AllowPinchZoom = this.allowPinchZoom;
			gcZoom.MaxZoomFactor = this.maxZoomFactor;
			
			gcZoom.ZoomSnapPoints.Clear();
			gcZoom.ZoomSnapPoints.AddRange(this.zoomSnapPoints);
			
			foreach (ControlBar item in this.controlBars)
			{
				gcZoom.ControlBars.Add(item.Clone());
			}
			
			gcZoom.ZoomPolicies.AddRange(this.zoomPolicies);
			// The index mapping assumes the helper's DefaultZoomPolicies has at least as many
			// entries as this instance's store, in the same order.
			for (int i = 0; i < this.defaultZoomPolicies.Count; i++)
			{
				gcZoom.DefaultZoomPolicies[i].Enabled = this.defaultZoomPolicies[i].Enabled;
			}
			
			gcZoom.ZoomSnapDistance = this.zoomSnapDistance;
			gcZoom.AllowDoubleTapZoom = this.allowDoubleTapZoom;
			gcZoom.AllowMouseWheelZoom = this.allowMouseWheelZoom;
			gcZoom.AllowMouseWheelScroll = this.allowMouseWheelScroll;
			gcZoom.ZoomPreviewMode = this.zoomPreviewMode;
			gcZoom.AlternativeContentSettings.Font = this.alternativeContentSettings.Font;
			gcZoom.AlternativeContentSettings.ForeColor = this.alternativeContentSettings.ForeColor;
			gcZoom.AlternativeContentSettings.Format = this.alternativeContentSettings.Format;
			gcZoom.BoundaryFeedbackMode = this.boundaryFeedbackMode;
			gcZoom.AllowPanScroll = this.allowPanScroll;
			
			gcZoom.ScrollIndicatorMode = this.scrollIndicatorMode;
			gcZoom.IsHorizontalRailEnabled = this.isHorizontalRailEnabled;
			gcZoom.IsVerticalRailEnabled = this.isVerticalRailEnabled;
			gcZoom.AutoShowControl = this.autoShowControl;
			gcZoom.KeepAspectRatio = this.keepAspectRatio;

			gcZoom.FullScreenMode = this.fullScreenMode;

			gcZoom.BackColor = this.backColor;
			gcZoom.BackgroundImage = this.backImage;
			gcZoom.BackgroundImageLayout = this.backImageLayout;
			gcZoom.InnerPanelLayoutMode = this.innerPanelLayoutMode;
			gcZoom.AllowResizeByZoom = this.allowResizeByZoom;
			gcZoom.AllowZoomByResize = this.allowZoomByResize;
		}
		
		internal static bool HasGcZoom(Form form)
		{
			return GobleCache.ContainsKey(form);
		}
		
		/// <summary>
		/// Each form is registered at most once. A second registration for the same form throws.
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
		/// This clears the form from every cache. The Detached event is raised on every instance
		/// before the AttachedCache entry is removed, so handlers can still look it up.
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
				C1ZoomDetachedEventArgs args = new C1ZoomDetachedEventArgs(AttachedCache[form], form);
				for (int i = 0; i < ReferenceCounter.Count; i++)
				{
					ReferenceCounter[i].OnC1ZoomDetached(args);
				}
				AttachedCache.Remove(form);
			}
		}
		
		/// <summary>
		///  Gets the GcZoom of specified form.
		/// </summary>
		/// <param name="form">The Form</param>
		/// <returns>The C1Zoom.</returns>
		public static C1Zoom GetC1Zoom(Form form)
		{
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

		#endregion Static

		#region Fields
		
		private bool allowPinchZoom = true;
		private bool allowDoubleTapZoom = false;
		private bool allowMouseWheelZoom = false;
		private MouseWheelScrollMode allowMouseWheelScroll = MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel;
		private ZoomPreviewMode zoomPreviewMode = C1.Win.TouchToolKit.ZoomPreviewMode.Bitmap;
		private AlternativeContentSettings alternativeContentSettings = new AlternativeContentSettings();
		private BoundaryFeedbackMode boundaryFeedbackMode = C1.Win.TouchToolKit.BoundaryFeedbackMode.Split;
		private bool allowPanScroll = true;
		private ScrollIndicatorMode scrollIndicatorMode = C1.Win.TouchToolKit.ScrollIndicatorMode.ScrollIndicator;
		private bool isHorizontalRailEnabled = true;
		private bool isVerticalRailEnabled = true;

		// Controls
		private bool autoShowControl = false;
		private bool keepAspectRatio = false;
		private FullScreenMode fullScreenMode = C1.Win.TouchToolKit.FullScreenMode.None;
		private Color backColor = Color.Empty;
		private Image backImage;
		private ImageLayout backImageLayout = ImageLayout.Tile;
		private InnerPanelLayoutMode innerPanelLayoutMode = InnerPanelLayoutMode.None;
		
		// ControlBars
		private List<ControlBar> controlBars = new List<ControlBar>();
		
		// ZoomPolicy
		private List<ZoomPolicy> zoomPolicies = new List<ZoomPolicy>();
		private DefaultZoomPolicyStorege defaultZoomPolicies = new DefaultZoomPolicyStorege();

		// Resize
		private float maxZoomFactor = 4f;
		private List<float> zoomSnapPoints = new List<float>();
		private float zoomSnapDistance = 0.05f;
		private bool allowZoomByResize = true;
		private bool allowResizeByZoom = false;

		#endregion Fields
		
		#region Properties
		
		/// <summary>
		///  Gets or sets a value indicating whether allows zoom with the two finger operation.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowPinchZoom")]
		[DefaultValue(true)]
		public bool AllowPinchZoom
		{
			get
			{
				return this.allowPinchZoom;
			}
			set
			{
				this.allowPinchZoom = value;
			}
		}
		
		#region Resize
		
		/// <summary>
		///  Gets or sets the max zoom ratio. The default value is 4.
		/// </summary>
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.MaxZoomFactor")]
		[TypeConverter(typeof(ZoomFactorConvertor))]
		[DefaultValue(4f)]
		public float MaxZoomFactor
		{
			get
			{
				return this.maxZoomFactor;
			}
			set
			{
				// The allowed range is 1 to 4 inclusive. For example, 4.5 or 0.5 throws, while 1
				// and 4 are accepted.
				if (value > 4 || value < 1)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("MaxZoomFactor", value, 1, 4, true);
				}
				
				this.maxZoomFactor = value;
			}
		}
		
		/// <summary>
		///  Zoom Point
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.ZoomSnapPoints")]
		[Editor ("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<float> ZoomSnapPoints
		{
			get
			{
				return this.zoomSnapPoints;
			}
		}
		
		/// <summary>
		///  Gets or sets the zoom snap distance. The default value is 0.05;
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.ZoomSnapDistance")]
		[DefaultValue(0.05f)]
		[TypeConverter(typeof(ZoomSnapDistanceConvertor))]
		public float ZoomSnapDistance
		{
			get
			{
				return this.zoomSnapDistance;
			}
			set
			{
				// Only values strictly greater than zero are accepted. Zero or a negative value
				// throws.
				if (value <= 0)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomSnapDistance", value, NumberCondition.GreaterThan, 0);
				}
				
				this.zoomSnapDistance = value;
			}
		}
		
		#endregion Resize
		
		#region Zoom with mouse and finger

		/// <summary>
		/// Gets or sets a value indicating whether allows zoom with the double tap operation.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowDoubleTapZoom")]
		[DefaultValue(false)]
		public bool AllowDoubleTapZoom
		{
			get
			{
				return this.allowDoubleTapZoom;
			}
			set
			{
				this.allowDoubleTapZoom = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether allows to zoom with the mouse wheel operation.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowMouseWheelZoom")]
		[DefaultValue(false)]
		public bool AllowMouseWheelZoom
		{
			get
			{
				return this.allowMouseWheelZoom;
			}
			set
			{
				this.allowMouseWheelZoom = value;
			}
		}
		
		/// <summary>
		/// Gets or sets how the mouse wheel scrolls.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowMouseWheelScroll")]
		[DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
		public MouseWheelScrollMode AllowMouseWheelScroll
		{
			get
			{
				return this.allowMouseWheelScroll;
			}
			set
			{
				this.allowMouseWheelScroll = value;
			}
		}
		
		#endregion Zoom with mouse and finger
		
		#region Appearance
		
		/// <summary>
		///  Gets or sets the ZoomPreviewMode of C1ZoomPanel control.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.ZoomPreviewMode")]
		[DefaultValue(C1.Win.TouchToolKit.ZoomPreviewMode.Bitmap)]
		public ZoomPreviewMode ZoomPreviewMode
		{
			get
			{
				return this.zoomPreviewMode;
			}
			set
			{
				this.zoomPreviewMode = value;
			}
		}
		
		/// <summary>
		///  Gets or sets the configuration when C1ZoomPanel is zooming, including font, color and format.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.AlternativeContentSettings")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AlternativeContentSettings AlternativeContentSettings
		{
			get
			{
				return this.alternativeContentSettings;
			}
		}
		
		/// <summary>
		/// Gets or sets the light of boundary, top, bottom, left, right, etc.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.BoundaryFeedbackMode")]
		[DefaultValue(C1.Win.TouchToolKit.BoundaryFeedbackMode.Split)]
		public BoundaryFeedbackMode BoundaryFeedbackMode
		{
			get
			{
				return this.boundaryFeedbackMode;
			}
			set
			{
				this.boundaryFeedbackMode = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether allow pan scroll with the mouse or finger.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowPanScroll")]
		[DefaultValue(true)]
		public bool AllowPanScroll
		{
			get
			{
				return this.allowPanScroll;
			}
			set
			{
				this.allowPanScroll = value;
			}
		}
		
		/// <summary>
		///  Gets or sets a value indicating whether to allow zoom by the resizing operation.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowZoomByResize")]
		[DefaultValue(true)]
		public bool AllowZoomByResize
		{
			get
			{
				return this.allowZoomByResize;
			}
			set
			{
				this.allowZoomByResize = value;
			}
		}
		
		/// <summary>
		///  Gets or sets a value indicating whether to allow to resize the windows form by the zoom operation.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowResizeByZoom")]
		[DefaultValue(false)]
		public bool AllowResizeByZoom
		{
			get
			{
				return this.allowResizeByZoom;
			}
			set
			{
				this.allowResizeByZoom = value;
			}
		}
		
		#endregion Appearance

		#region Scroll
		
		/// <summary>
		///  Gets or sets the visible mode for scroll indicator.
		/// </summary>
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.ScrollIndicatorMode")]
		[DefaultValue(C1.Win.TouchToolKit.ScrollIndicatorMode.ScrollIndicator)]
		public ScrollIndicatorMode ScrollIndicatorMode
		{
			get
			{
				return this.scrollIndicatorMode;
			}
			set
			{
				this.scrollIndicatorMode = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether to enable the track rail of scroll indicator of the horizontal track.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.IsHorizontalRailEnabled")]
		[DefaultValue(true)]
		public bool IsHorizontalRailEnabled
		{
			get
			{
				return this.isHorizontalRailEnabled;
			}
			set
			{
				this.isHorizontalRailEnabled = value;
			}
		}
		
		
		/// <summary>
		///  Gets or sets a value indicating whether to enable the track rail of scroll indicator of the vertical track.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.IsVerticalRailEnabled")]
		[DefaultValue(true)]
		public bool IsVerticalRailEnabled
		{
			get
			{
				return this.isVerticalRailEnabled;
			}
			set
			{
				this.isVerticalRailEnabled = value;
			}
		}
		
		#endregion Scroll
		
		#region Controls
		
		/// <summary>
		///  Gets or sets a value indicating whether the controls automatically display after zoom ends.
		/// </summary>
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.AutoShowControl")]
		[DefaultValue(false)]
		public bool AutoShowControl
		{
			get
			{
				return this.autoShowControl;
			}
			set
			{
				this.autoShowControl = value;
			}
		}
		
		/// <summary>
		///  Gets or sets a value indicating whether keep the ratio when changing the size of controls in C1ZoomPanel.
		/// </summary>
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.KeepAspectRatio")]
		[DefaultValue(false)]
		public bool KeepAspectRatio
		{
			get
			{
				return this.keepAspectRatio;
			}
			set
			{
				this.keepAspectRatio = value;
			}
		}
		
		/// <summary>
		///  Gets or sets the full screen mode. The default value is None.
		/// </summary>
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.FullScreenMode")]
		[DefaultValue(C1.Win.TouchToolKit.FullScreenMode.None)]
		public FullScreenMode FullScreenMode
		{
			get
			{
				return this.fullScreenMode;
			}
			set
			{
				this.fullScreenMode = value;
			}
		}
		
		/// <summary>
		///  Gets or sets the background color for controls in the GcZoom control.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.BackColor")]
		[DefaultValue(typeof(Color), "")]
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
			}
		}
		
		/// <summary>
		///  Gets or sets the background image for controls in the GcZoom control.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.BackgroundImage")]
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			get
			{
				return this.backImage;
			}
			set
			{
				this.backImage = value;
			}
		}
		
		/// <summary>
		///  Gets or sets the layout of the background image for controls in the C1ZoomPanel control is displayed.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcZoom.BackgroundImageLayout")]
		[DefaultValue((ImageLayout)ImageLayout.Tile)]
		public ImageLayout BackgroundImageLayout
		{
			get
			{
				return this.backImageLayout;
			}
			set
			{
				this.backImageLayout = value;
			}
		}
		
		/// <summary>
		///  Gets the control bar on the form to be zoomed.
		/// </summary>
		[SRCategory("cd:Misc")]
		[SRDescription("pd:GcZoom.ControlBars")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<ControlBar> ControlBars
		{
			get
			{
				return this.controlBars;
			}
		}
		
		#endregion Controls
		
		#region ZoomPolicies
		
		/// <summary>
		///  Gets a collection of C1.Win.TouchToolKit.ZoomPolicy objects.
		/// </summary>
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.ZoomPolicies")]
		[Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<ZoomPolicy> ZoomPolicies
		{
			get
			{
				return this.zoomPolicies;
			}
		}
		
		/// <summary>
		///  Gets a collection of C1.Win.TouchToolKit.ZoomPolicy objects which represents the default zoom policies of TouchKit.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
		{
			get
			{
				return this.defaultZoomPolicies.AsReadOnly();
			}
		}
		
		#endregion ZoomPolicies
		
		#region InnerPanel
		
		/// <summary>
		///  Gets or sets the InnerPanel Layout. The default value is None.
		/// </summary>
		[SRCategory("cd:Layout")]
		[SRDescription("pd:GcZoom.InnerPanelLayoutMode")]
		[DefaultValue(C1.Win.TouchToolKit.InnerPanelLayoutMode.None)]
		public InnerPanelLayoutMode InnerPanelLayoutMode
		{
			get
			{
				return this.innerPanelLayoutMode;
			}
			set
			{
				this.innerPanelLayoutMode = value;
			}
		}
		
		#endregion InnerPanel

		#endregion Properties
		
		#region Events

		#region GcZoom
		
		/// <summary>
		/// Fires when TouchKit attaches GcZoom to a windows form.
		/// </summary>
		[SRDescription("ed:GcApplicationZoom.GcZoomAttaching")]
		public event EventHandler<C1ZoomAttachingEventArgs> C1ZoomAttaching;
		
		/// <summary>
		///  Raises the C1ZoomAttaching event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnC1ZoomAttaching(C1ZoomAttachingEventArgs e)
		{
			if (this.C1ZoomAttaching != null)
			{
				this.C1ZoomAttaching(this, e);
			}
		}
		
		/// <summary>
		/// Fires when the TouchKit attaches GcZoom to a windows form.
		/// </summary>
		[SRDescription("ed:GcApplicationZoom.GcZoomAttached")]
		public event EventHandler<C1ZoomAttachedEventArgs> C1ZoomAttached;
		
		/// <summary>
		///  Raises the C1ZoomAttached event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnC1ZoomAttached(C1ZoomAttachedEventArgs e)
		{
			if (this.C1ZoomAttached != null)
			{
				this.C1ZoomAttached(this, e);
			}
		}
		
		/// <summary>
		/// Fires when the TouchKit detaches GcZoom from a form.
		/// </summary>
		[SRDescription("ed:GcApplicationZoom.GcZoomDetached")]
		public event EventHandler<C1ZoomDetachedEventArgs> C1ZoomDetached;
		
		/// <summary>
		///  Raises the C1ZoomDetached event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnC1ZoomDetached(C1ZoomDetachedEventArgs e)
		{
			if (this.C1ZoomDetached != null)
			{
				this.C1ZoomDetached(this, e);
			}
		}
		
		#endregion GcZoom
		
		#endregion Events

		#region Methods

		#region Public

		#region Component
		
		/// <summary>
		///  See system document.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// attachingCache is static, so disposing any one instance clears the pending
			// attachments for every instance.
			if (attachingCache != null)
			{
				attachingCache.Clear();
			}
			if (ReferenceCounter.Contains(this))
			{
				ReferenceCounter.Remove(this);
			}
			// The shared timer stops only after the last instance is disposed.
			if (ReferenceCounter.Count == 0)
			{
				BackTimer_Stop();
			}
			base.Dispose(disposing);
		}

		#endregion Component
		
		/// <summary>
		/// About GcZoom
		/// </summary>
		public void AboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}
		
		#endregion Public
		#endregion Methods
		
	}
	
	#region EventArgs
	
	/// <summary>
	/// Provides data for the C1ZoomAttaching event.
	/// </summary>
	public class C1ZoomAttachingEventArgs : EventArgs
	{
		private C1Zoom gcZoom;
		private Form form;
		private bool cancel;
		
		/// <summary>
		///  Initializes a new instance of the C1ZoomAttachingEventArgs.
		/// </summary>
		/// <param name="gcZoom">The GcZoom.</param>
		/// <param name="form">The Form.</param>
		public C1ZoomAttachingEventArgs(C1Zoom gcZoom, Form form)
		{
			this.gcZoom = gcZoom;
			this.form = form;
		}
		
		/// <summary>
		///  Gets GcZoom object, which is ready to attach to a windows form.
		/// </summary>
		public C1Zoom GcZoom
		{
			get
			{
				return gcZoom;
			}
		}
		
		/// <summary>
		///  Gets form in which TouchKit want to attach GcZoom.
		/// </summary>
		public Form Form
		{
			get
			{
				return form;
			}
		}
		
		/// <summary>
		///  Gets or sets a value indicating whether TouchKit will attach GcZoom to a windows form. The value is false by default.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return this.cancel;
			}
			// The initial value may already be true when the form matched the exclusion rules.
			// Setting it to false overrides that and allows the attachment.
			set
			{
				this.cancel = value;
			}
		}
	}
	
	/// <summary>
	/// Provides data for the C1ZoomAttached event.
	/// </summary>
	public class C1ZoomAttachedEventArgs : EventArgs
	{
		private C1Zoom gcZoom;
		private Form form;
		
		/// <summary>
		///  Initializes a new instance of the C1ZoomAttachedEventArgs.
		/// </summary>
		/// <param name="gcZoom">The GcZoom.</param>
		/// <param name="form">The Form.</param>
		public C1ZoomAttachedEventArgs(C1Zoom gcZoom, Form form)
		{
			this.gcZoom = gcZoom;
			this.form = form;
		}
		
		/// <summary>
		///  Gets GcZoom object, which is attached to a windows form.
		/// </summary>
		public C1Zoom GcZoom
		{
			get
			{
				return gcZoom;
			}
		}
		
		/// <summary>
		///  Gets form in which TouchKit has attached GcZoom.
		/// </summary>
		public Form Form
		{
			get
			{
				return form;
			}
		}
	}
	
	/// <summary>
	///  Provides data for the C1ZoomDetached event.
	/// </summary>
	public class C1ZoomDetachedEventArgs : EventArgs
	{
		private C1Zoom gcZoom;
		private Form form;
		
		/// <summary>
		///  Initializes a new instance of the C1ZoomDetachedEventArgs.
		/// </summary>
		/// <param name="gcZoom">The GcZoom.</param>
		/// <param name="form">The Form.</param>
		public C1ZoomDetachedEventArgs(C1Zoom gcZoom, Form form)
		{
			this.gcZoom = gcZoom;
			this.form = form;
		}
		
		/// <summary>
		///  Gets GcZoom object, that TouchKit control detach from a windows form.
		/// </summary>
		public C1Zoom GcZoom
		{
			get
			{
				return this.gcZoom;
			}
		}
		
		/// <summary>
		///  Gets form from which TouchKit detach GcZoom.
		/// </summary>
		public Form Form
		{
			get
			{
				return this.form;
			}
		}
	}
	
	#endregion EventArgs
}
