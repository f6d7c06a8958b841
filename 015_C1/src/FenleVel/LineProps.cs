using System;
using C1.Util.Licensing;

namespace C1.FenleVel
{
	/// <summary>
	/// Holds  drawing info about line.
	/// </summary>
	/// <remarks>
	/// In addition to adding of X1, Y1,X2, Y2 properties,
	/// this class differs from <see cref="LineDef"/> in that it contains
	/// dimensional units for corresponding props (Length instances instead of int).
	/// </remarks>
	public class LineProps : LinePropsBase
	{
		#region object model

		/// <summary>
		/// Initializes a new instance of the <see cref="T:LineProps"/> class.
		/// </summary>
		public LineProps()
		{
			// The default line runs from the shape's top-left corner to its bottom-right corner,
			// so it spans whatever size the shape gets.
			Points = new UnitPoint[] {
				new UnitPoint(Unit.Empty, Unit.Empty),
				new UnitPoint(new Unit(LengthRef.Predefined.SelfWidth), new Unit(LengthRef.Predefined.SelfHeight))
			};
		}
		/// <summary>
		/// Horizontal coordinate of the beginning of the line.
		/// </summary>
		public Unit X1
		{
			get { return Points[0].X; }
			set
			{
				// Only absolute, reference and expression lengths are accepted; CheckCoord is
				// called before the value is stored, so a rejected value leaves the point
				// unchanged.
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[0].X = value;
			}
		}

		/// <summary>
		/// Vertical coordinate of the beginning of the line.
		/// </summary>
		public Unit Y1
		{
			get { return Points[0].Y; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[0].Y = value;
			}
		}

		/// <summary>
		/// Horizontal coordinate of the ending of the line.
		/// </summary>
		public Unit X2
		{
			get { return Points[1].X; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[1].X = value;
			}
		}

		/// <summary>
		/// Vertical coordinate of the ending of the line.
		/// </summary>
		public Unit Y2
		{
			get { return Points[1].Y; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[1].Y = value;
			}
		}
        #endregion object model

		/// <summary>
		/// Shared by all four coordinate setters, so adding a length type here widens every one of
		/// them at once.
		/// </summary>
		static Type[] s_PossibleLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
	}
}
