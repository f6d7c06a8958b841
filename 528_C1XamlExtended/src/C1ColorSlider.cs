using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using PointerRoutedEventArgs = Windows.UI.Xaml.Input.PointerRoutedEventArgs;
namespace C1.Xaml.Extended
{
    /// <summary>
    /// Represents a control that enables a user to select a color channel value from a range of values.
    /// </summary>
  [TemplatePart(Name = C1ColorSlider.TopTrackElementName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = C1ColorSlider.BottomTrackElementName, Type = typeof(FrameworkElement))]
  public class C1ColorSlider : Slider
  {
    internal bool _isLoaded;
    #region TopTrack

#pragma warning disable 109
    internal new FrameworkElement _elementTopTrack = null;
#pragma warning restore 109
    internal const string TopTrackElementName = "TopTrack";
    #endregion

    #region BottomTrack

#pragma warning disable 109
    internal new FrameworkElement _elementBottomTrack = null;
#pragma warning restore 109
    internal const string BottomTrackElementName = "BottomTrack";
    #endregion

    static C1ColorSlider()
    {
    }

    private void SetCustomDefaultValues()
    {
    }

    private void InitializeTopTrackPart()
    {
      // Registered on every template apply, so a part that is reused across applies gets one more
      // handler each time.
      _elementTopTrack.PointerPressed += MoveThumb;
    }

    private void InitializeBottomTrackPart()
    {
      _elementBottomTrack.PointerPressed += MoveThumb;
    }

    /// <summary>
    /// Maps the pointer's vertical position on the track to a value, with the bottom of the track
    /// as Minimum and the top as Maximum. Half the thumb height is taken off so the thumb's centre
    /// lands under the pointer.
    /// </summary>
    private void MoveThumb(object sender, PointerRoutedEventArgs e)
    {
      Point point = e.GetCurrentPoint(this).Position;
      Thumb verticalThumb = (Thumb)GetTemplateChild("VerticalThumb");
      // Example: ActualHeight 200, thumb 20, click at Y 50, Minimum 0, Maximum 100 gives 100 *
      // (200 - 50 - 10) / 180, about 77.8. The range (Maximum - Minimum) is scaled, so the result
      // follows the click position for any Minimum. The thumb is looked up by the name "VerticalThumb", so
      // the template must provide it.
      Value = Minimum + ((Maximum - Minimum) * (ActualHeight - point.Y - verticalThumb.ActualHeight/2) / (ActualHeight - verticalThumb.ActualHeight));
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="C1ColorSlider"/> class.
    /// </summary>
    public C1ColorSlider()
    {
      DefaultStyleKey = typeof(C1ColorSlider);
      SetCustomDefaultValues();
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.In simplest terms, this means the method is called just before a UI element displays in an application. 
    /// </summary>
    protected override void OnApplyTemplate()
    {
      string errors = string.Empty;
      base.OnApplyTemplate();
      _isLoaded = true;

      #region TopTrack
      // Both track parts are optional, so a template without them adds nothing to errors and the
      // slider falls back to plain Slider behaviour.
      _elementTopTrack = GetTemplateChild<FrameworkElement>(C1ColorSlider.TopTrackElementName, false, ref errors);
      if (_elementTopTrack != null)
      {
        this.InitializeTopTrackPart();
      }
      #endregion
      #region BottomTrack
      _elementBottomTrack = GetTemplateChild<FrameworkElement>(C1ColorSlider.BottomTrackElementName, false, ref errors);
      if (_elementBottomTrack != null)
      {
        this.InitializeBottomTrackPart();
      }
      #endregion

      // A failed template marks the control as not loaded. It throws only at run time; when
      // Template is null or in the designer, the failure is left silent.
      if (!string.IsNullOrEmpty(errors))
      {
        _isLoaded = false;
        if (Template == null)
          return;
        if (!PlatformIndependent.IsInDesignMode(this))
          throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1ColorSlider.\nDetails: {0}", errors));
      }
    }

    /// <summary>
    /// Reads a named part and records a type or presence problem in errors through the shared
    /// helper. It returns null when the element is missing or has the wrong type.
    /// </summary>
    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      var templateChild = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
      return templateChild as T;
    }

    /// <summary>
    /// Looks up a resource by key in the root's resource dictionary and records it in errors in the
    /// same way as a template part.
    /// </summary>
    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
    {
        var templateChild = root.Resources[resourceName];
        ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, templateChild, required, ref errors);
        return templateChild as T;
    }

    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }
  }
}
