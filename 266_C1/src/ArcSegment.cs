/*
 * Converts an elliptical arc, given by its end points, two radii, a rotation in degrees and two
 * flags, into cubic Bézier curves appended to a GraphicsPath. AddToPath finds the ellipse centre
 * in a frame turned by the rotation, enlarging the radii when they cannot span the end points. It
 * then uses GetAngle to measure the start angle and the sweep, and splits the sweep into pieces of
 * at most 90 degrees, drawing each piece as one Bézier.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArcSegment : PathCommand
{
	#region fields

	/// <summary>
	/// Multiplier from degrees to radians, because RotationAngle is kept in degrees.
	/// </summary>
	const double Radian = Math.PI / 180;
	const double DoublePi = Math.PI * 2;

	double _radiusX;
	double _radiusY;
	double _rotationAngle;

	/// <summary>
	/// _sweep holds the Large/Small value that the constructor receives as arcSize, and _largeArc
	/// holds the Clockwise/Counterclockwise value it receives as sweepDirection.
	/// </summary>
	OptionFlags _sweep;
	PermissionFlags _largeArc;

	#endregion

	#region public

	public double RadiusX
	{
		get { return _radiusX; }
		set { _radiusX = value; }
	}

	public double RadiusY
	{
		get { return _radiusY; }
		set { _radiusY = value; }
	}

	public double RotationAngle
	{
		get { return _rotationAngle; }
		set { _rotationAngle = value; }
	}
	public PermissionFlags LargeArc
	{
		get { return _largeArc; }
		set { _largeArc = value; }
	}

	public OptionFlags Sweep
	{
		get { return _sweep; }
		set { _sweep = value; }
	}

	public ArcSegment(PointF startPoint, double radiusX, double radiusY, double rotationAngle, OptionFlags arcSize,
		PermissionFlags sweepDirection, PointF endPoint)
		: base(startPoint, endPoint)
	{
		// Negative radii are stored as their magnitudes, so the rest of the class can rely on both
		// radii being zero or more.
		RadiusX = Math.Abs(radiusX);
		RadiusY = Math.Abs(radiusY);
		RotationAngle = rotationAngle;
		LargeArc = sweepDirection;
		Sweep = arcSize;
	}

	/// <summary>
	/// Returns the counterclockwise angle from vector a to vector b, in the range 0 to 2π. For
	/// example, a=(1,0) and b=(0,1) give π/2, while a=(0,1) and b=(1,0) give 3π/2.
	/// </summary>
	static double GetAngle(double xa, double ya, double xb, double yb)
	{
		double fStart = Math.Atan2(ya, xa);
		double fEnd = Math.Atan2(yb, xb);

		if (fEnd >= fStart)
			return fEnd - fStart;
		else
			return DoublePi - (fStart - fEnd);
	}

	public override void AddToPath(GraphicsPath gp)
	{
		// Coinciding end points leave nothing to draw, so the path is not changed.
		if (StartPoint == EndPoint)
		{
			return;
		}

		// When either radius is zero, the arc becomes a straight line.
		if (RadiusX == 0 || RadiusY == 0)
		{
			gp.AddLine(StartPoint, EndPoint);
			return;
		}

		// Rotates half of the chord into the ellipse's own axes, so that x1dash and y1dash are the
		// start point relative to the chord midpoint.
		double sinphi = Math.Sin(RotationAngle * Radian);
		double cosphi = Math.Cos(RotationAngle * Radian);
		double x1dash = cosphi * (StartPoint.X - EndPoint.X) / 2.0 + sinphi * (StartPoint.Y - EndPoint.Y) / 2.0;
		double y1dash = -sinphi * (StartPoint.X - EndPoint.X) / 2.0 + cosphi * (StartPoint.Y - EndPoint.Y) / 2.0;

		double ca;
		double rax = RadiusX;
		double rby = RadiusY;
		double temp;

		// temp is negative exactly when the point (x1dash, y1dash) lies outside the ellipse, which
		// means the radii are too small to join the two end points.
		temp = RadiusX * RadiusX * RadiusY * RadiusY - RadiusX * RadiusX * y1dash * y1dash - RadiusY * RadiusY * x1dash * x1dash;
		// Both radii are scaled by the same factor until the ellipse just fits, and the centre
		// falls on the chord midpoint (ca = 0). Example: from (0,0) to (10,0) with both radii 1
		// gives x1dash=-5, temp=-24, s=5, so the radii become 5 and the centre is (5,0).
		if (temp < 0)
		{
			float s = (float)Math.Sqrt(1 - temp / (RadiusX * RadiusX * RadiusY * RadiusY));
			rax = rax * s;
			rby = rby * s;
			ca = 0;
		}
		else
		{
			// The sign decides which of the two possible centres is used. It is -1 when Sweep is
			// Large with LargeArc Clockwise, or Small with Counterclockwise, and +1 otherwise.
			ca = ((Sweep == OptionFlags.Large && LargeArc == PermissionFlags.Clockwise) ||
				(Sweep == OptionFlags.Small && LargeArc == PermissionFlags.Counterclockwise) ? -1 : 1)
				* Math.Sqrt(temp / (RadiusX * RadiusX * y1dash * y1dash + RadiusY * RadiusY * x1dash * x1dash));
		}
		double cxdash = ca * rax * y1dash / rby;
		double cydash = -ca * rby * x1dash / rax;

		// Rotates the centre back to path coordinates and shifts it by the chord midpoint.
		double cx = cosphi * cxdash - sinphi * cydash + (StartPoint.X + EndPoint.X) / 2.0;
		double cy = sinphi * cxdash + cosphi * cydash + (StartPoint.Y + EndPoint.Y) / 2.0;
		// Both angles are measured on the unit circle after dividing by the radii. In that frame
		// the end point is the start point negated.
		double phi1 = GetAngle(1, 0, (x1dash - cxdash) / rax, (y1dash - cydash) / rby);
		double DeltaTheta = GetAngle((x1dash - cxdash) / rax, (y1dash - cydash) / rby,
			(-x1dash - cxdash) / rax, (-y1dash - cydash) / rby);

		// For Counterclockwise, a positive sweep is turned into the equivalent negative one, so
		// that, for example, π/2 becomes -3π/2.
		if (LargeArc == PermissionFlags.Counterclockwise && DeltaTheta > 0)
		{
			DeltaTheta -= DoublePi;
		}
		else if (LargeArc == PermissionFlags.Clockwise && DeltaTheta < 0)
		{
			DeltaTheta += DoublePi;
		}

		// Number of Bézier pieces, each at most a quarter turn. A sweep of 3π/2 gives n=3 pieces
		// of π/2 each.
		int n = (int)Math.Ceiling(Math.Abs(DeltaTheta / (Math.PI / 2)));
		double DeltaThetaSegment = DeltaTheta / n;

		// Control-arm length per unit radius for a piece of angle δ, equal to 4/3·tan(δ/4). For
		// δ=π/2 this is about 0.5523.
		double DeltaThetaSegmentTan = 8.0 / 3 * Math.Sin(DeltaThetaSegment / 4) * Math.Sin(DeltaThetaSegment / 4)
			/ Math.Sin(DeltaThetaSegment / 2);
		double x0 = StartPoint.X;
		double y0 = StartPoint.Y;

		double theta = phi1;
		double cosStart, sinStart, cosTheta, sinTheta, xdash, ydash, dx1, dy1, dx2, dy2;
		while (n > 0)
		{
			cosStart = Math.Cos(theta);
			sinStart = Math.Sin(theta);
			--n;

			theta += DeltaThetaSegment;

			cosTheta = Math.Cos(theta);
			sinTheta = Math.Sin(theta);

			// End point of this piece on the rotated ellipse.
			xdash = cosphi * rax * cosTheta - sinphi * rby * sinTheta + cx;
			ydash = sinphi * rax * cosTheta + cosphi * rby * sinTheta + cy;

			// The first control arm follows the tangent at the piece's start, and the second
			// control arm points back along the tangent at its end.
			dx1 = DeltaThetaSegmentTan * (-cosphi * rax * sinStart - sinphi * rby * cosStart);
			dy1 = DeltaThetaSegmentTan * (-sinphi * rax * sinStart + cosphi * rby * cosStart);
			dx2 = DeltaThetaSegmentTan * (cosphi * rax * sinTheta + sinphi * rby * cosTheta);
			dy2 = DeltaThetaSegmentTan * (sinphi * rax * sinTheta - cosphi * rby * cosTheta);

			gp.AddBezier((float)x0, (float)y0, (float)(x0 + dx1), (float)(y0 + dy1), (float)(xdash + dx2),
				(float)(ydash + dy2), (float)xdash, (float)ydash);

			// The next piece starts exactly where this one ended, so the Béziers join into one
			// continuous curve.
			x0 = (float)xdash;
			y0 = (float)ydash;
		}
	}

	public override string ToString()
	{
		// A flag becomes "1" when Sweep is Large or LargeArc is Clockwise, and "0" otherwise.
		// Numbers are formatted with the default ToString.
		string r = Sweep == OptionFlags.Large ? "1" : "0";
		string s = LargeArc == PermissionFlags.Clockwise ? "1" : "0";
		string result = "A" + RadiusX.ToString() + " " + RadiusY.ToString() + " " + RotationAngle.ToString() + " " + r + " " + s + " "
			+ Data.SerializeToString(EndPoint);
		return result;
	}
	#endregion
}
