/*
 * Links a spectrum pad, a hue slider and an optional alpha slider to one Color property. The
 * shared state lives in _hslColor and _alpha. A part event edits that state, UpdateColor writes
 * Color from it, and Update pushes it back out to every part found. A Color set from outside takes
 * the reverse path, with OnColorChanged rebuilding _hslColor and _alpha. The _updatingColor flag
 * is set only inside UpdateColor and stops the control's own writes to Color from feeding back
 * into that state.
 */
using System;
using System.ComponentModel;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Extended
{
    /// <summary>
    /// Represents a control that allows users to choose colors with different tools like a "spectrum" square in which 
    /// they can visually manage hue, saturation, and luminosity values of a color or a slider that can alter the hue 
    /// and an integrated alpha slider.
    /// </summary>
  [TemplatePart(Name = C1SpectrumColorPicker.PadElementName, Type = typeof(C1SpectrumPad))]
  [TemplatePart(Name = C1SpectrumColorPicker.HueElementName, Type = typeof(Slider))]
  [TemplatePart(Name = C1SpectrumColorPicker.AlphaElementName, Type = typeof(Slider))]
  public class C1SpectrumColorPicker : Control
  {
    /// <summary>
    /// Working color in HSL form; the pad and hue slider read and write it, and Color is derived
    /// from it with _alpha.
    /// </summary>
    private C1HslColor _hslColor;
    /// <summary>
    /// True only for the duration of UpdateColor's assignment to Color.
    /// </summary>
    private bool _updatingColor;
    internal bool _isLoaded;
    #region Pad

#pragma warning disable 109
    internal new C1SpectrumPad _elementPad = null;
#pragma warning restore 109
    internal const string PadElementName = "Pad";
    #endregion

    #region Hue

#pragma warning disable 109
    internal new Slider _elementHue = null;
#pragma warning restore 109
    internal const string HueElementName = "Hue";
    #endregion

    #region Alpha

#pragma warning disable 109
    internal new Slider _elementAlpha = null;
#pragma warning restore 109
    internal const string AlphaElementName = "Alpha";
    #endregion

    private void InitializePadPart()
    {
      // Null arguments and events whose old and new values are equal are ignored. Otherwise the
      // pad's color replaces the whole HSL state before Color is recomputed.
      _elementPad.ColorChanged += (s, e) =>
      {
        if (e != null)
          if (!e.NewValue.Equals(e.OldValue))
          {
            _hslColor = _elementPad.Color;
            UpdateColor();
            Update();
          }
      };
      // Pushes the current state to the parts found so far. Because Pad is set up before Hue, on
      // the first template the hue slider is still null here and is filled by InitializeHuePart.
      Update();
    }

    private void InitializeHuePart()
    {
      _elementHue.ValueChanged += (s, e) =>
      {
        // Only the hue is replaced; saturation and luminosity kept in _hslColor stay as they were.
        _hslColor.Hue = (float)_elementHue.Value;
        UpdateColor();
        Update();
      };
      Update();
    }

    private void InitializeAlphaPart()
    {
      _elementAlpha.ValueChanged += (s, e) =>
      {
        // The alpha slider works in 0..1. Example: 0.5 * 255 = 127.5, and Math.Round's default
        // to-even rounding gives 128.
        _alpha = (Byte)(Math.Round(e.NewValue * 255, 0));
        UpdateColor();
        Update();
      };
      Update();
    }

    private void OnColorChanged(Windows.UI.Color oldValue)
    {
      // Skipped during UpdateColor, so a Color the control computed itself does not overwrite
      // _hslColor and _alpha with a round-tripped value.
      if (!_updatingColor)
      {
        _hslColor = new C1HslColor(Color);
        _alpha = Color.A;
        Update();
      }
    }

    /// <summary>
    /// Does nothing while _updatingColor is set. The pad is written only when its color differs,
    /// and a NaN hue is never pushed into the hue slider.
    /// </summary>
    private void Update()
    {
      if (!_updatingColor)
      {
        if (_elementHue != null)
        {
          if (!float.IsNaN(_hslColor.Hue))
            _elementHue.Value = _hslColor.Hue;
        }
        if (_elementPad != null)
        {
          if (!_elementPad.Color.Equals(_hslColor))
            _elementPad.Color = _hslColor;
        }
        if (_elementAlpha != null)
        {
          // Example: _alpha 128 sets the slider to about 0.502.
          _elementAlpha.Value = _alpha / 255.0;
          // The first gradient stop is set to the current color made opaque, but only when the
          // alpha slider's background is a GradientBrush.
          if (_elementAlpha.Background is GradientBrush)
            (_elementAlpha.Background as GradientBrush).GradientStops[0].Color = Windows.UI.Color.FromArgb(255, Color.R, Color.G, Color.B);
        }
      }
    }

    /// <summary>
    /// The flag must be set before the assignment and cleared after it. Otherwise OnColorChanged
    /// would rebuild the HSL state from the computed color. Update is called afterwards by the part
    /// handlers, not from here.
    /// </summary>
    private void UpdateColor()
    {
      _updatingColor = true;
      Color = _hslColor.ToColor(_alpha);
      _updatingColor = false;
    }

    /// <summary>
    /// Gets or sets the control's color.
    /// </summary>
    public Windows.UI.Color Color
    {
      get { return (Windows.UI.Color)GetValue(ColorProperty); }
      set { SetValue(ColorProperty, value); }
    }

    /// <summary>
    /// Identifies the Color dependency property.
    /// </summary>
    public static readonly DependencyProperty ColorProperty =
        DependencyProperty.Register("Color",
            typeof(Windows.UI.Color),
            typeof(C1SpectrumColorPicker),
            new PropertyMetadata(Windows.UI.Color.FromArgb(0,0,0,0), OnColorPropertyChanged));

    /// <summary>
    /// Raised when the property <see cref="C1SpectrumColorPicker.Color"/> changed.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<Windows.UI.Color>> ColorChanged;

    private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var sender = d as C1SpectrumColorPicker;
      var oldValue = (Windows.UI.Color)e.OldValue;

      // State is synced before ColorChanged is raised, and the event fires only while
      // _throwColorChanged is true.
      sender.OnColorChanged(oldValue);
      if (sender.ColorChanged != null && sender._throwColorChanged)
      {
        sender.ColorChanged(sender, new PropertyChangedEventArgs<Windows.UI.Color> { OldValue = (Windows.UI.Color)e.OldValue, NewValue = (Windows.UI.Color)e.NewValue });
      }
    }

    /// <summary>
    /// Gets or sets whether the alpha channel is visible or not.
    /// </summary>
    public bool ShowAlphaChannel
    {
      get { return (bool)GetValue(ShowAlphaChannelProperty); }
      set { SetValue(ShowAlphaChannelProperty, value); }
    }

    /// <summary>
    /// Identifies the ShowAlphaChannel dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowAlphaChannelProperty =
        DependencyProperty.Register("ShowAlphaChannel",
            typeof(bool),
            typeof(C1SpectrumColorPicker),
            new PropertyMetadata(true));

    static C1SpectrumColorPicker()
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="C1SpectrumColorPicker"/> class.
    /// </summary>
    public C1SpectrumColorPicker()
    {
      DefaultStyleKey = typeof(C1SpectrumColorPicker);
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.In simplest terms, this means the method is called just before a UI element displays in an application. 
    /// </summary>
    protected override void OnApplyTemplate()
    {
      string errors = string.Empty;
      base.OnApplyTemplate();
      _isLoaded = true;

      #region Pad
      // Pad and Hue are requested as required and Alpha as optional. VerifyTemplateChild adds its
      // messages to errors. Any text in errors clears _isLoaded, and an exception is thrown when a
      // template is set and the control is not in design mode.
      _elementPad = GetTemplateChild<C1SpectrumPad>(C1SpectrumColorPicker.PadElementName, true, ref errors);
      if (_elementPad != null)
      {
        this.InitializePadPart();
      }
      #endregion
      #region Hue
      _elementHue = GetTemplateChild<Slider>(C1SpectrumColorPicker.HueElementName, true, ref errors);
      if (_elementHue != null)
      {
        this.InitializeHuePart();
      }
      #endregion
      #region Alpha
      _elementAlpha = GetTemplateChild<Slider>(C1SpectrumColorPicker.AlphaElementName, false, ref errors);
      if (_elementAlpha != null)
      {
        this.InitializeAlphaPart();
      }
      #endregion

      if (!string.IsNullOrEmpty(errors))
      {
        _isLoaded = false;
        if (Template == null)
          return;
        if (!PlatformIndependent.IsInDesignMode(this))
          throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1SpectrumColorPicker.\nDetails: {0}", errors));
      }
    }

    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      var templateChild = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
      return templateChild as T;
    }

    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
    {
        var templateChild = root.Resources[resourceName];
        ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, templateChild, required, ref errors);
        return templateChild as T;
    }

    /// <summary>
    /// Shortcut for fetching a Storyboard from an element's Resources by key.
    /// </summary>
    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }

    private byte _alpha = 255;
    private bool _throwColorChanged = true;
  }
}
