using System;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Enumeration;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// 'SelectionGripper' control used for text selection and copy operations.
    /// </summary>
    public class SelectionGripper : Control
    {
        /// <summary>Identifies the <see cref="Pane" /> dependency property.</summary>
        public static readonly DependencyProperty PaneProperty = DependencyProperty.Register("Pane", typeof(C1FlexViewerPane), typeof(SelectionGripper), new PropertyMetadata(null));
        #region Variables
        private double _maxX = 0d;
        private double _maxY = 0d;

        private double _startX;
        private double _startY;

        private bool _isSelStart;
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionGripper"/> class.
        /// </summary>
        public SelectionGripper()
        {
            this.DefaultStyleKey = typeof(SelectionGripper);
        }

        /// <summary>Gets or sets the pane that owns the gripper.</summary>
        /// <value>The <see cref="Pane" />.</value>
        public C1FlexViewerPane Pane
        {
            get { return (C1FlexViewerPane)GetValue(PaneProperty); }
            set { SetValue(PaneProperty, value); }
        }

        internal bool IsSelStart
        {
            get { return this._isSelStart; }
            set { this._isSelStart = value; }
        }

        #region Handlers
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.ManipulationMode = ManipulationModes.TranslateX | ManipulationModes.TranslateY;
        }

        /// <summary>
        /// Invoked when the <see cref="Control.ManipulationStarted" /> event occurs.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnManipulationStarted(ManipulationStartedRoutedEventArgs e)
        {
            base.OnManipulationStarted(e);
            var popup = this.Parent as Popup;
            if (popup != null)
            {
                // The drag is clamped to the pane's size as measured when the drag starts, so a
                // resize during the drag does not move the limits.
                _maxX = this.Pane.ActualWidth;
                _maxY = this.Pane.ActualHeight;
                // Deltas give cumulative translation, so the popup offset at drag start is the
                // fixed origin every later position is measured from.
                _startX = popup.HorizontalOffset;
                _startY = popup.VerticalOffset;
            }
        }

        /// <summary>
        /// Invoked when the <see cref="Control.ManipulationDelta" /> event occurs.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnManipulationDelta(ManipulationDeltaRoutedEventArgs e)
        {
            base.OnManipulationDelta(e);
            var popup = this.Parent as Popup;
            if (popup != null)
            {
                var pane = this.Pane;
                //fix for UWP-29431: invert the translation X if RTL
                bool inv = pane.Host.ContentProvider.RootElement.RightToLeft;
                var tr = e.Cumulative.Translation;
                // Example: start 40, RTL, finger moved +15 gives offset 25; left-to-right it would
                // give 55.
                var x = _startX + (inv ? -tr.X : tr.X);
                var y = _startY + tr.Y;

                // Offsets are clamped to 0..size of the pane, so the gripper never leaves the pane
                // even if the finger does.
                popup.HorizontalOffset = Math.Max(0, Math.Min(x, _maxX));
                popup.VerticalOffset = Math.Max(0, Math.Min(y, _maxY));
                // The pane is told after every step so the selection follows the gripper while
                // dragging, not only at the end.
                pane.SelectionGripperMoved(this);
            }
        }

        /// <summary>
        /// Invoked when the <see cref="Control.ManipulationCompleted" /> event occurs.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnManipulationCompleted(ManipulationCompletedRoutedEventArgs e)
        {
            base.OnManipulationCompleted(e);
            // Passing null lets the pane reposition all grippers once the drag is done, snapping
            // them to the final selection.
            this.Pane.UpdateGripperPositions(null);
        }

        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            base.OnPointerPressed(e);
            // clear the selection when the gripper is pressed with the mouse
            // fix for UWP-29502 : mouse selection when starting dragging
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                this.Pane.ClearSelection();
            }
        }
        #endregion
    }
}
