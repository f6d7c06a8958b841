namespace C1.Win.Map
{
	using System.ComponentModel;
    using C1.Win.Map.Localization;
    using Design = C1.Win.Map.Design;

    /// <summary>
    /// Defines the view port limit of maximum and minimum coordinates in Map's coordinate system unit.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapViewportLimits : NotifyObject
    {
        #region Fields

        /// <summary>
        /// NaN means "no limit" on that side; any one limit set to a number makes HasLimits true.
        /// </summary>
        private double _minLong = double.NaN;
        private double _maxLong = double.NaN;
        private double _minLat = double.NaN;
        private double _maxLat = double.NaN;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the limit maximum X coordinate in coordinate system unit.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("MapViewportLimits.MaxLong", "Gets or sets the limit maximum X coordinate in coordinate system unit.")]
        [DefaultValue(double.NaN)]
        [TypeConverter(typeof(Design.AutoDoubleConverter))]
        [NotifyParentProperty(true)]
        public double MaxLong
        {
            get
            {
                return _maxLong;
            }
            set
            {
                // Because NaN never equals NaN, assigning NaN over a NaN value still raises a
                // change notification.
                if (_maxLong == value)
                    return;
                _maxLong = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the limit maximum Y coordinate in coordinate system unit.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("MapViewportLimits.MaxLat", "Gets or sets the limit maximum Y coordinate in coordinate system unit.")]
        [DefaultValue(double.NaN)]
        [TypeConverter(typeof(Design.AutoDoubleConverter))]
        [NotifyParentProperty(true)]
        public double MaxLat
        {
            get
            {
                return _maxLat;
            }
            set
            {
                if (_maxLat == value)
                    return;
                _maxLat = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the limit minimum X coordinate in coordinate system unit.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("MapViewportLimits.MinLong", "Gets or sets the limit minimum X coordinate in coordinate system unit.")]
        [TypeConverter(typeof(Design.AutoDoubleConverter))]
        [DefaultValue(double.NaN)]
        [NotifyParentProperty(true)]
        public double MinLong
        {
            get
            {
                return _minLong;
            }
            set
            {
                if (_minLong == value)
                    return;
                _minLong = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the limit minimum Y coordinate in coordinate system unit.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("MapViewportLimits.MinLat", "Gets or sets the limit minimum Y coordinate in coordinate system unit.")]
        [TypeConverter(typeof(Design.AutoDoubleConverter))]
        [DefaultValue(double.NaN)]
        [NotifyParentProperty(true)]
        public double MinLat
        {
            get
            {
                return _minLat;
            }
            set
            {
                if (_minLat == value)
                    return;
                _minLat = value;
                NotifyChanges();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True as soon as any single bound is a number; the bounds are not checked for min &lt;=
        /// max.
        /// </summary>
        internal bool HasLimits()
        {
            return !double.IsNaN(_maxLong) || !double.IsNaN(_minLong) || !double.IsNaN(_maxLat) || !double.IsNaN(_minLat);
        }

        /// <summary>
        /// Clears every bound without raising a notification; the caller is responsible for
        /// notifying.
        /// </summary>
        internal void ClearLimits()
        {
            _maxLong = _minLong = _maxLat = _minLat = double.NaN;
        }

        #endregion
    }
}
