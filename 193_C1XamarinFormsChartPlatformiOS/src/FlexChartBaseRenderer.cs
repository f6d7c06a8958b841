/*
 * Connects a Xamarin.Forms chart to its native iOS chart. InitializeBaseElement stores both charts
 * and copies the behaviors and the tooltip to the native chart. It then binds each Forms chart
 * property to the matching native property, through converters where the types differ, subscribes
 * to native rendering, tap and tooltip events, and gives the Forms chart actions that forward
 * refresh and batch-update calls. FinalizeBaseElement removes the same property bindings and
 * detaches the rendering and tooltip-loading handlers. Custom data labels are built from a
 * template into a keyed cache, then positioned and shown as native views when the native chart
 * loads each label.
 */
using C1.iOS.Chart;
using C1.iOS.Chart.Interaction;
using C1.iOS.Core;
using C1.Xamarin.Forms.Chart;
using C1.Xamarin.Forms.Chart.Interaction;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.iOS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Xamarin.Forms;
using CoreGraphics;
using UIKit;
using Foundation;
using ObjCRuntime;

namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
    /// <summary>
    /// Holds one Forms chart and one native chart per instance, so each renderer should own its own
    /// instance of this helper.
    /// </summary>
    internal class FlexChartBaseRenderer
    {
        /// <summary>
        /// Forms-side chart. It is read by every event handler after InitializeBaseElement assigns
        /// it, so handlers must not fire before that call.
        /// </summary>
        private ChartBase XFlexChartBase;
        /// <summary>
        /// Native chart paired with XFlexChartBase. OnBehaviorPropertyChanged and
        /// OnTooltipPropertyChanged write their changes to it.
        /// </summary>
        private C1.iOS.Chart.ChartBase NFlexChartBase;
        internal string labelKey;

        /// <summary>
        /// Initialize Chart With styles, behaviours, events, customTooltip
        /// </summary>
        internal void InitializeBaseElement(C1.iOS.Chart.ChartBase NChartBase, ChartBase XChartBase)
        {
            // The fields are assigned first because the handlers subscribed below read them rather
            // than their own arguments.
            XFlexChartBase = XChartBase;
            NFlexChartBase = NChartBase;

            // Marks the native chart as hosted by Xamarin.Forms before any behavior, tooltip or
            // binding is attached.
            NFlexChartBase.IsXF = true;
            InitFlexChartBehaviors(NFlexChartBase, XFlexChartBase);
            InitTooltip(NFlexChartBase, XFlexChartBase);
            // Shared with XChartStyle before the style bindings below, which convert through
            // XChartStyle.ToNative, are created.
            XChartStyle.NChartBase = NFlexChartBase;

            // Background
            NChartBase.BackgroundColor = XColor.ToNative(XChartBase.BackgroundColor);

            // SelectedIndex is the only binding here with BindingMode.TwoWay, so a selection made
            // by touch on the native chart flows back to the Forms property. Every other binding
            // uses the default mode.
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.SelectedIndexProperty, XChartBase, x => x.SelectedIndex, null, false, C1.iOS.Core.BindingMode.TwoWay);

            // Each following binding names the native property, the Forms chart as source and a
            // lambda selecting the Forms property. Enum, palette, style and animation values pass
            // through a DelegateConverter that calls the matching ToNative helper on each value.
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.ItemsSourceProperty, XChartBase, x => x.ItemsSource, null, true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.PaletteProperty, XChartBase, x => x.Palette, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((Palette)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.SelectionModeProperty, XChartBase, x => x.SelectionMode, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((ChartSelectionModeType)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.BindingProperty, XChartBase, x => x.Binding, null, true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendToggleProperty, XChartBase, x => x.LegendToggle, null, true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.HeaderProperty, XChartBase, x => x.Header, null, true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.FooterProperty, XChartBase, x => x.Footer, null, true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendPositionProperty, XChartBase, x => x.LegendPosition, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((ChartPositionType)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendTitleProperty, XChartBase, x => x.LegendTitle, null, true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendOrientationProperty, XChartBase, x => x.LegendOrientation, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((Orientation)value)), true);
            // The Forms color list is cast to IList of Xamarin.Forms.Color before conversion, so
            // CustomPalette must hold a list of that element type.
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.CustomPaletteProperty, XChartBase, x => x.CustomPalette, new C1.iOS.Core.DelegateConverter((value) => XColor.ToNative((IList<global::Xamarin.Forms.Color>)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.ShowTooltipProperty, XChartBase, x => x.ShowTooltip, null, true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.AnimationModeProperty, XChartBase, x => x.AnimationMode, null, true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.ToolTipContentProperty, XChartBase, x => x.ToolTipContent, null, true);

            // All seven style properties share one conversion from a Forms ChartStyle to a native
            // style through XChartStyle.ToNative.
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.SelectionStyleProperty, XChartBase, x => x.SelectionStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.HeaderStyleProperty, XChartBase, x => x.HeaderStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.PlotStyleProperty, XChartBase, x => x.PlotStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.FooterStyleProperty, XChartBase, x => x.FooterStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendStyleProperty, XChartBase, x => x.LegendStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendItemStyleProperty, XChartBase, x => x.LegendItemStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendTitleStyleProperty, XChartBase, x => x.LegendTitleStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);

            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.HeaderAlignmentProperty, XChartBase, x => x.HeaderAlignment, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((LayoutAlignment)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.FooterAlignmentProperty, XChartBase, x => x.FooterAlignment, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((LayoutAlignment)value)), true);

            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.LoadAnimationProperty, XChartBase, x => x.LoadAnimation, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((Core.C1Animation)value)), true);
            NChartBase.SetBinding<ChartBase>(C1.iOS.Chart.ChartBase.UpdateAnimationProperty, XChartBase, x => x.UpdateAnimation, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((Core.C1Animation)value)), true);

            // Events
            NChartBase.Rendering += new EventHandler<C1.iOS.Chart.RenderEventArgs>(OnRendering);
            // Rendering and Rendered are forwarded to the Forms chart with the native width and
            // height. See OnRendering and OnRendered.
            NChartBase.Rendered += new EventHandler<C1.iOS.Chart.RenderEventArgs>(OnRendered);
            NChartBase.Tapped += NChartBase_ChartTapped;

            // ToolTipLoading is subscribed only for a custom tooltip. Without one, the native
            // chart handles its own tooltip.
            if (XFlexChartBase.ToolTip != null && XFlexChartBase.IsCustomTooltip)
            {
                NChartBase.ToolTipLoading += OnToolTipLoading;
            }

            // Update the chart on size changed
            XChartBase.SizeChanged += OnChartSizeChanged;

            //handling updateAction 
            XChartBase.RefreshAction = new Action<bool>((full) =>
            {
                // The full flag passed by the Forms chart is not used. Every refresh request
                // becomes one native Refresh call.
                NChartBase.Refresh();
            });

            // BeginUpdateAction and EndUpdateAction let calls on the Forms chart bracket a batch
            // of changes on the native chart. They are meant to be called in matching pairs.
            XChartBase.BeginUpdateAction = new Action(() =>
            {
                NChartBase.BeginUpdate();
            });

            XChartBase.EndUpdateAction = new Action(() =>
            {
                NChartBase.EndUpdate();
            });
        }

        /// <summary>
        /// A tooltip placed for the old size would be misplaced after a resize, so it is hidden
        /// until the next tooltip load lays it out again.
        /// </summary>
        private void OnChartSizeChanged(object sender, EventArgs e)
        {
            // Hides the tooltip view on chart size change
            if (XFlexChartBase.ToolTip != null)
            {
                XFlexChartBase.ToolTip.IsVisible = false;
            }
        }

        /// <summary>
        /// Rebuilds the native behavior list from the Forms list in the same order.
        /// OnBehaviorPropertyChanged relies on that order, matching the two lists by position. A
        /// null chart on either side leaves everything unchanged.
        /// </summary>
        private void InitFlexChartBehaviors(C1.iOS.Chart.ChartBase NChart, ChartBase XChart)
        {
            if (null == NChart || null == XChart)
            {
                return;
            }

            // Clearing first keeps positions in the native list equal to positions in the Forms
            // list.
            NChart.Behaviors.Clear();

            foreach (var item in XChart.Behaviors)
            {
                var b = XBehavior.ToNative(item, NChart);
                // ZoomBehavior is the only kind whose later property changes are replayed onto the
                // native side.
                NChart.Behaviors.Add(b);
                //render behaviours 
                if (item is C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior)
                {
                    (item as C1.Xamarin.Forms.Chart.Interaction.ZoomBehavior).PropertyChanged += OnBehaviorPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Finds the changed Forms behavior by its index in the Forms list and updates the native
        /// behavior at the same index. For example, a zoom behavior at Forms index 1 updates
        /// NFlexChartBase.Behaviors[1]. This holds only while both lists keep the order set by
        /// InitFlexChartBehaviors.
        /// </summary>
        private void OnBehaviorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var xb = sender as C1.Xamarin.Forms.Chart.Interaction.IBehavior;
            int i = XFlexChartBase.Behaviors.IndexOf(xb);
            XBehavior.BehaviorPropertyChanged(NFlexChartBase.Behaviors[i], xb, e.PropertyName, NFlexChartBase);
        }

        /// <summary>
        /// Removes the same property bindings that InitializeBaseElement created, with identical
        /// arguments, and detaches the rendering handlers. The tooltip-loading handler is detached
        /// under the same custom-tooltip condition used when it was attached.
        /// </summary>
        internal void FinalizeBaseElement(C1.iOS.Chart.ChartBase NChartBase, ChartBase XChartBase)
        {

            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.SelectedIndexProperty, XChartBase, x => x.SelectedIndex, null, false, C1.iOS.Core.BindingMode.TwoWay);

            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.ItemsSourceProperty, XChartBase, x => x.ItemsSource, null, true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.PaletteProperty, XChartBase, x => x.Palette, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((Palette)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.SelectionModeProperty, XChartBase, x => x.SelectionMode, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((ChartSelectionModeType)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.BindingProperty, XChartBase, x => x.Binding, null, true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendToggleProperty, XChartBase, x => x.LegendToggle, null, true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.HeaderProperty, XChartBase, x => x.Header, null, true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.FooterProperty, XChartBase, x => x.Footer, null, true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendPositionProperty, XChartBase, x => x.LegendPosition, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((ChartPositionType)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendTitleProperty, XChartBase, x => x.LegendTitle, null, true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendOrientationProperty, XChartBase, x => x.LegendOrientation, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((Orientation)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.CustomPaletteProperty, XChartBase, x => x.CustomPalette, new C1.iOS.Core.DelegateConverter((value) => XColor.ToNative((IList<global::Xamarin.Forms.Color>)value)), true);

            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.ShowTooltipProperty, XChartBase, x => x.ShowTooltip, null, true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.AnimationModeProperty, XChartBase, x => x.AnimationMode, null, true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.ToolTipContentProperty, XChartBase, x => x.ToolTipContent, null, true);

            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.SelectionStyleProperty, XChartBase, x => x.SelectionStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.HeaderStyleProperty, XChartBase, x => x.HeaderStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.PlotStyleProperty, XChartBase, x => x.PlotStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.FooterStyleProperty, XChartBase, x => x.FooterStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendStyleProperty, XChartBase, x => x.LegendStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendItemStyleProperty, XChartBase, x => x.LegendItemStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.LegendTitleStyleProperty, XChartBase, x => x.LegendTitleStyle, new C1.iOS.Core.DelegateConverter((value) => XChartStyle.ToNative((ChartStyle)value)), true);

            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.HeaderAlignmentProperty, XChartBase, x => x.HeaderAlignment, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((LayoutAlignment)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.FooterAlignmentProperty, XChartBase, x => x.FooterAlignment, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((LayoutAlignment)value)), true);

            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.LoadAnimationProperty, XChartBase, x => x.LoadAnimation, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((Core.C1Animation)value)), true);
            NChartBase.RemoveBinding<ChartBase>(C1.iOS.Chart.ChartBase.UpdateAnimationProperty, XChartBase, x => x.UpdateAnimation, new C1.iOS.Core.DelegateConverter((value) => XFlexChart.ToNative((Core.C1Animation)value)), true);

            NChartBase.Rendering -= OnRendering;
            NChartBase.Rendered -= OnRendered;

            if (XFlexChartBase.ToolTip != null && XFlexChartBase.IsCustomTooltip)
            {
                NChartBase.ToolTipLoading -= OnToolTipLoading;
            }
        }

        /// <summary>
        /// Adds the tooltip view to the chart, raises it above the other children, then measures it
        /// against the chart size to get its width and height for placement.
        /// </summary>
        private void SetTooltip(View tooltip, C1.Android.Chart.ChartHitTestInfo e)
        {
            XFlexChartBase.Children.Add(tooltip);
            XFlexChartBase.RaiseChild(tooltip);

            var tooltipSize = tooltip.Measure(XFlexChartBase.Width, XFlexChartBase.Height);
            var pX = e.Point.X;
            var pY = e.Point.Y;
            var width = tooltipSize.Request.Width;
            var height = tooltipSize.Request.Height;

            // The tooltip starts with its bottom edge at the hit point.
            pY -= height; // Offset the height to position tooltip above the hit point

            // The tooltip is shown only for a hit on a real point: a distance below 2 and a
            // non-negative point index. Otherwise it is hidden.
            if (e.Distance < 2 && e.PointIndex >= 0)
            {
                double offset = 5.0; // Offset tooltip from edges

                // Example: with a hit at (250, 40), an 80 by 60 tooltip and a chart 300 wide, pY
                // becomes -20 and is reset to 5. Because 250 + 80 exceeds 300, pX becomes 300 - 80
                // - 5 = 215.
                if (pX + width > XFlexChartBase.Width)
                {
                    pX = XFlexChartBase.Width - width - offset;
                }

                if (pY < 0)
                {
                    pY = offset;
                }

                tooltip.IsVisible = true;
                tooltip.Layout(new Rectangle(pX, pY, width, height));
            }
            else
            {
                tooltip.IsVisible = false;
            }
        }
        /// <summary>
        /// Builds a Forms hit-test copy of the native hit info and raises the Forms ToolTipLoading
        /// event, so user code can set a binding context. If user code leaves it null, a default
        /// ChartDataPoint is bound instead. SetTooltip then places or hides the view.
        /// </summary>
        private void OnToolTipLoading(object sender, C1.iOS.Chart.ChartTooltipLoadingEventArgs args)
        {
            var e = args.HitTestInfo;
            var NativeElement = (C1.iOS.Chart.ChartBase)sender;
            // Cleared first so the null check after OnToolTipLoading shows whether a handler
            // supplied its own context.
            XFlexChartBase.ToolTip.BindingContext = null;

            // A hit with a data point, the cartesian case, copies the X and Y values as well. The
            // default context carries the series and point indices, the data values, the series
            // name and the item.
            if (null != e.DataPoint)
            {
                var tempTooltipArgs = new ChartTooltipLoadingEventArgs(new ChartHitTestInfo(XFlexChartBase, new _Point(e.Point.X, e.Point.Y), ChartElementType.None), "");
                tempTooltipArgs.HitTestInfo.Percentage = e.Percentage;
                tempTooltipArgs.HitTestInfo.Item = e.Item;
                tempTooltipArgs.HitTestInfo.PointIndex = e.PointIndex;
                tempTooltipArgs.HitTestInfo.X = e.X;
                tempTooltipArgs.HitTestInfo.Y = e.Y;
                XFlexChartBase.OnToolTipLoading(tempTooltipArgs);
                if (XFlexChartBase.ToolTip.BindingContext == null)
                {
                    // ValueX is the text form of the hit X value, and DataObject is the bound
                    // source item.
                    var info = new ChartDataPoint(e.DataPoint.SeriesIndex, e.DataPoint.PointIndex, e.DataPoint.DataX, e.DataPoint.DataY);
                    info.SeriesName = e.Series.Name;
                    info.ValueX = e.X.ToString();
                    info.DataObject = e.Item;
                    XFlexChartBase.ToolTip.BindingContext = info;
                }
            }
            // if FlexPie
            else if (sender is C1.iOS.Chart.FlexPie && e.Distance < 2 && e.PointIndex >= 0)
            {
                var tempTooltipArgs = new ChartTooltipLoadingEventArgs(new ChartHitTestInfo(XFlexChartBase, new _Point(e.Point.X, e.Point.Y), ChartElementType.None), "");
                tempTooltipArgs.HitTestInfo.Percentage = e.Percentage;
                tempTooltipArgs.HitTestInfo.Item = e.Item;
                tempTooltipArgs.HitTestInfo.PointIndex = e.PointIndex;
                XFlexChartBase.OnToolTipLoading(tempTooltipArgs);
                if (XFlexChartBase.ToolTip.BindingContext == null)
                {
                    // A pie slice has no X or Y data, so NaN fills those slots and series index 0
                    // is used. The slice name is read from the item's Name property.
                    var info = new ChartDataPoint(0, e.PointIndex, double.NaN, double.NaN);
                    if (e.Item != null)
                    {
                        // Name
                        info.Name = e.Item.GetPropertyValue<string>("Name");
                    }

                    if (e.Percentage != null)
                    {
                        info.Percentage = e.Percentage;
                    }

                    // DataObject
                    info.DataObject = e.Item;

                    // Value
                    info.Value = e.Y;
                    XFlexChartBase.ToolTip.BindingContext = info;
                }
            }
            // Runs in every case, even when neither branch set a context. The hit test inside
            // SetTooltip then decides visibility.
            SetTooltip(XFlexChartBase.ToolTip, e);
        }

        #region DataLabels

        // Although this call is very custom to the iOS chartRenderer and we are aware of differences in the approach of iOS and android
        // We are reusing the interfaces which have been supported through out xamarin controls, so its aware
        // that we have to pass the name of approach used in Android for setting dataLabel
        internal System.Collections.Generic.Dictionary<string, View> _XFlabelViewCache = new System.Collections.Generic.Dictionary<string, View>();
        /// <summary>
        /// Creates one template view per item in the list and stores each one under a key. The key
        /// is "pieDataLabel" plus the item position for a pie, or the series index plus "datalabel"
        /// plus the position otherwise. For example, series 1 gives "1datalabel0", "1datalabel1",
        /// and so on. Dictionary.Add throws if a key is already present, so each series should be
        /// created only once.
        /// </summary>
        internal void CreateXFCustomDataLabels(ChartBase chartBase, DataTemplate dataTemplate, IEnumerable list, int serIndex)
        {
            IEnumerator enumlist = list.GetEnumerator();
            var isFlexPie = chartBase is FlexPie;
            var key = "";
            var index = 0;
            while(enumlist.MoveNext())
            {
                key = isFlexPie ? "pieDataLabel" + index: serIndex + "datalabel" + index;
                var labelTemplate = dataTemplate.CreateContent() as View;
                // The view is added to the Forms chart's children so it can be measured.
                // OnDataLabelsLoading detaches it again before showing it natively.
                if (labelTemplate.Parent == null)
                {
                    chartBase.Children.Add(labelTemplate);
                }
                _XFlabelViewCache.Add(key,labelTemplate);
                index++;
            }
            // Returns the enumerator to the start after the count-only walk over the items.
            enumlist.Reset();
        }

        /// <summary>
        /// Places the native view by setting its frame to the given rectangle in the native chart's
        /// coordinates.
        /// </summary>
        internal void SetNativeView(UIView view, C1.iOS.Core.RenderEngine renderEngine, double x, double y, double width, double height)
        {
            view.Frame = new CGRect(x, y, width, height);
        }
        /// <summary>
        /// Native label views keyed like _XFlabelViewCache. Each key is added once, and later loads
        /// reuse the cached native view.
        /// </summary>
        internal Dictionary<string, UIView> _labelViewCache = new Dictionary<string, UIView>();
        /// <summary>
        /// Measures the Forms label, computes its top-left corner from the native data point and
        /// label position, then shows it as a native subview of the native chart, or hides the
        /// cached view when data labels are turned off.
        /// </summary>
        internal void OnDataLabelsLoading(ChartBase XElement, C1.iOS.Chart.ChartBase NElement, C1.iOS.Chart.DataLabelLoadingEventArgs e, View xamarinView, string key)
        {
            var templateRenderResult = xamarinView.Measure(XElement.Width, XElement.Height);
            // After measuring, the view is detached from the Forms chart, and its native
            // counterpart is added to NElement instead.
            if (xamarinView.Parent != null)
            {
                XElement.Children.Remove(xamarinView);
            }

            var pX = e.DataPoint.Point.X;
            var pY = e.DataPoint.Point.Y;
            var width = templateRenderResult.Request.Width;
            var height = templateRenderResult.Request.Height;

            // Get label position
            if (!(XElement is FlexPie))
            {
                switch (e.Position)
                {
                // Example: for a point at (100, 50) and a 40 by 20 label, Top gives (80, 30),
                // centered above the point.
                case C1.iOS.Chart.ChartLabelPosition.Top: // Top: y - height, x - width/2.0
                    pY -= height;
                    pX -= width / 2.0;
                    break;
                case C1.iOS.Chart.ChartLabelPosition.Left:  // Left: y - height/2.0, x - width       
                    pX -= width;
                    pY -= height / 2.0;
                    break;
                case C1.iOS.Chart.ChartLabelPosition.Bottom: // Bottom: y, x - width/2.0
                    pX -= width / 2.0;
                    break;
                case C1.iOS.Chart.ChartLabelPosition.Right: // Right: y - height/2.0, x
                    pY -= height / 2.0;
                    break;
                case C1.iOS.Chart.ChartLabelPosition.Center: // Center: y - height/2.0, x - width/2.0
                    pX -= width / 2.0;
                    pY -= height / 2.0;
                    break;
                }

                // Avoid displaying outside the chart's area
                if (pX < 0)
                {
                    pX = 0;
                }

                if (pX + width > XElement.Width)
                {
                    pX = XElement.Width - width;
                }

                if (pY < 0)
                    pY = 0;

                if (pY + height > XElement.Height)
                {
                    pY = XElement.Height - height;
                }
            }
            else
            {
                // Pie labels are aligned by the native alignment values
                switch (e.HorizontalAlign)
                {
                case 1:
                    pX -= 0.5 * width;
                    break;
                case 2:
                    pX -= width;
                    break;
                }

                switch (e.VerticalAlign)
                {
                case 1:
                    pY -= 0.5 * height;
                    break;
                case 2:
                    pY -= height;
                    break;
                }
            }

            // With && binding tighter than ||, this tests the pie label position for a FlexPie and
            // the FlexChart label position for any other chart.
            if (XElement is FlexPie && (XElement as FlexPie).DataLabel.Position == PieLabelPosition.None || !(XElement is FlexPie) && (XElement as FlexChart).DataLabel.Position == ChartLabelPosition.None)
            {
                HideDataLabels(xamarinView, key);
            }
            else
            {
                xamarinView.Layout(new Rectangle(pX, pY, width, height));
                // The Forms view is laid out at the computed rectangle before it is converted, and
                // the first native view created for a key is the one cached.
                UIView NativeView = xamarinView.ToNative(XElement);
                if (!_labelViewCache.ContainsKey(key))
                {
                    _labelViewCache.Add(key, NativeView);
                }
                NativeView.Hidden = false;
                // The native view is added to the chart only once. Later loads just move it and
                // make it visible again.
                if (NativeView.GetParent() == null)
                {
                    NElement.Add(NativeView);
                }
            }
        }
        /// <summary>
        /// Hides the cached native view for the key. A key that was never shown has no cached view,
        /// so nothing happens.
        /// </summary>
        private void HideDataLabels(View xamarinView, string key)
        {
            if (_labelViewCache.ContainsKey(key))
            {
                _labelViewCache[key].Hidden = true;
            }
        }

        #endregion

        #region EventHandling

        private void OnRendering(object sender, C1.iOS.Chart.RenderEventArgs ne)
        {
            // Forwards the native render size to the Forms Rendering event. No render engine is
            // passed, so the argument is null.
            XFlexChartBase.InvokeRenderingEvent(null, ne.Width, ne.Height);
        }

        private void OnRendered(object sender, C1.iOS.Chart.RenderEventArgs ne)
        {
            XFlexChartBase.InvokeRenderedEvent(null, ne.Width, ne.Height);
        }

        private void NChartBase_ChartTapped(object sender, C1.iOS.Core.C1TappedEventArgs e)
        {
            // Passes the native tap arguments through with their right-tap and pointer-down flags.
            XFlexChartBase.InvokeTappedEvent(e, e.IsRightTapped, e.IsDown);
        }

        #endregion

        /// <summary>
        /// Converts the Forms tooltip to a native tooltip and keeps the two in step through
        /// PropertyChanged. A Forms tooltip of null clears the native one, and a null chart on
        /// either side leaves everything unchanged.
        /// </summary>
        private void InitTooltip(C1.iOS.Chart.ChartBase NChartBase, ChartBase XChartBase)
        {

            if (null == NChartBase || null == XChartBase)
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
        /// Replays each Forms tooltip property change onto the native tooltip held by
        /// NFlexChartBase, by property name.
        /// </summary>
        private void OnTooltipPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var xtooltip = sender as ChartTooltip;
            XChartTooltip.TooltipPropertyChanged(NFlexChartBase.ToolTip, xtooltip, e.PropertyName, NFlexChartBase);
        }
    }
}
