using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Represents a <see cref="C1Icon"/> that draws an irregular shape defined by using the <see cref="Polygon"/> element.
    /// </summary>
    public class C1PolygonIcon : C1VectorIcon
    {
        /// <summary>
        /// Identifies the <see cref="IsClosed"/> bindable property.
        /// </summary>
        #region ** dependency property
        public static readonly BindableProperty IsClosedProperty = BindablePropertyEx.Register<C1PolygonIcon, bool>(
            nameof(IsClosed),
            true,
            (s, o, n) => s.UpdateGeometry());

        /// <summary>
        /// Identifies the <see cref="Points"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PointsProperty = BindablePropertyEx.Register<C1PolygonIcon, Point[]>(
            nameof(Points),
            null,
            (s, o, n) => s.UpdateGeometry());
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PolygonIcon"/> class.
        /// </summary>
        public C1PolygonIcon()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the points that make up this polygon path.
        /// </summary>
        [TypeConverter(typeof(C1PointArrayTypeConverter))]
        public Point[] Points
        {
            // Defaults to null, so an icon with no points set has no array at all, not an empty
            // one. Assigning a new array reruns UpdateGeometry. The type converter lets XAML give
            // the points as a string.
            get { return (Point[])GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shape is closed.
        /// </summary>
        public bool IsClosed
        {
            // Defaults to true. Star5 still sets it explicitly; changing it reruns UpdateGeometry.
            get { return (bool)GetValue(IsClosedProperty); }
            set { SetValue(IsClosedProperty, value); }
        }
    }
}
