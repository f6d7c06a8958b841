/*
 * Holds an immutable path point; the two-argument constructor marks it as not a curve.
 */
namespace C1.WPF.Word
{
	struct RtfPolyPath
	{
		public readonly float X, Y;
		public readonly bool Curve;

		public RtfPolyPath( float x, float y )
		{
			this.X = x;
			this.Y = y;
			this.Curve = false;
		}

		public RtfPolyPath( float x, float y, bool curve )
		{
			this.X = x;
			this.Y = y;
			this.Curve = curve;
		}
	}
}
