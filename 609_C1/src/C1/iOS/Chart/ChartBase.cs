using CoreGraphics;
using C1.iOS.Chart.Interaction;
using C1.iOS.Core;
using Foundation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using UIKit;
using System.Linq.Expressions;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Base class for charts.
    /// </summary>
    public abstract class ChartBase : UIView, IChartBase, IStyleProvider, IPalette, IBrushConverter, IDependencyObject, IComponent, IDisposable
    {
        internal NotifyCollectionChangedEventArgs collectionChangedEventArgs;

        /// <summary>
        /// The update transaction counter.
        /// </summary>
        protected int _updating;

        /// <summary>
        /// Indicates whether the chart data has changed.
        /// </summary>
        protected bool _dataChanged;

        internal ChartLegend _legend;

        internal CGPoint _previousPoint;

        private UITapGestureRecognizer _tapGestureRecognizer;

        private const string DEFAULT_CHART_TOOLTIP_CONTENT = "{seriesName}\n{x}\n{y}";

        /// <summary>
        /// Redraws the chart.
        /// </summary>
        public abstract void Invalidate();

        /// <summary>
        /// Gets the hit test information for the specified point.
        /// </summary>
        /// <param name="pt">The point in control coordinates.</param>
        public abstract ChartHitTestInfo HitTest(CGPoint pt);

        /// <summary>
        /// Indicates whether the control is being hosted by Xamarin.Forms.
        /// </summary>
        internal bool IsXF { get; set; }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        internal AnimationProcessType animationProcessType = AnimationProcessType.Load;

        private PaletteHelper _paletteHelper = new PaletteHelper();

        /// <summary>
        /// The distance used for selection.
        /// </summary>
        protected float selectionDistance = 2f;

        private ObservableCollection<IBehavior> _behaviors = new ObservableCollection<IBehavior>();
        private readonly List<IBehavior> _attachedBehaviors = new List<IBehavior>();

        private CGSize DefaultPlotSize = new CGSize(375f, 280f);

        /// <summary>
        /// Initializes a new instance of the chart.
        /// </summary>
        public ChartBase()
        {
            Initial();
        }

        /// <summary>
        /// Initializes a new instance of the chart from a native handle.
        /// </summary>
        /// <param name="p">The native handle.</param>
        public ChartBase(nint p) : base(p)
        {
            Initial();
        }

        private void Initial()
        {
            // The selection style gets a 1-unit stroke so a selected point is outlined by default.
            // The other styles start empty rather than null, which lets GetStyle return values for
            // them.
            SelectionStyle = new ChartStyle { StrokeThickness = 1d };
            HeaderStyle = new ChartStyle();
            PlotStyle = new ChartStyle();
            FooterStyle = new ChartStyle();
            LegendStyle = new ChartStyle();
            LegendItemStyle = new ChartStyle();
            LegendTitleStyle = new ChartStyle();
            _legend = new ChartLegend(this);
            // The standard palette is loaded up front. PalettePropertyChanged refreshes the helper
            // only when Palette is actually set.
            _paletteHelper.Update(Palette.Standard);
            _behaviors.CollectionChanged += OnBehaviorCollectionChanged;
            // A tap both updates the tooltip and raises Tapped, as OnPointerPressed shows.
            _tapGestureRecognizer = new UITapGestureRecognizer(OnPointerPressed);
            AddGestureRecognizer(_tapGestureRecognizer);
            ToolTip = new ChartTooltip();
            // Matches the default of ToolTipContentProperty. HandleTooltip recognizes this exact
            // string when it picks a richer template per chart type.
            ToolTip.Content = DEFAULT_CHART_TOOLTIP_CONTENT;
            License();
        }

        /// <summary>
        /// The tooltip view is added only while tooltips are enabled. TooltipChanged calls this on
        /// every ToolTip assignment.
        /// </summary>
        private void InitTooltip()
        {
            if (ShowTooltip && ToolTip != null)
            {
                Add(ToolTip);
            }
        }

        /// <summary>
        /// Called when the chart is tapped.
        /// </summary>
        /// <param name="e">The tap gesture recognizer.</param>
        protected virtual void OnPointerPressed(UITapGestureRecognizer e)
        {
            // The tap location is recorded only when a tooltip can show. The Tapped event is still
            // raised on every tap.
            if (ToolTip != null && ShowTooltip)
            {
                var pt = e.LocationInView(this);
                _previousPoint = new CGPoint(pt.X, pt.Y);
                HandleTooltip(pt);
            }
            var args = new C1TappedEventArgs(this, e, false, true);
            OnTapped(args);
        }

        /// <summary>
        /// Checks the license.
        /// </summary>
        protected internal virtual void License()
        {
        }

        /// <summary>
        /// Gets the natural size of the chart.
        /// </summary>
        public override CGSize IntrinsicContentSize
        {
            get
            {
                // When hosted by Xamarin.Forms, a fixed 375×280 plot is reported. A legend at the
                // top or bottom adds 20 in height, giving 375×300. Left, right or auto legends
                // keep 280.
                if (IsXF)
                {
                    var size = DefaultPlotSize;
                    if (LegendPosition == ChartPositionType.Bottom || LegendPosition == ChartPositionType.Top)
                    {
                        size = new CGSize(DefaultPlotSize.Width, DefaultPlotSize.Height + 20);
                    }
                    return size;
                }
                return base.IntrinsicContentSize;
            }
        }

        /// <summary>
        /// Lays out the subviews.
        /// </summary>
        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            // The license is validated on every layout pass outside design time.
            if (!ViewEx.IsDesignTime(this))
            {
                LicenseManager.Validate();
            }
        }

        /// <summary>
        /// Gets or sets the chart palette.
        /// </summary>
        [Export("Palette")]
        [Browsable(true)]
        public Palette Palette
        {
            get { return (Palette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the chart should display the tooltip or not.
        /// </summary>
        [Export("ShowTooltip")]
        [Browsable(true)]
        public bool ShowTooltip
        {
            get { return (bool)GetValue(ShowTooltipProperty); }
            set { SetValue(ShowTooltipProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the type of chart selection.
        /// </summary>
        [Export("SelectionMode")]
        [Browsable(true)]
        public ChartSelectionModeType SelectionMode
        {
            get { return (ChartSelectionModeType)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents selected index in a chart.
        /// </summary>
        [Export("SelectedIndex")]
        [Browsable(true)]
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents selection style.
        /// </summary>
        public ChartStyle SelectionStyle
        {
            get { return (ChartStyle)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the path to the default y values for all charts.
        /// </summary>
        [Export("Binding")]
        [Browsable(true)]
        public string Binding
        {
            get { return (string)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the items source collection.
        /// </summary>
        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to toggle the visibility of the whole series with the legend.
        /// </summary>
        [Export("LegendToggle")]
        [Browsable(true)]
        public bool LegendToggle
        {
            get { return (bool)GetValue(LegendToggleProperty); }
            set { SetValue(LegendToggleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a string value that represents the chart header.
        /// </summary>
        [Export("Header")]
        [Browsable(true)]
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a string value that represents the chart footer.
        /// </summary>
        [Export("Footer")]
        [Browsable(true)]
        public string Footer
        {
            get { return (string)GetValue(FooterProperty); }
            set { SetValue(FooterProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents header style.
        /// </summary>
        public ChartStyle HeaderStyle
        {
            get { return (ChartStyle)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents plot area style.
        /// </summary>
        public ChartStyle PlotStyle
        {
            get { return (ChartStyle)GetValue(PlotStyleProperty); }
            set { SetValue(PlotStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a Header alignment value that represents left, center and right alignment.
        /// </summary>
        [Export("HeaderAlignment")]
        [Browsable(true)]
        public UITextAlignment HeaderAlignment
        {
            get { return (UITextAlignment)GetValue(HeaderAlignmentProperty); }
            set { SetValue(HeaderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents Footer style.
        /// </summary>
        public ChartStyle FooterStyle
        {
            get { return (ChartStyle)GetValue(FooterStyleProperty); }
            set { SetValue(FooterStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a Footer alignment value that represents left, center and right alignment.
        /// </summary>
        [Export("FooterAlignment")]
        [Browsable(true)]
        public UITextAlignment FooterAlignment
        {
            get { return (UITextAlignment)GetValue(FooterAlignmentProperty); }
            set { SetValue(FooterAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a chart legend position type.
        /// </summary>
        [Export("LegendPosition")]
        [Browsable(true)]
        public ChartPositionType LegendPosition
        {
            get { return (ChartPositionType)GetValue(LegendPositionProperty); }
            set { SetValue(LegendPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents legend style.
        /// </summary>
        public ChartStyle LegendStyle
        {
            get { return (ChartStyle)GetValue(LegendStyleProperty); }
            set { SetValue(LegendStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents legend item style.
        /// </summary>
        public ChartStyle LegendItemStyle
        {
            get { return (ChartStyle)GetValue(LegendItemStyleProperty); }
            set { SetValue(LegendItemStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chart legend title.
        /// </summary>
        [Export("LegendTitle")]
        [Browsable(true)]
        public string LegendTitle
        {
            get { return (string)GetValue(LegendTitleProperty); }
            set { SetValue(LegendTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents legend title style.
        /// </summary>
        public ChartStyle LegendTitleStyle
        {
            get { return (ChartStyle)GetValue(LegendTitleStyleProperty); }
            set { SetValue(LegendTitleStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the legend orientation type.
        /// </summary>
        [Export("LegendOrientation")]
        [Browsable(true)]
        public Orientation LegendOrientation
        {
            get { return (Orientation)GetValue(LegendOrientationProperty); }
            set { SetValue(LegendOrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tooltip content template.
        /// </summary>
        public string ToolTipContent
        {
            get { return (string)GetValue(ToolTipContentProperty); }
            set { SetValue(ToolTipContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chart tooltip.
        /// </summary>
        public ChartTooltip ToolTip
        {
            get { return (ChartTooltip)GetValue(ToolTipProperty); }
            set
            {
                // The outgoing tooltip view is detached before the new one is stored, so two
                // tooltips never stay in the view hierarchy together.
                if (ToolTip != null && ToolTip != value)
                {
                    ToolTip.RemoveFromSuperview();
                }
                SetValue(ToolTipProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the custom palette.
        /// </summary>
        public IList<UIColor> CustomPalette
        {
            get { return (IList<UIColor>)GetValue(CustomPaletteProperty); }
            set { SetValue(CustomPaletteProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the load animation.
        /// </summary>
        public C1Animation LoadAnimation
        {
            get { return (C1Animation)GetValue(LoadAnimationProperty); }
            set { SetValue(LoadAnimationProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the update animation.
        /// </summary>
        public C1Animation UpdateAnimation
        {
            get { return (C1Animation)GetValue(UpdateAnimationProperty); }
            set { SetValue(UpdateAnimationProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the animation mode.
        /// </summary>
        [Export("AnimationMode")]
        [Browsable(true)]
        public AnimationMode AnimationMode
        {
            get { return (AnimationMode)GetValue(AnimationModeProperty); }
            set { SetValue(AnimationModeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyPropertyEx.Register<ChartBase, Palette>(p => p.Palette, Palette.Standard, null, (s, o, n) =>
            {
                s.PalettePropertyChanged();
            });

        /// <summary>
        /// Identifies the <see cref="ShowTooltip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTooltipProperty =
            DependencyPropertyEx.Register<ChartBase, bool>(p => p.ShowTooltip, true, null, (s, o, n) =>
            {
                s.ShowTooltipPropertyChanged();
            });

        /// <summary>
        /// Gets or sets a value that indicates the type of chart selection.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<ChartBase, ChartSelectionModeType>(p => p.SelectionMode, ChartSelectionModeType.None, null, (s, o, n) =>
            {
                s.OnSelectionModePropertyChanged(o, n);
            });

        /// <summary>
        /// Gets or sets a value that represents selected index in a chart.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyPropertyEx.Register<ChartBase, int>(p => p.SelectedIndex, -1, null, (s, o, n) =>
            {
                s.OnSelectionChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents selection style.
        /// </summary>
        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(p => p.SelectionStyle, null, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents the path to the default y values for all charts.
        /// </summary>
        public static readonly DependencyProperty BindingProperty =
            DependencyPropertyEx.Register<ChartBase, string>(p => p.Binding, string.Empty, null, (s, o, n) =>
            {
                s.DataPropertyChanged(o);
            });

        /// <summary>
        /// Gets or sets the items source collection.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<ChartBase, object>(p => p.ItemsSource, null, null, (s, o, n) =>
            {
                s.DataPropertyChanged(o);
            });

        /// <summary>
        /// Gets or sets a value indicates whether to toggle the visibility of the whole series with the legend.
        /// </summary>
        public static readonly DependencyProperty LegendToggleProperty =
            DependencyPropertyEx.Register<ChartBase, bool>(p => p.LegendToggle, false);

        /// <summary>
        /// Gets or sets a string value that represents the chart header.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyPropertyEx.Register<ChartBase, string>(p => p.Header, null, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a string value that represents the chart footer.
        /// </summary>
        public static readonly DependencyProperty FooterProperty =
            DependencyPropertyEx.Register<ChartBase, string>(p => p.Footer, null, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents header style.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(p => p.HeaderStyle, null,
                null,
                (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets a value that represents plot area.
        /// </summary>
        public static readonly DependencyProperty PlotStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(p => p.PlotStyle, null,
                null,
                (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets a Header alignment value that represents left, center and right alignment.
        /// </summary>
        public static readonly DependencyProperty HeaderAlignmentProperty =
            DependencyPropertyEx.Register<ChartBase, UITextAlignment>(p => p.HeaderAlignment, UITextAlignment.Center, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents Footer style.
        /// </summary>
        public static readonly DependencyProperty FooterStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(p => p.FooterStyle, null,
                null,
                (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets a Footer alignment value that represents left, center and right alignment.
        /// </summary>
        public static readonly DependencyProperty FooterAlignmentProperty =
            DependencyPropertyEx.Register<ChartBase, UITextAlignment>(p => p.FooterAlignment, UITextAlignment.Center, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a chart legend position type.
        /// </summary>
        public static readonly DependencyProperty LegendPositionProperty =
            DependencyPropertyEx.Register<ChartBase, ChartPositionType>(p => p.LegendPosition, ChartPositionType.Auto, null, (s, o, n) =>
            {
                s.LegendPositionChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents legend style.
        /// </summary>
        public static readonly DependencyProperty LegendStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(p => p.LegendStyle, null,
                null,
                (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets a value that represents legend item style.
        /// </summary>
        public static readonly DependencyProperty LegendItemStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(p => p.LegendItemStyle, null,
                null,
                (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets the chart legend title.
        /// </summary>
        public static readonly DependencyProperty LegendTitleProperty =
            DependencyPropertyEx.Register<ChartBase, string>(p => p.LegendTitle, null, null, (s, o, n) =>
            {
                s.LegendTitleChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents legend title style.
        /// </summary>
        public static readonly DependencyProperty LegendTitleStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(p => p.LegendTitleStyle, null, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents the legend orientation type.
        /// </summary>
        public static readonly DependencyProperty LegendOrientationProperty =
            DependencyPropertyEx.Register<ChartBase, Orientation>(p => p.LegendOrientation, Orientation.Auto, null, (s, o, n) =>
            {
                s.LegendOrientationChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents content.
        /// </summary>
        public static readonly DependencyProperty ToolTipContentProperty =
            DependencyPropertyEx.Register<ChartBase, string>(p => p.ToolTipContent, DEFAULT_CHART_TOOLTIP_CONTENT, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Identifies the <see cref="ToolTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty =
            DependencyPropertyEx.Register<ChartBase, ChartTooltip>(p => p.ToolTip, null, null, (s, o, n) =>
            {
                s.TooltipChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents the custom palette.
        /// </summary>
        public static readonly DependencyProperty CustomPaletteProperty =
            DependencyPropertyEx.Register<ChartBase, IList<UIColor>>(p => p.CustomPalette, null, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents the load animation.
        /// </summary>
        public static readonly DependencyProperty LoadAnimationProperty =
            DependencyPropertyEx.Register<ChartBase, C1Animation>(p => p.LoadAnimation, null, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents the update animation.
        /// </summary>
        public static readonly DependencyProperty UpdateAnimationProperty =
            DependencyPropertyEx.Register<ChartBase, C1Animation>(p => p.UpdateAnimation, null, null, (s, o, n) =>
            {
                s.PropertyChanged();
            });

        /// <summary>
        /// Gets or sets a value that represents the animation mode.
        /// </summary>
        public static readonly DependencyProperty AnimationModeProperty =
            DependencyPropertyEx.Register<ChartBase, AnimationMode>(p => p.AnimationMode, AnimationMode.None, null,
                (s, o, n) =>
                {
                    s.AnimationModeChanged();
                });

        private void AnimationModeChanged()
        {
            // Changing the mode restarts the load animation on the next draw.
            animationProcessType = AnimationProcessType.Load;
            PropertyChanged();
        }

        /// <summary>
        /// Triggered after chart draws any feature.
        /// </summary>
        public event EventHandler<RenderEventArgs> Rendering;

        /// <summary>
        /// Triggered after chart draws all the features.
        /// </summary>
        public event EventHandler<RenderEventArgs> Rendered;

        /// <summary>
        /// Occurs when tooltips are shown.
        /// </summary>
        public event EventHandler<ChartTooltipLoadingEventArgs> ToolTipLoading;

        /// <summary>
        /// Occurs when data labels are shown.
        /// </summary>
        public event EventHandler<DataLabelLoadingEventArgs> DataLabelsLoading;

        /// <summary>
        /// Occurs after the value of the SelectedIndex property changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Triggered when chart is tapped.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Tapped;

        /// <summary>
        /// Begins an update transaction.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest, so each BeginUpdate needs a matching EndUpdate before redrawing resumes.
            _updating++;
        }

        /// <summary>
        /// Commits the ongoing update transaction, if there is one.
        /// </summary>
        public void EndUpdate()
        {
            // The decrement is clamped, so an unmatched EndUpdate cannot push the counter
            // negative. Even so, it still triggers Invalidate when the counter is zero.
            if (_updating > 0)
                _updating--;
            if (_updating == 0)
                Invalidate();
        }

        IChartLegend IChartBase.Legend
        {
            get
            {
                return _legend;
            }
        }

        object IPalette.GetColor(int i)
        {
            // The custom palette is used only when Palette is Custom and the list is non-empty.
            // Indices wrap around, so with 3 colors series 4 gets color 1. In every other case the
            // built-in palette helper supplies the color.
            if (Palette == Palette.Custom && CustomPalette != null && CustomPalette.Count > 0)
                return CustomPalette[i % CustomPalette.Count];
            else
                return _paletteHelper.GetColor(i);
        }

        object IPalette.GenerateBorderColor(object color)
        {
            return _paletteHelper.GenerateBorderColor(color);
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            var l = UITextAlignment.Left;
            var r = UITextAlignment.Right;
            if (name == "Selected")
            {
                return SelectionStyle == null ? null : SelectionStyle.ToStyle();
            }
            if (name == "Header")
            {
                var style = HeaderStyle != null ? HeaderStyle.ToStyle() : new _Style();
                // Maps UITextAlignment to the style's HAlign code: Left is 0, Right is 2, and
                // everything else, including Center, Justified and Natural, is 1.
                style.HAlign = HeaderAlignment == l ? 0 : HeaderAlignment == r ? 2 : 1;
                return style;
            }
            if (name == "Footer")
            {
                var style = FooterStyle != null ? FooterStyle.ToStyle() : new _Style();
                style.HAlign = FooterAlignment == l ? 0 : FooterAlignment == r ? 2 : 1;
                return style;
            }
            if (name == "Plot")
            {
                return PlotStyle == null ? null : PlotStyle.ToStyle();
            }

            // Any unrecognized style name falls back to the theme foreground stroke and the
            // default font.
            return new _Style { Stroke = ColorEx.ThemeForegroundColor, Font = ChartStyle.DefaultFont };
        }

        string IChartBase.Header
        {
            get
            {
                return Header;
            }
            set
            {
                Header = value;
            }
        }

        string IChartBase.Footer
        {
            get
            {
                return Footer;
            }
            set
            {
                Footer = value;
            }
        }

        void IChartBase.OnRendering(IRenderEngine engine, double w, double h)
        {
            if (Rendering != null)
                Rendering(this, new RenderEventArgs(engine, w, h));
        }

        void IChartBase.OnRendered(IRenderEngine engine, double w, double h)
        {
            if (Rendered != null)
                Rendered(this, new RenderEventArgs(engine, w, h));
        }

        /// <summary>
        /// Called when the control is tapped.
        /// </summary>
        /// <param name="args">Event args containing x and y coordinates of the tap.</param>
        private void OnTapped(C1TappedEventArgs args)
        {
            if (Tapped != null)
                Tapped(this, args);
        }

        string IBrushConverter.Convert(object brush)
        {
            if (brush is int)
            {
                // Formats the value as hex with at least four digits. A full ARGB int usually
                // yields eight.
                return string.Format("{0:X4}", (int)brush);
            }
            else if (brush is UIColor)
            {
                return string.Format("{0:X4}", ((UIColor)brush).ToArgb());
            }

            return null;
        }

        object IBrushConverter.ConvertBack(string s)
        {
            return null;
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // An empty or null name refers to the control itself, so only its background fill is
            // applied.
            if (string.IsNullOrEmpty(name))
                BackgroundColor = ColorEx.FromArgb((int)style.Fill);
            if (name == "Header")
                HeaderStyle = new ChartStyle(style);
            else if (name == "Footer")
                FooterStyle = new ChartStyle(style);
            else if (name == "Plot")
                PlotStyle = new ChartStyle(style);
            else if (name == "Selected")
                SelectionStyle = new ChartStyle(style);
        }

        /// <summary>
        /// The invalidate method is a helper method that will redraw the chart
        /// when any styling property changes, this method will update the rendering context
        /// and then refresh the control to re-draw the image.
        /// </summary>
        protected void PropertyChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Call it when property that affects SelectionMode is changed.
        /// </summary>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        protected void OnSelectionModePropertyChanged(ChartSelectionModeType oldValue, ChartSelectionModeType newValue)
        {
            // The tooltip is closed only on a real mode change, and only when a tooltip exists.
            if (newValue != oldValue && ToolTip != null)
            {
                if (ToolTip != null)
                {
                    ToolTip.IsOpen = false;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// ToolTipChanged.
        /// </summary>
        protected void TooltipChanged()
        {
            InitTooltip();
            Invalidate();
        }

        /// <summary>
        /// Call it when property that affects SelectedIndex is changed.
        /// </summary>
        protected internal virtual void OnSelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
            // A selection change redraws without any animation.
            animationProcessType = AnimationProcessType.None;
            Invalidate();
        }

        /// <summary>
        /// Refreshes the chart.
        /// </summary>
        public void Refresh()
        {
            Invalidate();
        }

        /// <summary>
        /// ItemsSource/Binding are changed.
        /// </summary>
        /// <param name="oldValue">Old value.</param>
        protected void DataPropertyChanged(object oldValue)
        {
            // The data is flagged stale before the source handlers are swapped, so the next render
            // rebuilds from the new source.
            _dataChanged = true;
            OnItemsSourceChanged(oldValue);
        }

        private void PalettePropertyChanged()
        {
            _paletteHelper.Update(Palette);
            Invalidate();
        }

        private void ShowTooltipPropertyChanged()
        {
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

        // Gets the tapped point based on the input event and the current chart view in 
        // which it is displayed.
        internal CGPoint GetTappedPoint(C1TappedEventArgs e)
        {
            return e.OriginalEventArgs.LocationInView(this);
        }

        internal bool IsDataLabelsLoading()
        {
            if (DataLabelsLoading != null)
                return true;
            return false;
        }

        /// <summary>
        /// Raises the ItemsSourceChanged event.
        /// </summary>
        /// <param name="oldValue">Old ItemsSource item.</param>
        protected virtual void OnItemsSourceChanged(object oldValue)
        {
            // detach CollectionChanged event handler from the previous source
            var oldCollection = oldValue as INotifyCollectionChanged;
            // The handler must be detached from the old collection, or it would keep sending
            // changes to this chart and keep the chart referenced.
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= Itemssource_CollectionChanged;
            }
            // attach CollectionChanged event handler
            if (ItemsSource != null && ItemsSource is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged -= Itemssource_CollectionChanged;
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged += Itemssource_CollectionChanged;
            }
            // A new source or binding counts as a fresh load, so the load animation plays again.
            animationProcessType = AnimationProcessType.Load;
            Invalidate();
        }

        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> containing event data.</param>
        protected void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        /// <summary>
        /// Called when tooltip is loaded.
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
        /// Called when data label loading.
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
        /// Handles changes of the items source collection.
        /// </summary>
        /// <param name="sender">The collection.</param>
        /// <param name="e">The change information.</param>
        protected virtual void Itemssource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps SelectedIndex on the same data point when items are inserted or removed ahead
            // of it. Example: with SelectedIndex 5, adding 2 items at index 3 moves it to 7, and
            // removing 2 items at indices 1–2 moves it to 3. Other actions such as Replace, Move
            // and Reset leave the index untouched.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // An insert exactly at the selected position counts as "before" it (>=), so
                    // the selected item shifts right along with the rest.
                    if (SelectedIndex >= e.NewStartingIndex)
                    {
                        SelectedIndex += e.NewItems.Count;
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // The index moves only when the whole removed range lies before it. A
                    // selection inside the removed range keeps its number and now points at
                    // whichever item took that slot.
                    if (SelectedIndex >= e.OldStartingIndex + e.OldItems.Count)
                    {
                        SelectedIndex -= e.OldItems.Count;
                    }
                    break;
            }

            // The args are stored so the renderer can tell which points changed when it plays an
            // update animation.
            collectionChangedEventArgs = e;

            _dataChanged = true;

            // The per-point update animation is chosen only when animation is on and an update
            // animation is set. Otherwise the previous process type stays in effect.
            if (AnimationMode != AnimationMode.None && UpdateAnimation != null)
            {
                animationProcessType = AnimationProcessType.Update_Point;
            }

            // Redraws are deferred inside a BeginUpdate/EndUpdate transaction. EndUpdate issues
            // the redraw once the counter reaches zero.
            if (_updating == 0)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Attaching sets Chart before OnAttach, and detaching clears Chart before OnDetach.
        /// </summary>
        private void OnBehaviorCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var nb in e.NewItems)
                    {
                        var newBehavior = nb as IBehavior;
                        if (newBehavior != null)
                        {
                            newBehavior.Chart = this;
                            newBehavior.OnAttach();
                            _attachedBehaviors.Add(newBehavior);
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset)
            {
                var oldItems = e.Action == NotifyCollectionChangedAction.Reset ? (System.Collections.IList)_attachedBehaviors.ToArray() : e.OldItems;
                if (oldItems != null)
                {
                    foreach (var ob in oldItems)
                    {
                        var oldBehavior = ob as IBehavior;
                        if (oldBehavior != null)
                        {
                            oldBehavior.Chart = null;
                            oldBehavior.OnDetach();
                            _attachedBehaviors.Remove(oldBehavior);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles tooltip.
        /// </summary>
        internal void HandleTooltip(CGPoint pt)
        {
            // The tap handler already checks this, but HandleTooltip is internal and can be
            // reached by other callers.
            if (!ShowTooltip)
                return;
            var tt = ToolTip;
            // get test info
            var tag = HitTest(pt);
            var args = new ChartTooltipLoadingEventArgs(tag, null);
            // A ToolTipLoading subscriber takes over the tooltip entirely. Under Xamarin.Forms the
            // native tooltip is also closed so it does not stay open next to the custom one.
            var handled = OnToolTipLoading(args);
            if (handled && IsXF)
            {
                tt.InternalIsOpen = false;
                return;
            }
            if (handled)
                return;

            // check if distance is ok
            if (tag != null && tag.Distance < 2 && tag.PointIndex >= 0)
            {
                // A fixed Point on the tooltip overrides the tap location as its anchor.
                if (!tt.Point.HasValue)
                {
                    tt.InternalPoint = pt;
                }
                else
                {
                    tt.InternalPoint = tt.Point.Value;
                }
                // An empty ToolTipContent suppresses the tooltip, even when the tooltip has its
                // own Content. This check runs before the fallback to tt.Content below.
                if (string.IsNullOrEmpty(ToolTipContent))
                    return;
                var content = tt == null || tt.Content == null || DEFAULT_CHART_TOOLTIP_CONTENT.Equals(tt.Content) ? ToolTipContent : tt.Content.ToString();
                if (content == null)
                    return;
                // extended content for some of the chart types
                var cs = tag.Series;
                // Only the untouched default template is widened for bubble and financial series.
                // A custom template is used exactly as given.
                if (cs != null && content == DEFAULT_CHART_TOOLTIP_CONTENT)
                {
                    var fc = (FlexChart)tag.Chart;
                    if (fc != null)
                    {
                        // A series without its own ChartType inherits the chart's type, which is
                        // why both are checked.
                        if (cs.ChartType == ChartType.Bubble || (!cs.ChartType.HasValue && fc.ChartType == ChartType.Bubble))
                        {
                            content = "{seriesName}\n{x}\n{y}\nSize: {size}";
                        }
                        else if (cs.ChartType == ChartType.Candlestick || (!cs.ChartType.HasValue && fc.ChartType == ChartType.Candlestick) ||
                          cs.ChartType == ChartType.HighLowOpenClose || (!cs.ChartType.HasValue && fc.ChartType == ChartType.HighLowOpenClose))
                        {
                            var xLabel = cs.BindingX;
                            // The x label falls back to the chart-level BindingX when the series
                            // does not set one.
                            if (string.IsNullOrEmpty(xLabel))
                                xLabel = fc.BindingX;
                            content = xLabel + ": {x}\nHigh: {y}\nLow: {low}\nOpen: {open}\nClose: {close}";//Candlestick
                        }
                    }
                }
                else if (cs == null && content == DEFAULT_CHART_TOOLTIP_CONTENT)
                {
                    content = "{name}\n{y}";
                }

                // content provided
                if (string.IsNullOrEmpty(content))
                    tt.InternalContent = tag;
                else
                {
                    // Placeholders such as {x} and {y} are filled from the hit-test info.
                    // Surrounding whitespace is trimmed so unused lines at the ends do not pad the
                    // tooltip.
                    var keywords = new Keywords(tag);
                    var s = keywords.Replace(content);
                    tt.InternalContent = s.Trim();
                }
                // show tooltip
                if (!tt.InternalIsOpen)
                {
                    tt.InternalIsOpen = true;
                }
            }
            else
            {
                tt.InternalIsOpen = false;
            }
        }

        internal virtual LegendRenderer CreateLegendRenderer(IChartLegend legend)
        {
            return new LegendRenderer(this, legend);
        }

        _Margin IChartBase.GetMargin()
        {
            return default(_Margin);
        }

        /// <summary>
        /// Gets or sets the site of the control.
        /// </summary>
        public ISite Site { get; set; }
        /// <summary>
        /// Static, so the flag is shared by every chart instance.
        /// </summary>
        private static bool _skipLicenseCheck = false;

        /// <summary>
        /// Occurs when the component is disposed by a call to the
        ///  <see cref="M:System.ComponentModel.Component.Dispose"></see> method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Gets the collection of behaviors associated with the current chart.
        /// These interaction behaviors support the chart selection
        /// and other interaction modes such as Droplines and Crosshairs.
        /// </summary>
        public ObservableCollection<IBehavior> Behaviors
        {
            get
            {
                return _behaviors;
            }
        }
    }
}
