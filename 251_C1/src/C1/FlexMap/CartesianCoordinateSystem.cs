/*
 * Treats coordinates as a flat plane and maps them into a logical space of 0 to 1 per axis by
 * scaling against a bounds rectangle. Project and Unproject both read EffectiveBounds.
 * EffectiveBounds picks the internally set actual bounds first, then LimitBounds, then a default
 * spanning -180..180 by -90..90. Distance is the straight-line length multiplied by the unit's
 * meters per unit. Changing Unit raises ValueChanged, so a listening map can refresh.
 */
using System;
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
    public class CartesianCoordinateSystem : ICoordinateSystem, IMapProjection
    {
        /// <summary>
        /// Empty means unset, and EffectiveBounds then falls through to the default rectangle.
        /// </summary>
        private Rect _limitBounds = Rect.Empty;

        private static readonly Rect
            DefaultLimitBounds = new Rect(-180, -90, 360, 180);

        /// <summary>
        /// Set only through EffectiveBounds; when not empty it outranks LimitBounds.
        /// </summary>
        private Rect _actualLimitBounds = Rect.Empty;

        private IMapUnit _projectionUnit = MapUnit.Meter;

        public event EventHandler<EventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the limit bounds that this coordinate system supports.
        /// </summary>
        [C1.Win.Map.Localization.C1Category("Misc")]
        [C1.Win.Map.Localization.C1Description("CartesianCoordinateSystem.LimitBounds", "Gets or sets the limit bounds that this coordinate system supports.")]
        public Rect LimitBounds
        {
            get
            {
                return _limitBounds;
            }

            set
            {
                // Unlike the Unit setter, assigning bounds here raises no ValueChanged.
                _limitBounds = value;
            }
        }
        /// <summary>
        /// These are the designer's serialization pair: bounds are written only when set, and reset
        /// returns them to Empty.
        /// </summary>
        private bool ShouldSerializeLimitBounds()
        {
            return !this._limitBounds.IsEmpty;
        }
        private void ResetLimitBounds()
        {
            this._limitBounds = Rect.Empty;
        }

        internal Rect EffectiveBounds
        {
            get
            {
                if (_actualLimitBounds.IsEmpty == false)
                {
                    return _actualLimitBounds;
                }

                if (_limitBounds.IsEmpty == false)
                {
                    return _limitBounds;
                }

                return DefaultLimitBounds;
            }

            set
            {
                _actualLimitBounds = value;
            }
        }

        /// <summary>
        /// Gets or sets the unit used by this coordinate system.
        /// </summary>
        [C1.Win.Map.Localization.C1Category("Misc")]
        [C1.Win.Map.Localization.C1Description("CartesianCoordinateSystem.Unit", "Gets or sets the unit used by this coordinate system.")]
        [TypeConverter(typeof(C1.Win.Map.Design.MapUnitConverter))]
        public IMapUnit Unit
        {
            get
            {
                return this._projectionUnit;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                this._projectionUnit = value;
                OnValueChanged();
            }
        }

        private bool ShouldSerializeUnit()
        {
            // Compared by reference with the shared Meter instance, so only a different unit
            // object gets serialized.
            return this._projectionUnit != MapUnit.Meter;
        }
        private void ResetUnit()
        {
            this._projectionUnit = MapUnit.Meter;
        }

        public double Distance(C1.Win.Interop.Point longLat1, C1.Win.Interop.Point longLat2)
        {
            // Example: (0,0) to (3,4) with Kilometer gives 5 * 1000 = 5000 meters, and with the
            // default Meter it gives 5.
            var dx = (longLat1.X - longLat2.X);
            var dy = (longLat1.Y - longLat2.Y);
            var distance = Math.Sqrt(dx * dx + dy * dy) * Unit.MetersPerUnit;
            return distance;
        }

        public bool IsParallelCurved()
        {
            // Both curve tests return false, so parallels and meridians stay straight lines in
            // this system.
            return false;
        }

        public bool IsMeridianCurved()
        {
            return false;
        }

        public C1.Win.Interop.Point Project(C1.Win.Interop.Point longLat)
        {
            Rect bounds = this.EffectiveBounds;
            // Maps the bounds onto 0..1 per axis. For example, with the default bounds, X 0 gives
            // (0 - (-180)) / 360 = 0.5. Points below the bounds give negative values.
            double x = (longLat.X - bounds.X) / bounds.Width;
            // If the bounds have zero width or height, these divisions produce infinity or NaN.
            double y = (longLat.Y - bounds.Y) / bounds.Height;

            return new C1.Win.Interop.Point(x, y);
        }

        /// <summary>
        /// Logical values outside 0..1 map to points outside the bounds, and nothing here clamps
        /// them.
        /// </summary>
        public C1.Win.Interop.Point Unproject(C1.Win.Interop.Point point)
        {
            Rect bounds = this.EffectiveBounds;

            // Inverse of Project. For example, 0.5 gives -180 + 360 * 0.5 = 0.
            double x = bounds.X + bounds.Width * point.X;
            double y = bounds.Y + bounds.Height * point.Y;

            return new C1.Win.Interop.Point(x, y);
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
