/*
 * Bridges a Xamarin.Forms FlexChart to the native UWP FlexChart: it builds the native chart,
 * copies series, axes, data labels and layers across, binds chart-level properties, and keeps both
 * sides in step through change handlers that run in each direction. CreateNativeElement must run
 * before InitializeNativeElement, because it creates the shared base renderer whose two view
 * caches this class reuses. Custom Forms views for axis labels, symbols and data labels are
 * created once per string key, added to the native layers canvas, and only repositioned on later
 * renders. A chart type change empties the native cache so those views are built again.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using C1.UWP.Chart;
using C1.UWP.Chart.Finance;
using C1.UWP.Core;
using Xamarin.Forms.Platform.UWP;
using System.Collections.Specialized;
using C1.UWP.Chart.Trendlines;
using Windows.UI.Xaml;
using System.Collections.Generic;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using Windows.Foundation;
using Point = Windows.Foundation.Point;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    /// <summary>
    /// Renderer pairing the Forms chart (XElement) with the native chart (NElement). Its series
    /// lists are kept at matching indexes, and most handlers rely on that to find the counterpart
    /// series.
    /// </summary>
    public class FlexChartRenderer : C1ViewRenderer<Chart.FlexChart, C1.UWP.Chart.FlexChart>
    {
        /// <summary>
        /// Native elements that AddViewToNaitive puts on the layers canvas, kept so
        /// OnFlexChartTypeChanged can take them off again.
        /// </summary>
        private List<FrameworkElement> NAxisLabels = new List<FrameworkElement>();
        private List<global::Xamarin.Forms.View> XFAxisLabels = new List<global::Xamarin.Forms.View>();

        private FlexChartBaseRenderer baseRenderer;

        internal LineMarkerManager lineMarkerManager;

        public static void Init()
        {
            C1.Xamarin.Forms.Core.Platform.UWP.C1CoreRenderer.Init();
        }

        /// <summary>
        /// These two caches are the base renderer's own dictionaries, assigned in
        /// CreateNativeElement, so entries added here are visible to the base renderer and the
        /// reverse.
        /// </summary>
        Dictionary<string, global::Xamarin.Forms.View> _XFlabelViewCache;
        Dictionary<string, FrameworkElement> _labelViewCache;

        /// <summary>
        /// Creates the base renderer before the native chart, so the cache fields are set by the
        /// time InitializeNativeElement and the label handlers use them.
        /// </summary>
        protected override C1.UWP.Chart.FlexChart CreateNativeElement()
        {
            baseRenderer = new FlexChartBaseRenderer();

            _XFlabelViewCache = baseRenderer._XFlabelViewCache;
            _labelViewCache = baseRenderer._labelViewCache;

            return new C1.UWP.Chart.FlexChart();
        }

        /// <summary>
        /// Builds the native state in order: first the base element, then series, axes, data label
        /// and layers. After that come the property bindings and event hookups that keep both sides
        /// in step.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            baseRenderer.InitializeBaseElement(this.NElement, this.XElement);

            InitFlexChartSeries(NElement, XElement);
            InitFlexChartAxis(NElement, XElement);
            InitFlexChartDataLabel(NElement, XElement);
            InitFlexChartLayers(NElement, XElement);

            // ChartType is nullable on the Forms side, so the converter receives a ChartType?
            // rather than a plain value.
            NElement.SetBinding<Chart.FlexChart>(
                C1.UWP.Chart.FlexChart.ChartTypeProperty,
                XElement,
                x => x.ChartType,
                new C1.UWP.Core.DelegateConverter(value =>
                {
                    return XFlexChart.ToNative((ChartType?)value);
                }));

            NElement.SetBinding<Chart.FlexChart>(
                C1.UWP.Chart.FlexChart.StackingProperty,
                XElement,
                x => x.Stacking,
                new C1.UWP.Core.DelegateConverter(value =>
                {
                    return XFlexChart.ToNative((ChartStackingType)value);
                }));

            NElement.SetBinding<Chart.FlexChart>(
                C1.UWP.Chart.FlexChart.RotatedProperty,
                XElement,
                x => x.Rotated);

            NElement.SetBinding<Chart.FlexChart>(
                C1.UWP.Chart.FlexChart.BindingXProperty,
                XElement,
                x => x.BindingX);

            NElement.SetBinding<Chart.FlexChart>(
                C1.UWP.Chart.FlexChart.PlotMarginProperty,
                XElement,
                x => x.PlotMargin,
                new C1.UWP.Core.DelegateConverter(value =>
                {
                    return XThickness.ToNative((global::Xamarin.Forms.Thickness)value);
                }));

            NElement.SetBinding<Chart.FlexChart>(
                C1.UWP.Chart.FlexChart.OptionsProperty,
                XElement,
                x => x.Options,
                new C1.UWP.Core.DelegateConverter(value =>
                {
                    // The options converter is given the native chart along with the value.
                    return XChartOptions.ToNative((ChartOptions)value, NElement);
                }));

            // Two-way binding: a selection made on the native chart flows back to the Forms
            // SelectedSeries, as OnSelectionChanged also does.
            NElement.SetBinding<Chart.FlexChart>(
                C1.UWP.Chart.FlexChart.SelectedSeriesProperty,
                XElement,
                x => x.SelectedSeries,
                new C1.UWP.Core.DelegateConverter(value =>
                {
                    return XSeries.ToNative((ChartSeries)value, NElement);
                }),
                useNativeDefaultValue: false,
                bindingMode: global::Windows.UI.Xaml.Data.BindingMode.TwoWay);

            NElement.SeriesVisibilityChanged += OnFlexChartSeriesVisibilityChanged;
            XElement.Series.CollectionChanged += OnFlexChartSeriesChanged;

            // Hit testing on the Forms chart converts the Forms point to a native point, runs the
            // native hit test, and wraps the result for the Forms chart.
            XElement.HitTestAction = new Func<global::Xamarin.Forms.Point, ChartHitTestInfo>(point =>
            {
                return XHitTestInfo.FromNative(NElement.HitTest(XFlexChart.ToNative(point)), XElement);
            });
            NElement.SelectionChanged += OnSelectionChanged;
            XElement.ChartTypeChanged += OnFlexChartTypeChanged;

			// Custom data label views are built only when a ContentTemplate exists. Without one
			// the native chart draws its own labels and the loading handler is never attached.
			if (XElement.DataLabel != null && XElement.DataLabel.ContentTemplate != null)
			{
				NElement.DataLabelsLoading += OnChartDataLabelsLoading;
				CreateChartXFCustomDataLabels();
			}
		}

        /// <summary>
        /// Detaches the handlers listed here, which were attached in InitializeNativeElement and
        /// the Init helpers, and unsubscribes each current series.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            baseRenderer.FinalizeBaseElement(this.NElement, this.XElement);

            NElement.SeriesVisibilityChanged -= OnFlexChartSeriesVisibilityChanged;
            XElement.Series.CollectionChanged -= OnFlexChartSeriesChanged;
            XElement.AxisX.PropertyChanged -= OnAxisPropertyChanged;
            XElement.AxisY.PropertyChanged -= OnAxisPropertyChanged;
            NElement.AxisX.NAxisPropertyChanging -= OnNativeAxisPropertyChanging;
            NElement.AxisY.NAxisPropertyChanging -= OnNativeAxisPropertyChanging;
            XElement.DataLabel.PropertyChanged -= OnDataLabelPropertyChanged;
            XElement.DataLabel.Style.PropertyChanged -= DataLabel_Style_PropertyChanged;
            XElement.DataLabel.BorderStyle.PropertyChanged -= DataLabel_BorderStyle_PropertyChanged;
            NElement.SelectionChanged -= OnSelectionChanged;
            foreach (var serie in XElement.Series)
            {
                serie.PropertyChanged -= OnSeriesPropertyChanged;
            }
        }

        /// <summary>
        /// Creates the templated data label views one series at a time. Each series uses its own
        /// ItemsSource when it has one and falls back to the chart's ItemsSource when it does not;
        /// the series index i is passed along to form the cache keys.
        /// </summary>
        private void CreateChartXFCustomDataLabels()
        {
            for (int i = 0; i < NElement.Series.Count; i++)
            {
                var itemSource = NElement.Series[i].ItemsSource as System.Collections.IEnumerable;
                if (itemSource == null)
                    itemSource = NElement.ItemsSource as System.Collections.IEnumerable;
                baseRenderer.CreateXFCustomDataLabels(XElement, XElement.DataLabel.ContentTemplate, itemSource, i);
            }
        }
        /// <summary>
        /// Cache key shared by the handlers below. AddViewToNaitive reads it when caching, so every
        /// caller must set it immediately before the call.
        /// </summary>
        string labelKey;
        /// <summary>
        /// Handles only points whose view already sits in the Forms cache under a key such as
        /// "0datalabel3" (series 0, point 3). Points without a cached view are left unhandled here.
        /// </summary>
        private void OnChartDataLabelsLoading(object sender, C1.UWP.Chart.DataLabelLoadingEventArgs e)
        {
            labelKey = e.DataPoint.SeriesIndex + "datalabel" + e.DataPoint.PointIndex;
            global::Xamarin.Forms.View labelView = null;
            if (_XFlabelViewCache.ContainsKey(labelKey))
            {
                labelView = _XFlabelViewCache[labelKey];
                // Y in this context carries the bubble size, not the Y value; the Y value is
                // exposed as Value.
                labelView.BindingContext = new
                {
                    Value = e.DataPoint.ValueY,
                    X = e.DataPoint.ValueX,
                    Name = e.DataPoint.SeriesName,
                    Id = e.DataPoint.PointIndex,
                    Y = e.DataPoint.BubbleSize
                };
                baseRenderer.OnDataLabelsLoading(XElement, NElement, e, labelView, labelKey);
            }
        }
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Converts the native selection into the matching Forms series, which may be null.
            var XSeries = Chart.XSeries.FromNative(NElement.SelectedSeries, XElement);
            // Assigns only when one side is null or the series names differ, so two series with
            // equal names count as the same selection and no reassignment happens.
            if (XElement.SelectedSeries == null || XSeries == null || !string.Equals(XElement.SelectedSeries.SeriesName, XSeries.SeriesName))
            {
                XElement.SelectedSeries = XSeries;
            }
        }

        /// <summary>
        /// Rebuilds the native series list from scratch in Forms order, which sets up the index
        /// correspondence the other handlers rely on.
        /// </summary>
        private void InitFlexChartSeries(C1.UWP.Chart.FlexChart NChart, FlexChart XChart)
        {
            if (NChart == null || XChart == null)
                return;

            NChart.Series.Clear();
            foreach (ChartSeries series in XChart.Series)
            {
                series.Chart = XChart;
                var NSeries = Chart.XSeries.ToNative(series, NChart);
                NChart.Series.Add(NSeries);
                SubscribeSeries(series, NSeries);
            }
        }

        /// <summary>
        /// Subscribes to a series' property changes and its native series' symbol events; used by
        /// InitFlexChartSeries and when series are added.
        /// </summary>
        private void SubscribeSeries(ChartSeries series, C1.UWP.Chart.ChartSeries NSeries)
        {
            series.PropertyChanged += OnSeriesPropertyChanged;
            // Symbol events are attached only when the series reports handlers for them, so plain
            // series skip the per-symbol callbacks.
            if (series.GetSymbolRendering())
                NSeries.SymbolRendering += OnSymbolRendering;
            if (series.GetSymbolRendered())
                NSeries.SymbolRendered += OnSymbolRendered;
        }

        /// <summary>
        /// Looks up the native series at the same index as the Forms sender and forwards only the
        /// name of the changed property.
        /// </summary>
        private void OnSeriesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ChartSeries XSeries = sender as ChartSeries;
            var index = XElement.Series.IndexOf(XSeries);
            Chart.XSeries.SeriesPropertyChanged(NElement.Series[index], XSeries, e.PropertyName, NElement);
        }

        /// <summary>
        /// Rebuilds the native layers in Forms order. Each layer converter receives this renderer
        /// as well as the native chart.
        /// </summary>
        private void InitFlexChartLayers(C1.UWP.Chart.FlexChart NChart, FlexChart XChart)
        {
            if (NChart == null || XChart == null)
                return;

            NChart.Layers.Clear();
            foreach (IChartLayer layer in XChart.Layers)
            {
                var NLayer = XChartLayer.ToNative(layer, this, NChart);
                NChart.Layers.Add(NLayer);
            }
        }

        private void OnLayerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IChartLayer XLayer = sender as IChartLayer;
            var index = XElement.Layers.IndexOf(XLayer);
            var ngLayer = NElement.Layers[index];
        }

        /// <summary>
        /// Converts both axes, then wires changes in both directions: native axis changes flow up
        /// to the Forms axes, and Forms axis changes flow down to the native axes.
        /// </summary>
        private void InitFlexChartAxis(C1.UWP.Chart.FlexChart NChart, FlexChart XChart)
        {
            if (NChart == null || XChart == null)
                return;

            NChart.AxisX = XAxis.ToNative(XChart.AxisX, NChart);
            NChart.AxisY = XAxis.ToNative(XChart.AxisY, NChart);

            NChart.AxisX.NAxisPropertyChanging += OnNativeAxisPropertyChanging;
            NChart.AxisY.NAxisPropertyChanging += OnNativeAxisPropertyChanging;

            XChart.AxisX.PropertyChanged += OnAxisPropertyChanged;
            XChart.AxisY.PropertyChanged += OnAxisPropertyChanged;

            // The label-loading handler goes on every axis the native chart reports, not just
            // AxisX and AxisY.
            var axes = ((C1.UWP.Chart.IChart)NChart).GetAxes();
            for (int j = 0; j < axes.Count; j++)
            {
                ((C1.UWP.Chart.ChartAxis)axes[j]).LabelLoading += OnAxisLabelLoading;
            }

            // Scroll requests made on the Forms axes are forwarded to the native axes, with one
            // action for numeric positions and one for DateTime positions.
            XChart.AxisX.ScrollToDataAction = new Action<double, AxisScrollPosition>((value, position) =>
            {
                NChart.AxisX.ScrollTo(value, XFlexChart.ToNative(position));
            });

            XChart.AxisY.ScrollToDataAction = new Action<double, AxisScrollPosition>((value, position) =>
            {
                NChart.AxisY.ScrollTo(value, XFlexChart.ToNative(position));
            });

            XChart.AxisX.ScrollToDateTimeAction = new Action<DateTime, AxisScrollPosition>((value, position) =>
            {
                NChart.AxisX.ScrollTo(value, XFlexChart.ToNative(position));
            });

            XChart.AxisY.ScrollToDateTimeAction = new Action<DateTime, AxisScrollPosition>((value, position) =>
            {
                NChart.AxisY.ScrollTo(value, XFlexChart.ToNative(position));
            });
        }

        /// <summary>
        /// Copies the native axis's Scale, ScrollPosition and DisplayedRange onto the Forms axis of
        /// the same type. Axis types other than X and Y are ignored.
        /// </summary>
        private void OnNativeAxisPropertyChanging(object sender, EventArgs e)
        {
            C1.UWP.Chart.ChartAxis NAxis = (C1.UWP.Chart.ChartAxis)sender;
            if (NAxis != null && XElement != null)
            {
                if (NAxis.AxisType == C1.UWP.Chart.AxisType.X)
                {
                    XElement.AxisX.Scale = NAxis.Scale;
                    XElement.AxisX.ScrollPosition = NAxis.ScrollPosition;
                    XElement.AxisX.DisplayedRange = NAxis.DisplayedRange;
                }
                if (NAxis.AxisType == C1.UWP.Chart.AxisType.Y)
                {
                    XElement.AxisY.Scale = NAxis.Scale;
                    XElement.AxisY.ScrollPosition = NAxis.ScrollPosition;
                    XElement.AxisY.DisplayedRange = NAxis.DisplayedRange;
                }
            }
        }

        /// <summary>
        /// Offers each native axis label to the Forms axis as a placeholder Grid. The label counts
        /// as custom only when the Forms handler returns true and has also replaced the placeholder
        /// with a view of its own.
        /// </summary>
        private void OnAxisLabelLoading(object sender, C1.UWP.Chart.RenderLabelLoadingEventArgs e)
        {
        	((C1.UWP.Chart.ChartAxis)sender).IsNative = false;

            Rect nRect = new Rect();
            nRect = e.Rect;
            Rectangle rect = new Rectangle(nRect.Left, nRect.Top, nRect.Width, nRect.Height);

            global::Xamarin.Forms.View tView = new Grid();
            // Finds the Forms axis by the native axis's position in the native axes list, which
            // assumes both charts list their axes in the same order.
            var selection = ((C1.UWP.Chart.IChart)NElement).GetAxes().IndexOf(sender as C1.UWP.Chart.ChartAxis);
            var axis = ((IChart)XElement).GetAxes().ElementAt(selection) as ChartAxis;
            RenderLabelLoadingEventArgs args = new RenderLabelLoadingEventArgs(null, e.Value, e.LabelString, rect, axis,e.Index);
            args.Label = tView;
            if (axis.OnAxisLabelLoading(args) && args.Label != tView)
            {
                ((C1.UWP.Chart.ChartAxis)sender).IsXFCustom = true;
                var labelView = args.Label;

                var labelSize = new Windows.Foundation.Size();
                // Only a Forms Label gets measured, using its text. Any other view keeps a zero
                // size and falls back to the native label rectangle.
                if (labelView is global::Xamarin.Forms.Label)
                {
                    labelSize = e.Engine.MeasureString(((global::Xamarin.Forms.Label)labelView).Text);
                }

                var tWidth = labelSize.Width > 0 ? labelSize.Width : e.Rect.Width;
                var tHeight = labelSize.Height > 0 ? labelSize.Height : e.Rect.Height;
                var tLeft = e.Rect.Left;
                var tTop = e.Rect.Top;

                // A label wider than its rectangle is shifted left by the overflow plus 7.
                // Example: left 100, rect width 40, measured width 60 gives 100 - (20 + 7) = 73.
                // If that goes negative, 7 is added back, so left 10 becomes -17 and then -10.
                var delta = 7;
                if (labelSize.Width > e.Rect.Width)
                {
                    tLeft -= ((labelSize.Width - e.Rect.Width) + delta);
                }
                if (tLeft < 0)
                {
                    tLeft += delta;
                }

                // The key looks like "1:4" for axis 1, label 4. A view is created only when
                // neither cache has the key; when only the native cache has it, the existing
                // element is moved instead. A key in the Forms cache is left alone.
                labelKey = selection + ":" + e.Index;
                if (!_labelViewCache.ContainsKey(labelKey) && !_XFlabelViewCache.ContainsKey(labelKey))
                {
                    if (labelView != tView)
                    {
                        AddViewToNaitive(labelView, tLeft, tTop, tWidth, tHeight, (C1.UWP.Core.RenderEngine)e.Engine);
                    }
                }
                else if (!_XFlabelViewCache.ContainsKey(labelKey) && _labelViewCache.ContainsKey(labelKey))
                {
                    var labelElement = _labelViewCache[labelKey];
                    baseRenderer.SetNativeView(labelElement, (C1.UWP.Core.RenderEngine)e.Engine, tLeft, tTop, tWidth, tHeight);
                }
            }
        }

        /// <summary>
        /// Lays out the Forms view, converts it to a native element, and places it through the base
        /// renderer. The element is then cached under the current labelKey, tracked for removal,
        /// and added to the native layers canvas. The key must not already be in the cache.
        /// </summary>
        private void AddViewToNaitive(global::Xamarin.Forms.View xView, double left, double top, double width, double height, C1.UWP.Core.RenderEngine engine)
        {
            xView.Layout(new Rectangle(left, top, width, height));
            FrameworkElement viewElement = XView.ToNative(xView);
            baseRenderer.SetNativeView(viewElement, engine, left, top, width, height);
            _labelViewCache.Add(labelKey, viewElement);
            NAxisLabels.Add(viewElement);
            NElement._layersCanvas.Children.Add(viewElement);
        }

        /// <summary>
        /// Finds the Forms series by the sender's native index and passes the rendered point and
        /// size to it.
        /// </summary>
        private void OnSymbolRendered(object sender, C1.UWP.Chart.RenderSymbolEventArgs e)
        {
            var seriesIndex = NElement.Series.IndexOf(sender as C1.UWP.Chart.ChartSeries);
            ChartSeries ser = XElement.Series[seriesIndex];
            var args = new RenderSymbolEventArgs(null, ser, e.Index, new global::Xamarin.Forms.Point(e.Point.X, e.Point.Y), new global::Xamarin.Forms.Size(e.Size.Width, e.Size.Height));
            ((IChartSeries)ser).OnSymbolRendered(args);
        }

        /// <summary>
        /// First gives the Forms series a chance to handle the symbol, using a fresh placeholder
        /// PlotElement. If the series declines, the native symbol draws unchanged. Otherwise, a
        /// replaced PlotElement is drawn as a custom Forms view, and an untouched one means its
        /// style values are applied to the render engine.
        /// </summary>
        private void OnSymbolRendering(object sender, C1.UWP.Chart.RenderSymbolEventArgs e)
        {
            var seriesIndex = NElement.Series.IndexOf(sender as C1.UWP.Chart.ChartSeries);
            var ser = XElement.Series[seriesIndex];
            ChartSeries series = ser;
            var defaultSymbolSize = new ChartPlotElement();
            var args = new RenderSymbolEventArgs(null, series, e.Index, new global::Xamarin.Forms.Point(e.Point.X, e.Point.Y), new global::Xamarin.Forms.Size(e.Size.Width, e.Size.Height));
            args.PlotElement = defaultSymbolSize;
            if (!((IChartSeries)series).OnSymbolRendering(args))
            {
                return;
            }
            // Passes cancellation through to the native event, so a cancelled symbol is not drawn.
            e.Cancel = args.Cancel;
            if (e.Cancel)
            {
                return;
            }
            var newSymbol = args.PlotElement;
            var engine = (C1.UWP.Core.RenderEngine)e.Engine;

            //plot symbol as custom XF View
            if (args.PlotElement != defaultSymbolSize)
            {
                // A series without its own chart type uses the chart's type.
                ChartType cType;
                if (!series.ChartType.HasValue)
                    cType = XElement.ChartType;
                else
                    cType = series.ChartType.Value;
                
                // The custom view is shifted up and left by half its own size, so it is centred on
                // the point. Column, Bar and Tornado use 0, which places its corner at the
                // computed position. Example: point (100, 50), native size 10x10 and view 20x20
                // give pLeft 95, pTop 50, and then a final position of (85, 40).
                float rateForSymbolSize = 0.5f;
                if (cType == ChartType.Column || cType == ChartType.Bar || cType == ChartType.Tornado)
                {
                    rateForSymbolSize = 0;
                }

                // fire event OnSymbolRendering to plot custom XF View
                args.PlotElement = defaultSymbolSize;

                double width = e.Size.Width;
                double height = e.Size.Height;

                // base on the XF Custom View's size setting
                double pLeft = (e.Point.X - (e.Size.Width / 2));
                double pTop = ((e.Point.Y + ((e.Size.Height - e.Size.Width) / 2)));
                // When the view requests a width or height, both requested values replace the
                // native symbol size.
                if (newSymbol.Content.WidthRequest > 0 || newSymbol.Content.HeightRequest > 0)
                {
                    width = newSymbol.Content.WidthRequest;
                    height = newSymbol.Content.HeightRequest;
                }

                labelKey = seriesIndex + "symbol" + e.Index;
                // Same create-once, reposition-after pattern as the axis labels. The key has the
                // form "seriesIndexsymbolpointIndex", apart from the axis labels' keys.
                if (!_labelViewCache.ContainsKey(labelKey) && !_XFlabelViewCache.ContainsKey(labelKey))
                {
                    args.PlotElement = defaultSymbolSize;
                    ((IChartSeries)series).OnSymbolRendering(args);
                    if (newSymbol != defaultSymbolSize)
                    {
                        AddViewToNaitive(newSymbol.Content, pLeft-width* rateForSymbolSize, pTop - height* rateForSymbolSize, width, height, engine);
                    }
                }
                else if (!_XFlabelViewCache.ContainsKey(labelKey) && _labelViewCache.ContainsKey(labelKey))
                {
                    var labelElement = _labelViewCache[labelKey];
                    baseRenderer.SetNativeView(labelElement, engine, pLeft-width* rateForSymbolSize, pTop - height* rateForSymbolSize, width, height);
                }

            }
            else
            {
                // The series' default style is the baseline. An override is applied only when it
                // is set and differs from that baseline.
                var defaultstyle = ((C1.UWP.Chart.IStyleProvider)(C1.UWP.Chart.IChartSeries)sender).GetStyle(null);
                // Only a positive size overrides; the cast truncates it, so 7.8 becomes 7.
                if (args.SymbolSize > 0)
                {
                    e.SymbolSize = (int)args.SymbolSize;
                }

                if (newSymbol.Content.BackgroundColor != Color.Default && !XColor.ToNative(newSymbol.Content.BackgroundColor).Equals(defaultstyle.Fill))
                    engine.SetFill(XColor.ToNative(newSymbol.Content.BackgroundColor));
                // The symbol-specific fill, stroke and width settings come after the generic ones,
                // so they win when both are set.
                if (newSymbol.Color != Color.Default && !XColor.ToNative(newSymbol.Color).Equals(defaultstyle.Fill))
                    engine.SetFill(XColor.ToNative(newSymbol.Color));

                if (newSymbol.BorderColor != Color.Default && !XColor.ToNative(newSymbol.BorderColor).Equals(defaultstyle.Stroke))
                    engine.SetStroke(XColor.ToNative(newSymbol.BorderColor));
                if (newSymbol.SymbolBorderColor != Color.Default && !XColor.ToNative(newSymbol.SymbolBorderColor).Equals(defaultstyle.Stroke))
                    engine.SetStroke(XColor.ToNative(newSymbol.SymbolBorderColor));

                if (!double.IsNaN(newSymbol.BorderWidth) && newSymbol.BorderWidth != defaultstyle.StrokeThickness)
                    engine.SetStrokeThickness(newSymbol.BorderWidth);
                if (!double.IsNaN(newSymbol.SymbolBorderWidth) && newSymbol.SymbolBorderWidth != defaultstyle.StrokeThickness)
                    engine.SetStrokeThickness(newSymbol.SymbolBorderWidth);

                // Opacity applies to the custom Color when that color is set and differs from the
                // default fill. When Color is Default, it applies to the default fill instead.
                if (!double.IsNaN(newSymbol.Opacity) && newSymbol.Color != Color.Default && !XColor.ToNative(newSymbol.Color).Equals(defaultstyle.Fill))
                    engine.SetFill(engine.SetOpacity(XColor.ToNative(newSymbol.Color), newSymbol.Opacity));
                else if (!double.IsNaN(newSymbol.Opacity) && newSymbol.Color == Color.Default)
                    engine.SetFill(engine.SetOpacity(defaultstyle.Fill, newSymbol.Opacity));
            }                
        }

        /// <summary>
        /// Sends the change to the native axis of the same type. Other axis types are ignored.
        /// </summary>
        private void OnAxisPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ChartAxis XAxis = sender as ChartAxis;
            switch (XAxis.AxisType)
            {
                case AxisType.X:
                    Chart.XAxis.AxisPropertyChanged(NElement.AxisX, XAxis, e.PropertyName);
                    break;
                case AxisType.Y:
                    Chart.XAxis.AxisPropertyChanged(NElement.AxisY, XAxis, e.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// Converts the data label and subscribes to the label itself and to its Style and
        /// BorderStyle objects, because changes inside those objects do not raise the label's own
        /// PropertyChanged.
        /// </summary>
        private void InitFlexChartDataLabel(C1.UWP.Chart.FlexChart NChart, FlexChart XChart)
        {
            if (NChart == null || XChart == null)
                return;

            NChart.DataLabel = XDataLabel.ToNative(XChart.DataLabel, NChart);
            XChart.DataLabel.PropertyChanged += OnDataLabelPropertyChanged;
            XChart.DataLabel.Style.PropertyChanged += DataLabel_Style_PropertyChanged;
            XChart.DataLabel.BorderStyle.PropertyChanged += DataLabel_BorderStyle_PropertyChanged;
        }

        private void OnDataLabelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ChartDataLabel XDataLabel = sender as ChartDataLabel;
            Chart.XDataLabel.DataLabelPropertyChanged(NElement.DataLabel, XDataLabel, e.PropertyName);
        }

        /// <summary>
        /// Copies the single changed style property to the native style, then invalidates the chart
        /// so it redraws.
        /// </summary>
        private void DataLabel_Style_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(XElement.DataLabel.Style, NElement.DataLabel.Style, e.PropertyName);
            NElement.Invalidate();
        }

        private void DataLabel_BorderStyle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(XElement.DataLabel.BorderStyle, NElement.DataLabel.BorderStyle, e.PropertyName);
            NElement.Invalidate();
        }

        /// <summary>
        /// Keeps the native series list in step with the Forms collection.
        /// </summary>
        private void OnFlexChartSeriesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each new series is inserted at NewStartingIndex + i, so adding two series at
                    // index 1 puts them at 1 and 2.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        ((ChartSeries)e.NewItems[i]).Chart = XElement;
                        var nSeries = Chart.XSeries.ToNative((ChartSeries)e.NewItems[i], NElement);
                        var XSeries = (ChartSeries)e.NewItems[i];
                        SetSeriesBinding(nSeries, XSeries);
                        SubscribeSeries(XSeries, nSeries);
                        NElement.Series.Insert(e.NewStartingIndex + i, nSeries);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        // Removes from the end of the removed block towards its start, so the
                        // indexes still to be removed do not shift. Example: start 2, three items
                        // removes 4, then 3, then 2.
                        NElement.Series.RemoveAt(e.OldStartingIndex + (e.OldItems.Count - 1 - i));
                        ((ChartSeries)e.OldItems[i]).PropertyChanged -= OnSeriesPropertyChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first new item replaces the native series at OldStartingIndex.
                    if (e.NewItems.Count > 0)
                    {
                        var nSeries = Chart.XSeries.ToNative((ChartSeries)e.NewItems[0], NElement);
                        var XSeries = (ChartSeries)e.NewItems[0];
                        SetSeriesBinding(nSeries, XSeries);
                        NElement.Series[e.OldStartingIndex] = nSeries;
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.Series.Clear();
                    break;
            }
        }

        /// <summary>
        /// Copies a native visibility change to the Forms series at the same index. A series not
        /// found (-1) is ignored.
        /// </summary>
        private void OnFlexChartSeriesVisibilityChanged(object sender, C1.UWP.Chart.SeriesEventArgs ne)
        {
            var index = NElement.Series.IndexOf(ne.Series);
            if (index >= 0 && index < NElement.Series.Count)
            {
                XElement.Series[index].Visibility = XFlexChart.FromNative(ne.Series.Visibility);
            }
        }

        

        /// <summary>
        /// Takes the native custom views off the layers canvas and clears the native cache. The
        /// loading handlers then find no key and create the views again on the next render.
        /// </summary>
        private void OnFlexChartTypeChanged(object sender, EventArgs e)
        {
            if (NAxisLabels != null && NAxisLabels.Count > 0)
            {
                chartType = XElement.ChartType;
                foreach (var label in this.NAxisLabels)
                {
                    NElement._layersCanvas.Children.Remove(label);
                }
                NAxisLabels.Clear();
                _labelViewCache.Clear();
            }
            // Forms-side views are cleared from the element's children, and their cache is
            // emptied.
            if (XFAxisLabels != null && XFAxisLabels.Count > 0)
            {
                this.Element.ClearChildren();
                _XFlabelViewCache.Clear();
            }
        }

        private void SetSeriesBinding(C1.UWP.Chart.ChartSeries NSeries, ChartSeries XSeries)
        {
        }

        private ChartType chartType;
    }
}
