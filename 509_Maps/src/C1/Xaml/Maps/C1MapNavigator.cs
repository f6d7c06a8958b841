/*
 * Lets the user pan an associated C1Maps by pressing or dragging on this control, like a joystick.
 * A press or drag start records the pointer position and hooks UpdatePan to
 * CompositionTarget.Rendering, drag deltas refresh that position, and a release or drag completion
 * unhooks it. On each rendered frame UpdatePan moves the map center toward the pointer's offset
 * from this control's middle, so panning continues for as long as the pointer is held. The Maps
 * dependency property supplies the target map, and while it is null the frames change nothing.
 */
using System;
using System.Globalization;
using System.Reflection;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.Foundation;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media.Animation;


namespace C1.Xaml.Maps
{
    public class C1MapNavigator : Control
    {
        /// <summary>
        /// Fraction of the pointer's offset applied to the map each frame; an offset of 30 px moves
        /// the center by 15 px per frame.
        /// </summary>
        private const double speed = 0.5; //the smaller the #, the slower the pan speed
        internal bool _isLoaded;
        

        private void OnAfterApplyTemplate()
        {
            var dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, 0d, true, false, false, false);
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;
        }

        /// <summary>
        /// Runs once per frame while hooked: the point at the map's middle, shifted by the scaled
        /// pointer offset, becomes the new center. With a 100x100 navigator, the pointer at (80,50)
        /// and an 800x600 map, that point is (400+30*0.5, 300) = (415,300).
        /// </summary>
        private void UpdatePan(object sender, object e)
        {
            if (Maps != null)
            {
                Maps.Center = Maps.ScreenToGeographic(new Point(
                    ((Maps.ActualWidth / 2)) + ((_mousePos.X - (this.ActualWidth / 2))) * speed, ((Maps.ActualHeight / 2)) + ((_mousePos.Y - (this.ActualHeight / 2))) * speed));
            }
        }
        Point _mousePos = new Point();

        public C1MapNavigator() 
        {
            this.DefaultStyleKey = typeof(C1MapNavigator);
        }
       

        protected override void OnApplyTemplate()
        {
            const string Missing = null;
            base.OnApplyTemplate();
            this._isLoaded = true;
            if (!string.IsNullOrEmpty(Missing))
            {
                this._isLoaded = false;
                if (this.Template == null)
                {
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1MapNavigator.\nDetails: {0}", Missing));
                }
            }
            else
            {
                // The drag handlers are wired here, once the template is applied.
                this.OnAfterApplyTemplate();
            }
        }

        protected override void OnPointerPressed(PointerRoutedEventArgs e) 
        {
            base.OnPointerPressed(e);


            // Removing the handler first keeps a single subscription, so a repeated press does not
            // pan twice per frame.
            Windows.UI.Xaml.Media.CompositionTarget.Rendering -= UpdatePan;

            _mousePos = e.GetCurrentPoint(this).Position;
            Windows.UI.Xaml.Media.CompositionTarget.Rendering += UpdatePan;
            
            e.Handled = true;
        }

        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            base.OnPointerReleased(e);
            Windows.UI.Xaml.Media.CompositionTarget.Rendering -= UpdatePan;
        
        }
        private void OnDragStarted(object s, C1DragStartedEventArgs e)
        {
            CompositionTarget.Rendering -= UpdatePan;
            _mousePos = e.GetPosition(this);
            Windows.UI.Xaml.Media.CompositionTarget.Rendering += UpdatePan;
            e.Handled = true;
        }
        private void OnDragDelta(object s, C1DragDeltaEventArgs e)
        {
            _mousePos = e.GetPosition(this);
            
        }
        private void OnDragCompleted(object s, C1DragCompletedEventArgs e)
        {
            Windows.UI.Xaml.Media.CompositionTarget.Rendering -= UpdatePan;
        }
        public static readonly DependencyProperty MapsProperty = DependencyProperty.Register("Maps", typeof(C1Maps), typeof(C1MapNavigator), null);
        public C1Maps Maps
        {
            get => (C1Maps)GetValue(MapsProperty);
            set => SetValue(MapsProperty, value);
        }
    }
}
