namespace C1.FenleVel
{
	/// <summary>
	/// Defines the offsets from each edge to the source rectangle.
	/// </summary>
	public struct Offsets : IOffsets
	{
		/// <summary>
		/// Each edge holds a Unit value. Formula text, when set, is kept apart from it.
		/// </summary>
		Unit _left, _top, _right, _bottom;

		string _leftExpr;
		string _topExpr;
		string _rightExpr;
		string _bottomExpr;

		#region Constructors
		/// <summary>
		/// Each string is parsed by Unit.
		/// </summary>
		public Offsets(string left, string top, string right, string bottom)
		{
			_left   = new Unit(left);
			_top    = new Unit(top);
			_right  = new Unit(right);
			_bottom = new Unit(bottom);
			_leftExpr   = null;
			_topExpr    = null;
			_rightExpr  = null;
			_bottomExpr = null;
		}

		/// <summary>
		/// The string is parsed once and the result is copied to all four edges.
		/// </summary>
		public Offsets(string all)
		{
			_left = new Unit(all);
			_top = _left;
			_right = _left;
			_bottom = _left;
			_leftExpr   = null;
			_topExpr    = null;
			_rightExpr  = null;
			_bottomExpr = null;
		}

		public Offsets(Unit all)
		{
			_left   = all;
			_top    = all;
			_right  = all;
			_bottom = all;
			_leftExpr   = null;
			_topExpr    = null;
			_rightExpr  = null;
			_bottomExpr = null;
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets the value describing the left offset as the <see cref="C1.FenleVel.Unit"/>.
		/// </summary>
		public Unit Left
		{
			get { return _left; }
			set { _left = value; }
		}
		/// <summary>
		/// Gets or sets the value describing the top offset as the <see cref="C1.FenleVel.Unit"/>.
		/// </summary>
		public Unit Top
		{
			get { return _top; }
			set { _top = value; }
		}
		/// <summary>
		/// Gets or sets the value describing the right offset as the <see cref="C1.FenleVel.Unit"/>.
		/// </summary>
		public Unit Right
		{
			get { return _right; }
			set { _right = value; }
		}
		/// <summary>
		/// Gets or sets the value describing the bottom offset as the <see cref="C1.FenleVel.Unit"/>.
		/// </summary>
		public Unit Bottom
		{
			get { return _bottom; }
			set { _bottom = value; }
		}
		/// <summary>
		/// Sets the value describing the all offsets by one value as the <see cref="C1.FenleVel.Unit"/>.
		/// </summary>
		public Unit All
		{
			set
			{
				_left   = value;
				_top    = value;
				_right  = value;
				_bottom = value;
			}
		}

		/// <summary>
		/// Gets or sets the Offsets LeftExpr expression.
		/// </summary>
		public string LeftExpr
		{
			get { return _leftExpr; }
			set { _leftExpr = value; }
		}
		/// <summary>
		/// Gets or sets the Offsets TopExpr expression.
		/// </summary>
		public string TopExpr
		{
			get { return _topExpr; }
			set { _topExpr = value; }
		}
		/// <summary>
		/// Gets or sets the Offsets RightExpr expression.
		/// </summary>
		public string RightExpr
		{
			get { return _rightExpr; }
			set { _rightExpr = value; }
		}
		/// <summary>
		/// Gets or sets the Offsets BottomExpr expression.
		/// </summary>
		public string BottomExpr
		{
			get { return _bottomExpr; }
			set { _bottomExpr = value; }
		}
		#endregion
	}
}
