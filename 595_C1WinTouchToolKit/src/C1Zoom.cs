/*
 * Attaches pinch-zoom, scrolling, control bars and window-mode behavior to a single Windows Forms
 * form as a non-visual component. Most public properties and methods forward to a
 * PinchZoomProcessor built in the constructor. A ControlBarProcessor, a MiscProcessor and an
 * optional KeepAspectRatioProcessor each handle their own part. Setting Target detaches the
 * processors from the old form and registers the new form with C1ApplicationZoom; the processors
 * are attached immediately if the form is already open, or otherwise from its Load event. Zoom
 * events from the processor are raised again with this component as sender, and disposing either
 * the component or the form clears Target.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.TouchToolKit.Design;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel.Design;
using C1.Util.Licensing;
using C1.Win.TouchToolKit.Common;

namespace C1.Win.TouchToolKit
{
	/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Class/*'/>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(Resources.Resource),"Zoom.png")]
	[DefaultEvent("ZoomFactorChanged")]
	[DefaultProperty("MaxZoomFactor")]
	[ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Prevent)]
	[SRDescription("td:GcZoom")]
	[LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
	#region NotSupport
	[__NotSupportGcResize]
	#endregion
	[Designer("C1.Win.TouchToolKit.Design.GcZoomDesigner,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	public class C1Zoom : Component,IZoomCustimzeEvents
	{
		/// <summary>
		/// Form being zoomed, or null when detached. Only the Target setter changes it, and that
		/// setter keeps the Load/Disposed subscriptions and the C1ApplicationZoom registration in
		/// step with this field.
		/// </summary>
		private Form _form;


		/// <summary>
		/// Holds the zoom state; most public properties read and write through it, and its events
		/// are wired to this component once in the constructor.
		/// </summary>
		private PinchZoomProcessor _PinchZoomProcessor;
		/// <summary>
		/// Null unless KeepAspectRatio is true; whether an instance exists is exactly what the
		/// KeepAspectRatio getter reports.
		/// </summary>
		private KeepAspectRatioProcessor _KeepAspectRatioProcessor;
		private ControlBarProcessor _ControlBarProcessor;
		private MiscProcessor _MiscProcessor;
		/// <summary>
		/// Set at the start of Dispose and passed to the pinch-zoom processor when it is detached,
		/// so that detach can tell disposal apart from a plain retarget.
		/// </summary>
		private bool _diposed = false;
		/// <summary>
		/// The same list instance is handed to the pinch-zoom processor in the constructor, so
		/// controls added through ZoomTargets reach the processor without any further call.
		/// </summary>
		private List<Control> _zoomTargets = new List<Control>();
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Constructor[1]/*' />
		public C1Zoom()
		{
			// The license check runs before any processor is created.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Zoom), this);
			_PinchZoomProcessor = new PinchZoomProcessor();
			// The processor calls back through IZoomCustimzeEvents to raise ControlFontZooming and
			// ControlBoundsZooming on this component.
			_PinchZoomProcessor.ZoomCustimzeEvents = this;
			_PinchZoomProcessor.ZoomTargets = ZoomTargets;
			// These subscriptions are made once, so the forwarders stay wired for the life of the
			// component however often Target changes.
			_PinchZoomProcessor.ZoomFactorChanged += _ZoomFactorChanged;
			_PinchZoomProcessor.ManipulationStarting += _ManipulationStarting;
			_PinchZoomProcessor.ControlAutoShowing += _ControlAutoShowing;
			_PinchZoomProcessor.AnimationCompleted += _AnimationCompleted;
			_PinchZoomProcessor.AnimationStarting += _AnimationStarting;
			// Both processors start without a form; OnFormLoaded attaches them later.
			_ControlBarProcessor = new ControlBarProcessor();
        	_MiscProcessor = new MiscProcessor();
		}
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Constructor[2]/*' />
		public C1Zoom(IContainer container)
			: this()
		{
			// The parameterless constructor runs first, so all processors exist before
			// Container.Add assigns a Site, whose setter may reach them through Target.
			container.Add(this);
		}

		#region GcZoom Properties -- Zoom

        /// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="Target"]/*' />
        [Browsable(false)]
		[DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Form Target
		{
			get
			{
				return _form;
			}
			set
			{
				// In the designer only the reference is stored; no processor is attached, no
				// handler is added and the form is not registered.
				if (DesignModeHelper.IsInDesignMode)
				{
					_form = value;
					return;
				}

				// Assigning the form that is already set does nothing.
				if (value != _form)
				{

					// All processors are detached before the old form is released, and the
					// disposal flag tells the pinch-zoom processor why it is being detached.
					_PinchZoomProcessor.AttachToControl(null, _diposed);
					_ControlBarProcessor.DetachToControl();
					_MiscProcessor.Attach(null);

					if (_form != null)
					{
						// Unhook and unregister the old form so that neither its events nor the
						// registry point back to this component.
						_form.Load -= OnFormLoaded;
						_form.Disposed -= FormDisposed;
						C1ApplicationZoom.RemoveGcZoom(_form);
					}

					_form = value;

					if (_form != null)
					{
						// A form can have only one zoom component. On failure _form is reset to
						// null before throwing, so the component ends up detached rather than half
						// attached.
						if (C1ApplicationZoom.HasGcZoom(_form))
						{
							_form = null;
							throw new InvalidOperationException(SR<Resources.Resource>.GetString("GcZoom.HasGcZoom"));
						}
						// A form that already contains a C1ZoomPanel among its controls is
						// rejected in the same way.
						if (CheckControlHelper.HasType(_form, typeof(C1ZoomPanel)))
						{
							_form = null;
							throw new InvalidOperationException(SR<Resources.Resource>.GetString("GcZoom.HasGcZoomPanel"));
						}
						// Registration happens before attaching, so another component trying the
						// same form fails the HasGcZoom check above.
						C1ApplicationZoom.AddGcZoom(_form, this);

						// A form already listed in Application.OpenForms is attached now;
						// otherwise the Load handler subscribed below does the attaching.
						if (IsLoaded(_form))
						{
							OnFormLoaded(_form, EventArgs.Empty);
						}

						_form.Load += OnFormLoaded;
						// When the form is disposed, FormDisposed clears Target, which undoes the
						// registration and subscriptions made here.
						_form.Disposed += FormDisposed;


						// The aspect-ratio processor is attached immediately rather than on Load,
						// and only when KeepAspectRatio is on.
						if (_KeepAspectRatioProcessor != null)
						{
							_KeepAspectRatioProcessor.Attach(_form);
						}

					}
				}
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="ZoomTargets"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public List<Control> ZoomTargets
		{
			get
			{
				// Returns the live list shared with the processor, not a copy.
				return _zoomTargets;
			}
		}

		/// <summary>
		/// At design time this setter checks where the component was dropped and binds it to the
		/// designer's root form.
		/// </summary>
		public override ISite Site
		{
			set
			{
				base.Site = value;
				if (value != null)
				{
					// Without an IDesignerHost service the checks and binding are skipped, and
					// only base.Site is assigned.
					IDesignerHost host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (host != null)
					{
						try
						{
							Form rootForm = host.RootComponent as Form;
							// The component is only allowed when the design root is a Form.
							if (rootForm == null)
							{
								throw new InvalidOperationException(SR<Resources.Resource>.GetString("GcZoom.AddToNonForm"));
							}
							// While the designer is loading serialized components the scan is
							// skipped; otherwise, finding any C1Zoom among the container's
							// components rejects the drop.
							if (!host.Loading)
							{
								foreach (object component in value.Container.Components)
								{
									if (component is C1Zoom)
									{
										throw new InvalidOperationException(SR<Resources.Resource>.GetString("GcZoom.HasGcZoom"));
									}
								}
							}
							if (CheckControlHelper.HasType(rootForm, typeof(C1ZoomPanel)))
							{
								throw new InvalidOperationException(SR<Resources.Resource>.GetString("GcZoom.HasGcZoomPanel"));
							}
							// Binds through the Target setter, which in design mode only stores
							// the reference.
							Target = rootForm;
						}
						catch (InvalidOperationException)
						{
							// On any rejection the component removes itself from the container
							// before rethrowing, so the designer does not keep a component it
							// refused.
							value.Container.Remove(this);
							throw;
						}
					}
				}
			}
		}

		#endregion

		#region GcZoom Properties -- Appearance

        /// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Nested[@Name="ZoomPreviewMode"]/*' />
        [SRDescription("pd:GcZoom.ZoomPreviewMode")]
		[SRCategory("cd:Appearance")]
		[DefaultValue(ZoomPreviewMode.Bitmap)]
		public ZoomPreviewMode ZoomPreviewMode
		{
			get
			{
				// Reads and writes go straight to the processor; this component stores no copy.
				return _PinchZoomProcessor.ZoomPreviewMode;
			}
			set
			{
				_PinchZoomProcessor.ZoomPreviewMode = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="AlternativeContentSettings"]/*' />
        [SRDescription("pd:GcZoom.AlternativeContentSettings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[SRCategory("cd:Appearance")]
		public AlternativeContentSettings AlternativeContentSettings
		{
			get
			{
				// Returns the processor's settings object, so edits to it apply directly, which is
				// why it is serialized as content.
				return _PinchZoomProcessor.AlternativeContentSettings;
			}
		}

		#endregion

		#region GcZoom Properties -- Behavior

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Nested[@Name="AllowPinchZoom"]/*' />
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcZoom.AllowPinchZoom")]
		[DefaultValue(true)]
		public bool AllowPinchZoom
		{
			get { return _PinchZoomProcessor.AllowPinchZoom; }
			set
			{
				_PinchZoomProcessor.AllowPinchZoom = value;
			}
		}


		#endregion

		#region GcZoom Properties -- Layout

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="MaxZoomFactor"]/*' />
		[SRDescription("pd:GcZoom.MaxZoomFactor")]
		[SRCategory("cd:Layout")]
		[DefaultValue(4f)]
		[TypeConverter(typeof(ZoomFactorConvertor))]
		public float MaxZoomFactor
		{
			get { return _PinchZoomProcessor.MaxZoomFactor; }
			set 
			{
				// Accepts 1 to 4 inclusive: 4 passes, while 4.01 or 0.5 throws before the
				// processor is touched.
				if (value > 4 || value < 1)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("MaxZoomFactor", value, 1f, 4f, true);
				}
				_PinchZoomProcessor.MaxZoomFactor = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="KeepAspectRatio"]/*' />
        [SRDescription("pd:GcZoom.KeepAspectRatio")]
		[SRCategory("cd:Layout")]
		[DefaultValue(false)]
		public bool KeepAspectRatio
		{
			get
			{
				// The flag is derived from whether a processor instance exists instead of being
				// stored separately.
				return _KeepAspectRatioProcessor != null;
			}
			set
			{
				// Only a real change creates or disposes a processor, so setting true twice does
				// not create a second instance.
				if (value != KeepAspectRatio)
				{
					if (value)
					{
						_KeepAspectRatioProcessor = new KeepAspectRatioProcessor();
						// At run time the new processor is attached to the current form, which may
						// still be null if Target is unset; the Target setter attaches it again
						// when a form arrives.
						if (!DesignModeHelper.IsInDesignMode)
						{
							_KeepAspectRatioProcessor.Attach(_form);
						}
					}
					else
					{
						// Disposed before the reference is dropped; afterwards the getter reports
						// false.
						_KeepAspectRatioProcessor.Dispose();
						_KeepAspectRatioProcessor = null;
					}
				}
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="ZoomSnapPoints"]/*' />
		[SRDescription("pd:GcZoom.ZoomSnapPoints")]
		[SRCategory("cd:Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",typeof(System.Drawing.Design.UITypeEditor))]
		[MergableProperty(false)]
		public List<float> ZoomSnapPoints
		{
			get
			{
				// Live list owned by the processor; edits from callers or the collection editor
				// change it directly.
				return _PinchZoomProcessor.ZoomSnapPoints;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="ZoomSnapDistance"]/*' />
		[SRDescription("pd:GcZoom.ZoomSnapDistance")]
		[SRCategory("cd:Behavior")]
		[DefaultValue(0.05f)]
		[TypeConverter(typeof(ZoomSnapDistanceConvertor))]
		public float ZoomSnapDistance
		{
			get { return _PinchZoomProcessor.ZoomSnapDistance; }
			set
			{
				// The range is exclusive at both ends: 0 and 4 throw, while 0.05 and 3.99 pass.
				if (value <= 0f || value >= 4f)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomSnapDistance", value, 0f, 4f, false);
				}
				_PinchZoomProcessor.ZoomSnapDistance = value;
			}
		}

		#endregion

		#region GcZoom Properties -- Layout
        /// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Nested[@Name="ZoomFactor"]/*' />
        [SRDescription("pd:GcZoom.ZoomFactor")]
		[SRCategory("cd:Layout")]
		[DefaultValue(1.0f)]
		[TypeConverter(typeof(ZoomFactorConvertor))]
		public float ZoomFactor
		{
			get { return _PinchZoomProcessor.ZoomFactor; }
			set
			{
				// Routed through SetZoomFactor without animation, so the same range and equality
				// checks apply.
				SetZoomFactor(value, false);
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="BoundaryFeedbackMode"]/*' />
		[SRDescription("pd:GcZoom.BoundaryFeedbackMode")]
		[SRCategory("cd:Behavior")]
		[DefaultValue(BoundaryFeedbackMode.Split)]
		public BoundaryFeedbackMode BoundaryFeedbackMode
		{
			get { return _PinchZoomProcessor.BoundaryFeedbackMode; }
			set 
			{
				_PinchZoomProcessor.BoundaryFeedbackMode = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="Controls"]/*' />
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public Control.ControlCollection Controls
		{
			get
			{
				// The processor's collection is preferred; when that is null, the form's own
				// collection is returned, or null when no form is set.
				Control.ControlCollection ret = _PinchZoomProcessor.Controls;
				if (ret != null)
				{
					return ret;
				}
				if (_form != null)
				{
					return _form.Controls;
				}
				return null;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Nested[@Name="AllowPanScroll"]/*' />
		[SRDescription("pd:GcZoom.AllowPanScroll")]
		[SRCategory("cd:Behavior")]
		[DefaultValue(true)]
		public bool AllowPanScroll
		{
			get { return _PinchZoomProcessor.AllowPanScroll; }
			set 
			{
				_PinchZoomProcessor.AllowPanScroll = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="ScrollLocation"]/*' />
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLocation
		{
			get 
			{
				return _PinchZoomProcessor.ScrollLocation;
			}
			set 
			{
				// Forwarded without animation; no range check is applied here.
				SetScrollLocation(value, false);
			}
		}


		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="ControlBars"]/*' />
		[SRDescription("pd:GcZoom.ControlBars")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[SRCategory("cd:Misc")]
		public List<ControlBar> ControlBars
		{
			get
			{
				// Live list owned by the control-bar processor, serialized as content.
				return _ControlBarProcessor.ControlBars;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="IsHorizontalRailEnabled"]/*' />
        [SRDescription("pd:GcZoom.IsHorizontalRailEnabled")]
		[SRCategory("cd:Behavior")]
        [DefaultValue(true)]
		public bool IsHorizontalRailEnabled
		{
			get { return _PinchZoomProcessor.IsHorizontalRailEnabled; }
			set
			{
				_PinchZoomProcessor.IsHorizontalRailEnabled = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="IsVerticalRailEnabled"]/*' />
        [SRDescription("pd:GcZoom.IsVerticalRailEnabled")]
		[SRCategory("cd:Behavior")]
        [DefaultValue(true)]
        public bool IsVerticalRailEnabled
		{
			get { return _PinchZoomProcessor.IsVerticalRailEnabled; }
			set 
			{
				_PinchZoomProcessor.IsVerticalRailEnabled = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="AllowZoomByResize"]/*' />
		[SRDescription("pd:GcZoom.AllowZoomByResize")]
		[SRCategory("cd:Behavior")]
        [DefaultValue(true)]
        public bool AllowZoomByResize
		{
			get { return _PinchZoomProcessor.AllowZoomByResize; }
			set { _PinchZoomProcessor.AllowZoomByResize = value; }
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="AllowResizeByZoom"]/*' />
        [SRDescription("pd:GcZoom.AllowResizeByZoom")]
		[SRCategory("cd:Behavior")]
        [DefaultValue(false)]
        public bool AllowResizeByZoom
		{
            get { return _PinchZoomProcessor.AllowResizeByZoom; }
            set { _PinchZoomProcessor.AllowResizeByZoom = value; }
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="ZoomPolicies"]/*' />
		[SRDescription("pd:GcZoom.ZoomPolicies")]
		[SRCategory("cd:Behavior")]
		[MergableProperty(false)]
        [Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<ZoomPolicy> ZoomPolicies
		{
            get
            {
                // Live list of custom policies held by the processor's policy storage; edits apply
                // directly.
                return _PinchZoomProcessor.ZoomPolicyStorege.CustomResizePolicies;
            }
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="DefaultZoomPolicies"]/*' />
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
		{
			get
			{
                // Wrapped with AsReadOnly, so callers can read the default policies but cannot add
                // or remove entries.
                return _PinchZoomProcessor.DefaultStorege.AsReadOnly();
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="IsPanWindowShown"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsPanWindowShown
        {
            get
            {
                return _PinchZoomProcessor.IsPanWindowShown;
            }
        }

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="ScrollIndicatorMode"]/*' />
		[SRDescription("pd:GcZoom.ScrollIndicatorMode")]
		[SRCategory("cd:Layout")]
		[DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
		public ScrollIndicatorMode ScrollIndicatorMode
		{
			get { return _PinchZoomProcessor.ScrollIndicatorMode; }
			set { _PinchZoomProcessor.ScrollIndicatorMode = value; }
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="AutoShowControl"]/*' />
		[SRDescription("pd:GcZoom.AutoShowControl")]
		[SRCategory("cd:Layout")]
		[DefaultValue(false)]
		public bool AutoShowControl
		{
			get { return _PinchZoomProcessor.AutoShowControl; }
			set { _PinchZoomProcessor.AutoShowControl = value; }
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="InnerPanel"]/*' />
        [Browsable(false)]
        public Panel InnerPanel
        {
            get
            {
                // Exposes the processor's panel; it may be null before the processor has built it.
                return _PinchZoomProcessor.ZoomPanel;
            }
        }

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="BackColor"]/*' />
		[SRDescription("pd:GcZoom.BackColor")]
		[SRCategory("cd:Appearance")]
		[DefaultValue(typeof(Color), "")]
		public Color BackColor
		{
			get
			{
				return _PinchZoomProcessor.BackColor;
			}
			set
			{
				// Transparent is rejected with an ArgumentException; every other color is passed
				// to the processor.
				if (value == Color.Transparent)
				{
					throw new ArgumentException(SR<Resources.Resource>.GetString("ae:BackColor"));
				}
				_PinchZoomProcessor.BackColor = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="BackgroundImage"]/*' />
		[SRDescription("pd:GcZoom.BackgroundImage")]
		[SRCategory("cd:Appearance")]
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			get
			{
				return _PinchZoomProcessor.BackgroundImage;
			}
			set
			{
				_PinchZoomProcessor.BackgroundImage = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="BackgroundImageLayout"]/*' />
		[SRDescription("pd:GcZoom.BackgroundImageLayout")]
		[SRCategory("cd:Appearance")]
		[DefaultValue(ImageLayout.Tile)]
		public ImageLayout BackgroundImageLayout
		{
			get
			{
				return _PinchZoomProcessor.BackgroundImageLayout;
			}
			set
			{
				_PinchZoomProcessor.BackgroundImageLayout = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="FullScreenMode"]/*' />
        [SRDescription("pd:GcZoom.FullScreenMode")]
        [SRCategory("cd:Layout")]
        [DefaultValue(FullScreenMode.None)]
        public FullScreenMode FullScreenMode
        {
            get
            {
                return _MiscProcessor.FullScreenMode;
            }
            set
            {
                // An unchanged mode skips all four calls. Otherwise the pinch-zoom processor is
                // notified before and after both processors receive the new mode, so this order
                // must be kept.
                if (_MiscProcessor.FullScreenMode != value)
                {
                    _PinchZoomProcessor.OnFullScreenModeChanging();
                    _MiscProcessor.FullScreenMode = value;
                    _PinchZoomProcessor.FullScreenMode = value;
                    _PinchZoomProcessor.OnFullScreenModeChanged();
                }
            }
        }

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="AllowDoubleTapZoom"]/*' />
		[SRDescription("pd:GcZoom.AllowDoubleTapZoom")]
		[SRCategory("cd:Behavior")]
		[DefaultValue(false)]
		public bool AllowDoubleTapZoom
		{
			get
			{
				return _PinchZoomProcessor.AllowDoubleTapZoom;
			}
			set
			{
				_PinchZoomProcessor.AllowDoubleTapZoom = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="AllowMouseWheelZoom"]/*' />
        [SRDescription("pd:GcZoom.AllowMouseWheelZoom")]
        [SRCategory("cd:Behavior")]
        [DefaultValue(false)]
        public bool AllowMouseWheelZoom
		{
			get
			{
                return _PinchZoomProcessor.AllowMouseWheelZoom;
			}
			set
			{
                _PinchZoomProcessor.AllowMouseWheelZoom = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="AllowMouseWheelScroll"]/*' />
		[SRDescription("pd:GcZoom.AllowMouseWheelScroll")]
		[SRCategory("cd:Behavior")]
		[DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
		public MouseWheelScrollMode AllowMouseWheelScroll
		{
			get
			{
				return _PinchZoomProcessor.AllowMouseWheelScroll;
			}
			set
			{
				_PinchZoomProcessor.AllowMouseWheelScroll = value;
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="InnerPanelLayoutMode"]/*' />
        [SRDescription("pd:GcZoom.InnerPanelLayoutMode")]
        [SRCategory("cd:Layout")]
        [DefaultValue(InnerPanelLayoutMode.None)]
        public InnerPanelLayoutMode InnerPanelLayoutMode
        {
            get
            {
                return _PinchZoomProcessor.InnerPanelLayoutMode;
            }
            set
            {
                _PinchZoomProcessor.InnerPanelLayoutMode = value;
            }
        }

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Property[@Name="PanWindow"]/*' />
        internal PanWindow PanWindow
		{
			get
			{
                // Internal access to the processor's pan window, separate from the public
                // Show/Close methods.
                return _PinchZoomProcessor.PanWindow;
			}
		}

        public Form ShowPanWindow()
		{
            // Each overload passes null for any start position, size or location it does not take,
            // and returns the form the processor gives back.
            return _PinchZoomProcessor.ShowPanWindow(null, null, null);
		}

        public Form ShowPanWindow(FormStartPosition startPosition)
		{
            return _PinchZoomProcessor.ShowPanWindow(startPosition, null, null);
		}

        public Form ShowPanWindow(FormStartPosition startPosition, Size size)
		{
            return _PinchZoomProcessor.ShowPanWindow(startPosition, size, null);
		}

        public Form ShowPanWindow(Point location)
		{
            return _PinchZoomProcessor.ShowPanWindow(null, null, location);
		}

        public Form ShowPanWindow(Point location, Size size)
		{
            return _PinchZoomProcessor.ShowPanWindow(null, size, location);
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="ClosePanWindow"]/*' />
        public void ClosePanWindow()
		{
            _PinchZoomProcessor.ClosePanWindow();
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="GetDisplayRectangle"]/*' />
        public Rectangle GetDisplayRectangle(Control control)
		{
			// A null control yields an empty rectangle instead of being passed to the processor.
			if (control == null)
			{
				return new Rectangle(0, 0, 0, 0);
			}
			return _PinchZoomProcessor.GetDisplayRectangle(control);
		}
		#endregion

		#region methods
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="SetZoomFactor"]/*' />
        public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
		{
			// Valid values are 1 up to the current MaxZoomFactor, inclusive. With MaxZoomFactor
			// set to 2, a request of 3 throws even though 3 is below the absolute limit of 4.
			if (zoomFactor > MaxZoomFactor || zoomFactor < 1)
			{
				throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomFactor", zoomFactor, 1f, MaxZoomFactor, true);
			}
			// A value equal to the current factor is skipped, so nothing reaches the processor.
			if (zoomFactor != _PinchZoomProcessor.ZoomFactor)
			{
				_PinchZoomProcessor.SetZoomFactor(zoomFactor, useAnimation);
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="SetScrollLocation"]/*' />
        public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
		{
			// Forwarded with no range check here.
			_PinchZoomProcessor.SetScrollLocation(scrollLocation, useAnimation);
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="BeginAddControls"]/*' />
		public void BeginAddControls()
		{
			// Both batch calls forward directly to the processor.
			_PinchZoomProcessor.BeginAddControls();
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="EndAddControls"]/*' />
        public void EndAddControls()
		{
			_PinchZoomProcessor.EndAddControls();
		}

		#endregion

		#region Non-Public Methods
		/// <summary>
		/// Linear search of Application.OpenForms by reference, used by the Target setter to decide
		/// whether the form's Load event has already passed.
		/// </summary>
		private bool IsLoaded(Form form)
		{
			FormCollection loadedForms = Application.OpenForms;
			for (int i = 0; i < loadedForms.Count; ++i)
			{
				if (loadedForms[i] == form)
				{
					return true;
				}
			}
			return false;
		}

		internal void OnFormLoaded(object sender, EventArgs e)
		{
			// _form is checked instead of sender, so a Load that arrives after Target was cleared
			// does nothing.
			if (_form != null)
			{
				// All three processors attach here, whether this runs from the Load event or
				// directly from the Target setter.
				_PinchZoomProcessor.AttachToControl(_form, false);
				_ControlBarProcessor.AttachToControl(_form);
				_MiscProcessor.Attach(_form);

				// If the form has no active control, is visible, and native focus sits on a
				// visible descendant of the form, that control becomes the form's ActiveControl.
				IntPtr focus = User32.GetFocus();
				if (_form.ActiveControl == null && _form.Visible && focus != IntPtr.Zero)
				{
					Control focusControl = Control.FromHandle(focus);

					if (focusControl != null && IsControlIn(focusControl, _form))
					{
						if (focusControl.Visible)
						{
							// Setting ActiveControl can throw; any failure is ignored, and the
							// form keeps its previous active control.
							try
							{
								_form.ActiveControl = focusControl;
							}
							catch
							{
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks up the parent chain and returns true only for strict descendants, so passing the
		/// parent itself returns false. Example: a TextBox in a Panel on the form reaches the form
		/// after two steps and returns true; a control on another form reaches null and returns
		/// false.
		/// </summary>
		private static bool IsControlIn(Control child, Control parent)
		{
			while (child != null && child != parent)
			{
				child = child.Parent;
				if (child == parent)
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Event Handler
		private void FormDisposed(object sender, EventArgs e)
		{
			// Clearing Target unhooks the form's events and unregisters it; the null check skips
			// the work when the component is already detached.
			if (_form != null)
			{
				Target = null;
			}
		}
		private void _ZoomFactorChanged(object sender, EventArgs e)
		{
			// Each forwarder raises the processor's event again through a protected virtual On
			// method, so subclasses can override it and handlers receive this component as sender.
			OnZoomFactorChanged(e);
		}

		private void _ManipulationStarting(object sender, ZoomManipulationStartingEventArgs e)
		{
			OnManipulationStarting(e);
		}

		private void _ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
		{
			OnControlAutoShowing(e);
		}

		private void _AnimationStarting(object sender, AnimationStartingEventArgs e)
		{
			OnAnimationStarting(e);
		}

		private void _AnimationCompleted(object sender, EventArgs e)
		{
			OnAnimationCompleted(e);
		}
		#endregion

		#region Disposed

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="Dispose"]/*' />
		protected override void Dispose(bool disposing)
		{
			// The flag is set before the base call and before Target is cleared, so the detach
			// inside the Target setter is treated as a disposal.
			_diposed = true;
			base.Dispose(disposing);
			// The form is detached only when disposing is true, not on the finalizer path.
			if (disposing && _form != null)
			{
				Target = null;
			}
		}
		#endregion


		#region AboutBox
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="AboutBox"]/*' />
		public void AboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}
		#endregion

		#region EventDec

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Event[@Name="ZoomFactorChanged"]/*' />
		[SRDescription("ed:ZoomFactorChanged")]
		public event EventHandler ZoomFactorChanged;
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="OnZoomFactorChanged"]/*' />
        protected virtual void OnZoomFactorChanged(EventArgs e)
		{
			// Nothing happens when there are no subscribers; otherwise handlers get this component
			// as sender.
			if (ZoomFactorChanged != null)
			{
				ZoomFactorChanged(this, e);
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Event[@Name="ControlBoundsZooming"]/*' />
        [SRDescription("ed:ControlBoundsZooming")]
        public event EventHandler<ControlBoundsZoomingEventArgs> ControlBoundsZooming;
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="OnControlBoundsZooming"]/*' />
        protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
		{
			if (ControlBoundsZooming != null)
			{
				ControlBoundsZooming(this, e);
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Event[@Name="ControlFontZooming"]/*' />
		[SRDescription("ed:ControlFontZooming")]
        public event EventHandler<ControlFontZoomingEventArgs> ControlFontZooming;
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="OnControlFontZooming"]/*' />
        protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
		{
			if (ControlFontZooming != null)
			{
				ControlFontZooming(this, e);
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Event[@Name="ManipulationStarting"]/*' />
        [SRDescription("ed:GcZoomPanel.ManipulationStarting")]
        public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="OnManipulationStarting"]/*' />
		protected internal virtual void OnManipulationStarting(ZoomManipulationStartingEventArgs e)
		{
			// Because the method is protected internal, code in the same assembly can also raise
			// this event, not only the forwarder.
			if (ManipulationStarting != null)
			{
				ManipulationStarting(this, e);
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Event[@Name="ControlAutoShowing"]/*' />
		[SRDescription("ed:ControlAutoShowing")]
		public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="OnControlAutoShowing"]/*' />
        protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
		{
			if (ControlAutoShowing != null)
			{
				ControlAutoShowing(this, e);
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Event[@Name="AnimationStarting"]/*' />
		[SRDescription("ed:AnimationStarting")]
		public event EventHandler<AnimationStartingEventArgs> AnimationStarting;
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="OnAnimationStarting"]/*' />
        protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
		{
			if (AnimationStarting != null)
			{
				AnimationStarting(this, e);
			}
		}

		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Event[@Name="AnimationCompleted"]/*' />
		[SRDescription("ed:AnimationCompleted")]
		public event EventHandler AnimationCompleted;
		/// <include file='Doc/GcZoomDoc.xml' path='Class[@Name="GcZoom"]/Dec/Method[@Name="OnAnimationCompleted"]/*' />
        protected virtual void OnAnimationCompleted(EventArgs e)
		{
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this, e);
			}
		}
		#endregion

		#region IZoomCustimzeEvents
		/// <summary>
		/// Explicit interface implementation: the processor reaches these methods through the
		/// ZoomCustimzeEvents reference set in the constructor, and they do not appear on the
		/// class's public surface.
		/// </summary>
		void IZoomCustimzeEvents.OnControlFontZooming(ControlFontZoomingEventArgs e)
		{
			OnControlFontZooming(e);
		}

		void IZoomCustimzeEvents.OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
		{
			// Routed through the protected virtual method so subclass overrides apply to
			// processor-initiated bounds zooming as well.
			OnControlBoundsZooming(e);
		}
		#endregion
	}
}
