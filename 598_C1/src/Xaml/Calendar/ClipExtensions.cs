using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Provides extensibility for UIElement.Clip functionality.
  /// </summary>
  public class ClipExtensions : DependencyObject
  {
    /// <summary>
    /// Identifies the ClipToBounds attached property.
    /// </summary>
    public static readonly DependencyProperty ClipToBoundsProperty =
        DependencyProperty.RegisterAttached("ClipToBounds", typeof(bool), typeof(ClipExtensions), new PropertyMetadata(false, OnClipToBoundsChanged));

    /// <summary>
    /// Gets the value of the <see cref="UIElement"/>.ClipToBounds property for a given element.
    /// </summary>
    /// <param name="element">The element from which to read the property value.</param>
    /// <returns>The value of the ClipToBounds attached property.</returns>
    public static bool GetClipToBounds(FrameworkElement element)
    {
      return (bool)element.GetValue(ClipToBoundsProperty);
    }

    /// <summary>
    /// Sets the <see cref="UIElement"/>.ClipToBounds property for a given element.
    /// </summary>
    /// <param name="element">The element to which to write the property value.</param>
    /// <param name="value">The property value.</param>
    public static void SetClipToBounds(FrameworkElement element, bool value)
    {
      element.SetValue(ClipToBoundsProperty, value);
    }

    private static void OnClipToBoundsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      var element = obj as UIElement;
      if (element == null)
        return;

      // Only a true-to-false change clears the clip; any other change, even false-to-false,
      // re-applies it.
      if ((bool)e.OldValue && !((bool)e.NewValue))
      {
        // Unsetting the flag (just clear Clip so the new value is not applied)
        element.ClearValue(UIElement.ClipProperty);
        var frameworkElement = element as FrameworkElement;
        if (frameworkElement != null)
          frameworkElement.SizeChanged -= OnElementSizeChanged;
      }
      else
      {
        // Setting flag: apply new value
        SetClip(element);
        FrameworkElement element2 = (FrameworkElement)element;
        // One SizeChanged handler at most, removed when the flag is cleared. The cast throws for a
        // UIElement that is not a FrameworkElement.
        element2.SizeChanged -= OnElementSizeChanged;
        element2.SizeChanged += OnElementSizeChanged;
      }
    }

    private static void OnElementSizeChanged(object sender, SizeChangedEventArgs e)
    {
      SetClip((UIElement)sender);
    }

    private static void SetClip(UIElement element)
    {
      var clip = new RectangleGeometry();
      // RenderSize is zero before the first layout, so the initial clip is empty until SizeChanged
      // fires.
      clip.Rect = new Windows.Foundation.Rect(0, 0, element.RenderSize.Width, element.RenderSize.Height);
      element.Clip = clip;
    }
  }
}
