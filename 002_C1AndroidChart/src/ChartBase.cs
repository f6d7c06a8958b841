/*
 * Provides the shared Android view behind the chart controls: it keeps chart settings as
 * dependency properties whose change callbacks mostly just invalidate the view, and serves them to
 * the rendering side through IChartBase, IStyleProvider, IPalette and IBrushConverter. Data comes
 * in through ItemsSource and Binding. The view subscribes to collection change notifications,
 * shifts SelectedIndex to follow inserts and removals, and redraws unless BeginUpdate is holding
 * it off. Lifting a finger raises Tapped and, when tooltips are on, hit-tests the point through
 * the subclass's HitTest to fill and place the tooltip view or hand it to ToolTipLoading
 * subscribers. Behaviors added to the Behaviors collection are attached to this chart and detached
 * when removed or cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.ComponentModel;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Widget;

using C1.Android.Core;

using Brush = System.Object;

namespace C1.Android.Chart
{
    /// <summary>
    /// The abstract base class that defines common members for the <see cref="FlexChart"/> and
    /// <see cref="FlexPie"/> charts.
    /// </summary>
    public abstract class ChartBase : FrameLayout, IChartBase, IStyleProvider, IPalette, IBrushConverter, IDependencyObject, IComponent
    {
#pragma warning disable CS1591
        /// <summary>
        /// Each registration gives the property name, an optional default and a change callback;
        /// Palette's callback also refreshes the palette helper before redrawing.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyPropertyEx.Register<ChartBase, Palette>(nameof(Palette), Palette.Standard, onPropertyChanged:
                (s, o, n) => s.PalettePropertyChanged());

        public static readonly DependencyProperty ShowTooltipProperty =
            DependencyPropertyEx.Register<ChartBase, bool>(nameof(ShowTooltip), true, onPropertyChanged:
                (s, o, n) => s.ShowTooltipPropertyChanged());

        /// <summary>
        /// Its callback gets the old and new values so it can skip work when the mode did not
        /// actually change.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<ChartBase, ChartSelectionModeType>(nameof(SelectionMode), ChartSelectionModeType.None,
                onPropertyChanged: (s, o, n) => s.OnSelectionModePropertyChanged(o, n));

        /// <summary>
        /// The default of -1 means nothing is selected; every change raises SelectionChanged
        /// through OnSelectionChanged and redraws without animation.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyPropertyEx.Register<ChartBase, int>(nameof(SelectedIndex), -1, onPropertyChanged: (s, o, n) => s.OnSelectionChanged());

        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<ChartBase, ChartStyle>(nameof(SelectionStyle), onPropertyChanged: (s, o, n) => s.PropertyChanged());
        
        /// <summary>
        /// Binding and ItemsSource share DataPropertyChanged, so changing either marks the data
        /// dirty and re-runs the collection subscription logic in OnItemsSourceChanged.
        /// </summary>
        public static readonly DependencyProperty BindingProperty =
            DependencyPropertyEx.Register<ChartBase, string>(nameof(Binding), string.Empty, onPropertyChanged: (s, o, n) => s.DataPropertyChanged(o));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<ChartBase, object>(nameof(ItemsSource), onPropertyChanged: (s, o, n) => s.DataPropertyChanged(o));

        /// <summary>
        /// No change callback is registered, so toggling this value does not by itself redraw the
        /// chart.
        /// </summary>
        public static readonly DependencyProperty LegendToggleProperty =
            DependencyPropertyEx.Register<ChartBase, bool>(nameof(LegendToggle), false);

        public static readonly DependencyProperty HeaderProperty =
            DependencyPropertyEx.Register<ChartBase, String>(nameof(Header), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty FooterProperty =
            DependencyPropertyEx.Register<ChartBase, String>(nameof(Footer), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty HeaderStyleProperty =
          DependencyPropertyEx.Register<ChartBase, ChartStyle>(nameof(HeaderStyle), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty PlotStyleProperty =
          DependencyPropertyEx.Register<ChartBase, ChartStyle>(nameof(PlotStyle), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty HeaderAlignmentProperty =
          DependencyPropertyEx.Register<ChartBase, GravityFlags>(nameof(HeaderAlignment), GravityFlags.Center,
             onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty FooterStyleProperty =
          DependencyPropertyEx.Register<ChartBase, ChartStyle>(nameof(FooterStyle), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty FooterAlignmentProperty =
          DependencyPropertyEx.Register<ChartBase, GravityFlags>(nameof(FooterAlignment), GravityFlags.Center,
              onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LegendPositionProperty =
            DependencyPropertyEx.Register<ChartBase, ChartPositionType>(nameof(LegendPosition), ChartPositionType.Auto, onPropertyChanged:
                (s, o, n) => s.LegendPositionChanged());

        public static readonly DependencyProperty LegendStyleProperty =
          DependencyPropertyEx.Register<ChartBase, ChartStyle>(nameof(LegendStyle), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LegendItemStyleProperty =
          DependencyPropertyEx.Register<ChartBase, ChartStyle>(nameof(LegendItemStyle), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LegendTitleProperty =
          DependencyPropertyEx.Register<ChartBase, String>(nameof(LegendTitle), onPropertyChanged: (s, o, n) => s.LegendTitleChanged());

        public static readonly DependencyProperty LegendTitleStyleProperty =
          DependencyPropertyEx.Register<ChartBase, ChartStyle>(nameof(LegendTitleStyle), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LegendOrientationProperty =
          DependencyPropertyEx.Register<ChartBase, Orientation>(nameof(LegendOrientation), Orientation.Auto,
              onPropertyChanged: (s, o, n) => s.LegendOrientationChanged());

        /// <summary>
        /// The default is the DEFAULT_CHART_TOOLTIP_CONTENT constant; HandleTooltip compares the
        /// active template against that exact string to decide whether to swap in a
        /// chart-type-specific template.
        /// </summary>
        public static readonly DependencyProperty ToolTipContentProperty =
            DependencyPropertyEx.Register<ChartBase, string>(nameof(ToolTipContent), DEFAULT_CHART_TOOLTIP_CONTENT,
                onPropertyChanged: (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// The ToolTip setter removes the old tooltip view first; this callback then adds the new
        /// one through InitTooltip.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty =
            DependencyPropertyEx.Register<ChartBase, ChartTooltip>(nameof(ToolTip), onPropertyChanged: (s, o, n) => s.TooltipChanged());

        public static readonly DependencyProperty CustomPaletteProperty =
            DependencyPropertyEx.Register<ChartBase, IList<global::Android.Graphics.Color>>(nameof(CustomPalette), onPropertyChanged:
                (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty LoadAnimationProperty =
            DependencyPropertyEx.Register<ChartBase, C1Animation>(nameof(LoadAnimation), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty UpdateAnimationProperty =
            DependencyPropertyEx.Register<ChartBase, C1Animation>(nameof(UpdateAnimation), onPropertyChanged: (s, o, n) => s.PropertyChanged());

        public static readonly DependencyProperty AnimationModeProperty =
            DependencyPropertyEx.Register<ChartBase, AnimationMode>(nameof(AnimationMode), AnimationMode.None,
                onPropertyChanged: (s, o, n) => s.AnimationModeChanged());

        /// <summary>
        /// Registered with object as its type and a null default; the BackgroundColor property
        /// casts the stored value to an Android Color and also pushes it to the native view
        /// background.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyPropertyEx.Register<ChartBase, object>(
                 p => p.BackgroundColor, null, onPropertyChanged: (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Holds the arguments of the most recent ItemsSource collection change, stored in
        /// Itemssource_CollectionChanged, so drawing code can see which items were added or
        /// removed.
        /// </summary>
        internal System.Collections.Specialized.NotifyCollectionChangedEventArgs collectionChangedEventArgs;
#pragma warning restore CS1591

        /// <summary>
        /// Tells the drawing code which animation pass to run next: it is reset to Load on data
        /// source or animation mode changes, set to Update_Point on collection edits when an update
        /// animation exists, and cleared to None on selection changes.
        /// </summary>
        internal AnimationProcessType animationProcessType = AnimationProcessType.Load;
        private static bool _skipLicenseCheck = false;
        /// <summary>
        /// Supplies colors for the built-in palettes; it is primed with Palette.Standard in Initial
        /// to match the property default and updated whenever Palette changes.
        /// </summary>
        private PaletteHelper _paletteHelper = new PaletteHelper();
        protected float selectionDistance = 2;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; while it is above zero, EndUpdate and collection
        /// changes do not invalidate the view.
        /// </summary>
        protected int _updating;
        /// <summary>
        /// Set whenever Binding, ItemsSource or the collection contents change; subclasses read it
        /// to know the data must be reprocessed.
        /// </summary>
        protected bool _dataChanged;

        internal ChartLegend _legend;
        /// <summary>
        /// Last tapped point in view coordinates, recorded before each tooltip hit test.
        /// </summary>
        internal C1.Android.Core.C1Point _previousPoint;
        private readonly ObservableCollection<C1.Android.Chart.Interaction.IBehavior> _behaviors = new ObservableCollection<C1.Android.Chart.Interaction.IBehavior>();
        /// <summary>
        /// Tracks every behavior that has been given this chart and had OnAttach called, so a
        /// Reset, which carries no old items, can still find what to detach.
        /// </summary>
        private readonly List<C1.Android.Chart.Interaction.IBehavior> _attachedBehaviors = new List<C1.Android.Chart.Interaction.IBehavior>();

        internal bool IsScaling;

        private const string DEFAULT_CHART_TOOLTIP_CONTENT = "{seriesName}\n{x}\n{y}";

        internal bool IsXF { get; set; }
        internal Dictionary<string, View> _labelViewCache;
        internal View _customTooltip;

        /// <summary>
        /// Gets a <see cref="ChartHitTestInfo"/> containing information about a specific point, including the
        /// chart element at that point. 
        /// </summary>
        /// <param name="pt"> The point in the coordinates of the control to be tested.</param>
        /// <returns> Returns a <see cref="ChartHitTestInfo"/> containing information about the specified point.</returns>
        public abstract ChartHitTestInfo HitTest(C1.Android.Core.C1Point pt);

        /// <summary>
        /// Passes true as the third argument on every write made through the CLR properties below.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartBase"/> class.
        /// This is an abstract class and should not be instanced directly.
        /// </summary>
        /// <param name="context"> The Context.</param>
        public ChartBase(Context context)
                : this(context, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ChartBase"/> class.
        /// This is an abstract class and should not be instanced directly
        /// </summary>
        /// <param name="context">Thea Context.</param>
        /// <param name="attrs">The attribute.</param>
        public ChartBase(Context context, IAttributeSet attrs) 
            : base (context, attrs)
        {
        
            // In the designer, the context is stored on ThemeEx before Initial runs, so it is in
            // place when Initial reads ThemeEx values.
            if (ViewEx.IsDesignTime(this))
            {
                
                //assing context to theme
                ThemeEx.BackupContext = context;
            }
              
            Initial();
        }
        

        /// <summary>
        /// Order matters here: the style objects exist before the legend is built, the behaviors
        /// handler is hooked before any behavior can be added, and assigning ToolTip runs
        /// TooltipChanged, which adds the tooltip view because ShowTooltip defaults to true.
        /// </summary>
        private void Initial()
        {
          
            SelectionStyle = new ChartStyle() { StrokeThickness = 1 };
            HeaderStyle = new ChartStyle();
            PlotStyle = new ChartStyle();
            FooterStyle = new ChartStyle();
            LegendStyle = new ChartStyle();            
            LegendItemStyle = new ChartStyle();
            LegendTitleStyle = new ChartStyle();
            _legend = new ChartLegend(this);
            _paletteHelper.Update(Palette.Standard);
            _behaviors.CollectionChanged += OnBehaviorCollectionChanged;
            ToolTip = new ChartTooltip(Context);
            BackgroundColor = ThemeEx.BackgroundColor;
            License();
        }

        /// <summary>
        /// Adds the tooltip as a wrap-content child and raises it above the other children; nothing
        /// is added when ShowTooltip is false at the moment the tooltip is assigned.
        /// </summary>
        private void InitTooltip()
        {
            if (ShowTooltip && ToolTip != null)
            {
                
                ViewGroup.LayoutParams viewparams = 
                    new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                ToolTip.LayoutParameters = viewparams;
                this.AddView(ToolTip);
                ToolTip.BringToFront();
            }
        }

        /// <summary>
        /// Handles the tapped event.
        /// </summary>
        /// <param name="e">The <see cref="C1TappedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPointerPressed(C1TappedEventArgs e)
        {
            if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
            {
                if (ToolTip != null && ShowTooltip)
                {
                    var pt = GetTappedPoint(e);
                    _previousPoint = new C1.Android.Core.C1Point(pt.X, pt.Y);
                    HandleTooltip(pt);
                }
                OnTapped(e);
            }
        }

        /// <summary>
        /// Called when sizes are changed
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            if (ToolTip != null && !ToolTip.IsOpen)
            {
                ToolTip.InternalIsOpen = false;
            }
                
        }

        /// <summary>
        /// Called when license check on startup.
        /// </summary>
        protected internal virtual void License()
        {
        }

        /// <summary>
        /// Measures the chart.
        /// </summary>
        /// <param name="widthMeasureSpec"></param>
        /// <param name="heightMeasureSpec"></param>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            MeasureSpecMode widthMode = MeasureSpec.GetMode(widthMeasureSpec);          
            MeasureSpecMode heightMode = MeasureSpec.GetMode(heightMeasureSpec);
             int widthSize = MeasureSpec.GetSize(widthMeasureSpec);
             int heightSize = MeasureSpec.GetSize(heightMeasureSpec);

            if (heightSize == 0)
                heightSize = 400;           
            if(heightMode == MeasureSpecMode.AtMost)
                heightSize = 400;  // 400 its default height when not exactly specified

         
            this.SetMeasuredDimension(widthSize, heightSize);

        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            // Outside the designer, LicenseManager.Validate runs on every layout pass after the
            // base layout.
            base.OnLayout(changed, left, top, right, bottom);
            //if not design time validate license
            if (!ViewEx.IsDesignTime(this))
            {
                C1.Android.Core.LicenseManager.Validate(Context);
            }
            
           
        }
        /// <summary>
        /// Gets or sets the color palette for the chart.
        /// </summary>
        public Palette Palette
        {
            get { return (Palette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tooltip is shown.
        /// </summary>
        public bool ShowTooltip
        {
            get { return (bool)GetValue(ShowTooltipProperty); }
            set { SetValue(ShowTooltipProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the selection mode of the Flex Chart when the user clicks on the plot area.
        /// The default value is <see cref="ChartSelectionModeType.None"/>.
        /// </summary>
        public ChartSelectionModeType SelectionMode
        {
            get { return (ChartSelectionModeType)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the index of the selected Series or the point Index when hit-testing
        /// points.
        /// The default value is -1, indicating that no Series or point is selected.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default style to use for selection lines, symbols, or areas.
        /// </summary>
        public ChartStyle SelectionStyle
        {
            get { return (ChartStyle)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the field from the <see cref="ItemsSource"/> property to be charted. 
        /// </summary>
        public string Binding
        {
            get { return (string)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the list of items to be charted. 
        /// </summary>
        public object ItemsSource
        {
            get { return (object)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the series can be hided or shown by clicking legend item.
        /// </summary>
        public bool LegendToggle
        {
            get { return (bool)GetValue(LegendToggleProperty); }
            set { SetValue(LegendToggleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chart header text.
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chart footer text.
        /// </summary>
        public string Footer
        {
            get { return (string)GetValue(FooterProperty); }
            set { SetValue(FooterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default style used by the chart header.
        /// </summary>
        public ChartStyle HeaderStyle
        {
            get { return (ChartStyle)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default style used by the chart (paddings and border).
        /// </summary>
        public ChartStyle PlotStyle
        {
            get { return (ChartStyle)GetValue(PlotStyleProperty); }
            set { SetValue(PlotStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the header alignment.
        /// </summary>
        public GravityFlags HeaderAlignment
        {
            get { return (GravityFlags)GetValue(HeaderAlignmentProperty); }
            set { SetValue(HeaderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default style used by the chart footer.
        /// </summary>
        public ChartStyle FooterStyle
        {
            get { return (ChartStyle)GetValue(FooterStyleProperty); }
            set { SetValue(FooterStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the footer alignment.
        /// </summary>
        public GravityFlags FooterAlignment
        {
            get { return (GravityFlags)GetValue(FooterAlignmentProperty); }
            set { SetValue(FooterAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines legend position.
        /// </summary>
        public ChartPositionType LegendPosition
        {
            get { return (ChartPositionType)GetValue(LegendPositionProperty); }
            set { SetValue(LegendPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default style used by the legend container (paddings and border).
        /// </summary>
        public ChartStyle LegendStyle
        {
            get { return (ChartStyle)GetValue(LegendStyleProperty); }
            set { SetValue(LegendStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default style of legend items.
        /// </summary>
        public ChartStyle LegendItemStyle
        {
            get { return (ChartStyle)GetValue(LegendItemStyleProperty); }
            set { SetValue(LegendItemStyleProperty, value); }
        }

        /// <summary>
        ///  Gets or sets the legend title. 
        /// </summary>
        public string LegendTitle
        {
            get { return (string)GetValue(LegendTitleProperty); }
            set { SetValue(LegendTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default style used by the legend title.
        /// </summary>
        public ChartStyle LegendTitleStyle
        {
            get { return (ChartStyle)GetValue(LegendTitleStyleProperty); }
            set { SetValue(LegendTitleStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the chart legend orientation.
        /// </summary>
        public Orientation LegendOrientation
        {
            get { return (Orientation)GetValue(LegendOrientationProperty); }
            set { SetValue(LegendOrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="ChartTooltip"/>. It can be plain text or Html. To Html, the content should be wrapped in &lt;div&gt; tag.
        /// </summary>
        public string ToolTipContent
        {
            get { return (string)GetValue(ToolTipContentProperty); }
            set { SetValue(ToolTipContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartTooltip"/>.
        /// </summary>
        public ChartTooltip ToolTip
        {
            get
            {
                // The tooltip is a child view of this layout, so replacing it must remove the old
                // view. Assigning the same instance again skips the removal, and the property
                // callback still runs InitTooltip.
                return (ChartTooltip)GetValue(ToolTipProperty);
            }
            set
            {
                if (ToolTip != null && ToolTip != value)
                {
                    this.RemoveView(ToolTip);
                }
                SetValue(ToolTipProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a color pallete for the custom palette.
        /// </summary>
        public IList<global::Android.Graphics.Color> CustomPalette
        {
            get { return (IList<global::Android.Graphics.Color>)GetValue(CustomPaletteProperty); }
            set { SetValue(CustomPaletteProperty, value); }
        }

        /// <summary>
        /// Gets or sets the load animation.
        /// </summary>
        public C1Animation LoadAnimation
        {
            get { return (C1Animation)GetValue(LoadAnimationProperty); }
            set { SetValue(LoadAnimationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chart update animation.
        /// </summary>
        public C1Animation UpdateAnimation
        {
            get { return (C1Animation)GetValue(UpdateAnimationProperty); }
            set { SetValue(UpdateAnimationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chart animation type.
        /// </summary>
        public AnimationMode AnimationMode
        {
            get { return (AnimationMode)GetValue(AnimationModeProperty); }
            set { SetValue(AnimationModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chart behaviors collection.
        /// </summary>
        public ObservableCollection<C1.Android.Chart.Interaction.IBehavior> Behaviors
        {
            get { return _behaviors; }
        }

        /// <summary>
        /// Occurs when the chart data is being rendered.
        /// </summary>
        public event EventHandler<RenderEventArgs> Rendering;

        /// <summary>
        /// Occurs after the chart data is rendered.
        /// </summary>
        public event EventHandler<RenderEventArgs> Rendered;

        /// <summary>
        /// Occurs when the selected element changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Occurs when the user touches/clicks the chart.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Tapped;

        /// <summary>
        /// The getter reads the stored dependency value; the setter stores it and also applies it
        /// with SetBackgroundColor so the native view matches.
        /// </summary>
        public global::Android.Graphics.Color BackgroundColor
        {
            get
            {
                return (global::Android.Graphics.Color)GetValue(BackgroundColorProperty);
            }
            set
            {
                SetValue(BackgroundColorProperty, value);
                this.SetBackgroundColor(value);
            }
        }

        /// <summary>
        /// Starts an update.  
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Ends an update and updates the control.
        /// </summary>
        public void EndUpdate()
        {
            // The counter is never driven below zero, so an unmatched EndUpdate leaves it at 0 and
            // still triggers a redraw.
            if (_updating > 0)
                _updating--;

            if (_updating == 0)
            {
                this.Invalidate();
            }
        }

        IChartLegend IChartBase.Legend
        {
            get
            {
                return _legend;
            }
        }

        /// <summary>
        /// CustomPalette is used only when Palette is Custom and the list is non-empty, and the
        /// index wraps. With 3 custom colors, index 4 gives 4 % 3 = 1, the second color. Any other
        /// case goes to the palette helper.
        /// </summary>
        object IPalette.GetColor(int i)
        {
            if (Palette == Palette.Custom && CustomPalette != null && CustomPalette.Count > 0)
                return CustomPalette[i % CustomPalette.Count];
            else
                return _paletteHelper.GetColor(i);
        }

        object IPalette.GenerateBorderColor(object color)
        {
            return _paletteHelper.GenerateBorderColor(color);
        }

        /// <summary>
        /// Maps the names Selected, Header, Footer and Plot to the matching chart styles. Selected
        /// and Plot return null when their style is unset, while Header and Footer fall back to a
        /// fresh _Style. Any other name gets a style with the theme foreground stroke and the
        /// default chart font.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            if (name == "Selected")
            {
                if (SelectionStyle == null) return null;

                return SelectionStyle.ToStyle();
            }
            else if (name == "Header")
            {
                var style = HeaderStyle != null ? HeaderStyle.ToStyle() : new _Style();

                // HeaderAlignment must equal Left or Right exactly to get HAlign 0 or 2; every
                // other gravity, including Center and combined flags, becomes 1.
                GravityFlags left = GravityFlags.Left;
                GravityFlags right = GravityFlags.Right;
                if (HeaderAlignment == left)
                {
                    style.HAlign = 0;
                }
                else if (HeaderAlignment == right)
                {
                    style.HAlign = 2;
                }
                else
                    style.HAlign = 1;

                return style;
            }
            else if (name == "Footer")
            {
                var style = FooterStyle != null ? FooterStyle.ToStyle() : new _Style();

                // Uses the same mapping as the header: Left gives 0, Right gives 2, and anything
                // else gives 1.
                GravityFlags left = GravityFlags.Left;
                GravityFlags right = GravityFlags.Right;
                if (FooterAlignment == left)
                {
                    style.HAlign = 0;
                }
                else if (FooterAlignment == right)
                {
                    style.HAlign = 2;
                }
                else
                    style.HAlign = 1;
                return style;
            }
            else if (name == "Plot")
            {
                if (PlotStyle == null) return null;
                return PlotStyle.ToStyle();
            }                        

            return new _Style()
            {
                Stroke = ThemeEx.ForegroundColor,
                Font = ChartStyle.DefaultFont
            };
        }

        string IChartBase.Header
        {
            get { return Header; }
            set { Header = value; }
        }

        string IChartBase.Footer
        {
            get { return Footer; }
            set { Footer = value; }
        }

        void IChartBase.OnRendering(IRenderEngine engine, double w, double h)
        {
            Rendering?.Invoke(this, new RenderEventArgs(engine, w, h));
        }

        void IChartBase.OnRendered(IRenderEngine engine, double w, double h)
        {
            Rendered?.Invoke(this, new RenderEventArgs(engine, w, h));
        }

        private void OnTapped(C1TappedEventArgs args)
        {
            Tapped?.Invoke(this, args);
        }

        /// <summary>
        /// Only boxed ints are converted, as uppercase hex padded to at least four digits; for
        /// example 255 becomes "00FF". Every other brush gives null.
        /// </summary>
        string IBrushConverter.Convert(Brush brush)
        {
            if (brush is int)
            {
                return String.Format("{0:X4}", (int)brush);
            }

            return null;
        }

        Brush IBrushConverter.ConvertBack(string s)
        {
            return null;
        }

        /// <summary>
        /// Wraps the incoming _Style in a new ChartStyle for the named slot. A null, empty or
        /// unknown name changes nothing, and each assignment goes through the property, so it
        /// triggers a redraw.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (name == "Header")
                    HeaderStyle = new ChartStyle(style);
                else if (name == "Footer")
                    FooterStyle = new ChartStyle(style);
                else if (name == "Plot")
                    PlotStyle = new ChartStyle(style);
                else if (name == "Selected")
                {
                    SelectionStyle = new ChartStyle(style);
                }
            }
        }

        /// <summary>
        /// Sets the animation pass back to Load before redrawing, whatever the new mode is.
        /// </summary>
        private void AnimationModeChanged()
        {
            animationProcessType = AnimationProcessType.Load;
            PropertyChanged();
        }

        /// <summary>
        /// Shared callback for most property changes; it only schedules a redraw, so
        /// layout-affecting work must happen elsewhere.
        /// </summary>
        protected void PropertyChanged()
        {
            this.Invalidate();
        }

       

        /// <summary>
        /// The tooltip is closed and the view redrawn only when the mode really changes and a
        /// tooltip exists; otherwise nothing happens.
        /// </summary>
        protected void OnSelectionModePropertyChanged(ChartSelectionModeType oldValue, ChartSelectionModeType newValue)
        {
            if (newValue != oldValue && ToolTip != null)
            {
                if (ToolTip != null) 
                    ToolTip.IsOpen = false;
               
                this.Invalidate();
            }
        }

        protected void TooltipChanged()
        {
            InitTooltip();
            this.Invalidate();
        }

        /// <summary>
        /// Raises SelectionChanged first, then sets the animation pass to None before invalidating,
        /// so the selection redraw is not tagged as a load or update pass.
        /// </summary>
        protected internal virtual void OnSelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
            animationProcessType = AnimationProcessType.None;
            this.Invalidate();
        }

        /// <summary>
        /// Updates the chart to reflect changes in the tooltip content.
        /// </summary>
        public void Refresh()
        {
            this.Invalidate();
        }

        /// <summary>
        /// Used for both Binding and ItemsSource changes. The old value for Binding is a string, so
        /// nothing is unsubscribed from it in OnItemsSourceChanged.
        /// </summary>
        protected void DataPropertyChanged(object oldValue)
        {
            _dataChanged = true;
            OnItemsSourceChanged(oldValue);
        }

        private void PalettePropertyChanged()
        {
            _paletteHelper.Update(this.Palette);
            this.Invalidate();
        }

        private void ShowTooltipPropertyChanged()
        {
            this.Invalidate();
        }
        /// <summary>
        /// The legend keeps its own copies of position, title and orientation; these callbacks copy
        /// the new property values into it.
        /// </summary>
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

        internal virtual void InvalidateLayout()
        {
           
        }

        /// <summary>
        /// Converts raw screen coordinates to view-local ones by subtracting the view's on-screen
        /// origin. For example, raw (300, 500) with the view at (100, 200) gives (200, 300).
        /// </summary>
        internal C1Point GetTappedPoint(C1TappedEventArgs e)
        {
            int[] location = new int[2];
            this.GetLocationOnScreen(location);
            var offsetX = e.OriginalEventArgs.Event.RawX - location[0];
            var offsetY = e.OriginalEventArgs.Event.RawY - location[1];
            var point = new C1Point(offsetX, offsetY);
            return point;
        }

        /// <summary>
        /// Unhooks the old collection, then removes and re-adds the handler on the current
        /// ItemsSource so it is subscribed exactly once, even when the callback fires for a Binding
        /// change with the same collection. After that, a new measure is requested and a load
        /// animation pass is set.
        /// </summary>
        protected virtual void OnItemsSourceChanged(object oldValue)
        {
            var oldCollection = oldValue as INotifyCollectionChanged;
            if (oldCollection != null)
                oldCollection.CollectionChanged -= Itemssource_CollectionChanged;

            if (ItemsSource != null && ItemsSource is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged -= Itemssource_CollectionChanged;
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged += Itemssource_CollectionChanged;
            }
            
            ViewEx.InvalidateMeasure(this);
            animationProcessType = AnimationProcessType.Load;
            this.Invalidate();
        }

        protected void OnSelectionChanged(EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        public event EventHandler<ChartTooltipLoadingEventArgs> ToolTipLoading;

        /// <summary>
        /// In a Xamarin.Forms chart (IsXF), raised with the built-in tip's text on each tap that shows or closes it, so
        /// that the Forms renderer shows its own tip there.
        /// </summary>
        internal event EventHandler<ChartTooltipLoadingEventArgs> XFToolTipLoading;

        /// <summary>
        /// Returns whether any handler was subscribed, so the caller knows the event was delivered.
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

        internal bool HasCustomToolTip()
        {
            return ToolTipLoading != null;
        }

        /// <summary>
        /// Fired when the <see cref="DataLabel"/> is requesting content from the app. 
        /// </summary>
        public event EventHandler<DataLabelLoadingEventArgs> DataLabelsLoading;

        /// <summary>
        /// Reports whether app code handled the label request; false means no handler was
        /// subscribed.
        /// </summary>
        internal bool OnDataLabelsLoading(DataLabelLoadingEventArgs args)
        {
            if(DataLabelsLoading != null)
            {
                DataLabelsLoading(this, args);
                return true;
            }
            return false;
        }

        internal bool HasCustomDataLabel()
        {
            return DataLabelsLoading != null;
        }

        /// <summary>
        /// Keeps SelectedIndex on the same item across edits. With SelectedIndex 5, adding 2 items
        /// at index 3 moves it to 7. Removing 2 items at index 1 gives 5 &gt;= 3, so it becomes 3.
        /// A selected item inside the removed range keeps its index.
        /// </summary>
        protected virtual void Itemssource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch(e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (SelectedIndex >= e.NewStartingIndex)
                    {
                        // Assigning SelectedIndex runs its change callback, so each shift also
                        // raises SelectionChanged and invalidates.
                        SelectedIndex += e.NewItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (SelectedIndex >= e.OldStartingIndex + e.OldItems.Count)
                    {
                        SelectedIndex -= e.OldItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                default:
                    break;
            }

            collectionChangedEventArgs = e;
            _dataChanged = true;

            //if has animation
            if(AnimationMode != AnimationMode.None && UpdateAnimation != null)
            {
                animationProcessType = AnimationProcessType.Update_Point;
            }

            // hide tooltip
            if (ToolTip != null && ToolTip.InternalIsOpen)
                ToolTip.IsOpen = false;


            // While BeginUpdate is active, the redraw waits for the final EndUpdate.
            if (_updating == 0)
                this.Invalidate();
        }

        /// <summary>
        /// Added behaviors get this chart and OnAttach, and are recorded. Removed ones get a null
        /// Chart and OnDetach. Reset carries no old items, so every recorded behavior no longer in
        /// the collection is detached instead. Other actions leave attachments as they are.
        /// </summary>
        private void OnBehaviorCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        var behavior = item as C1.Android.Chart.Interaction.IBehavior;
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
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    // ToList copies the matches first, because the loop removes from
                    // _attachedBehaviors while iterating.
                    foreach (var behavior in _attachedBehaviors.Where(b => !_behaviors.Contains(b)).ToList())
                    {
                        behavior.Chart = null;
                        behavior.OnDetach();
                        _attachedBehaviors.Remove(behavior);
                    }
                }
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        var behavior =
                            item as C1.Android.Chart.Interaction.IBehavior;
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

        #region ** Tooltip

        /// <summary>
        /// Returns at once when tooltips are off. If a ToolTipLoading handler exists, the built-in
        /// tip is closed and the handler and HandleCustomTooltip take over. Otherwise a hit within
        /// distance 2 on a valid point index fills and opens the tip, and a miss closes it.
        /// </summary>
        internal void HandleTooltip(C1.Android.Core.C1Point pt)
        {
            if (!ShowTooltip)
            {
                return;
            }

            var _tip = ToolTip;
            var hti = HitTest(pt);

            string tooltip;

            if (HasCustomToolTip())
            {
                _tip.IsOpen = false;

                ChartTooltipLoadingEventArgs args = new ChartTooltipLoadingEventArgs(hti, null);
                OnToolTipLoading(args);
                HandleCustomTooltip(args);

                return;
            }

            tooltip = "";
            if (hti != null && hti.Distance < 2 && hti.PointIndex >= 0)
            {
                // The tooltip appears at its fixed Point if one is set; otherwise it follows the
                // tap.
                if (!_tip.Point.HasValue)
                {
                    _tip.InternalPoint = pt;
                }
                else
                {
                    _tip.InternalPoint = _tip.Point.Value;
                }

                if (string.IsNullOrEmpty(ToolTipContent)) return;

                // The tooltip's own Content, as a string, overrides ToolTipContent as the
                // template.
                var template = _tip.Content == null ? ToolTipContent : _tip.Content.ToString();
                if (string.IsNullOrEmpty(template)) return;

                var series = hti.Series;
                // Only the unchanged default template is replaced. A series ChartType wins, and
                // the chart-wide ChartType applies when the series has none.
                if (series != null && template == DEFAULT_CHART_TOOLTIP_CONTENT)
                {
                    var flex = (FlexChart)hti.Chart;

                    if (flex != null)
                    {
                        if (series.ChartType == ChartType.Bubble ||
                            (!series.ChartType.HasValue && flex.ChartType == ChartType.Bubble))
                        {
                            template = "{seriesName}\n{x}\n{y}\nSize: {size}";
                        }
                        else if (series.ChartType == ChartType.Candlestick ||
                            (!series.ChartType.HasValue && flex.ChartType == ChartType.Candlestick) ||
                            series.ChartType == ChartType.HighLowOpenClose ||
                            (!series.ChartType.HasValue && flex.ChartType == ChartType.HighLowOpenClose))
                        {
                            // The x label comes from the series BindingX, or from the chart's when
                            // that is empty. For example, "Date" gives "Date: {x}", followed by
                            // the High, Low, Open and Close lines; doubled braces in the format
                            // keep the keywords literal.
                            var code = series.BindingX;
                            if (String.IsNullOrEmpty(code))
                            {
                                code = flex.BindingX;
                            }

                            template = String.Format("{0}: {{x}}\nHigh: {{y}}\nLow: {{low}}\nOpen: {{open}}\nClose: {{close}}", code);
                        }
                    }
                }
                else if (series == null && template == DEFAULT_CHART_TOOLTIP_CONTENT)
                {
                    // A hit with no series uses name and value keywords instead of the
                    // series-based default.
                    template = "{name}\n{value}";
                }


                if (string.IsNullOrEmpty(template))
                {
                    _tip.InternalContent = hti;
                }
                else
                {
                    var content = GetContent(hti, template);
                    _tip.InternalContent = content.Trim();
                    if (IsXF)
                        tooltip = content.Trim();
                }

                if (!_tip.InternalIsOpen)
                    _tip.InternalIsOpen = true;
            }
            else
            {
                _tip.InternalIsOpen = false;
            }

            // In Xamarin.Forms mode, every tap that hits something raises this event. The text is
            // the built content on a point hit and empty otherwise, so the Forms side can show or
            // close its own tip.
            if (IsXF && hti != null)
                XFToolTipLoading?.Invoke(this, new ChartTooltipLoadingEventArgs(hti, tooltip));

            _tip.RequestLayout();

        }

        /// <summary>
        /// Expands the template's keywords from the hit-test info through Keywords.Replace.
        /// </summary>
        protected virtual string GetContent(ChartHitTestInfo hti, string template)
        {
            Keywords kw = new Keywords(hti);

            string tip = kw.Replace(template);

            return tip;
        }

        #endregion

        #region ** Legend
        /// <summary>
        /// Virtual so subclasses can supply their own legend renderer.
        /// </summary>
        internal virtual LegendRenderer CreateLegendRenderer(IChartLegend legend)
        {
            return new LegendRenderer(this, legend);
        }
        #endregion

        /// <summary>
        /// Position is set through SetX and SetY on every call. A view that already has layout
        /// params also gets a render translate, a new size and a layout request; a view without
        /// them just gets new params of the given size.
        /// </summary>
        internal void LayoutCustomElements(View view, double left, double top, double width, double height)
        {
            view.SetX((float)left);
            view.SetY((float)top);
            
            if (view.LayoutParameters != null)
            {
                ViewEx.SetRenderTranslate(view, left, top);
                view.LayoutParameters.Width = (int)width;
                view.LayoutParameters.Height = (int)height;
                view.RequestLayout();
            }
            else
            {
                ViewGroup.LayoutParams viewparams =
                new ViewGroup.LayoutParams((int)width, (int)height);
                view.LayoutParameters = viewparams;
            }
          
        }

        /// <summary>
        /// Measures with unbounded width and height, so the result is the view's desired size.
        /// </summary>
        internal C1Size GetCustomElementsSize(View view)
        {
            C1.Android.Core.C1Size ret = new C1.Android.Core.C1Size();
            ret = ViewEx.GetMeasureSize(view, new C1.Android.Core.C1Size(double.PositiveInfinity, double.PositiveInfinity));
            return ret;
        }

        internal Dictionary<string, View> GetCustomDataLabelCache()
        {
            return _labelViewCache;
        }

        /// <summary>
        /// Called after ToolTipLoading handlers run; this base version does nothing.
        /// </summary>
        internal virtual void HandleCustomTooltip(ChartTooltipLoadingEventArgs args)
        {            
        }

        /// <summary>
        /// Unlike LayoutCustomElements, this only updates translate and size, and does nothing at
        /// all for a view without layout params.
        /// </summary>
        internal void RequestLayout(View view, double left, double top, double width, double height)
        {
            if (view.LayoutParameters != null)
            {
                ViewEx.SetRenderTranslate(view, left, top);
                view.LayoutParameters.Width = (int)width;
                view.LayoutParameters.Height = (int)height;
                view.RequestLayout();
            }
        }

        /// <summary>
        /// Always returns a new, empty margin.
        /// </summary>
        _Margin IChartBase.GetMargin()
        {
            return new _Margin();
        }

        public ISite Site { get; set; }

        public event EventHandler Disposed;

        /// <summary>
        /// Only raises Disposed with empty event args.
        /// </summary>
        public void Dispose()
        {
            Disposed?.Invoke(this, new EventArgs());
        }
    }
}
