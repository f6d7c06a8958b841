/*
 * A templated control lets the user choose a color on a spectrum picker, shows the candidate color
 * in a checkered preview, and commits it when the OK button is clicked or Enter is pressed.
 * OnApplyTemplate looks up the four named parts, subscribes to the spectrum's ColorChanged and the
 * button's Click, and then syncs the parts with SelectedColor. Setting SelectedColor pushes the
 * color into both the spectrum and the preview. A spectrum change updates only the preview, and
 * committing copies the preview brush's color back into SelectedColor. Shared flags hold off
 * updates until the template is loaded and block re-entrant updates.
 */
using System;
using System.Globalization;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Extended
{
    /// <summary>
    /// Each required part must be present in the template with the listed type, or OnApplyTemplate
    /// reports an error.
    /// </summary>
    [TemplatePart(Name = PreviewElementName, Type = typeof(C1CheckeredBorder))]
    [TemplatePart(Name = InputWebElementName, Type = typeof(C1HexColorBox))]
    [TemplatePart(Name = SpectrumElementName, Type = typeof(C1SpectrumColorPicker))]
    [TemplatePart(Name = OkButtonElementName, Type = typeof(Button))]
    public class C1AdvancedColorPickerPart : Control
    {
        #region Field
        internal const string PreviewElementName = "Preview";
        internal const string InputWebElementName = "InputWeb";
        internal const string SpectrumElementName = "Spectrum";
        internal const string OkButtonElementName = "OkButton";
        /// <summary>
        /// When false, a SelectedColor change still updates the spectrum and preview but does not
        /// raise SelectedColorChanged.
        /// </summary>
        private bool _throwSelectedColorChanged = true;
        /// <summary>
        /// Set while UpdatePad writes to the parts, so a nested UpdatePad call, such as one from a
        /// spectrum ColorChanged raised during that write, returns at once.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Stays false until every template part resolves, so UpdatePad does nothing before then. A
        /// SelectedColor set earlier is applied later by OnAfterApplyTemplate.
        /// </summary>
        internal bool _isLoaded;

        internal C1CheckeredBorder _elementPreview;
        internal C1HexColorBox _elementInputWeb;
        internal C1SpectrumColorPicker _elementSpectrum;
        internal Button _elementOkButton;

        #endregion Field

        #region Ctor
        public C1AdvancedColorPickerPart()
        {
            this.DefaultStyleKey = typeof(C1AdvancedColorPickerPart);
        }
        #endregion Ctor

        #region Static Methods
        /// <summary>
        /// Registers the dependency properties. Only SelectedColor has a change callback, and its
        /// default is Colors.Black.
        /// </summary>
        static C1AdvancedColorPickerPart()
        {
            SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(C1AdvancedColorPickerPart), new PropertyMetadata(Colors.Black, new PropertyChangedCallback(OnSelectedColorPropertyChanged)));

            ShowAlphaChannelProperty = DependencyProperty.Register("ShowAlphaChannel", typeof(bool), typeof(C1AdvancedColorPickerPart), new PropertyMetadata(true));

            MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1AdvancedColorPickerPart), null);

            PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1AdvancedColorPickerPart), null);

            FocusBrushProperty = DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1AdvancedColorPickerPart), null);

            InputBackgroundProperty = DependencyProperty.Register("InputBackground", typeof(Brush), typeof(C1AdvancedColorPickerPart), null);

            InputForegroundProperty = DependencyProperty.Register("InputForeground", typeof(Brush), typeof(C1AdvancedColorPickerPart), null);
        }
        #endregion Static Methods

        #region Events
        /// <summary>
        /// Raised after SelectedColor has been set from the preview, by either the OK button or the
        /// Enter key.
        /// </summary>
        public event EventHandler ColorPicked;

        #endregion Events

        #region Properties
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public static readonly DependencyProperty SelectedColorProperty;
        /// <summary>
        /// Raised from the SelectedColor property callback with the old and new colors, unless
        /// _throwSelectedColorChanged is false.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<Color>> SelectedColorChanged;

        public bool ShowAlphaChannel
        {
            get { return (bool)GetValue(ShowAlphaChannelProperty); }
            set { SetValue(ShowAlphaChannelProperty, value); }
        }

        public static readonly DependencyProperty ShowAlphaChannelProperty;

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public static readonly DependencyProperty MouseOverBrushProperty;

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        public static readonly DependencyProperty PressedBrushProperty;

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        public static readonly DependencyProperty FocusBrushProperty;

        public Brush InputBackground
        {
            get { return (Brush)GetValue(InputBackgroundProperty); }
            set { SetValue(InputBackgroundProperty, value); }
        }

        public static readonly DependencyProperty InputBackgroundProperty;

        public Brush InputForeground
        {
            get { return (Brush)GetValue(InputForegroundProperty); }
            set { SetValue(InputForegroundProperty, value); }
        } 

        public static readonly DependencyProperty InputForegroundProperty;
        #endregion Properties

        #region Overrides

        /// <summary>
        /// Looks up all the parts first and collects their errors in one string, then decides. On
        /// success it syncs the parts with the current color. On failure it clears _isLoaded so a
        /// later template application can retry.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;

            base.OnApplyTemplate();
            // Set before the lookups so it reads true during the part initializers. It is cleared
            // again below if any part failed.
            _isLoaded = true;

            // errors is passed by ref so that problems with all four parts accumulate in a single
            // message.
            _elementPreview = this.GetTemplateChild<C1CheckeredBorder>(PreviewElementName, true, ref errors);
            _elementInputWeb = this.GetTemplateChild<C1HexColorBox>(InputWebElementName, true, ref errors);

            if (_elementInputWeb != null)
            {
                InitializeInputWebPart();
            }

            _elementSpectrum = this.GetTemplateChild<C1SpectrumColorPicker>(SpectrumElementName, true, ref errors);
            if (_elementSpectrum != null)
            {
                InitializeSpectrumPart();
            }
            _elementOkButton = this.GetTemplateChild<Button>(OkButtonElementName, true, ref errors);
            if (_elementOkButton != null)
            {
                InitializeOkButtonPart();
            }
            if (!string.IsNullOrEmpty(errors))
            {
                // template is invalid retry next time
                _isLoaded = false;
                // With no template at all there is nothing to report, so the method returns
                // quietly with _isLoaded still false.
                if (this.Template == null)
                {
                    return;
                }
                // In the designer, a bad template leaves the control unloaded instead of throwing.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                                      "Template cannot be applied to C1AdvancedColorPickerPart.\nDetails: {0}",
                                                                      errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        #endregion Overrides

        #region Private Methods
        private void OnAfterApplyTemplate()
        {
            UpdatePad(this.SelectedColor, true, true, true, true);
            // handledEventsToo is true, so Enter commits the color even when a child such as the
            // hex input has already marked the KeyDown event handled.
            this.AddHandler(Control.KeyDownEvent, new KeyEventHandler(HandleKeyboard), true);
        }

        private void InitializeSpectrumPart()
        {
            // Only the spectrum drives the preview interactively; the other parts get no handler
            // here.
            _elementSpectrum.ColorChanged += new EventHandler<PropertyChangedEventArgs<Color>>(UpdatePadFromHSLVisual);
        }

        private void InitializeOkButtonPart()
        {
            _elementOkButton.Click += _elementOkButton_Click;
        }

        private void InitializeInputWebPart()
        {
        }

        /// <summary>
        /// Fired by the property callback. The new value is written to both the spectrum and the
        /// preview.
        /// </summary>
        private void OnSelectedColorChanged(Color oldValue)
        {
            UpdatePad(SelectedColor, true, true, true, true);
        }

        /// <summary>
        /// Skips events whose old and new colors are equal. It passes updatePad false, so the
        /// spectrum's own color is not written back to it.
        /// </summary>
        private void UpdatePadFromHSLVisual(object sender, EventArgs e)
        {
            PropertyChangedEventArgs<Color> args = e as PropertyChangedEventArgs<Color>;
            if (args != null)
            {
                if (!args.NewValue.Equals(args.OldValue))
                {
                    UpdatePad(_elementSpectrum.Color, true, true, false, true);
                }
            }
        }

        /// <summary>
        /// The preview brush, not the spectrum, supplies the committed color, so SelectedColor gets
        /// whatever UpdatePad last showed.
        /// </summary>
        private void _elementOkButton_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedColor = GetCurrentAdvancedColor();
            this.RaiseColorPicked();
        }

        /// <summary>
        /// Only Enter is handled. The key is marked handled only after SelectedColor has been set.
        /// </summary>
        private void HandleKeyboard(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                this.SelectedColor = GetCurrentAdvancedColor();
                e.Handled = true;
                this.RaiseColorPicked();
            }
        }

        private void RaiseColorPicked()
        {
            if (ColorPicked != null)
            {
                ColorPicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// The preview Background is always a SolidColorBrush created by UpdatePad once the
        /// template has loaded.
        /// </summary>
        private Color GetCurrentAdvancedColor()
        {
            SolidColorBrush previewBrush = _elementPreview.Background as SolidColorBrush;
            return previewBrush.Color;
        }

        /// <summary>
        /// Of the flags, only updatePad changes the outcome here: it decides whether the spectrum
        /// is written. The preview is refreshed on every loaded call. For example, if the spectrum
        /// moves from red to blue, the preview becomes blue and the spectrum is left alone.
        /// </summary>
        private void UpdatePad(Color color, bool updateRGB, bool updateHSLFields, bool updatePad, bool updateAlpha)
        {
            if (_isLoaded)
            {
                // Stops the loop that would start if writing the spectrum's Color raised
                // ColorChanged back into this method.
                if (_updating)
                {
                    return;
                }
                _updating = true;
                if (updatePad)
                {
                    _elementSpectrum.Color = color;
                }
                _elementPreview.Background = new SolidColorBrush(color);
                _updating = false;
            }
        }

        /// <summary>
        /// Static callback for the SelectedColor property. It first updates the parts, then raises
        /// SelectedColorChanged with the old and new values taken from the property change.
        /// </summary>
        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1AdvancedColorPickerPart aColorPicker = d as C1AdvancedColorPickerPart;
            Color oldSelectedColor = (Color)e.OldValue;
            aColorPicker.OnSelectedColorChanged(oldSelectedColor);
            if (aColorPicker.SelectedColorChanged != null && aColorPicker._throwSelectedColorChanged)
            {
                aColorPicker.SelectedColorChanged(aColorPicker, new PropertyChangedEventArgs<Color>() { OldValue = (Color)e.OldValue, NewValue = (Color)e.NewValue });
            }
        }
        #endregion private Methods

        #region ControlTemplate utilities
        /// <summary>
        /// Wraps the base GetTemplateChild, checks the found child against T and the required flag,
        /// and returns it cast to T, or null when it is absent or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            DependencyObject child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Reads a named entry from a root element's Resources and checks it the same way as a
        /// template part.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Storyboard shortcut for the generic resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
