/*
 * Provides a drag handle, hosted as the child of a Popup, for a text selection in a C1SsrsViewer.
 * When a manipulation starts, it records the popup's offset and the largest offsets that keep it
 * inside the viewer. Each delta moves the popup by the cumulative translation, clamped to those
 * limits, and notifies the viewer; on completion the viewer repositions its grippers. A mouse
 * press clears the viewer's selection instead.
 */
namespace C1.Xaml.SsrsViewer
{
  using System;
  using Windows.Foundation;
  using Windows.UI.Xaml;
  using Windows.UI.Xaml.Controls;
  using Windows.UI.Xaml.Controls.Primitives;
  using Windows.UI.Xaml.Input;

  public class SelectionGripper : Control
  {
    public static readonly DependencyProperty ViewerProperty = DependencyProperty.Register(nameof(Viewer), typeof(C1SsrsViewer), typeof(SelectionGripper), new PropertyMetadata(null));

    private double _startX;
    private double _startY;
    /// <summary>
    /// Maximum popup offsets, so the gripper stays fully inside the viewer. Example: with a viewer
    /// 800 wide and a gripper 40 wide, _hiX is 760.
    /// </summary>
    private double _hiX;
    private double _hiY;
    private bool _isSelStart;

    internal bool IsSelStart
    {
      get { return _isSelStart; }
      set { _isSelStart = value; }
    }

    public SelectionGripper()
    {
      DefaultStyleKey = typeof(SelectionGripper);
    }

    protected override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // Enables X/Y translation so that the manipulation overrides below are raised.
      ManipulationMode = ManipulationModes.TranslateX | ManipulationModes.TranslateY;
    }

    protected override void OnManipulationStarted(ManipulationStartedRoutedEventArgs e)
    {
      base.OnManipulationStarted(e);

      var popup = Parent as Popup;
      if (popup != null)
      {
        _startX = popup.HorizontalOffset;
        _startY = popup.VerticalOffset;
        _hiX = Viewer.ActualWidth - this.ActualWidth;
        _hiY = Viewer.ActualHeight - this.ActualHeight;
      }
    }

    protected override void OnManipulationDelta(ManipulationDeltaRoutedEventArgs e)
    {
      base.OnManipulationDelta(e);

      var popup = Parent as Popup;
      if (popup != null)
      {
        // Cumulative translation is measured from the drag start, so it is added to the recorded
        // start offset. Example: a start of 700 plus 100 gives 800, which is clamped to 760.
        var translation = e.Cumulative.Translation;
        popup.HorizontalOffset = Math.Max(0, Math.Min(_startX + translation.X, _hiX));
        popup.VerticalOffset = Math.Max(0, Math.Min(_startY + translation.Y, _hiY));
        // The viewer is told after every move so it can follow the gripper while dragging.
        Viewer.SelectionGripperMoved(this);
      }
    }

    protected override void OnManipulationCompleted(ManipulationCompletedRoutedEventArgs e)
    {
      base.OnManipulationCompleted(e);
      Viewer.UpdateGripperPositions();
    }

    protected override void OnPointerPressed(PointerRoutedEventArgs e)
    {
      base.OnPointerPressed(e);
      // Only mouse presses clear the selection; touch presses fall through to manipulation.
      if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
      {
        Viewer.ClearSelection();
      }
    }

    public C1SsrsViewer Viewer
    {
      get { return (C1SsrsViewer)GetValue(ViewerProperty); }
      set { SetValue(ViewerProperty, value); }
    }
  }
}
