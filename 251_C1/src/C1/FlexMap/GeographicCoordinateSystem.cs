/*
 * Represents longitude/latitude coordinates. Projecting and unprojecting go through a replaceable
 * projection, which is Mercator by default, while the limit bounds stay fixed at -180..180 by
 * -90..90. Replacing Projection raises ValueChanged, which C1FlexMap forwards as a coordinate
 * system update. Distance uses the haversine great-circle formula on a sphere with a radius of
 * 6378137 meters.
 */
using System;
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
    public class GeographicCoordinateSystem : ICoordinateSystem, IMapProjection
    {
        /// <summary>
        /// This is the default projection; ShouldSerializeProjection treats any MercatorProjection
        /// as the default.
        /// </summary>
        private IMapProjection _projection = new MercatorProjection();

        private static readonly Rect DefaultLimitBounds = Rect.FromLTRB(-180, -90, 180, 90);

        public event EventHandler<EventArgs> ValueChanged;
        
        /// <summary>
        /// Gets or sets the projection used for this coordinate system.
        /// </summary>
        [C1.Win.Map.Localization.C1Category("Misc")]
        [C1.Win.Map.Localization.C1Description("GeographicCoordinateSystem.Projection", "Gets or sets the projection used for this coordinate system.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(C1.Win.Map.Design.ProjectionConverter))]
        public IMapProjection Projection
        {
            get { return _projection; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _projection = value;
                OnValueChanged();
            }
        }

		private bool ShouldSerializeProjection()
		{
			return !(this._projection is MercatorProjection);
		}
		private void ResetProjection()
		{
            // Unlike the Projection setter, reset raises no ValueChanged.
            this._projection = new MercatorProjection();
		}

        /// <summary>
        /// Gets the limit bounds that this coordinate system supports.
        /// </summary>
        [C1.Win.Map.Localization.C1Category("Misc")]
        [C1.Win.Map.Localization.C1Description("GeographicCoordinateSystem.LimitBounds", "Gets the limit bounds that this coordinate system supports.")]
        [Browsable(false)]
        public Rect LimitBounds
        {
            // Always returns the same rectangle. C1FlexMap checks MinLong, MaxLong, MinLat and
            // MaxLat against it and uses it as the LimitArea fallback.
            get { return DefaultLimitBounds; }
        }

        public bool IsParallelCurved()
        {
            return _projection.IsParallelCurved();
        }

        public bool IsMeridianCurved()
        {
            return _projection.IsMeridianCurved();
        }

        public C1.Win.Interop.Point Project(C1.Win.Interop.Point longLat)
        {
            return _projection.Project(longLat);
        }

        public C1.Win.Interop.Point Unproject(C1.Win.Interop.Point point)
        {
            return _projection.Unproject(point);
        }
        internal bool IsDefaultProjection
        {
            get
            {
                // True when Projection is a MercatorProjection of any settings.
                return !ShouldSerializeProjection();
            }
        }

        public double Distance(C1.Win.Interop.Point longLat1, C1.Win.Interop.Point longLat2)
        {
            // Converts the degree differences to radians; X is longitude and Y is latitude.
            double dLat = (longLat2.Y - longLat1.Y) * (Math.PI / 180);
            double dLon = (longLat2.X - longLat1.X) * (Math.PI / 180);

            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(longLat1.Y * (Math.PI / 180)) * Math.Cos(longLat2.Y * (Math.PI / 180)) *
                Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Gives the central angle in radians. Example: (0,0) to (0,1) gives dLat of about
            // 0.017453, a of about 7.6e-5 and c of about 0.017453, so roughly 111319 meters.
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return 6378137.0 * c;
        }

        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}
