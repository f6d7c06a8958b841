namespace DorviRo
{
    /// <summary>
    /// User-defined length in XAML grid cell units.
    /// </summary>
    public class GridLength
    {
        private double _value;
        private GridUnitType _unitType;

        internal GridLength(double value, GridUnitType unit)
        {
            _value = value;
            _unitType = unit;
        }
        /// <summary>
        /// Unparsable star text gives 1*, and other unparsable text gives Auto with value 1; null
        /// or empty leaves Pixel 0 only if Pixel is the enum default.
        /// </summary>
        internal GridLength(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                // DorviRo length representations: 
                // 1*, 2*, 1.5*, *         : Star
                // 100, 100.0($ suffix)    : Pixel
                // Auto, ""($ prefix)      : Auto
                if (s.IndexOf('*') >= 0)
                {
                    this._unitType = GridUnitType.Star;
                    // "*" parses as empty and falls back to 1.0; "2.5*" gives 2.5.
                    s = s.Replace("*", "");
                    // TryParse uses the invariant culture, so the decimal separator is always a dot
                    // regardless of the user's locale.
                    if (!double.TryParse(s, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out _value))
                        _value = 1.0;
                }
                else
                {
                    this._unitType = GridUnitType.Pixel;
                    if (!double.TryParse(s, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out _value))
                    {
                        this._unitType = GridUnitType.Auto;
                        _value = 1.0;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of a GridLength structure, expressed in grid cell units.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets the type of the unit for the associated <see cref="Value"/> property.
        /// </summary>
        public GridUnitType UnitType
        {
            get { return _unitType; }
            set { _unitType = value; }
        }

        /// <summary>
        /// Returns true if this object was demanded '*' type size definition
        /// </summary>
        public bool IsStar
        {
            get { return this._unitType == GridUnitType.Star; }
        }
        /// <summary>
        /// Returns true if this object was demanded absolute size in pixels.
        /// </summary>
        public bool IsAbsolute
        {
            get { return this._unitType == GridUnitType.Pixel; }
        }
        /// <summary>
        /// Returns true if this object was demanded automatic size defined by content.
        /// </summary>
        public bool IsAuto
        {
            get { return this._unitType == GridUnitType.Auto; }
        }
    }
}
