using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    public abstract partial class ChartBase
    {
        #region TemplateProperties
        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        public static readonly BindableProperty PaletteProperty =
                BindablePropertyEx.Register<ChartBase, Palette>(nameof(Palette),
                        Palette.Standard,
                        (s, o, n) => { s.PalettePropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="ShowTooltip"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ShowTooltipProperty =
          BindablePropertyEx.Register<ChartBase, bool>(nameof(ShowTooltip), true,
                  (s, o, n) => { s.ShowTooltipPropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty =
                BindablePropertyEx.Register<ChartBase, ChartSelectionModeType>(nameof(SelectionMode), ChartSelectionModeType.None,
                        (s, o, n) => { s.OnSelectionModePropertyChanged(o, n); });
        /// <summary>
        /// Identifies the <see cref="SelectedIndex"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
                BindablePropertyEx.Register<ChartBase, int>(nameof(SelectedIndex), -1,
                        (s, o, n) => { s.OnSelectionChanged(); });
        /// <summary>
        /// Identifies the <see cref="SelectionStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SelectionStyleProperty =
               BindablePropertyEx.Register<ChartBase, ChartStyle>(nameof(SelectionStyle), null,
                       (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="Binding"/> dependency property.
        /// </summary>
        public static readonly BindableProperty BindingProperty =
                BindablePropertyEx.Register<ChartBase, string>(nameof(Binding), string.Empty,
                        (s, o, n) => { s.DataPropertyChanged(o); });
        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
                BindablePropertyEx.Register<ChartBase, object>(nameof(ItemsSource), (object)null,
                        (s, o, n) => { s.DataPropertyChanged(o); });
        /// <summary>
        /// Identifies the <see cref="LegendToggle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LegendToggleProperty =
                BindablePropertyEx.Register<ChartBase, bool>(nameof(LegendToggle), false);

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeaderProperty =
                BindablePropertyEx.Register<ChartBase, string>(nameof(Header), (string)null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="Footer"/> dependency property.
        /// </summary>
        public static readonly BindableProperty FooterProperty =
                BindablePropertyEx.Register<ChartBase, string>(nameof(Footer), (string)null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="HeaderStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeaderStyleProperty =
                BindablePropertyEx.Register<ChartBase, ChartStyle>(nameof(HeaderStyle), (ChartStyle)null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="PlotStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty PlotStyleProperty =
                BindablePropertyEx.Register<ChartBase, ChartStyle>(nameof(PlotStyle), (ChartStyle)null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="HeaderAlignment"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeaderAlignmentProperty =
                BindablePropertyEx.Register<ChartBase, LayoutAlignment>(nameof(HeaderAlignment),
                        global::Xamarin.Forms.LayoutAlignment.Center,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="FooterStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty FooterStyleProperty =
                BindablePropertyEx.Register<ChartBase, ChartStyle>(nameof(FooterStyle), (ChartStyle)null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="FooterAlignment"/> dependency property.
        /// </summary>
        public static readonly BindableProperty FooterAlignmentProperty =
                BindablePropertyEx.Register<ChartBase, LayoutAlignment>(nameof(FooterAlignment),
                        global::Xamarin.Forms.LayoutAlignment.Center,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="LegendPosition"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LegendPositionProperty =
                BindablePropertyEx.Register<ChartBase, ChartPositionType>(nameof(LegendPosition), ChartPositionType.Auto,
                        (s, o, n) => { s.LegendPositionChanged(); });
        /// <summary>
        /// Identifies the <see cref="LegendStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LegendStyleProperty =
                BindablePropertyEx.Register<ChartBase, ChartStyle>(nameof(LegendStyle), (ChartStyle)null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="LegendItemStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LegendItemStyleProperty =
                BindablePropertyEx.Register<ChartBase, ChartStyle>(nameof(LegendItemStyle), (ChartStyle)null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="LegendTitle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LegendTitleProperty =
                BindablePropertyEx.Register<ChartBase, string>(nameof(LegendTitle), (string)null,
                        (s, o, n) => { s.LegendTitleChanged(); });
        /// <summary>
        /// Identifies the <see cref="LegendTitleStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LegendTitleStyleProperty =
                BindablePropertyEx.Register<ChartBase, ChartStyle>(nameof(LegendTitleStyle), (ChartStyle)null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="LegendOrientation"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LegendOrientationProperty =
                BindablePropertyEx.Register<ChartBase, Orientation>(nameof(LegendOrientation), Orientation.Auto,
                        (s, o, n) => { s.LegendOrientationChanged(); });
        /// <summary>
        /// Identifies the <see cref="ToolTipContent"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ToolTipContentProperty =
          BindablePropertyEx.Register<ChartBase, string>(nameof(ToolTipContent), C1.Xamarin.Forms.Chart.ChartBase.DEFAULT_CHART_TOOLTIP_CONTENT,
             (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="ToolTip"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ToolTipProperty =
             BindablePropertyEx.Register<ChartBase, ChartTooltip>(nameof(ToolTip),
                         (ChartTooltip)null,
                         (s, o, n) => { s.TooltipChanged(); });
        /// <summary>
        /// Identifies the <see cref="CustomPalette"/> dependency property.
        /// </summary>
        public static readonly BindableProperty CustomPaletteProperty =
              BindablePropertyEx.Register<ChartBase, IList<Color>>(nameof(CustomPalette), null,
                      (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="LoadAnimation"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LoadAnimationProperty =
                BindablePropertyEx.Register<ChartBase, C1Animation>(nameof(LoadAnimation), null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="UpdateAnimation"/> dependency property.
        /// </summary>
        public static readonly BindableProperty UpdateAnimationProperty =
                BindablePropertyEx.Register<ChartBase, C1Animation>(nameof(UpdateAnimation), null,
                        (s, o, n) => { s.PropertyChanged(); });
        /// <summary>
        /// Identifies the <see cref="AnimationMode"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AnimationModeProperty =
        BindablePropertyEx.Register<ChartBase, AnimationMode>(nameof(AnimationMode),
                        AnimationMode.None,
                        (s, o, n) => { s.AnimationModeChanged(); });
        #endregion TemplateProperties

        #region ** boilerplate
        /// <summary>
        /// Raised before the chart is rendered.
        /// </summary>
        public event EventHandler<RenderEventArgs> Rendering;
        /// <summary>
        /// Raised after the chart has been rendered.
        /// </summary>
        public event EventHandler<RenderEventArgs> Rendered;
        /// <summary>
        /// Raised after user has clicked the data/legend items.
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Raised when the user taps the chart.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Tapped;

        /// <summary>
        /// Creates the args only when someone has subscribed and returns null otherwise. Callers
        /// must treat null as "no handler ran" before reading anything a handler left on the args.
        /// </summary>
        internal C1TappedEventArgs InvokeTappedEvent(object nativeEventArgs, bool isRightTapped, bool isDown)
        {
            if (Tapped != null)
            {
                C1TappedEventArgs args = new C1TappedEventArgs(nativeEventArgs, isRightTapped, isDown, false);
                Tapped(this, args);
                return args;
            }
            return null;
        }

        /// <summary>
        /// The args are returned so the caller can read what Rendering handlers set on them. Null
        /// means nobody subscribed.
        /// </summary>
        internal RenderEventArgs InvokeRenderingEvent(IRenderEngine renderEngine, double width, double height)
        {
            if (Rendering != null)
            {
                RenderEventArgs ev = new RenderEventArgs(renderEngine, width, height);
                Rendering(this, ev);
                return ev;
            }
            return null;
        }

        /// <summary>
        /// Returns null when Rendered has no subscribers, the same contract as
        /// InvokeRenderingEvent.
        /// </summary>
        internal RenderEventArgs InvokeRenderedEvent(IRenderEngine renderEngine, double width, double height)
        {
            if (Rendered != null)
            {
                RenderEventArgs ev = new RenderEventArgs(renderEngine, width, height);
                Rendered(this, ev);
                return ev;
            }
            return null;
        }

        /// <summary>
        /// Suspends binding/layout operations until the method <see cref="EndUpdate"/> is called.
        /// </summary>
        public void BeginUpdate()
        {
            // This class never assigns BeginUpdateAction. While it is null, BeginUpdate does
            // nothing.
            if (BeginUpdateAction != null)
            {
                BeginUpdateAction();
            }
        }

        /// <summary>
        /// Restores binding/layout operations suspended by calling <see cref="BeginUpdate"/>.
        /// </summary>
        public void EndUpdate()
        {
            if (EndUpdateAction != null)
            {
                EndUpdateAction();
            }
        }

        /// <summary>
        /// Hooks behind BeginUpdate and EndUpdate. Both stay null until assigned, and a null hook
        /// means the call is ignored.
        /// </summary>
        internal Action BeginUpdateAction { get; set; }
        internal Action EndUpdateAction { get; set; }
        #endregion  ** boilerplate

        #region ** IChartBase
        IChartLegend IChartBase.Legend
        {
            get { return _legend; }
        }

        /// <summary>
        /// The custom list is used only when Palette is Custom and the list holds at least one
        /// color. Otherwise colors come from _paletteHelper, which PalettePropertyChanged keeps in
        /// step with Palette.
        /// </summary>
        object IPalette.GetColor(int i)
        {
            if (Palette == Palette.Custom && CustomPalette != null && CustomPalette.Count > 0)
            {
                // Indices wrap around the list: with 3 custom colors, i = 4 gives color 1. i must
                // not be negative, because % keeps the sign of i and the indexer would then get a
                // negative index.
                return CustomPalette[i % CustomPalette.Count];
            }
            return _paletteHelper.GetColor(i);
        }
        object IPalette.GenerateBorderColor(object color)
        {
            return _paletteHelper.GenerateBorderColor(color);
        }
        /// <summary>
        /// Maps a style name to a drawing style. "Selected" and "Plot" return null when their
        /// property was set to null. "Header" and "Footer" always return a style because their
        /// alignment has to be applied to it. Any other name gets a default style stroked with the
        /// theme foreground color.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            LayoutAlignment left = LayoutAlignment.Start;
            LayoutAlignment right = LayoutAlignment.End;

            if (name == "Selected")
            {
                return SelectionStyle == null ? null : SelectionStyle.ToStyle();
            }
            else if (name == "Header")
            {
                var style = HeaderStyle == null ? new _Style() : HeaderStyle.ToStyle();
                // Start maps to Near and End maps to Far. Center, Fill and every other value fall
                // through to Center.
                style.HAlign = HeaderAlignment == left ? Alignment.Near : (HeaderAlignment == right ? Alignment.Far : Alignment.Center);
                return style;
            }
            else if (name == "Footer")
            {
                var style = FooterStyle == null ? new _Style() : FooterStyle.ToStyle();
                style.HAlign = FooterAlignment == left ? Alignment.Near : (FooterAlignment == right ? Alignment.Far : Alignment.Center);
                return style;
            }
            else if (name == "Plot")
            {
                return PlotStyle == null ? null : PlotStyle.ToStyle();
            }
            return new _Style() { Stroke = ThemeEx.ForegroundColor };
        }

        string IChartBase.Header
        {
            get { return this.Header; }
            set { this.Header = value; }
        }
        string IChartBase.Footer
        {
            get { return this.Footer; }
            set { this.Footer = value; }
        }

        /// <summary>
        /// Raises Rendering and discards the args. Use InvokeRenderingEvent when the caller needs
        /// them back.
        /// </summary>
        void IChartBase.OnRendering(IRenderEngine engine, double w, double h)
        {
            // The delegate is copied first, so a handler removed between the check and the call
            // cannot leave a null to invoke.
            var hr = Rendering;
            if (hr != null)
            {
                hr(this, new RenderEventArgs(engine, w, h));
            }
        }
        void IChartBase.OnRendered(IRenderEngine engine, double w, double h)
        {
            var hr = Rendered;
            if (hr != null)
            {
                hr(this, new RenderEventArgs(engine, w, h));
            }
        }

        private void OnTapped(C1TappedEventArgs args)
        {
            var he = Tapped;
            if (he != null)
            {
                he(this, args);
            }
        }
        #endregion ** IChartBase

        #region ** IBrushConverter
        
        /// <summary>
        /// Only boxed ints convert, formatted as hex padded to at least four digits. 255 becomes
        /// "00FF", and 0x12345 keeps all five digits as "12345". Everything else, including null,
        /// returns null.
        /// </summary>
        string IBrushConverter.Convert(object brush)
        {
            if (brush is int)
            {
                return string.Format("{0:X4}", (int)brush);
            }
            return null;
        }

        /// <summary>
        /// Never converts back; always returns null.
        /// </summary>
        object IBrushConverter.ConvertBack(string s)
        {
            return null;
        }
        #endregion ** IBrushConverter

        #region ** candidate for shared code with Shapes

        /// <summary>
        /// Replaces the named chart style with a new ChartStyle built from style. Null, empty or
        /// unknown names are ignored. Each assignment goes through the bindable property and so
        /// triggers a redraw.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (name == "Header")
                {
                    HeaderStyle = new ChartStyle(style);
                }
                else if (name == "Footer")
                {
                    FooterStyle = new ChartStyle(style);
                }
                else if (name == "Plot")
                {
                    PlotStyle = new ChartStyle(style);
                }
                else if (name == "Selected")
                {
                    SelectionStyle = new ChartStyle(style);
                }
            }
        }

        #endregion ** candidate for shared code with Shapes

        #region ** change events
        void AnimationModeChanged()
        {
            PropertyChanged();
        }

        /// <summary>
        /// Callback when a property changed.
        /// </summary>
        protected void PropertyChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Callback when the SelectionMode property changed.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected void OnSelectionModePropertyChanged(ChartSelectionModeType oldValue, ChartSelectionModeType newValue)
        {
            // Acts only when the mode actually changes and a tooltip object is set. It closes the
            // tooltip and hides the default tooltip frame, so nothing opened under the old mode
            // stays shown, and then redraws.
            if (newValue != oldValue && ToolTip != null)
            {
                if (ToolTip != null)
                {
                    ToolTip.IsOpen = false;
                }
                if (this.XFAndroidDefaultToolTip != null)
                {
                    this.XFAndroidDefaultToolTip.IsVisible = false;
                }
                Invalidate();
            }
        }
        /// <summary>
        /// Called when tooltip is changed
        /// </summary>
        protected void TooltipChanged()
        {
            // Any assignment to ToolTip marks it as custom, including the one made in the
            // constructor.
            IsCustomTooltip = true;
            Invalidate();
        }

        /// <summary>
        /// Called when the selection is changed.
        /// </summary>
        protected internal virtual void OnSelectionChanged()
        {
            // Runs whenever SelectedIndex changes and only raises SelectionChanged. Nothing here
            // redraws, so overrides that change what is drawn need to invalidate themselves.
            OnSelectionChanged(EventArgs.Empty);
        }

        internal Action<bool> RefreshAction { get; set; }

        /// <summary>
        /// Request re-drawing the chart
        /// </summary>
        /// <param name="fullUpdate">true if do a full redrawing to update visual elements such as color, border... if you only changed the position of the data then set it to false</param>
        public void Refresh(bool fullUpdate = true)
        {
            // When RefreshAction is unset, Refresh does nothing.
            if (RefreshAction != null)
            {
                RefreshAction(fullUpdate);
            }
        }

        /// <summary>
        /// Called when a data property changed.
        /// </summary>
        protected void DataPropertyChanged(object oldValue)
        {
            // Both ItemsSource and Binding route here. Depending on which one changed, oldValue is
            // either the previous source or the previous binding string. The flag is set before
            // OnItemsSourceChanged runs so an override can see that ranges need recalculating.
            _dataChanged = true;
            OnItemsSourceChanged(oldValue);
        }

        void PalettePropertyChanged()
        {
            // The helper is updated before the redraw so the redraw already uses the new palette's
            // colors. CustomPalette changes only redraw, because GetColor reads that list
            // directly.
            _paletteHelper.Update(Palette);
            Invalidate();
        }
      
        void ShowTooltipPropertyChanged()
        {
            Invalidate();
        }

        //Called when the LegendPosition changed.
        void LegendPositionChanged()
        {
            // Only forwarded to the legend; no Invalidate is called here.
            _legend.Position = LegendPosition;
        }

        //Called when the LegendTitle changed.
        void LegendTitleChanged()
        {
            _legend.Title = LegendTitle;
        }

        //Called when the LegendOrientation changed.
        void LegendOrientationChanged()
        {
            _legend.Orientation = LegendOrientation;
        }
        #endregion  ** change events

        #region ** debug
        internal virtual void InvalidateLayout()
        {
        }
        #endregion ** debug

        internal Func<global::Xamarin.Forms.Point, ChartHitTestInfo> HitTestAction { get; set; }

        /// <summary>
        /// Called on ItemsSource changed.
        /// </summary>
        /// <param name="oldValue"></param>
        protected virtual void OnItemsSourceChanged(object oldValue)
        {
            Invalidate();
        }

        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected void OnSelectionChanged(System.EventArgs e)
        {
            var handler = this.SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the tool tip is about to be shown.
        /// </summary>
        public event EventHandler<ChartTooltipLoadingEventArgs> ToolTipLoading;

        /// <summary>
        /// Returns true when at least one handler ran, which tells the caller that the tooltip
        /// content was left to the handlers.
        /// </summary>
        internal bool OnToolTipLoading(ChartTooltipLoadingEventArgs e)
        {
            if (ToolTipLoading != null)
            {
               ToolTipLoading(this, e);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Looks only at ToolTipLoading subscribers. Unlike HasCustomDataLabel, it does not consult
        /// IsCustomTooltip.
        /// </summary>
        internal bool HasCustomToolTip()
        {
            return ToolTipLoading != null;
        }
        /// <summary>
        /// Default ToolTipContent shows the series name, x and y on three lines. Each braced name
        /// is filled in per data point.
        /// </summary>
        private const string DEFAULT_CHART_TOOLTIP_CONTENT = "{seriesName}\n{x}\n{y}";

        /// <summary>
        /// Occurs when a data label is about to be added to the visual tree.
        /// </summary>
        public event EventHandler<DataLabelLoadingEventArgs> DataLabelsLoading;

        internal bool OnDataLabelsLoading(DataLabelLoadingEventArgs args)
        {
            if (DataLabelsLoading != null)
            {
                DataLabelsLoading(this, args);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the flag is set or when DataLabelsLoading has subscribers.
        /// </summary>
        internal bool HasCustomDataLabel()
        {
            return IsCustomDatalabel || DataLabelsLoading != null;
        }

        _Margin IChartBase.GetMargin()
        {
            _Margin m = new _Margin();
            return m;
        }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occurs when the element is disposed
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Disposes of any managed or unmanaged resources used by the control.
        /// </summary>
        public void Dispose()
        {
            // Only raises Disposed; this method releases nothing itself.
            Disposed?.Invoke(this, new EventArgs());
        }
    }
}
