/*
 * C1Zoom is a component placed on one Form that gives the form pinch, mouse-wheel and double-tap
 * zooming, and panning of the enlarged content. Nearly every public property and method forwards
 * to a PinchZoomProcessor. A ControlBarProcessor, a MiscProcessor and an optional
 * KeepAspectRatioProcessor handle control bars, full-screen mode and aspect-ratio scaling. Setting
 * Target registers the form with C1ApplicationZoom and attaches the processors once the form has
 * loaded. Clearing Target, disposing the form or disposing the component reverses that. Processor
 * events and the font and bounds callbacks are raised again as this component's own events, with
 * the component as sender.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.TouchToolKit.Resources;
using System.Windows.Forms;
using System.Timers;
using C1.Util.Licensing;
using C1.Win.TouchToolKit;
using C1.Win.TouchToolKit.Common;

#endregion

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// <para>在 .NET Framework 应用程序中，使用 GcZoom 缩放窗体内所有控件的内容。</para>
    /// <para>使用 <b>C1Zoom</b>，可以缩小或放大 .NET Framework 窗体的内容。
    /// <b>C1Zoom</b> 组件支持捏合、滚轮和双击缩放，以及放大后的滚动。
    /// </para>
  ///<para><b>GcZoom</b> 类实际上是一个组件，支持通过Visual Studio设计器插入到窗体中。拖出GcZoom到窗体，然后设置相关属性后完成缩放功能的驱动。</para>
  ///<para><b>GcZoom</b> 支持使用 ZoomPolicies 属性自定义自己的缩放类型。</para>
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Prevent)]
    [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    [ToolboxBitmap(typeof(Resources.Resource), "Zoom.png")]
    [Designer("C1.Win.TouchToolKit.Design.GcZoomDesigner,C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
    [SRDescription("td:GcZoom")]
    [__NotSupportGcResize]
    [DefaultProperty("MaxZoomFactor")]
    [DefaultEvent("ZoomFactorChanged")]
    public class C1Zoom : Component, IZoomCustimzeEvents
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Zoom" /> class.
        /// </summary>
        public C1Zoom()
        {
            // Licensing validation runs first, before any processor is created or any event is
            // wired.
            ProviderInfo.Validate(typeof(C1Zoom), this);
            _zoomProcessor = new PinchZoomProcessor();
            // The processor calls back through IZoomCustimzeEvents for font and bounds zooming.
            // The explicit interface implementations near the end of the class turn those
            // callbacks into the public ControlFontZooming and ControlBoundsZooming events.
            _zoomProcessor.ZoomCustimzeEvents = this;

            // Field initializers run before the constructor body, so _zoomTargets is already a
            // non-null list when it is handed to the processor here.
            _zoomProcessor.ZoomTargets = this.ZoomTargets;
            // Each handler wired below forwards to a protected virtual On... method. That method
            // raises the public event with this component as sender, so subscribers never see the
            // processor as the source.
            _zoomProcessor.ZoomFactorChanged += ZoomProcessor_ZoomFactorChanged;
            _zoomProcessor.ManipulationStarting += ZoomProcessor_ManipulationStarting;
            _zoomProcessor.ControlAutoShowing += _zoomProcessor_ControlAutoShowing;
            _zoomProcessor.AnimationCompleted += _zoomProcessor_AnimationCompleted;
            _zoomProcessor.AnimationStarting += _zoomProcessor_AnimationStarting;
            // These two processors are created without a control. They are attached only in
            // OnFormLoaded, and they are detached again in the Target setter whenever the form
            // changes.
            _controlBarProcessor = new ControlBarProcessor();
            _miscProcessor = new MiscProcessor();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Zoom" /> class.
        /// </summary>
        /// <param name="container"></param>
        public C1Zoom(IContainer container)
            : this()
        {
            // Container.Add assigns this component's Site, so the Site override below runs inside
            // this call. At design time that override can throw, after it has already taken the
            // component back out of the container.
            container.Add(this);
        }

        /// <summary>
        /// 获取或设置 GcZoom 锁控制的 Form。
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Form Target
        {
            // This returns the form last assigned. In the designer that form is stored without any
            // attaching or validation.
            get { return _ownerForm; }
            set
            {
                // In the designer only the reference is kept. No processors are attached, no form
                // events are hooked, and the C1ApplicationZoom registry is not touched.
                if (DesignModeHelper.IsInDesignMode)
                {
                    _ownerForm = value;
                    return;
                }

                // Assigning the form that is already the target does nothing. Otherwise the old
                // form is fully released before the new one is checked.
                if (value != _ownerForm)
                {
                    // All three processors are detached first. The zoom processor receives
                    // _disposed, which becomes true only once Dispose has started.
                    _zoomProcessor.AttachToControl(null, _disposed);
                    _controlBarProcessor.DetachToControl();
                    _miscProcessor.Attach(null);

                    // The old form's Load and Disposed handlers are removed and its registry entry
                    // is dropped. After this, a replaced or disposed form no longer calls back
                    // into this component.
                    if (_ownerForm != null)
                    {
                        _ownerForm.Load -= OnFormLoaded;
                        _ownerForm.Disposed -= OwnerForm_Disposed;
                        C1ApplicationZoom.RemoveGcZoom(_ownerForm);
                    }
                    _ownerForm = value;
                    if (_ownerForm != null)
                    {
                        // A form may be registered with only one zoom component. On a conflict the
                        // field is reset to null before throwing. Because the previous form was
                        // already released above, a failed assignment leaves this component with
                        // no target at all.
                        if (C1ApplicationZoom.HasGcZoom(_ownerForm))
                        {
                            _ownerForm = null;
                            throw new InvalidOperationException(SR<Resource>.GetString("GcZoom.HasGcZoom"));
                        }

                        // A form that already contains a C1ZoomPanel is refused the same way,
                        // which again leaves Target null.
                        if (_ownerForm.HasType(typeof(C1ZoomPanel)))
                        {
                            _ownerForm = null;
                            throw new InvalidOperationException(SR<Resource>.GetString("GcZoom.HasGcZoomPanel"));
                        }
                        // The form is registered here even if it has not loaded yet. Attaching the
                        // processors waits for its Load event unless the form is already open.
                        C1ApplicationZoom.AddGcZoom(_ownerForm, this);
                        // A form found among the open forms is treated as loaded, so the attach
                        // step runs immediately instead of waiting for a Load event.
                        if (TheFormHasLoaded(_ownerForm))
                        {
                            this.OnFormLoaded(_ownerForm, EventArgs.Empty);
                        }

                        _ownerForm.Load += OnFormLoaded;
                        // When the form is disposed, Target is cleared automatically. That also
                        // unregisters the form and detaches the processors.
                        _ownerForm.Disposed += OwnerForm_Disposed;

                        // An aspect-ratio processor created earlier, for example while no form was
                        // set, is attached to the new form here.
                        if (_keepAspectRatioProcessor != null)
                        {
                            _keepAspectRatioProcessor.Attach(_ownerForm);
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Gets a ZoomTargets,Only for design
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Control> ZoomTargets
        {
            // There is only a getter, so callers fill this list in place. The same list object was
            // handed to the zoom processor in the constructor.
            get { return _zoomTargets; }
        }

        /// <inheritdoc />
        public override ISite Site
        {
            set
            {
                // The base site is always updated. Setting the site to null stops there and skips
                // every placement check below.
                base.Site = value;
                if (value != null)
                {
                    // for VSLive 2012, design time, the Attach and Detach trick are failing when attach to ZoomPanel, OwnerForm maybe null,
                    // so add code to GcZoom Site set to attach to the maybe null control.

                    IDesignerHost service = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    // The checks below run only when the site offers a designer host. A plain
                    // System.ComponentModel.Container returns null for that service, so runtime
                    // code that adds the component to such a container skips them.
                    if (service != null)
                    {
                        try
                        {
                            // The designer's root component must be a Form. Placing the component
                            // on any other root, such as a UserControl, ends in the AddToNonForm
                            // exception.
                            Form iForm = service.RootComponent as Form;
                            if (iForm != null)
                            {
                                // The scan for another C1Zoom runs only when the designer is not
                                // loading. In that case a component is being added rather than
                                // deserialized, and finding any C1Zoom in the container rejects
                                // the addition.
                                if (service.Loading == false)
                                {
                                    var count = value.Container.Components.Count;
                                    for (var i = 0; i < count; i++)
                                    {
                                        var obj = value.Container.Components[i];
                                        if (obj is C1Zoom)
                                        {
                                            throw new InvalidOperationException(SR<Resource>.GetString("GcZoom.HasGcZoom"));
                                        }
                                    }
                                }


                                // The same C1ZoomPanel rule as in the Target setter is checked
                                // here, so the designer rejects the drop immediately.
                                if (iForm.HasType(typeof(C1ZoomPanel)))
                                {
                                    throw new InvalidOperationException(SR<Resource>.GetString("GcZoom.HasGcZoomPanel"));
                                }

                                //Set Target
                                this.Target = iForm;
                            }
                            else
                            {
                                throw new InvalidOperationException(SR<Resource>.GetString("GcZoom.AddToNonForm"));
                            }
                        }
                        catch (InvalidOperationException)
                        {
                            // Every rejection takes the component back out of the container and
                            // then rethrows. The designer therefore does not keep a component that
                            // could not be placed.
                            value.Container.Remove(this);
                            throw;
                        }
                    }
                }
            }
        }

        #region Layout

        /// <summary>
        /// 获取或设置 GcZoom 的缩放模式
        /// </summary>
        [DefaultValue(ZoomPreviewMode.Bitmap)]
        [SRCategory("cd:Appearance")]
        [SRDescription("pd:GcZoom.ZoomPreviewMode")]
        public ZoomPreviewMode ZoomPreviewMode
        {
            get { return _zoomProcessor.ZoomPreviewMode; }
            set { _zoomProcessor.ZoomPreviewMode = value; }
        }

        /// <summary>
        /// 获取替代内容设置。
        /// </summary>
        [SRCategory("cd:Appearance")]
        [SRDescription("pd:GcZoom.AlternativeContentSettings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AlternativeContentSettings AlternativeContentSettings
        {
            get { return _zoomProcessor.AlternativeContentSettings; }
        }


        
        /// <summary>
        /// 获取或设置页面可以通过捏合手势放大或缩小的最大倍数。
        /// 其大小范围是大于等于 1 且小于等于 4。
        /// </summary>
        [DefaultValue(4f)]
        [SRCategory("cd:Layout")]
        [SRDescription("pd:GcZoom.MaxZoomFactor")]
        [TypeConverter(typeof(ZoomFactorConvertor))]
        public float MaxZoomFactor
        {
            get { return _zoomProcessor.MaxZoomFactor; }
            set
            {
                // The range is inclusive. For example, 1, 2.5 and 4 are accepted, while 0.5 or 4.5
                // throw before the processor is touched.
                if ((double)value > 4 || (double)value < 1)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("MaxZoomFactor", value, 1, 4, true);
                }

                _zoomProcessor.MaxZoomFactor = value;
            }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定是否按照固定的宽高比进行缩放。
        /// </summary>
        [DefaultValue(false)]
        [SRCategory("cd:Layout")]
        [SRDescription("pd:GcZoom.KeepAspectRatio")]
        public bool KeepAspectRatio
        {
            get
            {
                // Aspect-ratio mode has no separate flag. It is on exactly when a
                // KeepAspectRatioProcessor exists.
                return _keepAspectRatioProcessor != null;
            }
            set
            {
                if (value != KeepAspectRatio)
                {
                    if (value)
                    {
                        // Turning the mode on always creates a fresh processor. Turning it off
                        // disposes that processor and drops the reference, so it is never reused.
                        _keepAspectRatioProcessor = new KeepAspectRatioProcessor();

                        // In the designer the processor is created but not attached. At run time
                        // it is attached to the current form, which is null if no Target has been
                        // set yet. The Target setter attaches it to any form assigned later.
                        if (DesignModeHelper.IsInDesignMode == false)
                        {
                            _keepAspectRatioProcessor.Attach(_ownerForm);
                        }
                    }
                    else
                    {
                        _keepAspectRatioProcessor.Dispose();
                        _keepAspectRatioProcessor = null;
                    }
                }
            }
        }

        /// <summary>
        /// 获取指定缩放值的集合数组属性
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.ZoomSnapPoints")]
        [System.ComponentModel.Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        public List<float> ZoomSnapPoints
        {
            // The list is edited in place and serialized by the designer as content. There is no
            // setter to replace it.
            get { return _zoomProcessor.ZoomSnapPoints; }
        }

        /// <summary>
        /// 获取或设置允许的误差范围,当当前缩放值与指定缩放值的差在该误差范围内，当前缩放值为指定缩放值。
        /// </summary>
        [TypeConverter(typeof(ZoomSnapDistanceConvertor))]
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.ZoomSnapDistance")]
        [DefaultValue(0.05f)]
        public float ZoomSnapDistance
        {
            get { return _zoomProcessor.ZoomSnapDistance; }
            set
            {
                // Both ends of this range are exclusive. For example, 0 and 4 are rejected, while
                // the default 0.05 and a value of 3.99 pass.
                if ((double)value <= 0 || (double)value >= 4f)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomSnapDistance", value, 0, 4, false);
                }

                _zoomProcessor.ZoomSnapDistance = value;
            }
        }

        /// <summary>
        /// 获取或设置缩放比例。
        /// </summary>
        [TypeConverter(typeof(ZoomFactorConvertor))]
        [SRCategory("cd:Layout")]
        [SRDescription("pd:GcZoom.ZoomFactor")]
        [DefaultValue(1f)]
        public float ZoomFactor
        {
            get { return _zoomProcessor.ZoomFactor; }
            set
            {
                // This goes through SetZoomFactor without animation. The range check against the
                // current MaxZoomFactor therefore applies to plain property assignment too.
                SetZoomFactor(value);
            }
        }

        /// <summary>
        /// 获取或设置边界反馈模式
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.BoundaryFeedbackMode")]
        [DefaultValue(BoundaryFeedbackMode.Split)]
        public BoundaryFeedbackMode BoundaryFeedbackMode
        {
            get { return _zoomProcessor.BoundaryFeedbackMode; }
            set { _zoomProcessor.BoundaryFeedbackMode = value; }
        }

        /// <summary>
        /// 获取应显示在控件内的子控件的集合。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control.ControlCollection Controls
        {
            get
            {
                // The processor's own collection is preferred. When the processor has none, the
                // form's Controls are used. The result is null only when neither exists.
                Control.ControlCollection res = _zoomProcessor.Controls;
                if (res != null)
                {
                    return res;
                }
                if (_ownerForm != null)
                {
                    return _ownerForm.Controls;
                }
                return null;
            }
        }

        /// <summary>
        /// 获取或设置一个值，该值指示当内容放大并且内容的大小超过子视区矩形时是否启用滚动
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.AllowPanScroll")]
        [DefaultValue(true)]
        public bool AllowPanScroll
        {
            get { return _zoomProcessor.AllowPanScroll; }
            set { _zoomProcessor.AllowPanScroll = value; }
        }

        /// <summary>
        /// 获取或设置当前滚动位置。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLocation
        {
            get { return _zoomProcessor.ScrollLocation; }
            set
            {
                // The location is set through SetScrollLocation without animation.
                SetScrollLocation(value);
            }
        }

        /// <summary>
        /// 获取一个<see cref="C1.Win.TouchToolKit.ControlBar"/>对象的集合，
        /// 它指定包含哪些<see cref="C1.Win.TouchToolKit.ControlBar"/>
        /// 列表中的控件以及应如何放置这些控件。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [SRCategory("cd:Misc")]
        [SRDescription("pd:GcZoom.ControlBars")]
        public List<ControlBar> ControlBars
        {
            get { return _controlBarProcessor.ControlBars; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定是否显示水平参考线。
        /// </summary>
        [DefaultValue(true)]
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.IsHorizontalRailEnabled")]
        public bool IsHorizontalRailEnabled
        {
            get { return _zoomProcessor.IsHorizontalRailEnabled; }
            set { _zoomProcessor.IsHorizontalRailEnabled = value; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定是否显示垂直参考线。
        /// </summary>
        [DefaultValue(true)]
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.IsVerticalRailEnabled")]
        public bool IsVerticalRailEnabled
        {
            get { return _zoomProcessor.IsVerticalRailEnabled; }
            set { _zoomProcessor.IsVerticalRailEnabled = value; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指示当窗口调整大小时是否启用缩放
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.AllowZoomByResize")]
        [DefaultValue(true)]
        public bool AllowZoomByResize
        {
            get
            {
                return _zoomProcessor.AllowZoomByResize;
            }
            set
            {
                _zoomProcessor.AllowZoomByResize = value;
            }
        }

        /// <summary>
        /// 获取或设置一个值，该值指示当内容放大时是否启用窗口调整大小。
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.AllowResizeByZoom")]
        [DefaultValue(false)]
        public bool AllowResizeByZoom
        {
            get
            {
                return _zoomProcessor.AllowResizeByZoom;
            }
            set
            {
                _zoomProcessor.AllowResizeByZoom = value;
            }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定自定义的缩放条件。
        /// </summary>
        [Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        [SRDescription("pd:GcZoom.ZoomPolicies")]
        [SRCategory("cd:Behavior")]
        public List<ZoomPolicy> ZoomPolicies
        {
            // Custom policies live in the processor's policy storage. The designer edits this list
            // in place and serializes its contents.
            get { return _zoomProcessor.ZoomPolicyStorege.CustomResizePolicies; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定可缩放控件的种类。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public System.Collections.ObjectModel.ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
        {
            // AsReadOnly wraps the processor's built-in policy list. Callers can inspect the
            // defaults but cannot add, remove or replace entries through this property.
            get { return _zoomProcessor.DefaultStorege.AsReadOnly(); }
        }

        /// <summary>
        /// 获取一个值，该值指示 GcZoom 是否在当前放大了内容，如果当前的内容放大了，IsPanWindowShown 会返回 true。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsPanWindowShown
        {
            get
            {
                return _zoomProcessor.IsPanWindowShown;
            }
        }

        /// <summary>
        /// 获取或设置缩放时滚动条显示模式。
        /// </summary>
        [DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
        [SRCategory("cd:Layout")]
        [SRDescription("pd:GcZoom.ScrollIndicatorMode")]
        public ScrollIndicatorMode ScrollIndicatorMode
        {
            get { return _zoomProcessor.ScrollIndicatorMode; }
            set { _zoomProcessor.ScrollIndicatorMode = value; }
        }

        /// <summary>
        /// 获取或设置缩放或滚动时是否自动显示设置的ControlBar，默认值为false
        /// </summary>
        [DefaultValue(false)]
        [SRCategory("cd:Layout")]
        [SRDescription("pd:GcZoom.AutoShowControl")]
        public bool AutoShowControl
        {
            get { return _zoomProcessor.AutoShowControl; }
            set { _zoomProcessor.AutoShowControl = value; }

        }

        /// <summary>
        /// 获取GcZoom内部使用的承载ZoomTargets的Panel
        /// </summary>
        [Browsable(false)]
        public Panel InnerPanel
        {
            get { return this._zoomProcessor.ZoomPanel; }
        }

        /// <summary>
        /// 获取或设置背景色。
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [SRCategory("cd:Appearance")]
        [SRDescription("pd:GcZoom.BackColor")]
        public Color BackColor
        {
            get { return _zoomProcessor.BackColor; }
            set
            {
                // Only Color.Transparent is refused. The default empty Color, which the
                // DefaultValue attribute names, passes this check.
                if (value == Color.Transparent)
                {
                    throw new ArgumentException(SR<Resource>.GetString("ae:BackColor"));
                }

                _zoomProcessor.BackColor = value;
            }
        }

        /// <summary>
        /// 获取或设置背景图片。
        /// </summary>
        [DefaultValue(null)]
        [SRCategory("cd:Appearance")]
        [SRDescription("pd:GcZoom.BackgroundImage")]
        public Image BackgroundImage
        {
            get { return _zoomProcessor.BackgroundImage; }
            set { _zoomProcessor.BackgroundImage = value; }
        }

        /// <summary>
        /// 获取或设置背景图片布局。
        /// </summary>
        [DefaultValue(ImageLayout.Tile)]
        [SRCategory("cd:Appearance")]
        [SRDescription("pd:GcZoom.BackgroundImageLayout")]
        public ImageLayout BackgroundImageLayout
        {
            get { return _zoomProcessor.BackgroundImageLayout; }
            set { _zoomProcessor.BackgroundImageLayout = value; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定全屏模式。
        /// </summary>
        [DefaultValue(FullScreenMode.None)]
        [SRCategory("cd:Layout")]
        [SRDescription("pd:GcZoom.FullScreenMode")]
        public FullScreenMode FullScreenMode
        {
            get
            {
                return _miscProcessor.FullScreenMode;
            }
            set
            {
                // Setting the current mode does nothing. Otherwise the zoom processor is notified
                // before the change and again after it. Both processors are updated in between, so
                // they already agree on the mode when OnFullScreenModeChanged runs.
                if (_miscProcessor.FullScreenMode != value)
                {
                    _zoomProcessor.OnFullScreenModeChanging();

                    _miscProcessor.FullScreenMode = value;
                    _zoomProcessor.FullScreenMode = value;

                    _zoomProcessor.OnFullScreenModeChanged();
                }
            }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定是否启用双击缩放功能
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.AllowDoubleTapZoom")]
        [DefaultValue(false)]
        public bool AllowDoubleTapZoom
        {
            get { return _zoomProcessor.AllowDoubleTapZoom; }
            set { _zoomProcessor.AllowDoubleTapZoom = value; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定是否启用滚轮缩放功能
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.AllowMouseWheelZoom")]
        [DefaultValue(false)]
        public bool AllowMouseWheelZoom
        {
            get { return _zoomProcessor.AllowMouseWheelZoom; }
            set { _zoomProcessor.AllowMouseWheelZoom = value; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定是否启用内容捏合缩放功能
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.AllowPinchZoom")]
        [DefaultValue(true)]
        public bool AllowPinchZoom
        {
            get { return _zoomProcessor.AllowPinchZoom; }
            set { _zoomProcessor.AllowPinchZoom = value; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指定是否启用滚轮滚动功能
        /// </summary>
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:GcZoom.AllowMouseWheelScroll")]
        [DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
        public MouseWheelScrollMode AllowMouseWheelScroll
        {
            get { return _zoomProcessor.AllowMouseWheelScroll; }
            set { _zoomProcessor.AllowMouseWheelScroll = value; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指示对放大区域超过窗体时是否始终弹出滚动条，用于辅助ScrollIndicatorMode
        /// </summary>
        [DefaultValue(InnerPanelLayoutMode.None)]
        [SRCategory("cd:Layout")]
        [SRDescription("pd:GcZoom.InnerPanelLayoutMode")]
        public InnerPanelLayoutMode InnerPanelLayoutMode
        {
            get { return _zoomProcessor.InnerPanelLayoutMode; }
            set
            {
                _zoomProcessor.InnerPanelLayoutMode = value;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// 获取放大窗口，只有处于放大状态时，窗口才不为null, 否则返回null.
        /// </summary>
        internal PanWindow PanWindow
        {
            // This returns whatever pan window the processor currently holds. It is internal and
            // not part of the public surface.
            get { return _zoomProcessor.PanWindow; }
        }
        /// <summary>
        /// 以非模式对话框方式显示内容的鹰眼窗口。
        /// </summary>
        /// <returns>一个 System.Windows.Forms.Form 实例</returns>
        public Form ShowPanWindow()
        {
            // Unspecified start position, size and location are passed as null. The overloads
            // below differ only in which of the three they fill in.
            return _zoomProcessor.ShowPanWindow(null, null, null);
        }

        /// <summary>
        /// 以非模式对话框方式显示内容的鹰眼窗口。
        /// </summary>
        /// <param name="startPosition">定义窗口的显示位置，System.Windows.Forms.FormStartPosition.Manual 时有效，其余时候由系统自动计算。</param>
        /// <returns>一个 System.Windows.Forms.Form 实例</returns>
        public Form ShowPanWindow(FormStartPosition startPosition)
        {
            return _zoomProcessor.ShowPanWindow(startPosition, null, null);
        }

        /// <summary>
        /// 以非模式对话框方式显示内容的鹰眼窗口。
        /// </summary>
        /// <param name="startPosition">定义窗口的显示位置，System.Windows.Forms.FormStartPosition.Manual 时有效，其余时候由系统自动计算。</param>
        /// <param name="size">定义窗口的大小，System.Drawing.Size.Empty 时有效，否则将以 size 指定的大小显示窗口。</param>
        /// <returns>一个 System.Windows.Forms.Form 实例</returns>
        public Form ShowPanWindow(FormStartPosition startPosition, Size size)
        {
            return _zoomProcessor.ShowPanWindow(startPosition, size, null);
        }

        /// <summary>
        /// 以非模式对话框方式显示内容的鹰眼窗口。
        /// </summary>
        /// <param name="location">定义窗口的显示位置。startPosition 值将会设置为 System.Windows.Forms.FormStartPosition.Manual 。</param>
        /// <returns>一个 System.Windows.Forms.Form 实例</returns>
        public Form ShowPanWindow(Point location)
        {
            return _zoomProcessor.ShowPanWindow(null, null, location);
        }

        /// <summary>
        /// 以非模式对话框方式显示内容的鹰眼窗口。
        /// </summary>
        /// <param name="location">定义窗口的显示位置。startPosition 值将会设置为 System.Windows.Forms.FormStartPosition.Manual 。</param>
        /// <param name="size">定义窗口的大小，System.Drawing.Size.Empty 时有效，否则将以 size 指定的大小显示窗口。</param>
        /// <returns>一个 System.Windows.Forms.Form 实例</returns>
        public Form ShowPanWindow(Point location, Size size)
        {
            return _zoomProcessor.ShowPanWindow(null, size, location);
        }

        /// <summary>
        /// 退出鹰眼窗口。
        /// </summary>
        public void ClosePanWindow()
        {
            _zoomProcessor.ClosePanWindow();
        }

        /// <summary>
        /// Gets the display rectangle.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public Rectangle GetDisplayRectangle(Control control)
        {
            // A null control yields an empty rectangle at the origin and never reaches the
            // processor.
            if (control == null)
            {
                return new Rectangle(0, 0, 0, 0);
            }
            return this._zoomProcessor.GetDisplayRectangle(control);
        }

        /// <summary>
        /// 修改缩放比例
        /// </summary>
        /// <param name="zoomFactor">缩放比例</param>
        /// <param name="useAnimation">修改缩放比例的过程中是否使用动画效果</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// 当 zoomFactor 不合法时，抛该异常。
        /// </exception>
        public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
        {
            // The upper bound is the current MaxZoomFactor, not a fixed 4. For example, with
            // MaxZoomFactor at 2, a request of 3 throws while 1.5 is passed on.
            if ((double)zoomFactor > MaxZoomFactor || (double)zoomFactor < 1)
            {
                throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomFactor", zoomFactor, 1, MaxZoomFactor, true);
            }

            if (zoomFactor != _zoomProcessor.ZoomFactor)//避免_zoomProcessor.ZoomFactor = 1.10000001f时缩放比例还是为1.1，用除法会在这块出现问题
            {
                _zoomProcessor.SetZoomFactor(zoomFactor, useAnimation);
            }
        }
        
        /// <summary>
        /// 修改放大内容的滚动位置
        /// </summary>
        /// <param name="scrollLocation">目标滚动位置</param>
        /// <param name="useAnimation">修改滚动位置的过程中是否使用动画效果</param>
        public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
        {
            // The location is passed to the processor unchecked; no range validation happens in
            // this class.
            _zoomProcessor.SetScrollLocation(scrollLocation, useAnimation);
        }
        /// <summary>
        /// 使用代码添加ZoomTargets时，需要在添加控件之前调用BeginAddControls方法，
        /// 在添加完成之后需要调用EndAddControls方法
        /// </summary>
        public void BeginAddControls()
        {
            _zoomProcessor.BeginAddControls();
        }
        /// <summary>
        /// 使用代码添加ZoomTargets时，需要在添加控件之前调用BeginAddControls方法，
        /// 在添加完成之后需要调用EndAddControls方法
        /// </summary>
        public void EndAddControls()
        {
            _zoomProcessor.EndAddControls();
        }

        #endregion

        /// <summary>
        /// This scans Application.OpenForms for the same form reference. Finding it counts as
        /// already loaded, and the Target setter then runs OnFormLoaded directly instead of relying
        /// on the Load event.
        /// </summary>
        bool TheFormHasLoaded(Form form)
        {
            var fc = Application.OpenForms;
            for (int i = 0; i < fc.Count; i++)
            {
                if (fc[i] == form)
                {
                    return true;
                }
            }
            return false;
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Both the form's Load event and the direct call from the Target setter arrive here.
            // The null check covers a Load that fires after Target has been cleared.
            if (this._ownerForm != null)
            {
                // Unlike the detach path in the Target setter, the disposed flag passed here is
                // always false.
                _zoomProcessor.AttachToControl(this._ownerForm, false);
                _controlBarProcessor.AttachToControl(this._ownerForm);
                _miscProcessor.Attach(this._ownerForm);
                // The form may report no ActiveControl even while keyboard focus sits on one of
                // its controls. The native focused window is looked up to repair that, but only
                // when the form is visible and some window actually has focus.
                IntPtr fcous = User32.GetFocus();
                if (_ownerForm.ActiveControl == null && _ownerForm.Visible && fcous != IntPtr.Zero)
                {
                    // Control.FromHandle returns null for a window that no WinForms control owns,
                    // which ends the repair.
                    Control c = Control.FromHandle(fcous);
                    // Only a visible descendant of this form is accepted. Focus held by another
                    // form or by a foreign window is never pulled into this one.
                    if (c != null && IsChildOf(c, _ownerForm) && c.Visible)
                    {
                        try
                        {
                            // Any exception from assigning ActiveControl is swallowed. The repair
                            // is best effort, and loading continues either way.
                            _ownerForm.ActiveControl = c;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This walks up the Parent chain, and a control does not count as its own child. For
        /// example, a TextBox in a Panel on the form returns true at the second step. Passing the
        /// form itself returns false at once, and a control on another form returns false when the
        /// chain reaches null.
        /// </summary>
        static bool IsChildOf(Control child, Control parent)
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

        void OwnerForm_Disposed(object sender, EventArgs e)
        {
            if (this._ownerForm != null)
            {
                // Clearing Target unhooks the form's events, detaches every processor and removes
                // the form from the C1ApplicationZoom registry.
                this.Target = null;
            }
        }

        void ZoomProcessor_ZoomFactorChanged(object sender, EventArgs e)
        {
            OnZoomFactorChanged(e);
        }

        void ZoomProcessor_ManipulationStarting(object sender, ZoomManipulationStartingEventArgs e)
        {
            OnManipulationStarting(e);
        }

        void _showControlProcessor_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
        {
            OnControlAutoShowing(e);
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

        protected override void Dispose(bool disposing)
        {
            // The flag is set before anything else. The detach performed by Target = null below
            // then passes true to the zoom processor.
            _disposed = true;
            base.Dispose(disposing);
            // The form is released only on explicit disposal. A finalizer call with disposing
            // false leaves Target as it is.
            if (disposing)
            {
                if (this._ownerForm != null)
                {
                    this.Target = null;
                }
            }
        }

        #region VelteNor Studio
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
        /// <summary>
        /// Shows the About Box.
        /// </summary>
        /// <remarks>
        /// DON'T REMOVE! this method is for licensing.
        /// </remarks>
        public void AboutBox()
        {
            // This shows the licensing about box for this component.
            ProviderInfo.ShowAboutBox(this);
        }
#pragma warning restore CS1591
        #endregion

        /// <summary>
        /// 当缩放比例发生变化时引发。
        /// </summary>
        [SRDescription("ed:ZoomFactorChanged")]
        public event EventHandler ZoomFactorChanged;
        /// <summary>
        /// The event is raised with this component as sender. A subclass that overrides this method
        /// without calling the base version suppresses the event.
        /// </summary>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            if (ZoomFactorChanged != null)
            {
                ZoomFactorChanged(this, e);
            }
        }

        /// <summary>
        /// 当缩放比例发生变化时，控件的边界将发生变化，将会引发此事件。
        /// </summary>
        [SRDescription("ed:ControlBoundsZooming")]
        public event EventHandler<ControlBoundsZoomingEventArgs> ControlBoundsZooming;
        /// <summary>
        /// 引发 ControlBoundsZooming 事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            // This is reached through the IZoomCustimzeEvents implementation when the processor
            // scales a control's bounds. Handlers may set Handled or ChildrenHandled on the same
            // argument object.
            if (ControlBoundsZooming != null)
            {
                ControlBoundsZooming(this, e);
            }
        }

        /// <summary>
        /// 当缩放比例发生变化时，控件的字体将发生变化时引发此事件。
        /// 当缩放结束时，字体没有变化也会发生该事件
        /// </summary>
        [SRDescription("ed:ControlFontZooming")]
        public event EventHandler<ControlFontZoomingEventArgs> ControlFontZooming;
        /// <summary>
        /// 引发 ControlFontZooming 事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            // This is reached through the IZoomCustimzeEvents implementation when the processor
            // scales a control's font. Handlers receive the argument object and may set its flags.
            if (ControlFontZooming != null)
            {
                ControlFontZooming(this, e);
            }
        }

        /// <summary>
        /// 当内容的缩放或滚动操作开始时引发此事件
        /// </summary>
        [SRDescription("ed:GcZoomPanel.ManipulationStarting")]
        public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;
        /// <summary>
        /// 引发 ManipulationStarting 事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected internal virtual void OnManipulationStarting(ZoomManipulationStartingEventArgs e)
        {
            // The method is protected internal, so other types in this assembly can raise the
            // event as well as subclasses.
            if (ManipulationStarting != null)
            {
                ManipulationStarting(this, e);
            }
        }

        /// <summary>
        /// 当因为缩滚动或缩放需要控控件显示时，会引发此事件
        /// </summary>
        [SRDescription("ed:ControlAutoShowing")]
        public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;
        /// <summary>
        /// 引发 ControlAutoShowing 事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
        {
            // This is reached from the processor's ControlAutoShowing event. Handlers can set
            // Cancel on the argument object.
            if (ControlAutoShowing != null)
            {
                ControlAutoShowing(this, e);
            }
        }


        /// <summary>
        ///  在执行动画前触发。
        /// </summary>
        [SRDescription("ed:AnimationStarting")]
        public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

        /// <summary>
        /// 引发 AnimationStarting 事件
        /// </summary>
        /// <param name="e">出发事件的参数</param>
        protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
        {
            // This is reached from the processor's AnimationStarting event. It is raised with this
            // component as sender.
            if (AnimationStarting != null)
            {
                AnimationStarting(this, e);
            }
        }

        /// <summary>
        ///  当锁控件执行动画完成末尾时触发
        /// </summary>
        [SRDescription("ed:AnimationCompleted")]
        public event EventHandler AnimationCompleted;
        /// <summary>
        /// 引发 AnimationCompleted 事件
        /// </summary>
        /// <param name="e">触发时间的属性</param>
        protected virtual void OnAnimationCompleted(EventArgs e)
        {
            // This is reached from the processor's AnimationCompleted event, and the processor's
            // argument object is passed on unchanged.
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, e);
            }
        }


        /// <summary>
        /// The explicit interface implementation keeps these callbacks off the public surface. It
        /// routes them to protected virtuals that subclasses can override.
        /// </summary>
        void IZoomCustimzeEvents.OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            OnControlFontZooming(e);
        }

        void IZoomCustimzeEvents.OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            OnControlBoundsZooming(e);
        }

        #region Fields and properties
        /// <summary>
        /// This backs Target. It is null when no form is bound, including after an assignment was
        /// rejected or the form was disposed.
        /// </summary>
        private Form _ownerForm;

        /// <summary>
        /// The list is created once and never replaced, because ZoomTargets has no setter.
        /// </summary>
        private List<Control> _zoomTargets = new List<Control>();

        /// <summary>
        /// This processor is created in the constructor and never replaced. Most properties read
        /// and write straight through to it.
        /// </summary>
        private PinchZoomProcessor _zoomProcessor;
        /// <summary>
        /// A null value means KeepAspectRatio is off.
        /// </summary>
        private KeepAspectRatioProcessor _keepAspectRatioProcessor;
        private ControlBarProcessor _controlBarProcessor;
        private MiscProcessor _miscProcessor;
        /// <summary>
        /// This is set only in Dispose and never reset.
        /// </summary>
        private bool _disposed;
        #endregion
    }

    #region Event Class
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    /// <summary>
    /// Provides data for <see cref="C1Zoom.ControlBoundsZooming"/> event.
    /// </summary>
    public class ControlBoundsZoomingEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor is internal, so instances are created only inside this assembly and
        /// handed to ControlBoundsZooming handlers.
        /// </summary>
        internal ControlBoundsZoomingEventArgs(Control targetControl, ZoomBoundsInfo zoomBoundsInfo)
        {
            _targetControl = targetControl;
            _zoomBoundsInfo = zoomBoundsInfo;
        }

        /// <summary>
        /// Gets the target control.
        /// </summary>
        /// <value>The target control.</value>
        public Control TargetControl
        {
            get { return _targetControl; }
        }

        /// <summary>
        /// Gets the ZoomBoundsInfo.
        /// </summary>
        /// <value>The ZoomBoundsInfo.</value>
        public ZoomBoundsInfo ZoomBoundsInfo
        {
            get { return _zoomBoundsInfo; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a control bounds zooming event has been handled.
        /// </summary>
        /// <remarks>
        /// If you set the Handled property to true in your custom event handler,
        /// the default method will not be called.
        /// </remarks>
        /// <value><c>true</c> if handled; otherwise, <c>false</c>.</value>
        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether children should handle the control bounds zooming event.
        /// </summary>
        /// <remarks>
        /// If you set the  property to true only for current control's event handler,
        /// the current control's childrens's event handlers will not be called.
        /// </remarks>
        /// <value><c>true</c> if handled; otherwise, <c>false</c>.</value>
        public bool ChildrenHandled
        {
            get { return _childrenHandled; }
            set { _childrenHandled = value; }
        }

        #region Fields and properties
        private Control _targetControl;
        private ZoomBoundsInfo _zoomBoundsInfo;
        /// <summary>
        /// Both flags start false and only change when a handler sets them on this instance.
        /// </summary>
        private bool _handled;
        private bool _childrenHandled;
        #endregion
    }
#pragma warning restore CS1591

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    /// <summary>
    /// This mirrors ControlBoundsZoomingEventArgs for font scaling. It carries the target control
    /// and its ZoomFontInfo, plus the same Handled and ChildrenHandled flags.
    /// </summary>
    public class ControlFontZoomingEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly creates these arguments for
        /// ControlFontZooming.
        /// </summary>
        internal ControlFontZoomingEventArgs(Control targetControl, ZoomFontInfo zoomFontInfo)
        {
            _targetControl = targetControl;
            _zoomFontInfo = zoomFontInfo;
        }

        /// <summary>
        /// Gets the target control.
        /// </summary>
        /// <value>The target control.</value>
        public Control TargetControl
        {
            get { return _targetControl; }
        }

        /// <summary>
        /// Gets the ZoomFontInfo.
        /// </summary>
        /// <value>The ZoomFontInfo.</value>
        public ZoomFontInfo ZoomFontInfo
        {
            get
            {
                return _zoomFontInfo;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a control font zooming event has been handled.
        /// </summary>
        /// <remarks>
        /// If you set the Handled property to true in your custom event handler,
        /// the default method will not be called.
        /// </remarks>
        /// <value><c>true</c> if handled; otherwise, <c>false</c>.</value>
        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether children should handle the control font zooming event.
        /// </summary>
        /// <value><c>true</c> if handled; otherwise, <c>false</c>.</value>
        public bool ChildrenHandled
        {
            get { return _childrenHandled; }
            set { _childrenHandled = value; }
        }

        #region Fields and properties
        private Control _targetControl;
        private ZoomFontInfo _zoomFontInfo;
        /// <summary>
        /// Both flags start false and only change when a handler sets them on this instance.
        /// </summary>
        private bool _handled;
        private bool _childrenHandled;
        #endregion
    }
#pragma warning restore CS1591

    /// <summary>
    /// Provides data for <see cref="C1Zoom.ControlAutoShowing"/> event.
    /// </summary>
    public class ControlAutoShowingEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor is internal, and the setters for ShowingControl and ShowingReason are
        /// internal too. Handlers can read those two values but can change only Cancel.
        /// </summary>
        internal ControlAutoShowingEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets a ShowingControl
        /// </summary>
        /// <value>ShowingControl</value>
        public Control ShowingControl
        {
            get { return _showingControl; }
            internal set { _showingControl = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a control autoshowing event has been Canceled.
        /// </summary>
        /// <remarks>
        /// If you set the Cancel property to true in your custom event handler,
        /// the default method will not be called.
        /// </remarks>
        /// <value><c>true</c> if Cancel; otherwise, <c>false</c>.</value>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }


        /// <summary>
        /// Gets or sets a ShowingReason.
        /// </summary>
        /// <value>ShowingReason</value>
        public ShowingReason ShowingReason
        {
            get { return _showingReason; }
            internal set { _showingReason = value; }
        }

        #region Fields and properties

        private Control _showingControl;
        /// <summary>
        /// Cancel starts false, so the automatic showing goes ahead unless a handler sets it.
        /// </summary>
        private bool _cancel;
        private ShowingReason _showingReason;

        #endregion
    }
    #endregion
}
