/*
 * Keeps a native iOS line marker in step with its Forms counterpart. The constructor binds the
 * Forms marker's properties onto the native marker and then listens for native position changes.
 * On each move the Forms position event is raised with the converted point. If the Forms marker
 * has content, that view is measured and laid out inside the parent chart for a moment, turned
 * into a native view of the same size, and set as the native marker's content.
 */
using C1.iOS.Chart.Interaction;
using C1.iOS.Core;
using C1.Xamarin.Forms.Core.Platform.iOS;
using CoreGraphics;
using System.Collections.Generic;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
    internal class LineMarkerManager
    {
        C1LineMarker nMarker;
        C1.Xamarin.Forms.Chart.Interaction.C1LineMarker xMarker;

        public LineMarkerManager(C1LineMarker nMarker, C1.Xamarin.Forms.Chart.Interaction.C1LineMarker xMarker)
        {
            this.nMarker = nMarker;
            this.xMarker = xMarker;

            // Bindings are set before the subscription, so the native marker already holds the
            // Forms values when position events start.
            BindingProperties();

            nMarker.PositionChanged += OnLineMarkerPositionChanged;
        }

        private void OnLineMarkerPositionChanged(object sender, PositionChangedArgs e)
        {
            // A marker that is not attached to a chart raises no Forms event and gets no content.
            if (nMarker != null && nMarker.ParentChart != null)
            {
                var point = XFlexChart.FromNative(e.Position);
                xMarker.InvokePositionChangedEvent(point);

                if (xMarker.Content != null)
                {
                    // Content has to be a View, or this cast throws.
                    var xView = (View)xMarker.Content;
                    var flex = xMarker.ParentChart;
                    // The view is added to the chart's children only long enough to measure it
                    // against the chart's size, then removed.
                    flex.Children.Add(xView);
                    var size = xView.Measure(flex.Width, flex.Height);
                    // The view is laid out at the origin at its requested size; for example, a
                    // request of 120 by 40 gives a 0,0,120,40 rectangle.
                    xView.Layout(new Rectangle(0, 0, size.Request.Width, size.Request.Height));
                    flex.Children.Remove(xView);

                    var nView = xView.ToNative();
                    // The native frame uses the same requested size, so it matches the Forms
                    // layout.
                    nView.Frame = new CGRect(0, 0, size.Request.Width, size.Request.Height);
                    nMarker.Content = nView;
                }
            }
        }

        void BindingProperties()
        {
            nMarker.SetBinding(C1LineMarker.XProperty, xMarker, x => x.X);
            nMarker.SetBinding(C1LineMarker.YProperty, xMarker, x => x.Y);
            nMarker.SetBinding(C1LineMarker.AlignmentProperty, xMarker, x => x.Alignment);
            nMarker.SetBinding(C1LineMarker.DragContentProperty, xMarker, x => x.DragContent);
            nMarker.SetBinding(C1LineMarker.DragLinesProperty, xMarker, x => x.DragLines);
            nMarker.SetBinding(C1LineMarker.DragThresholdProperty, xMarker, x => x.DragThreshold);
            nMarker.SetBinding(C1LineMarker.InteractionProperty, xMarker, x => x.Interaction);
            nMarker.SetBinding(C1LineMarker.LinesProperty, xMarker, x => x.Lines);
            nMarker.SetBinding(C1LineMarker.VerticalPositionProperty, xMarker, x => x.VerticalPosition);
            nMarker.SetBinding(C1LineMarker.HorizontalPositionProperty, xMarker, x => x.HorizontalPosition);
            // Both line styles pass through XChartStyle.ToNative, because the native marker takes
            // native style objects.
            nMarker.SetBinding(C1LineMarker.VerticalLineStyleProperty, xMarker, x => x.VerticalLineStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            nMarker.SetBinding(C1LineMarker.HorizontalLineStyleProperty, xMarker, x => x.HorizontalLineStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
        }
    }
}
