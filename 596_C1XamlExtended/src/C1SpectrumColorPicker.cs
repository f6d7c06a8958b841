/*
 * Combines a spectrum pad, a hue slider and an optional alpha slider into one Color property. The
 * working state is an HSL value plus an alpha byte. Part events write into that state, UpdateColor
 * pushes it into Color, and Update pushes it back out to every part. A Color set from outside
 * takes the reverse path: OnColorChanged rebuilds the HSL value and alpha from the new color, then
 * refreshes the parts. The _updatingColor flag makes OnColorChanged and Update do nothing while
 * UpdateColor is assigning, so values set through the parts are not replaced by a round trip
 * through RGB. That is why each handler calls Update only after UpdateColor has returned.
 */
using System;
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;


namespace C1.Xaml.Extended
{
    [TemplatePart(Name = "Pad", Type = typeof(C1SpectrumPad))]
    [TemplatePart(Name = "Hue", Type = typeof(Slider))]
    [TemplatePart(Name = "Alpha", Type = typeof(Slider))]
    public class C1SpectrumColorPicker : Control
    {
        #region static fields (2) 

        /// <summary>
        /// The default is fully transparent, with all channels at zero.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Windows.UI.Color), typeof(C1SpectrumColorPicker), new PropertyMetadata(Windows.UI.Color.FromArgb(0, 0, 0, 0), OnColorPropertyChanged));
        public static readonly DependencyProperty ShowAlphaChannelProperty = DependencyProperty.Register("ShowAlphaChannel", typeof(bool), typeof(C1SpectrumColorPicker), new PropertyMetadata(true));

        #endregion static fields 

        #region Fields (5)

        internal const string PadElementName = "Pad";
        internal const string HueElementName = "Hue";
        internal const string AlphaElementName = "Alpha";

        /// <summary>
        /// The HSL state shared by the pad, the hue slider and Color. The pad handler replaces it,
        /// and the hue handler changes only Hue.
        /// </summary>
        C1HslColor _hslColor = new C1HslColor();
        byte _alpha = 255;
        bool _throwColorChanged = true;


        /// <summary>
        /// True only while UpdateColor is assigning Color. It blocks OnColorChanged and Update from
        /// feeding that change back.
        /// </summary>
        bool _updatingColor = false;
        internal bool _isLoaded;

        internal C1SpectrumPad _elementPad;
        internal Slider _elementHue;
        internal Slider _elementAlpha;


        #endregion Fields 

        #region Initializing (4) 

        private void InitializePadPart()
        {
            // Reacts only to PropertyChangedEventArgs<C1HslColor> whose value actually changed. It
            // copies the pad's color, publishes it as Color, and then re-syncs the sliders.
            _elementPad.ColorChanged += (s, e) =>
            {
                var eNotifyPropertyChanged = e as PropertyChangedEventArgs<C1HslColor>;
                if (eNotifyPropertyChanged != null)
                {
                    if (!eNotifyPropertyChanged.NewValue.Equals(eNotifyPropertyChanged.OldValue))
                    {
                        this._hslColor = _elementPad.Color;
                        UpdateColor();
                        Update();
                    }
                }
            };
            // Each Initialize method ends with Update, so a part shows the current state as soon
            // as it is found.
            Update();
        }


        private void InitializeHuePart()
        {
            _elementHue.ValueChanged += (s, e) =>
            {
                // The slider value is taken directly as the hue, so its range comes from the
                // template.
                this._hslColor.Hue = (float)_elementHue.Value;
                UpdateColor();
                Update();
            };
            Update();
        }

        private void InitializeAlphaPart()
        {
            _elementAlpha.ValueChanged += (s, e) =>
            {
                // The alpha slider works on a 0 to 1 scale. A value of 0.5 gives
                // Math.Round(127.5), which is 128 because midpoints round to even. Update then
                // sets the slider to 128/255 ≈ 0.502. That raises this handler once more, and it
                // yields 128 again and settles.
                this._alpha = (byte)Math.Round(e.NewValue * 255, 0);
                UpdateColor();
                Update();
            };
            Update();
        }

        #endregion Initializing 

        #region Constructors and Init (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SpectrumColorPicker"/> class.
        /// </summary>
        public C1SpectrumColorPicker()
        {
            this.DefaultStyleKey = typeof(C1SpectrumColorPicker);
        }

        #endregion Constructors and Init 

        #region public events (1) 

        public event EventHandler<PropertyChangedEventArgs<Windows.UI.Color>> ColorChanged;

        #endregion public events 

        #region public properties (3) 

        public Windows.UI.Color Color
        {
            get { return (Windows.UI.Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            
            var ctl = d as C1SpectrumColorPicker;
            var oldValue = (Windows.UI.Color)e.OldValue;
            ctl.OnColorChanged(oldValue);

            // raise ColorChanged event
            if (ctl.ColorChanged != null && ctl._throwColorChanged)
            {
                ctl.ColorChanged(ctl, new PropertyChangedEventArgs<Windows.UI.Color>()
                {
                    OldValue = (Windows.UI.Color)e.OldValue,
                    NewValue = (Windows.UI.Color)e.NewValue
                });
            }
        }
        public bool ShowAlphaChannel
        {
            get { return (bool)GetValue(ShowAlphaChannelProperty); }
            set { SetValue(ShowAlphaChannelProperty, value); }
        }

        #endregion public properties 

        #region private methods (2) 

        void OnColorChanged(Windows.UI.Color oldValue)
        {
            if (!_updatingColor)
            {
                // The HSL value and alpha are rebuilt only for outside changes. Changes made by
                // UpdateColor already match them.
                _hslColor = new C1HslColor(Color);
                _alpha = Color.A;
                Update();
            }
        }

        private void Update()
        {
            if (!_updatingColor)
            {
                // A NaN hue leaves the hue slider where it is.
                if (_elementHue != null && !float.IsNaN(_hslColor.Hue))
                {
                    _elementHue.Value = _hslColor.Hue;
                }

                if (_elementPad != null)
                {
                    // The write into the pad happens only when the HSL values differ, because the
                    // pad's ColorChanged handler feeds back into this class.
                    if (!_elementPad.Color.Equals(_hslColor))
                    {
                        _elementPad.Color = _hslColor;
                    }
                }
                if (_elementAlpha != null)
                {
                    // This is the inverse of the alpha handler's scaling, so 255 becomes 1.0 and 0
                    // becomes 0.
                    _elementAlpha.Value = _alpha / 255d;
                    if (_elementAlpha.Background is GradientBrush)
                    {
                        (_elementAlpha.Background as GradientBrush).GradientStops[0].Color = Windows.UI.Color.FromArgb(255, Color.R, Color.G, Color.B);
                    }
                }
            }
        }

        private void UpdateColor()
        {
            _updatingColor = true;
            // The flag is reset right after the assignment, so Update calls made afterwards by the
            // part handlers run normally.
            this.Color = _hslColor.ToColor(_alpha);
            _updatingColor = false;
        }

        #endregion private methods 

        #region Overrides (1)

        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;


            // The pad and the hue slider are required parts, while the alpha slider is optional.
            // Each part that is found is wired and synced immediately.
            _elementPad = GetTemplateChild<C1SpectrumPad>("Pad", required: true, errors: ref errors);
            if (_elementPad != null)
            {
                InitializePadPart();
            }

            _elementHue = GetTemplateChild<Slider>("Hue", required: true, errors: ref errors);
            if (_elementHue != null)
            {
                InitializeHuePart();
            }

            _elementAlpha = GetTemplateChild<Slider>("Alpha", required: false, errors: ref errors);
            if (_elementAlpha != null)
            {
                InitializeAlphaPart();
            }


            // Any reported error marks the control as not loaded. It throws unless there is no
            // template or the control is in design mode.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (this.Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1SpectrumColorPicker.\nDetails: {0}", errors));
                }
            }
        }

        #endregion Overrides 

        #region Utilities (3) 

        /// <summary>
        /// Fetches a named template child, lets ApplyTemplateHelper record any problem in errors,
        /// and returns it as T. The result is null if it is missing or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Same check for an entry in the root element's Resources dictionary.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var item = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, item, required, ref errors);
            return item as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion Utilities 
    }
}
