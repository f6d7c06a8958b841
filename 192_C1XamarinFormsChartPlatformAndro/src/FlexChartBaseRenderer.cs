/*
 * Connects a Xamarin.Forms chart element to its native Android chart and keeps the two in step.
 * InitializeBaseElement must run first. It stores both charts in fields, copies behaviors and the
 * tooltip to the native side, binds Forms properties onto native ones, subscribes to native
 * events, and hands the Forms chart delegates for refresh and batch updates. Native
 * tooltip-loading events pass a hit point to SetTooltip, which lays a Forms view over the chart
 * near that point. Data-label helpers create one template view per item, cache it under a string
 * key, and position it when a native label is loaded. FinalizeBaseElement reverses the bindings
 * and the event subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Views;
using C1.Android.Chart;
using C1.Android.Chart.Interaction;
using C1.Android.Core;
using C1.Xamarin.Forms.Chart.Interaction;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Orientation = C1.Xamarin.Forms.Chart.Orientation;
using Point = Android.Graphics.Point;
using Rectangle = Xamarin.Forms.Rectangle;
using View = Xamarin.Forms.View;
using BindingMode = C1.Android.Core.BindingMode;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    /// <summary>
    /// One instance serves one Forms/native chart pair. The private chart fields are assigned in
    /// InitializeBaseElement and every handler below reads them, so no handler may run before that
    /// call.
    /// </summary>
    internal class FlexChartBaseRenderer
    {
        internal string labelKey;
        /// <summary>
        /// Maps keys built in CreateXFCustomDataLabels, such as "pieDataLabel0" or "1datalabel2",
        /// to the Forms view created for that item. Dictionary.Add throws ArgumentException when a
        /// key already exists, so a series must not be added twice without first clearing its keys.
        /// </summary>
        internal Dictionary<string, View> _XFlabelViewCache = new Dictionary<string, View>();
        internal Dictionary<string, ViewGroup> _labelViewCache = new Dictionary<string, ViewGroup>();
        ChartBase XFlexChartBase;
        C1.Android.Chart.ChartBase NFlexChartBase;
        /// <summary>
        /// Default text tooltip, a Frame wrapping XfLabel. It is built by InitXfTooltip and only
        /// joins the chart's children when SetTooltip first places it.
        /// </summary>
        Frame XfTooltip;
        Label XfLabel;

        /// <summary>
        /// The fields must be assigned before InitXfTooltip runs, because that method reads
        /// XFlexChartBase.ToolTip. Behaviors and the native tooltip are set up before the bindings
        /// and event hooks.
        /// </summary>
        internal void InitializeBaseElement(C1.Android.Chart.ChartBase NChartBase, ChartBase XChartBase)
        {
            XFlexChartBase = XChartBase;
            NFlexChartBase = NChartBase;
            NFlexChartBase.IsXF = true;

            InitFlexChartBehaviors(NFlexChartBase, XFlexChartBase);
            InitTooltip(NFlexChartBase, XFlexChartBase);
            // This assigns a shared static slot, so with several charts it holds whichever native
            // chart was initialized last. It is set before the style bindings below, which convert
            // through XChartStyle.ToNative.
            XChartStyle.NChartBase = NFlexChartBase;
            this.InitXfTooltip();
            NChartBase.XFToolTipLoading += OnXfToolTipLoading;

            // The background color is copied once here rather than bound. A null conversion result
            // leaves the native background untouched.
            var color = XColor.ToNative(XChartBase.BackgroundColor);
            if (color != null)
                NChartBase.BackgroundColor = color.Value;

            // Only SelectedIndex is bound two-way, so a selection made on the native chart flows
            // back to the Forms property. The other bindings use the default arguments of
            // SetBinding.
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.SelectedIndexProperty, XChartBase, x => x.SelectedIndex, null, false, BindingMode.TwoWay);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.ItemsSourceProperty, XChartBase, x => x.ItemsSource);
            // Each DelegateConverter turns the Forms enum, palette, color list or ChartStyle into
            // its native equivalent whenever the bound value is pushed.
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.PaletteProperty, XChartBase, x => x.Palette, new DelegateConverter(value => XFlexChart.ToNative((Palette)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.SelectionModeProperty, XChartBase, x => x.SelectionMode, new DelegateConverter(value => XFlexChart.ToNative((C1.Xamarin.Forms.Chart.ChartSelectionModeType)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.BindingProperty, XChartBase, x => x.Binding);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.LegendToggleProperty, XChartBase, x => x.LegendToggle);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.HeaderProperty, XChartBase, x => x.Header);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.FooterProperty, XChartBase, x => x.Footer);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.LegendPositionProperty, XChartBase, x => x.LegendPosition, new DelegateConverter(value => XFlexChart.ToNative((ChartPositionType)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.LegendTitleProperty, XChartBase, x => x.LegendTitle);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.LegendOrientationProperty, XChartBase, x => x.LegendOrientation, new DelegateConverter(value => XFlexChart.ToNative((Orientation)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.CustomPaletteProperty, XChartBase, x => x.CustomPalette, new DelegateConverter(value => XColor.ToNative((IList<global::Xamarin.Forms.Color>)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.ShowTooltipProperty, XChartBase, x => x.ShowTooltip);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.AnimationModeProperty, XChartBase, x => x.AnimationMode);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.ToolTipContentProperty, XChartBase, x => x.ToolTipContent);
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.SelectionStyleProperty, XChartBase, x => x.SelectionStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.HeaderStyleProperty, XChartBase, x => x.HeaderStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.PlotStyleProperty, XChartBase, x => x.PlotStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.FooterStyleProperty, XChartBase, x => x.FooterStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.LegendStyleProperty, XChartBase, x => x.LegendStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.LegendItemStyleProperty, XChartBase, x => x.LegendItemStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.LegendTitleStyleProperty, XChartBase, x => x.LegendTitleStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.HeaderAlignmentProperty, XChartBase, x => x.HeaderAlignment, new DelegateConverter(value => XFlexChart.ToNative((global::Xamarin.Forms.LayoutAlignment)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.FooterAlignmentProperty, XChartBase, x => x.FooterAlignment, new DelegateConverter(value => XFlexChart.ToNative((global::Xamarin.Forms.LayoutAlignment)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.LoadAnimationProperty, XChartBase, x => x.LoadAnimation, new DelegateConverter(value => XFlexChart.ToNative((C1.Xamarin.Forms.Core.C1Animation)value)));
            NChartBase.SetBinding(C1.Android.Chart.ChartBase.UpdateAnimationProperty, XChartBase, x => x.UpdateAnimation, new DelegateConverter(value => XFlexChart.ToNative((C1.Xamarin.Forms.Core.C1Animation)value)));

            // Render events are forwarded to the Forms chart along with the native width and
            // height.
            NChartBase.Rendering += OnRendering;
            NChartBase.Rendered += OnRendered;

            NChartBase.Tapped += NChartBase_ChartTapped;
            // The condition is read once, at initialization, so a custom tooltip assigned later
            // does not get this handler. FinalizeBaseElement re-checks the same condition before
            // unsubscribing.
            if (XFlexChartBase.ToolTip != null && XFlexChartBase.IsCustomTooltip)
            {
                NChartBase.ToolTipLoading += OnToolTipLoading;
            }

            // Tooltip positions were laid out for the old size, so both tooltips are hidden
            // whenever the Forms chart is resized.
            XChartBase.SizeChanged += OnChartSizeChanged;

            // The full flag is ignored: every Forms refresh request becomes a plain native
            // Refresh().
            XChartBase.RefreshAction = full => NChartBase.Refresh();
            XChartBase.BeginUpdateAction = () => NChartBase.BeginUpdate();
            XChartBase.EndUpdateAction = () => NChartBase.EndUpdate();
        }

        /// <summary>
        /// Hides the default frame and the custom tooltip view. Either one reappears only when
        /// SetTooltip lays it out again.
        /// </summary>
        void OnChartSizeChanged(object sender, EventArgs e)
        {
            if (XfTooltip != null)
                XfTooltip.IsVisible = false;
            if (XFlexChartBase.ToolTip != null)
            {
                XFlexChartBase.ToolTip.IsVisible = false;
            }
        }

        /// <summary>
        /// Rebuilds the native behavior list from scratch, in the Forms order. Native index i
        /// therefore matches Forms index i, which OnBehaviorPropertyChanged relies on. Only
        /// ZoomBehavior instances are watched for later property changes.
        /// </summary>
        void InitFlexChartBehaviors(C1.Android.Chart.ChartBase NChart, ChartBase XChart)
        {
            if (NChart == null || XChart == null)
                return;

            NChart.Behaviors.Clear();
            foreach (C1.Xamarin.Forms.Chart.Interaction.IBehavior beh in XChart.Behaviors)
            {
                C1.Android.Chart.Interaction.IBehavior csvbeh = XBehavior.ToNative(beh, NChart);
                NChart.Behaviors.Add(csvbeh);

                if (beh is C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)
                {
                    ((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)beh).PropertyChanged += OnBehaviorPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Finds the changed Forms behavior by its position in the Forms list and takes the native
        /// behavior at the same position. The change is then copied across by property name.
        /// </summary>
        void OnBehaviorPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            C1.Xamarin.Forms.Chart.Interaction.IBehavior xfbehavior = sender as C1.Xamarin.Forms.Chart.Interaction.IBehavior;
            int index = this.XFlexChartBase.Behaviors.IndexOf(xfbehavior);
            var nativeBehavior = NFlexChartBase.Behaviors[index];
            XBehavior.BehaviorPropertyChanged(nativeBehavior, xfbehavior, e.PropertyName,NFlexChartBase);
        }
        
        /// <summary>
        /// Each RemoveBinding call passes the same target, source, selector and converter as the
        /// matching SetBinding call in InitializeBaseElement. The render and tooltip-loading
        /// handlers are then detached.
        /// </summary>
        internal void FinalizeBaseElement(C1.Android.Chart.ChartBase NChartBase, ChartBase XChartBase)
        {
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.BackgroundColorProperty, XChartBase, x => x.BackgroundColor, new DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value)), false, BindingMode.TwoWay);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.SelectedIndexProperty, XChartBase, x => x.SelectedIndex, null, false, BindingMode.TwoWay);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.ItemsSourceProperty, XChartBase, x => x.ItemsSource);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.PaletteProperty, XChartBase, x => x.Palette, new DelegateConverter(value => XFlexChart.ToNative((Palette)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.SelectionModeProperty, XChartBase, x => x.SelectionMode, new DelegateConverter(value => XFlexChart.ToNative((C1.Xamarin.Forms.Chart.ChartSelectionModeType)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.BindingProperty, XChartBase, x => x.Binding);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.LegendToggleProperty, XChartBase, x => x.LegendToggle);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.HeaderProperty, XChartBase, x => x.Header);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.FooterProperty, XChartBase, x => x.Footer);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.LegendPositionProperty, XChartBase, x => x.LegendPosition, new DelegateConverter(value => XFlexChart.ToNative((ChartPositionType)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.LegendTitleProperty, XChartBase, x => x.LegendTitle);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.LegendOrientationProperty, XChartBase, x => x.LegendOrientation, new DelegateConverter(value => XFlexChart.ToNative((Orientation)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.CustomPaletteProperty, XChartBase, x => x.CustomPalette, new DelegateConverter(value => XColor.ToNative((IList<global::Xamarin.Forms.Color>)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.ShowTooltipProperty, XChartBase, x => x.ShowTooltip);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.AnimationModeProperty, XChartBase, x => x.AnimationMode);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.ToolTipContentProperty, XChartBase, x => x.ToolTipContent);
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.SelectionStyleProperty, XChartBase, x => x.SelectionStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.HeaderStyleProperty, XChartBase, x => x.HeaderStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.PlotStyleProperty, XChartBase, x => x.PlotStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.FooterStyleProperty, XChartBase, x => x.FooterStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.LegendStyleProperty, XChartBase, x => x.LegendStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.LegendItemStyleProperty, XChartBase, x => x.LegendItemStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.LegendTitleStyleProperty, XChartBase, x => x.LegendTitleStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.HeaderAlignmentProperty, XChartBase, x => x.HeaderAlignment, new DelegateConverter(value => XFlexChart.ToNative((global::Xamarin.Forms.LayoutAlignment)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.FooterAlignmentProperty, XChartBase, x => x.FooterAlignment, new DelegateConverter(value => XFlexChart.ToNative((global::Xamarin.Forms.LayoutAlignment)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.LoadAnimationProperty, XChartBase, x => x.LoadAnimation, new DelegateConverter(value => XFlexChart.ToNative((C1.Xamarin.Forms.Core.C1Animation)value)));
            NChartBase.RemoveBinding(C1.Android.Chart.ChartBase.UpdateAnimationProperty, XChartBase, x => x.UpdateAnimation, new DelegateConverter(value => XFlexChart.ToNative((C1.Xamarin.Forms.Core.C1Animation)value)));

            NChartBase.Rendering -= OnRendering;
            NChartBase.Rendered -= OnRendered;
            NChartBase.XFToolTipLoading -= OnXfToolTipLoading;
            if (XFlexChartBase.ToolTip != null && XFlexChartBase.IsCustomTooltip)
            {
                NChartBase.ToolTipLoading -= OnToolTipLoading;
            }
        }

        /// <summary>
        /// Handles the default text tooltip. The native text goes into XfLabel, the frame is
        /// positioned, and the frame is exposed through XFAndroidDefaultToolTip.
        /// </summary>
        void OnXfToolTipLoading(object sender, C1.Android.Chart.ChartTooltipLoadingEventArgs args)
        {
            C1.Android.Chart.ChartHitTestInfo e = args.HitTestInfo;
            this.XfLabel.Text = args.Text;
            this.SetTooltip(this.XfTooltip, e);
            this.XFlexChartBase.XFAndroidDefaultToolTip = this.XfTooltip;
        }

        /// <summary>
        /// Adds the tooltip to the chart's children on every call and raises it above the other
        /// children. It measures the tooltip against the chart size, then places the tooltip just
        /// above the hit point.
        /// </summary>
        void SetTooltip(View tooltip, C1.Android.Chart.ChartHitTestInfo e)
        {
            this.XFlexChartBase.Children.Add(tooltip);
            this.XFlexChartBase.RaiseChild(tooltip);

            var tooltipSize = tooltip.Measure(this.XFlexChartBase.Width, this.XFlexChartBase.Height);
            double xPos = e.Point.X;
            double yPos = e.Point.Y;
            var width = tooltipSize.Request.Width;
            var height = tooltipSize.Request.Height;

            // The hit point arrives in native pixels, while Forms layout uses device-independent
            // units, so both coordinates are converted before the Forms size is subtracted.
            xPos = e.Point.X.ConvertPixelsToDPI(this.NFlexChartBase.Context);
            yPos = e.Point.Y.ConvertPixelsToDPI(this.NFlexChartBase.Context);
            yPos -= height;

            // The tooltip is shown only for a near hit (Distance below 2) with a non-negative
            // PointIndex; any other hit hides it.
            if (e.Distance < 2 && e.PointIndex >= 0)
            {
                double Margin = 5;

                // Clamps only the right edge and the top. For example, with a chart width of 300,
                // a tooltip width of 80 and a point x of 260, the sum 340 exceeds 300, so x
                // becomes 300 - 80 - 5 = 215. A point y of 30 with a height of 40 gives -10, so y
                // becomes 5.
                if ((xPos + width) > this.XFlexChartBase.Width)
                    xPos = this.XFlexChartBase.Width - width - Margin;

                if ((yPos) < 0)
                    yPos = Margin;

                tooltip.IsVisible = true;
                tooltip.Layout(new Rectangle(xPos, yPos, width, height));
            }
            else
            {
                tooltip.IsVisible = false;
            }
        }

        /// <summary>
        /// Handles a custom tooltip view. The default frame is hidden, and the BindingContext is
        /// cleared so the user's ToolTipLoading handler can set one. If the handler leaves the
        /// context null, a ChartDataPoint is built as a fallback.
        /// </summary>
        void OnToolTipLoading(object sender, C1.Android.Chart.ChartTooltipLoadingEventArgs args)
        {
            this.XfTooltip.IsVisible = false;
            C1.Android.Chart.ChartHitTestInfo info = args.HitTestInfo;
            C1.Android.Chart.ChartBase ChartBase = (C1.Android.Chart.ChartBase)sender;
            this.XFlexChartBase.ToolTip.BindingContext = null;

            if (info.DataPoint != null)
            {
                // Wraps the native hit into a Forms hit-test object with element type None and
                // empty text. The point is passed in native pixels, unconverted, and the fields
                // are copied one by one.
                Chart.ChartTooltipLoadingEventArgs argsCore = new Chart.ChartTooltipLoadingEventArgs(new Chart.ChartHitTestInfo(this.XFlexChartBase, new global::Xamarin.Forms.Point(info.Point.X, info.Point.Y), ChartElementType.None), "");
                argsCore.HitTestInfo.Percentage = info.Percentage;
                argsCore.HitTestInfo.Item = info.Item;
                argsCore.HitTestInfo.PointIndex = info.PointIndex;
                argsCore.HitTestInfo.X = info.X;
                argsCore.HitTestInfo.Y = info.Y;

                this.XFlexChartBase.OnToolTipLoading(argsCore);

                if (this.XFlexChartBase.ToolTip.BindingContext == null)
                {
                    // Fallback context built from the native data point: series and point index,
                    // raw X and Y, series name, X as a string, and the source item.
                    ChartDataPoint chartDatapoint = new ChartDataPoint(info.DataPoint.SeriesIndex, info.DataPoint.PointIndex, info.DataPoint.DataX, info.DataPoint.DataY);
                    chartDatapoint.SeriesName = info.Series.Name;
                    chartDatapoint.ValueX = info.X.ToString();
                    chartDatapoint.DataObject = info.Item;
                    this.XFlexChartBase.ToolTip.BindingContext = chartDatapoint;
                }
            }
            else if (sender is C1.Android.Chart.FlexPie && info.Distance < 2 && info.PointIndex >= 0)
            {
                Chart.ChartTooltipLoadingEventArgs argsCore = new Chart.ChartTooltipLoadingEventArgs(new Chart.ChartHitTestInfo(this.XFlexChartBase, new global::Xamarin.Forms.Point(info.Point.X, info.Point.Y), ChartElementType.None), "");
                argsCore.HitTestInfo.Percentage = info.Percentage;
                argsCore.HitTestInfo.Item = info.Item;
                argsCore.HitTestInfo.PointIndex = info.PointIndex;

                this.XFlexChartBase.OnToolTipLoading(argsCore);

                if (this.XFlexChartBase.ToolTip.BindingContext == null)
                {
                    // Series index 0 and NaN X and Y are fixed values. The name comes from the
                    // item's "Name" property, the value from info.Y, and the percentage only when
                    // one is present.
                    ChartDataPoint chartDatapoint = new ChartDataPoint(0, info.PointIndex, Double.NaN, Double.NaN);
                    if (info.Item != null)
                    {
                        chartDatapoint.Name = info.Item.GetPropertyValue<string>("Name");
                    }
                    if (info.Percentage != null)
                    {
                        chartDatapoint.Percentage = info.Percentage;
                    }
                    chartDatapoint.DataObject = info.Item;
                    chartDatapoint.Value = info.Y;
                    this.XFlexChartBase.ToolTip.BindingContext = chartDatapoint;
                }
            }
            // Runs whether or not either branch matched, so visibility is always decided by
            // SetTooltip's distance and index test.
            this.SetTooltip(this.XFlexChartBase.ToolTip, info);
        }

        /// <summary>
        /// Creates one template view per item in the list. Keys are "pieDataLabel" + index for a
        /// pie, otherwise serIndex + "datalabel" + index; series 1 with three items gives
        /// "1datalabel0" through "1datalabel2". The list's enumerator must support Reset, which is
        /// called after the loop.
        /// </summary>
        internal void CreateXFCustomDataLabels(ChartBase chartBase, DataTemplate dataTemplate, IEnumerable list, int serIndex)
        {
            IEnumerator enumerator = list.GetEnumerator();
            bool isPie = chartBase is FlexPie;
            string key = "";
            int index = 0;

            while (enumerator.MoveNext())
            {
                key = isPie ? "pieDataLabel" + index : serIndex + "datalabel" + index;
                // The template root must be a View. Otherwise the as cast yields null and the
                // Parent check throws.
                var renderer = dataTemplate.CreateContent() as View;
                // A view that already has a parent is not added again but is still cached.
                if (renderer.Parent == null)
                    chartBase.Children.Add(renderer);
                _XFlabelViewCache.Add(key, renderer);
                index++;
            }

            enumerator.Reset();
        }

        /// <summary>
        /// Lays the native view out at the origin with the given size, truncating to int (12.7
        /// becomes 12). It then draws the view onto the engine's canvas shifted by x and y. Save
        /// and Restore keep that translation out of later drawing. Nothing is drawn without a
        /// canvas.
        /// </summary>
        internal void SetNativeView(ViewGroup view, C1.Android.Core.RenderEngine renderEngine, double x, double y, double width, double height)
        {
            view.Layout(0, 0, (int)width, (int)height);

            if (renderEngine != null && renderEngine.Canvas != null)
            {
                renderEngine.Canvas.Save();
                renderEngine.Canvas.Translate((float)x, (float)y);
                view.Draw(renderEngine.Canvas);
                renderEngine.Canvas.Restore();
            }
        }

        /// <summary>
        /// Places a Forms label view for one native data label. The view is measured against the
        /// chart, the point is converted from pixels to device-independent units, and the view is
        /// offset by the label position. Non-pie labels are then clamped inside the chart.
        /// </summary>
        internal void OnDataLabelsLoading(ChartBase XElement, C1.Android.Chart.ChartBase NElement, C1.Android.Chart.DataLabelLoadingEventArgs e, View xamarinView, string key)
        {
            double x;
            double y;
            var renderSize = xamarinView.Measure(XElement.Width, XElement.Height);
            x = e.DataPoint.Point.X;
            y = e.DataPoint.Point.Y;
            double width = renderSize.Request.Width;
            double height = renderSize.Request.Height;
            x = e.DataPoint.Point.X.ConvertPixelsToDPI(NElement.Context);
            y = e.DataPoint.Point.Y.ConvertPixelsToDPI(NElement.Context);

            bool isPie = XElement is FlexPie;

            if (!isPie)
            {
                var dataLabel = e.Position;
                switch (dataLabel)
                {
                    // For example, with a point at (100, 50) and a 40 x 20 label, Top gives (80,
                    // 30): centered horizontally and sitting above the point. Bottom only centers
                    // x, so the label hangs below the point. Right keeps x at the point and
                    // centers y.
                    case C1.Android.Chart.ChartLabelPosition.Top:
                        y -= height;
                        x -= width / 2;
                        break;
                    case C1.Android.Chart.ChartLabelPosition.Bottom:
                        x -= width / 2;
                        break;
                    case C1.Android.Chart.ChartLabelPosition.Left:
                        x -= width;
                        y -= height / 2;
                        break;
                    case C1.Android.Chart.ChartLabelPosition.Right:
                        y -= height / 2;
                        break;
                    case C1.Android.Chart.ChartLabelPosition.Center:
                        x -= width / 2;
                        y -= height / 2;
                        break;
                }

                // The left and top clamps run before the right and bottom clamps. A label wider or
                // taller than the chart therefore ends with a negative coordinate.
                if (x < 0)
                    x = 0;

                if ((x + width) > XElement.Width)
                    x = XElement.Width - width;

                if (y < 0)
                    y = 0;

                if ((y + height) > XElement.Height)
                    y = XElement.Height - height;
            }
            else
            {
                // Pie alignments are integer codes: 1 shifts by half the size, 2 by the full size,
                // and any other value leaves the coordinate unchanged.
                int alignment = e.HorizontalAlign;
                int verticalAlignment = e.VerticalAlign;

                switch (alignment)
                {
                    case 1: x -= 0.5 * width;
                        break;
                    case 2: x -= width; break;
                }

                switch (verticalAlignment)
                {
                    case 1: y -= 0.5 * height; break;
                    case 2: y -= height; break;
                }
            }

            // When the chart's own DataLabel position is None, the computed position is discarded
            // and the view is hidden instead of laid out.
            if ((isPie && (XElement as C1.Xamarin.Forms.Chart.FlexPie).DataLabel.Position == PieLabelPosition.None) ||
                (!isPie && (XElement as C1.Xamarin.Forms.Chart.FlexChart).DataLabel.Position == ChartLabelPosition.None))
            {
                HideDataLabels(xamarinView, key);
                return;
            }

            xamarinView.Layout(new Rectangle(x, y, width, height));
            xamarinView.IsVisible = true;
        }

        /// <summary>
        /// Only toggles visibility. The view stays in the chart's children and in the cache, so a
        /// later call with a visible position shows it again.
        /// </summary>
        void HideDataLabels(View xamarinView, string key)
        {
            xamarinView.IsVisible = false;
        }

        /// <summary>
        /// Passes null for the engine argument, together with the native render size.
        /// </summary>
        void OnRendering(object sender, C1.Android.Chart.RenderEventArgs ne)
        {
            XFlexChartBase.InvokeRenderingEvent(null, ne.Width, ne.Height);
        }

        void OnRendered(object sender, C1.Android.Chart.RenderEventArgs ne)
        {
            XFlexChartBase.InvokeRenderedEvent(null, ne.Width, ne.Height);
        }

        /// <summary>
        /// Forwards the native tap together with its right-tap and pointer-down flags.
        /// </summary>
        void NChartBase_ChartTapped(object sender, C1.Android.Core.C1TappedEventArgs e)
        {
            this.XFlexChartBase.InvokeTappedEvent(e, e.IsRightTapped, e.IsDown);
        }

        /// <summary>
        /// The label color is taken from the native theme foreground. When a custom ToolTip exists,
        /// any property change on the frame copies that tooltip's padding and background color onto
        /// the frame.
        /// </summary>
        void InitXfTooltip()
        { 
            XfLabel = new Label();
            XfLabel.TextColor = XColor.FromNative(C1.Android.Core.ThemeEx.ForegroundColor);
            XfTooltip = new Frame
            {
                Content = new StackLayout { Children = { XfLabel } }
            };
            if (this.XFlexChartBase.ToolTip != null)
            {
                XfTooltip.PropertyChanged += OnXfTooltipPropertyChanged;
            }
        }

        private void OnXfTooltipPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.XfTooltip.Padding = this.XFlexChartBase.ToolTip.Padding;
            this.XfTooltip.BackgroundColor = this.XFlexChartBase.ToolTip.BackgroundColor;
        }
        
        /// <summary>
        /// Converts the Forms tooltip into a native one tied to this chart and watches it for
        /// changes. Without a Forms tooltip, the native tooltip is cleared to null.
        /// </summary>
        private void InitTooltip(C1.Android.Chart.ChartBase NChartBase, ChartBase XChartBase)
        {
            if (NChartBase == null || XChartBase == null)
                return;

            if (XChartBase.ToolTip != null)
            {
                NChartBase.ToolTip = XChartTooltip.ToNative(XChartBase.ToolTip, NChartBase);
                XChartBase.ToolTip.PropertyChanged += OnTooltipPropertyChanged;
            }
            else
                NChartBase.ToolTip = null;
        }

        private void OnTooltipPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
    }
}
