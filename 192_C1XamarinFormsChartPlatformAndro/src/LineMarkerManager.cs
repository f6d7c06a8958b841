/*
 * Keeps a native Android line marker in step with its Xamarin.Forms counterpart. The constructor
 * stores both markers and the parent renderer, binds the native marker's settings from the Forms
 * marker, and then subscribes to the native marker's PositionChanged event. When the native marker
 * moves, the handler converts the position to a Forms point, raises the Forms marker's position
 * event, and turns the Forms marker's Content into an Android view for the native marker to show.
 * Settings flow from Forms to native, and position flows from native to Forms.
 */
using C1.Android.Chart;
using C1.Android.Chart.Interaction;
using C1.Android.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AView = Android.Views.View;
using BindingMode = C1.Android.Core.BindingMode;
using IValueConverter = C1.Android.Core.IValueConverter;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    /// <summary>
    /// Each instance serves one native/Forms marker pair, which is fixed at construction.
    /// </summary>
    internal class LineMarkerManager
    {
        /// <summary>
        /// Native marker: it receives the bindings and raises the position events handled below.
        /// </summary>
        private C1.Android.Chart.Interaction.C1LineMarker nMarker;
        /// <summary>
        /// Forms marker: it is the source of every binding and the target of relayed position
        /// events.
        /// </summary>
        private C1.Xamarin.Forms.Chart.Interaction.C1LineMarker xMarker;
        /// <summary>
        /// Passed to ToNative when the Forms marker's Content is turned into an Android view.
        /// </summary>
        private IVisualElementRenderer _parentRenderer;

        public LineMarkerManager(IVisualElementRenderer parentRenderer, C1.Android.Chart.Interaction.C1LineMarker nMarker, C1.Xamarin.Forms.Chart.Interaction.C1LineMarker xMarker)
        {
            _parentRenderer = parentRenderer;
            this.nMarker = nMarker;
            this.xMarker = xMarker;
            // The Forms marker's settings are pushed onto the native marker before position events
            // are listened to.
            BindingProperties();

            this.nMarker.PositionChanged += OnLineMarkerPositionChanged;
        }

        private void OnLineMarkerPositionChanged(object sender, PositionChangedArgs e)
        {
            // Position events are ignored while the native marker is not attached to a chart.
            if (nMarker != null && nMarker.ParentChart != null)
            {
                // The native position is turned into a Forms Point so Forms subscribers get Forms
                // coordinates.
                Point newPoint = XFlexChart.FromNative(e.Position);
                xMarker.InvokePositionChangedEvent(newPoint);

                // Content is rebuilt on every position change. When it is null, the native marker
                // keeps whatever content it already had.
                if (xMarker.Content != null)
                {
                    // A direct cast, so Content of any type other than VisualElement throws
                    // InvalidCastException here.
                    VisualElement element = (VisualElement)xMarker.Content;
                    FlexChart parentChart = xMarker.ParentChart;

                    AView content = element.ToNative(_parentRenderer);
                    nMarker.Content = content;
                }
            }
        }

        /// <summary>
        /// The first ten bindings are one-way with no converter. The two line-style bindings use
        /// the overload without an explicit mode, and their converter turns a Forms ChartStyle into
        /// the native style.
        /// </summary>
        private void BindingProperties()
        {
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.XProperty, xMarker, x => x.X,
               default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.YProperty, xMarker, x => x.Y,
                default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.AlignmentProperty, xMarker, x => x.Alignment,
                default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.DragContentProperty, xMarker, x => x.DragContent,
                default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.DragLinesProperty, xMarker, x => x.DragLines,
                default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.DragThresholdProperty, xMarker, x => x.DragThreshold,
                default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.InteractionProperty, xMarker, x => x.Interaction,
                default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.LinesProperty, xMarker, x => x.Lines,
                default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.VerticalPositionProperty, xMarker, x => x.VerticalPosition,
                default(IValueConverter), true, BindingMode.OneWay
            );
            nMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.HorizontalPositionProperty, xMarker, x => x.HorizontalPosition,
                default(IValueConverter), true, BindingMode.OneWay
            );
            // The cast inside the converter needs the bound value to be a ChartStyle; a value of
            // any other type throws.
            nMarker.SetBinding(
                C1.Android.Chart.Interaction.C1LineMarker.VerticalLineStyleProperty,
                xMarker,
                x => x.VerticalLineStyle,
                new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value))
            );
            nMarker.SetBinding(
                C1.Android.Chart.Interaction.C1LineMarker.HorizontalLineStyleProperty,
                xMarker,
                x => x.HorizontalLineStyle,
                new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value))
            );
        }
    }
}
