/*
 * Provides the abstract base chart control, which holds styling, palette, legend, tooltip,
 * selection, animation and behavior state as dependency properties and fields, while derived
 * classes supply Invalidate and HitTest. Most property changes end in a call to Invalidate, either
 * directly or through data, selection or palette handlers that first adjust shared state such as
 * _dataChanged, animationProcessType or the palette helper. Data flows in through ItemsSource: the
 * control subscribes to the source's collection-change notifications, shifts SelectedIndex to
 * follow inserts and removals, and redraws unless a BeginUpdate/EndUpdate block is open. Pointer
 * movement drives tooltips: each move hit-tests the point, fills a keyword template and positions
 * the tooltip's popup above the pointer. The control also exposes itself to shared rendering code
 * through IChartBase, IStyleProvider, IPalette and IBrushConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml.Input;
using System.Collections.ObjectModel;
using C1.UWP.Chart.Interaction;
using System.Collections.Specialized;

namespace C1.UWP.Chart
{
    public abstract partial class ChartBase : Control, IChartBase, IStyleProvider, IPalette, IBrushConverter
    {
        /// <summary>
        /// Last collection-change notification received from ItemsSource, stored by
        /// Itemssource_CollectionChanged so later drawing code can see which items changed.
        /// </summary>
        internal NotifyCollectionChangedEventArgs collectionChangedEventArgs;
        /// <summary>
        /// Legend created once in Initial; the legend position, title and orientation handlers
        /// write straight into it.
        /// </summary>
        internal ChartLegend _legend;
        /// <summary>
        /// Pointer position recorded when the pointer enters the chart, for use by other
        /// interaction code.
        /// </summary>
        internal Point _previousPoint;

        public ChartBase()
        {
            // All default styles, the legend, the tooltip and event subscriptions are created
            // here, before any caller can set properties.
            Initial();
        }

        /// <summary>
        /// Only for internal use. For XF, if IsXF setted, chart will not force creating a default Tooltip to be added into TooltipService.
        /// </summary>
        internal bool IsXF { get; set; }
        /// <summary>
        /// Tells rendering which animation applies to the next draw: Load after data or mode
        /// changes, Update_Point after collection edits when an update animation is set, None after
        /// a selection change.
        /// </summary>
        internal AnimationProcessType animationProcessType = AnimationProcessType.Load;
        /// <summary>
        /// Supplies the built-in palette colors; it is refreshed from Palette on every palette
        /// change and is started with Palette.Standard to match the property default.
        /// </summary>
        private PaletteHelper _paletteHelper = new PaletteHelper();
        protected float selectionDistance = 2.0f;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; collection-change redraws are held back while it is
        /// above zero.
        /// </summary>
        protected int _updating;
        /// <summary>
        /// Set to true whenever ItemsSource, Binding or the source collection changes, so the next
        /// draw knows the data must be reprocessed.
        /// </summary>
        protected bool _dataChanged;
        /// <summary>
        /// Public behavior list; its CollectionChanged handler attaches and detaches behaviors as
        /// items are added or removed.
        /// </summary>
        private ObservableCollection<IBehavior> _behaviors = new ObservableCollection<IBehavior>();
        /// <summary>
        /// Private copy of the behaviors that have been attached, needed because a Reset
        /// notification carries no old items to detach.
        /// </summary>
        private readonly List<IBehavior> _attachedBehaviors = new List<IBehavior>();
        /// <summary>
        /// Default tooltip template; HandleTooltip compares ToolTipContent against it to decide
        /// whether to substitute a chart-type-specific template.
        /// </summary>
        private const string DEFAULT_CHART_TOOLTIP_CONTENT = "{seriesName}\n{x}\n{y}";

        #region DependencyProperties

        /// <summary>
        /// Changing the palette refreshes the palette helper before redrawing, so GetColor returns
        /// the new palette's colors.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyPropertyEx.Register<ChartBase, Palette>(
                p => p.Palette,
                Palette.Standard,
                null,
                (s, o, n) => s.PalettePropertyChanged()); 

        /// <summary>
        /// Toggling this attaches the ToolTip to, or detaches it from, ToolTipService for this
        /// control.
        /// </summary>
        public static readonly DependencyProperty ShowTooltipProperty =
            DependencyPropertyEx.Register<ChartBase, bool>(
                p => p.ShowTooltip,
                true,
                null,
                (s, o, n) => s.ShowTooltipPropertyChanged());

        /// <summary>
        /// A change of mode closes any open tooltip and redraws, but only when the new value
        /// differs from the old one.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
		    DependencyPropertyEx.Register<ChartBase, ChartSelectionModeType>(
                p => p.SelectionMode,
                ChartSelectionModeType.None,
                null,
                (s, o, n) => s.OnSelectionModePropertyChanged(o, n));

        /// <summary>
        /// Defaults to -1; every change raises SelectionChanged and redraws without animation.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyPropertyEx.Register<ChartBase, int>(
                p => p.SelectedIndex,
                -1,
                null,
                (s, o, n) => s.OnSelectionChanged());

        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(
                p => p.SelectionStyle,
                null,
                null,
                (s,o,n) => s.PropertyChanged());

        /// <summary>
        /// Binding shares the data-change handler with ItemsSource, so editing it marks data as
        /// changed and re-runs the ItemsSource subscription logic.
        /// </summary>
        public static readonly DependencyProperty BindingProperty =
            DependencyPropertyEx.Register<ChartBase, string>(
                p => p.Binding,
                string.Empty,
                null,
                (s, o, n) => s.DataPropertyChanged(o));

        /// <summary>
        /// Any new source is subscribed to for collection-change notifications when it implements
        /// INotifyCollectionChanged, and the old one is unsubscribed.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
        DependencyPropertyEx.Register<ChartBase, object>(
                p => p.ItemsSource,
                null,
                null,
                (s, o, n) => s.DataPropertyChanged(o));

        /// <summary>
        /// Registered without a change callback, so changing it causes no redraw here.
        /// </summary>
        public static readonly DependencyProperty LegendToggleProperty =
        DependencyPropertyEx.Register<ChartBase, bool>(
                p => p.LegendToggle,
                false,
                null,
                null);

        public static readonly DependencyProperty HeaderProperty =
        DependencyPropertyEx.Register<ChartBase, string>(
                p => p.Header,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty FooterProperty =
            DependencyPropertyEx.Register<ChartBase, string>(
                p => p.Footer,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty HeaderStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(
                p => p.HeaderStyle,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty PlotStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(
                p => p.PlotStyle,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty HeaderAlignmentProperty =
            DependencyPropertyEx.Register<ChartBase, HorizontalAlignment>(
                p => p.HeaderAlignment,
                HorizontalAlignment.Center,
                null,
                (s, o, n) => s.PropertyChanged());


        public static readonly DependencyProperty FooterStyleProperty =
             DependencyPropertyEx.Register<ChartBase, ChartStyle>(
                p => p.FooterStyle,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty FooterAlignmentProperty =
             DependencyPropertyEx.Register<ChartBase, HorizontalAlignment>(
                p => p.FooterAlignment,
                HorizontalAlignment.Center,
                null,
                (s, o, n) => s.PropertyChanged());


        /// <summary>
        /// Legend position, title and orientation changes are copied into _legend rather than
        /// triggering Invalidate from this class.
        /// </summary>
        public static readonly DependencyProperty LegendPositionProperty =
             DependencyPropertyEx.Register<ChartBase, ChartPositionType>(
                p => p.LegendPosition,
                ChartPositionType.Auto,
                null,
                (s, o, n) => s.LegendPositionChanged());

        public static readonly DependencyProperty LegendStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(
                p => p.LegendStyle,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LegendItemStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(
                p => p.LegendItemStyle,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LegendTitleProperty =
            DependencyPropertyEx.Register<ChartBase, string>(
                 p => p.LegendTitle,
                 null,
                 null,
                 (s, o, n) => s.LegendTitleChanged());

        public static readonly DependencyProperty LegendTitleStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(
                p => p.LegendTitleStyle,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LegendOrientationProperty =
            DependencyPropertyEx.Register<ChartBase, Orientation>(
                p => p.LegendOrientation,
                Orientation.Auto,
                null,
                (s, o, n) => s.LegendOrientationChanged());

        /// <summary>
        /// Defaults to the shared template constant, which lets HandleTooltip detect an unchanged
        /// template and swap in a per-chart-type one.
        /// </summary>
        public static readonly DependencyProperty ToolTipContentProperty =
            DependencyPropertyEx.Register<ChartBase, string>(
                p => p.ToolTipContent,
                DEFAULT_CHART_TOOLTIP_CONTENT,
                null,
                (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Replace default ToolTip.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty =
            DependencyPropertyEx.Register<ChartBase, ToolTip>(
                 p => p.ToolTip,
                 null,
                 null,
                 (s, o, n) => s.TooltipChanged());

        /// <summary>
        /// Only used when Palette is Palette.Custom and the list is non-empty; otherwise GetColor
        /// falls back to the built-in palette.
        /// </summary>
        public static readonly DependencyProperty CustomPaletteProperty =
            DependencyPropertyEx.Register<ChartBase, IList<Brush>>(
                p => p.CustomPalette,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LoadAnimationProperty =
             DependencyPropertyEx.Register<ChartBase, C1Animation>(
                p => p.LoadAnimation,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty UpdateAnimationProperty =
            DependencyPropertyEx.Register<ChartBase, C1Animation>(
                p => p.UpdateAnimation,
                null,
                null,
                (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Changing the mode resets the pending animation to Load before redrawing.
        /// </summary>
        public static readonly DependencyProperty AnimationModeProperty =
             DependencyPropertyEx.Register<ChartBase, AnimationMode>(
                p => p.AnimationMode,
                AnimationMode.None,
                null,
                (s, o, n) => s.AnimationModeChanged());


        #endregion DependencyProperties

        #region Private methodes
        /// <summary>
        /// Sets up every default object the control needs; the selection style gets a 1-unit stroke
        /// while the other styles start empty.
        /// </summary>
        private void Initial()
        {
            SelectionStyle = new ChartStyle()
            {
                StrokeThickness = 1
            };
            HeaderStyle = new ChartStyle();
            PlotStyle = new ChartStyle();
            FooterStyle = new ChartStyle();
            LegendStyle = new ChartStyle();
            LegendItemStyle = new ChartStyle();
            LegendTitleStyle = new ChartStyle();

            // The legend receives this chart as its owner, so it must be created after the styles
            // it may read.
            _legend = new ChartLegend(this);

            // Seeds the helper with the same palette as the Palette default, because the palette
            // change handler only runs when Palette is later changed.
            _paletteHelper.Update(Palette.Standard);

            // Subscribed before any behavior can be added, so every added behavior is attached.
            _behaviors.CollectionChanged += OnBehaviorCollectionChanged;

            // Assigning the ToolTip runs its change handler, which registers it with
            // ToolTipService when ShowTooltip is true.
            ToolTip = new ToolTip();

            // Registers the tooltip only if the service does not already hold this exact instance,
            // avoiding a redundant set.
            if (ToolTipService.GetToolTip(this) != ToolTip)
            {
                ToolTipService.SetToolTip(this, ToolTip);
            }

            // The back-button request for the current view is used to close an open tooltip.
            var dispatcher = SystemNavigationManager.GetForCurrentView();
            dispatcher.BackRequested += FlexChartBase_BackRequested;

            License();
        }
        /// <summary>
        /// Closes the chart's tooltip on a system back request, doing nothing if there is no
        /// tooltip or it is already closed.
        /// </summary>
        private void FlexChartBase_BackRequested(object sender, BackRequestedEventArgs e)
        {
            if (ToolTip != null && ToolTip.IsOpen)
            {
                ToolTip.IsOpen = false;
            }
        }

        /// <summary>
        /// Registers the current ToolTip with ToolTipService only when tooltips are enabled and one
        /// exists; it never unregisters.
        /// </summary>
        void InitTooltip()
        {
            if (ShowTooltip)
            {
                if (ToolTip != null)
                {
                    ToolTipService.SetToolTip(this, ToolTip);
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LicenseManager.Validate();
        }

        #endregion Private methodes

        #region Public properties
        /// <summary>
        /// A palette to use as series fill color.
        /// </summary>
        public Palette Palette
        {
            get { return (Palette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value);}
        }

        /// <summary>
        /// Show tooltip when mouse move over data point.
        /// </summary>
        public bool ShowTooltip
        {
            get { return (bool)GetValue(ShowTooltipProperty); }
            set { SetValue(ShowTooltipProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selection mode for the charts.
        /// </summary>
	    public ChartSelectionModeType SelectionMode
        {
            get { return (ChartSelectionModeType)GetValue(SelectionModeProperty); }  
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the selected item.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selection style of the selected item.
        /// </summary>
        public ChartStyle SelectionStyle
        {
            get { return (ChartStyle)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        /// <summary>
        /// Data-binding path; changing it is handled like an ItemsSource change.
        /// </summary>
        public string Binding
        {
            get { return (string)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        /// <summary>
        ///Gets or sets a collection used to generate a chart.
        /// </summary>
        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to allow the user to show or hide a particular series by clicking its legend element.
        /// </summary>
        public bool LegendToggle
        {
            get { return (bool)GetValue(LegendToggleProperty); }
            set { SetValue(LegendToggleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text of the chart header.
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text of the chart's footer.
        /// </summary>
        public string Footer
        {
            get { return (string)GetValue(FooterProperty); }
            set { SetValue(FooterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the chart's header.
        /// </summary>
        public ChartStyle HeaderStyle
        {
            get { return (ChartStyle)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the chart's plot area.
        /// </summary>
        public ChartStyle PlotStyle
        {
            get { return (ChartStyle)GetValue(PlotStyleProperty); }
            set { SetValue(PlotStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the chart header.
        /// </summary>
        public HorizontalAlignment HeaderAlignment
        {
            get => (HorizontalAlignment)GetValue(HeaderAlignmentProperty);
            set => SetValue(HeaderAlignmentProperty, value);
        }

        /// <summary>
        /// Gets or sets the style of the chart's footer.
        /// </summary>
        public ChartStyle FooterStyle
        {
            get { return (ChartStyle)GetValue(FooterStyleProperty); }
            set { SetValue(FooterStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the chart footer.
        /// </summary>
        public HorizontalAlignment FooterAlignment
        {
            get => (HorizontalAlignment)GetValue(FooterAlignmentProperty);
            set => SetValue(FooterAlignmentProperty, value);
        }

        /// <summary>
        /// Gets or sets the position of the chart legend.
        /// </summary>
        public ChartPositionType LegendPosition
        {
            get { return (ChartPositionType)GetValue(LegendPositionProperty); }
            set { SetValue(LegendPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the chart legend.
        /// </summary>
        public ChartStyle LegendStyle
        {
            get { return (ChartStyle)GetValue(LegendStyleProperty); }
            set { SetValue(LegendStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the labels items in the legend.
        /// </summary>
        public ChartStyle LegendItemStyle
        {
            get { return (ChartStyle)GetValue(LegendItemStyleProperty); }
            set { SetValue(LegendItemStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text label of the chart legend title.
        /// </summary>
        public string LegendTitle
        {
            get { return (string)GetValue(LegendTitleProperty); }
            set { SetValue(LegendTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the chart legend title.
        /// </summary>
        public ChartStyle LegendTitleStyle
        {
            get { return (ChartStyle)GetValue(LegendTitleStyleProperty); }
            set { SetValue(LegendTitleStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the orientation
        /// </summary>
        public Orientation LegendOrientation
        {
            get { return (Orientation)GetValue(LegendOrientationProperty); }
            set { SetValue(LegendOrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the string template used to build the tooltip content of the chart.The content is built by creating a copy of the string and replacing certain keywords with the following values or fields from the chart's data source:
        /// </summary>
        public string ToolTipContent
        {
            get { return (string)GetValue(ToolTipContentProperty); }
            set { SetValue(ToolTipContentProperty, value); }
        }

        /// <summary>
        /// Tooltip
        /// </summary>
        public ToolTip ToolTip
        {
            // Reads the chart's own ToolTip dependency property, which is separate from the
            // tooltip held by ToolTipService.
            get
            {
                return (ToolTip)GetValue(ToolTipProperty);
            }
            set
            {
                // Clearing the tooltip also removes it from ToolTipService before storing null, so
                // no stale tooltip stays attached to the control.
                if(value == null)
                {
                    ToolTipService.SetToolTip(this, null);
                }
                SetValue(ToolTipProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Custom Palette.
        /// </summary>
        public IList<Brush> CustomPalette
        {
            get { return (IList<Brush>)GetValue(CustomPaletteProperty); }
            set { SetValue(CustomPaletteProperty, value); }
        }
        
        public C1Animation LoadAnimation
        {
            get { return (C1Animation)GetValue(LoadAnimationProperty); }
            set { SetValue(LoadAnimationProperty, value); }
        }

        public C1Animation UpdateAnimation
        {
            get { return (C1Animation)GetValue(UpdateAnimationProperty); }
            set { SetValue(UpdateAnimationProperty, value); }
        }

        public AnimationMode AnimationMode
        {
            get { return (AnimationMode)GetValue(AnimationModeProperty); }
            set { SetValue(AnimationModeProperty, value); }
        }

        /// <summary>
        /// Gets an <see cref="ObservableCollection{IBehavior}"/> of behaviors associated with
        /// this  <see cref="ChartBase"/> object.
        /// </summary>
        public ObservableCollection<IBehavior> Behaviors
        {
            get { return _behaviors; }
        }
        #endregion Methodes

        #region Eventhandlers
        public event EventHandler<RenderEventArgs> Rendering;
        public event EventHandler<RenderEventArgs> Rendered;
        public event EventHandler SelectionChanged;
        public event EventHandler<C1TappedEventArgs> Tapped;
        #endregion Eventhandlers

        /// <summary>
        /// Calls nest: each BeginUpdate must be matched by an EndUpdate before held-back
        /// collection-change redraws happen again.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Decrements the nesting count without letting it drop below zero, then redraws once the
        /// count reaches zero; an unmatched EndUpdate still triggers a redraw.
        /// </summary>
        public void EndUpdate()
        {
            if (_updating > 0)
                _updating--;

            if (_updating == 0)
            {
                Invalidate();
            }
        }

        IChartLegend IChartBase.Legend
        {
            get { return _legend; }
        }

        #region IPalette
        /// <summary>
        /// Returns the color for series index i; with a custom palette of 3 brushes, index 4 maps
        /// to 4 % 3 = 1, so colors repeat cyclically.
        /// </summary>
        object IPalette.GetColor(int i)
        {
            if (this.Palette == Palette.Custom && CustomPalette != null && CustomPalette.Count > 0)
            {
                return CustomPalette[i % CustomPalette.Count];
            }
            return _paletteHelper.GetColor(i);
        }

        /// <summary>
        /// Border colors always come from the palette helper, even when a custom palette supplies
        /// the fill colors.
        /// </summary>
        object IPalette.GenerateBorderColor(object color)
        {
            return _paletteHelper.GenerateBorderColor(color);
        }
        #endregion

        #region IStyleProvider-----------------------------------------
        /// <summary>
        /// Maps a named chart element to a rendering style; Header and Footer always return a
        /// style, creating an empty one when none is set, while Selected and Plot may return null.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            HorizontalAlignment ha_ll = HorizontalAlignment.Left;
            HorizontalAlignment ha_rr = HorizontalAlignment.Right;

            switch (name)
            {
                case "Selected":
                    if (SelectionStyle == null) return null;
                    return SelectionStyle.ToStyle();
                case "Header":
                    _Style hstyle = HeaderStyle != null ? HeaderStyle.ToStyle() : new _Style();
                    // Left and Right map directly; any other alignment, including Stretch, becomes
                    // centered.
                    hstyle.HAlign = HeaderAlignment == ha_ll ? _HAlign.Left : (HeaderAlignment == ha_rr ? _HAlign.Right : _HAlign.Center);
                    return hstyle;
                case "Footer":
                    _Style fstyle = FooterStyle != null ? FooterStyle.ToStyle() : new _Style();
                    fstyle.HAlign = FooterAlignment == ha_ll ? _HAlign.Left : (FooterAlignment == ha_rr ? _HAlign.Right : _HAlign.Center);
                    return fstyle;
                case "Plot":
                    if (PlotStyle == null) return null;
                    return PlotStyle.ToStyle();
                default:
                    // Unknown names get a style whose stroke is the control's Foreground brush.
                    return new _Style()
                    {
                        Stroke = Foreground
                    };
            }
        }

        #endregion IStyleProvider ------------------

        #region IChartBase------------------
        string IChartBase.Header { get { return Header; } set { Header = value; } }
        string IChartBase.Footer { get { return Footer; } set { Footer = value; } }
        /// <summary>
        /// Raises Rendering with the render engine and the drawing width and height, before drawing
        /// starts.
        /// </summary>
        void IChartBase.OnRendering(IRenderEngine engine, double w, double h) 
        {
            if (Rendering != null)
            {
                Rendering(this, new RenderEventArgs(engine, w, h));
            }
        }

        /// <summary>
        /// Raises Rendered with the same engine and size once drawing has finished.
        /// </summary>
        void IChartBase.OnRendered(IRenderEngine engine, double w, double h) 
        {
            if (Rendered != null)
            {
                Rendered(this, new RenderEventArgs(engine, w, h));
            }
        }

        /// <summary>
        /// Raised from OnPointerPressed, so a press is reported as a tap.
        /// </summary>
        private void OnTapped(C1TappedEventArgs args)
        {
            Tapped?.Invoke(this, args);
        }

        public abstract void Invalidate();
        public abstract ChartHitTestInfo HitTest(Point pt);
        #endregion

        /// <summary>
        /// Formats an int color or a solid brush's ARGB value as hexadecimal, padded to at least
        /// four digits; any other brush type yields null.
        /// </summary>
        string IBrushConverter.Convert(object brush)
        {
            if (brush is int)
            {
                return string.Format("{0:X4}", (int)brush);
            } 
            else if (brush is SolidColorBrush)
            {
                return string.Format("{0:X4}", ColorEx.ToArgb(((SolidColorBrush)brush).Color));
            }
            return null;
        }

        object IBrushConverter.ConvertBack(string s)
        {
            return null;
        }


        /// <summary>
        /// Applies an externally supplied style; a null or empty name sets the control's Background
        /// from Fill and Foreground from Stroke, both cast to ARGB ints.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                Background = new SolidColorBrush(ColorEx.FromArgb((int)style.Fill));
                Foreground = new SolidColorBrush(ColorEx.FromArgb((int) style.Stroke));
            }
            else
            {
                // Each named element gets a fresh ChartStyle built from the supplied style;
                // unknown names are ignored.
                switch(name)
                {
                    case "Header":
                        HeaderStyle = new ChartStyle(style);
                        break;
                    case "Footer":
                        FooterStyle = new ChartStyle(style);
                        break;
                    case "Plot":
                        PlotStyle = new ChartStyle(style);
                        break;
                    case "Selected":
                        SelectionStyle = new ChartStyle(style);
                        break;
                    default:
                        break;
                }
            }

        }

        protected static void PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((ChartBase) obj).Invalidate();
        }


        /// <summary>
        /// Resetting to Load means the next draw uses the load animation for the new mode.
        /// </summary>
        private void AnimationModeChanged()
        {
            animationProcessType = AnimationProcessType.Load;
            PropertyChanged();
        }
        protected void PropertyChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Equal old and new values do nothing, so reassigning the same mode neither closes the
        /// tooltip nor redraws.
        /// </summary>
        protected void OnSelectionModePropertyChanged(ChartSelectionModeType oldValue, ChartSelectionModeType newValue)
        {
            if (newValue != oldValue)
            {
                if (ToolTip != null)
                {
                    ToolTip.IsOpen = false;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Re-registers the new tooltip with ToolTipService when tooltips are shown, then redraws.
        /// </summary>
        protected void TooltipChanged()
        {
            InitTooltip();
            Invalidate();
        }

        /// <summary>
        /// Raises SelectionChanged first, then sets the animation type to None so the redraw for
        /// the new selection is not animated.
        /// </summary>
        protected internal virtual void OnSelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
            animationProcessType = AnimationProcessType.None;
            Invalidate();
        }

        public void Refresh()
        {
            Invalidate();
        }

        /// <summary>
        /// Static form of the data-change handler; it works like the instance overload on the
        /// ChartBase passed in.
        /// </summary>
        protected static void DataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var b = (ChartBase)obj;
            b._dataChanged = true;
            if (b.ToolTip != null)
                b.ToolTip.IsOpen = false;

            b.OnItemsSourceChanged(args.OldValue);
        }
        /// <summary>
        /// Handles both ItemsSource and Binding changes: marks data dirty, closes any open tooltip
        /// and re-wires collection notifications; for a Binding change the old value is a string,
        /// so only the re-subscription to ItemsSource applies.
        /// </summary>
        protected void DataPropertyChanged(object oldValue)
        {
            _dataChanged = true;
            if (ToolTip != null)
                ToolTip.IsOpen = false;
            OnItemsSourceChanged(oldValue);
        }

        /// <summary>
        /// The helper must be updated before Invalidate so the redraw reads colors from the new
        /// palette.
        /// </summary>
        private void PalettePropertyChanged()
        {
            _paletteHelper.Update(Palette);
            Invalidate();
        }

        /// <summary>
        /// Keeps ToolTipService in step with ShowTooltip; when turned off the service holds null,
        /// although the ToolTip property keeps its value.
        /// </summary>
        private void ShowTooltipPropertyChanged()
        {
            if (ShowTooltip)
            {
                ToolTipService.SetToolTip(this, ToolTip);
            }
            else
            {
                ToolTipService.SetToolTip(this, null);
            }
            Invalidate();
        }

        private void LegendPositionChanged()
        {
            _legend.Position = LegendPosition;
        }

        private void LegendTitleChanged()
        {
            _legend.Title = LegendTitle;
        }

        private void LegendOrientationChanged()
        {
            _legend.Orientation = LegendOrientation;
        }
        /// <summary>
        /// Converts a tap's original event arguments to a position relative to this chart.
        /// </summary>
        internal Point GetTappedPoint(C1TappedEventArgs e)
        {
            var eventArgs = new GaldaZoEventArgs(this, e.OriginalEventArgs);
            Point p = eventArgs.GetPosition(this);
            return p;
        }

        /// <summary>
        /// True only when at least one handler is subscribed to DataLabelsLoading.
        /// </summary>
        internal bool IsDataLabelsLoading()
        {
            if (DataLabelsLoading != null)
                return true;

            return false;
        }

        /// <summary>
        /// Stops listening to the previous source, then subscribes to the current one and redraws
        /// with the load animation.
        /// </summary>
        protected virtual void OnItemsSourceChanged(object oldValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                // Only an old value that implements INotifyCollectionChanged had a subscription to
                // remove.
                oldCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(Itemssource_CollectionChanged);
            }

            // Removing before adding keeps the handler from being attached twice when the same
            // source is re-assigned.
            if (ItemsSource != null && ItemsSource is INotifyCollectionChanged)
            {
                (ItemsSource as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(Itemssource_CollectionChanged);
                (ItemsSource as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(Itemssource_CollectionChanged);
            }

            animationProcessType = AnimationProcessType.Load;
            Invalidate();
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so the handler list cannot change
        /// between the check and the call.
        /// </summary>
        protected void OnSelectionChanged(EventArgs e)
        {
            EventHandler handler = SelectionChanged;
            if (handler != null) handler(this, e);
        }

        public event EventHandler<ChartTooltipLoadingEventArgs> ToolTipLoading;
        /// <summary>
        /// Raises ToolTipLoading and reports whether any handler was subscribed; HandleTooltip uses
        /// that result in XF mode to skip the built-in tooltip.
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

        public event EventHandler<DataLabelLoadingEventArgs> DataLabelsLoading;
        /// <summary>
        /// Raises DataLabelsLoading and reports whether any handler ran, so callers can tell if
        /// labels were customized.
        /// </summary>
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
        /// Keeps SelectedIndex on the same item when the source changes, records the change, and
        /// redraws unless an update block is open.
        /// </summary>
        protected virtual void Itemssource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // An insert at or before the selection pushes it down; with SelectedIndex 5
                    // and 2 items added at index 3, it becomes 7.
                    if (SelectedIndex >= e.NewStartingIndex)
                    {
                        SelectedIndex += e.NewItems.Count;
                    };
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // A removal entirely before the selection pulls it up; with SelectedIndex 5
                    // and 2 items removed from index 1, 5 is at least 1 + 2, so it becomes 3.
                    if (SelectedIndex >= e.OldStartingIndex + e.OldItems.Count)
                    {
                        SelectedIndex -= e.OldItems.Count;
                    }
                    break;

                // Replace, Move and Reset leave SelectedIndex unchanged.
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                default:
                    break;
            }

            collectionChangedEventArgs = e;
            _dataChanged = true;
            // The per-point update animation is chosen only when an animation mode is active and
            // an update animation has been set; otherwise the previous animation type stays.
            if (this.AnimationMode != AnimationMode.None && UpdateAnimation != null)
                animationProcessType = AnimationProcessType.Update_Point;

            // While inside BeginUpdate the redraw is deferred; EndUpdate performs it when the
            // nesting count returns to zero.
            if (_updating == 0)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Attaches behaviors by giving them this chart and calling OnAttach, and detaches them by
        /// clearing Chart and calling OnDetach; only Add, Remove and Reset actions are acted on.
        /// </summary>
        private void OnBehaviorCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        var behavior = item as IBehavior;
                        if (behavior != null)
                        {
                            behavior.Chart = this;
                            behavior.OnAttach();
                            _attachedBehaviors.Add(behavior);
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove ||
                     e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no old items, so the tracked list is used instead, copied to an
                // array because the loop removes from that list.
                var oldItems = e.Action == NotifyCollectionChangedAction.Reset ? (System.Collections.IList)_attachedBehaviors.ToArray() : e.OldItems;
                if (oldItems != null)
                {
                    foreach (var item in oldItems)
                    {
                        var behavior = item as IBehavior;
                        if (behavior != null)
                        {
                            behavior.Chart = null;
                            behavior.OnDetach();
                            _attachedBehaviors.Remove(behavior);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows, updates or hides the tooltip for a pointer position; callers only invoke it when
        /// ToolTip is non-null.
        /// </summary>
        internal void HandleTooltip(Point pt)
        {
            if (!ShowTooltip)
            {
                return;
            }

            ToolTip tooltip = ToolTip;

            var ht = HitTest(pt);

            // ToolTipLoading is raised for every call, whether or not the hit test found a point.
            var chartTooltipEventArgs = new ChartTooltipLoadingEventArgs(ht, null);
            bool tooltipLoadingFlag = OnToolTipLoading(chartTooltipEventArgs);
            // In XF mode any ToolTipLoading subscriber replaces the built-in tooltip, so it is
            // closed and nothing else is done.
            if (tooltipLoadingFlag && IsXF)
            {
                tooltip.IsOpen = false;
                return;
            }
            // A tooltip is shown only when the hit lands within 2 units of a real data point;
            // everything else closes it.
            if (ht != null && ht.Distance < 2 && ht.PointIndex >= 0)
            {
                string s = ToolTipContent;
                if (s == null) return;
                var series = ht.Series;
                if (series != null)
                {
                    // The type-specific templates apply only while ToolTipContent is still the
                    // default; a custom template is used as written.
                    if (s == DEFAULT_CHART_TOOLTIP_CONTENT)
                    {
                        if (ht.Chart is FlexChart chart)
                        {
                            // A series' own chart type wins; when it has none, the FlexChart's
                            // chart type decides, so a Bubble chart adds the size keyword.
                            if (series.ChartType == ChartType.Bubble || (!series.ChartType.HasValue && chart.ChartType == ChartType.Bubble))
                            {
                                s = "{seriesName}\n{x}\n{y}\nSize: {size}";
                            } else if (series.ChartType == ChartType.Candlestick || (!series.ChartType.HasValue && chart.ChartType == ChartType.Candlestick)
                                || series.ChartType == ChartType.HighLowOpenClose || (!series.ChartType.HasValue && chart.ChartType == ChartType.HighLowOpenClose))
                            {
                                // Financial charts label the x value with the series' x binding
                                // name, falling back to the chart's binding when the series has
                                // none.
                                string xAxis = series.BindingX;
                                if (string.IsNullOrEmpty(xAxis)) xAxis = chart.BindingX;
                                s = xAxis + ": {x}\nHigh: {y}\nLow: {low}\nOpen: {open}\nClose: {close}";
                            }
                        }
                    }
                } else if (series == null)
                {
                    // Hits without a series use a name-and-value template instead of the
                    // series-based default.
                    if (s == DEFAULT_CHART_TOOLTIP_CONTENT)
                    {
                        s = "{name}\n{y}";
                    }
                }

				// An empty template shows the hit-test result object itself as the tooltip
				// content.
				if (string.IsNullOrEmpty(s))
				{
					tooltip.Content = ht;
				}
				else
				{
                    // Keywords substitutes the braced placeholders in the template with values
                    // from the hit-test result; the result is trimmed before display.
                    var keyworks = new Keywords(ht);
					string st = keyworks.Replace(s);
					tooltip.Content = st.Trim();
				}

                // The popup is moved to the pointer before opening, and IsOpen is set only when it
                // is closed, so repeated moves just reposition it.
                SetTooltipPosition(pt);
                if (tooltip.IsOpen == false)
                {
                    tooltip.IsOpen = true;
                }
            }
            else
            {
                tooltip.IsOpen = false;
            }
        }


        /// <summary>
        /// After the template is applied, the tooltip popup is positioned relative to the chart's
        /// origin.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            SetTooltipPosition(new Point());
        }

        /// <summary>
        /// Places the tooltip popup so its bottom-left corner sits at the pointer; with the pointer
        /// at (100, 200), the popup origin at (10, 20) in chart space and a tooltip 30 high, the
        /// offsets become 90 horizontal and 150 vertical.
        /// </summary>
        internal void SetTooltipPosition(Point pt)
        {
            var tooltip = ToolTip;
            if (tooltip == null) return;

            // Only a tooltip hosted in a Popup can be repositioned; otherwise nothing moves.
            var p = tooltip.Parent as Windows.UI.Xaml.Controls.Primitives.Popup; // Adjust position to zero point of plot
            if (p != null)
            {
                // Get the actual coordinate of the chart by using Popup
                var tf1 = p.TransformToVisual(this);
                var offset = tf1.TransformPoint(new Point(0, 0));
                // The tooltip is measured with unlimited space before its height is used to lift
                // it above the pointer.
                tooltip.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                p.VerticalOffset = pt.Y - offset.Y - tooltip.ActualHeight;
                p.HorizontalOffset = pt.X - offset.X;
            }
        }
        #region Livecharts Interaction---------------------
        /// <summary>
        /// Lets internal listeners see each pointer event first and mark it handled to suppress the
        /// chart's own tooltip handling.
        /// </summary>
        internal PointerEventHandler PreviewPointerChanged;
        private void OnPreviewPointerChanged(PointerRoutedEventArgs e)
        {
            if (PreviewPointerChanged != null)
            {
                PreviewPointerChanged(this, e);
            }
        }

        /// <summary>
        /// Each move first goes to the preview listeners; the tooltip is updated only if they left
        /// the event unhandled and tooltips are enabled.
        /// </summary>
        protected override void OnPointerMoved(PointerRoutedEventArgs e)
        {
            base.OnPointerMoved(e);

            OnPreviewPointerChanged(e);
            if (e.Handled == true)
                return;

            if (ToolTip != null && ShowTooltip)
            {
                var pt = e.GetCurrentPoint(this).Position;
                HandleTooltip(pt);
            }
        }

        /// <summary>
        /// Exiting runs the same hit test at the exit point, which normally finds no nearby point
        /// and closes the tooltip.
        /// </summary>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            base.OnPointerExited(e);
            OnPreviewPointerChanged(e);
            if (e.Handled == true)
                return;

            if (ToolTip != null && ShowTooltip)
            {
                var pt = e.GetCurrentPoint(this).Position;
                HandleTooltip(pt);
            }
        }

        /// <summary>
        /// Entering also records the entry point in _previousPoint before updating the tooltip.
        /// </summary>
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            base.OnPointerEntered(e);
            OnPreviewPointerChanged(e);
            if (e.Handled == true)
                return;

            if (ToolTip != null && ShowTooltip)
            {
                var pt = e.GetCurrentPoint(this).Position;
                _previousPoint = new Point(pt.X, pt.Y);
                HandleTooltip(pt);
            }
        }

        /// <summary>
        /// Every pointer press is reported to Tapped subscribers, whether or not it hits a data
        /// point.
        /// </summary>
        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            base.OnPointerPressed(e);
            var args = new C1TappedEventArgs(this, e, false, true);
            OnTapped(args);
        }
        #endregion Livecharts Interaction

        /// <summary>
        /// Derived charts can override this to supply their own legend renderer.
        /// </summary>
        internal virtual LegendRenderer CreateLegendRenderer(IChartLegend legend)
        {
            return new LegendRenderer(this, legend);
        }

        /// <summary>
        /// The base chart reports a default margin.
        /// </summary>
        _Margin IChartBase.GetMargin()
        {
            return new _Margin();
        }

        private static bool _skipLicenseCheck = false;
    }
}
