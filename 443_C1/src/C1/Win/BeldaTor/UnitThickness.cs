using System.Windows.Forms;
namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Specifies four length values together.
	/// </summary>
	public struct UnitThickness
	{
		/// <summary>
		/// As a struct, a copy of the value is returned, so setting a side on a copy leaves the
		/// original unchanged.
		/// </summary>
		private Unit _left;
		private Unit _top;
		private Unit _right;
		private Unit _bottom;

		/// <summary>
		/// Gets an empty UnitThickness structure.
		/// </summary>
		public static readonly UnitThickness Empty = new UnitThickness(Unit.Zero, Unit.Zero, Unit.Zero, Unit.Zero);

		/// <summary>
		/// Creates new instance of UnitThickness.
		/// </summary>
		/// <param name="all">Units for all the sides.</param>
		public UnitThickness(Unit all)
		{
			// Every side gets the same value: UnitThickness(x) equals UnitThickness(x, x, x, x).
			_left = all;
			_top = all;
			_right = all;
			_bottom = all;
		}

		/// <summary>
		/// Creates new instance of UnitThickness, specifying units for each side.
		/// </summary>
		/// <param name="left">Left units.</param>
		/// <param name="top">Top units.</param>
		/// <param name="right">Right units.</param>
		/// <param name="bottom">Bottom units.</param>
		public UnitThickness(Unit left, Unit top, Unit right, Unit bottom)
		{
			// Order is left, top, right, bottom, which is not the top-first order some layout
			// systems use.
			_left = left;
			_top = top;
			_right = right;
			_bottom = bottom;
		}


		/// <summary>
		/// Gets or sets left units.
		/// </summary>
		public Unit Left
		{
			// Setters let a local copy be adjusted one side at a time before it is assigned back.
			get { return _left; }
			set { _left = value; }
		}

		/// <summary>
		/// Gets or sets top units.
		/// </summary>
		public Unit Top
		{
			get { return _top; }
			set { _top = value; }
		}

		/// <summary>
		/// Gets or sets right units.
		/// </summary>
		public Unit Right
		{
			get { return _right; }
			set { _right = value; }
		}

		/// <summary>
		/// Gets or sets bottom units.
		/// </summary>
		public Unit Bottom
		{
			get { return _bottom; }
			set { _bottom = value; }
		}
	}
}
