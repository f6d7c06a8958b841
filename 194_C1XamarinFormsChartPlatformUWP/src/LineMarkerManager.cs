/*
 * Connects a native UWP line marker to its Xamarin.Forms counterpart. The constructor binds the
 * native marker's properties to the Xamarin.Forms marker and then listens for native position
 * changes. Each move is converted back to Xamarin.Forms coordinates and raised on the
 * Xamarin.Forms marker. When that marker has content, the content is converted to a native view
 * and given to the native marker.
 */
using C1.UWP.Chart.Interaction;
using C1.UWP.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using global::Xamarin.Forms.Platform.UWP;
using Size = Windows.Foundation.Size;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    internal class LineMarkerManager
    {
        private C1LineMarker nMarker;
        private C1.Xamarin.Forms.Chart.Interaction.C1LineMarker xMarker;

        /// <summary>
        /// Bindings are set up before the handler is attached, so the native marker already has the
        /// Xamarin.Forms values when the first position event can arrive.
        /// </summary>
        public LineMarkerManager(C1LineMarker nMarker, C1.Xamarin.Forms.Chart.Interaction.C1LineMarker xMarker)
        {
            this.nMarker = nMarker;
            this.xMarker = xMarker;

            BindingProperties();
            this.nMarker.PositionChanged += OnLineMarkerPositionChanged;
        }

        private void OnLineMarkerPositionChanged(object sender, PositionChangedArgs e)
        {
            // A marker not yet attached to a chart is ignored, so no event is raised and no
            // content is converted.
            if (nMarker == null || nMarker.ParentChart == null)
            {
                return;
            }
            var point = XFlexChart.FromNative(e.Position);
            // Xamarin.Forms listeners are notified before the content is rebuilt, so they can
            // update the content that is converted just below.
            xMarker.InvokePositionChangedEvent(point);

            if (xMarker.Content != null)
            {
                // Content is cast to VisualElement. The native view is rebuilt from it on each
                // position change and replaces the marker's previous content.
                var xContent = (global::Xamarin.Forms.VisualElement)xMarker.Content;
                var nChart = xMarker.ParentChart;
                var nContent = XView.ToNative(xContent, nChart);
                nMarker.Content = nContent;
            }
        }

        private void BindingProperties()
        {
            // Each native dependency property is bound to the matching Xamarin.Forms property by
            // lambda path.
            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.XProperty,
                xMarker, x => x.X);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.YProperty,
                xMarker, x => x.Y);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.AlignmentProperty,
                xMarker, x => x.Alignment);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.DragContentProperty,
                xMarker, x => x.DragContent);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.DragLinesProperty,
                xMarker, x => x.DragLines);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.DragThresholdProperty,
                xMarker, x => x.DragThreshold);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.InteractionProperty,
                xMarker, x => x.Interaction);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.LinesProperty,
                xMarker, x => x.Lines);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.VerticalPositionProperty,
                xMarker, x => x.VerticalPosition);

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.HorizontalPositionProperty,
                xMarker, x => x.HorizontalPosition);

            // Line styles are the only values here that need a converter, which turns a
            // Xamarin.Forms ChartStyle into a native style through XChartStyle.ToNative.
            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.VerticalLineStyleProperty,
                xMarker, x => x.VerticalLineStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));

            nMarker.SetBinding<C1.Xamarin.Forms.Chart.Interaction.C1LineMarker>(C1LineMarker.HorizontalLineStyleProperty,
                xMarker, x => x.HorizontalLineStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
        }
    }
}
