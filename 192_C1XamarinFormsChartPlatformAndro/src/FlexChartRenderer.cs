/*
 * Hosts a native Android FlexChart for a Xamarin.Forms FlexChart and keeps the two object graphs
 * in step. InitializeNativeElement binds the chart-level properties and builds native series,
 * axes, the data label and layers from their Forms counterparts. It then subscribes handlers that
 * push Forms collection and property changes to native, and copy some native changes back to
 * Forms: series visibility, selection, axis scale and scroll, and histogram bin width. Series,
 * layers and axes on the two sides are matched purely by position, so the paired collections must
 * stay aligned. Before each native render the native axis ranges and rectangles are copied back to
 * the Forms axes, and FinalizeNativeElement removes the handlers and bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using C1.Android.Chart;
using C1.Android.Core;
using C1.Xamarin.Forms.Chart.Annotation;
using C1.Xamarin.Forms.Core.Platform.Android;
using Xamarin.Forms;
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Rectangle = Xamarin.Forms.Rectangle;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Chart.FlexChart), typeof(C1.Xamarin.Forms.Chart.Platform.Android.FlexChartRenderer))]

namespace C1.Xamarin.Forms.Chart.Platform.Android
{ 
    /// <summary>
    /// Renders <see cref="FlexChart"/> control into C1.Android.Chart.<br/>
    /// Inherits <see cref="ChartBaseRenderer{TXControl,TNControl}"/> and implements <see cref="IVisualElementRenderer"/>.
    /// </summary>
    public class FlexChartRenderer : ChartBaseRenderer<FlexChart, C1.Android.Chart.FlexChart>
    {
        internal LineMarkerManager lineMarkerManager;
        /// <summary>
        /// The Android context is passed to the base renderer and is later used by
        /// CreateNativeElement to construct the native chart view.
        /// </summary>
        public FlexChartRenderer(Context context)
            : base(context)
        {            
        }

        /// <summary>
        /// Creates C1.Android.Chart.FlexChart
        /// </summary>
        /// <returns>Returns native C1.Android.Chart.FlexChart</returns>
        protected override C1.Android.Chart.FlexChart CreateNativeElement()
        {
            // A new native chart is built on each call, using the renderer's Android context.
            return new C1.Android.Chart.FlexChart(this.Context);
        }

        /// <summary>
        /// Order matters here: base initialization runs first, then the axis bindings, then the
        /// native children are built, then the remaining bindings, and finally the event handlers.
        /// The axis bindings come before InitFlexChartAxis, which subscribes to whatever axis
        /// objects NChart.AxisX and AxisY hold at that moment.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            base.InitializeNativeElement();

            #region Set FlexChart Bindings.

            // Each Forms axis value passes through XAxis.ToNative together with the native chart,
            // so the native property receives a native axis object rather than the Forms one.
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.AxisXProperty, XElement, x => x.AxisX,
                new DelegateConverter((value) => XAxis.ToNative((ChartAxis)value, NElement)));
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.AxisYProperty, XElement, x => x.AxisY,
                new DelegateConverter((value) => XAxis.ToNative((ChartAxis)value, NElement))); 

            #endregion

            #region Initialize FlexChart Series,Axis,DataLabel and Layers.

            // Series are built before axes, the data label and layers. InitFlexChartSeries also
            // points each series' own axes back at their series, which OnSeriesAxisPropertyChanged
            // relies on later.
            this.InitFlexChartSeries(NElement, XElement);
            this.InitFlexChartAxis(NElement, XElement);
            this.InitFlexChartDataLabel(NElement, XElement);
            this.InitFlexChartLayers(NElement, XElement);

            #endregion

            #region Set Bindings.

            // ChartType is converted as a nullable value, so a null Forms chart type still reaches
            // the converter.
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.ChartTypeProperty, XElement, x => x.ChartType,
                new DelegateConverter((value) => XFlexChart.ToNative((ChartType?)value)));
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.StackingProperty, XElement, x => x.Stacking,
                new DelegateConverter((value) => XFlexChart.ToNative((ChartStackingType)value)));
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.RotatedProperty, XElement, x => x.Rotated);
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.BindingXProperty, XElement, x => x.BindingX);
            // Thickness.ToNative receives the native view's Context, which the conversion of the
            // margin values uses.
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.PlotMarginProperty, XElement, x => x.PlotMargin,
                new DelegateConverter((value) => ((Thickness)value).ToNative(((global::Android.Views.View)NElement).Context)));
            // Options and SelectedSeries both need the native chart to build their native
            // counterparts, so their converters capture NElement.
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.OptionsProperty, XElement, x => x.Options,
                new DelegateConverter((value) => XChartOptions.ToNative((ChartOptions)value, NElement)));
            NElement.SetBinding<FlexChart>(C1.Android.Chart.FlexChart.SelectedSeriesProperty, XElement, x => x.SelectedSeries,
                new DelegateConverter((value) => XSeries.ToNative((ChartSeries)value, NElement)));

            #endregion Set Bindings.
            // These subscriptions are paired with removals in FinalizeNativeElement. A handler
            // added here and not removed there would keep firing after the renderer is torn down.
            NElement.SeriesVisibilityChanged += OnFlexChartSeriesVisibilityChanged;
            XElement.Series.CollectionChanged += OnFlexChartSeriesChanged;
            XElement.Layers.CollectionChanged += OnFlexChartLayersChanged;
            NElement.SelectionChanged += OnSelectionChanged;
            NElement.Rendering += NElement_Rendering;
            // A content template on the data label marks it as custom before HasCustomDataLabel is
            // consulted.
            if (XElement.DataLabel.ContentTemplate != null)
            {
                XElement.IsCustomDatalabel = true;
            }
            // The native DataLabelsLoading event is only hooked when the Forms label has custom
            // content. Otherwise the native chart draws its labels without a round trip through
            // Forms.
            if (XElement.DataLabel != null && XElement.HasCustomDataLabel())
            {
                NElement.DataLabelsLoading += OnChartDataLabelsLoading;
            }
        }
        /// <summary>
        /// Runs on every native render, so the Forms axes always reflect the ranges and layout of
        /// the frame being drawn.
        /// </summary>
        private void NElement_Rendering(object sender, C1.Android.Chart.RenderEventArgs e)
        {
            UpdateXFAxisDataFromNative();
        }
        /// <summary>
        /// Builds two parallel lists of distinct axes, one native and one Forms. Each list holds
        /// the chart's main axis first, then each series' own axis in series order, skipping nulls
        /// and axes already listed. For example, a main X axis plus series 0 and series 1 sharing
        /// axis A gives [main, A] on both sides. The lists are then paired by index, so the native
        /// and Forms series must reference their axes in the same pattern. If the native list were
        /// longer, xAxisX[i] would throw.
        /// </summary>
        private void UpdateXFAxisDataFromNative()
        {
            List<C1.Android.Chart.ChartAxis> nAxisX = new List<C1.Android.Chart.ChartAxis>();
            List<C1.Android.Chart.ChartAxis> nAxisY = new List<C1.Android.Chart.ChartAxis>();
            nAxisX.Add(NElement.AxisX);
            nAxisY.Add(NElement.AxisY);
            // The native series collection defines the order of native axes. The main axes are
            // added first, so they always sit at index 0.
            int nSeriesCount = NElement.Series.Count;
            for(int i=0; i< nSeriesCount; i++)
            {
                var series = NElement.Series[i];
                var axisX = series.AxisX;
                // The Contains check keeps a shared axis from being listed twice. Otherwise the
                // list would get an extra entry and the pairing by index would shift.
                if (axisX != null && !nAxisX.Contains(axisX))
                {
                    nAxisX.Add(axisX);
                }
                var axisY = series.AxisY;
                if (axisY != null && !nAxisY.Contains(axisY))
                {
                    nAxisY.Add(axisY);
                }
            }
            List<ChartAxis> xAxisX = new List<ChartAxis>();
            List<ChartAxis> xAxisY = new List<ChartAxis>();
            xAxisX.Add(XElement.AxisX);
            xAxisY.Add(XElement.AxisY);
            // The counter is reused for the Forms series count. This loop builds the Forms list in
            // the same order as the native one above.
            nSeriesCount = XElement.Series.Count;
            for (int i = 0; i < nSeriesCount; i++)
            {
                var series = XElement.Series[i];
                var axisX = series.AxisX;
                if (axisX != null && !xAxisX.Contains(axisX))
                {
                    xAxisX.Add(axisX);
                }
                var axisY = series.AxisY;
                if (axisY != null && !xAxisY.Contains(axisY))
                {
                    xAxisY.Add(axisY);
                }
            }   
            // Each X axis pair copies the native renderer's plot rectangle and actual range into
            // the Forms axis.
            for( int i=0, count = nAxisX.Count; i < count; i++)
            {
                var nAxis = nAxisX[i];
                var xAxis = xAxisX[i];
                // The native axis rectangle is copied field by field into a new _Rect with the
                // same left, top, width and height.
                C1.Android.Chart._Rect rect = nAxis.ChartRenderer.AxisRect;
                var layoutRect = new _Rect(rect.Left, rect.Top, rect.Width, rect.Height);
                // The renderer's ActualMin and ActualMax go in with the rectangle, and the axis'
                // own actualMin and actualMax are copied separately. UpdateConvert runs last so it
                // works from the values just assigned.
                xAxis.UpdateAxisRendererData(nAxis.ChartRenderer.ActualMin, nAxis.ChartRenderer.ActualMax, layoutRect);
                xAxis.actualMin = nAxis.actualMin;
                xAxis.actualMax = nAxis.actualMax;
                xAxis.UpdateConvert();
            }

            // The Y axes go through the same steps as the X axes, paired by the same index rule.
            for (int i = 0, count = nAxisY.Count; i < count; i++)
            {
                var nAxis = nAxisY[i];
                var xAxis = xAxisY[i];
                C1.Android.Chart._Rect rect = nAxis.ChartRenderer.AxisRect;
                var layoutRect = new _Rect(rect.Left, rect.Top, rect.Width, rect.Height);
                xAxis.UpdateAxisRendererData(nAxis.ChartRenderer.ActualMin, nAxis.ChartRenderer.ActualMax, layoutRect);
                xAxis.actualMin = nAxis.actualMin;
                xAxis.actualMax = nAxis.actualMax;
                xAxis.UpdateConvert();
            }
        }
        #region Finalize
        /// <summary>
        /// Removes added events
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            // Base cleanup runs first. Then every handler added by InitializeNativeElement, the
            // Init methods and the series setup is detached, and the chart-level bindings are
            // removed.
            FinalizeBaseElement(NElement, XElement);
            NElement.SeriesVisibilityChanged -= OnFlexChartSeriesVisibilityChanged;
            XElement.Series.CollectionChanged -= OnFlexChartSeriesChanged;
            XElement.Layers.CollectionChanged -= OnFlexChartLayersChanged;
            NElement.SelectionChanged -= OnSelectionChanged;
            XElement.AxisX.PropertyChanged -= OnAxisPropertyChanged;
            XElement.AxisY.PropertyChanged -= OnAxisPropertyChanged;
            NElement.AxisX.NAxisPropertyChanging -= OnNativeAxisPropertyChanging;
            NElement.AxisY.NAxisPropertyChanging -= OnNativeAxisPropertyChanging;
            XElement.DataLabel.PropertyChanged -= OnDataLabelPropertyChanged;
            XElement.DataLabel.Style.PropertyChanged -= DataLabel_Style_PropertyChanged;
            XElement.DataLabel.BorderStyle.PropertyChanged -= DataLabel_BorderStyle_PropertyChanged;
            NElement.Rendering -= NElement_Rendering;
            // Forms-side series handlers are removed per series. These include histogram bin
            // width, property changes, and the series' own axes where set.
            foreach (var series in XElement.Series)
            {
                if (series is Histogram)
                {
                    (series as Histogram).BinWidthChanging -= this.OnBinWidthChanging;
                }
                series.PropertyChanged -= OnSeriesPropertyChanged;
                if (series.AxisX != null)
                {
                    series.AxisX.PropertyChanged -= OnSeriesAxisPropertyChanged;
                }
                if (series.AxisY != null)
                {
                    series.AxisY.PropertyChanged -= OnSeriesAxisPropertyChanged;
                }
            }
            // The native histograms are unhooked separately, because the bin width handler was
            // attached on both sides.
            foreach (var series in NElement.Series)
            {
                if (series is C1.Android.Chart.Histogram)
                {
                    (series as C1.Android.Chart.Histogram).BinWidthChanging -= OnBinWidthChanging;
                }                
            }

            // Only annotation layers had a collection handler attached, so only they are unhooked
            // here.
            foreach (IChartLayer layer in XElement.Layers)
            {
                if (layer is AnnotationLayer)
                {
                    (layer as AnnotationLayer).Annotations.CollectionChanged -= Annotations_CollectionChanged;
                }
            }
            // Each RemoveBinding names the same property and expression that SetBinding used, so
            // the pairing can be found and removed.
            NElement.RemoveBinding<FlexChart>(C1.Android.Chart.FlexChart.ChartTypeProperty, XElement, x => x.ChartType);
            NElement.RemoveBinding<FlexChart>(C1.Android.Chart.FlexChart.StackingProperty, XElement, x => x.Stacking);
            NElement.RemoveBinding<FlexChart>(C1.Android.Chart.FlexChart.RotatedProperty, XElement, x => x.Rotated);
            NElement.RemoveBinding<FlexChart>(C1.Android.Chart.FlexChart.BindingXProperty, XElement, x => x.BindingX);
            NElement.RemoveBinding<FlexChart>(C1.Android.Chart.FlexChart.OptionsProperty, XElement, x => x.Options);
            NElement.RemoveBinding<FlexChart>(C1.Android.Chart.FlexChart.SelectedSeriesProperty, XElement, x => x.SelectedSeries);
            NElement.RemoveBinding<FlexChart>(C1.Android.Chart.FlexChart.PlotMarginProperty, XElement, x => x.PlotMargin);
        }
        #endregion

        /// <summary>
        /// Called when autopattern datalabel loads
        /// </summary>
        /// <param name="sender">Represents native chart</param>
        /// <param name="e">Provides argument for native DataLabelsLoading event</param>
        private void OnChartDataLabelsLoading(object sender, C1.Android.Chart.DataLabelLoadingEventArgs e)
        {
            // Forwards to the base overload with the Forms chart's DataLabel, which supplies the
            // custom content.
            OnChartDataLabelsLoading(sender, e, XElement.DataLabel);
        }

        /// <summary>
        /// Converts the native selection to its Forms series and assigns it when either side is
        /// null or the series names differ. For example, if both are named "Sales" nothing is
        /// assigned, so the Forms property and its SelectedSeries binding stay untouched.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            var series = XSeries.FromNative(NElement.SelectedSeries,XElement);
            if(XElement.SelectedSeries == null || series == null || !string.Equals(XElement.SelectedSeries.SeriesName, series.SeriesName))
            {
                XElement.SelectedSeries = series;
            }
        }

        #region Series Initialization
        /// <summary>
        /// Initialize native FlexChart series from XamarinForms FlexChart's series
        /// </summary>
        /// <param name="NChart">Represents native FlexChart</param>
        /// <param name="XChart">Represents Xamarin.Forms FlexChart</param>
        private void InitFlexChartSeries(C1.Android.Chart.FlexChart NChart, FlexChart XChart)
        {
            // Both charts are required; with either missing the method does nothing.
            if (NChart == null || XChart == null)
            {
                return;
            }

            // Clearing first means the native collection ends with exactly one native series per
            // Forms series, at the same index. The handlers later rely on that index alignment.
            NChart.Series.Clear();
            foreach (ChartSeries series in XChart.Series)
            {
                // Each series' own axes get a back reference to the series.
                // OnSeriesAxisPropertyChanged uses it to find which native series to update.
                series.Chart = XChart;
                if (series.AxisX != null)
                {
                    series.AxisX.Series = series;
                }
                if (series.AxisY != null)
                {
                    series.AxisY.Series = series;
                }
                // XSeries.ToNative builds the native series; it is added in Forms order.
                C1.Android.Chart.ChartSeries nseries = XSeries.ToNative(series, NChart);
                NChart.Series.Add(nseries);
                // A native histogram and its Forms twin both report bin width changes to
                // OnBinWidthChanging, which copies the value in the direction of the sender. The
                // Forms series is cast to Histogram on the assumption that it matches the native
                // type.
                if(nseries is C1.Android.Chart.Histogram)
                {
                    (nseries as C1.Android.Chart.Histogram).BinWidthChanging += OnBinWidthChanging;
                    (series as Histogram).BinWidthChanging += this.OnBinWidthChanging;
                }
                SubscribeSeries(series, nseries);
                // SymbolLoading is hooked only when the Forms series declares custom symbols, so
                // plain series skip the per-symbol callback.
                if (((IChartSeries)series).HasCustomSymbol)
                {
                    nseries.SymbolLoading += OnSymbolLoading;
                }
                if (series.HasSymbolUnloaded())
                {
                    nseries.SymbolUnloaded += OnSymbolUnloaded;
                }
                // A series' own axes forward their property changes through
                // OnSeriesAxisPropertyChanged. The main chart axes are handled by
                // OnAxisPropertyChanged instead.
                if (series.AxisX != null)
                {
                    series.AxisX.PropertyChanged += OnSeriesAxisPropertyChanged;
                }
                if (series.AxisY != null)
                {
                    series.AxisY.PropertyChanged += OnSeriesAxisPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Subscribes to a series' property changes and, when the Forms series has handlers or
        /// custom symbols, its native series' symbol rendering events; used by InitFlexChartSeries
        /// and when series are added.
        /// </summary>
        private void SubscribeSeries(ChartSeries series, C1.Android.Chart.ChartSeries nseries)
        {
            // Property changes are always subscribed. The two symbol events are attached only when
            // the Forms series reports handlers for them, keeping per-symbol callbacks off series
            // that don't use them.
            series.PropertyChanged += this.OnSeriesPropertyChanged;
            if (((IChartSeries)series).HasCustomSymbolRendering)
            {
                nseries.SymbolRendering += OnSymbolRendering;
            }
            if (series.HasSymbolRendered())
            {
                nseries.SymbolRendered += OnSymbolRendered;
            }
        }

        /// <summary>
        /// The sender's type picks the direction. A native histogram's BinWidth is copied to the
        /// Forms series at the same index, and a Forms histogram's BinWidth is copied to the native
        /// series at its index. Both lookups rely on the two series collections being aligned by
        /// position.
        /// </summary>
        private void OnBinWidthChanging(object sender, EventArgs e)
        {
            if(sender is C1.Android.Chart.Histogram)
            {
                var nHistogram = (sender) as C1.Android.Chart.Histogram;
                if(nHistogram != null && XElement !=null)
                {
                    var index = NElement.Series.IndexOf(nHistogram);
                    var xHistogram = XElement.Series[index] as Histogram;
                    xHistogram.BinWidth = nHistogram.BinWidth;
                }
            }
            else
            {
                var histogram = (sender) as Histogram;
                if (histogram != null && XElement != null)
                {
                    var index = XElement.Series.IndexOf(histogram);
                    var nHistogram = NElement.Series[index] as C1.Android.Chart.Histogram;
                    nHistogram.BinWidth = histogram.BinWidth;
                }
            }
        }

        /// <summary>
        /// The sender is located in the Forms collection, and the native series at that index
        /// receives the change by property name. The sender must be in XElement.Series; an index of
        /// -1 would make the native indexer throw.
        /// </summary>
        private void OnSeriesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            ChartSeries series = sender as ChartSeries;
            var index = XElement.Series.IndexOf(series);
            var nseries = NElement.Series[index];
            XSeries.SeriesPropertyChanged(nseries, series, args.PropertyName, NElement);
        }
        #endregion

        #region Layers Initialization
        /// <summary>
        /// Initialize native FlexChart layers from XamarinForms FlexChart's layers
        /// </summary>
        /// <param name="NChart">Represents native FlexChart</param>
        /// <param name="XChart">Represents Xamarin.Forms FlexChart</param>
        private void InitFlexChartLayers(C1.Android.Chart.FlexChart NChart, FlexChart XChart)
        {
            // Both charts are required. Existing native layers are cleared so the rebuilt list
            // matches the Forms layers one for one.
            if (NChart == null || XChart == null)
            {
                return;
            }

            NChart.Layers.Clear();
            foreach (IChartLayer layer in XChart.Layers)
            {
                // Each layer is attached to the renderer's Forms chart before conversion.
                // XChartLayer.ToNative also receives this renderer.
                layer.Chart = XElement;
                C1.Android.Chart.IChartLayer nlayer = XChartLayer.ToNative(layer, this, NChart);
                NChart.Layers.Add(nlayer);
                // Annotation layers get a collection handler, so annotations added or removed
                // later reach the native layer.
                if (layer is AnnotationLayer)
                {
                    (layer as AnnotationLayer).Annotations.CollectionChanged += Annotations_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// Mirrors changes in a Forms annotation collection onto the native annotation layer. The
        /// native layer is found at the position given by the Forms layer's Index. Move is ignored,
        /// and Reset clears the layer found by GetAnnotationLayerResetIndex.
        /// </summary>
        private void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var action = e.Action;
            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The owning layer is read from the first new item, so all new items in one
                    // event are treated as belonging to that layer.
                    var annotationBase = (IAnnotationBase2)e.NewItems[0];
                    if (annotationBase == null)
                        break;
                    var xAnnotationLayer = annotationBase.AnnotationLayer;
                    var nAnnotationLayer = NElement.Layers[xAnnotationLayer.Index] as C1.Android.Chart.Annotation.AnnotationLayer;
                    // Each new annotation is converted, has its visibility and enabled state
                    // copied, and is added to the native layer. Both the Forms and native items
                    // then point at their own layer.
                    foreach (var item in e.NewItems)
                    {
                        var newItem = item as C1.Xamarin.Forms.Chart.Annotation.AnnotationBase;
                        var nnewItem = XChartLayer.ToNative(newItem, NElement);
                        nnewItem.IsVisible = newItem.IsVisible;
                        nnewItem.IsEnabled = newItem.IsEnabled;
                        nAnnotationLayer.Annotations.Add(nnewItem);
                        newItem.AnnotationLayer = xAnnotationLayer;
                        nnewItem.AnnotationLayer = nAnnotationLayer;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var annotationBaseRemove = (IAnnotationBase2)e.OldItems[0];
                    if (annotationBaseRemove == null)
                        break;
                    var xAnnotationLayerRemove = annotationBaseRemove.AnnotationLayer;
                    var nAnnotationLayerRemove = NElement.Layers[xAnnotationLayerRemove.Index] as C1.Android.Chart.Annotation.AnnotationLayer;
                    // Items are removed from the highest index down, so each removal leaves the
                    // lower positions still to be removed unchanged. For example, OldStartingIndex
                    // 2 with three items removes 4, then 3, then 2.
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        nAnnotationLayerRemove.Annotations.RemoveAt(e.OldStartingIndex + (e.OldItems.Count - 1 - i));
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first new item is converted, and it overwrites the native slot at
                    // OldStartingIndex.
                    if (e.NewItems.Count <= 0)
                        break;
                    var annotationBaseReplace = (IAnnotationBase2)e.NewItems[0];
                    if (annotationBaseReplace == null)
                        break;
                    var xAnnotationLayerReplace = annotationBaseReplace.AnnotationLayer;
                    var nAnnotationLayerReplace = NElement.Layers[xAnnotationLayerReplace.Index] as C1.Android.Chart.Annotation.AnnotationLayer;
                    var replacenNewItem = XChartLayer.ToNative(e.NewItems[0] as C1.Xamarin.Forms.Chart.Annotation.AnnotationBase, NElement);
                    nAnnotationLayerReplace.Annotations[e.OldStartingIndex] = replacenNewItem;
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                // Reset events carry no old items to name the layer, so the layer flagged IsReset
                // is looked up instead. An index of -1 means no such layer and nothing is cleared.
                case NotifyCollectionChangedAction.Reset:
                    int index = GetAnnotationLayerResetIndex();
                    if (index != -1)
                    {
                        var cAnnotationLayer = NElement.Layers[index] as C1.Android.Chart.Annotation.AnnotationLayer;
                        cAnnotationLayer.Annotations.Clear();
                    }
                    break;
            }
        }



        /// <summary>
        /// Returns the Index of the first annotation layer in the Forms chart whose IsReset flag is
        /// set, or -1 when none is.
        /// </summary>
        private int GetAnnotationLayerResetIndex()
        {
            foreach (IChartLayer layer in XElement.Layers)
            {
                if (layer is AnnotationLayer && ((AnnotationLayer)layer).IsReset)
                {
                    return ((AnnotationLayer)layer).Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Resolves the native layer at the same position as the Forms layer that raised the
        /// change.
        /// </summary>
        private void OnLayerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            IChartLayer layer = sender as IChartLayer;
            var index = XElement.Layers.IndexOf(layer);
            var nlayer = NElement.Layers[index];
        }
        #endregion

        #region Axis Initialization
        /// <summary>
        /// Initialize native FlexChart axis from Xamarin.Forms FlexChart's axis
        /// </summary>
        /// <param name="NChart">Represents native FlexChart</param>
        /// <param name="XChart">Represents Xamarin.Forms FlexChart</param>
        private void InitFlexChartAxis(C1.Android.Chart.FlexChart NChart, FlexChart XChart)
        {
            // Both charts are required. The main axes are wired in both directions: native scale
            // and scroll changes flow to Forms, and Forms property changes flow to native.
            if (NChart == null || XChart == null)
            {
                return;
            }

            NChart.AxisX.NAxisPropertyChanging += OnNativeAxisPropertyChanging;
            NChart.AxisY.NAxisPropertyChanging += OnNativeAxisPropertyChanging;

            XChart.AxisX.PropertyChanged += OnAxisPropertyChanged;
            XChart.AxisY.PropertyChanged += OnAxisPropertyChanged;

            // GetAxes on each chart is paired by index, so both must return their axes in the same
            // order. A native axis gets LabelLoading only when its Forms twin has custom labels.
            List<C1.Android.Chart.IChartAxis> NAxes = ((C1.Android.Chart.IChart)NChart).GetAxes();
            List<IChartAxis> XAxes = ((IChart)XChart).GetAxes();
            for (int i = 0; i < NAxes.Count; i++)
            {
                C1.Android.Chart.IChartAxis nAxis = NAxes[i];
                IChartAxis xAxis = XAxes[i];
                if (xAxis.HasCustomLabel)
                {
                    ((C1.Android.Chart.ChartAxis)nAxis).LabelLoading += OnAxisLabelLoading;
                }
            }
            // The Forms axes scroll by calling these delegates. Each forwards the position to the
            // matching native axis and converts the scroll position enum. The data and DateTime
            // variants go to the same native ScrollTo.
            XChart.AxisX.ScrollToDataAction = (pos, scrollPos) =>
            {              
                NChart.AxisX.ScrollTo(pos, XFlexChart.ToNative(scrollPos));
            };
            XChart.AxisY.ScrollToDataAction = (pos, scrollPos) =>
            {                
                NChart.AxisY.ScrollTo(pos, XFlexChart.ToNative(scrollPos));
            };
            XChart.AxisX.ScrollToDateTimeAction = (pos, scrollPos) =>
            {
                NChart.AxisX.ScrollTo(pos, XFlexChart.ToNative(scrollPos));
            };
            XChart.AxisY.ScrollToDateTimeAction = (pos, scrollPos) =>
            {
                NChart.AxisY.ScrollTo(pos, XFlexChart.ToNative(scrollPos));
            };
        }

        /// <summary>
        /// Used to handle the change incase of native axis property is changed
        /// </summary>
        /// <param name="sender">Instance of native axis</param>
        /// <param name="e">Event argument</param>
        private void OnNativeAxisPropertyChanging(object sender, EventArgs e)
        {
            // The direct cast throws if the sender is not a native axis; the null check only
            // covers a null sender. Scale, ScrollPosition and DisplayedRange are copied to the
            // Forms main axis of the same type. Only the main native axes have this handler, so
            // those are the only targets.
            var axis = (C1.Android.Chart.ChartAxis)sender;
            if(axis !=null && XElement != null)
            {
                if(axis.AxisType == C1.Android.Chart.AxisType.X)
                {
                    XElement.AxisX.Scale = axis.Scale;
                    XElement.AxisX.ScrollPosition = axis.ScrollPosition;
                    XElement.AxisX.DisplayedRange = axis.DisplayedRange;
                }
                if(axis.AxisType == C1.Android.Chart.AxisType.Y)
                {
                    XElement.AxisY.Scale = axis.Scale;
                    XElement.AxisY.ScrollPosition = axis.ScrollPosition;
                    XElement.AxisY.DisplayedRange = axis.DisplayedRange;
                }
            }
        }

        private void OnAxisLabelLoading(object sender, C1.Android.Chart.AxisLabelLoadingEventArgs e)
        {
            // The native label rectangle is rebuilt as a Forms Rectangle with the same left, top,
            // width and height.
            Rectangle rect = new Rectangle(e.Rect.Left, e.Rect.Top, e.Rect.Width, e.Rect.Height);
            // The Forms axis is found by the native axis' position in GetAxes, which assumes both
            // charts list their axes in the same order.
            var index = ((C1.Android.Chart.IChart)NElement).GetAxes().IndexOf((sender as C1.Android.Chart.ChartAxis));
            var axis = ((IChart)XElement).GetAxes().ElementAt(index) as ChartAxis;
            var args = new AxisLabelLoadingEventArgs(null, e.Value, e.LabelString, rect, axis, e.Index);
            // When the Forms handler returns false the native label is left as the native chart
            // made it. Otherwise the Forms label view is converted to native with this renderer.
            if (!axis.OnAxisLabelLoading(args))
                return;
            e.Label = args.Label.ToNative(this);
        }
        #endregion
                
        #region Symbol Rendering.s
        /// <summary>
        /// Forwards the native event to the Forms series as a Forms SymbolEventArgs carrying a
        /// fresh plot element. Nothing is copied back afterwards.
        /// </summary>
        private void OnSymbolRendered(object sender, C1.Android.Chart.SymbolEventArgs e)
        {
            var xs = GetChartSeries(sender as C1.Android.Chart.ChartSeries);
            var args = new SymbolEventArgs(null, xs, e.Index, new Point(e.Point.X, e.Point.Y), new Size(e.Size.Width, e.Size.Height));
            args.PlotElement = new ChartPlotElement();
            ((IChartSeries)xs).OnSymbolRendered(args);
        }

        /// <summary>
        /// Forwards the native unload to the Forms series; no plot element or result is passed
        /// back.
        /// </summary>
        private void OnSymbolUnloaded(object sender, C1.Android.Chart.SymbolEventArgs e)
        {
            var xs = GetChartSeries(sender as C1.Android.Chart.ChartSeries);
            var args = new SymbolEventArgs(null, xs, e.Index, new Point(e.Point.X, e.Point.Y), new Size(e.Size.Width, e.Size.Height));
            ((IChartSeries)xs).OnSymbolUnloaded(args);
        }

        /// <summary>
        /// Lets the Forms handler adjust or cancel a symbol before it is drawn. A false return
        /// leaves the native args alone. Otherwise SymbolSize and Cancel are copied back, and
        /// unless cancelled, the style overrides and any content view are applied to the native
        /// plot element.
        /// </summary>
        private void OnSymbolLoading(object sender, C1.Android.Chart.SymbolEventArgs e)
        {
            var xs = GetChartSeries(sender as C1.Android.Chart.ChartSeries);
            var plotElement = new ChartPlotElement();
            var args = new SymbolEventArgs(null, xs, e.Index, new Point(e.Point.X, e.Point.Y), new Size(e.Size.Width, e.Size.Height));
            args.SymbolSize = e.SymbolSize;
            args.PlotElement = plotElement;
            if (!((IChartSeries)xs).OnSymbolLoading(args))
                return;

            e.SymbolSize = args.SymbolSize;
            e.Cancel = args.Cancel;

            if (e.Cancel)
                return;
            SetCustomPlotElementStyle(e, args);
                
            if (args.PlotElement.Content != null)
            {
                e.PlotElement.Content = args.PlotElement.Content.ToNative(this);
            }
        }

        /// <summary>
        /// Maps a native series to its Forms series by position. A native series no longer in the
        /// collection, index -1, is looked up in the OldItems of the native chart's
        /// collectionChangedEventArgs and converted with XSeries.FromNative. That path relies on
        /// the removal being the most recent change recorded there.
        /// </summary>
        private ChartSeries GetChartSeries(C1.Android.Chart.ChartSeries chartSeries)
        {
            var index = NElement.Series.IndexOf(chartSeries);
            if (index == -1)
            {
                index = NElement.collectionChangedEventArgs.OldItems.IndexOf(chartSeries);
                return XSeries.FromNative(NElement.collectionChangedEventArgs.OldItems[index] as C1.Android.Chart.ChartSeries, XElement);
            }
            return XElement.Series[index];
        }

        /// <summary>
        /// Like OnSymbolLoading but without size or cancel handling. If the Forms handler returns
        /// true, its style overrides are applied.
        /// </summary>
        private void OnSymbolRendering(object sender, C1.Android.Chart.SymbolEventArgs e)
        {
            var nseries = sender as C1.Android.Chart.ChartSeries;
            var xs = GetChartSeries(nseries);
            var plotElement = new ChartPlotElement();
            var args = new SymbolEventArgs(null, xs, e.Index, new Point(e.Point.X, e.Point.Y), new Size(e.Size.Width, e.Size.Height));
            args.PlotElement = plotElement;
            if (!((IChartSeries)xs).OnSymbolRendering(args))
                return;

            SetCustomPlotElementStyle(e, args);
                
        }

        /// <summary>
        /// Copies only the values the Forms handler set. A SymbolSize above zero, a colour whose
        /// conversion is not null, and a width or opacity that is not NaN count as set. For
        /// example, a handler that only sets Color changes the native Color and leaves the native
        /// border width as it was. SymbolSize is truncated to an int, so 7.8 becomes 7.
        /// </summary>
        private void SetCustomPlotElementStyle(C1.Android.Chart.SymbolEventArgs e, SymbolEventArgs args)
        {
            var plotElement = args.PlotElement;
            if (args.SymbolSize > 0f)
            {
                e.SymbolSize = (int)args.SymbolSize;
            }
            var color = plotElement.Color.ToNative();
            if (color != null)
            {
                e.PlotElement.Color = color;
            }
            color = plotElement.BorderColor.ToNative();
            if (color != null)
            {
                e.PlotElement.BorderColor = color;
            }
            color = plotElement.SymbolBorderColor.ToNative();
            if (color != null)
            {
                e.PlotElement.SymbolBorderColor = color;
            }
            if (!double.IsNaN(plotElement.BorderWidth))
            {
                e.PlotElement.BorderWidth = plotElement.BorderWidth;
            }
            if (!double.IsNaN(plotElement.SymbolBorderWidth))
            {
                e.PlotElement.SymbolBorderWidth = plotElement.SymbolBorderWidth;
            }
            if (!double.IsNaN(plotElement.Opacity))
            {
                e.PlotElement.Opacity = plotElement.Opacity;
            }
        }
        #endregion

        /// <summary>
        /// Handles the axis properties change event
        /// </summary>
        /// <param name="sender">Instance of Xamarin.Forms axis</param>
        /// <param name="args">Event arguments</param>
        private void OnAxisPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only the chart's main axes are subscribed here, so the Forms axis type selects
            // NElement.AxisX or AxisY. Any other axis type is ignored.
            ChartAxis axis = sender as ChartAxis;
            switch (axis.AxisType)
            {
                case AxisType.X:
                        XAxis.AxisPropertyChanged(NElement.AxisX, axis, args.PropertyName);
                        break;
                case AxisType.Y:
                        XAxis.AxisPropertyChanged(NElement.AxisY, axis, args.PropertyName);
                        break;
            }
        }

        /// <summary>
        /// Handles the axis property changes of the series
        /// </summary>
        /// <param name="sender">Instance of the series whose axis property changed</param>
        /// <param name="args">Event arguments</param>
        private void OnSeriesAxisPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Relies on the Series back reference set in InitFlexChartSeries to find the series'
            // position. An index of -1 means the series is no longer in the chart, and the change
            // is dropped.
            ChartAxis axis = sender as ChartAxis;            
            int index = XElement.Series.IndexOf(axis.Series);
            if (index >= 0)
            {
                switch (axis.AxisType)
                {
                    case AxisType.X:
                        // The change goes to the own axis of the native series at the same index,
                        // chosen by axis type.
                        XAxis.AxisPropertyChanged(NElement.Series[index].AxisX, axis, args.PropertyName);
                        break;
                    case AxisType.Y:
                        XAxis.AxisPropertyChanged(NElement.Series[index].AxisY, axis, args.PropertyName);
                        break;
                }
            }
        }

        #region Data Label Initialization

        /// <summary>
        /// Initialize native FlexChart DataLabel from Xamarin.Forms FlexChart's DataLabel
        /// </summary>
        /// <param name="NChart">Represents native FlexChart</param>
        /// <param name="XChart">Represents Xamarin.Forms FlexChart</param>
        private void InitFlexChartDataLabel(C1.Android.Chart.FlexChart NChart, FlexChart XChart)
        {
            // Both charts are required. The native DataLabel is replaced by a conversion of the
            // Forms label. Handlers are then attached to the label and its two nested styles,
            // because style property changes are not reported by the label itself.
            if (NChart == null || XChart == null)
            {
                return;
            }

            NChart.DataLabel = XDataLabel.ToNative(XChart.DataLabel, NChart);
            XChart.DataLabel.PropertyChanged += this.OnDataLabelPropertyChanged;
            XChart.DataLabel.Style.PropertyChanged += DataLabel_Style_PropertyChanged;
            XChart.DataLabel.BorderStyle.PropertyChanged += DataLabel_BorderStyle_PropertyChanged;
        }

        /// <summary>
        /// Handles the property change event of data label.
        /// </summary>
        /// <param name="sender">Instance of Xamarin.Forms data label</param>
        /// <param name="args">Event arguments</param>
        private void OnDataLabelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            ChartDataLabel label = sender as ChartDataLabel;
            // Forwards the changed property by name to the native chart's current DataLabel.
            XDataLabel.DataLabelPropertyChanged(NElement.DataLabel, label, args.PropertyName);
        }

        private void DataLabel_Style_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            ChartStyle chartDataLabelStyle = sender as ChartStyle;
            // The named style property is copied from the Forms label style to the native one.
            // Invalidate is then called so the chart redraws with it.
            XChartStyle.ChartStylePropertyChanged(XElement.DataLabel.Style, NElement.DataLabel.Style, args.PropertyName);
            NElement.Invalidate();
        }

        private void DataLabel_BorderStyle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            ChartStyle chartDataLabelStyle = sender as ChartStyle;
            // Same as the Style handler, but for the label's border style.
            XChartStyle.ChartStylePropertyChanged(XElement.DataLabel.BorderStyle, NElement.DataLabel.BorderStyle, args.PropertyName);
            NElement.Invalidate();
        }
        #endregion

        #region EventHandler

        /// <summary>
        /// Used to handle the change incase of Xamarin.Forms FlexChart series is changed
        /// </summary>
        /// <param name="sender">Instance of Xamarin.Forms FlexChart</param>
        /// <param name="e">Event arguments</param>
        private void OnFlexChartSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps NElement.Series aligned by position with the Forms series collection for each
            // change kind. Move is ignored, and Reset clears every native series.
            NotifyCollectionChangedAction action = e.Action;
            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        // Each new Forms series is converted, attached to the Forms chart, bound
                        // property by property, and subscribed.
                        var item = XSeries.ToNative(e.NewItems[i] as ChartSeries, NElement);
                        var series = e.NewItems[i] as ChartSeries;
                        series.Chart = XElement;
                        SetSeriesBinding(item, series);
                        SubscribeSeries(series, item);
                        // Each native series is inserted at the same index as its Forms series,
                        // keeping the two collections aligned by position, which the handlers here
                        // depend on. Series added this way get bindings, property changes and
                        // symbol rendering events, but not the histogram, symbol loading or axis
                        // event wiring that InitFlexChartSeries sets up.
                        NElement.Series.Insert(e.NewStartingIndex + i, item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Native series are removed from the highest index down, so earlier removals
                    // don't shift later positions. Each removed Forms series also loses its
                    // property handler.
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        NElement.Series.RemoveAt(e.OldStartingIndex + (e.OldItems.Count - 1 - i));
                        ((ChartSeries)e.OldItems[i]).PropertyChanged -= OnSeriesPropertyChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first new item is used. It is attached, bound, and placed in the
                    // native slot at OldStartingIndex.
                    if(e.NewItems.Count > 0)
                    {
                        var item = XSeries.ToNative((ChartSeries)e.NewItems[0], NElement);
                        var series = e.NewItems[0] as ChartSeries;
                        series.Chart = XElement;
                        SetSeriesBinding(item, series);
                        NElement.Series[e.OldStartingIndex] = item;
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.Series.Clear();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors Forms layer collection changes onto NElement.Layers by position, in the same way
        /// as the series handler. Added annotation layers get a collection handler.
        /// </summary>
        private void OnFlexChartLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedAction action = e.Action;
            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        IChartLayer layerItem = e.NewItems[i] as IChartLayer;
                        layerItem.Chart = XElement;
                        C1.Android.Chart.IChartLayer item = XChartLayer.ToNative(layerItem, this, NElement);
                        // Each new layer is inserted at its Forms index, which keeps the native
                        // and Forms layer collections aligned.
                        NElement.Layers.Insert(e.NewStartingIndex + i, item);

                        if (layerItem is AnnotationLayer)
                        {
                            (layerItem as AnnotationLayer).Annotations.CollectionChanged += Annotations_CollectionChanged;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        // Layers are removed from the highest index down, for the same reason as
                        // series removal.
                        NElement.Layers.RemoveAt(e.OldStartingIndex + (e.OldItems.Count - 1 - i));
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (e.NewItems.Count > 0)
                    {
                        var item = XChartLayer.ToNative((IChartLayer)e.NewItems[0], this, NElement);
                        NElement.Layers[e.OldStartingIndex] = item;
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.Layers.Clear();
                    break;
                default:
                    break;
            }
            // After its layer list has been updated, the native chart is told about the change
            // with the same event arguments.
            NElement.OnLayersCollectionChanged(sender, e);
        }

        /// <summary>
        /// Used to handle the series visibility change event of FlexChart.
        /// </summary>
        /// <param name="sender">Instance of native FlexChart</param>
        /// <param name="ne">Event arguments</param>
        private void OnFlexChartSeriesVisibilityChanged(object sender, C1.Android.Chart.SeriesEventArgs ne)
        {
            // Indices outside the native collection are ignored. Otherwise the native visibility
            // is converted and written to the Forms series at the same position.
            int index = NElement.Series.IndexOf(ne.Series);
            if (index < 0 || index >= NElement.Series.Count) return;
            XElement.Series[index].Visibility = XFlexChart.FromNative(ne.Series.Visibility);
        }
        /// <summary>
        /// Binds the native series' data, style, type, visibility, marker and name properties to
        /// the Forms series. Styles are converted with XChartStyle.ToNative, and chart type,
        /// visibility and marker with XFlexChart.ToNative. BindingX, ItemsSource, SymbolSize and
        /// SeriesName pass through unconverted.
        /// </summary>
        private void SetSeriesBinding(C1.Android.Chart.ChartSeries NSeries, ChartSeries XSeries)
        {
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.BindingProperty, XSeries, x => x.Binding);
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.BindingXProperty, XSeries, x => x.BindingX);
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.ItemsSourceProperty, XSeries, x => x.ItemsSource);
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.StyleProperty, XSeries, x => x.Style,
                new DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)));
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.AltStyleProperty, XSeries, x => x.AltStyle,
                new DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)));
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.SymbolStyleProperty, XSeries, x => x.SymbolStyle,
                new DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)));
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.ChartTypeProperty, XSeries, x => x.ChartType,
                new DelegateConverter((value) => XFlexChart.ToNative((ChartType?)value)));
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.VisibilityProperty, XSeries, x => x.Visibility,
                new DelegateConverter((value) => XFlexChart.ToNative((ChartSeriesVisibilityType)value)));
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.SymbolMarkerProperty, XSeries, x => x.SymbolMarker,
                new DelegateConverter((value) => XFlexChart.ToNative((ChartMarkerType)value)));
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.SymbolSizeProperty, XSeries, x => x.SymbolSize);
            NSeries.SetBinding<ChartSeries>(C1.Android.Chart.ChartSeries.SeriesNameProperty, XSeries, x => x.SeriesName);
        }
        #endregion
    }
}
