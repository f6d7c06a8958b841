/*
 * Turns a radial gauge into an input control whose Value follows the mouse. InteractionMode
 * decides which input paths are wired: a left click on the control, dragging the template's
 * pointer through a drag helper, or both. Each path turns the mouse position into a gauge value
 * with PointToValue. The wiring is rebuilt on every mode change and again after the template is
 * applied, and Dispose releases the drag helper.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;

namespace C1.WPF.Gauge
{
    /// <summary>
    /// Presents a <b>C1Knob</b> control.
    /// </summary>
    [LicenseProvider]
    public class C1Knob : C1RadialGauge, IDisposable
    {
        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="InteractionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InteractionModeProperty =
            DependencyProperty.Register("InteractionMode", typeof(KnobInteractionMode), typeof(C1Knob),
            new PropertyMetadata(KnobInteractionMode.ClickOrDrag, OnInteractionModePropertyChanged));

        /// <summary>
        /// Gets or sets the knob interaction mode.
        /// </summary>
        public KnobInteractionMode InteractionMode
        {
            get { return (KnobInteractionMode)GetValue(InteractionModeProperty); }
            set { SetValue(InteractionModeProperty, value); }
        }

        private static void OnInteractionModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var knob = d as C1Knob;
            var isoldvalue = (KnobInteractionMode)e.OldValue;
            // Routes the change to the instance so handlers are rewired for the new mode.
            knob.OnInteractionModeChanged(isoldvalue);
        }

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Knob"/> class.
        /// </summary>
        public C1Knob()
        {
            DefaultStyleKey = typeof(C1Knob);
            // Runs after the metadata default of ClickOrDrag, so a new knob starts in Click mode.
            SetCustomDefaultValues();
        }

        #endregion ctor

        #region private fields

        /// <summary>
        /// Cached so the automation infrastructure gets the same peer on later calls.
        /// </summary>
        private System.Windows.Automation.Peers.AutomationPeer _peer;
        private C1DragHelper _helper;

        #endregion private field

        #region private methods

        #region AutomationPeer

        /// <summary>
        /// Creates AutomationPeer (<see cref="P:System.Windows.UIElement.OnCreateAutomationPeer"/>)
        /// for use by the automation infrastructure.
        /// </summary>
        /// <returns>
        /// A Knob AutomationPeer.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (this._peer == null)
            {
                this._peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1Knob));
            }
            // Falls back to the base peer when the factory returns null.
            return this._peer != null ? this._peer : base.OnCreateAutomationPeer();
        }

        #endregion

        private void SetCustomDefaultValues()
        {
            DefaultStyleKey = typeof(C1Knob);
            // This set raises the change callback during construction. If Pointer is still null at
            // this point, only the click handler gets attached.
            this.InteractionMode = KnobInteractionMode.Click;
        }

        /// <summary>Releases unmanaged and − optionally − managed resources</summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _helper != null)
                _helper.FinalizeHelper();
        }

        /// <summary>
        /// Performs application-defined releasing, releasing, or resetting
        /// of unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion private methods

        #region protected methods

        /// <summary>
        /// Builds the visual tree for the Knob control
        ///	when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Rewires input now that template parts such as Pointer exist. The argument fills the
            // old-value slot, which the handler does not read.
            this.OnInteractionModeChanged(this.InteractionMode);
            // Pointer takes mouse hits so it can be dragged, while Face and Cover take none.
            Pointer.IsHitTestVisible = true;
            Face.IsHitTestVisible = false;
            Cover.IsHitTestVisible = false;
        }

     #endregion

        private void OnInteractionModeChanged(KnobInteractionMode oldValue)
        {
            // Removes earlier subscriptions first, so a repeated call does not leave handlers
            // attached twice.
            detachMouseEvents();

            if (InteractionMode == KnobInteractionMode.Click || InteractionMode == KnobInteractionMode.ClickOrDrag)
            {
                this.Cursor = System.Windows.Input.Cursors.Hand;
                this.MouseLeftButtonDown += new MouseButtonEventHandler(C1Knob_MouseLeftButtonDown);
            }

            if (InteractionMode == KnobInteractionMode.Drag || InteractionMode == KnobInteractionMode.ClickOrDrag)
                if (Pointer != null)
                {
                    Pointer.Cursor = System.Windows.Input.Cursors.Hand;
                    // A new helper is created on each call, after the previous one was finalized
                    // in detachMouseEvents.
                    _helper = new C1DragHelper(Pointer, C1DragHelperMode.TranslateXY, 1.0, true, false, false, false);
                    _helper.DragDelta += new EventHandler<C1DragDeltaEventArgs>(OnDragDelta);
                }
        }

        private void detachMouseEvents()
        {
            if (this._helper != null)
            {
                this._helper.FinalizeHelper();
                this._helper.DragDelta -= new EventHandler<C1DragDeltaEventArgs>(OnDragDelta);
            }
            this.MouseLeftButtonDown -= new MouseButtonEventHandler(C1Knob_MouseLeftButtonDown);
        }

        void C1Knob_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to the knob itself, then mapped to a gauge value
            // through the drawing context.
            this.Value = PointToValue(this.Context, e.GetPosition(this));
        }

        void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Each drag step sets Value from the current pointer position, not from the drag
            // offset.
            this.Value = PointToValue(this.Context, e.GetPosition(this));
        }
    }
}
