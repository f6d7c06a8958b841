using System;
using System.ComponentModel;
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

namespace C1.Xaml.Extended
{
  public partial class C1AdvancedColorPickerPart : Control
  {
    private bool _throwSelectedColorChanged = true;

    #region SelectedColor

    /// <summary>
    /// Identifies the <see cref="SelectedColor"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
        "SelectedColor",
        typeof(Windows.UI.Color),
        typeof(C1AdvancedColorPickerPart),
        new PropertyMetadata(Colors.Black,
            new PropertyChangedCallback(OnSelectedColorPropertyChanged)));
    /// <summary>
    /// Gets or sets the selected color.
    /// </summary>
    /// <value>The selected color.</value>
    public Windows.UI.Color SelectedColor
    {
      get { return (Windows.UI.Color)GetValue(SelectedColorProperty); }
      set { SetValue(SelectedColorProperty, value); }
    }

    /// <summary>
    /// Occurs when the selected color has been changed.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<Windows.UI.Color>> SelectedColorChanged;
    /// <summary>
    /// Callback for every SelectedColor change, whether from code, binding, OK or Enter.
    /// </summary>
    private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The property is registered only on this type, so d is expected to be a
      // C1AdvancedColorPickerPart.
      C1AdvancedColorPickerPart ob = d as C1AdvancedColorPickerPart;
      Windows.UI.Color oldValue = (Windows.UI.Color)e.OldValue;

      // The pad is refreshed before listeners run, so a SelectedColorChanged handler reading the
      // preview sees the new color.
      ob.OnSelectedColorChanged(oldValue);
      // _throwSelectedColorChanged starts true and is never cleared in the code here, so the event
      // is raised whenever there are subscribers.
      if (ob.SelectedColorChanged != null && ob._throwSelectedColorChanged)
      {
        // Old and new values are passed so handlers can compare without tracking the previous
        // color themselves.
        ob.SelectedColorChanged(ob, new PropertyChangedEventArgs<Windows.UI.Color>()
        {
          OldValue = (Windows.UI.Color)e.OldValue,
          NewValue = (Windows.UI.Color)e.NewValue
        });
      }
    }

    #endregion SelectedColor

    #region ShowAlphaChannel

    /// <summary>
    /// Identifies the <see cref="ShowAlphaChannel"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowAlphaChannelProperty = DependencyProperty.Register(
        "ShowAlphaChannel",
        typeof(bool),
        typeof(C1AdvancedColorPickerPart),
        new PropertyMetadata(true));


    /// <summary>
    /// Gets or sets whether the alpha field should be shown. Default value is true.
    /// </summary>
    /// <value>True if yes, false otherwise.</value>
    public bool ShowAlphaChannel
    {
      get { return (bool)GetValue(ShowAlphaChannelProperty); }
      set { SetValue(ShowAlphaChannelProperty, value); }
    }

    #endregion ShowAlphaChannel
    #region MouseOverBrush

    /// <summary>
    /// Identifies the <see cref="MouseOverBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(
        "MouseOverBrush",
        typeof(Brush),
        typeof(C1AdvancedColorPickerPart),
        null);


    /// <summary>
    /// Gets or sets the background brush that will be used when the pointer is above an element.
    /// </summary>
    /// <value>The background brush.</value>
    public Brush MouseOverBrush
    {
      get { return (Brush)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    #endregion MouseOverBrush
    #region PressedBrush

    /// <summary>
    /// Identifies the <see cref="PressedBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register(
        "PressedBrush",
        typeof(Brush),
        typeof(C1AdvancedColorPickerPart),
        null);

    /// <summary>
    /// Gets or sets the background brush that will be used when an element is pressed.
    /// </summary>
    /// <value>The background brush.</value>
    public Brush PressedBrush
    {
      get { return (Brush)GetValue(PressedBrushProperty); }
      set { SetValue(PressedBrushProperty, value); }
    }

    #endregion PressedBrush
    #region FocusBrush

    /// <summary>
    /// Identifies the <see cref="FocusBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register(
        "FocusBrush",
        typeof(Brush),
        typeof(C1AdvancedColorPickerPart),
        null);


    /// <summary>
    /// Gets or sets the border brush that will be used when the control has focus.
    /// </summary>
    /// <value>The background brush.</value>
    public Windows.UI.Xaml.Media.Brush FocusBrush
    {
      get { return (Windows.UI.Xaml.Media.Brush)GetValue(FocusBrushProperty); }
      set { SetValue(FocusBrushProperty, value); }
    }

    #endregion FocusBrush

    #region InputBackground

    /// <summary>
    /// Identifies the <see cref="InputBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty InputBackgroundProperty = DependencyProperty.Register(
        "InputBackground",
        typeof(Brush),
        typeof(C1AdvancedColorPickerPart),
        null);


    /// <summary>
    /// Gets or sets the background brush on the input controls.
    /// </summary>
    /// <value>The background brush.</value>
    public Brush InputBackground
    {
      get { return (Brush)GetValue(InputBackgroundProperty); }
      set { SetValue(InputBackgroundProperty, value); }
    }

    #endregion InputBackground
    #region InputForeground

    /// <summary>
    /// Identifies the <see cref="InputForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty InputForegroundProperty = DependencyProperty.Register(
        "InputForeground",
        typeof(Brush),
        typeof(C1AdvancedColorPickerPart),
        null);

    /// <summary>
    /// Gets or sets the foreground brush on the input controls.
    /// </summary>
    /// <value>The foreground brush.</value>
    public Brush InputForeground
    {
      get { return (Brush)GetValue(InputForegroundProperty); }
      set { SetValue(InputForegroundProperty, value); }
    }

    #endregion InputForeground
  }
}
