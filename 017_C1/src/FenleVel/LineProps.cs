using System;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
	/// <summary>
	/// Describes line geometry in a render document.
	/// </summary>
	public class LineProps : LinePropsBase
	{
		#region ** fields

		/// <summary>
		/// Only absolute, reference and expression lengths are accepted for line endpoints.
		/// </summary>
		private static Type[] s_PossibleLengthTypes = new Type[]{typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp)};

		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="LineProps"/> class.
		/// </summary>
		public LineProps()
		{
			// The default line runs from the top-left corner of its own box to the bottom-right
			// corner.
			UnitPoint[] points = new UnitPoint[2];
			points[0] = new UnitPoint(Unit.Empty, Unit.Empty);
			points[1] = new UnitPoint(new Unit(LengthRef.Predefined.SelfWidth), new Unit(LengthRef.Predefined.SelfHeight));
			Points = points;
		}

		#endregion //** ctor

		#region Simple points properties
		/// <summary>
		/// Gets or sets the X coordinate of the first point of the line.
		/// </summary>
		public Unit X1
		{
			get
			{
				return Points[0].X;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				// Points[0] and Points[1] always exist here because the constructor sets exactly
				// two points.
				Points[0].X = value;
			}
		}

		/// <summary>
		/// Gets or sets the Y coordinate of the first point of the line.
		/// </summary>
		public Unit Y1
		{
			get
			{
				return Points[0].Y;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[0].Y = value;
			}
		}

		/// <summary>
		/// Gets or sets the X coordinate of the second point of the line.
		/// </summary>
		public Unit X2
		{
			get
			{
				return Points[1].X;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[1].X = value;
			}
		}

		/// <summary>
		/// Gets or sets the Y coordinate of the second point of the line.
		/// </summary>
		public Unit Y2
		{
			get
			{
				return Points[1].Y;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[1].Y = value;
			}
		}
		#endregion

	}
}
