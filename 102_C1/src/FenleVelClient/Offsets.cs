/*
 * Stores four side lengths as Unit values, each with an expression string kept beside it, and
 * offers constructors that fill the sides from four strings, one string or one Unit. Because this
 * is a struct, every constructor must assign all eight fields, so each one sets the expressions to
 * null.
 */
namespace C1.FenleVelClient
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal struct Offsets : IOffsets
    {
        Unit _left, _top, _right, _bottom;
		private string _leftExpr;
		private string _topExpr;
		private string _rightExpr;
		private string _bottomExpr;

        public Offsets(string left, string top, string right, string bottom)
        {
            _left = new Unit(left);
            _top = new Unit(top);
            _right = new Unit(right);
            _bottom = new Unit(bottom);
			_leftExpr = null;
			_topExpr = null;
			_rightExpr = null;
			_bottomExpr = null;
        }

        /// <summary>
        /// Parses the string once and assigns that result to all four sides, rather than parsing it
        /// four times.
        /// </summary>
        public Offsets(string all)
        {
            _left = new Unit(all);
            _top = _left;
            _right = _left;
            _bottom = _left;
			_leftExpr = null;
			_topExpr = null;
			_rightExpr = null;
			_bottomExpr = null;
        }

        public Offsets(Unit all)
        {
            _left = all;
            _top = all;
            _right = all;
            _bottom = all;
			_leftExpr = null;
			_topExpr = null;
			_rightExpr = null;
			_bottomExpr = null;
        }

        public Unit Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public Unit Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public Unit Right
        {
            get { return _right; }
            set { _right = value; }
        }

        public Unit Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }

        /// <summary>
        /// This write-only shortcut assigns the same Unit to all four sides; it has no getter.
        /// </summary>
        public Unit All
        {
            set { _left = value; _top = value; _right = value; _bottom = value; }
        }

		/// <summary>
		/// The expression strings are independent of the Unit sides: setting Left does not change
		/// LeftExpr, and nothing here reads them.
		/// </summary>
		public string LeftExpr
		{
			get { return _leftExpr; }
			set { _leftExpr = value; }
		}

		public string TopExpr
		{
			get { return _topExpr; }
			set { _topExpr = value; }
		}

		public string RightExpr
		{
			get { return _rightExpr; }
			set { _rightExpr = value; }
		}

		public string BottomExpr
		{
			get { return _bottomExpr; }
			set { _bottomExpr = value; }
		}
    }
}
