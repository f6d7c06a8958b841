using System.Windows;

namespace C1.WPF.Core
{
  /// <summary>
  /// Provides information about the scroll related event.
  /// </summary>
  internal abstract class C1ScrollEventArgs : GaldaZoEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="C1ScrollEventArgs"/> class.
    /// </summary>
    /// <param name="scrollHelper"></param>
    /// <param name="originalArgs"></param>
    /// <param name="pointerType"></param>
    internal C1ScrollEventArgs(C1ScrollHelper scrollHelper, RoutedEventArgs originalArgs,
        C1PointerDeviceType pointerType) : base(originalArgs, pointerType)
    {
      // Kept so handlers can reach the helper, for example to end the gesture early.
      this.ScrollHelper = scrollHelper;
    }

    /// <summary>
    /// Gets the scroll helper.
    /// </summary>
    internal C1ScrollHelper ScrollHelper { get; private set; }
  }

  /// <summary>
  /// Provides information about the pen, mouse, or touch device related event on scroll started event.
  /// </summary>
  internal class C1ScrollStartedEventArgs : C1ScrollEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="C1ScrollStartedEventArgs"/> class.
    /// </summary>
    /// <param name="helper"></param>
    /// <param name="originalArgs"></param>
    /// <param name="pointerType"></param>
    internal C1ScrollStartedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs,
        C1PointerDeviceType pointerType) : base(helper, originalArgs, pointerType)
    {
    }
  }

  /// <summary>
  /// Provides information about the pen, mouse, or touch device related event on scroll delta event.
  /// </summary>
  internal class C1ScrollDeltaEventArgs : C1ScrollEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="C1ScrollDeltaEventArgs"/> class.
    /// </summary>
    /// <param name="helper"></param>
    /// <param name="originalArgs"></param>
    /// <param name="pointerType"></param>
    /// <param name="deltaScroll"></param>
    /// <param name="cumulativeScroll"></param>
    internal C1ScrollDeltaEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs,
        C1PointerDeviceType pointerType, double deltaScroll, double cumulativeScroll) : base(helper, originalArgs, pointerType)
    {
      // DeltaScroll is this step's change; CumulativeScroll is the total reported so far in the
      // gesture.
      DeltaScroll = deltaScroll;
      CumulativeScroll = cumulativeScroll;
    }

    /// <summary>
    /// Gets the delta scroll amount.
    /// </summary>
    public double DeltaScroll { get; private set; }
    /// <summary>
    /// Gets the cumulative scroll amount.
    /// </summary>
    public double CumulativeScroll { get; private set; }

    /// <summary>
    /// Completes the scrolling
    /// </summary>
    public void Complete()
    {
      // Ends the gesture at once; the completed event carries the total reached so far, not the
      // wheel target, and no args.
      ScrollHelper.Complete();
    }
  }

  /// <summary>
  /// Provides information about the pen, mouse, or touch device related event on scroll completed event.
  /// </summary>
  internal class C1ScrollCompletedEventArgs : C1ScrollEventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="C1ScrollCompletedEventArgs"/> class.
    /// </summary>
    /// <param name="helper"></param>
    /// <param name="originalArgs"></param>
    /// <param name="pointerType"></param>
    /// <param name="cumulativeScroll"></param>
    internal C1ScrollCompletedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs,
        C1PointerDeviceType pointerType, double cumulativeScroll) : base(helper, originalArgs, pointerType)
    {
      // Total scroll reported in the gesture; in animated mode it can fall short of the summed
      // wheel deltas by up to about 0.3.
      CumulativeScroll = cumulativeScroll;
    }

    /// <summary>
    /// Gets the cumulative scroll amount.
    /// </summary>
    public double CumulativeScroll { get; private set; }
  }
}
