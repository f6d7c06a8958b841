using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Licensing;
using System.ComponentModel.Design;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides UWP miscellaneous touch and multitouch events for touch-enabled controls.
    /// </summary>
    [ToolboxItem(true)]
    [ProvideProperty("EnableTouchEvents", typeof(Control))]
    [DefaultEvent("Tapped")]
    [DefaultProperty("ManipulationMode")]
    [ToolboxBitmap(typeof(Win.TouchToolKit.Resources.Resource), "TouchEventProvider.png")]
    [Designer("C1.Win.TouchToolKit.Design.BaseDesigner,"+ "C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
    [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    [SRDescription("td:GcTouchEventProvider")]
    public class C1TouchEventProvider : Component, IExtenderProvider, IManipulationEvents, IPointerEvents, ITapEvents
    {
        /// <summary>
        /// Controls currently hooked by this provider. It holds no duplicates, because
        /// SetEnableTouchEvents adds a control only when it is absent. Membership in this list is
        /// the sole source of the EnableTouchEvents extender value.
        /// </summary>
        List<Control> _touchControls = new List<Control>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TouchEventProvider"/> class
        /// </summary>
        public C1TouchEventProvider()
        {
            // License validation runs first, before any defaults are set.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TouchEventProvider), this);

            // These defaults must match the DefaultValue attributes on the properties (All, true,
            // true). If they differ, the designer will serialize values that were never changed.
            this.ManipulationMode = ManipulationModes.All;
            this.EnablePressAndHold = true;
            this.EnablePenFlicks = true;
        }

        /// <summary>
        /// Specifies whether this object can provide its extender properties to the specified object
        /// </summary>
        /// <param name="extendee">The System.Object to receive the extender properties</param>
        /// <returns>true if this object can provide extender properties to the specified object; otherwise, false</returns>
        public bool CanExtend(object extendee)
        {
            // Any Control can receive the EnableTouchEvents extender property. Other objects are
            // rejected.
            return extendee is Control;
        }

        /// <summary>
        /// Gets an integer that represents the number of simultaneous multiple touches a system supports
        /// </summary>
        public static int MaximunTouches
        {
            // This asks the system for SM_MAXIMUMTOUCHES on every read, so the value reflects the
            // current hardware and is not cached.
            get { return User32.GetSystemMetrics(User32.SystemMetrics.SM_MAXIMUMTOUCHES); }
        }

        /// <summary>
        /// Gets the value that indicates if the provider enables touch event hooking on a specified control.
        /// </summary>
        /// <param name="control">A control extended by this object</param>
        [SRDescription("pd:EventProvider_Enable")]
        [DefaultValue(false)]
        [SRCategory("cd:Behavior")]
        public bool GetEnableTouchEvents(Control control)
        {
            // A control counts as enabled only while it is in _touchControls. Controls that were
            // never set report false, which matches DefaultValue(false).
            if (_touchControls.Contains(control))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Enables touch event hooking on a specified control
        /// </summary>
        /// <param name="control">A control to hook.</param>
        public void SetEnableTouchEvents(Control control, bool value)
        {
            // Both branches are idempotent: enabling a control that is already hooked, or
            // disabling one that is not, changes nothing. This keeps the Disposed handler from
            // being attached twice and the processor from being attached twice.
            if (!value)
            {
                if (_touchControls.Contains(control))
                {
                    _touchControls.Remove(control);
                    // Unsubscribe before detaching, so the provider no longer holds the control
                    // through its Disposed event once it leaves the list.
                    control.Disposed -= ControlDisposed;

                    // At design time the list and the Disposed subscription are still kept, so the
                    // designer can read and serialize the property, but no runtime processor is
                    // attached or detached.
                    if (DesignMode)
                    {
                        return;
                    }

                    TouchEventsProcessor.DettachEventsProcessor(control, this);
                }
            }
            else
            {
                if (!_touchControls.Contains(control))
                {
                    _touchControls.Add(control);
                    // Listening for Disposed lets a control that is destroyed while still enabled
                    // remove itself from the list and detach its processor.
                    control.Disposed += this.ControlDisposed;

                    if (DesignMode)
                    {
                        return;
                    }

                    TouchEventsProcessor.AttachEventsProcessor(control, this);
                }
            }
        }

        /// <summary>
        /// Called when a hooked control is disposed. It routes through the normal disable path,
        /// which removes the control, drops this subscription and detaches the processor outside
        /// design mode.
        /// </summary>
        private void ControlDisposed(object sender, EventArgs e)
        {
            // The sender is always a control that subscribed in SetEnableTouchEvents, so the cast
            // yields the same control that was added.
            SetEnableTouchEvents(sender as Control, false);
        }

        /// <summary>
        /// Gets or sets the allowed manipulation modes for invoking control events.
        /// </summary>
        [SRCategory("cd:Behavior")]
        [DefaultValue(ManipulationModes.All)]
        [SRDescription("pd:EventProvider_ManipulationMode")]
        public ManipulationModes ManipulationMode { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether pen flicks are enabled.
        /// </summary>
        [SRCategory("cd:Behavior")]
        [DefaultValue(true)]
        [SRDescription("pd:EventProvider_EnablePressAndHold")]
        public bool EnablePenFlicks { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether press and hold raises right tap events; otherwise they are raised as taps.
        /// </summary>
        [DefaultValue(true)]
        [SRCategory("cd:Behavior")]
        [SRDescription("pd:EventProvider_EnablePressAndHold")]
        public bool EnablePressAndHold { get; set; }

        /// <summary>
        /// Detaches all attached controls and prepares the provider for releasing.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Each remaining control is detached, then the list is cleared. The Disposed
            // subscriptions on those controls are not removed here. Unlike SetEnableTouchEvents,
            // this detach is not skipped in design mode.
            if (_touchControls != null)
            {
                // This loop only calls into the processor and does not modify _touchControls, so
                // enumerating the list here is fine.
                foreach (Control control in _touchControls)
                {
                    TouchEventsProcessor.DettachEventsProcessor(control, this);
                }

                _touchControls.Clear();
            }

            base.Dispose(disposing);
        }

        #region IManipulationEvents
        /// <summary>
        /// Every control gets the same mode. The originalSource argument is not used, so there is
        /// no per-control override.
        /// </summary>
        ManipulationModes IManipulationEvents.GetManipulationMode(Control originalSource)
        {
            return this.ManipulationMode;
        }
        #endregion

        #region Common events
        /// <summary>
        /// Displays the AboutBox dialog that includes the C1TouchEventProvider component version.
        /// </summary>
        public void AboutBox()
        {
            // This shows the licensing about box for this component instance.
            ProviderInfo.ShowAboutBox(this);
        }
        #endregion

        #region IPointerEvents
        /// <summary>
        /// Occurs when an active pointer is canceled.
        /// </summary>
        [SRDescription("ed:PointerCanceled")]
        public event EventHandler<PointerEventArgs> PointerCanceled;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer is canceled
        /// </summary>
        /// <param name="e">A <see cref="PointerEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnPointerCanceled(PointerEventArgs e)
        {
            // Each On* method raises its event only when there are subscribers. A missing handler
            // is not an error.
            if (this.PointerCanceled != null)
            {
                this.PointerCanceled(this, e);
            }
        }

        /// <summary>
        /// Occurs when a control loses pointer capture.
        /// </summary>
        [SRDescription("ed:PointerCaptureLost")]
        public event EventHandler<PointerEventArgs> PointerCaptureLost;

        /// <summary>
        /// Provides a mechanism for producing notifications when a control loses pointer capture
        /// </summary>
        /// <param name="e">A <see cref="PointerEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnPointerCaptureLost(PointerEventArgs e)
        {
            if (this.PointerCaptureLost != null)
            {
                this.PointerCaptureLost(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer first moves onto a control.
        /// </summary>
        [SRDescription("ed:PointerEntered")]
        public event EventHandler<PointerEventArgs> PointerEntered;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer first moves onto a control
        /// </summary>
        /// <param name="e">A <see cref="PointerEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnPointerEntered(PointerEventArgs e)
        {
            if (this.PointerEntered != null)
            {
                this.PointerEntered(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer moves off a control.
        /// </summary>
        [SRDescription("ed:PointerExited")]
        public event EventHandler<PointerEventArgs> PointerExited;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer moves off a control
        /// </summary>
        /// <param name="e">A <see cref="PointerEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnPointerExited(PointerEventArgs e)
        {
            if (this.PointerExited != null)
            {
                this.PointerExited(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer moves while over a control if the control does not handle pointer moved events.
        /// </summary>
        [SRDescription("ed:PointerMoved")]
        public event EventHandler<PointerEventArgs> PointerMoved;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer moves while over a control
        /// </summary>
        /// <param name="e">A <see cref="PointerEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnPointerMoved(PointerEventArgs e)
        {
            if (this.PointerMoved != null)
            {
                this.PointerMoved(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer becomes active while over a control or when a mouse button is pressed while mouse is 
        /// over a control if the control does not handle pointer pressed events.
        /// </summary>
        [SRDescription("ed:PointerPressed")]
        public event EventHandler<PointerEventArgs> PointerPressed;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer becomes active while over a control
        /// </summary>
        /// <param name="e">A <see cref="PointerEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnPointerPressed(PointerEventArgs e)
        {
            if (this.PointerPressed != null)
            {
                this.PointerPressed(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer is raised over a control.
        /// </summary>
        [SRDescription("ed:PointerReleased")]
        public event EventHandler<PointerEventArgs> PointerReleased;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer is raised over a control
        /// </summary>
        /// <param name="e">A <see cref="PointerEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnPointerReleased(PointerEventArgs e)
        {
            if (this.PointerReleased != null)
            {
                this.PointerReleased(this, e);
            }
        }

        /// <summary>
        /// Occurs when a press pointer, mouse or pen, is held over a control for a brief duration.
        /// </summary>
        [SRDescription("ed:Holding")]
        public event EventHandler<HoldingEventArgs> Holding;

        /// <summary>
        /// Provides a mechanism for producing notifications when a press pointer, mouse or pen, or held on a control. 
        /// This event is a method for handling holding on a control of the InteractionType types Mouse, Pen, and Touch.
        /// </summary>
        /// <param name="e">The event data for the event.</param>
        protected internal virtual void OnHolding(HoldingEventArgs e)
        {
            if (this.Holding != null)
            {
                this.Holding(this, e);
            }
        }

        #endregion

        #region ITapEvents
        /// <summary>
        /// Occurs when the Control is tapped.
        /// </summary>
        [SRDescription("ed:Tapped")]
        public event EventHandler<TappedEventArgs> Tapped;

        /// <summary>
        /// Provides a mechanism for producing notifications when a control is tapped
        /// </summary>
        /// <param name="e">A value that represents the event caused by a control was tapped.</param>
        protected internal virtual void OnTapped(TappedEventArgs e)
        {
            if (this.Tapped != null)
            {
                this.Tapped(this, e);
            }
        }

        /// <summary>
        /// Occurs when the Control is double tapped.
        /// </summary>
        [SRDescription("ed:DoubleTapped")]
        public event EventHandler<DoubleTappedEventArgs> DoubleTapped;

        /// <summary>
        /// Provides a mechanism for producing notifications when a control is double tapped
        /// </summary>
        /// <param name="e">A value that represents the event caused by a control was double tapped</param>
        protected internal virtual void OnDoubleTapped(DoubleTappedEventArgs e)
        {
            if (this.DoubleTapped != null)
            {
                this.DoubleTapped(this, e);
            }
        }

        /// <summary>
        /// Occurs when the Control is right tapped.
        /// </summary>
        [SRDescription("ed:RightTapped")]
        public event EventHandler<RightTappedEventArgs> RightTapped;

        /// <summary>
        /// Provides a mechanism for producing notifications when a control is right tapped
        /// </summary>
        /// <param name="e">A value that represents the event caused by a control was right tapped.</param>
        protected internal virtual void OnRightTapped(RightTappedEventArgs e)
        {
            // When press and hold is disabled, a right tap is re-raised as an ordinary Tapped
            // event. Position, device type, target, source and Handled are copied over, so Tapped
            // handlers see the same data. RightTapped subscribers are never called in that mode.
            if (this.EnablePressAndHold == false)
            {
                // The Handled value is copied into a new args object, so anything a Tapped handler
                // sets on it does not flow back to the original RightTappedEventArgs.
                this.OnTapped(new TappedEventArgs(e.Position, e.PointerDeviceType)
                {
                    TargetControl = e.TargetControl,
                    OriginalSource = e.OriginalSource,
                    Handled = e.Handled,
                });
            }
            else
            {
                // RightTapped is raised only while EnablePressAndHold is true.
                if (this.RightTapped != null)
                {
                    this.RightTapped(this, e);
                }
            }
        }
        #endregion

        #region IManipulationEvents
        /// <summary>
        /// Occurs when a pointer moves and the ManipulationModes property is set to All.
        /// </summary>
        [SRDescription("ed:ManipulationStarting")]
        public event EventHandler<ManipulationStartingEventArgs> ManipulationStarting;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer moves and the ManipulationModes property is set
        /// </summary>
        /// <param name="e">A <see cref="ManipulationStartingEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            if (this.ManipulationStarting != null)
            {
                this.ManipulationStarting(this, e);
            }
        }

        /// <summary>
        /// Occurs when a manipulation begins.
        /// </summary>
        [SRDescription("ed:ManipulationStarted")]
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

        /// <summary>
        /// Provides a mechanism for producing notifications when a manipulation begins
        /// </summary>
        /// <param name="e">A <see cref="ManipulationStartedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            if (this.ManipulationStarted != null)
            {
                this.ManipulationStarted(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer moves while a control is being manipulated.
        /// </summary>
        [SRDescription("ed:ManipulationDelta")]
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer moves while a control is being manipulated
        /// </summary>
        /// <param name="e">A <see cref="ManipulationDeltaEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            if (this.ManipulationDelta != null)
            {
                this.ManipulationDelta(this, e);
            }
        }

        /// <summary>
        /// Occurs when a pointer is no longer in contact with the Touchable control, while the control is processing 
        /// inertia events, such as panning or scrolling.
        /// </summary>
        [SRDescription("ed:ManipulationInertiaStarting")]
        public event EventHandler<ManipulationInertiaStartingEventArgs> ManipulationInertiaStarting;

        /// <summary>
        /// Provides a mechanism for producing notifications when a pointer is no longer in contact with the touchable control,
        /// while the control is processing inertia events.
        /// </summary>
        /// <param name="e">A <see cref="ManipulationInertiaStartingEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            if (this.ManipulationInertiaStarting != null)
            {
                this.ManipulationInertiaStarting(this, e);
            }
        }

        /// <summary>
        /// Occurs when a manipulation and inertia on the control is complete.
        /// </summary>
        [SRDescription("ed:ManipulationCompleted")]
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Provides a mechanism for producing notifications when a manipulation and inertia on the control is complete
        /// </summary>
        /// <param name="e">A <see cref="ManipulationCompletedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            if (this.ManipulationCompleted != null)
            {
                this.ManipulationCompleted(this, e);
            }
        }
        #endregion

        #region Adapting interfaces
        /// <summary>
        /// These explicit interface implementations forward to the protected virtual On* methods.
        /// That way, overrides in derived classes also apply to calls that arrive through the
        /// interfaces.
        /// </summary>
        void IManipulationEvents.OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            this.OnManipulationStarting(e);
        }

        void IManipulationEvents.OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            this.OnManipulationStarted(e);
        }

        void IManipulationEvents.OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            this.OnManipulationDelta(e);
        }

        void IManipulationEvents.OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            this.OnManipulationInertiaStarting(e);
        }

        void IManipulationEvents.OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            this.OnManipulationCompleted(e);
        }

        void IPointerEvents.OnPointerCanceled(PointerEventArgs e)
        {
            this.OnPointerCanceled(e);
        }

        void IPointerEvents.OnPointerCaptureLost(PointerEventArgs e)
        {
            this.OnPointerCaptureLost(e);
        }

        void IPointerEvents.OnPointerEntered(PointerEventArgs e)
        {
            this.OnPointerEntered(e);
        }

        void IPointerEvents.OnPointerExited(PointerEventArgs e)
        {
            this.OnPointerExited(e);
        }

        void IPointerEvents.OnPointerMoved(PointerEventArgs e)
        {
            this.OnPointerMoved(e);
        }

        void IPointerEvents.OnPointerPressed(PointerEventArgs e)
        {
            this.OnPointerPressed(e);
        }

        void IPointerEvents.OnPointerReleased(PointerEventArgs e)
        {
            this.OnPointerReleased(e);
        }

        void IPointerEvents.OnHolding(HoldingEventArgs e)
        {
            this.OnHolding(e);
        }

        void ITapEvents.OnTapped(TappedEventArgs e)
        {
            this.OnTapped(e);
        }

        void ITapEvents.OnDoubleTapped(DoubleTappedEventArgs e)
        {
            this.OnDoubleTapped(e);
        }

        /// <summary>
        /// This goes through OnRightTapped, so the EnablePressAndHold conversion to Tapped also
        /// applies to right taps that arrive through the interface.
        /// </summary>
        void ITapEvents.OnRightTapped(RightTappedEventArgs e)
        {
            this.OnRightTapped(e);
        }
        #endregion
    }
}
