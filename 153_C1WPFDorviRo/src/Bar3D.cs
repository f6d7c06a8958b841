using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace C1.WPF.DorviRo
{
    /// <summary>
    /// Represents a bar plot element in a 3D cartesian chart.
    /// </summary>
    public class Bar3D : FrameworkElement3D, ISupportOrigin {
        #region ** fields

        /// <summary>
        /// Identifies <see cref="EdgeSmoothing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EdgeSmoothingProperty =
            DependencyProperty.Register("EdgeSmoothing",
            typeof(double),
            typeof(Bar3D),
            new PropertyMetadata(0.2, OnEdgeSmoothingChanged));

        /// <summary>
        /// Returning true marks bars as clustered, so bars of different series are grouped side by
        /// side rather than drawn at the same position.
        /// </summary>
        protected override bool IsClustered {
            get { return true; }
        }
        #endregion

        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Bar3D"/> class.
        /// </summary>
        public Bar3D()
            : base(new BarShape3D()) {
        }
        #endregion

        /// <summary>
        /// Copies the new value onto the BarShape3D geometry created in the constructor. The cast
        /// holds only while the base class keeps that shape as Geometry.
        /// </summary>
        private static void OnEdgeSmoothingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            Bar3D d = (Bar3D)obj;
            ((BarShape3D)d.Geometry).EdgeSmoothing = d.EdgeSmoothing;
        }

        /// <summary>
        /// Gets or sets the smoothing of the bar edges.
        /// </summary>
        public double EdgeSmoothing {
            // The default of 0.2 comes from the property metadata. Because the callback fires only
            // on change, that default is never pushed to the shape through this path.
            get { return (double)GetValue(EdgeSmoothingProperty); }
            set { SetValue(EdgeSmoothingProperty, value); }
        }
    }
}
