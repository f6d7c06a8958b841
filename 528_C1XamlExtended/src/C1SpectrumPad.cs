using System;
using System.Globalization;
using System.ComponentModel;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.Foundation;

namespace C1.Xaml.Extended
{
    /// <summary>
    /// The <see cref="C1SpectrumPad"/> is a control that displays light to dark versions of a selected hue and allows an 
    /// end user to select the saturation/luminance that best suits his or her needs.
    /// </summary>
    [TemplatePart(Name = PadCanvasElementName, Type = typeof(Canvas))]
    [TemplatePart(Name = IndicatorElementName, Type = typeof(FrameworkElement))]
    public partial class C1SpectrumPad : Control
    {
        /// <summary>
        /// Set while this control writes Color itself, so Update skips moving the indicator it has
        /// just placed at the clamped pointer position.
        /// </summary>
        private bool _updatingColor;
        internal bool _isLoaded;

        internal Canvas _elementPadCanvas;
        internal const string PadCanvasElementName = "PadCanvas";
        internal FrameworkElement _elementIndicator;
        internal const string IndicatorElementName = "Indicator";

        /// <summary>
        /// Identifies the <see cref="Color"/> dependency property.
        /// </summary>
        /// <clientCsType>String</clientCsType>
        /// <clientTsType>string</clientTsType>
        /// <clientBlType>System.String</clientBlType>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(C1HslColor), typeof(C1SpectrumPad), new PropertyMetadata(new C1HslColor(0, 0f, 0f, 0f), new PropertyChangedCallback(OnColorPropertyChanged)));

        /// <summary>
        /// The indicator must not take hit tests, so taps and drags over it reach the pad canvas
        /// beneath.
        /// </summary>
        private void InitializeIndicatorPart()
        {
            _elementIndicator.IsHitTestVisible = false;
            Update();
        }

        /// <summary>
        /// Handles a change of the <see cref="Color"/> property.
        /// </summary>
        /// <param name="oldValue">The old value of the property.</param>
        private void OnColorChanged(C1HslColor oldValue)
        {
            Update();
        }

        /// <summary>
        /// Places the indicator from the current Color: saturation maps to X, HSV brightness maps
        /// to Y inverted, so brightness 1 is the top edge. Does nothing until both template parts
        /// exist.
        /// </summary>
        private void Update()
        {
            if (!_updatingColor && _elementPadCanvas != null && _elementIndicator != null)
            {
                // Set indicator position according to S & L
                C1HslColor hsl = Color;

                // Calculate Saturation
                var left = hsl.Saturation * _elementPadCanvas.ActualWidth;

                // Calculate Value
                var b = GetBrightness(hsl.Saturation, hsl.Luminance);
                // Example: height 200, brightness 0.75 gives top = 200 - 150 = 50.
                var top = (_elementPadCanvas.ActualHeight) - (_elementPadCanvas.ActualHeight * b);

                Canvas.SetLeft(_elementIndicator, left);
                Canvas.SetTop(_elementIndicator, top);
            }
        }

        /// <summary>
        /// Clamps the point into the canvas, moves the indicator there and derives a new Color that
        /// keeps the old hue. A zero-width or zero-height canvas divides by zero below.
        /// </summary>
        private void SetLumSatFromPoint(Point newPoint)
        {
            // Clamping first keeps saturation and brightness within 0..1 however far a drag goes
            // outside the pad.
            newPoint.X = newPoint.X < 0 ? 0 : newPoint.X > _elementPadCanvas.ActualWidth ? _elementPadCanvas.ActualWidth : newPoint.X;
            newPoint.Y = newPoint.Y < 0 ? 0 : newPoint.Y > _elementPadCanvas.ActualHeight ? _elementPadCanvas.ActualHeight : newPoint.Y;
            Canvas.SetLeft(_elementIndicator, newPoint.X);
            Canvas.SetTop(_elementIndicator, newPoint.Y);

            C1HslColor hsl = Color;

            //// Calculate Saturation
            float sat = ((float)(newPoint.X / _elementPadCanvas.ActualWidth));

            //// Calculate Value
            float b = (float)((_elementPadCanvas.ActualHeight - (newPoint.Y)) / _elementPadCanvas.ActualHeight);
            // The pad's vertical axis is HSV brightness, so it is turned back into HSL luminance
            // before being stored.
            var lum = GetLuminance(b, sat);

            // The flag must wrap the assignment, since the property callback calls Update
            // synchronously; without it Update would recompute the position from the rounded
            // color.
            this._updatingColor = true;
            Color = new C1HslColor(hsl.Hue, sat, lum);
            this._updatingColor = false;
        }

        /// <summary>
        /// Calculate brightness (V in HSV).
        /// </summary>
        /// <param name="saturation">Saturation.</param>
        /// <param name="luminance">Luminance.</param>
        /// <returns>Brightness.</returns>
        private float GetBrightness(float saturation, float luminance)
        {
            // Inverse of GetLuminance. Example: saturation 0.5, luminance 0.6 gives 0.6 / 0.75 =
            // 0.8. The divisor stays between 0.5 and 1 for saturation in 0..1.
            return luminance / (1.0f - (saturation * 0.5f));
        }

        /// <summary>
        /// Computes luminance (L in HSL).
        /// </summary>
        /// <param name="brightness">Brightness (V in HSV).</param>
        /// <param name="saturation">Saturation.</param>
        /// <returns>Luminance.</returns>
        private float GetLuminance(float brightness, float saturation)
        {
            // Example: brightness 0.8, saturation 0.5 gives 0.8 * 0.75 = 0.6.
            return brightness * (1.0f - (saturation * 0.5f));
        }

        /// <summary>
        /// Gets or sets the luminance/saturation color in the <see cref="C1SpectrumPad"/>.
        /// </summary>
        /// <clientCsType>String</clientCsType>
        /// <clientTsType>string</clientTsType>
        /// <clientBlType>System.String</clientBlType>
        public C1HslColor Color
        {
            get { return (C1HslColor)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Occurs when the selected luminance and saturation color changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<C1HslColor>> ColorChanged;

        private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1SpectrumPad;
            var oldValue = (C1HslColor)e.OldValue;
            c.OnColorChanged(oldValue);
            // ColorChanged is raised only while _throwColorChanged is true; the indicator still
            // updates either way.
            if (c.ColorChanged != null && c._throwColorChanged)
            {
                c.ColorChanged(c, new PropertyChangedEventArgs<C1HslColor>()
                {
                    OldValue = (C1HslColor)e.OldValue,
                    NewValue = (C1HslColor)e.NewValue
                });
            }
        }
        private bool _throwColorChanged = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SpectrumPad"/> class.
        /// </summary>
        public C1SpectrumPad()
        {
            DefaultStyleKey = typeof(C1SpectrumPad);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Each missing or mistyped required part appends its message to this string, so all
            // problems are reported together.
            string errors = string.Empty;
            base.OnApplyTemplate();
            this._isLoaded = true;

            this._elementPadCanvas = this.GetTemplateChild<Canvas>(PadCanvasElementName, true, ref errors);
            if (this._elementPadCanvas != null)
            {
                InitializePadCanvasPart();
            }
            this._elementIndicator = this.GetTemplateChild<FrameworkElement>(IndicatorElementName, true, ref errors);
            if (this._elementIndicator != null)
            {
                InitializeIndicatorPart();
            }

            if (!string.IsNullOrEmpty(errors))
            {
                // In design mode a broken template is tolerated; at run time it throws, unless no
                // template is set at all.
                this._isLoaded = false;
                if (this.Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1SpectrumPad.\nDetails: {0}", errors));
                }
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T: class
        {
            var child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T: class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// Clips the canvas to its new bounds so the indicator cannot draw outside the pad, then
        /// re-places it for the new size.
        /// </summary>
        private void OnPadCanvasSizeChanged(object s, SizeChangedEventArgs e)
        {
            Canvas padCanvas = _elementPadCanvas;
            RectangleGeometry clip = new RectangleGeometry();
            clip.Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height);
            padCanvas.Clip = clip;
            Update();
        }

        private void OnPadCanvasDragDelta(object s, C1DragDeltaEventArgs e)
        {
            // Drag positions are taken relative to the pad canvas, like taps, so an offset canvas
            // inside the template does not shift them.
            SetLumSatFromPoint(e.GetPosition(this._elementPadCanvas));
            this.Focus();
        }

        private void OnPadCanvasTapped(object s, C1TappedEventArgs e)
        {
            SetLumSatFromPoint(e.GetPosition(this._elementPadCanvas));
            this.Focus();
        }

        /// <summary>
        /// Arrow keys move the indicator by one pixel, clamped to the canvas. Any other key is left
        /// unhandled.
        /// </summary>
        private void OnPadKeyDown(object s, KeyRoutedEventArgs e)
        {
            double x = Canvas.GetLeft(this._elementIndicator);
            double y = Canvas.GetTop(this._elementIndicator);
            switch (e.Key)
            {
                case Windows.System.VirtualKey.Right:
                    x = Math.Min(x + 1, this._elementPadCanvas.ActualWidth);
                    break;
                case Windows.System.VirtualKey.Left:
                    x = Math.Max(x - 1, 0);
                    break;
                case Windows.System.VirtualKey.Down:
                    y = Math.Min(y + 1, this._elementPadCanvas.ActualHeight);
                    break;
                case Windows.System.VirtualKey.Up:
                    y = Math.Max(y - 1, 0);
                    break;
                default:
                    return;
            }
            SetLumSatFromPoint(new Point(x, y));
            e.Handled = true;
        }
    }
}
