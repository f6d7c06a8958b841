using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Base vector icon displayed from a shape (for example <see cref="C1PathIcon"/>).
    /// </summary>
    [C1Control(SetDefaultStyleKey = false, CheckLicense = false)] // base class not usable as is
    public abstract partial class C1VectorIcon : C1Icon
    {
        /// <summary>
        /// Identifies the <see cref="ViewBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewBoxProperty =
            DependencyPropertyEx.Register<C1VectorIcon, Rect>(
                nameof(ViewBox),
                RectEx.Empty,
                null,
                (c, o, n) => { c.OnViewBoxChanged(); });

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyPropertyEx.Register<C1VectorIcon, double>(
                nameof(StrokeThickness),
                0d,
                null,
                (c, o, n) => { c.UpdatePath(); });

        /// <summary>
        /// Identifies the <see cref="StrokeBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeBrushProperty =
            DependencyPropertyEx.Register<C1VectorIcon, Brush>(
                nameof(StrokeBrush),
                null,
                null,
                (c, o, n) => { c.UpdatePath(); });

        /// <summary>
        /// Can be rebuilt before the template exists; UpdatePath draws it once _path is set.
        /// </summary>
        private Geometry _geometry;

        /// <summary>
        /// The "PathIcon" path of the current template. It is null before the template is applied,
        /// and every update skips it while null.
        /// </summary>
        private Path _path;

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Equals ViewBox, or the geometry bounds when ViewBox is unset. Stroke scaling and the
        /// render box read this value, not ViewBox.
        /// </summary>
        private Rect ActualViewBox
        {
            get;
            set;
        } = Rect.Empty;

        /// <summary>
        /// The empty default means no view box. The icon then fits the geometry bounds with uniform
        /// stretch.
        /// </summary>
        [C1DependencyProperty]
        private Rect _viewBox = RectEx.Empty;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdatePath))]
        private double _strokeThickness;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdatePath))]
        private Brush _strokeBrush;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1VectorIcon"/> class.
        /// </summary>
        public C1VectorIcon()
        {
            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                // On a repeated template application, the previous UI is finalized before the new
                // template parts are taken.
                FinalizeUI();
            }

            base.OnApplyTemplate();
            IsUIInitialized = true;

            // Runs after the flag is set, and rebuilds the geometry so values set before the
            // template are drawn.
            InitializeUI();
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1VectorIcon" />.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing && IsUIInitialized)
                {
                    // With disposing false, the UI is not finalized.
                    FinalizeUI();
                    IsUIInitialized = false;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        private void InitializeModel()
        {
        }

        /// <summary>
        /// Initializes the UI.
        /// </summary>
        private void InitializeUI()
        {
            // The template must contain a Path named "PathIcon". Otherwise nothing is drawn,
            // although the geometry is still built.
            _path = GetTemplateChild("PathIcon") as Path;
            // Calls the derived CreateGeometry, so each subclass supplies its shape here.
            UpdateGeometry();
        }

        /// <summary>
        /// Finalizes the UI.
        /// </summary>
        private void FinalizeUI()
        {
        }

        /// <summary>
        /// Gets or sets the viewport for the drawing in the content of the <see cref="T:System.Windows.Controls.Viewbox" />.
        /// </summary>
        public Rect ViewBox
        {
            get { return (Rect)GetValue(ViewBoxProperty); }
            set { SetValue(ViewBoxProperty, value); }
        }

        private void OnViewBoxChanged()
        {
            // A ViewBox change does not rebuild the geometry. ActualViewBox is updated before the
            // path because the stroke thickness reads it.
            UpdateActualViewBox();
            UpdatePath();
        }

        /// <summary>
        /// Gets or sets the stroke thickness of an object's outline.
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            // The value is in default-size units and is scaled by the view box ratio; a negative
            // value draws as 0.
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that specifies how the object's outline is painted.
        /// </summary>
        public Brush StrokeBrush
        {
            get { return (Brush)GetValue(StrokeBrushProperty); }
            // The path binds to this brush; the change callback reapplies the path.
            set { SetValue(StrokeBrushProperty, value); }
        }
    }
}
