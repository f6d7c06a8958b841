using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace C1.WPF.DorviRo
{
    /// <summary>
    /// Represents a sphere plot element in a 3D cartesian chart.
    /// </summary>
    public class Sphere3D : FrameworkElement3D {
        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Sphere3D"/> class.
        /// </summary>
        public Sphere3D()
            : base(new SphericalShape3D()) {
            ((Shape3D)Geometry).Style = PlotStyle.Point;
        }
        #endregion
    }
}
