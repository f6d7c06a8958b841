using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Util.Licensing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides support for various Touch events e.g. Press and Hold, Tap, Manipulations.
    /// </summary>
    [ProvideProperty("EnableTouchEvents", typeof(System.Windows.Forms.Control))]
    [ToolboxItem(true)]
    [DefaultProperty("ManipulationMode")]
    [DefaultEvent("Tapped")]
    [Designer("C1.Win.TouchToolKit.Design.BaseDesigner,C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]    
    [ToolboxBitmap(typeof(C1.Win.TouchToolKit.Resources.Resource), "TouchEventProvider.png")]
    [SRDescription("td:GcTouchEventProvider")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1TouchEventProvider :  
        Component,
        IExtenderProvider,
        IManipulationEvents,
        ITouchEvents,
        IPointerEvents,
        ITapEvents,
        IDisposable
    {        
        #region Constructors

        /// <summary>
        /// These are the controls opted in through the extender property. Each control appears at
        /// most once, and membership is the only state behind GetEnableTouchEvents.
        /// </summary>
        List<Control> _supportControls = new List<Control>();       
        
        /// <summary>
        ///  Initializes a new instance of the <see cref="C1TouchEventProvider"/> class.
        /// </summary>
        public C1TouchEventProvider()
        {
            // The license is validated before any state is set.
            ProviderInfo.Validate(typeof(C1TouchEventProvider), this);

            // These defaults must match the DefaultValue attributes on the properties. Otherwise
            // the designer serializes values the user never changed.
            ManipulationMode = ManipulationModes.All;
            EnablePressAndHold = true;
            EnablePenFlicks = true;
        }

        #endregion

        #region Getting/Setting Property        

        /// <summary>
        /// Utility function to determine whether or not an extendee is supported by this extender.
        /// </summary>
        /// <param name="extendee">The object to test</param>
        /// <returns>Whether or not the object is supported</returns>
        public bool CanExtend(object extendee)
        {            
            // Any Control can be extended, so the designer offers EnableTouchEvents on every
            // control on the form.
            return extendee is Control;
        }

        /// <summary>
        /// Gets the number of supported simultaneous pointers, informed by hardware and sensor drivers.
        /// </summary>
        public static int MaximunTouches
        {
            // Queried on every read and not cached, so the value reflects the current hardware.
            get { return User32.GetSystemMetrics(95);  }
        }

        /// <summary>
        /// Opt-in to a senstive control to support touch events. 
        /// </summary>
        /// <param name="control">The control which supports touch events.</param>
        /// <returns>Whether support touch events.</returns>
        [DefaultValue(false)]
        [SRDescription("pd:EventProvider_Enable")]
        [SRCategory("cd:Behavior")]
        public bool GetEnableTouchEvents(Control control)
        {
            if (_supportControls.Contains(control))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Opt-in to a senstive control no longer to support touch events. 
        /// </summary>
        /// <param name="control">The control which supports touch events.</param>
        /// <param name="value">The value identifying whether support touch events.</param>
        public void SetEnableTouchEvents(Control control, bool value)
        {
            // Both branches are guarded by Contains. Repeated calls with the same value are
            // no-ops, and each control holds exactly one Disposed subscription.
            if (value == false)
            {
                if (_supportControls.Contains(control))
                {
                    _supportControls.Remove(control);
                    // The Disposed handler is unhooked so that disposing a control after it was
                    // disabled does not call back into this provider.
                    control.Disposed -= new EventHandler(control_Disposed);

                    // In design mode only the list and the Disposed hook change. This keeps the
                    // property value visible and serializable, while touch processing stays off in
                    // the designer.
                    if (DesignMode)
                    {
                        return;
                    }

                    TouchEventsProcessor.DettachEventsProcessor(control, this);
                }                
            }
            else
            {
                if (_supportControls.Contains(control) == false)
                {
                    _supportControls.Add(control);
                    // Hooked before attaching, so a control disposed later is unregistered and
                    // detached automatically.
                    control.Disposed += new EventHandler(control_Disposed);
                    if (DesignMode)
                    {
                        return;
                    }

                    TouchEventsProcessor.AttachEventsProcessor(control, this);
                }
            }
        }

        private void control_Disposed(object sender, EventArgs e)
        {
            // Disposing a control disables it here. That removes it from the list and detaches
            // processing, so the provider never holds a disposed control.
            SetEnableTouchEvents(sender as Control, false);
        }

        /// <summary>
        /// Gets or sets the manipulations enabled on UIElement.
        /// </summary>
        [SRDescription("pd:EventProvider_ManipulationMode")]
        [SRCategory("cd:Behavior")]
        [DefaultValue(ManipulationModes.All)]
        public ManipulationModes ManipulationMode { get; set; }

        /// <summary>
        /// Gets or sets whether support pen flicks.
        /// </summary>
        [SRDescription("pd:EventProvider_EnablePressAndHold")]
        [SRCategory("cd:Behavior")]
        [DefaultValue(true)]
        public bool EnablePenFlicks { get; set; }

        /// <summary>
        /// Gets or sets whether support pen press an hold.
        /// </summary>
        [SRDescription("pd:EventProvider_EnablePressAndHold")]
        [SRCategory("cd:Behavior")]
        [DefaultValue(true)]
        public bool EnablePressAndHold { get; set; }
        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1TouchEventProvider"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release the managed resources; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (_supportControls != null)
            {
                // Every registered control is detached before the list is cleared. Clearing inside
                // the loop would invalidate the enumeration.
                foreach (Control item in _supportControls)
                {
                    TouchEventsProcessor.DettachEventsProcessor(item, this);
                }

                _supportControls.Clear();
            }
            // The base dispose runs last, after all controls are released.
            base.Dispose(disposing);
        }

        #region IManipulationEvents
        ManipulationModes IManipulationEvents.GetManipulationMode(Control originalSource)
        {
            // The originalSource argument is ignored. Every registered control gets the same
            // ManipulationMode.
            return ManipulationMode;
        }
        #endregion

        #region About Box (license popup)
        /// <summary>
        /// Show about box dialog.
        /// </summary>
        public void AboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }
        #endregion

        #region Pointer Events

        /// <summary>
        /// Occurs when a pointer loses contact abnormally.
        /// </summary>
        [SRDescription("ed:PointerCanceled")]
        public event EventHandler<PointerEventArgs> PointerCanceled;

        /// <summary>
        /// Raises the <see cref="PointerCanceled"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnPointerCanceled(PointerEventArgs e)
        {
            // Handlers for all events receive this provider as sender, not the touched control.
            if (PointerCanceled != null)
            {
                PointerCanceled(this, e);
            }
        }

        /// <summary>
        /// Occurs when pointer capture is lost.
        /// </summary>
        [SRDescription("ed:PointerCaptureLost")]
        public event EventHandler<PointerEventArgs> PointerCaptureLost;

        /// <summary>
        /// Raises the <see cref="PointerCaptureLost"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnPointerCaptureLost(PointerEventArgs e)
        {
            if (PointerCaptureLost != null)
            {
                PointerCaptureLost(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer enters the control.
        /// </summary>
        [SRDescription("ed:PointerEntered")]
        public event EventHandler<PointerEventArgs> PointerEntered;

        /// <summary>
        /// Raises the <see cref="PointerEntered"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnPointerEntered(PointerEventArgs e)
        {
            if (PointerEntered != null)
            {
                PointerEntered(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer leaves the control.
        /// </summary>
        [SRDescription("ed:PointerExited")]
        public event EventHandler<PointerEventArgs> PointerExited;

        /// <summary>
        /// Raises the <see cref="PointerExited"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnPointerExited(PointerEventArgs e)
        {
            if (PointerExited != null)
            {
                PointerExited(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer moves.
        /// </summary>
        [SRDescription("ed:PointerMoved")]
        public event EventHandler<PointerEventArgs> PointerMoved;

        /// <summary>
        /// Raises the <see cref="PointerMoved"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnPointerMoved(PointerEventArgs e)
        {
            if (PointerMoved != null)
            {
                PointerMoved(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer is pressed.
        /// </summary>
        [SRDescription("ed:PointerPressed")]
        public event EventHandler<PointerEventArgs> PointerPressed;

        /// <summary>
        /// Raises the <see cref="PointerPressed"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnPointerPressed(PointerEventArgs e)
        {
            if (PointerPressed != null)
            {
                PointerPressed(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer is released.
        /// </summary>
        [SRDescription("ed:PointerReleased")]
        public event EventHandler<PointerEventArgs> PointerReleased;

        /// <summary>
        /// Raises the <see cref="PointerReleased"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnPointerReleased(PointerEventArgs e)
        {
            if (PointerReleased != null)
            {
                PointerReleased(this, e);
            }
        }

        /// <summary>
        /// Occurs when a hold interaction happens.
        /// </summary>
        [SRDescription("ed:Holding")]
        public event EventHandler<HoldingEventArgs> Holding;

        /// <summary>
        /// Raises the <see cref="Holding"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnHolding(HoldingEventArgs e)
        {
            if (Holding != null)
            {
                Holding(this, e);
            }
        }
        #endregion

        #region Tap Events

        /// <summary>
        /// Occurs when a tap interaction happens.
        /// </summary>
        [SRDescription("ed:Tapped")]
        public event EventHandler<TappedEventArgs> Tapped;

        /// <summary>
        /// Raises the <see cref="Tapped"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnTapped(TappedEventArgs e)
        {
            if (Tapped != null)
            {
                Tapped(this, e);
            }
        }

        /// <summary>
        /// Occurs when a double tap interaction happens.
        /// </summary>
        [SRDescription("ed:DoubleTapped")]
        public event EventHandler<DoubleTappedEventArgs> DoubleTapped;

        /// <summary>
        /// Raises the <see cref="DoubleTapped"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnDoubleTapped(DoubleTappedEventArgs e)
        {
            if (DoubleTapped != null)
            {
                DoubleTapped(this, e);
            }
        }

        /// <summary>
        /// Occurs when a right tap interaction happens.
        /// </summary>
        [SRDescription("ed:RightTapped")]
        public event EventHandler<RightTappedEventArgs> RightTapped;

        /// <summary>
        /// Raises the <see cref="RightTapped"/> event, or the <see cref="Tapped"/> event when press and hold is disabled.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnRightTapped(RightTappedEventArgs e)
        {
            // With press-and-hold disabled, a right tap is reported as an ordinary Tapped and
            // RightTapped is not raised. The data is copied into new args, so Handled set by
            // Tapped handlers does not flow back into e.
            if (!EnablePressAndHold)
            {
                OnTapped(new TappedEventArgs(e.Position, e.PointerDeviceType)
                {
                    TargetControl = e.TargetControl,
                    OriginalSource = e.OriginalSource,
                    Handled = e.Handled
                });
                return;
            }
            if (RightTapped != null)
            {
                RightTapped(this, e);
            }
        }
        #endregion

        #region Manipulation Events

        /// <summary>
        /// Occurs when a manipulation is starting.
        /// </summary>
        [SRDescription("ed:ManipulationStarting")]
        public event EventHandler<ManipulationStartingEventArgs> ManipulationStarting;

        /// <summary>
        /// Raises the <see cref="ManipulationStarting"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            if (ManipulationStarting != null)
            {
                ManipulationStarting(this, e);
            }
        }

        /// <summary>
        /// Occurs when a manipulation has started.
        /// </summary>
        [SRDescription("ed:ManipulationStarted")]
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

        /// <summary>
        /// Raises the <see cref="ManipulationStarted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            if (ManipulationStarted != null)
            {
                ManipulationStarted(this, e);
            }
        }

        /// <summary>
        /// Occurs when the input changes position during a manipulation.
        /// </summary>
        [SRDescription("ed:ManipulationDelta")]
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;

        /// <summary>
        /// Raises the <see cref="ManipulationDelta"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            if (ManipulationDelta != null)
            {
                ManipulationDelta(this, e);
            }
        }

        /// <summary>
        /// Occurs when the input loses contact and inertia begins.
        /// </summary>
        [SRDescription("ed:ManipulationInertiaStarting")]
        public event EventHandler<ManipulationInertiaStartingEventArgs> ManipulationInertiaStarting;

        /// <summary>
        /// Raises the <see cref="ManipulationInertiaStarting"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            if (ManipulationInertiaStarting != null)
            {
                ManipulationInertiaStarting(this, e);
            }
        }

        /// <summary>
        /// Occurs when a manipulation is complete.
        /// </summary>
        [SRDescription("ed:ManipulationCompleted")]
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Raises the <see cref="ManipulationCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            if (ManipulationCompleted != null)
            {
                ManipulationCompleted(this, e);
            }
        }
        #endregion

        #region Interface Implementations

        /// <summary>
        /// The interface members forward to the protected virtual methods. This way a subclass
        /// override also applies to events delivered by the processor.
        /// </summary>
        void IManipulationEvents.OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            OnManipulationStarting(e);
        }

        void IManipulationEvents.OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            OnManipulationStarted(e);
        }

        void IManipulationEvents.OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            OnManipulationDelta(e);
        }

        void IManipulationEvents.OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            OnManipulationInertiaStarting(e);
        }

        void IManipulationEvents.OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            OnManipulationCompleted(e);
        }

        void IPointerEvents.OnPointerCanceled(PointerEventArgs e)
        {
            OnPointerCanceled(e);
        }

        void IPointerEvents.OnPointerCaptureLost(PointerEventArgs e)
        {
            OnPointerCaptureLost(e);
        }

        void IPointerEvents.OnPointerEntered(PointerEventArgs e)
        {
            OnPointerEntered(e);
        }

        void IPointerEvents.OnPointerExited(PointerEventArgs e)
        {
            OnPointerExited(e);
        }

        void IPointerEvents.OnPointerMoved(PointerEventArgs e)
        {
            OnPointerMoved(e);
        }

        void IPointerEvents.OnPointerPressed(PointerEventArgs e)
        {
            OnPointerPressed(e);
        }

        void IPointerEvents.OnPointerReleased(PointerEventArgs e)
        {
            OnPointerReleased(e);
        }

        void IPointerEvents.OnHolding(HoldingEventArgs e)
        {
            OnHolding(e);
        }

        void ITapEvents.OnTapped(TappedEventArgs e)
        {
            OnTapped(e);
        }

        void ITapEvents.OnDoubleTapped(DoubleTappedEventArgs e)
        {
            OnDoubleTapped(e);
        }

        void ITapEvents.OnRightTapped(RightTappedEventArgs e)
        {
            OnRightTapped(e);
        }
        #endregion
    }
}
