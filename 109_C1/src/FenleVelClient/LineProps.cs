/*
 * Describes a straight line by two end points kept in the base's Points array, with index 0
 * holding X1/Y1 and index 1 holding X2/Y2. Each setter passes the value's AsUnit to the base check
 * o against the three length types listed here before storing it.
 */
using System; using System.Xml; 
namespace C1.FenleVelClient
{
	internal class LineProps : LinePropsBase {
		private static Type[] supportedLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
		
				/// <summary>
				/// Both points are created up front with empty units, so the four accessors can
				/// index Points[0] and Points[1] with no null or length check.
				/// </summary>
				public LineProps()
		{
			UnitPoint[] points;
			
			points = new UnitPoint[ 2 ];
			points[ 0 ] = new UnitPoint( Unit.Empty, Unit.Empty );
			points[ 1 ] = new UnitPoint( Unit.Empty, Unit.Empty );
			Points = points;
		}
		
				public Unit X1 {
			get {
				return Points[ 0 ].X;
			}
			set {
				o( value.AsUnit, supportedLengthTypes );
				Points[ 0 ].X = value;
			}
		}

				public Unit Y1 {
			get {
				return Points[ 0 ].Y;
			}
			set {
				o( value.AsUnit, supportedLengthTypes );
				Points[ 0 ].Y = value;
			}
		}

				public Unit X2 {
			get {
				return Points[ 1 ].X;
			}
			set {
				o( value.AsUnit, supportedLengthTypes );
				Points[ 1 ].X = value;
			}
		}

				public Unit Y2 {
			get {
				return Points[ 1 ].Y;
			}
			set {
				o( value.AsUnit, supportedLengthTypes );
				Points[ 1 ].Y = value;
			}
		}
	}
}
