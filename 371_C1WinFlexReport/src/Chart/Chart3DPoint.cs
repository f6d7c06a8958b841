/*
 * Stores one point in 3D space as three double coordinates. The public setters call
 * OnPropertyChanged only when a value actually changes. Deserialization and AssignFrom write the
 * fields directly and raise no notifications. Parent is managed by the owning points collection,
 * which sets it on insert and clears it on removal.
 */
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    ///<summary>
    /// Defines an object in 3D space.
    ///</summary>
    public class Chart3DPoint : ChartObject
    {
        private const string c_X = "X";
        private const string c_Y = "Y";
        private const string c_Z = "Z";

        /// <summary>
        /// All three defaults are zero. They feed the DefaultValue attributes, IsDefault and the
        /// serialization writer.
        /// </summary>
        private const double c_DefX = 0.0f;
        private const double c_DefY = 0.0f;
        private const double c_DefZ = 0.0f;

        private double _x;
        private double _y;
        private double _z;

        /// <summary>
        /// This is non-null while the point belongs to a collection. The collection refuses to
        /// insert a point whose Parent is already set, and it resets Parent to null on removal or
        /// clear.
        /// </summary>
        internal Chart3DPointsCollection Parent { get; set; }

        ///<summary>
        /// Gets or sets the value of the X-coordinate.
        ///</summary>
        [DefaultValue(c_DefX)]
        [C1Description(typeof(AttrStrings), "Chart3DPoint.X", "The X-coordinate of the point.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double X
        {
            get { return _x; } 
            set
            {
                // Equal values return early, so no notification is raised. NaN never equals
                // itself, so assigning NaN always notifies, even when X is already NaN.
                if (_x == value)
                    return;

                _x = value;
                OnPropertyChanged(c_X);
            }
        }
        ///<summary>
        /// Gets or sets the value of the Y-coordinate.
        ///</summary>
        [DefaultValue(c_DefY)]
        [C1Description(typeof(AttrStrings), "Chart3DPoint.Y", "The Y-coordinate of the point.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double Y
        {
            get { return _y; }
            set
            {
                if (_y == value)
                    return;

                _y = value;
                OnPropertyChanged(c_Y);
            }
        }
        ///<summary>
        /// Gets or sets the value of the Z-coordinate.
        ///</summary>
        [DefaultValue(c_DefZ)]
        [C1Description(typeof(AttrStrings), "Chart3DPoint.Z", "The Z-coordinate of the point.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double Z
        {
            get { return _z; }
            set
            {
                if (_z == value)
                    return;

                _z = value;
                OnPropertyChanged(c_Z);
            }
        }



        internal override bool IsDefault
        {
            get
            {
                // Each coordinate must equal zero exactly. A value of -0.0 compares equal to 0.0,
                // so it still counts as default.
                return base.IsDefault && _x == c_DefX && _y == c_DefY && _z == c_DefZ;
            }
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        class PropsTable : C1PropsTable<Chart3DPoint>
        {
            public PropsTable()
            {
                // The reader assigns the field directly, bypassing the setter. Loading therefore
                // raises no property-change notifications.
                RegisterProp(c_X,
                    (w, o) => w.WriteDouble(c_X, o._x, c_DefX),
                    (r, o) => o._x = r.ReadDouble());
                RegisterProp(c_Y,
                    (w, o) => w.WriteDouble(c_Y, o._y, c_DefY),
                    (r, o) => o._y = r.ReadDouble());
                RegisterProp(c_Z,
                    (w, o) => w.WriteDouble(c_Z, o._z, c_DefZ),
                    (r, o) => o._z = r.ReadDouble());
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This uses the current culture's number format. For example, it yields "X=1.5, Y=0,
            // Z=-2".
            return string.Format("X={0}, Y={1}, Z={2}", _x, _y, _z);
        }

        ///<summary>
        /// Copies an object.
        ///</summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // If the source is not a point, only the base part is copied.
            Chart3DPoint point = source as Chart3DPoint;
            if (point == null)
                return;

            // The fields are copied directly, so no change notifications fire. Parent is not
            // copied, so the target keeps its own collection membership.
            _x = point._x;
            _y = point._y;
            _z = point._z;
        }
    }
}
