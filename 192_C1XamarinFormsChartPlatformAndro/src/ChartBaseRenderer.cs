/*
 * Connects a cross-platform chart control to its native Android chart so the two behave as one
 * control. During initialization, behaviors and the tooltip are converted to native form, and most
 * chart properties are bound one-way from the cross-platform element to the native one. Selection
 * is bound both ways. Native rendering, tap, tooltip and data-label events are passed back to the
 * cross-platform element, while its hit-test, refresh and batch-update actions are routed to the
 * native chart. A matching teardown method detaches the same handlers and bindings, so the two
 * setup and teardown lists have to stay in step.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using C1.Xamarin.Forms;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using C1.Xamarin.Forms.Chart;
using C1.Xamarin.Forms.Chart.Interaction;
using C1.Android.Chart.Interaction;
using C1.Android.Chart;
using Context = Android.Content.Context;
using NC = C1.Android.Chart;
using XC = C1.Xamarin.Forms.Chart;
using BindingMode = C1.Android.Core.BindingMode;
using C1.Android.Core;
using Expressions = System.Linq.Expressions;
using AndroidGraphics = Android.Graphics;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    /// <summary>
    /// Generic base renderer shared by the concrete chart renderers. X is the cross-platform chart
    /// and N is its native Android counterpart, reached through XElement and NElement.
    /// </summary>
    public abstract class ChartBaseRenderer<X, N> : C1.Xamarin.Forms.Core.Platform.Android.C1ViewRenderer<X, N>
        where X : ChartBase
        where N : C1.Android.Chart.ChartBase
    {
        /// <summary>
        /// Initializes the core renderers.
        /// </summary>
        public static void Init()
        {
            // Only delegates to the core renderer setup; nothing chart-specific is registered
            // here.
            C1CoreRenderer.Init();
        }
        /// <summary>
        /// Constructor to create the Renderer with new Context.
        /// </summary>
        /// <param name="context">Current context.</param>
        public ChartBaseRenderer(Context context) : base(context)
        {
        }

        /// <summary> 
        /// Main initializer for the native element 
        /// </summary>
        protected override void InitializeNativeElement()
        {
            // Sets the native chart's IsXF flag to true before anything else in the setup runs.
            NElement.IsXF = true;

            // Behaviors and the tooltip are converted before the bindings are attached.
            InitFlexChartBehaviors(NElement, XElement);

            InitTooltip(NElement, XElement);

            // Gives the shared XChartStyle the native chart, before the style bindings below run
            // their ChartStyle converters.
            XChartStyle.NChartBase = NElement;

            // The background color is copied once and is not bound, so later changes to
            // XElement.BackgroundColor are not pushed here. It is skipped when the color has no
            // native value.
            if (XElement.BackgroundColor.ToNative() != null)
                NElement.BackgroundColor = XElement.BackgroundColor.ToNative().Value;

            // SelectedIndex is the only two-way binding here, so a selection made on the native
            // chart flows back to the cross-platform element. Every other binding only pushes
            // values toward the native chart.
            NElement.SetBinding(NC.ChartBase.SelectedIndexProperty, XElement, x => x.SelectedIndex, null, true, BindingMode.TwoWay);
            NElement.SetBinding(NC.ChartBase.ItemsSourceProperty, XElement, x => x.ItemsSource, null, true, BindingMode.OneWay);
            // Where a DelegateConverter is given, it casts the cross-platform value and calls its
            // ToNative extension. Bindings with no converter pass the value through unchanged.
            NElement.SetBinding(NC.ChartBase.PaletteProperty, XElement, x => x.Palette, new DelegateConverter(value => ((Palette)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.SelectionModeProperty, XElement, x => x.SelectionMode, new DelegateConverter(value => ((ChartSelectionModeType)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.BindingProperty, XElement, x => x.Binding, null, true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.LegendToggleProperty, XElement, x => x.LegendToggle, null, true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.HeaderProperty, XElement, x => x.Header, null, true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.FooterProperty, XElement, x => x.Footer, null, true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.LegendPositionProperty, XElement, x => x.LegendPosition, new DelegateConverter(value => ((ChartPositionType)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.LegendTitleProperty, XElement, x => x.LegendTitle, null, true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.LegendOrientationProperty, XElement, x => x.LegendOrientation, new DelegateConverter(value => ((Orientation)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.CustomPaletteProperty, XElement, x => x.CustomPalette, new DelegateConverter(value => ((IList<Color>)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.ShowTooltipProperty, XElement, x => x.ShowTooltip, null, true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.AnimationModeProperty, XElement, x => x.AnimationMode, null, true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.ToolTipContentProperty, XElement, x => x.ToolTipContent, null, true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.SelectionStyleProperty, XElement, x => x.SelectionStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.HeaderStyleProperty, XElement, x => x.HeaderStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.PlotStyleProperty, XElement, x => x.PlotStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.FooterStyleProperty, XElement, x => x.FooterStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.LegendStyleProperty, XElement, x => x.LegendStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.LegendItemStyleProperty, XElement, x => x.LegendItemStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.LegendTitleStyleProperty, XElement, x => x.LegendTitleStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.HeaderAlignmentProperty, XElement, x => x.HeaderAlignment, new DelegateConverter(value => ((global::Xamarin.Forms.LayoutAlignment)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.FooterAlignmentProperty, XElement, x => x.FooterAlignment, new DelegateConverter(value => ((global::Xamarin.Forms.LayoutAlignment)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.LoadAnimationProperty, XElement, x => x.LoadAnimation, new DelegateConverter(value => ((Core.C1Animation)value).ToNative()), true, BindingMode.OneWay);
            NElement.SetBinding(NC.ChartBase.UpdateAnimationProperty, XElement, x => x.UpdateAnimation, new DelegateConverter(value => ((Core.C1Animation)value).ToNative()), true, BindingMode.OneWay);

            // These three handlers forward native events to the cross-platform element.
            // FinalizeBaseElement removes them again.
            NElement.Rendering += OnRendering;
            NElement.Rendered += OnRendered;
            NElement.Tapped += NChartBase_ChartTapped;

            // The native tooltip-loading event is only handled for a custom tooltip.
            // FinalizeBaseElement unsubscribes under the same condition, so that condition must
            // still hold at teardown for the handler to be removed.
            if (XElement.ToolTip != null && XElement.IsCustomTooltip)
            {
                NElement.ToolTipLoading += OnToolTipLoading;
            }             
            // Hit testing converts the cross-platform point to native form, hit tests on the
            // native chart, and converts the result back against XElement.
            XElement.HitTestAction = point => 
            { 
                return  NElement.HitTest(point.ToNative()).FromNative(XElement);
            }; 
            // Resizing the chart hides any tooltip that is showing.
            XElement.SizeChanged += OnChartSizeChanged;

            // The full flag passed in is not used; every call performs the same native Refresh.
            XElement.RefreshAction = (full) => 
            { 
                NElement.Refresh(); 
            };            
            // Batch updates on the cross-platform element map directly onto native BeginUpdate and
            // EndUpdate, so the caller's pairing of these calls carries straight through.
            XElement.BeginUpdateAction = () => 
            { 
                NElement.BeginUpdate(); 
            };            
            XElement.EndUpdateAction = () => 
            { 
                NElement.EndUpdate(); 
            };
        }
        /// <summary>
        /// A tooltip's position is clamped against the chart width in AddCustomToolTip. After a
        /// resize it is hidden until the next tooltip load places it again. Each tooltip reference
        /// is checked for null first.
        /// </summary>
        private void OnChartSizeChanged(object sender, EventArgs e)
        {
            if (XfTooltip != null)
                XfTooltip.IsVisible = false;
            if (XElement.ToolTip != null)
                XElement.ToolTip.IsVisible = false;
        }

        /// <summary>
        /// Rebuilds the native behavior list from the cross-platform one, in the same order.
        /// OnBehaviorPropertyChanged relies on that order to pair the behaviors by index. Only zoom
        /// behaviors are watched for later property changes. If either chart is null, nothing
        /// happens.
        /// </summary>
        private void InitFlexChartBehaviors(NC.ChartBase NChart, XC.ChartBase XChart)
        {
            if (NChart == null || XChart == null)
                return;
                        
            // Clearing first keeps repeated initialization from leaving stale native behaviors in
            // the list.
            NChart.Behaviors.Clear();
            foreach (var iBehavior in XChart.Behaviors)
            {
                var item = iBehavior.ToNative(NChart);
                NChart.Behaviors.Add(item);

                if (iBehavior is C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)
                    ((C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)iBehavior).PropertyChanged += OnBehaviorPropertyChanged;
            }
        }
        /// <summary>
        /// Finds the native twin of the changed behavior by its position in the cross-platform
        /// list, then lets XBehavior copy the changed property across. This works only while both
        /// lists still line up as InitFlexChartBehaviors built them.
        /// </summary>
        private void OnBehaviorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var xBehavior = sender as C1.Xamarin.Forms.Chart.Interaction.IBehavior;
            var index = XElement.Behaviors.IndexOf(xBehavior);

            var nBehavior = NElement.Behaviors[index];
            XBehavior.BehaviorPropertyChanged(nBehavior, xBehavior, e.PropertyName, NElement);
        }

        /// <summary>
        /// Undoes InitializeNativeElement for the given native and cross-platform pair: it detaches
        /// the event handlers, then removes each property binding. The parameters hide the
        /// renderer's own NElement and XElement properties inside this method.
        /// </summary>
        internal void FinalizeBaseElement(NC.ChartBase NElement, XC.ChartBase XElement)
        {
            NElement.Rendering -= OnRendering;
            NElement.Rendered -= OnRendered;
            if (XElement.ToolTip != null && XElement.IsCustomTooltip)
            {
                NElement.ToolTipLoading -= OnToolTipLoading;
            }
            NElement.Tapped -= NChartBase_ChartTapped;
            XElement.SizeChanged -= OnChartSizeChanged;

            // The RemoveBinding list mirrors the SetBinding list above, with one entry per bound
            // property and the same binding modes. A property added to one list needs a matching
            // entry in the other.
            NElement.RemoveBinding(NC.ChartBase.BackgroundColorProperty, XElement, x => x.BackgroundColor, BindingMode.TwoWay);
            NElement.RemoveBinding(NC.ChartBase.SelectedIndexProperty, XElement, x => x.SelectedIndex, BindingMode.TwoWay);
            NElement.RemoveBinding(NC.ChartBase.ItemsSourceProperty, XElement, x => x.ItemsSource, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.PaletteProperty, XElement, x => x.Palette, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.SelectionModeProperty, XElement, x => x.SelectionMode, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.BindingProperty, XElement, x => x.Binding, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.LegendToggleProperty, XElement, x => x.LegendToggle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.HeaderProperty, XElement, x => x.Header, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.FooterProperty, XElement, x => x.Footer, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.LegendPositionProperty, XElement, x => x.LegendPosition, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.LegendTitleProperty, XElement, x => x.LegendTitle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.LegendOrientationProperty, XElement, x => x.LegendOrientation, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.CustomPaletteProperty, XElement, x => x.CustomPalette, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.ShowTooltipProperty, XElement, x => x.ShowTooltip, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.AnimationModeProperty, XElement, x => x.AnimationMode, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.ToolTipContentProperty, XElement, x => x.ToolTipContent, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.SelectionStyleProperty, XElement, x => x.SelectionStyle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.HeaderStyleProperty, XElement, x => x.HeaderStyle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.PlotStyleProperty, XElement, x => x.PlotStyle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.FooterStyleProperty, XElement, x => x.FooterStyle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.LegendStyleProperty, XElement, x => x.LegendStyle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.LegendItemStyleProperty, XElement, x => x.LegendItemStyle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.LegendTitleStyleProperty, XElement, x => x.LegendTitleStyle, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.HeaderAlignmentProperty, XElement, x => x.HeaderAlignment, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.FooterAlignmentProperty, XElement, x => x.FooterAlignment, BindingMode.OneWay);            
            NElement.RemoveBinding(NC.ChartBase.LoadAnimationProperty, XElement, x => x.LoadAnimation, BindingMode.OneWay);
            NElement.RemoveBinding(NC.ChartBase.UpdateAnimationProperty, XElement, x => x.UpdateAnimation, BindingMode.OneWay);
        }
        /// <summary>
        /// Builds a data label for a native label-loading event. If the label has a content
        /// template, the template is made into a view whose binding context exposes Value, Name,
        /// Series, Index and Length from the native data point. That view is converted to a native
        /// view. A cross-platform event is then raised so a handler can replace the view.
        /// </summary>
        protected void OnChartDataLabelsLoading(object sender, C1.Android.Chart.DataLabelLoadingEventArgs e,DataLabelBase dataLabel)
        {
            View tmp = null;
            if (dataLabel.ContentTemplate != null)
            {
                tmp = dataLabel.ContentTemplate.CreateContent() as View;
                tmp.BindingContext = new
                {
                    Value = e.DataPoint.ValueY,
                    Name = e.DataPoint.ValueX,
                    Series = e.DataPoint.SeriesName,
                    Index = e.DataPoint.PointIndex,
                    Length = e.DataPoint.BubbleSize
                };
                e.View = tmp.ToNative(this);
            }

            // The cross-platform data point carries only the series index, point index and raw X/Y
            // data. The handler also receives the label position, alignment and pie label position
            // converted from the native event.
            var dataPoint = new ChartDataPoint(e.DataPoint.SeriesIndex, e.DataPoint.PointIndex, e.DataPoint.DataX, e.DataPoint.DataY);
            // The view is kept so that a replacement from a handler can be told apart from the
            // view passed in (the native view is the one made from the template, if any).
            var xfView = e.View == null ? null : tmp;

            var args = new DataLabelLoadingEventArgs
                (dataPoint, xfView, e.Position.FromNative())
            {
                HorizontalAlign = e.HorizontalAlign,
                VerticalAlign = e.VerticalAlign,
                PieLabelPosition = e.PieLabelPosition.FromNative()
            };

            // The native view is replaced only when the handler returns true and has set a view
            // other than the template view. For example, a handler that returns true but leaves
            // args.View unchanged keeps the template's native view.
            if (XElement.OnDataLabelsLoading(args) && xfView != args.View)
                e.View = args.View.ToNative(this);
        }

        /// <summary>
        /// Mirrors a native tooltip request onto the cross-platform chart. It builds cross-platform
        /// hit-test arguments, raises the tooltip-loading event, and gives the custom tooltip a
        /// ChartDataPoint as its binding context. AddCustomToolTip then positions the tooltip or
        /// hides it.
        /// </summary>
        private void OnToolTipLoading(object sender, C1.Android.Chart.ChartTooltipLoadingEventArgs args)
        {
            var hitTestInfo = args.HitTestInfo;
            var nChart = (NC.ChartBase)sender;
            var tooltip = XElement.ToolTip;
            XC.ChartTooltipLoadingEventArgs xtooltipargs = null;
            // Non-pie charts always raise the event and also copy the hit X and Y into the
            // hit-test arguments. Pie charts take the second branch only when the touch is close
            // to a slice (distance under 2 with a valid point index).
            if (!(sender is NC.FlexPie))
            {
                xtooltipargs = new ChartTooltipLoadingEventArgs(new ChartHitTestInfo(XElement, new Point(hitTestInfo.Point.X, hitTestInfo.Point.Y),
                                                                                 ChartElementType.None), "");
                
                xtooltipargs.HitTestInfo.Percentage = hitTestInfo.Percentage;
                xtooltipargs.HitTestInfo.Item = hitTestInfo.Item;
                xtooltipargs.HitTestInfo.PointIndex = hitTestInfo.PointIndex;
                xtooltipargs.HitTestInfo.X = hitTestInfo.X;
                xtooltipargs.HitTestInfo.Y = hitTestInfo.Y;
                XElement.OnToolTipLoading(xtooltipargs);

                // The tooltip's binding context is replaced only when the hit found a data point.
                // Otherwise the tooltip keeps whatever context it had before.
                if (hitTestInfo.DataPoint != null)
                {
                    var dataPoint = new ChartDataPoint(hitTestInfo.DataPoint.SeriesIndex, hitTestInfo.DataPoint.PointIndex, hitTestInfo.DataPoint.DataX, hitTestInfo.DataPoint.DataY);
                    dataPoint.SeriesName = hitTestInfo.Series.Name;
                    // ValueX is the string form of the hit X value, for binding in the tooltip
                    // template.
                    dataPoint.ValueX = hitTestInfo.X.ToString();
                    dataPoint.DataObject = hitTestInfo.Item;
                    tooltip.BindingContext = dataPoint;
                }
            }
            else if (sender is NC.FlexPie && hitTestInfo.Distance < 2 && hitTestInfo.PointIndex >= 0) 
            {
                xtooltipargs = new ChartTooltipLoadingEventArgs(new ChartHitTestInfo(XElement, new Point(hitTestInfo.Point.X, hitTestInfo.Point.Y),
                                                                                 ChartElementType.None), "");
                xtooltipargs.HitTestInfo.Percentage = hitTestInfo.Percentage;
                xtooltipargs.HitTestInfo.Item = hitTestInfo.Item;
                xtooltipargs.HitTestInfo.PointIndex = hitTestInfo.PointIndex;
                XElement.OnToolTipLoading(xtooltipargs);

                if (tooltip != null)
                {
                    // For a pie slice the series index is fixed at 0 and the X/Y data are NaN. The
                    // slice's value is taken from hitTestInfo.Y, and its name from the item's Name
                    // property when there is an item.
                    ChartDataPoint dataPoint = new ChartDataPoint(0, hitTestInfo.PointIndex,double.NaN,double.NaN);
                    if (hitTestInfo.Item != null)
                        dataPoint.Name = hitTestInfo.Item.GetPropertyValue<string>("Name");
                    if (hitTestInfo.Percentage != null)
                        dataPoint.Percentage = hitTestInfo.Percentage;
                    
                    dataPoint.DataObject = hitTestInfo.Item;
                    dataPoint.Value = hitTestInfo.Y;
                    tooltip.BindingContext = dataPoint;
                }
            }

            // Runs for every tooltip request, including pie hits that matched neither branch;
            // AddCustomToolTip's distance test then hides the tooltip.
            AddCustomToolTip(tooltip, hitTestInfo);
            return;
        }
        /// <summary>
        /// Adds the tooltip view to the chart's children, raises it above the others and measures
        /// it against the chart's size. It anchors the tooltip at its own Point if set, otherwise
        /// at the hit point, and shows it only for a near hit on a valid point.
        /// </summary>
        private void AddCustomToolTip(ChartTooltip customTooltip, NC.ChartHitTestInfo e)
        {
            XElement.Children.Add(customTooltip);
            XElement.RaiseChild(customTooltip);
            var size = customTooltip.Measure(XElement.Width, XElement.Height);
            
            Point? point = customTooltip.Point;

            double x = point != null ? point.Value.X : e.Point.X;
            double y = point != null ? point.Value.Y : e.Point.Y;
            double width = size.Request.Width;
            double height = size.Request.Height;
            // The hit coordinates are in pixels while layout uses device-independent units. The
            // tooltip is then shifted up by its height so that it sits above the anchor.
            x = Context.ConvertPixelsToDips(x);
            y = Context.ConvertPixelsToDips(y);
            y = y - height;

            // Example: a hit at pixel (300, 200) at density 2 becomes (150, 100). With a 120×40
            // tooltip, y = 60. In a chart 200 wide, 150 + 120 > 200, so x = 200 − 120 − 5 = 75.
            if (e.Distance < 2 && e.PointIndex >= 0)
            {
                double right_x_margin = 5;
                if (x + width > XElement.Width)
                {
                    x = XElement.Width - width - right_x_margin;
                }
                // A tooltip that would start above the chart is pinned 5 units below its top edge.
                if(y<0)
                {
                    y = 5;
                }                
                customTooltip.IsVisible = true;
                customTooltip.Layout(new Rectangle(x, y, width, height));
            }
            else
            {
                customTooltip.IsVisible = false;
            }
        }
        private void OnRendering(object sender, C1.Android.Chart.RenderEventArgs ne)
        {
            // Forwards the render pass size to the cross-platform Rendering event; the first
            // argument passed is null.
            XElement.InvokeRenderingEvent(null, ne.Width, ne.Height);
        }
        private void OnRendered(object sender, C1.Android.Chart.RenderEventArgs ne)
        {
            XElement.InvokeRenderedEvent(null, ne.Width, ne.Height);
        }

        /// <summary>
        /// Passes the tap to the cross-platform element together with its right-tap and down flags.
        /// </summary>
        private void NChartBase_ChartTapped(object sender, C1.Android.Core.C1TappedEventArgs e)
        {
            XElement.InvokeTappedEvent(e, e.IsRightTapped, e.IsDown);
        }

        Frame XfTooltip;
        /// <summary>
        /// Converts the cross-platform tooltip into the native chart's tooltip and listens for its
        /// property changes. With no tooltip, the native tooltip is cleared. If either chart is
        /// null, nothing happens.
        /// </summary>
        private void InitTooltip(NC.ChartBase NElement, XC.ChartBase XElement)
        {
            if (NElement == null || XElement == null)
                return;
            if (XElement.ToolTip != null)
            {
                NElement.ToolTip = XChartTooltip.ToNative(XElement.ToolTip, NElement);
                XElement.ToolTip.PropertyChanged += OnTooltipPropertyChanged;
            }
            else
                NElement.ToolTip = null;
        }

        private void OnTooltipPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            
        }

        Label XfLabel;
    }
}
