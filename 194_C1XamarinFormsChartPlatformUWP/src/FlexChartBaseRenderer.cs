/*
 * Connects a Xamarin.Forms chart model to a native UWP chart control. InitializeBaseElement stores
 * both charts and converts their behaviors and tooltip. It then binds each Forms property to the
 * matching native dependency property through converters, and hooks style and animation objects so
 * that edits inside them redraw the native chart. Native rendering, tap and tooltip events are
 * passed back to the Forms chart, and the Forms refresh and update actions call into the native
 * chart. Custom data labels are made as Forms views, then measured, positioned and hosted as
 * native elements cached by key. InitializeBaseElement must run before anything else, because
 * every handler reads the two chart fields it sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.UWP.Chart;
using C1.UWP.Chart.Interaction;
using C1.UWP.Core;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using Xamarin.Forms;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

using NBehavior = C1.UWP.Chart.Interaction.IBehavior;
using NChartBase = C1.UWP.Chart.ChartBase;
using NFlexChart = C1.UWP.Chart.FlexChart;
using NFlexPie = C1.UWP.Chart.FlexPie;
using NHitTestInfo = C1.UWP.Chart.ChartHitTestInfo;
using NTooltipLoadingEventArgs = C1.UWP.Chart.ChartTooltipLoadingEventArgs;
using NRenderEventArgs = C1.UWP.Chart.RenderEventArgs;
using NDataLabelLoadingEventArgs = C1.UWP.Chart.DataLabelLoadingEventArgs;
using NLabelPosition = C1.UWP.Chart.ChartLabelPosition;
using NRenderEngine = C1.UWP.Core.RenderEngine;

using XColor = Xamarin.Forms.Color;
using XPalette = C1.Xamarin.Forms.Chart.Palette;
using XSelectionMode = C1.Xamarin.Forms.Chart.ChartSelectionModeType;
using XPosition = C1.Xamarin.Forms.Chart.ChartPositionType;
using XOrientation = C1.Xamarin.Forms.Chart.Orientation;
using XTooltip = C1.Xamarin.Forms.Chart.ChartTooltip;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    /// <summary>
    /// Per-chart glue object: one instance pairs one Forms ChartBase with one native ChartBase for
    /// their whole lifetime.
    /// </summary>
    internal class FlexChartBaseRenderer
    {
        #region Fields

        /// <summary>
        /// Forms label views built from the data label template, keyed as "pieDataLabel{i}" for
        /// pies or "{series}datalabel{i}" for series charts.
        /// </summary>
        internal Dictionary<string, View> _XFlabelViewCache = new Dictionary<string, View>();
        /// <summary>
        /// Native elements converted from the Forms label views, under the same keys; entries are
        /// added once and then only shown or hidden.
        /// </summary>
        internal Dictionary<string, Windows.UI.Xaml.FrameworkElement> _labelViewCache = new Dictionary<string, Windows.UI.Xaml.FrameworkElement>();
        internal string labelKey;
        /// <summary>
        /// Forms-side chart, set by InitializeBaseElement; the tooltip, style, behavior and event
        /// handlers all read it.
        /// </summary>
        ChartBase XFlexChartBase;
        /// <summary>
        /// Native-side chart, set together with XFlexChartBase; style and animation handlers
        /// invalidate it.
        /// </summary>
        NChartBase NFlexChartBase; 
        #endregion

        #region Initialize Xamarin Properties

        /// <summary>
        /// Fields are assigned first, because the behavior, tooltip and style handlers attached
        /// next dereference them. Most bindings are default (Forms to native) bindings whose
        /// converters turn Forms types into native ones.
        /// </summary>
        internal void InitializeBaseElement(NChartBase NChartBase, ChartBase XChartBase)
        {
            XFlexChartBase = XChartBase;
            NFlexChartBase = NChartBase;
            NFlexChartBase.IsXF = true;
            InitFlexChartBehaviors(NFlexChartBase, XFlexChartBase);
            InitTooltip(NFlexChartBase, XFlexChartBase);
            // Assigned through the type name, so this is state shared by every renderer rather
            // than held per instance.
            XChartStyle.NChartBase = NFlexChartBase;
            NChartBase.SetBinding(Control.BackgroundProperty, XChartBase,
               (x) => x.BackgroundColor,
               new DelegateConverter((value) => ((XColor)value).ToNative(null)),
               isDefaultBinding: true);
            // Two-way, so a selection made by tapping the native chart is written back to the
            // Forms SelectedIndex.
            NChartBase.SetBinding(NChartBase.SelectedIndexProperty, XChartBase, x => x.SelectedIndex, mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);
            NChartBase.SetBinding(NChartBase.ItemsSourceProperty, XChartBase, x => x.ItemsSource, isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.PaletteProperty, XChartBase, x => x.Palette,
                new DelegateConverter((value) => ((XPalette)value).ToNative()),
                isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.SelectionModeProperty, XChartBase, x => x.SelectionMode,
                new DelegateConverter((value) => ((XSelectionMode)value).ToNative()),
                isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.BindingProperty, XChartBase, x => x.Binding, isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.LegendToggleProperty, XChartBase, x => x.LegendToggle, isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.HeaderProperty, XChartBase, x => x.Header, isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.FooterProperty, XChartBase, x => x.Footer, isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.LegendPositionProperty, XChartBase, x => x.LegendPosition,
                new DelegateConverter((value) => ((XPosition)value).ToNative()),
                isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.LegendTitleProperty, XChartBase, x => x.LegendTitle, isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.LegendOrientationProperty, XChartBase, x => x.LegendOrientation,
                new DelegateConverter((value) => ((XOrientation)value).ToNative()),
                isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.CustomPaletteProperty, XChartBase, x => x.CustomPalette,
                new DelegateConverter((value) => ((IList<XColor>)value).ToNative()),
                isDefaultBinding: true);

            NChartBase.SetBinding(NChartBase.ShowTooltipProperty, XChartBase, x => x.ShowTooltip, isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.AnimationModeProperty, XChartBase, x => x.AnimationMode, isDefaultBinding: true);
            // The converter ignores its incoming value and reads ToolTipContent from the Forms
            // chart directly, passing "" when it is null.
            NChartBase.SetBinding(NChartBase.ToolTipContentProperty, XChartBase, x => x.ToolTipContent,
                new DelegateConverter((value) => { return XChartBase.ToolTipContent != null ? XChartBase.ToolTipContent : ""; }), isDefaultBinding: true);

            // Each style converter subscribes to the style's PropertyChanged before converting it.
            // Replacing the whole style goes through this binding, while editing a property inside
            // the style goes through the handler. The value must be a non-null ChartStyle for the
            // cast to work.
            NChartBase.SetBinding(NChartBase.SelectionStyleProperty, XChartBase, x => x.SelectionStyle,
               new DelegateConverter((value) =>
               {
                   (value as ChartStyle).PropertyChanged += XSelectionStyle_PropertyChanged;
                   return (value as ChartStyle).ToNative();
               }),
               isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.HeaderStyleProperty, XChartBase, x => x.HeaderStyle,
               new DelegateConverter((value) =>
               {
                   (value as ChartStyle).PropertyChanged += XHeaderStyle_PropertyChanged;
                   return (value as ChartStyle).ToNative();
               }),
               isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.PlotStyleProperty, XChartBase, x => x.PlotStyle,
               new DelegateConverter((value) =>
               {
                   (value as ChartStyle).PropertyChanged += XPlotStyle_PropertyChanged;
                   return (value as ChartStyle).ToNative();
               }),
               isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.FooterStyleProperty, XChartBase, x => x.FooterStyle,
               new DelegateConverter((value) =>
               {
                   (value as ChartStyle).PropertyChanged += XFooterStyle_PropertyChanged;
                   return (value as ChartStyle).ToNative();
               }),
               isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.LegendStyleProperty, XChartBase, x => x.LegendStyle,
               new DelegateConverter((value) =>
               {
                   (value as ChartStyle).PropertyChanged += XLegendStyle_PropertyChanged;
                   return (value as ChartStyle).ToNative();
               }),
               isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.LegendItemStyleProperty, XChartBase, x => x.LegendItemStyle,
               new DelegateConverter((value) =>
               {
                   (value as ChartStyle).PropertyChanged += XLegendItemStyle_PropertyChanged;
                   return (value as ChartStyle).ToNative();
               }),
               isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.LegendTitleStyleProperty, XChartBase, x => x.LegendTitleStyle,
               new DelegateConverter((value) =>
               {
                   (value as ChartStyle).PropertyChanged += XLegendTitleStyle_PropertyChanged;
                   return (value as ChartStyle).ToNative();
               }),
               isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.HeaderAlignmentProperty, XChartBase, x => x.HeaderAlignment,
                new DelegateConverter((value) => ((LayoutAlignment)value).ToNativeHorizontal()),
                isDefaultBinding: true);
            NChartBase.SetBinding(NChartBase.FooterAlignmentProperty, XChartBase, x => x.FooterAlignment,
                new DelegateConverter((value) => ((LayoutAlignment)value).ToNativeHorizontal()),
                isDefaultBinding: true);
            // Any value that is not a C1Animation, null included, is bound to the native chart as
            // null.
            NChartBase.SetBinding(NChartBase.LoadAnimationProperty, XChartBase, x => x.LoadAnimation,
               new DelegateConverter((value) =>
               {
                   if (value is C1Animation)
                   {
                       (value as C1Animation).PropertyChanged += LoadAnimation_PropertyChanged;
                       return (value as C1Animation).ToNative();
                   }
                   return null;
               }),
               isDefaultBinding: true);
            // Uses the same handler as the load animation, since both only need a redraw.
            NChartBase.SetBinding(NChartBase.UpdateAnimationProperty, XChartBase, x => x.UpdateAnimation,
              new DelegateConverter((value) =>
              {
                  if (value is C1Animation)
                  {
                      (value as C1Animation).PropertyChanged += LoadAnimation_PropertyChanged;
                      return (value as C1Animation).ToNative();
                  }
                  return null;
              }),
              isDefaultBinding: true);

            //Events
            NChartBase.Rendering += OnRendering;
            NChartBase.Rendered += OnRendered;
            NChartBase.Tapped += NChartBase_ChartTapped;
            // Tooltip loading is hooked only when a custom Forms tooltip exists at this moment;
            // this condition is checked once, here.
            if (XFlexChartBase.ToolTip != null && XFlexChartBase.IsCustomTooltip)
            {
                NChartBase.ToolTipLoading += OnToolTipLoading;
            }

            // A resize hides any open tooltip, whose position was computed for the old size.
            XChartBase.SizeChanged += OnChartSizeChanged;
            // The full flag is ignored; every Forms refresh request becomes a plain native
            // Refresh.
            XChartBase.RefreshAction = (full) => NChartBase.Refresh();
            // BeginUpdate and EndUpdate are forwarded as a pair so that batched Forms changes
            // batch the native chart as well.
            XChartBase.BeginUpdateAction = () => NChartBase.BeginUpdate();
            XChartBase.EndUpdateAction = () => NChartBase.EndUpdate();
        }

        /// <summary>
        /// Each style handler copies the changed Forms style onto the native style object currently
        /// set on the chart, then invalidates so the change is redrawn.
        /// </summary>
        private void XLegendTitleStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(sender as ChartStyle, NFlexChartBase.LegendTitleStyle);
            NFlexChartBase.Invalidate();
        }

        private void XLegendItemStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(sender as ChartStyle, NFlexChartBase.LegendItemStyle);
            NFlexChartBase.Invalidate();
        }

        private void XFooterStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(sender as ChartStyle, NFlexChartBase.FooterStyle);
            NFlexChartBase.Invalidate();
        }

        private void XPlotStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(sender as ChartStyle, NFlexChartBase.PlotStyle);
            NFlexChartBase.Invalidate();
        }

        private void XSelectionStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(sender as ChartStyle, NFlexChartBase.SelectionStyle);
            NFlexChartBase.Invalidate();
        }

        private void XLegendStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(sender as ChartStyle, NFlexChartBase.LegendStyle);
            NFlexChartBase.Invalidate();
        }

        private void XHeaderStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(sender as ChartStyle, NFlexChartBase.HeaderStyle);
            NFlexChartBase.Invalidate();
        }

        /// <summary>
        /// Only redraws; the native animation object already assigned is not rebuilt here.
        /// </summary>
        private void LoadAnimation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NFlexChartBase.Invalidate();
        }

        /// <summary>
        /// Hides the Forms tooltip view and closes the native tooltip, whichever of them exists.
        /// </summary>
        private void OnChartSizeChanged(object sender, EventArgs e)
        {
            if (XFlexChartBase.ToolTip != null)
            {
                XFlexChartBase.ToolTip.IsVisible = false;
            }
            if (NFlexChartBase.ToolTip != null)
            {
                NFlexChartBase.ToolTip.IsOpen = false;
            }
        }

        /// <summary>
        /// Rebuilds the native behavior list in the same order as the Forms list, so index i refers
        /// to the same behavior on both sides. OnBehaviorPropertyChanged relies on this order. Only
        /// ZoomBehavior instances are subscribed for later changes.
        /// </summary>
        private void InitFlexChartBehaviors(NChartBase NChart, ChartBase XChart)
        {
            if (NChart == null || XChart == null)
            {
                return;
            }
            // Cleared first so native behaviors left from an earlier setup don't shift the index
            // match.
            NChart.Behaviors.Clear();
            foreach (var behavior in XChart.Behaviors)
            {
                NBehavior nBehavior = behavior.ToNative(NChart);
                NChart.Behaviors.Add(nBehavior);

                if (behavior is Interaction.ZoomBehavior)
                {
                    (behavior as Interaction.ZoomBehavior).PropertyChanged += OnBehaviorPropertyChanged;
                }
            }
        }

        private void OnBehaviorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var behavior = sender as Interaction.IBehavior;
            // Maps the Forms behavior to its native twin by position. For example, with Forms
            // Behaviors [Pan, Zoom], a Zoom change at index 1 updates NFlexChartBase.Behaviors[1].
            int index = XFlexChartBase.Behaviors.IndexOf(behavior);
            XBehavior.BehaviorPropertyChanged(NFlexChartBase.Behaviors[index], behavior, e.PropertyName, NFlexChartBase);
        }

        /// <summary>
        /// Detaches the rendering handlers and, under the same custom-tooltip test used when
        /// attaching, the tooltip-loading handler. The test reads the stored Forms chart rather
        /// than the parameter.
        /// </summary>
        internal void FinalizeBaseElement(NChartBase NChartBase, ChartBase XChartBase)
        {
            NChartBase.Rendering -= OnRendering;
            NChartBase.Rendered -= OnRendered;
            if (XFlexChartBase.ToolTip != null && XFlexChartBase.IsCustomTooltip)
            {
                NChartBase.ToolTipLoading -= OnToolTipLoading;
            }
        }

        #endregion

        #region Tooltip

        /// <summary>
        /// Adds the tooltip view to the chart's children and raises it above the other children,
        /// measures it, and places it above the hit point. It is shown only for a near hit on a
        /// real point. Example: hit at (300,120), measured 100x40, chart width 350. Then w=125 and
        /// yc=80; 300+125 exceeds 350, so xc becomes 350-125-5=220.
        /// </summary>
        private void SetTooltip(View tooltip, NHitTestInfo e)
        {
            XFlexChartBase.Children.Add(tooltip);
            XFlexChartBase.RaiseChild(tooltip);

            var tSize = tooltip.Measure(XFlexChartBase.Width, XFlexChartBase.Height);

            double xc = e.Point.X;
            double yc = e.Point.Y;
            double w = tSize.Request.Width;
            double h = tSize.Request.Height;

            // Widens the measured width by 25; the height stays as measured, so the box sits
            // exactly h above the point.
            w = tSize.Request.Width + 25;
            yc = yc - h;
            // A distance under 2 with a non-negative point index counts as a hit; otherwise the
            // tooltip is hidden.
            if (e.Distance < 2 && e.PointIndex >= 0)
            {
                var padding = 5;
                if (xc + w > XFlexChartBase.Width)
                {
                    xc = XFlexChartBase.Width - w - padding;
                }
                // If there is no room above the point, the tooltip is pinned 5 units from the top.
                if (yc < 0)
                {
                    yc = padding;
                }
                tooltip.IsVisible = true;
                tooltip.Layout(new Rectangle(xc, yc, w, h));
            }
            else
            {
                tooltip.IsVisible = false;
            }
        }

        /// <summary>
        /// Clears the Forms tooltip's BindingContext, raises the Forms ToolTipLoading event with
        /// translated hit info, and, if no handler set a context, builds a default ChartDataPoint.
        /// Series hits carry a DataPoint. Pie hits are accepted only within distance 2. In any
        /// other case the context stays null and SetTooltip decides visibility.
        /// </summary>
        private void OnToolTipLoading(object sender, NTooltipLoadingEventArgs args)
        {
            var e = args.HitTestInfo;
            // Cleared so the null check after the Forms event can tell whether a handler supplied
            // its own context.
            XFlexChartBase.ToolTip.BindingContext = null;

            if (e.DataPoint != null)
            {
                // The Forms hit info is always reported as PlotArea at the native hit point; the
                // chart values are copied in afterwards.
                var eArgs = new ChartTooltipLoadingEventArgs(new ChartHitTestInfo(XFlexChartBase, new _Point(e.Point.X, e.Point.Y), ChartElementType.PlotArea), "");
                eArgs.HitTestInfo.Percentage = e.Percentage;
                eArgs.HitTestInfo.Item = e.Item;
                eArgs.HitTestInfo.PointIndex = e.PointIndex;
                eArgs.HitTestInfo.X = e.X;
                eArgs.HitTestInfo.Y = e.Y;
                XFlexChartBase.OnToolTipLoading(eArgs);

                // A context assigned by a Forms handler takes priority over the default data
                // point.
                if (XFlexChartBase.ToolTip.BindingContext == null)
                {
                    var flexDataPoint = new ChartDataPoint(e.DataPoint.SeriesIndex, e.DataPoint.PointIndex, e.DataPoint.DataX, e.DataPoint.DataY);
                    flexDataPoint.SeriesName = e.Series.Name;
                    flexDataPoint.ValueX = e.X.ToString();
                    flexDataPoint.DataObject = (object)e.Item;
                    XFlexChartBase.ToolTip.BindingContext = (object)flexDataPoint;
                }
            }
            else if (sender is C1.UWP.Chart.FlexPie && e.Distance < 2 && e.PointIndex >= 0)
            {
                var eArgs = new ChartTooltipLoadingEventArgs(new ChartHitTestInfo(XFlexChartBase, new _Point(e.Point.X, e.Point.Y), ChartElementType.PlotArea), "");
                eArgs.HitTestInfo.Percentage = e.Percentage;
                eArgs.HitTestInfo.Item = e.Item;
                eArgs.HitTestInfo.PointIndex = e.PointIndex;

                XFlexChartBase.OnToolTipLoading(eArgs);
                if (XFlexChartBase.ToolTip.BindingContext == null)
                {
                    // Pie slices have no X/Y coordinates, so the point uses series 0 and NaN for
                    // both, with the value taken from the hit's Y.
                    var flexPieDataPoint = new ChartDataPoint(0, e.PointIndex, double.NaN, double.NaN);
                    // Name is read by property name from the bound item, with null as the
                    // fallback.
                    if (e.Item != null)
                        flexPieDataPoint.Name = ObjectEx.GetPropertyValue<string>(e.Item, "Name", null, null, null);
                    if (e.Percentage != null)
                        flexPieDataPoint.Percentage = e.Percentage;
                    flexPieDataPoint.DataObject = e.Item;
                    flexPieDataPoint.Value = e.Y;
                    XFlexChartBase.ToolTip.BindingContext = flexPieDataPoint;
                }
            }
            SetTooltip(XFlexChartBase.ToolTip, e);
        }

        #endregion

        #region DataLabels
        /// <summary>
        /// Creates one template view per item in list and caches it under a key built from the
        /// index. Example: serIndex 2, third item gives "2datalabel2"; on a pie, "pieDataLabel2".
        /// Dictionary.Add throws if a key is already cached, so a series must not be created twice
        /// without clearing the cache.
        /// </summary>
        internal void CreateXFCustomDataLabels(ChartBase chartBase, global::Xamarin.Forms.DataTemplate dataTemplate, IEnumerable list, int serIndex)
        {
            var listEnumerator = list.GetEnumerator();
            bool isPie = chartBase is FlexPie;

            string datalabelKey = "";
            int dataIndex = 0;
            while (listEnumerator.MoveNext())
            {
                datalabelKey = isPie ? "pieDataLabel" + dataIndex : serIndex + "datalabel" + dataIndex;
                View nParent = dataTemplate.CreateContent() as View;
                // Only views the template did not already parent are added to the chart's
                // children.
                if (nParent.Parent == null)
                {
                    chartBase.Children.Add(nParent);
                }
                _XFlabelViewCache.Add(datalabelKey, nParent);
                dataIndex++;
            }
            listEnumerator.Reset();
        }

        /// <summary>
        /// Sizes the native element and sets its left and top as Canvas attached properties, which
        /// take effect only while its parent is a Canvas.
        /// </summary>
        internal void SetNativeView(Windows.UI.Xaml.FrameworkElement view, NRenderEngine renderEngine, double x, double y, double width, double height)
        {
            view.Width = width;
            view.Height = height;
            Canvas.SetLeft(view, x);
            Canvas.SetTop(view, y);
        }

        /// <summary>
        /// Measures the Forms label and turns the data point's anchor into a top-left corner.
        /// Series labels are clamped inside the chart, while pie labels are only aligned. The label
        /// is then converted to a native element, cached by key, added once to the native canvas,
        /// and placed. When the chart's label position is None, the cached element is hidden
        /// instead.
        /// </summary>
        internal void OnDataLabelsLoading(ChartBase XElement, NChartBase NElement, NDataLabelLoadingEventArgs e, View xamarinView, string key)
        {
            var w = xamarinView.Measure(XElement.Width, XElement.Height);
            // Detached from the Forms chart's children before being converted and placed in the
            // native canvas below.
            if (xamarinView.Parent != null)
            {
                XElement.Children.Remove(xamarinView);
            }

            var x = e.DataPoint.Point.X;
            var y = e.DataPoint.Point.Y;
            var width = w.Request.Width;
            var height = w.Request.Height;
            bool isPie = XElement is FlexPie;
            if (!isPie)
            {
                switch (e.Position)
                {
                    // Centered above the anchor. Example: anchor (100,50), label 40x20 gives
                    // top-left (80,30).
                    case NLabelPosition.Top:
                        y -= height;
                        x -= width / 2;
                        break;
                    // Only centered horizontally, so the label's top edge sits on the anchor.
                    case NLabelPosition.Bottom:
                        x -= width / 2;
                        break;
                    case NLabelPosition.Left:
                        x -= width;
                        y -= height / 2;
                        break;
                    case NLabelPosition.Right:
                        y -= height / 2;
                        break;
                    case NLabelPosition.Center:
                        x -= width / 2;
                        y -= height / 2;
                        break;
                }

                // Clamps into the chart bounds. Example: chart width 300, x=280, width 40 gives
                // x=260. The later right and bottom checks win when a label is larger than the
                // chart.
                if (x < 0)
                {
                    x = 0;
                }
                if (x + width > XElement.Width)
                {
                    x = XElement.Width - width;
                }
                if (y < 0)
                {
                    y = 0;
                }
                if (y + height > XElement.Height)
                {
                    y = XElement.Height - height;
                }
            }
            else
            {
                var horzAlign = e.HorizontalAlign;
                var vertAlign = e.VerticalAlign;
                // FlexPie DataLabel
                switch (horzAlign)
                {
                    // Alignment 1 shifts by half the size and 2 by the full size; any other value
                    // leaves the anchor as the left or top edge.
                    case 1:
                        x -= width * 0.5;
                        break;
                    case 2:
                        x -= width;
                        break;
                }

                switch (vertAlign)
                {
                    case 1:
                        y -= height * 0.5;
                        break;
                    case 2:
                        y -= height;
                        break;
                }

            }

            // Layout is checked after positioning but before use; with None, a label that was
            // never cached simply stays unshown.
            if ((isPie && (XElement as FlexPie).DataLabel.Position == PieLabelPosition.None)
                || (!isPie && (XElement as FlexChart).DataLabel.Position == ChartLabelPosition.None))
            {
                HideDataLabels(xamarinView, key);
                return;
            }
            xamarinView.Layout(new Rectangle(x, y, width, height));
            Windows.UI.Xaml.FrameworkElement nParent = xamarinView.ToNative(XElement);
            // Only the first native element made for a key is cached, and that cached element is
            // the one HideDataLabels hides.
            if (!_labelViewCache.ContainsKey(key)) { _labelViewCache.Add(key, nParent); }
            nParent.SetVisible(true);
            // Added once: pie labels go to the pie's _canvas, and series labels go to the chart's
            // _layersCanvas.
            if (nParent.Parent == null)
            {
                if (isPie)
                {
                    (NElement as NFlexPie)._canvas.Children.Add(nParent);
                }
                else
                {
                    (NElement as NFlexChart)._layersCanvas.Children.Add(nParent);
                }
            }
            SetNativeView(nParent, (NRenderEngine)e.Engine, x, y, width, height);
        }
        /// <summary>
        /// Hides the cached native element for the key, if any; an uncached key does nothing.
        /// </summary>
        private void HideDataLabels(View xamarinView, string key)
        {
            if (_labelViewCache.ContainsKey(key))
            {
                _labelViewCache[key].SetVisible(false);
            }
        }
        #endregion

        #region Rendering and Events
        /// <summary>
        /// Passes the native render size to the Forms Rendering event with a null sender argument.
        /// </summary>
        private void OnRendering(object sender, NRenderEventArgs ne)
        {
            XFlexChartBase.InvokeRenderingEvent(null, ne.Width, ne.Height);
        }

        private void OnRendered(object sender, NRenderEventArgs ne)
        {
            XFlexChartBase.InvokeRenderedEvent(null, ne.Width, ne.Height);
        }

        /// <summary>
        /// Forwards the native tap, including whether it was a right tap and whether the pointer is
        /// down.
        /// </summary>
        private void NChartBase_ChartTapped(object sender, C1.UWP.Core.C1TappedEventArgs e)
        {
            XFlexChartBase.InvokeTappedEvent(e, e.IsRightTapped, e.IsDown);
        }
        #endregion

        #region Init
        /// <summary>
        /// Converts the Forms tooltip to a native one and follows its later property changes; with
        /// no Forms tooltip, the native tooltip is cleared to null.
        /// </summary>
        private void InitTooltip(NChartBase NChartBase, ChartBase XChartBase)
        {
            if (NChartBase == null || XChartBase == null)
            {
                return;
            }
            if (XChartBase.ToolTip != null)
            {
                NChartBase.ToolTip = XChartTooltip.ToNative(XChartBase.ToolTip, NChartBase);
                XChartBase.ToolTip.PropertyChanged += OnTooltipPropertyChanged;
            }
            else
            {
                NChartBase.ToolTip = null;
            }
        }
        /// <summary>
        /// Copies a single changed tooltip property, by name, onto the native tooltip currently set
        /// on the chart.
        /// </summary>
        private void OnTooltipPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var tooltip = sender as XTooltip;
            XChartTooltip.TooltipPropertyChanged(NFlexChartBase.ToolTip, tooltip, e.PropertyName, NFlexChartBase);
        }
        #endregion
    }
}
