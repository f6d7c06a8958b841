/*
 * FlexPie is an Android pie chart view. It reads one numeric field and one optional name field
 * from each item of an items source, and keeps them as parallel arrays for a PieRenderer to read.
 * Property changes arrive through dependency property callbacks. Most of them end in Invalidate,
 * which rebinds data only when a collection change flagged it, then marks the pie canvas and
 * plot-area canvas dirty and asks both to re-measure. A PieCanvas draws in a fixed order:
 * InitRender, Render, PrepareAnimation, StartAnimate, then EndDraw. Its animation manager is
 * created lazily during the first animated draw, so PrepareAnimation does nothing on that first
 * pass. TreeMapCanvas uses the same base drawing sequence but has no animation.
 */
namespace C1.Android.Chart
{
    [C1.Android.Core.C1LicensedControlAttribute]
    public class FlexPie : ChartBase, IPieChart, IChartBase, IStyleProvider, IPalette, IBrushConverter
    {
        /// <summary>
        /// Main pie drawing surface, created in InitializeUI. OnMeasure reports its measured size
        /// as the chart's own size, so it must exist before the first measure pass.
        /// </summary>
        internal PieCanvas _canvas;
        private PieRenderCanvasPlotArea _canvasPlotArea;
        private PieRenderer _renderer;
        /// <summary>
        /// Transparent full-size FrameLayout added after both canvases, so custom data label views
        /// placed here by HandleCustomDataLabels sit above the drawn pie.
        /// </summary>
        private global::Android.Views.ViewGroup _customElementsLayer;
        private ChartRenderEngine _engine;
        private PieDataLabel _dataLabel;
        private CollectionHelper _collectionHelper;
        /// <summary>
        /// Filled by Bind. _values holds one entry per non-null item. _names is empty, not null,
        /// when BindingName is empty. Both are null when there is no usable source or Binding.
        /// </summary>
        private double[] _values;
        internal string[] _names;

        /// <summary>
        /// The typed properties below read and write through these two helpers, so each write
        /// reaches the dependency property whose registered callback reacts to the change.
        /// </summary>
        protected void SetValue(C1.Android.Core.DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        protected object GetValue(C1.Android.Core.DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// The callback passes only the old value on to DataPropertyChanged; the new value is read
        /// back through the property when needed.
        /// </summary>
        public static readonly C1.Android.Core.DependencyProperty BindingNameProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, string>("BindingName", string.Empty, null, (s, o, n) =>
        {
            s.DataPropertyChanged(o);
        }
        );

        /// <summary>
        /// A change closes an open tooltip, because the slice under the old tooltip point has
        /// moved.
        /// </summary>
        public static readonly C1.Android.Core.DependencyProperty ReversedProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, bool>("Reversed", false, null, (s, o, n) =>
        {
            s.OnReversedPropertyChanged(o, n);
        }
        );

        /// <summary>
        /// Offset, SliceBorderWidth, SelectedItemOffset and SelectedItemPosition only affect how
        /// the pie is drawn, so each one just calls PropertyChanged.
        /// </summary>
        public static readonly C1.Android.Core.DependencyProperty OffsetProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, double>("Offset", 0.0, null, (s, o, n) =>
            {
                s.PropertyChanged();
            }
        );

        /// <summary>
        /// Unlike the plain geometry properties, this one first selects the inner-radius update
        /// animation, in InnerRadiusChanged, before the generic PropertyChanged.
        /// </summary>
        public static readonly C1.Android.Core.DependencyProperty InnerRadiusProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, double>("InnerRadius", 0.0, null, (s, o, n) =>
        {
            s.InnerRadiusChanged();
        }
        );

        /// <summary>
        /// The callback needs both old and new angles, because the tooltip point is rotated by
        /// their difference.
        /// </summary>
        public static readonly C1.Android.Core.DependencyProperty StartAngleProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, double>("StartAngle", 0.0, null, (s, o, n) =>
        {
            s.OnStartAnglePropertyChanged(o, n);
        }
        );

        public static readonly C1.Android.Core.DependencyProperty SliceBorderWidthProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, double>("SliceBorderWidth", 0.0, null, (s, o, n) =>
            {
                s.PropertyChanged();
            }
        );

        public static readonly C1.Android.Core.DependencyProperty SelectedItemOffsetProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, double>("SelectedItemOffset", 0.0, null, (s, o, n) =>
            {
                s.PropertyChanged();
            }
        );

        public static readonly C1.Android.Core.DependencyProperty SelectedItemPositionProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, ChartPositionType>("SelectedItemPosition", ChartPositionType.None, null, (s, o, n) =>
            {
                s.PropertyChanged();
            }
        );

        /// <summary>
        /// TranslationX, TranslationY and Scale all raise TranslateCustomViews so that externally
        /// placed views can follow the pie.
        /// </summary>
        public static readonly C1.Android.Core.DependencyProperty TranslationXProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, double>("TranslationX", 0.0, null, (s, o, n) =>
            {
                s.OnTranslationXPropertyChanged(o, n);
            }
        );

        public static readonly C1.Android.Core.DependencyProperty TranslationYProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, double>("TranslationY", 0.0, null, (s, o, n) =>
            {
                s.OnTranslationYPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Scale defaults to 1.0, meaning no scaling; every other numeric property here defaults to
        /// 0.0.
        /// </summary>
        public static readonly C1.Android.Core.DependencyProperty ScaleProperty = C1.Android.Core.DependencyPropertyEx.Register<FlexPie, double>("Scale", 1.0, null, (s, o, n) =>
            {
                s.OnScalePropertyChanged(o, n);
            }
        );


        /// <summary>
        /// One entry per data label. HandleCustomDataLabels reads each entry's View, position,
        /// alignment and anchor point to place custom label views.
        /// </summary>
        internal System.Collections.Generic.List<DataLabelLoadingEventArgs> DataLabelArgsCache = new System.Collections.Generic.List<DataLabelLoadingEventArgs>();

        public FlexPie(global::Android.Content.Context context) : base(context)
        {
            this.Initialize();
        }

        /// <summary>
        /// XML attributes are applied before Initialize, so any property callback fired during
        /// parsing runs while _canvas is still null. Invalidate's null check makes those calls do
        /// nothing.
        /// </summary>
        public FlexPie(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs != null)
            {
                XmlAttribueParser.parseFlexPie(this, context, attrs);
            }

            this.Initialize();
        }

        /// <summary>
        /// The renderer must exist before InitializeUI, because the pie canvas and the plot-area
        /// render wrapper are both given this renderer.
        /// </summary>
        private void Initialize()
        {
            this._renderer = this.CreateChartRenderer();
            this._dataLabel = new PieDataLabel();
            this._dataLabel.Chart = this;
            this.InitializeUI();
        }

        /// <summary>
        /// At design time, except when IsXF is set, demo data is loaded on layout so the designer
        /// shows a filled pie even though no ItemsSource was set.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            if (C1.Android.Core.ViewEx.IsDesignTime(this))
            {
                if (!this.IsXF)
                {
                    this.LoadDesignTimeData();
                }
            }
        }

        /// <summary>
        /// The base pass measures the children first. The chart then takes the pie canvas's
        /// measured width and height as its own.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            this.SetMeasuredDimension(this._canvas.MeasuredWidth, this._canvas.MeasuredHeight);
        }

        /// <summary>
        /// Builds the child stack in z-order: pie canvas, then plot-area canvas, then the custom
        /// element layer. An existing tooltip is brought above all of them.
        /// </summary>
        private void InitializeUI()
        {
            this._canvas = new PieCanvas(this.Context);
            this._canvas.Chart = this;
            this._canvas.ChartRenderer = this._renderer;

            var layoutParams = new global::Android.Views.ViewGroup.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.MatchParent, global::Android.Views.ViewGroup.LayoutParams.MatchParent);
            this._canvas.LayoutParameters = layoutParams;

            this.AddView(this._canvas);

            // Android view groups skip OnDraw by default. Clearing the flag on both the chart and
            // the canvas lets their OnDraw overrides run.
            this.SetWillNotDraw(false);
            this._canvas.SetWillNotDraw(false);

            this._canvasPlotArea = new PieRenderCanvasPlotArea(this.Context);
            this._canvasPlotArea.Chart = this;
            this._canvasPlotArea.ChartRenderer = new PiePlotAreaRender(this._renderer);

            this.AddView(this._canvasPlotArea);

            // PieCanvas.StartAnimate later gives this plot area to the animation manager it
            // creates, so the two canvases animate together.
            this._canvas.plotArea = this._canvasPlotArea;

            this._canvas.SetBackgroundColor(global::Android.Graphics.Color.Transparent);

            this._customElementsLayer = new global::Android.Widget.FrameLayout(this.Context);
            this._customElementsLayer.LayoutParameters = new global::Android.Widget.FrameLayout.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.MatchParent, global::Android.Views.ViewGroup.LayoutParams.MatchParent);
            this._customElementsLayer.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
            this.AddView(this._customElementsLayer);

            if (ToolTip != null)
            {
                ToolTip.BringToFront();
            }

            C1.Android.Core.C1TapHelper tp = new C1.Android.Core.C1TapHelper(this, false, true, true);
            // Taps are sent to OnPointerPressed, which applies the selection logic.
            tp.Tapped += this.OnPointerPressed;
        }

        public string BindingName
        {
            get { return (string)this.GetValue(FlexPie.BindingNameProperty); }
            set { this.SetValue(FlexPie.BindingNameProperty, value); }
        }

        public bool Reversed
        {
            get { return (bool)this.GetValue(FlexPie.ReversedProperty); }
            set { this.SetValue(FlexPie.ReversedProperty, value); }
        }

        public double Offset
        {
            get { return (double)this.GetValue(FlexPie.OffsetProperty); }
            set { this.SetValue(FlexPie.OffsetProperty, value); }
        }

        public double InnerRadius
        {
            get { return (double)this.GetValue(FlexPie.InnerRadiusProperty); }
            set { this.SetValue(FlexPie.InnerRadiusProperty, value); }
        }

        public double StartAngle
        {
            get { return (double)this.GetValue(FlexPie.StartAngleProperty); }
            set { this.SetValue(FlexPie.StartAngleProperty, value); }
        }

        public double SliceBorderWidth
        {
            get { return (double)this.GetValue(FlexPie.SliceBorderWidthProperty); }
            set { this.SetValue(FlexPie.SliceBorderWidthProperty, value); }
        }

        public double SelectedItemOffset
        {
            get { return (double)this.GetValue(FlexPie.SelectedItemOffsetProperty); }
            set { this.SetValue(FlexPie.SelectedItemOffsetProperty, value); }
        }

        public ChartPositionType SelectedItemPosition
        {
            get { return (ChartPositionType)this.GetValue(FlexPie.SelectedItemPositionProperty); }
            set { this.SetValue(FlexPie.SelectedItemPositionProperty, value); }
        }

        /// <summary>
        /// Setting null is allowed. A non-null label is bound to this chart, and the chart redraws
        /// only when a different instance is assigned.
        /// </summary>
        public PieDataLabel DataLabel
        {
            get { return this._dataLabel; }

            set
            {
                if (this._dataLabel != value)
                {
                    this._dataLabel = value;

                    if (this._dataLabel != null)
                    {
                        this._dataLabel.Chart = this;
                    }

                    this.Invalidate();
                }
            }
        }

        public double TranslationX
        {
            get { return (double)this.GetValue(FlexPie.TranslationXProperty); }
            set { this.SetValue(FlexPie.TranslationXProperty, value); }
        }

        public double TranslationY
        {
            get { return (double)this.GetValue(FlexPie.TranslationYProperty); }
            set { this.SetValue(FlexPie.TranslationYProperty, value); }
        }

        public double Scale
        {
            get { return (double)this.GetValue(FlexPie.ScaleProperty); }
            set { this.SetValue(FlexPie.ScaleProperty, value); }
        }

        /// <summary>
        /// Converts to the renderer's point type. HandleSelection uses the returned PointIndex and
        /// Distance.
        /// </summary>
        public override ChartHitTestInfo HitTest(C1.Android.Core.C1Point pt)
        {
            return this._renderer.HitTest(new _Point(pt.X, pt.Y));
        }

        /// <summary>
        /// Raised before every redraw caused by a TranslationX, TranslationY or Scale change. No
        /// event is raised for other properties.
        /// </summary>
        public event System.EventHandler<System.EventArgs> TranslateCustomViews;

        #region Interface implementation
        IPieDataLabel IPieChart.DataLabel
        {
            get { return _dataLabel; }
        }
        #endregion


        #region Protected
        /// <summary>
        /// The TranslationX, TranslationY and Scale handlers are identical: notify listeners, then
        /// redraw. The old and new values are not used.
        /// </summary>
        protected void OnTranslationXPropertyChanged(double oldValue, double newValue)
        {
            if (TranslateCustomViews != null)
            {
                TranslateCustomViews(this, new System.EventArgs());
            }

            this.Invalidate();
        }

        protected void OnTranslationYPropertyChanged(double oldValue, double newValue)
        {
            if (TranslateCustomViews != null)
            {
                TranslateCustomViews(this, new System.EventArgs());
            }

            this.Invalidate();
        }

        protected void OnScalePropertyChanged(double oldValue, double newValue)
        {
            if (TranslateCustomViews != null)
            {
                TranslateCustomViews(this, new System.EventArgs());
            }

            this.Invalidate();
        }

        protected void OnReversedPropertyChanged(bool oldValue, bool newValue)
        {
            // The tooltip is closed only when the value actually flips, so setting the same value
            // again leaves it open.
            if (ToolTip != null && newValue != oldValue)
            {
                ToolTip.IsOpen = false;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Moves the tooltip point so it stays on the same slice after a rotation. The point is
        /// rotated about the renderer centre by the change in angle. Example: centre (100,100),
        /// previous point (150,100), angle going from 0 to 90 gives π/2. rotate becomes (0,50), so
        /// the new point is (100,150).
        /// </summary>
        protected void OnStartAnglePropertyChanged(double oldValue, double newValue)
        {
            if (ToolTip != null && ShowTooltip && newValue != oldValue)
            {
                C1.Android.Core.C1Point newPoint = new C1.Android.Core.C1Point();
                double angle = (newValue - oldValue) * System.Math.PI / 180;
                double x = this._renderer._center.X;
                double y = this._renderer._center.Y;
                C1.Android.Core.C1Point rotate = new C1.Android.Core.C1Point();

                rotate.X = (this._previousPoint.X - x) * System.Math.Cos(angle) - (this._previousPoint.Y - y) * System.Math.Sin(angle);
                rotate.Y = (this._previousPoint.X - x) * System.Math.Sin(angle) + (this._previousPoint.Y - y) * System.Math.Cos(angle);

                C1.Android.Core.C1Point newrotatePt = new C1.Android.Core.C1Point();
                newrotatePt.X = rotate.X + x;
                newrotatePt.Y = rotate.Y + y;
                newPoint = new C1.Android.Core.C1Point(newrotatePt.X, newrotatePt.Y);

                // The rotated point is stored so that successive angle changes build on each other
                // instead of starting from the original tap.
                this._previousPoint = (newrotatePt);
                this.HandleTooltip(newPoint);
            }

            this.Invalidate();
        }
        #endregion

        #region Private
        /// <summary>
        /// StartAnimate reads this animation type on the next draw and starts the inner-radius
        /// update animation, provided an UpdateAnimation is set.
        /// </summary>
        private void InnerRadiusChanged()
        {
            animationProcessType = AnimationProcessType.Update_InnerRadius;

            this.PropertyChanged();
        }

        /// <summary>
        /// Does nothing while _updating is nonzero or before InitializeUI has run. Rebinding
        /// happens only when a collection change set _dataChanged, so property-only changes reuse
        /// the existing arrays. Base Invalidate is not called; the canvases are marked dirty and
        /// re-measured instead.
        /// </summary>
        public override void Invalidate()
        {
            if (this._updating == 0 && this._canvas != null)
            {
                if (this._dataChanged)
                {
                    this.Bind();
                    this._dataChanged = false;
                }

                this._canvas.Dirty = true;
                this._canvasPlotArea.Dirty = true;
                C1.Android.Core.ViewEx.InvalidateMeasure(_canvas);
                C1.Android.Core.ViewEx.InvalidateMeasure(_canvasPlotArea);
            }
        }

        /// <summary>
        /// Layout is re-arranged only when custom data label views exist, since only they depend on
        /// the chart's layout.
        /// </summary>
        internal override void InvalidateLayout()
        {
            if (this.HasCustomDataLabel())
            {
                C1.Android.Core.ViewEx.InvalidateArrange(this);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Only Point selection mode acts. A hit with a valid index and Distance under 2.0 selects
        /// that slice. Any other tap, including one in empty space, clears the selection to -1.
        /// </summary>
        private void HandleSelection(C1.Android.Core.C1Point pt)
        {
            var hti = this.HitTest(pt);

            if (SelectionMode == ChartSelectionModeType.Point)
            {
                if (hti.PointIndex >= 0 && hti.Distance < 2.0)
                {
                    this.SelectedIndex = hti.PointIndex;
                }
                else
                {
                    this.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// An existing helper is disposed and then given the new source, so the CollectionChanged
        /// handler attached on first creation stays in place. The first call creates the helper and
        /// subscribes.
        /// </summary>
        protected override void OnItemsSourceChanged(object oldValue)
        {
            if (_collectionHelper != null)
            {
                _collectionHelper.Dispose();
                _collectionHelper.ItemsSource = ItemsSource;
            }
            else
            {
                _collectionHelper = new CollectionHelper(ItemsSource);
                _collectionHelper.CollectionChanged += this.HandleCollectionChanged;
            }

            // Hooks property-change events on the new items so that edits inside an item also
            // trigger a redraw.
            NotifyPropertyChanged(ItemsSource);

            base.OnItemsSourceChanged(oldValue);
        }

        private void NotifyPropertyChanged(object obj)
        {
            // Only sources typed as IEnumerable<object> pass this cast. Because covariance does
            // not apply to value types, a list of numbers is skipped.
            System.Collections.Generic.IEnumerable<object> ipcs = obj as System.Collections.Generic.IEnumerable<object>;

            if (ipcs != null) NotifyPropertyChanged(ipcs);
        }


        private void NotifyPropertyChanged(System.Collections.Generic.IEnumerable<object> ipcs)
        {
            foreach (var item in ipcs)
            {
                if (item is System.ComponentModel.INotifyPropertyChanged)
                    _collectionHelper.AttachPropertyChangedEvent(item as System.ComponentModel.INotifyPropertyChanged);
            }
        }

        /// <summary>
        /// Only sets the flag. The rebind itself is deferred to Invalidate, so several changes
        /// between draws lead to a single Bind.
        /// </summary>
        private void HandleCollectionChanged(object sender, System.EventArgs e)
        {
            _dataChanged = true;
            Invalidate();
        }

        /// <summary>
        /// Raises the public selection event first. It uses the Select animation only for an
        /// explicit SelectedItemPosition; Auto and None redraw without animating the selection.
        /// </summary>
        protected internal override void OnSelectionChanged()
        {
            OnSelectionChanged(System.EventArgs.Empty);

            if (SelectedItemPosition == ChartPositionType.Auto || SelectedItemPosition == ChartPositionType.None)
            {
                this.animationProcessType = AnimationProcessType.None;
            }
            else
            {
                this.animationProcessType = AnimationProcessType.Select;
            }

            this.Invalidate();
        }

        /// <summary>
        /// The base handler always runs. Selection reacts only to the down phase of a tap, so the
        /// release does not select a second time.
        /// </summary>
        protected void OnPointerPressed(object sender, C1.Android.Core.C1TappedEventArgs e)
        {
            base.OnPointerPressed(e);

            if (SelectionMode != ChartSelectionModeType.None)
            {
                if (e.IsDown == false)
                {
                    return;
                }

                C1.Android.Core.C1Point pt = this.GetTappedPoint(e);
                HandleSelection(pt);
            }
        }

        /// <summary>
        /// Null items are skipped, so index i in _values counts only non-null items. A null name
        /// becomes an empty string. Example: items {1.5,"Oranges"}, null, {3,"Apples"} give _values
        /// [1.5,3] and _names ["Oranges","Apples"].
        /// </summary>
        protected virtual void Bind()
        {
            System.Collections.IEnumerable col = ItemsSource as System.Collections.IEnumerable;
            if (col != null && string.IsNullOrEmpty(Binding) == false)
            {
                System.Collections.Generic.List<double> list = new System.Collections.Generic.List<double>();
                System.Collections.Generic.List<string> list2 = new System.Collections.Generic.List<string>();

                foreach (var item in col)
                {
                    if (item != null)
                    {
                        var val = DataUtils.ToDouble(DataUtils.GetValue(item, Binding));
                        list.Add(val);

                        if (!string.IsNullOrEmpty(BindingName))
                        {
                            var val2 = DataUtils.GetValue(item, BindingName);
                            list2.Add((val2 != null) ? val2.ToString() : "");
                        }
                    }
                }

                _values = list.ToArray();
                _names = list2.ToArray();
            }
            else
            {
                _names = null;
                _values = null;
            }
        }
        #endregion

        #region Interface Implementation
        /// <summary>
        /// These accessors return the stored arrays themselves, not copies. Legend labels are the
        /// same array as the slice names.
        /// </summary>
        double[] IPieChart.GetValues()
        {
            return _values;
        }

        string[] IPieChart.GetNames()
        {
            return _names;
        }

        string[] IPieChart.GetLegendLabels()
        {
            return _names;
        }

        /// <summary>
        /// Uses direct indexing when the source is an IList and the index is in range. Otherwise it
        /// walks the enumeration. A negative or too-large index finds nothing and returns null.
        /// </summary>
        object IPieChart.GetItem(int index)
        {
            object obj = null;
            System.Collections.IList list = (this.ItemsSource as System.Collections.IList);

            if (list != null && index >= 0 && index < list.Count)
            {
                obj = list[index];
            }
            else
            {
                System.Collections.IEnumerable col = (this.ItemsSource as System.Collections.IEnumerable);
                if (col != null)
                {
                    int i = 0;

                    foreach (var item in col)
                    {
                        if (i == index)
                        {
                            obj = item;
                            break;
                        }
                        i++;
                    }
                }
            }
            return obj;
        }
        #endregion

        #region Elements
        /// <summary>
        /// Virtual so a derived chart can supply its own renderer. It is called in Initialize
        /// before the canvases are built.
        /// </summary>
        internal virtual PieRenderer CreateChartRenderer()
        {
            return new PieRenderer(this);
        }
        #endregion

        #region Custom data labels
        /// <summary>
        /// For each cached label that has a view, the view is shown and positioned, or hidden when
        /// its position is None. A view is added to the custom layer only when it has no parent, so
        /// repeated passes do not add it twice.
        /// </summary>
        internal void HandleCustomDataLabels()
        {
            bool collectionChanged = (this.collectionChangedEventArgs != null);

            for (int i = 0; i < this.DataLabelArgsCache.Count; i++)
            {
                DataLabelLoadingEventArgs args = DataLabelArgsCache[i];
                global::Android.Views.View customElement = args.View;

                if (customElement != null)
                {
                    if (args.PieLabelPosition != PieLabelPosition.None)
                    {

                        if (C1.Android.Core.ViewEx.GetParent(customElement) == null)
                        {
                            C1.Android.Core.ViewEx.AddChild(_customElementsLayer, customElement);
                        }

                        C1.Android.Core.ViewEx.SetVisible(customElement, true);

                        double width = 0, height = 0;
                        double x = args.DataPoint.Point.X;
                        double y = args.DataPoint.Point.Y;

                        C1.Android.Core.C1Size size = this.GetCustomElementsSize(customElement);

                        // If either measured dimension is not positive, width and height stay 0,
                        // and the alignment steps below leave the anchor point unchanged.
                        if (size.Width > 0 && size.Height > 0)
                        {
                            width = size.Width;
                            height = size.Height;
                        }

                        int horizontalAlignment = args.HorizontalAlign;
                        int verticalAlignment = args.VerticalAlign;

                        // Alignment 1 centres the view on the anchor and 2 puts its right or
                        // bottom edge there. Any other value keeps the anchor at the left or top.
                        // Example: anchor (200,120), size 80x30, horizontal 1, vertical 2 gives
                        // (160,90).
                        switch (horizontalAlignment)
                        {
                            case 1:
                                x -= 0.5 * width;
                                break;
                            case 2:
                                x -= width;
                                break;
                        }

                        switch (verticalAlignment)
                        {
                            case 1:
                                y -= 0.5 * height;
                                break;
                            case 2:
                                y -= height;
                                break;
                        }

                        LayoutCustomElements(customElement, x, y, width, height);
                    }
                    else
                    {
                        C1.Android.Core.ViewEx.SetVisible(customElement, false);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Binding and BindingName are set before ItemsSource, so the binding that the items-source
        /// change starts already knows the field names.
        /// </summary>
        private void LoadDesignTimeData()
        {
            this.Binding = "Value";
            this.BindingName = "Name";
            this.ItemsSource = PieChartData.DemoData();
        }

        private class PieChartData
        {
            public string Name { get; set; }
            public double Value { get; set; }

            /// <summary>
            /// Produces five items with values 1.5, 3, 4.5, 6 and 7.5, since count is incremented
            /// before it is multiplied.
            /// </summary>
            public static System.Collections.Generic.IEnumerable<PieChartData> DemoData()
            {
                var count = 0;
                var data = new System.Collections.Generic.List<PieChartData>();
                var dataStruct = new string[] { "Oranges", "Apples", "Pears", "Bananas", "Pineapples" };
                foreach (var item in dataStruct)
                {
                    data.Add(new PieChartData() { Name = item, Value = (++count) * 1.5 });
                }

                return data;
            }
        }
    }


    /// <summary>
    /// Simple name and value pair with no change notification. Setting a property does not cause a
    /// redraw by itself.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class PieSlice
    {
        private string _name;
        private double _value;

        public PieSlice()
        {
        }

        public PieSlice(double value, string name)
        {
            this._name = name;
            this._value = value;
        }

        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }

        public double Value
        {
            get
            {
                return this._value;
            }

            set
            {
                this._value = value;
            }
        }
    }

    /// <summary>
    /// Adds no members to ObservableCollection; it only fixes the item type to PieSlice.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class PieSliceCollection : System.Collections.ObjectModel.ObservableCollection<PieSlice>
    {
    }
}

namespace C1.Android.Chart
{
    /// <summary>
    /// Shared drawing sequence for chart canvases. Subclasses implement Render and may override the
    /// init, animation and finish hooks that Draw calls in a fixed order.
    /// </summary>
    internal abstract class RenderCanvasBase : global::Android.Widget.FrameLayout
    {
        protected C1.Android.Core.C1Size size;
        internal C1.Android.Core.IRenderEngine Engine;

        protected abstract void Render();

        /// <summary>
        /// Size of the last completed render; it is updated only when Draw actually renders.
        /// </summary>
        protected C1.Android.Core.C1Size last = new C1.Android.Core.C1Size(0, 0);

        internal IChartRenderer ChartRenderer { get; set; }
        internal IChartBase Chart { get; set; }
        protected C1.Android.Core.RenderHelper renderHelper;
        /// <summary>
        /// Set by FlexPie.Invalidate and cleared at the end of Draw. PieCanvas.PrepareAnimation
        /// reads it during the same pass, before it is cleared.
        /// </summary>
        internal bool Dirty { get; set; }

        public RenderCanvasBase(global::Android.Content.Context context) : base(context)
        {
            this.SetWillNotDraw(false);
        }

        public RenderCanvasBase(global::Android.Content.Context context, global::Android.Util.IAttributeSet attr) : base(context, attr)
        {
            this.SetWillNotDraw(false);
        }

        /// <summary>
        /// A zero width or height returns early, before Dirty is cleared, so the canvas stays dirty
        /// until a pass with a real size. Rendering needs both a renderer and a chart. Animation is
        /// prepared and started only after Render has drawn the current frame.
        /// </summary>
        protected virtual void Draw(C1.Android.Core.C1Size arrangeSize, global::Android.Graphics.Canvas canvas)
        {
            this.size = arrangeSize;

            if (this.size.Height == 0 || this.size.Width == 0)
            {
                return;
            }

            if (this.ChartRenderer != null && this.Chart != null)
            {
                this.InitRender(canvas);

                this.Render();

                this.PrepareAnimation();

                this.StartAnimate();

                renderHelper.EndDraw();

                this.last = this.size;

                this.FinishRender();
            }

            this.Dirty = false;
        }

        protected virtual void InitRender(global::Android.Graphics.Canvas canvas)
        {
        }

        protected virtual void PrepareAnimation()
        {
        }

        protected virtual void StartAnimate()
        {
        }

        protected virtual void FinishRender()
        {
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class PieCanvas : RenderCanvasBase
    {
        private FlexPieAnimationManager animationManager;

        internal FlexChartRenderCanvasPlotArea plotArea { get; set; }

        public PieCanvas(global::Android.Content.Context context) : base(context)
        {
            this.SetWillNotDraw(false);
        }
        
        public PieCanvas(global::Android.Content.Context context, global::Android.Util.IAttributeSet attr) : base(context, attr)
        {
            this.SetWillNotDraw(false);
        }

        /// <summary>
        /// The engine is created once, from the first canvas. Each pass then binds it to the
        /// current canvas, since OnDraw can receive a different Canvas each time. The cast requires
        /// the engine to also be a RenderHelper.
        /// </summary>
        protected override void InitRender(global::Android.Graphics.Canvas canvas)
        {
            if (this.Engine == null)
            {
                ChartRenderEngine engine = new ChartRenderEngine(canvas, false);
                this.Engine = engine;
            }

            if (this.renderHelper == null)
            {
                this.renderHelper = (C1.Android.Core.RenderHelper)this.Engine;
            }

            ((C1.Android.Core.RenderEngine)this.Engine).SetGraphicCanvas(canvas);
        }

        /// <summary>
        /// On the first draw the manager is still null, so nothing happens. A running animation is
        /// cancelled first. Its element state is backed up only when the canvas is dirty and the
        /// pending kind is a point update, selection or inner-radius change. Otherwise the current
        /// shapes are backed up as the start state for the next update.
        /// </summary>
        protected override void PrepareAnimation()
        {
            FlexPie chart = (FlexPie)this.Chart;

            if (this.animationManager != null)
            {
                // If the animation is unfinished and has been intercepted by a update view
                // Cancel the original animation
                // If there are changes in data (points' decrease and increase), back up the corresponding values to update the animation
                if (this.animationManager.IsAnimating)
                {
                    AnimationProcessType animationType = chart.animationProcessType;
                    this.animationManager.CancelAnimation();
                    if (this.Dirty)
                    {
                        if (animationType == AnimationProcessType.Update_Point
                            || animationType == AnimationProcessType.Select
                            || animationType == AnimationProcessType.Update_InnerRadius)
                        {
                            this.animationManager.BackupUpdateAnimationElements();
                        }
                    }
                    // Restores the animation type read before cancelling, so StartAnimate sees the
                    // kind of change that was requested.
                    chart.animationProcessType = animationType;
                }
                else
                {
                    // Call BackupUpdateAnimationElements to save the graph shape information.
                    this.animationManager.BackupUpdateAnimationElements();
                }
            }
        }

        /// <summary>
        /// After each render the renderer's animationAngle is reset to NaN, so a value set for one
        /// pass is not reused by the next.
        /// </summary>
        protected override void Render()
        {
            this.ChartRenderer.Render(this.Chart, this.Engine, this.animationManager, this.size.Width, this.size.Height);
            ((PieRenderer)ChartRenderer).animationAngle = double.NaN;
        }

        /// <summary>
        /// The manager is created only when AnimationMode is not None and at least one of
        /// LoadAnimation or UpdateAnimation is set. It is shared with the plot area and the pie
        /// renderer. Selection animation starts regardless of which animation object is set; the
        /// load and update kinds each need their matching object.
        /// </summary>
        protected override void StartAnimate()
        {
            FlexPie chart = (FlexPie)this.Chart;

            if (chart.AnimationMode != AnimationMode.None)
            {
                if (chart.LoadAnimation != null || chart.UpdateAnimation != null)
                {
                    if (this.animationManager == null)
                    {
                        this.animationManager = new FlexPieAnimationManager((ChartBase)this.Chart, plotArea);
                        plotArea.AnimationManager = animationManager;
                        animationManager.Renderer = ChartRenderer as PieRenderer;
                    }

                    switch (chart.animationProcessType)
                    {
                        case AnimationProcessType.Load:
                            if (chart.LoadAnimation != null) this.animationManager.StartLoadAnimation();
                            break;
                        case AnimationProcessType.Select:
                            this.animationManager.StartSelectionAnimation();
                            break;
                        case AnimationProcessType.Update_Point:
                            if (chart.UpdateAnimation != null) this.animationManager.StartUpdateAnimation();
                            break;
                        case AnimationProcessType.Update_InnerRadius:
                            if (chart.UpdateAnimation != null) this.animationManager.StartUpdateInnerRadiusAnimation();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Both dimensions are truncated to whole pixels before Draw checks for zero size.
        /// </summary>
        protected override void OnDraw(global::Android.Graphics.Canvas canvas)
        {
            double actual_width = C1.Android.Core.ViewEx.GetActualWidth(this);
            double actual_height = C1.Android.Core.ViewEx.GetActualHeight(this);

            var sz = new C1.Android.Core.C1Size((int)actual_width, (int)actual_height);

            this.Draw(sz, canvas);

            ChartBase chart = (ChartBase)this.Chart;
        }
    }

    /// <summary>
    /// Same sequence as the pie canvas, but it uses a plain RenderEngine and passes no animation
    /// manager to the renderer, so it never animates.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class TreeMapCanvas : RenderCanvasBase
    {

        protected override void InitRender(global::Android.Graphics.Canvas canvas)
        {
            if (this.Engine == null)
            {
                C1.Android.Core.RenderEngine engine = new C1.Android.Core.RenderEngine(false);
                this.Engine = engine;
            }

            if (this.renderHelper == null)
            {
                this.renderHelper = (C1.Android.Core.RenderHelper)this.Engine;
            }

            ((C1.Android.Core.RenderEngine)this.Engine).SetGraphicCanvas(canvas);
        }

        protected override void Render()
        {
            this.ChartRenderer.Render(this.Chart, this.Engine, null, this.size.Width, this.size.Height);
        }

        internal TreeMapCanvas(global::Android.Content.Context context) : base(context)
        {
            this.SetWillNotDraw(false);
        }

        internal TreeMapCanvas(global::Android.Content.Context context, global::Android.Util.IAttributeSet attr) : base(context, attr)
        {
            this.SetWillNotDraw(false);
        }

        protected override void OnDraw(global::Android.Graphics.Canvas canvas)
        {
            double actual_width = C1.Android.Core.ViewEx.GetActualWidth(this);
            double actual_height = C1.Android.Core.ViewEx.GetActualHeight(this);

            var sz = new C1.Android.Core.C1Size((int)actual_width, (int)actual_height);

            this.Draw(sz, canvas);

            ChartBase chart = (ChartBase)this.Chart;
        }
    }
}
