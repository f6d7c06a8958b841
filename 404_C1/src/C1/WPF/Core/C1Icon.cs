using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.ComponentModel;

namespace C1.WPF.Core
{
    /// <summary>
    /// Base class for all icons. This class represents the element that user can see.
    /// </summary>
    public abstract class C1Icon : Control, IDependencyObject, System.ICloneable
    {
        /// <summary>
        /// Clone the current icon.
        /// </summary>
        /// <returns>A new instance of clone icon.</returns>
        protected abstract C1Icon CloneOverride();


        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1Icon()
        {
            InitializeModel();
        }

        private void InitializeModel()
        {
            // Icons are decorative, so they are kept out of keyboard tab order.
            this.IsTabStop = false;
        }

        #endregion

        #region Template and Sub-Elements

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            InitializeUI();
        }

        /// <summary>
        /// Initialize the icon UI. A derived icon class can override this function.
        /// </summary>
        protected virtual void InitializeUI() { }

        /// <summary>
        /// Finalize the icon UI. A derived icon class can override this function.
        /// </summary>
        protected virtual void FinalizeUI() { }

        #endregion

        #region Methods


        /// <summary>
        /// Clone the current icon.
        /// </summary>
        /// <returns>A new instance of clone icon.</returns>
        public C1Icon Clone()
        {
            return CloneOverride();
        }

        #endregion

        /// <summary>
        /// These fields are static and writable, so a change to them affects every icon's measuring
        /// and the vector icons' stroke scaling.
        /// </summary>
        protected static double DEFAULT_WIDTH = 40;
        protected static double DEFAULT_HEIGHT = 40;

        /// <summary>
        /// The icon asks for at most 40x40 and shrinks evenly to fit. For example, 20x100 available
        /// gives k = min(0.5, 1) = 0.5, so the icon asks for 20x20. It never grows beyond the
        /// default size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var k1 = System.Math.Min(1, availableSize.Width / DEFAULT_WIDTH);
            var k2 = System.Math.Min(1, availableSize.Height / DEFAULT_HEIGHT);
            var k = System.Math.Min(k1, k2);

            var size = new Size(DEFAULT_WIDTH * k, DEFAULT_HEIGHT * k);

            // Children are measured at the reduced size, but their desired size is ignored.
            base.MeasureOverride(size);

            return size;
        }

        internal void SetRenderSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// Represents an icon composed by multi icons. The multi icons are arranged the same like items in GridPanel.
    /// </summary>
    [ContentProperty("Icons")]
    public class C1CompositeIcon : C1Icon, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Gets the icons. The icons are arranged the same like items in GridPanel.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<C1Icon> Icons { get; } = new System.Collections.ObjectModel.ObservableCollection<C1Icon>();

        #endregion

        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1CompositeIcon()
        {
            InitializeModel();
        }
        private void InitializeModel()
        {
            // Any add, remove or replace rebuilds every child of the root grid.
            Icons.CollectionChanged += OnIconsCollectionChanged;

            DefaultStyleKey = typeof(C1CompositeIcon);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1CompositeIcon), this);
        }

        #endregion

        #region Template and Sub-Elements
        private Grid _root;
        /// <summary>
        /// Initialize the icon UI. A derived icon class can override this function.
        /// </summary>
        protected override void InitializeUI()
        {
            base.InitializeUI();

            // This is null when the template has no Grid named "Root", and then ResetIcons does
            // nothing.
            _root = GetTemplateChild("Root") as Grid;

            ResetIcons();
        }

        #endregion

        #region Methods


        /// <summary>
        /// Clone the current icon.
        /// </summary>
        /// <returns>A new instance of clone icon.</returns>
        public new C1CompositeIcon Clone()
        {
            var newObj = new C1CompositeIcon();

            foreach (var i in Icons)
                newObj.Icons.Add(i?.Clone());

            newObj.Foreground = Foreground;
            newObj.Background = Background;

            return newObj;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurred when property value is changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private void OnIconsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ResetIcons();
        }

        #endregion

        /// <summary>
        /// The root grid's children are always rebuilt in the same order as Icons, and a null entry
        /// is passed on as it is.
        /// </summary>
        private void ResetIcons()
        {
            if (_root != null)
            {
                foreach (var child in ViewEx.Children(_root))
                {
                    var icon = child as C1Icon;
                }

                // Clearing first detaches the old children before the same icons are added again,
                // which avoids errors from an element already having a parent.
                ViewEx.ClearChildren(_root);

                foreach (var i in Icons)
                {
                    ViewEx.AddChild(_root, i);
                }
            }
        }

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }

    /// <summary>
    /// FontIcon supports WebDings, Service Icon etc.
    /// </summary>
    public class C1FontIcon : C1Icon
    {
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1FontIcon, string>(nameof(Text), "", null, (s, o, n) => s.UpdateText());

        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyPropertyEx.Register<C1FontIcon, TextDecorationCollection>(nameof(TextDecorations), null, null, null);

        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1FontIcon()
        {
            InitializeModel();
        }

        private void InitializeModel()
        {
            DefaultStyleKey = typeof(C1FontIcon);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1FontIcon), this);
        }

        #endregion

        #region Template and Sub-Elements

        /// <summary>
        /// Initialize the icon UI. A derived icon class can override this function.
        /// </summary>
        protected override void InitializeUI()
        {
            // A missing "Label" part makes label null, and the bindings are then handed null.
            var label = GetTemplateChild("Label") as System.Windows.Controls.TextBlock;

            BindingEx.SetBinding(label, System.Windows.Controls.TextBlock.TextProperty, this, nameof(Text), System.Windows.Data.BindingMode.Default, null, true);
            BindingEx.SetBinding(label, System.Windows.Controls.TextBlock.FontSizeProperty, this, nameof(FontSize), System.Windows.Data.BindingMode.Default, null, true);
            BindingEx.SetBinding(label, System.Windows.Controls.TextBlock.FontStyleProperty, this, nameof(FontStyle), System.Windows.Data.BindingMode.Default, null, true);
            BindingEx.SetBinding(label, System.Windows.Controls.TextBlock.FontWeightProperty, this, nameof(FontWeight), System.Windows.Data.BindingMode.Default, null, true);
            BindingEx.SetBinding(label, System.Windows.Controls.TextBlock.FontStretchProperty, this, nameof(FontStretch), System.Windows.Data.BindingMode.Default, null, true);
            UpdateText();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Gets or sets the text decorations.
        /// </summary>
        public System.Windows.TextDecorationCollection TextDecorations
        {
            get => (System.Windows.TextDecorationCollection)GetValue(TextDecorationsProperty);
            set => SetValue(TextDecorationsProperty, value);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clone the current icon.
        /// </summary>
        /// <returns>A new instance of clone icon.</returns>
        public new C1FontIcon Clone()
        {
            var newObj = new C1FontIcon();

            newObj.Text = Text;
            newObj.TextDecorations = TextDecorations?.Clone();

            newObj.FontFamily = FontFamily;
            newObj.FontSize = FontSize;
            newObj.FontStretch = FontStretch;
            newObj.FontStyle = FontStyle;
            newObj.FontWeight = FontWeight;
            
            newObj.Foreground = Foreground;
            newObj.Background = Background;

            return newObj;
        }

        #endregion

        #region Events
        /// <summary>
        /// A change to Text calls this method, but the text itself reaches the label through the
        /// binding set up in InitializeUI.
        /// </summary>
        private void UpdateText()
        {
        }

        #endregion

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }

    /// <summary>
    /// Represents icon rendered from vector. If you can get a icon vector data(For example: http://www.fatcow.com/free-icons), you may use this class to represent the icon.
    /// </summary>
    public abstract class C1VectorIcon : C1Icon
    {
        Geometry _geometry;
        System.Windows.Shapes.Path _path;

        /// <summary>
        /// Returns the geometry of the path.
        /// </summary>
        /// <returns></returns>
        protected abstract Geometry CreateGeometry();

        /// <summary>
        /// This is the ViewBox in use, or the geometry's bounds when ViewBox is empty; RenderBox
        /// and the stroke scale both depend on it.
        /// </summary>
        private Rect ActualViewBox { get; set; } = Rect.Empty;

        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1VectorIcon()
        {
            InitializeModel();
        }

        private void InitializeModel()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1VectorIcon), this);
        }

        #endregion

        #region Template and Sub-Elements
        protected override void InitializeUI()
        {
            _path = GetTemplateChild("PathIcon") as System.Windows.Shapes.Path;

            UpdateGeometry();
        }

        /// <summary>
        /// Finalize the icon UI. A derived icon class can override this function.
        /// </summary>
        protected override void FinalizeUI() { }

        #endregion

        #region Properties

        /// <summary>
        /// Identify the <see cref="ViewBox"/> property.
        /// </summary>
        public static readonly DependencyProperty ViewBoxProperty =
            DependencyPropertyEx.Register<C1VectorIcon, Rect>(nameof(ViewBox), RectEx.Empty, null, (s, o, n) => s.OnViewBoxChanged());

        /// <summary>
        /// Identify the <see cref="StrokeThickness"/> property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyPropertyEx.Register<C1VectorIcon, double>(nameof(StrokeThickness), 0, null, (s, o, n) => s.OnStrokeThicknessChanged());

        /// <summary>
        /// Identify the <see cref="StrokeBrush"/> property.
        /// </summary>
        public static readonly DependencyProperty StrokeBrushProperty =
            DependencyPropertyEx.Register<C1VectorIcon, Brush>(nameof(StrokeBrush), BrushEx.Default, null, (s, o, n) => s.OnStrokeColorChanged());

        /// <summary>
        /// Gets or sets the view box. If empty, framework will figure the view box automatically.
        /// </summary>
        public Rect ViewBox
        {
            get => (Rect)GetValue(ViewBoxProperty);
            set => SetValue(ViewBoxProperty, value);
        }

        /// <summary>
        /// Gets or sets the stroke thickness.
        /// </summary>
        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        /// <summary>
        /// Gets or sets the stroke color.
        /// </summary>
        public Brush StrokeBrush
        {
            get => (Brush)GetValue(StrokeBrushProperty);
            set => SetValue(StrokeBrushProperty, value);
        }

        #endregion

        #region Events

        private void OnViewBoxChanged()
        {
            UpdateActualViewBox();
            UpdatePath();
        }

        private void OnStrokeThicknessChanged()
        {
            UpdatePath();
        }

        private void OnStrokeColorChanged()
        {
            UpdatePath();
        }

        #endregion

        /// <summary>
        /// Unfinite boxes give a zero rect; otherwise the box is grown by the scaled stroke on each
        /// side, so the stroke is not clipped.
        /// </summary>
        Rect RenderBox
        {
            get
            {
                var box = ActualViewBox;

                if (!RectEx.IsFinite(box))
                    return new Rect(0, 0, 0, 0);

                RectEx.Inflate(ref box, ActualStrokeThickness, ActualStrokeThickness);

                return box;
            }
        }

        double ActualStrokeThickness
        {
            get
            {
                // The stroke is scaled by the larger of the two box-to-default ratios. For
                // example, a 80x40 box with thickness 1 gives scale = max(2, 1) = 2, so the stroke
                // is 2. A negative thickness is treated as 0.
                var scaleX = ActualViewBox.Width / C1Icon.DEFAULT_WIDTH;
                var scaleY = ActualViewBox.Height / C1Icon.DEFAULT_HEIGHT;
                var scale = (float)System.Math.Max(scaleX, scaleY);

                return System.Math.Max(0, StrokeThickness) * scale;
            }
        }

        internal virtual bool IsFilled => true;

        void UpdateActualViewBox()
        {
            ActualViewBox = ViewBox;

            // An empty ViewBox means the bounds are measured from the geometry, or zero when there
            // is none yet.
            if (ActualViewBox.IsEmpty)
                ActualViewBox = _geometry?.Bounds ?? default(Rect);
        }

        void UpdatePath()
        {
            if (_path != null)
            {
                // Nothing happens until the template supplies "PathIcon"; InitializeUI later calls
                // UpdateGeometry, which applies all the values then.
                _path.Data = _geometry;

                // A null Foreground or StrokeBrush falls back to the theme's foreground colour.
                if (IsFilled)
                    BindingEx.SetBinding(_path, System.Windows.Shapes.Shape.FillProperty, this, nameof(Foreground), System.Windows.Data.BindingMode.Default, DelegateConverter.Create((color) => color ?? ThemeEx.ForegroundColor), true);
                else
                    _path.Fill = null;
                BindingEx.SetBinding(_path, System.Windows.Shapes.Shape.StrokeProperty, this, nameof(StrokeBrush), System.Windows.Data.BindingMode.Default, DelegateConverter.Create((color) => color ?? ThemeEx.ForegroundColor), true);
                _path.StrokeThickness = ActualStrokeThickness;

                // With an explicit ViewBox the path is drawn unscaled and shifted so that the
                // box's top-left sits at the origin. For example, a box of (10,10,20,20) gives
                // size 30x30 with a margin of -10,-10.
                if (!ViewBox.IsEmpty)
                {
                    // continous
                    _path.Stretch = Stretch.None;
                    _path.Width = ViewBox.Width + ViewBox.Left;
                    _path.Height = ViewBox.Height + ViewBox.Top;
                    _path.Margin = new Thickness(-ViewBox.Left, -ViewBox.Top, 0, 0);
                }
                else
                {
                    // stretch
                    _path.Stretch = Stretch.Uniform;
                    _path.ClearValue(WidthProperty);
                    _path.ClearValue(HeightProperty);
                    _path.ClearValue(MarginProperty);
                }

            }
        }

        protected void UpdateGeometry()
        {
            // The geometry has to be built before the view box is worked out, because an empty
            // ViewBox uses the geometry's bounds.
            _geometry = CreateGeometry();

            UpdateActualViewBox();
            UpdatePath();
        }
    }

    /// <summary>
    /// Represents icon rendered from path according to Data property.
    /// </summary>
    public class C1PathIcon : C1VectorIcon
    {
        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1PathIcon()
        {
            DefaultStyleKey = typeof(C1PathIcon);
        }

        #endregion

        #region Properties


        /// <summary>
        /// Identify the <see cref="Data"/> property.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyPropertyEx.Register<C1PathIcon, string>(nameof(Data), "", null, (s, o, n) => s.UpdateGeometry());

        /// <summary>
        /// Gets or sets the path data of the icon.
        /// </summary>
        public string Data
        {
            get => (string)GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clone the current icon.
        /// </summary>
        /// <returns>A new instance of clone icon.</returns>
        public new C1PathIcon Clone()
        {
            var newObj = new C1PathIcon();

            newObj.Data = Data;
            newObj.ViewBox = ViewBox;

            newObj.Foreground = Foreground;
            newObj.Background = Background;

            return newObj;
        }

        #endregion

        protected override Geometry CreateGeometry()
        {
            // Geometry.Parse throws on path markup it cannot parse, and every change to Data calls
            // this method.
            return Geometry.Parse(Data);
        }

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }

    /// <summary>
    /// Represents icon rendered from polygon according to Points property.
    /// </summary>
    public class C1PolygonIcon : C1VectorIcon
    {
        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1PolygonIcon()
        {
            DefaultStyleKey = typeof(C1PolygonIcon);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Identify <see cref="Points"/> property.
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyPropertyEx.Register<C1PolygonIcon, Point[]>(nameof(Points), null, null, (s, o, n) => s.UpdateGeometry());

        /// <summary>
        /// Identify the <see cref="IsClosed"/> property.
        /// </summary>
        public static readonly DependencyProperty IsClosedProperty =
            DependencyPropertyEx.Register<C1PolygonIcon, bool>(nameof(IsClosed), true, null, (s, o, n) => s.UpdateGeometry());

        /// <summary>
        /// Gets or sets the points of the polygon.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(PointArrayTypeConverter))]
        public Point[] Points
        {
            get => (Point[])GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }

        /// <summary>
        /// Whether the polygon is closed or not.
        /// </summary>
        public bool IsClosed
        {
            get => (bool)GetValue(IsClosedProperty);
            set => SetValue(IsClosedProperty, value);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clone the current icon.
        /// </summary>
        /// <returns>A new instance of clone icon.</returns>
        public new C1PolygonIcon Clone()
        {
            var newObj = new C1PolygonIcon();

            newObj.Points = Points?.Clone() as Point[];
            newObj.IsClosed = IsClosed;
            newObj.ViewBox = ViewBox;

            newObj.Foreground = Foreground;
            newObj.Background = Background;

            return newObj;
        }

        #endregion

        /// <summary>
        /// An open polyline is not filled.
        /// </summary>
        internal override bool IsFilled => IsClosed;

        protected override Geometry CreateGeometry()
        {
            var geometry = new PathGeometry();

            geometry.FillRule = FillRule.Nonzero;

            var figure = new PathFigure();

            // Null or empty Points give one empty figure, so the geometry always holds exactly one
            // figure.
            if (Points != null && Points.Length > 0)
            {
                figure.StartPoint = Points[0];

                var segment = new PolyLineSegment();

                // The first point is added again after StartPoint, which puts a zero-length
                // segment at the start.
                foreach (var p in Points)
                    segment.Points.Add(p);

                figure.IsClosed = IsClosed;
                figure.Segments.Add(segment);
            }

            geometry.Figures.Add(figure);

            return geometry;
        }

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }

    /// <summary>
    /// Represents icon rendered from a image.
    /// </summary>
    public class C1BitmapIcon : C1Icon
    {
        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1BitmapIcon()
        {
            InitializeModel();
        }

        private void InitializeModel()
        {
            DefaultStyleKey = typeof(C1BitmapIcon);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1BitmapIcon), this);
        }

        #endregion

        #region Template and Sub-Elements

        System.Windows.Shapes.Rectangle _frame;

        protected override void InitializeUI()
        {
            _frame = GetTemplateChild("Frame") as System.Windows.Shapes.Rectangle;

            UpdateBitmap();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Identify the <see cref="Source"/> property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyPropertyEx.Register<C1BitmapIcon, ImageSource>(nameof(Source), null, null, (s, o, n) => s.UpdateBitmap());

        /// <summary>
        /// Gets or sets the image of the icon (An ImageSource).
        /// </summary>
        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Indicates the image consists of Alpha available pixels only. If most of the pixels' alpha is not equal to 255, it is recommended that the image is a monochrome image.
        /// </summary>
        public static readonly DependencyProperty ShowAsMonochromeProperty =
            DependencyPropertyEx.Register<C1BitmapIcon, bool>(nameof(ShowAsMonochrome), false, null, (s, o, n) => s.UpdateBitmap());

        /// <summary>
        /// Gets or sets whether the image consists of Alpha available pixels only. If most of the pixels' alpha is not equal to 255, it is recommended that the image is a monochrome image.
        /// </summary>
        public bool ShowAsMonochrome
        {
            get => (bool)GetValue(ShowAsMonochromeProperty);
            set => SetValue(ShowAsMonochromeProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clone the current icon.
        /// </summary>
        /// <returns>A new instance of clone icon.</returns>
        public new C1BitmapIcon Clone()
        {
            var newObj = new C1BitmapIcon();

            newObj.Source = Source?.Clone();
            newObj.ShowAsMonochrome = ShowAsMonochrome;

            newObj.Foreground = Foreground;
            newObj.Background = Background;

            return newObj;
        }
        #endregion

        #region Event Handler

        void UpdateBitmap()
        {
            if (_frame != null)
            {
                // In monochrome mode the image acts only as an alpha mask and the colour comes
                // from Foreground; otherwise the image is drawn with its own colours. Both modes
                // stretch the image uniformly.
                if (ShowAsMonochrome)
                {
                    _frame.OpacityMask = new System.Windows.Media.ImageBrush(Source) { Stretch = System.Windows.Media.Stretch.Uniform };
                    BindingEx.SetBinding(_frame, System.Windows.Shapes.Shape.FillProperty, this, nameof(Foreground), System.Windows.Data.BindingMode.Default, null, true);
                }
                else
                {
                    _frame.OpacityMask = null;
                    _frame.Fill = new System.Windows.Media.ImageBrush(Source) { Stretch = System.Windows.Media.Stretch.Uniform };
                }
            }
        }
        #endregion

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }
}
