using System;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

// Utility class.
internal class CurveFitter
{

	internal CurveFitter()
	{

	}

	// Private method.
	// Returns the A and B values of the y = mx + b line which approaximates the scatter plot - to which the points belong.
	private static double[] matrix_linear_solve(double[,] m)
	{
		double[,] a = m;
		double det = a[0, 0]*a[1, 1] - a[0, 1]*a[1, 0];
		double x = ( a[0, 2] * a[1, 1] - a[0, 1] * a[1, 2] ) / det;
		double y = ( a[0, 0] * a[1, 2] - a[0, 2] * a[1, 0] ) / det;
		double[] ret = { x, y };
		return ret;
	}

	// Private method.
	// Returns determinant for a 3 x 3 matrix
	private static double matrix_3x3_det(double[,] m)
	{
		return m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) -
			m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0]) +
			m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]); 
	}

	// Private method.
	// Swaps 4th column of a 2d array with the column indicated by idx.
	// The forth column is used as the y.
	private static void switch_columns(double[,] m, int idx)
	{
		double temp;
		temp = m[0, 3];
		m[0, 3] = m[0, idx];
		m[0, idx] = temp;

		temp = m[1, 3];
		m[1, 3] = m[1, idx];
		m[1, idx] = temp;

		temp = m[2, 3];
		m[2, 3] = m[2, idx];
		m[2, idx] = temp;
	}

	// Private method.
	// Solving for: a*X^2 + b*X + c = Y.
	// Returns the A, B and C values of the a*X^2 + b*X + c = Y function which approaximates 
	// the scatter plot - to which the points belong.
	private static double[] matrix_quadratic_solve(double[,] a)
	{
		double[] sv = new double[3];
		double[,] m = a;
		double det = matrix_3x3_det(m);
		int idx = 0;
		switch_columns(m, idx);
		sv[0] = matrix_3x3_det(m) / det;
		switch_columns(m, idx);

		idx = 1;
		switch_columns(m, idx);
		sv[1] = matrix_3x3_det(m) / det;
		switch_columns(m, idx);

		idx = 2;
		switch_columns(m, idx);
		sv[2] = matrix_3x3_det(m) / det;
		switch_columns(m, idx);

		return sv;
	}

	// Utility function - determine whether the point is valid against a given constant.
	private static bool pt_is_valid(double v, PointF pt)
	{
		double x = pt.X;
		double y = pt.Y;
		if (Double.IsNaN(x) || Double.IsNaN(y))   
			return false;
		if (Double.IsInfinity(x) || Double.IsInfinity(y))
			return false;
		if ( x == v || y == v )
			return false;
		return true;
	}

	// Calculates the A and B coefficients for the linear function which approximates the data.
	internal static double[] FitLine(double v, PointF[] pt )
	{
		double[,] m = (double[,])
			Array.CreateInstance(typeof(double), 2, 3); 
		m.Initialize();

		//Regression algorithm.
		foreach ( PointF point in pt )
		{
			if ( pt_is_valid(v, point ) )
			{
				// Accumulates n, sum x, sum y, sum x^2 and sum xy; m[1,0] is then mirrored from
				// m[0,1] since the normal equations are symmetric.
				m[0,0]++;
				m[0,1] += point.X;
				m[0,2] += point.Y;
				m[1,1] += ( point.X * point.X);
				m[1,2] += point.X * point.Y;
			}
		}
		m[1, 0] = m[0, 1];
		// Returns {b, m} for y = m*x + b, intercept first.
		return matrix_linear_solve(m);
	}

	// Calculates the A, B and C coefficients for the a*X^2 + b*X + c function which approximates the 
	// data.
	internal static double[] FitQuadratic(double v, PointF[] pt )
	{
		double[,] m = (double[,])
			Array.CreateInstance(typeof(double), 3, 4);
		m.Initialize();

		//Regression algorithm.
		double x, y;
		foreach ( PointF point in pt )
		{
			if ( pt_is_valid(v, point ) )
			{
				x = point.X;
				y = point.Y;

				// x and y are powered in place: after the steps y holds x*y and then x^2*y, and x
				// holds x^2, x^3 and then x^4; the order of the multiplications sets which sums get
				// which power.
				m[0,0]++;
				m[0, 3] += y;

				y *= x;
				m[0,1] += x;

				x *= x;
				m[0,2] += x;
				m[1, 3] += y;

				y *= point.X;
				x *= point.X;
				m[1,2] += x;
				x *= point.X;
				m[2, 3] += y;
				m[2,2] += x;

			}
		}

		// The normal matrix is symmetric and m[1,1] equals sum x^2, so these entries are copied
		// rather than summed.
		m[1, 0] = m[0, 1];
		m[2, 0] = m[0, 2];
		m[1, 1] = m[0, 2];
		m[2, 1] = m[1, 2];

		// Coefficients come back constant first: {c, b, a} for a*x^2 + b*x + c.
		return matrix_quadratic_solve(m);
	}

	internal static void FormatMatrix(string title, Matrix m)
	{
		// title is a local copy, so the built text is not seen by the caller.
		title += "{ ";
		float[] e = m.Elements;

		int l = e.GetLength(0);
		if (l > 0)
		{
			title += e[0].ToString();
			for (int i = 1; i < l; i++)
				title += ", " + e[i];
		}
		title += " }";
	}
}
