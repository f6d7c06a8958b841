using System;
using System.ComponentModel;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies different types of styles for corners.
    /// </summary>
    public struct CornerRadius
    {
        /// <summary>
        /// Sets all corners to zero radius.
        /// </summary>
        public static readonly CornerRadius Default;

        double _topLeftX;
        double _topLeftY;
        double _topRightX;
        double _topRightY;
        double _bottomLeftX;
        double _bottomLeftY;
        double _bottomRightX;
        double _bottomRightY;

        /// <summary>
        /// Initializes a new instance of the <see cref="CornerRadius"/> with same round level for each corner.
        /// </summary>
        /// <param name="all">Round level for all corners.</param>
        public CornerRadius(double all)
        {
            // The constructors write the fields directly, so they skip the non-negative check that
            // the property setters apply.
            this._topLeftX = this._topLeftY = this._topRightX = this._topRightY = this._bottomLeftX = this._bottomLeftY = this._bottomRightX = this._bottomRightY = all;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CornerRadius"/> with same round level for the x and y corners.
        /// </summary>
        /// <param name="allX">Round level for the x corners.</param>
        /// <param name="allY">Round level for the y corners.</param>
        public CornerRadius(double allX, double allY)
        {
            this._topLeftX = this._topRightX = this._bottomLeftX = this._bottomRightX = allX;
            this._topLeftY = this._topRightY = this._bottomLeftY = this._bottomRightY = allY;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CornerRadius"/> with round level specified for each corner.
        /// </summary>
        /// <param name="topLeftX">Round level for top-left corner on x.</param>
        /// <param name="topLeftY">Round level for top-left corner on y.</param>
        /// <param name="topRightX">Round level for top-right corner on x.</param>
        /// <param name="topRightY">Round level for top-right corner on y.</param>
        /// <param name="bottomLeftX">Round level for bottom-left corner on x.</param>
        /// <param name="bottomLeftY">Round level for bottom-left corner on y.</param>
        /// <param name="bottomRightX">Round level for bottom-right corner on x.</param>
        /// <param name="bottomRightY">Round level for bottom-right corner on y.</param>
        public CornerRadius(double topLeftX, double topLeftY, double topRightX, double topRightY, double bottomLeftX, double bottomLeftY, double bottomRightX, double bottomRightY)
        {
            _topLeftX = topLeftX;
            _topLeftY = topLeftY;
            _topRightX = topRightX;
            _topRightY = topRightY;
            _bottomLeftX = bottomLeftX;
            _bottomLeftY = bottomLeftY;
            _bottomRightX = bottomRightX;
            _bottomRightY = bottomRightY;
        }

        // Sets all radius on x to the specified value.
        void SetAllX(double x)
        {
            // This goes through the property setters. A negative value throws at the first corner,
            // before any corner changes.
            TopLeftX = TopRightX = BottomLeftX = BottomRightX = x;
        }

        // Sets all radius on y to the specified value.
        void SetAllY(double y)
        {
            TopLeftY = TopRightY = BottomLeftY = BottomRightY = y;
        }

        /// <summary>
        /// Gets or sets the radius of the top-left corner on x.
        /// </summary>
        [DefaultValue(0)]
        public double TopLeftX
        {
            get { return _topLeftX; }
            set
            {
                // Negative radii are rejected. Zero means a square corner.
                if (value < 0)
                    throw new ArgumentException();
                _topLeftX = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the top-left corner on y.
        /// </summary>
        [DefaultValue(0)]
        public double TopLeftY
        {
            get { return _topLeftY; }
            set
            {
                if (value < 0)
                    throw new ArgumentException();
                _topLeftY = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the top-right corner on x.
        /// </summary>
        [DefaultValue(0)]
        public double TopRightX
        {
            get { return _topRightX; }
            set
            {
                if (value < 0)
                    throw new ArgumentException();
                _topRightX = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the top-right corner on y.
        /// </summary>
        [DefaultValue(0)]
        public double TopRightY
        {
            get { return _topRightY; }
            set
            {
                if (value < 0)
                    throw new ArgumentException();
                _topRightY = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the bottom-right corner on x.
        /// </summary>
        [DefaultValue(0)]
        public double BottomRightX
        {
            get { return _bottomRightX; }
            set
            {
                if (value < 0)
                    throw new ArgumentException();
                _bottomRightX = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the bottom-right corner on y.
        /// </summary>
        [DefaultValue(0)]
        public double BottomRightY
        {
            get { return _bottomRightY; }
            set
            {
                if (value < 0)
                    throw new ArgumentException();
                _bottomRightY = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the bottom-left corner on x.
        /// </summary>
        [DefaultValue(0)]
        public double BottomLeftX
        {
            get { return _bottomLeftX; }
            set
            {
                if (value < 0)
                    throw new ArgumentException();
                _bottomLeftX = value;
            }
        }

        /// <summary>
        /// Gets or sets the radius of the bottom-left corner on y.
        /// </summary>
        [DefaultValue(0)]
        public double BottomLeftY
        {
            get { return _bottomLeftY; }
            set
            {
                if (value < 0)
                    throw new ArgumentException();
                _bottomLeftY = value;
            }
        }

        /// <summary>
        ///  Gets or sets the value which indicates the round level for all corners.
        /// </summary>
        public double? All
        {
            // Non-null only when all eight radii agree. If either axis varies, AllX or AllY is
            // null and the comparison yields null.
            get { return AllX == AllY ? AllX : (double?)null; }
            set
            {
                // Assigning null is ignored and leaves the current radii unchanged.
                if (value.HasValue)
                {
                    SetAllX(value.Value);
                    SetAllY(value.Value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value which indicates the round level for the x corners.
        /// </summary>
        public double? AllX
        {
            get
            {
                // Returns null as soon as any of the four x radii differs from the top-left one.
                if (TopLeftX != TopRightX ||
                    TopLeftX != BottomLeftX ||
                    TopLeftX != BottomRightX)
                    return null;
                return TopLeftX;
            }
            set
            {
                if (value.HasValue)
                    SetAllX(value.Value);
            }
        }

        /// <summary>
        /// Gets or sets the value which indicates the round level for the y corners.
        /// </summary>
        public double? AllY
        {
            get
            {
                if (TopLeftY != TopRightY ||
                    TopLeftY != BottomLeftY ||
                    TopLeftY != BottomRightY)
                    return null;
                return TopLeftY;
            }
            set
            {
                if (value.HasValue)
                    SetAllY(value.Value);
            }
        }

        /// <summary>
        /// A string representation of corner radius.
        /// </summary>
        public override string ToString()
        {
            // The text format is defined by the serializer, so it matches the serialized form.
            return C1Serializer.CornerRadiusToString(this);
        }
    }
}
