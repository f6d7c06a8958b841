/*
 * Base for icons whose shape is a Geometry that a subclass builds in CreateGeometry and that a
 * Path part named "PathIcon" draws. UpdateGeometry rebuilds the shape, recomputes the effective
 * view box and calls UpdatePath, which moves the geometry, the fill and stroke bindings, the
 * stroke thickness and the sizing onto the Path. With an explicit ViewBox, the geometry is drawn
 * unscaled and offset; with an empty one, the Path stretches uniformly. Stroke thickness grows
 * with the effective box relative to the 40 by 40 default icon size.
 */
using C1.CodeGeneration;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace C1.WPF.Core
{
    /// <summary>
    /// A vector icon with automated geometry creation.
    /// </summary>
    [C1Control(SetDefaultStyleKey = false, CheckLicense = false)]
        public abstract class C1VectorIcon : C1Icon, IComponent, IDisposable
    {
        /// <summary>
        /// Holds the result of the last CreateGeometry call. Only UpdateGeometry sets it, so it
        /// stays null until a template is applied or a subclass calls UpdateGeometry.
        /// </summary>
        private Geometry _geometry;
        private Path _path;

        [C1DependencyProperty]
        private Rect _viewBox = RectEx.Empty;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdatePath))]
        private double _strokeThickness;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdatePath))]
        private Brush _strokeBrush;

        /// <summary>
        /// A ViewBox change must recompute ActualViewBox before UpdatePath runs, while the two
        /// stroke properties only need UpdatePath.
        /// </summary>
        public static readonly DependencyProperty ViewBoxProperty = DependencyPropertyEx.Register<C1VectorIcon, Rect>("ViewBox", RectEx.Empty, null, (c, o, n) => { c.OnViewBoxChanged(); });
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyPropertyEx.Register<C1VectorIcon, double>("StrokeThickness", 0d, null, (c, o, n) => { c.UpdatePath(); });
        public static readonly DependencyProperty StrokeBrushProperty = DependencyPropertyEx.Register<C1VectorIcon, Brush>("StrokeBrush", null, null, (c, o, n) => { c.UpdatePath(); });

        public Rect ViewBox
        {
            get { return (Rect)GetValue(ViewBoxProperty); }
            set { SetValue(ViewBoxProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        public Brush StrokeBrush
        {
            get { return (Brush)GetValue(StrokeBrushProperty); }
            set { SetValue(StrokeBrushProperty, value); }
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        private Rect RenderBox
        {
            get
            {
                // ensure ActualViewBox is not infinite
                var renderBox = ActualViewBox;
                // Rect.Empty, the starting ActualViewBox, has infinite width and height; in that
                // case a zero rect is returned instead of inflating it.
                if(renderBox.IsFinite() == false)
                    return new Rect(0, 0, 0, 0);

                // Example: ActualViewBox (0,0,24,24) with StrokeThickness 1 gives a thickness of
                // about 0.6, so the box grows by 0.6 on every side to (-0.6,-0.6,25.2,25.2).
                renderBox.Inflate(ActualStrokeThickness, ActualStrokeThickness);
                return renderBox;
            }
        }

        private double ActualStrokeThickness
        {
            get 
            {
                // The scale is the larger of width/40 and height/40, and negative thicknesses
                // count as 0. Example: an 80 by 40 box gives scale 2, so StrokeThickness 1.5
                // becomes 3.
                var scale = (float)Math.Max(ActualViewBox.Width / DEFAULT_WIDTH, ActualViewBox.Height / DEFAULT_HEIGHT);
                return Math.Max(0, StrokeThickness) * scale;
            }
        }

        private Rect ActualViewBox { get; set; } = Rect.Empty;

        internal virtual bool IsFilled => true;

        private void OnViewBoxChanged()
        {
            this.UpdateActualViewBox();
            this.UpdatePath();
        }

        private void UpdateActualViewBox()
        {
            // An explicit ViewBox wins. Otherwise the geometry bounds are used, and with no
            // geometry yet the result is a zero rect.
            ActualViewBox = ViewBox;
            if (ActualViewBox.IsEmpty)
                ActualViewBox = _geometry?.Bounds ?? default;
        }

        private void UpdatePath()
        {
            // Before the template is applied there is no Path. Changes made until then are not
            // lost, because InitializeUI ends with UpdateGeometry, which calls this method.
            if (this._path == null)
                return;

            this._path.Data = this._geometry;
            // Fill and stroke fall back to Theme.ForegroundBrush when Foreground or StrokeBrush is
            // null, and each call replaces the bindings set by the previous call.
            BindingEx.SetBinding(_path, Path.FillProperty, this, nameof(this.Foreground), BindingMode.Default, DelegateConverter.Create<object, object>(color => color ?? Theme.ForegroundBrush));
            BindingEx.SetBinding(_path, Path.StrokeProperty, this, nameof(this.StrokeBrush), BindingMode.Default, DelegateConverter.Create<object, object>(color => color ?? Theme.ForegroundBrush));
            _path.StrokeThickness = ActualStrokeThickness;

            if (!this.ViewBox.IsEmpty)
            {
                // use specified view-box
                _path.Stretch = Stretch.None;
                // Example: ViewBox (2,2,20,20) gives a 22 by 22 Path with margin (-2,-2,0,0), so
                // the geometry keeps its own coordinates and the box's top-left corner lands on
                // the icon's origin.
                _path.Width = ViewBox.Width + ViewBox.Left;
                _path.Height = ViewBox.Height + ViewBox.Top;
                _path.Margin = new Thickness(-ViewBox.Left, -ViewBox.Top, 0, 0);
            }
            else
            {
                // no view-box, stretch automatically
                _path.Stretch = Stretch.Uniform;
                // ClearValue is used instead of assigning new values, so the size and margin set
                // by the explicit-ViewBox branch are removed and the Path's styled or default
                // layout returns.
                _path.ClearValue(FrameworkElement.WidthProperty);
                _path.ClearValue(FrameworkElement.HeightProperty);
                _path.ClearValue(FrameworkElement.MarginProperty);
            }
        }

        protected void UpdateGeometry()
        {
            // The geometry must exist before UpdateActualViewBox reads its bounds, and both must
            // be done before UpdatePath uses them.
            this._geometry = CreateGeometry();

            this.UpdateActualViewBox();
            this.UpdatePath();
        }

        /// <summary>
        /// A null result is accepted: the effective view box then becomes a zero rect, and the Path
        /// gets no data.
        /// </summary>
        protected abstract Geometry CreateGeometry();

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1VectorIcon"/> class.
        /// </summary>
        public C1VectorIcon()
        {
            Theme = ThemeEx.ForContext(this);
            this.InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            if (this.IsUIInitialized)
                this.FinalizeUI();

            base.OnApplyTemplate();

            this.IsUIInitialized = true;
            this.InitializeUI();
        }

        #endregion Ctor

        #region Loaded event

        #endregion Loaded event

        #region Methods

        /// <summary>
        /// Gets a value indicating whether this instance is disposed. 
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the item container associated with this instance.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// The event that is raised when this instance is disposed. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources. 
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }

            this.Theme?.Dispose();
            this.Theme = null;

            this.IsDisposed = true;
            this.Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
            this._path = this.GetTemplateChild("PathIcon") as Path;
            this.UpdateGeometry();
        }

        private void FinalizeUI()
        {
        }
        #endregion Methods
    }
}
