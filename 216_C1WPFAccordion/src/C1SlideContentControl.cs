/*
 * Hosts content that can be shown partly along one axis. Slide scales the measured size in the
 * direction set by SlideDirection, and the arranged area is clipped while Slide is below 1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.Accordion
{
  public class C1SlideContentControl : ContentControl
  {
    public static readonly DependencyProperty SlideDirectionProperty = DependencyProperty.Register(
      "SlideDirection", typeof(ExpandDirection), typeof(C1SlideContentControl), new PropertyMetadata(default(ExpandDirection), (d, a) =>
      {
        (d as C1SlideContentControl).InvalidateMeasure();
      }));

    /// <summary>
    /// The default of 1 shows the full size. Each change invalidates measure, so animating Slide
    /// lays the control out again at every step.
    /// </summary>
    public static readonly DependencyProperty SlideProperty = DependencyProperty.Register(
      "Slide", typeof(double), typeof(C1SlideContentControl), new PropertyMetadata(1d, (d, a) =>
      {
        (d as C1SlideContentControl).InvalidateMeasure();
      }));

    public C1SlideContentControl()
    {
      HorizontalContentAlignment = HorizontalAlignment.Stretch;
      VerticalContentAlignment = VerticalAlignment.Stretch;
    }

    public ExpandDirection SlideDirection
    {
      get { return (ExpandDirection)GetValue(SlideDirectionProperty); }
      set { SetValue(SlideDirectionProperty, value); }
    }

    public double Slide
    {
      get { return (double)GetValue(SlideProperty); }
      set { SetValue(SlideProperty, value); }
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      if (GetVisualChild(0) is not ContentPresenter element)
      {
        return;
      }
      // Only when the first visual child of the template is a ContentPresenter does its Margin
      // follow this control's Padding.
      BindingEx.SetBinding(element, FrameworkElement.MarginProperty, this, "Padding", BindingMode.Default, null, true);
    }

    protected override Size MeasureOverride(Size availableSize)
    {
      var size = base.MeasureOverride(availableSize);
      // For example, content measuring 300 by 200 with SlideDirection Down and Slide 0.25 reports
      // 300 by 50. With Left or Right, the width would be scaled instead.
      return new Size(
        size.Width * (SlideDirection == ExpandDirection.Left || SlideDirection == ExpandDirection.Right ? Slide : 1),
        size.Height * (SlideDirection == ExpandDirection.Up || SlideDirection == ExpandDirection.Down ? Slide : 1));
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      finalSize = base.ArrangeOverride(finalSize);
      if (Slide < 1)
      {
        // Clipping to the arranged bounds hides the part of the content that falls outside the
        // reduced size.
        Clip = new RectangleGeometry()
        {
          Rect = new Rect(0, 0, finalSize.Width, finalSize.Height)
        };
      }
      else
      {
        Clip = null;
      }
      return finalSize;
    }
  }
}
