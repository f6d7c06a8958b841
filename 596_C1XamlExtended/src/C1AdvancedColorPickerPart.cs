/*
 * Lets the user compose a color in a spectrum picker, shows it in a preview border, and commits it
 * to SelectedColor when the OK button is clicked or Enter is pressed, then raises ColorPicked.
 * Spectrum changes flow through UpdatePadFromHSLVisual into UpdatePad, which repaints only the
 * preview. SelectedColor changes flow through OnSelectedColorChanged into UpdatePad, which also
 * pushes the color into the spectrum. The preview's background is the shared state, since
 * committing reads the color back from it. UpdatePad does nothing until the template parts have
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.System;

namespace C1.Xaml.Extended
{
  /// <summary>
  /// Represents the part of a <see cref="C1AdvancedColorPicker"/> control that allows the user to select a color.
  /// </summary>
  [TemplatePart(Name = PreviewElementName, Type = typeof(C1CheckeredBorder))]
  [TemplatePart(Name = SpectrumElementName, Type = typeof(C1SpectrumColorPicker))]
  [TemplatePart(Name = OkButtonElementName, Type = typeof(Button))]
  [TemplatePart(Name = InputWebElementName, Type = typeof(C1HexColorBox))]
  public partial class C1AdvancedColorPickerPart : Control
  {
    #region Constants

    /// <summary>
    /// Names the control template must give its parts; OnApplyTemplate looks each part up by these
    /// strings.
    /// </summary>
    internal const string PreviewElementName = "Preview";
    internal const string InputWebElementName = "InputWeb";
    internal const string SpectrumElementName = "Spectrum";
    internal const string OkButtonElementName = "OkButton";

    #endregion Constants

    #region Fields

    /// <summary>
    /// Backing delegate for ColorPicked, changed only through the add and remove accessors below.
    /// </summary>
    private EventHandler _colorPicked;
    // Avoids PropertyChanged loop
    private bool _updating;
    /// <summary>
    /// Set by OnApplyTemplate and left true only when every required part was found; UpdatePad does
    /// nothing while it is false.
    /// </summary>
    internal bool _isLoaded = false;

    // Elements
    internal C1CheckeredBorder _elementPreview;
    internal C1HexColorBox _elementInputWeb;
    internal C1SpectrumColorPicker _elementSpectrum;
    internal Button _elementOkButton;
    #endregion Fields

    #region Public Events

    /// <summary>
    /// Occurs when the color has been picked.
    /// </summary>
    public event EventHandler ColorPicked
    {
      // Reads the current delegate, combines it with the new handler and swaps the result in only
      // if no other thread changed the field meanwhile; otherwise the loop retries with the value
      // it found, so concurrent subscriptions are not lost.
      add
      {
        EventHandler handler = _colorPicked;
        EventHandler temp;
        do
        {
          temp = handler;
          EventHandler newHandler = (EventHandler)System.Delegate.Combine(temp, value);
          handler = Interlocked.CompareExchange<EventHandler>(ref _colorPicked, newHandler, temp);
        }
        while ((object)handler != (object)temp);
      }
      // Same retry loop as add, removing the handler instead; removing a handler that is not
      // subscribed leaves the list unchanged.
      remove
      {
        EventHandler handler = _colorPicked;
        EventHandler temp;
        do
        {
          temp = handler;
          EventHandler newHandler = (EventHandler)System.Delegate.Remove(temp, value);
          handler = Interlocked.CompareExchange<EventHandler>(ref _colorPicked, newHandler, temp);
        }
        while ((object)handler != (object)temp);
      }
    }

    #endregion Public Events

    #region Ctors

    /// <summary>
    /// Initializes a new instance of the <see cref="C1AdvancedColorPickerPart"/> class.
    /// </summary>
    public C1AdvancedColorPickerPart()
    {
      // Set the default style
      DefaultStyleKey = typeof(C1AdvancedColorPickerPart);
    }

    #endregion

    #region Template handling

    /// <summary>
    /// Runs only after all parts resolved. Syncs the spectrum and preview with the current
    /// SelectedColor, and listens for KeyDown with handledEventsToo set, so Enter commits even when
    /// an inner element has already marked the key handled.
    /// </summary>
    private void OnAfterApplyTemplate()
    {
      UpdatePad(this.SelectedColor, true, true, true, true);
      this.AddHandler(C1AdvancedColorPickerPart.KeyDownEvent,
          new KeyEventHandler(this.HandleKeyboard), true);
    }

    private void InitializeSpectrumPart()
    {
      _elementSpectrum.ColorChanged += new EventHandler<PropertyChangedEventArgs<Windows.UI.Color>>(this.UpdatePadFromHSLVisual);
    }

    private void InitializeOkButtonPart()
    {
      _elementOkButton.Click += new RoutedEventHandler(this._elementOkButton_Click);
    }

    private void InitializeInputWebPart()
    {

    }
    #endregion Template handling

    #region Event Handling and Raising

    /// <summary>
    /// Updates the pad with the new selected color.
    /// </summary>
    /// <param name="oldValue">The old color.</param>
    private void OnSelectedColorChanged(Windows.UI.Color oldValue)
    {
      UpdatePad(SelectedColor, updatePad: true, updateRGB: true, updateHSLFields: true, updateAlpha: true);
    }


    /// <summary>
    /// Called when the spectrum reports a change; args of another type, or equal old and new
    /// colors, are ignored. The preview is repainted from the spectrum's own Color, and updatePad
    /// is false so that color is not written back into the spectrum.
    /// </summary>
    private void UpdatePadFromHSLVisual(object sender, EventArgs e)
    {
      PropertyChangedEventArgs<Windows.UI.Color> args = e as PropertyChangedEventArgs<Windows.UI.Color>;
      if (args != null)
      {
        Windows.UI.Color newColor = (Windows.UI.Color)args.NewValue;
        Windows.UI.Color oldColor = (Windows.UI.Color)args.OldValue;
        if (!newColor.Equals(oldColor))
          UpdatePad(_elementSpectrum.Color, updateRGB: true, updateHSLFields: true, updatePad: false, updateAlpha: true);
      }
    }

    /// <summary>
    /// Commits the color shown in the preview as SelectedColor, which resyncs the spectrum through
    /// OnSelectedColorChanged, then notifies ColorPicked listeners.
    /// </summary>
    private void _elementOkButton_Click(object sender, RoutedEventArgs e)
    {
      SelectedColor = GetCurrentAdvancedColor();
      RaiseColorPicked();
    }

    private void HandleKeyboard(object sender, KeyRoutedEventArgs e)
    {
      VirtualKey key = e.Key;

      switch (key)
      {
        // Enter does the same as the OK button and marks the key handled; other keys pass through
        // untouched.
        case VirtualKey.Enter:
          SelectedColor = GetCurrentAdvancedColor();
          e.Handled = true;
          RaiseColorPicked();
          break;
      }
    }


    private void RaiseColorPicked()
    {
      // Copied to a local so a handler removed on another thread between the null check and the
      // call cannot lead to a null invocation.
      EventHandler handler = _colorPicked;
      if (handler != null)
      {
        handler(this, new EventArgs());
      }
    }
    /// <summary>
    /// Relies on the preview background being the SolidColorBrush that UpdatePad assigns, so it
    /// returns the color last shown there; before the template has loaded there is no preview to
    /// read.
    /// </summary>
    private Windows.UI.Color GetCurrentAdvancedColor()
    {
      Brush brush = _elementPreview.Background;
      SolidColorBrush solidBrush = brush as SolidColorBrush;
      Windows.UI.Color currentColor = solidBrush.Color;
      return currentColor;
    }
    #endregion Event Handling and Raising

    #region Private/internal functions and methods

    private void UpdatePad(Windows.UI.Color color, bool updateRGB, bool updateHSLFields, bool updatePad, bool updateAlpha)
    {
      if (_isLoaded)
      {
        // Reentrancy guard: if setting the spectrum's Color below raises its ColorChanged, the
        // nested call through UpdatePadFromHSLVisual returns here instead of looping.
        if (_updating)
          return;


        _updating = true;
        

        if (updatePad)
        {
            _elementSpectrum.Color = color;
        }

        // The preview is repainted on every call that gets past the guards, regardless of
        // updatePad.
        _elementPreview.Background = new SolidColorBrush(color);
        _updating = false;
      }
    }

    #endregion Private/internal functions and methods
  }
}
