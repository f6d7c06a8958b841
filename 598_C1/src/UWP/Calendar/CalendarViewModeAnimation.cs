namespace C1.UWP.Calendar
{
  using System;
  using Windows.UI.Xaml;
  using Windows.UI.Xaml.Media.Animation;

  /// <summary>
  /// Specifies an animation mode for the <see cref="CalendarViewMode"/>.
  /// </summary>
  public enum CalendarViewModeAnimationMode
  {
    /// <summary>
    /// No animation is applied.
    /// </summary>
    None,

    /// <summary>
    /// One calendar view is zoomed out to disappear and other one is zoomed in to appear.
    /// </summary>
    ZoomOutIn,

    /// <summary>
    /// One calendar view is zoomed in to appear and other one is zoomed out to disappear.
    /// </summary>
    ZoomInOut,

    /// <summary>
    /// One calendar view is zoomed out to disappear and other one is zoomed in to appear in place.
    /// </summary>
    Zoom
  }

  /// <summary>
  /// Represents an animation effect for switching between <see cref="CalendarViewMode"/>.
  /// </summary>
  public class CalendarViewModeAnimation
  {
    /// <summary>
    /// Initializes a new instance of <see cref="CalendarViewModeAnimation"/> class with default values.
    /// </summary>
    public CalendarViewModeAnimation()
    {
      // With these values the exit view shrinks to 0.5 or grows to 2, and each half of a mode
      // change lasts 300 ms. ScaleFactor must stay positive because the zoom interpolates its
      // logarithm. AnimationMode is left at None, its default.
      this.ScaleFactor = 2;
      this.Duration = TimeSpan.FromMilliseconds(600);
      this.StartDelay = TimeSpan.FromMilliseconds(0);
      this.EasingIn = new PowerEase() { EasingMode = EasingMode.EaseInOut };
      this.EasingOut = new PowerEase() { EasingMode = EasingMode.EaseInOut };
    }

    /// <summary>
    /// Gets or sets a value that specifies how the animation is offset from the beginning of the enter view.
    /// </summary>
    public TimeSpan StartDelay { get; set; }

    /// <summary>
    /// Gets or sets a value that specifies the duration of the animation.
    /// </summary>
    public TimeSpan Duration { get; set; }

    /// <summary>
    /// Gets or sets an <see cref="Windows.UI.Xaml.Media.Animation.EasingFunctionBase"/> value that specifies the easing function to apply to the animation when hiding the exit calendar view.
    /// </summary>
    public EasingFunctionBase EasingIn { get; set; }

    /// <summary>
    /// Gets or sets an <see cref="Windows.UI.Xaml.Media.Animation.EasingFunctionBase"/> value that specifies the easing function to apply to the animation when displaying the enter calendar view.
    /// </summary>
    public EasingFunctionBase EasingOut { get; set; }

    /// <summary>
    /// Gets or sets a value that specifies the scale factor to apply when the animation mode is ZoomInOut or ZoomOutIn.
    /// </summary>
    public double ScaleFactor { get; set; }

    /// <summary>
    /// Gets or sets a <see cref="CalendarViewModeAnimationMode"/> value that specifies the animation mode.
    /// </summary>
    public CalendarViewModeAnimationMode AnimationMode { get; set; }
  }
}
