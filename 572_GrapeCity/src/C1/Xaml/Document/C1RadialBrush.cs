using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents <see cref="C1Brush"/> with radial gradient.
    /// </summary>
    public class C1RadialBrush : C1GradientBrush
    {
        /// <summary>
        /// The same value initializes _center and is passed to the writer as the default.
        /// </summary>
        private static readonly Point c_DefCenter = new Point(0.5, 0.5);
        private Point _center = c_DefCenter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1RadialBrush() { }

        #region Internal

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Hash code used to improve performance.
        /// </summary>
        public override int GetHashCodeInt()
        {
            // Combines the stops' hash with the center, so brushes that differ only in center
            // usually hash apart.
            return base.GetHashCodeInt() ^ _center.GetHashCode();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns pointer to new instance.
        /// </summary>
        /// <returns>new C1RadialBrush.</returns>
        public override VisualPrimitive CreateSame() { return new C1RadialBrush(); }

        /// <summary>
        /// Copies all the properties from the source object.
        /// </summary>
        /// <param name="source">The source object to copy the properties from.</param>
        public override void AssignFrom(VisualPrimitive source)
        {
            // Stops are copied from any gradient brush. The center is copied only from a radial
            // one.
            base.AssignFrom(source);
            var br = source as C1RadialBrush;
            if (br != null)
            {
                this._center = br._center;
            }
        }

        /// <summary>
        /// Determines whether two <see cref="C1RadialBrush"/> objects are the same.
        /// </summary>
        public override bool Compare(VisualPrimitive v)
        {
            C1RadialBrush brush = v as C1RadialBrush;
            // The center is checked first, and the stops are compared only if it matches.
            return brush != null && _center == brush._center && base.Compare(v);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the point of the first color definition for the radial gradient.
        /// </summary>
        public Point Center
        {
            get { return _center; }
            set
            {
                // Assigning an equal point raises no notification.
                if (_center == value)
                    return;

                _center = value;
                OnPropertyChanged("Color");
            }
        }

        /// <summary>
        /// Gets or sets the color at the first stop.
        /// </summary>
        public Color CenterColor
        {
            // This is an alias of Color1, so the same insert-or-replace rules apply.
            get { return Color1; }
            set { Color1 = value; }
        }

        /// <summary>
        /// Gets or sets the color at the last stop.
        /// </summary>
        public Color SurroundColor
        {
            // This is an alias of Color2, so the same append-or-replace rules apply.
            get { return Color2; }
            set { Color2 = value; }
        }
        #endregion

        #region IPropStorage

        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal class PropsTable : PropsTable<C1RadialBrush>
        {
            /// <summary>Name of the Center property.</summary>
            protected const string c_Center = "Center";
            /// <summary>
            /// The base constructor runs first and registers GradientStops. Center is then
            /// registered in addition to it.
            /// </summary>
            public PropsTable()
            {
                this.RegisterProp(PropsTable.c_Center, (w, o) => w.WritePoint(PropsTable.c_Center, o._center, c_DefCenter),
                                                       (r, o) => { o._center = r.ReadPoint(); });
            }
        }
        #endregion
    }
}
