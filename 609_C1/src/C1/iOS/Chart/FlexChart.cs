/*
 * Defines the render event arguments that carry the chart size and a gesture recognizer, and
 * FlexChart, an iOS view that draws data series through a ChartRenderer. Construction links the
 * axes, data label and options to the chart, hooks the series and layer collection handlers,
 * creates the renderer, and then builds the views: a render canvas that holds the plot-area
 * canvas, plus a transparent layers view. Property setters and collection handlers funnel into
 * Invalidate, which marks both canvases dirty and requests a redraw unless _updating is nonzero.
 * Taps run legend toggling, selection through the renderer's hit test, and forwarding to a line
 * marker. The renderer reads data back through the explicit IChart members for axes, X items,
 * options and series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using Foundation;
using UIKit;
using CoreGraphics;
using C1.iOS.Core;
using C1.iOS.Chart.Annotation;
using C1.iOS.Chart.Interaction;

namespace C1.iOS.Chart
{
    /// <summary>
    /// The event handler used to handle the main <see cref="C1.iOS.Chart.FlexChart"/> render events.
    /// </summary>
    public class RenderEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Width and height are fixed at construction and exposed read-only; OnPointerPressed
        /// passes 0 for both.
        /// </summary>
        private double w;
        private double h;
        internal RenderEventArgs(IRenderEngine engine, double w, double h) : base(engine)
        {
            this.w = w;
            this.h = h;
        }

        /// <summary>
        /// The current chart width in device independent pixels.
        /// </summary>
        public double Width
        {
            get
            {
                return w;
            }
        }

        /// <summary>
        /// The current chart height in device independent pixels.
        /// </summary>
        public double Height
        {
            get
            {
                return h;
            }
        }

        /// <summary>
        /// Gets the gesture recognizer.
        /// </summary>
        public UIGestureRecognizer Recognizer
        {
            // Set after construction by OnPointerPressed, so the line marker handler can read the
            // tap that raised the event.
            get; internal set;
        }

    }

    /// <summary>
    /// The <see cref="C1.iOS.Chart.FlexChart"/> control is designed to work 
    /// in various scenarios including bar charts, ranging from simple to complex: 
    /// multiple data series, different representations for each series, axis types and scaling.
    /// </summary>
    [Register("FlexChart")]
    [DesignTimeVisible(true)]
    [C1LicensedControl]
    public class FlexChart : ChartBase, IChart, IChartBase, IStyleProvider, IPalette, IBrushConverter
    {

        #region Constants

        internal const string CanvasElementName = "canvas";
        internal const string CanvasPlotAreaElementName = "canvasPlotArea";
        internal const string LayersElementName = "Layers";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Created in Initialize when still null and re-bound to this chart by the DataLabel
        /// setter.
        /// </summary>
        private ChartDataLabel _dataLabel;

        /// <summary>
        /// The initial primary axes; the AxisX and AxisY setters swap in a fresh axis when given
        /// null, so these fields never stay null.
        /// </summary>
        private ChartAxis _ax = new ChartAxis { AxisType = AxisType.X, Position = ChartPositionType.Bottom };
        private ChartAxis _ay = new ChartAxis { AxisType = AxisType.Y, Position = ChartPositionType.Left, MajorGrid = true, MajorTickMarks = ChartTickMarkType.None };
        private ObservableCollection<ChartSeries> _series = new ObservableCollection<ChartSeries>();
        private ObservableCollection<IChartLayer> _layers = new ObservableCollection<IChartLayer>();
        /// <summary>
        /// Mirrors the layers that are currently bound to this chart, so a Reset, which carries no
        /// old items, can still detach each of them.
        /// </summary>
        private readonly List<IChartLayer> _attachedLayers = new List<IChartLayer>();

        /// <summary>
        /// Created once in Initialize and shared by both canvases; PlotRect, HitTest and
        /// GetPlotRect all read from it.
        /// </summary>
        private ChartRenderer _chartRenderer; 

        private RenderCanvas canvas;
        private RenderCanvasPlotArea canvasPlotArea;
        internal C1TransparentView _layersCanvas;
        internal C1LineMarker _lineMarker;

        internal List<double> axisXM = new List<double>();
        internal List<double> axisYM = new List<double>();
        internal List<double> AxisXInitM = new List<double>();
        internal List<double> AxisYInitM = new List<double>();

        #endregion Fields

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        #region Constructors

        public FlexChart()
        {
            Initialize();
        }

        public FlexChart(nint handle)
            : base(handle)
        {
           Initialize();
        }

        #endregion Constructors

        #region Methdos
        /// <summary>
        /// The steps run in order: the axes and data label first get their Chart reference, then
        /// Options is set, then the collection handlers are attached, then the renderer is built.
        /// Setting Options calls OptionsChanged and Invalidate, but canvas is still null at that
        /// point, so nothing is drawn until InitializeUI has run. The renderer must exist before
        /// InitializeUI, because both canvases take it.
        /// </summary>
        private void Initialize()
        {
            _ax.Chart =  _ay.Chart = this;
            if (_dataLabel == null)
            {
                _dataLabel = new ChartDataLabel();
                _dataLabel.Chart = this;
            }

            Options = new ChartOptions();

            _layers.CollectionChanged += OnLayersCollectionChanged;
            _series.CollectionChanged += OnSeriesCollectionChanged;

            _chartRenderer = CreateChartRenderer();

            InitializeUI();
        }

        private void InitializeUI()
        {
            // The plot-area canvas is a subview of the main canvas, and the main canvas keeps a
            // direct reference to it through plotArea.
            canvas = new RenderCanvas();
            canvas.Chart = this;
            canvas.ChartRenderer = _chartRenderer;
            this.Add((UIView)canvas);

            canvasPlotArea = new RenderCanvasPlotArea();
            canvasPlotArea.Chart = this;
            canvasPlotArea.ChartRenderer = _chartRenderer;
            canvas.Add(canvasPlotArea);

            canvas.plotArea = canvasPlotArea;

            // Added after the canvas, so in UIKit it sits above it and the layer views draw over
            // the chart.
            _layersCanvas = new C1.iOS.Core.C1TransparentView();
            this.Add(_layersCanvas);
        }
               
        /// <summary>
        /// Keeps SelectedIndex aligned with the items it refers to. On Add, a selected index at or
        /// after the insert point moves up by the inserted count: if index 5 is selected and 2
        /// series are inserted at 3, it becomes 7. On Remove, it moves down only when the selection
        /// lies after the removed block: if index 5 is selected and 2 are removed at 1, 5 &gt;= 3,
        /// so it becomes 3. A selection inside the removed block is left as it is.
        /// </summary>
        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (SelectedIndex >= e.NewStartingIndex)
                    {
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
                    break;
            }
            // The event arguments and the _dataChanged flag are stored here for the next render
            // pass.
            this.collectionChangedEventArgs = e;
            this._dataChanged = true;
            // Update_Series animation is chosen only when animation is on and an UpdateAnimation
            // is set; otherwise the previous animation type stays in place.
            if (AnimationMode != AnimationMode.None && UpdateAnimation != null)
            {
                this.animationProcessType = AnimationProcessType.Update_Series;
            }
            {
                // Every series is re-bound to this chart, so new items and items whose indexes
                // shifted all point back here.
                var count = Series.Count;
                { for (int i = 0; i < count; i++) Series[i].Chart = this; };
            }
            if (_updating == 0) this.Invalidate();
        }

        internal void InitEvents()
        {
            // Removing the handler before adding it means repeated calls leave exactly one
            // subscription.
            _series.CollectionChanged -= Series_CollectionChanged;
            _series.CollectionChanged += Series_CollectionChanged;
        }

        /// <summary>
        /// Switches a hit legend entry between Visible and Legend. Any other visibility value, and
        /// any hit index outside the series range (such as -1 for a miss), leaves the series
        /// unchanged.
        /// </summary>
        private void HandleLegendToggle(CGPoint pt)
        {
            int index = _legend.HitTest(pt.X, pt.Y);
            if (index >= 0 && index < Series.Count)
            {
                var series = Series[index];
                if (series.Visibility == ChartSeriesVisibilityType.Visible)
                {
                    series.Visibility = ChartSeriesVisibilityType.Legend;
                    return;
                }
                if (series.Visibility == ChartSeriesVisibilityType.Legend)
                {
                    series.Visibility = ChartSeriesVisibilityType.Visible;
                }
            }
        }

        /// <summary>
        /// In Series mode, a hit on a legend entry selects its series whatever the distance, while
        /// a hit in the plot must lie closer than selectionDistance. The point index is always -1
        /// in this mode. In Point mode, both a valid point index and that distance are needed. Any
        /// miss clears the selection.
        /// </summary>
        private bool HandleSelection(CGPoint pt)
        {
            var hitInfo = HitTest(pt);
            int oldIndex = SelectedIndex;
            if (SelectionMode == ChartSelectionModeType.Series)
            {
                if (hitInfo.Series != null)
                {
                    if (hitInfo.ChartElement == ChartElementType.Legend)
                    {
                        SelectedSeries = (ChartSeries)hitInfo.Series;
                        SelectedIndex = -1;
                    }
                    else if (hitInfo.Distance < selectionDistance)
                    {
                        SelectedSeries = (ChartSeries)hitInfo.Series;
                        SelectedIndex = -1;
                    }
                    else
                    {
                        SelectedSeries = null;
                        SelectedIndex = -1;
                    }
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1;
                }
            }
            else if (SelectionMode == ChartSelectionModeType.Point)
            {
                if (hitInfo.PointIndex >= 0 && hitInfo.Distance < selectionDistance)
                {
                    SelectedSeries = (ChartSeries)hitInfo.Series;
                    SelectedIndex = hitInfo.PointIndex;
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1;
                }
            }
            // This compares only the point index, so in Series mode, where the index stays -1, it
            // returns false even when the selected series changes.
            return SelectedIndex != oldIndex;
        }

        /// <summary>
        /// The base runs first, and each series is then bound to this chart if it has no chart yet,
        /// before it is told that the source changed.
        /// </summary>
        protected override void OnItemsSourceChanged(object oldValue)
        {
            base.OnItemsSourceChanged(oldValue);
            if (Series != null)
            {
                foreach (ChartSeries series in Series)
                {
                    if (series.Chart == null)
                    {
                        series.Chart = this;
                    }
                    series.HandleItemsSourceChanged();
                }
            }
        }

        /// <summary>
        /// The series are notified before the base handler runs.
        /// </summary>
        protected override void Itemssource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Series != null)
            {
                foreach (ChartSeries series in Series)
                {
                    series.HandleItemsSourceChanged();
                }
            }
            base.Itemssource_CollectionChanged(sender, e);
        }

        /// <summary>
        /// Builds the tap arguments and point only when legend toggling or selection is on. The
        /// legend toggle runs before selection, so one tap can both toggle and select.
        /// </summary>
        protected override void OnPointerPressed(UITapGestureRecognizer e)
        {
            base.OnPointerPressed(e);
            if (LegendToggle || SelectionMode != ChartSelectionModeType.None)
            {
                var args = new C1TappedEventArgs(this, e, false, true);
                CGPoint pt = GetTappedPoint(args);
                if (LegendToggle)
                {
                    HandleLegendToggle(pt);
                }
                if (SelectionMode != ChartSelectionModeType.None)
                {
                    HandleSelection(pt);
                }
            }
            if (_lineMarker != null)
            {
                // The line marker receives the recognizer through RenderEventArgs, with a null
                // engine and zero sizes, because this event is not a render pass.
                var renderArgs = new RenderEventArgs(null, 0, 0);
                renderArgs.Recognizer = e;
                RenderingLineMarker(this, renderArgs);
            }
        }

        internal event EventHandler<RenderEventArgs> RenderingLineMarker;

        /// <summary>
        /// Both canvases are marked dirty and redrawn together. The call does nothing while
        /// _updating is nonzero or before InitializeUI has created the canvas.
        /// </summary>
        public override void Invalidate()
        {
            if (_updating == 0 && canvas != null)
            {
                canvas.Dirty = true;
                canvasPlotArea.Dirty = true;
                canvas.SetNeedsDisplay();
                canvasPlotArea.SetNeedsDisplay();
            }
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            if (_updating == 0 && canvas != null)
            {
                // Both canvases always take the full frame, and canvas is always marked dirty. The
                // tooltip is closed and a redraw is requested only when the size differs from the
                // previous canvas frame.
                var newFrame = new CGRect(0, 0, Frame.Width, Frame.Height);
                var oldFrame = canvas.Frame;
                canvas.Frame = new CGRect(0, 0, Frame.Width, Frame.Height);
                canvasPlotArea.Frame = new CGRect(0, 0, Frame.Width, Frame.Height);
                canvas.Dirty = true;
                if (!object.Equals(newFrame, oldFrame))
                {
                    if (ToolTip != null)
                        ToolTip.IsOpen = false;
                    canvas.SetNeedsDisplay();
                    canvasPlotArea.SetNeedsDisplay();
                }
            }
            // At design time, the sample data is reloaded on every layout; it clears Series first,
            // so the series are not duplicated.
            if (ViewEx.IsDesignTime(this))
            {
                LoadDesignTimeData();
            }
        }

        internal void OnSeriesVisiblityChanged(ChartSeries series)
        {
            if (SeriesVisibilityChanged != null)
            {
                SeriesVisibilityChanged(this, new SeriesEventArgs(series));
            }
        }

        /// <summary>
        /// On Add, each IChartLayer is bound to this chart and recorded. Layers that are not
        /// annotations are also added as subviews of the layers view, which means they must be
        /// UIViews, and a C1LineMarker is kept for tap forwarding. Remove and Reset undo these
        /// steps.
        /// </summary>
        private void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                    foreach (var item in e.NewItems)
                    {
                        var layer = item as IChartLayer;
                        if (layer != null)
                        {
                            layer.Chart = this;
                            _attachedLayers.Add(layer);
                            if (_layersCanvas != null && !(layer is IAnnotationBase))
                            {
                                _layersCanvas.AddSubview(item as UIView);
                                if (layer is C1LineMarker)
                                {
                                    _lineMarker = (C1LineMarker)item;
                                }
                            }
                        }
                    }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset from Clear carries no old items, so a copy of _attachedLayers is used in
                // its place. The copy also lets the loop remove entries from _attachedLayers while
                // it iterates.
                var oldItems = e.Action == NotifyCollectionChangedAction.Reset ? (System.Collections.IList)_attachedLayers.ToArray() : e.OldItems;
                if (oldItems != null)
                    foreach (var item in oldItems)
                    {
                        var layer = item as IChartLayer;
                        if (layer != null)
                        {
                            layer.Chart = null;
                            _attachedLayers.Remove(layer);
                            // Clearing the reference stops OnPointerPressed from forwarding taps
                            // to a marker that has been removed.
                            if (ReferenceEquals(layer, _lineMarker))
                                _lineMarker = null;
                            if (_layersCanvas != null && !(layer is IAnnotationBase))
                            {
                                (item as UIView).RemoveFromSuperview();
                            }
                        }
                    }
            }
        }

        private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                    foreach (var item in e.NewItems)
                    {
                        // Each new item is cast with as and used without a null check, so every
                        // added item must be an IChartSeries.
                        var s = item as IChartSeries;
                        s.Chart = this;
                    }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action==NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null)
                    foreach (var item in e.OldItems)
                    {
                        var s = item as IChartSeries;
                        s.Chart = this;
                    }
            }
        }

        private void LoadDesignTimeData()
        {
            // Binds X to Name and adds three series over SalesData, giving the designer something
            // to draw.
            BindingX = "Name";
            Series.Clear();
            Series.Add(new ChartSeries { SeriesName = "Sales", Binding = "Sales,Sales" });
            Series.Add(new ChartSeries { SeriesName = "Expenses", Binding = "Expenses,Expenses" });
            Series.Add(new ChartSeries { SeriesName = "Downloads", Binding = "Downloads,Downloads" });
            ItemsSource = SalesData.GetSalesDataList();
        }
        #endregion Methods

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyPropertyEx.Register<FlexChart, ChartType>(p => p.ChartType, C1.iOS.Chart.ChartType.Column,
                null, (s, o, n) => s.OnChartTypePropertyChanged(o, n));

        internal event EventHandler<EventArgs> ChartTypeChanged;

        /// <summary>
        /// Gets or sets the type of chart to create.
        /// </summary>
        [Export("ChartType")]
        [Browsable(true)]
        public ChartType ChartType
        {
            get
            {
                return (ChartType)GetValue(ChartTypeProperty);
            }
            set
            {
                SetValue(ChartTypeProperty, value);
            }
        }

        /// <summary>
        /// Acts only on a real change: it closes the tooltip, sets the animation to Load, raises
        /// ChartTypeChanged, and then redraws. The Stacking and Rotated handlers follow the same
        /// steps without raising an event.
        /// </summary>
        protected void OnChartTypePropertyChanged(ChartType oldValue, ChartType newValue)
        {
            if (newValue != oldValue)
            {
                if (ToolTip != null)
                    ToolTip.IsOpen = false;
                animationProcessType = AnimationProcessType.Load;
                if (ChartTypeChanged != null)
                    ChartTypeChanged(this, new EventArgs());
                Invalidate();
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="Stacking"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StackingProperty =
            DependencyPropertyEx.Register<FlexChart, ChartStackingType>(p => p.Stacking,
                ChartStackingType.None, null, (s, o, n) => s.OnStackingPropertyChanged(o,n));

        /// <summary>
        /// Gets or sets a value that determines whether and how to stack series objects that share the same axes.
        /// </summary>
        [Export("Stacking")]
        [Browsable(true)]
        public ChartStackingType Stacking
        {
            get
            {
                return (ChartStackingType)GetValue(StackingProperty);
            }
            set
            {
                SetValue(StackingProperty, value);
            }
        }

        protected void OnStackingPropertyChanged(ChartStackingType oldValue, ChartStackingType newValue)
        {
            if (newValue != oldValue)
            {
                if (ToolTip != null)
                    ToolTip.IsOpen = false;
                animationProcessType = AnimationProcessType.Load;
                Invalidate();
            }
        }

        /// <summary>
        /// Identifies the <see cref="Rotated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RotatedProperty =
            DependencyPropertyEx.Register<FlexChart, bool>(p => p.Rotated,
                false, null, (s, o, n) => s.OnRotatedPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets a value that determines whether the axes are swapped: the X axis grows vertically and the Y axis grows horizontally from left to right.
        /// </summary>
        [Export("Rotated")]
        [Browsable(true)]
        public bool Rotated
        {
            get
            {
                return (bool)GetValue(RotatedProperty);
            }
            set
            {
                SetValue(RotatedProperty, value);
            }
        }

        protected void OnRotatedPropertyChanged(bool oldValue, bool newValue)
        {
            if (newValue != oldValue)
            {
                if (ToolTip != null)
                    ToolTip.IsOpen = false;

                animationProcessType = AnimationProcessType.Load;

                Invalidate();
            }
        }

        /// <summary>
        /// Identifies the <see cref="BindingX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingXProperty =
            DependencyPropertyEx.Register<FlexChart, string>(p => p.BindingX,
                string.Empty, null, (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets the name of the property used to generate X values.
        /// </summary>
        [Export("BindingX")]
        [Browsable(true)]
        public string BindingX
        {
            get
            {
                return (string)GetValue(BindingXProperty);
            }
            set
            {
                SetValue(BindingXProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PlotMargin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlotMarginProperty =
            DependencyPropertyEx.Register<FlexChart, UIEdgeInsets>(p => p.PlotMargin,
                new UIEdgeInsets(nfloat.NaN, nfloat.NaN, nfloat.NaN, nfloat.NaN),
                null, (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Gets or sets the chart plot margin in pixels.
        /// </summary>
        public UIEdgeInsets PlotMargin
        {
            get
            {
                return (UIEdgeInsets)GetValue(PlotMarginProperty);
            }
            set
            {
                SetValue(PlotMarginProperty, value);
            }
        }


        /// <summary>
        /// Gets or sets a reference to the ChartAxis object that defines the X axis.
        /// </summary>
        /// <remarks>
        /// This property always returns a valid axis. 
        /// </remarks>
        public ChartAxis AxisX
        {
            get
            {
                return _ax;
            }
            // Null is replaced with a new bottom axis. Any axis that is assigned is forced to the
            // X type and bound to this chart, which keeps the getter's promise that it always
            // returns an axis.
            set
            {
                if (_ax != value)
                {
                    _ax = value;
                    if (_ax == null)
                    {
                        _ax = new ChartAxis() { Position = ChartPositionType.Bottom };
                    }
                    _ax.AxisType = AxisType.X;
                    _ax.Chart = this;
                    Invalidate();

                }
            }
        }

        /// <summary>
        /// Gets or sets a reference to the ChartAxis object that defines the Y axis.
        /// </summary>
        /// <remarks>
        /// This property always returns a valid axis. 
        /// </remarks>
        public ChartAxis AxisY
        {
            get
            {
                return _ay;
            }
            // The same rule as AxisX: null becomes a new left axis, and the axis is forced to the
            // Y type.
            set
            {
                if (_ay != value)
                {
                    _ay = value;
                    if (_ay == null)
                    {
                        _ay = new ChartAxis() { Position = ChartPositionType.Left };
                    }
                    _ay.AxisType = AxisType.Y;
                    _ay.Chart = this;
                    Invalidate();

                }
            }
        }

        /// <summary>
        /// Identifies the <see cref="Options"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionsProperty =
            DependencyPropertyEx.Register<FlexChart, ChartOptions>(p => p.Options,
                null, null, (s, o, n) => s.OptionsChanged());

        /// <summary>
        /// Gets or sets the optional features of the <see cref="C1.iOS.Chart.FlexChart"/>.
        /// </summary>
        public ChartOptions Options
        {
            get
            {
                return (ChartOptions)GetValue(OptionsProperty);
            }
            set
            {
                SetValue(OptionsProperty, value);
            }
        }

        /// <summary>
        /// Binds the new options to this chart before redrawing. A null value is accepted, and
        /// GetOption then falls back to its defaults.
        /// </summary>
        protected void OptionsChanged()
        {
            if (Options != null)
            {
                Options.Chart = this;
            }
            Invalidate();

        }

        /// <summary>
        /// Gets the collection of <see cref="ChartSeries"/> objects that represents the series objects of the chart.
        /// </summary>
        public ObservableCollection<ChartSeries> Series
        {
            get
            {
                return _series;
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="IChartLayer"/> objects that represents the layer objects that will be rendered in the plot area.
        /// </summary>
        public ObservableCollection<IChartLayer> Layers
        {
            get
            {
                return _layers;
            }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedSeries"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedSeriesProperty =
            DependencyPropertyEx.Register<FlexChart, ChartSeries>(p => p.SelectedSeries,
                null, null, (s, o, n) => s.OnSelectionChanged());

        /// <summary>
        /// Gets or sets the selected series object. 
        /// </summary>
        public ChartSeries SelectedSeries
        {
            get
            {
                return (ChartSeries)GetValue(SelectedSeriesProperty);
            }
            set
            {
                SetValue(SelectedSeriesProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a reference to the ChartDataLabel object that defines the options of the custom data labels.
        /// </summary>
        public ChartDataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }
            set
            {
                // Re-binds and redraws only when the instance changes. Null is stored as it is,
                // with no replacement.
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    if (_dataLabel != null)
                    {
                        _dataLabel.Chart = this;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets the bounding rectangle of the chart's PlotArea.
        /// This is the rectangle in which series are plotted. For example, a column chart
        /// would render series using multiple columns inside this rectangle.
        /// </summary>
        public CGRect PlotRect
        {
            get
            {
                // Copies the renderer's last computed plot rectangle into a CGRect.
                var rect = _chartRenderer.PlotRect;
                return new CGRect(rect.Left, rect.Top, rect.Width, rect.Height);
            }
        }

        #region events
        /// <summary>
        /// Occurs when a series' <see cref="ChartSeries.Visibility"/> changes.
        /// </summary>
        public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;

        #endregion
        #endregion Dependency Properties

        #region Public Methods

        /// <summary>
        /// Returns information about the chart at a specified point.
        /// </summary>
        /// <param name="pt">The location of the point to examine.</param>
        /// <returns>An object containing information about the chart's data at the given point.</returns>
        /// <remarks>
        /// <para>You can use this method to determine which data point or series is located at
        /// a specific location on the chart.</para>
        /// </remarks>
        public override ChartHitTestInfo HitTest(CGPoint pt)
        {
            // Converts the point to the renderer's own _Point type and passes the work to it.
            return this._chartRenderer.HitTest(new _Point(pt.X, pt.Y));
        }

        /// <summary>
        /// Returns the point corresponding to the specified point converted to data coordinates.
        /// </summary>
        /// <param name="pt">The point to convert.</param>
        public CGPoint PointToData(CGPoint pt)
        {
            // Uses only the primary axes, so points on series that have their own axes are
            // converted with the primary scale.
            return new CGPoint(AxisX.ConvertBack(pt.X), AxisY.ConvertBack(pt.Y));
        }

        /// <summary>
        /// Returns the Cartesian point corresponding to the given data point,  converts from data coordinates.
        /// </summary>
        /// <param name="pt">The point with x, y values to examine.</param>
        public CGPoint DataToPoint(CGPoint pt)
        {
            return new CGPoint(AxisX.Convert(pt.X), AxisY.Convert(pt.Y));
        }

        #endregion Public Methods

        #region Interface Implement

        IChartAxis IChart.AxisX
        {
            get
            {
                return _ax;
            }
        }

        IChartAxis IChart.AxisY
        {
            get
            {
                return _ay;
            }
        }

        IChartDataLabel IChart.DataLabel
        {
            get
            {
                return _dataLabel;
            }
        }

        /// <summary>
        /// A Bar type on any series, or on the chart itself, flips the result. For example, a Bar
        /// chart with Rotated true returns false, while a Line chart with Rotated true returns
        /// true.
        /// </summary>
        bool IChart.IsRotated()
        {
            int count = Series.Count;
            for (int i = 0; i < count; i++)
            {
                var st = Series[i].ChartType;
                if (st.HasValue && st == C1.iOS.Chart.ChartType.Bar)
                    return !Rotated;
            }
            if (ChartType == C1.iOS.Chart.ChartType.Bar)
                return !Rotated;
            return Rotated;
        }

        List<IChartAxis> IChart.GetAxes()
        {
            // The primary X and Y axes always come first. Each axis that a series owns is then
            // added once, using reference checks through Contains, and bound to this chart.
            List<IChartAxis> axes = new List<IChartAxis>();
            axes.Add(_ax);
            axes.Add(_ay);
            int count = Series.Count;
            for (int i = 0; i <count; i++)
            {
                var series = Series[i];

                var axisX = series.AxisX;
                if (axisX != null && !axes.Contains(axisX))
                {
                    axes.Add(axisX);
                    axisX.Chart = this;
                }

                var axisY = series.AxisY;
                if (axisY != null && !axes.Contains(axisY))
                {
                    axes.Add(axisY);
                    axisY.Chart = this;
                }
            }
            return axes;
        }

        _Rect IChart.GetPlotRect()
        {
            return _chartRenderer.PlotRect;
        }

        /// <summary>
        /// When BindingX or ItemsSource is empty, it is taken from the first series that has one,
        /// and it is written back to the chart's own property. The method returns null unless both
        /// are then set. Each item's X value is read by name; int, float and decimal values become
        /// double, and other types are kept as they are. The first waterfall series, if there is
        /// one, may then adjust the list.
        /// </summary>
        List<object> IChart.GetXItems()
        {
            List<object> _xitems = null;
            if (string.IsNullOrEmpty(BindingX))
            {
                foreach (ChartSeries key in Series)
                {
                    if (!string.IsNullOrEmpty(key.BindingX))
                    {
                        BindingX = key.BindingX;
                        break;
                    }
                }
            }
            if (ItemsSource == null)
            {
                foreach (ChartSeries key in Series)
                {
                    if (key.ItemsSource != null)
                    {
                        ItemsSource = key.ItemsSource;
                        break;
                    }
                }
            }
            if (ItemsSource != null && !string.IsNullOrEmpty(BindingX))
            {
                _xitems = new List<object>();
                var ie = ItemsSource as IEnumerable;
                if (ie != null)
                    foreach (object obj in ie)
                    {
                        object x = DataUtils.GetValue(obj, BindingX);
                        if (x is int || x is float || x is decimal)
                            x = Convert.ToDouble(x);
                        _xitems.Add(x);
                    }
                var iw = Series.Where(s=>s is IWaterfall).FirstOrDefault() as IWaterfall;
                if(iw!=null)
                        iw.UpdateXItems(_xitems);


            }
            
            return _xitems;
        }

        _Margin IChart.GetPlotMargin()
        {
            // Copies the edge insets into the renderer's margin type; the default insets are NaN
            // on every side.
            return new _Margin { Bottom = PlotMargin.Bottom, Left = PlotMargin.Left, Right = PlotMargin.Right, Top = PlotMargin.Top };
        }

        /// <summary>
        /// Falls back to fixed defaults when Options is null: a 70 percent cluster size, no null
        /// interpolation, and bubble sizes of 5 to 30. Unknown names return null.
        /// </summary>
        object IChart.GetOption(string name)
        {
            switch (name)
            {
                case "ClusterSize":
                    return Options == null ? new ElementSize() { SizeType = ElementSizeType.Percentage, Value = 70 } : Options.ClusterSize;
                case "InterpolateNulls":
                    return Options == null ? false : Options.InterpolateNulls;
                case "BubbleMinSize":
                    return Options == null ? 5 : Options.BubbleMinSize;
                case "BubbleMaxSize":
                    return Options == null ? 30 : Options.BubbleMaxSize;
            }
            return null;
        }

        IList<IChartSeries> IChart.Series
        {
            get
            {
                // Returns a new list, so adding to it does not change the chart's series.
                return _series.ToList<IChartSeries>();
            }
            // Clears the series and re-adds only the ChartSeries items, binding each unbound one
            // to this chart. Items of other types, and a null list, leave the collection empty of
            // them. Each Add raises the collection handlers.
            set
            {
                _series.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        var s = item as ChartSeries;
                        if (s != null)
                        {
                            if (s.Chart == null)
                            {
                                s.Chart = this;
                            }
                            _series.Add(s);
                        }
                    }
                }
            }
        }

        IChartSeries IChart.SelectedSeries
        {
            get
            {
                return SelectedSeries;
            }
        }

        IChartSeries IChart.CreateSeries()
        {
            return new ChartSeries();
        }

        void IChart.OnRenderingData(IRenderEngine engine)
        {

        }

        /// <summary>
        /// The renderer factory runs once, from Initialize; a derived chart can override it to
        /// supply its own renderer.
        /// </summary>
        internal virtual ChartRenderer CreateChartRenderer()
        {
            return new ChartRenderer(this);
        }

        #endregion Interface Implement

        /// <summary>
        /// Sample rows for the design-time chart. The Export attributes expose each property to the
        /// Objective-C runtime by name.
        /// </summary>
        private class SalesData
        {
            private static string[] _countries = new string[] { "US", "Germany", "UK", "Japan", "Italy", "Greece" };

            public SalesData()
            {
                Name = string.Empty;
                Sales = 0;
                Expenses = 0;
                Downloads = 0;
                Date = DateTime.Now;
            }

            public SalesData(string name, double sales, double expenses, double downloads, DateTime date)
            {
                Name = name;
                Sales = sales;
                Expenses = expenses;
                Downloads = downloads;
                Date = date;
            }

            [Export("Name")]
            public string Name { get; set; }

            [Export("Sales")]
            public double Sales { get; set; }

            [Export("Expenses")]
            public double Expenses { get; set; }

            [Export("Downloads")]
            public double Downloads { get; set; }

            public DateTime Date { get; set; }

            /// <summary>
            /// The NSDate form of Date is the one exported as "Date", and it converts in both
            /// directions.
            /// </summary>
            [Export("Date")]
            public NSDate iOSDate
            {
                get
                {
                    return DateTimeToNSDate(Date);
                }
                set
                {
                    Date = NSDateToDateTime(value);
                }
            }

            public static List<SalesData> GetSalesDataList()
            {
                var list = new List<SalesData>();
                // One row for each of the six country names. The integer arithmetic gives: i=0 →
                // sales 0, expenses 3/1*5000=15000, downloads 20000; i=1 → 20000, 4/2*5000=10000,
                // 26000; i=2 → 60000, 5/3 truncated to 1, so 5000, and 38000.
                for (int i = 0; i < GetCountries().Length; i++)
                {
                    list.Add(new SalesData
                    {
                        Sales = (i + 1) * i * 10000,
                        Expenses = (i + 3) / (i + 1) * 5000,
                        Downloads = 20000 + (i + 1) * i * 3000,
                        Date = DateTime.Now.AddDays(i),
                        Name = GetCountries()[i]
                    });
                }
                return list;
            }

            public NSDate DateTimeToNSDate(DateTime date)
            {
                // A date with no kind is treated as UTC before the cast, so an unspecified time is
                // not read as local.
                if (date.Kind == DateTimeKind.Unspecified)
                {
                    date = DateTime.SpecifyKind(date, DateTimeKind.Utc);
                }
                return (NSDate)date;
            }

            public DateTime NSDateToDateTime(NSDate date)
            {
                double seconds = date.SecondsSinceReferenceDate;
                // Values past either bound are clamped to DateTime.MinValue or MaxValue, so the
                // cast only receives dates that DateTime can hold.
                if (seconds < -63113904000)
                {
                    return DateTime.MinValue;
                }
                if (seconds > 252423993599)
                {
                    return DateTime.MaxValue;
                }
                return (DateTime)date;
            }

            public static string[] GetCountries()
            {
                return _countries;
            }
        }
    }
}
