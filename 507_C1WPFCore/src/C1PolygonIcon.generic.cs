using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using C1.Util.Licensing;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Displays an icon from a polygon or polyline shape.
    /// </summary>
    [C1Control]
    public partial class C1PolygonIcon : C1VectorIcon
    {
        /// <summary>
        /// Identifies the <see cref="Points"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyPropertyEx.Register<C1PolygonIcon, Point[]>(
                nameof(Points),
                null,
                null,
                (c, o, n) => { c.UpdateGeometry(); });

        /// <summary>
        /// Identifies the <see cref="IsClosed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsClosedProperty =
            DependencyPropertyEx.Register<C1PolygonIcon, bool>(
                nameof(IsClosed),
                true,
                null,
                (c, o, n) => { c.UpdateGeometry(); });

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Initializes the <see cref="C1PolygonIcon"/> class.
        /// </summary>
        static C1PolygonIcon()
        {
            // Style lookup uses the default style keyed by this type rather than by the vector
            // base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1PolygonIcon), new FrameworkPropertyMetadata(typeof(C1PolygonIcon)));
        }

        /// <summary>
        /// The polygon points.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateGeometry))]
        [TypeConverter(typeof(PointArrayTypeConverter))]
        private Point[] _points;

        /// <summary>
        /// The default of true matches the registered default, so a new icon draws a closed
        /// polygon.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateGeometry))]
        private bool _isClosed = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PolygonIcon "/> class.
        /// </summary>
        public C1PolygonIcon()
        {
            // The licence check runs on every construction, including copies made by Clone.
            LicenseHelper.Validate(typeof(C1PolygonIcon), this);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            var _ = IsUIInitialized;
            // The base class fetches the path and builds the polygon geometry.
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1PolygonIcon" />.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing && IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }
            // The base class finalizes the path UI.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the collection of <see cref="Point"/> that defines the shape of <see cref="C1PolygonIcon"/>.
        /// </summary>
        [TypeConverter(typeof(PointArrayTypeConverter))]
        public Point[] Points
        {
            get { return (Point[])GetValue(PointsProperty); }
            // The geometry is rebuilt only when a different array is assigned. Changing elements
            // of the current array in place does not redraw.
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>
        /// Gets or sets value indicating whether the polygon is closed.
        /// </summary>
        public bool IsClosed
        {
            get { return (bool)GetValue(IsClosedProperty); }
            // Toggling rebuilds the geometry. A closed polygon also gains a final edge back to the
            // first point.
            set { SetValue(IsClosedProperty, value); }
        }

        protected override C1Icon CloneOverride()
        {
            // Returns the typed copy, so C1Icon.Clone on a polygon icon yields a polygon icon.
            return Clone();
        }
    }
}
