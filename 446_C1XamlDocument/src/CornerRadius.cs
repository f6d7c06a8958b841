using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines a border radius on the corners of a rectangle in document units.
    /// </summary>
    public struct CornerRadius
    {
        /// <summary>
        /// Specifies the default CornerRadius.
        /// </summary>
        public static readonly CornerRadius Default = default(CornerRadius);

        /// <summary>
        /// Each corner has separate horizontal and vertical radii, so corners can be elliptical.
        /// The default value has every radius at zero.
        /// </summary>
        private double _topLeftX, _topLeftY, _topRightX, _topRightY, _bottomLeftX, _bottomLeftY, _bottomRightX, _bottomRightY;

        /// <summary>
        /// Initializes a new instance of CornerRadius with the same radius for each corner.
        /// </summary>
        /// <param name="all">The radius for each corner.</param>
        public CornerRadius(double all)
        {
            // The constructors write the fields directly and skip the property setters, so a
            // negative argument is stored without the ArgumentException that the setters throw.
            _bottomRightY = _bottomRightX = _bottomLeftY = _bottomLeftX = _topRightY = _topRightX = _topLeftY = _topLeftX = all;
        }

        /// <summary>
        /// Initializes a new instance of CornerRadius with the same radius defined for each corner separately.
        /// </summary>
        /// <param name="allX">The horizontal radius for each corner.</param>
        /// <param name="allY">The vertical radius for each corner.</param>
        public CornerRadius(double allX, double allY)
        {
            // Every corner gets the same ellipse. For example, (4, 2) gives each corner a
            // horizontal radius of 4 and a vertical radius of 2.
            _topLeftX = _topRightX = _bottomLeftX = _bottomRightX = allX;
            _topLeftY = _topRightY = _bottomLeftY = _bottomRightY = allY;
        }

        /// <summary>
        /// Initializes a new instance of CornerRadius with specified radius for each corner.
        /// </summary>
        /// <param name="topLeftX">The horizontal radius for the top-left corner.</param>
        /// <param name="topLeftY">The vertical radius for the top-left corner.</param>
        /// <param name="topRightX">The horizontal radius for the top-right corner.</param>
        /// <param name="topRightY">The vertical radius for the top-right corner.</param>
        /// <param name="bottomLeftX">The horizontal radius for the bottom-left corner.</param>
        /// <param name="bottomLeftY">The vertical radius for the bottom-left corner.</param>
        /// <param name="bottomRightX">The horizontal radius for the bottom-right corner.</param>
        /// <param name="bottomRightY">The vertical radius for the bottom-right corner.</param>
        public CornerRadius(double topLeftX, double topLeftY, double topRightX, double topRightY, double bottomLeftX, double bottomLeftY, double bottomRightX, double bottomRightY)
        {
            // Unlike the property setters, this constructor does not check for negative values.
            _topLeftX = topLeftX;
            _topLeftY = topLeftY;
            _topRightX = topRightX;
            _topRightY = topRightY;
            _bottomLeftX = bottomLeftX;
            _bottomLeftY = bottomLeftY;
            _bottomRightX = bottomRightX;
            _bottomRightY = bottomRightY;
        }

        /// <summary>
        /// This goes through the checked setters, so a negative value throws at TopLeftX before any
        /// field changes. A value that passes the first check passes the others, so the four
        /// corners are never left partly updated.
        /// </summary>
        private void SetAllX(double x)
        {
            TopLeftX = x;
            TopRightX = x;
            BottomLeftX = x;
            BottomRightX = x;
        }

        private void SetAllY(double y)
        {
            TopLeftY = y;
            TopRightY = y;
            BottomLeftY = y;
            BottomRightY = y;
        }

        /// <summary>
        /// Gets or sets the horizontal radius for the top-left corner.
        /// </summary>
        /// <exception cref="ArgumentException">Value is negative.</exception>
        [DefaultValue(0)]
        public double TopLeftX
        {
            get => _topLeftX;
            set
            {
                // Zero is allowed and means a square corner. NaN compares false here, so it is not
                // rejected.
                if (value < 0)
                {
                    throw new ArgumentException();
                }
                _topLeftX = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical radius for the top-left corner.
        /// </summary>
        /// <exception cref="ArgumentException">Value is negative.</exception>
        [DefaultValue(0)]
        public double TopLeftY
        {
            get => _topLeftY;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException();
                }
                _topLeftY = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal radius for the top-right corner.
        /// </summary>
        /// <exception cref="ArgumentException">Value is negative.</exception>
        [DefaultValue(0)]
        public double TopRightX
        {
            get => _topRightX;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException();
                }
                _topRightX = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical radius for the top-right corner.
        /// </summary>
        /// <exception cref="ArgumentException">Value is negative.</exception>
        [DefaultValue(0)]
        public double TopRightY
        {
            get => _topRightY;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException();
                }
                _topRightY = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal radius for the bottom-right corner.
        /// </summary>
        /// <exception cref="ArgumentException">Value is negative.</exception>
        [DefaultValue(0)]
        public double BottomRightX
        {
            get => _bottomRightX;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException();
                }
                _bottomRightX = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical radius for the bottom-right corner.
        /// </summary>
        /// <exception cref="ArgumentException">Value is negative.</exception>
        [DefaultValue(0)]
        public double BottomRightY
        {
            get => _bottomRightY;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException();
                }
                _bottomRightY = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal radius for the bottom-left corner.
        /// </summary>
        /// <exception cref="ArgumentException">Value is negative.</exception>
        [DefaultValue(0)]
        public double BottomLeftX
        {
            get => _bottomLeftX;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException();
                }
                _bottomLeftX = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical radius for the bottom-left corner.
        /// </summary>
        /// <exception cref="ArgumentException">Value is negative.</exception>
        [DefaultValue(0)]
        public double BottomLeftY
        {
            get => _bottomLeftY;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException();
                }
                _bottomLeftY = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius for all corners simultaneously.
        /// </summary>
        public double? All
        {
            // This returns a value only when every horizontal radius equals every vertical radius.
            // For example, (3, 3) gives 3, while (3, 2) gives null because AllX and AllY differ.
            // Two nulls compare equal in C#, but this case only returns null anyway.
            get => AllX == AllY ? AllX : null;
            set
            {
                // Assigning null does nothing. It does not reset the radii, so reading back null
                // does not mean a null was assigned.
                if (value.HasValue)
                {
                    SetAllX(value.Value);
                    SetAllY(value.Value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal radius for all corners simultaneously.
        /// </summary>
        public double? AllX
        {
            // Returns null as soon as any horizontal radius differs. NaN never equals itself, so a
            // NaN radius also gives null.
            get => TopLeftX == TopRightX && TopLeftX == BottomLeftX && TopLeftX == BottomRightX ? (double?)TopLeftX : null;
            set
            {
                if (value.HasValue)
                {
                    SetAllX(value.Value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the vertical radius for all corners simultaneously.
        /// </summary>
        public double? AllY
        {
            get => TopLeftY == TopRightY && TopLeftY == BottomLeftY && TopLeftY == BottomRightY ? (double?)TopLeftY : null;
            set
            {
                if (value.HasValue)
                {
                    SetAllY(value.Value);
                }
            }
        }

        /// <summary>
        /// Creates a string representation of this object.
        /// </summary>
        /// <returns>The string representation of this object.</returns>
        public override string ToString()
        {
            // The numbers are concatenated using the current culture's formatting, so the decimal
            // separator depends on the culture.
            return "{TopLeftX=" + TopLeftX + ", TopLeftY=" + TopLeftY + ", TopRightX=" + TopRightX + ", TopRightY=" + TopRightY + ", BottomLeftX=" + BottomLeftX + ", BottomLeftY=" + BottomLeftY + ", BottomRightX=" + BottomRightX + ", BottomRightY=" + BottomRightY + "}";
        }
    }
}
