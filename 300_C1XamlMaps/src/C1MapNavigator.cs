using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

using Windows.UI.Core;
using Windows.ApplicationModel;
using Windows.UI.Xaml.Markup;
using System.Globalization;
using Windows.Data.Xml.Dom;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Maps
{
    /// <summary>
    /// C1MapsNavigator Control.
    /// </summary>
    public class C1MapNavigator : Control
    {

        #region consts

        const double speed = .5;
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MapNavigator"/> class.
        /// </summary>
        public C1MapNavigator()
        {
            this.DefaultStyleKey = typeof(C1MapNavigator);
        }
        #endregion

        #region object model


        /// <summary>
        /// Gets or sets a reference to the C1Maps control. 
        /// </summary>
        public C1Maps Maps
        {
            get { return (C1Maps)GetValue(MapsProperty); }
            set { SetValue(MapsProperty, value); }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Invoked after the template is applied. 
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            // Pointer capture keeps drag events arriving after the pointer leaves the control, so
            // the drag can still complete.
            C1DragHelper hndl = new C1DragHelper(this, C1DragHelperMode.Move | C1DragHelperMode.CapturePointer);
            hndl.DragStarted += (s, e) =>
            {
                 
                // Removing the handler before adding it keeps it attached at most once, so a
                // repeated start does not double the pan per frame.
                CompositionTarget.Rendering -= UpdatePan;
                _mousePos = e.GetPosition(this);
                CompositionTarget.Rendering += UpdatePan;
                e.Handled = true;
            };
            hndl.DragDelta += (s, e) =>
            {
                    _mousePos = e.GetPosition(this);

            };

            hndl.DragCompleted += (s, e) =>
            {
             
                // Panning stops only when the handler is detached here or on release.
                CompositionTarget.Rendering -= UpdatePan;
            };
        }

        private void UpdatePan(object sender, object e)
        {
            if (Maps != null)
                Maps.Center = (Maps.ScreenToGeographic(new Point(Maps.ActualWidth / 2 + (_mousePos.X - ActualWidth / 2) * speed , Maps.ActualHeight / 2 + (_mousePos.Y - ActualHeight / 2) * speed)));
        }

        /// <summary>
        /// Pointer position relative to this control, read by UpdatePan on each frame.
        /// </summary>
        Point _mousePos;

        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            base.OnPointerPressed(e);
            // Detaching first keeps only one UpdatePan subscription.
            CompositionTarget.Rendering -= UpdatePan;
            _mousePos = e.GetCurrentPoint(this).Position;
            CompositionTarget.Rendering += UpdatePan;
            // Marking the press handled stops it from bubbling to ancestor elements.
            e.Handled = true;
        }
        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            base.OnPointerReleased(e);
            CompositionTarget.Rendering -= UpdatePan;
 
        }
  
        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string message = string.Empty;
            base.OnApplyTemplate();

            _isLoaded = true;

            // abort if there are validation errors
            if (!string.IsNullOrEmpty(message))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1MapNavigator.\nDetails: {0}", message));
            }
            else
            {
                OnAfterApplyTemplate();
            }

        }
        #endregion

        #region public members

        /// <summary>
        /// Identifies the <see cref="Maps"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MapsProperty =
            DependencyProperty.Register(
                "Maps",
                typeof(C1Maps),
                typeof(C1MapNavigator),
                null);

        #endregion

        internal bool _isLoaded;
    }
}
