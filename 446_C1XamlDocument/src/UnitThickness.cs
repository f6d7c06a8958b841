/*
 * Holds four per-side Unit values in a mutable struct, filled all at once by the single-value
 * constructor or side by side; Empty has every side Unit.Zero.
 */
namespace C1.Xaml.Document
{
	public struct UnitThickness
	{
		private Unit _left;
		private Unit _top;
		private Unit _right;
		private Unit _bottom;

		/// <summary>
		/// As a value type, setting a side on a copy, such as one read from a property, leaves the
		/// source value unchanged.
		/// </summary>
		public static readonly UnitThickness Empty = new UnitThickness(Unit.Zero, Unit.Zero, Unit.Zero, Unit.Zero);

		public UnitThickness(Unit all)
		{
			_left = all;
			_top = all;
			_right = all;
			_bottom = all;
		}

		public UnitThickness(Unit left, Unit top, Unit right, Unit bottom)
		{
			_left = left;
			_top = top;
			_right = right;
			_bottom = bottom;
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
	}
}
