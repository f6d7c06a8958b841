using System.Windows;
using System.Windows.Media.Media3D;

namespace C1.WPF.DorviRo {
    /// <summary>
    /// Represents a cylinder plot element in a 3D cartesian chart.
    /// </summary>
    public class Cylinder3D : FrameworkElement3D, ISupportOrigin {
        #region ** fields

        /// <summary>
        /// Cylinders are clustered like bars, so cylinders from several series sit side by side at
        /// each point.
        /// </summary>
        protected override bool IsClustered {
            get { return true; }
        }
        #endregion

        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Cylinder3D"/> class.
        /// </summary>
        public Cylinder3D()
            : base(new CylindricShape3D()) {
        }
        #endregion
    }
}
