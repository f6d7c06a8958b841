/*
 * Provides a two-dimensional color pad: the horizontal position sets saturation and the vertical
 * position sets brightness, while the hue of the current Color is kept. Pointer drags, taps and
 * arrow keys all go through SetLumSatFromPoint. That method clamps the point to the canvas, moves
 * the indicator there and writes a new C1HslColor into the Color dependency property. A Color
 * change runs OnColorPropertyChanged, which calls Update to move the indicator to match and raises
 * ColorChanged. The _updatingColor flag is shared by these paths so that a change made from the
 * pad does not reposition the indicator a second time.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.WPF.Extended
{
    // ----------------------------------------
    // Template parts.
    // ----------------------------------------

    /// <summary>Represents C1SpectrumPad control.</summary>
    [TemplatePart(Name = C1SpectrumPad.PadCanvasElementName, Type = typeof(Canvas))]
    [TemplatePart(Name = C1SpectrumPad.IndicatorElementName, Type = typeof(FrameworkElement))]
    public class C1SpectrumPad : Control
    {
        #region declarations
        internal const string PadCanvasElementName = "PadCanvas";
        internal const string IndicatorElementName = "Indicator";
        internal bool _isLoaded = false;
        /// <summary>
        /// Gates the raising of ColorChanged in OnColorPropertyChanged.
        /// </summary>
        private bool _throwColorChanged = true;
        /// <summary>
        /// True only while SetLumSatFromPoint assigns Color, so the Update call that the assignment
        /// triggers leaves the indicator where the pointer or key put it.
        /// </summary>
        private bool _updatingColor = false;
        #endregion declarations

        #region internal elements
        internal Canvas _elementPadCanvas;
        internal FrameworkElement _elementIndicator;
        #endregion internal elements

        #region constructor
        /// <summary>Initializes a new instance of the <see cref="C1SpectrumPad">C1SpectrumPad</see> class.</summary>
        public C1SpectrumPad()
        {
            this.DefaultStyleKey = typeof(C1SpectrumPad);
        }
        #endregion constructor

        #region public methods

        /// <summary>Builds the visual tree for the <see cref="C1SpectrumPad">C1SpectrumPad</see> control when a new template is applied.</summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            _isLoaded = true;

            // Unlike the slider's parts, both parts are required here; a missing one adds to
            // errors and leads to the exception below outside design mode.
            _elementPadCanvas = GetTemplateChild<Canvas>(C1SpectrumPad.PadCanvasElementName, true, ref errors);
            if (_elementPadCanvas != null)
            {
                InitializePadCanvasPart();
            }
            _elementIndicator = GetTemplateChild<FrameworkElement>(C1SpectrumPad.IndicatorElementName, true, ref errors);
            if (_elementIndicator != null)
            {
                InitializeIndicatorPart();
            }

            // Throw a template exception in runtime mode when template binding fails.
            if (!String.IsNullOrEmpty(errors))
            {
                _isLoaded = false;

                // Ignore template exception in VS Designer.
                if (Template != null)
                {
                    if (!PlatformIndependent.IsInDesignMode(this))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1SpectrumPad.\nDetails: {0}", errors));
                    }
                }
            }
        }
        #endregion public methods

        #region private methods

        #region template initializers
        private void InitializePadCanvasPart()
        {
            // A non-null transparent background makes the whole canvas area hit-testable, so taps
            // and drags register even where nothing is drawn.
            _elementPadCanvas.Background = new SolidColorBrush(Colors.Transparent);
            _elementPadCanvas.Cursor = Cursors.Hand;
            // The clip keeps the indicator from drawing outside the pad. Update re-places the
            // indicator because its position scales with the canvas size.
            _elementPadCanvas.SizeChanged += (s, e) =>
            {
                _elementPadCanvas.Clip = new RectangleGeometry { Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height) };
                Update();
            };

            // Input is read through tap and drag helpers attached to the canvas. Both feed the
            // same color update and take keyboard focus, so arrow keys work afterwards.
            var tap = new C1TapHelper(_elementPadCanvas, false);
            var drag = new C1DragHelper(_elementPadCanvas, C1DragHelperMode.TranslateXY, 1, true, false, false, false);

            drag.DragDelta += (s, e) =>
            {
                // Drag positions are taken relative to the canvas, like taps below, so an offset
                // canvas inside the template does not shift them.
                SetLumSatFromPoint(e.GetPosition(_elementPadCanvas));
                Focus();
            };

            tap.Tapped += (s, e) =>
            {
                SetLumSatFromPoint(e.GetPosition(_elementPadCanvas));
                Focus();
            };

            KeyDown += (s, e) =>
            {
                // Arrow keys move the indicator one pixel from its current position, clamped to
                // the canvas bounds. Any other key is left unhandled.
                double left = Canvas.GetLeft(_elementIndicator);
                double top = Canvas.GetTop(_elementIndicator);
                switch (e.Key)
                {
                    case Key.Right:
                        {
                            left = Math.Min(left + 1, _elementPadCanvas.ActualWidth);
                            break;
                        }
                    case Key.Left:
                        {
                            left = Math.Max(left - 1, 0);
                            break;
                        }
                    case Key.Down:
                        {
                            top = Math.Min(top + 1, _elementPadCanvas.ActualHeight);
                            break;
                        }
                    case Key.Up:
                        {
                            top = Math.Max(top - 1, 0);
                            break;
                        }
                    default:
                        return;
                }
                // SetLumSatFromPoint clamps the new point again, and marking the event handled
                // stops further routing of the arrow key.
                SetLumSatFromPoint(new Point(left, top));
                e.Handled = true;
            };

            Update();
        }

        private void InitializeIndicatorPart()
        {
            // With hit testing off, pointer input over the indicator passes through to the
            // elements beneath it, so a tap on the indicator still counts.
            _elementIndicator.IsHitTestVisible = false;
            Update();
        }
        #endregion template initializers

        #region custom event handlers
        /// <summary>
        /// Raised after a Color change with both the old and new values, as long as
        /// _throwColorChanged is true.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<C1HslColor>> ColorChanged;

        #endregion custom event handlers

        #region callbacks

        /// <summary>Handles change to the <see cref="Color">Color</see> property.</summary>
        private void OnColorChanged(C1HslColor oldValue) { Update(); }


        /// <summary>Updated cursor position on change.</summary>
        private void Update()
        {
            // Skipped while SetLumSatFromPoint is writing Color. Also skipped until both parts
            // exist, since a property change can arrive before the template is applied.
            if (!_updatingColor)
            {
                if (_elementPadCanvas != null && _elementIndicator != null)
                {
                    var color = Color;
                    // Saturation maps to x, and brightness to the distance up from the bottom. On
                    // a 200 by 100 canvas, saturation 0.25 and luminance 0.65625 give brightness
                    // 0.65625 / 0.875 = 0.75, which places the indicator at (50, 25).
                    var cursorX = color.Saturation * _elementPadCanvas.ActualWidth;
                    var brightness = GetBrightness(color.Saturation, color.Luminance);
                    var cursorY = _elementPadCanvas.ActualHeight - _elementPadCanvas.ActualHeight * brightness;
                    Canvas.SetLeft(_elementIndicator, cursorX);
                    Canvas.SetTop(_elementIndicator, cursorY);
                }
            }
        }

        private void SetLumSatFromPoint(Point newPoint)
        {
            // Each coordinate is clamped to the range from 0 to the canvas size, so a drag past an
            // edge pins the indicator at that edge.
            newPoint.X = newPoint.X < 0 ? 0 : newPoint.X > _elementPadCanvas.ActualWidth ? _elementPadCanvas.ActualWidth : newPoint.X;
            newPoint.Y = newPoint.Y < 0 ? 0 : newPoint.Y > _elementPadCanvas.ActualHeight ? _elementPadCanvas.ActualHeight : newPoint.Y;
            
            // Item coordinates are relative to Canvas, so we use raw coordinates instead.
            Canvas.SetLeft(_elementIndicator, newPoint.X);
            Canvas.SetTop(_elementIndicator, newPoint.Y);
            var color = Color;
            // For point (50, 25) on a 200 by 100 canvas this gives saturation 0.25 and brightness
            // (100 - 25) / 100 = 0.75. GetLuminance then turns that into 0.75 * 0.875 = 0.65625,
            // and Update reverses these same steps.
            var saturation = (float)(newPoint.X / _elementPadCanvas.ActualWidth);
            var luminance = GetLuminance((float)((_elementPadCanvas.ActualHeight - newPoint.Y) / _elementPadCanvas.ActualHeight), saturation);
            // The flag brackets the assignment so that the property-changed callback, which runs
            // inside SetValue, reaches Update and returns without moving the indicator placed
            // above.
            _updatingColor = true;
            Color = new C1HslColor(color.Hue, saturation, luminance);
            _updatingColor = false;
        }

        /// <summary>
        /// Inverse of GetLuminance. The factor falls from 1 at saturation 0 to 0.5 at saturation 1,
        /// so for saturations from 0 to 1 the divisor never drops below 0.5.
        /// </summary>
        private float GetBrightness(float saturation, float luminance)
        {
            return luminance / (1.0f - saturation * 0.5f);
        }

        /// <summary>
        /// Scales brightness by the same factor. At full saturation the pad's bottom-to-top range
        /// covers luminance 0 to 0.5, and at zero saturation it covers 0 to 1.
        /// </summary>
        private float GetLuminance(float brightness, float saturation)
        {
            return brightness * (1.0f - saturation * 0.5f);
        }


        /// <summary>ColorProperty property changed handler.</summary>
        /// <param name="d">C1SpectrumPad that changed its Color.</param>
        /// <param name="e">Dependency property changed event argument args.</param>
        private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // OnColorChanged runs first, so unless the pad itself is setting the color, the
            // indicator is already moved before any ColorChanged subscriber sees the new value.
            var control = d as C1SpectrumPad;
            var oldValue = (C1HslColor)e.OldValue;
            control.OnColorChanged(oldValue);
            if ((control.ColorChanged != null) && (control._throwColorChanged))
            {
                control.ColorChanged(control, new PropertyChangedEventArgs<C1HslColor>()
                {
                    OldValue = (C1HslColor)e.OldValue, NewValue = (C1HslColor)e.NewValue
                });
            }
        }
        #endregion callbacks

        #region template helpers
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var res = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, res, required, ref errors);
            return res as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion template helpers

        #region generated properties
        /// <summary>Identifies the <see cref="Color">Color</see> dependency property.</summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(C1HslColor), typeof(C1SpectrumPad), new PropertyMetadata(new C1HslColor(0, 0, 0, 0), new PropertyChangedCallback(OnColorPropertyChanged)));

        /// <summary>Gets or sets the color of the picker.</summary>
        public C1HslColor Color
        {
            get { return (C1HslColor)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        #endregion generated properties
        #endregion private methods
    }


    internal static class Helpers
    {
        /// <summary>
        /// Each extension casts a Point coordinate to int, which truncates toward zero, so 3.9
        /// becomes 3 and -3.9 becomes -3.
        /// </summary>
        internal static int X(this Point p)
        {
            return (int)p.X;
        }

        internal static int Y(this Point p)
        {
            return (int)p.Y;
        }
    }
}
