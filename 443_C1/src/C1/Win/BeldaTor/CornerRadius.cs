namespace C1.Win.BeldaTor
{
	using System;
	using System.ComponentModel;

	using C1.Win.BeldaTor;
	using C1.Win.BeldaTor.Serialization;
	using DO = System.Diagnostics.DebuggerStepThroughAttribute;

	/// <summary>
	/// Specifies the radius of the rounded rectangle corners.
	/// </summary>
	[TypeConverter(typeof(CornerRadiusConverter))]
	public struct CornerRadius
	{
		/// <summary>
		/// Specifies rectangle without rounded corners.
		/// </summary>
		public static readonly CornerRadius Default = new CornerRadius();

		/// <summary>
		/// Each corner has separate horizontal and vertical radii. Default leaves all eight at 0,
		/// which means square corners.
		/// </summary>
		private double _topLeftX;
		private double _topLeftY;
		private double _topRightX;
		private double _topRightY;
		private double _bottomLeftX;
		private double _bottomLeftY;
		private double _bottomRightX;
		private double _bottomRightY;

		/// <summary>
		/// Initializes instance of the CornerRadius class using the same value for all corners.
		/// </summary>
		public CornerRadius(double all)
		{
			// The constructors store their arguments directly, so unlike the property setters they
			// do not reject negative radii.
			_topLeftX = _topLeftY = _topRightX = _topRightY = _bottomLeftX = _bottomLeftY = _bottomRightX = _bottomRightY = all;
		}

		/// <summary>
		/// Initializes instance of the CornerRadius class using the same value for all X (horizontal)
		/// and Y (vertical) radiuses of all corners.
		/// </summary>
		public CornerRadius(double allX, double allY)
		{
			_topLeftX = _topRightX = _bottomLeftX = _bottomRightX = allX;
			_topLeftY = _topRightY = _bottomLeftY = _bottomRightY = allY;
		}

		/// <summary>
		/// Initializes instance of the CornerRadius class using the specified values for corresposponding corners.
		/// </summary>
		public CornerRadius(double topLeftX, double topLeftY, double topRightX, double topRightY,
			double bottomLeftX, double bottomLeftY, double bottomRightX, double bottomRightY)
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

		/// <summary>
		/// Goes through the property setters, so a negative value throws ArgumentException. Corners
		/// set before the failing one keep their new value.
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
		/// Gets or sets the x-radius of the upper left corner.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.TopLeftX", "Specifies the x-radius of the upper left corner.")]
		public double TopLeftX
		{
			get { return _topLeftX; }
			set
			{
				// A negative radius is never allowed and throws ArgumentException, as in the other
				// seven setters; 0 gives a square corner on that side.
				if (value < 0)
					throw new ArgumentException();
				_topLeftX = value;
			}
		}

		/// <summary>
		/// Gets or sets the y-radius of the upper left corner.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.TopLeftY", "Specifies the y-radius of the upper left corner.")]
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
		/// Gets or sets the x-radius of the upper right corner.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.TopRightX", "Specifies the x-radius of the upper right corner.")]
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
		/// Gets or sets the y-radius of the upper right corner.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.TopRightY", "Specifies the y-radius of the upper right corner.")]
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
		/// Gets or sets the x-radius of the bottom right corner.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.BottomRightX", "Specifies the x-radius of the bottom right corner.")]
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
		/// Gets or sets the y-radius of the bottom right corner.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.BottomRightY", "Specifies the y-radius of the bottom right corner.")]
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
		/// Gets or sets the x-radius of the bottom left corner.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.BottomLeftX", "Specifies the x-radius of the bottom left corner.")]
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
		/// Gets or sets the y-radius of the bottom left corner.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.BottomLeftY", "Specifies the y-radius of the bottom left corner.")]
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
		/// Specifies a single radius value for all corners.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.All", "Specifies a single radius value for all corners.")]
		public double? All
		{
			get
			{
				double? x = AllX;
				double? y = AllY;
				// Gives one value only when all four X radii match, all four Y radii match, and
				// the two match each other; for example, X all 5 and Y all 5 gives 5, while X all
				// 5 and Y all 3 gives null.
				return x == y ? AllX : null;
			}
			set
			{
				// Setting null is ignored and leaves the radii as they are, so a mixed state that
				// reads back as null can be written back without harm.
				if (value != null)
				{
					SetAllX(value.Value);
					SetAllY(value.Value);
				}
			}
		}

		/// <summary>
		/// Specifies a single X radius value for all corners.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.AllX", "Specifies a single X radius value for all corners.")]
		public double? AllX
		{
			get
			{
				// Non-null only when all four X radii are equal; corners of 2, 2, 2 and 4 give
				// null.
				return TopLeftX == TopRightX &&
					TopLeftX == BottomLeftX &&
					TopLeftX == BottomRightX ? (double?)TopLeftX : null;
			}
			set
			{
				if (value != null)
				{
					SetAllX(value.Value);
				}
			}
		}

		/// <summary>
		/// Specifies a single Y radius value for all corners.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1.Win.Localization.C1Description(typeof(AttrStrings), "CornerRadius.AllY", "Specifies a single Y radius value for all corners.")]
		public double? AllY
		{
			get
			{
				// Non-null only when all four Y radii are equal, following the same rule as AllX.
				return TopLeftY == TopRightY &&
					TopLeftY == BottomLeftY &&
					TopLeftY == BottomRightY ? (double?)TopLeftY : null;
			}
			set
			{
				if (value != null)
				{
					SetAllY(value.Value);
				}
			}
		}

		/// <summary>
		/// Returns string representation of this object.
		/// </summary>
		public override string ToString()
		{
			// The text form comes from C1Serializer, the same helper used for saving, so any
			// format change affects both.
			return C1Serializer.CornerRadiusToString(this);
		}

	}
}
