using System;
using System.Windows;

namespace C1.WPF.Gauge
{
  partial class C1Gauge
  {
    #region IsMouseOver
    public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

    private bool _throwIsMouseOverChanged = true;

    /// <summary>
    /// The visual state is refreshed even when the event is suppressed or has no subscribers.
    /// </summary>
    private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1Gauge gauge = d as C1Gauge;

      if (gauge.IsMouseOverChanged != null && gauge._throwIsMouseOverChanged)
      {
        gauge.IsMouseOverChanged(gauge, new PropertyChangedEventArgs<bool>()
        {
          OldValue = (bool)e.OldValue,
          NewValue = (bool)e.NewValue,
        });
      }

      gauge.ChangeVisualStateCommon(true);
    }

    internal bool ForceMouseOver
    {
      get { return (bool)GetValue(ForceMouseOverProperty); }
      set { SetValue(ForceMouseOverProperty, value); }
    }

    /// <summary>
    /// This lets internal code hold the mouse-over look while the pointer is not over the control.
    /// Because it is checked in ChangeVisualStateCommon, any change to it refreshes the state.
    /// </summary>
    internal static readonly DependencyProperty ForceMouseOverProperty =
        DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1Gauge),
      new PropertyMetadata(OnForceMouseOverPropertyChanged));

    private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1Gauge gauge = d as C1Gauge;

      gauge.ChangeVisualStateCommon(true);

    }
    #endregion

    #region IsDefault Attached Property

    /// <summary>
    /// Gets a value indicating whether the element is the default button
    /// within its root element.
    /// </summary>
    /// <param name="element">Element that is defined as default.</param>
    /// <returns>True to define as default.</returns>
    public static bool GetIsDefault(DependencyObject element)
    {
      // A null element throws here, before the property store is touched.
      if (element == null)
        throw new ArgumentNullException("element");

      return (bool)element.GetValue(IsDefaultProperty);
    }

    /// <summary>
    /// Sets a value indicatingwhether the element is the default button
    /// within its root element.
    /// </summary>
    /// <param name="element">Element that is defined as default.</param>
    /// <param name="value">True to define as default.</param>
    public static void SetIsDefault(DependencyObject element, bool value)
    {
      if (element == null)
        throw new ArgumentNullException("element");

      element.SetValue(IsDefaultProperty, value);
    }

    /// <summary>
    /// Identifies the IsDefault attached property.
    /// </summary>
    public static readonly DependencyProperty IsDefaultProperty =
        DependencyProperty.RegisterAttached("IsDefault", typeof(bool), typeof(C1Gauge), new PropertyMetadata(OnIsDefaultPropertyChanged));

    private static void OnIsDefaultPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }
    #endregion
  }
}
