/*
 * Fits curves to paired x and y samples by linear least squares and evaluates the fitted curves.
 * FitWithStatistics first turns exponential, power and logarithmic data into logarithms so each
 * becomes a straight-line fit. It then fills a basis matrix with one column per term and solves
 * for the coefficients, either through normal equations handed to LinearSystemSolver or through an
 * orthogonalizing solver. It can optionally compute fitted values and residuals, and finally
 * converts the coefficients so Evaluate can apply them to raw x.
 */
using System;

namespace C1.Win.DorviRo
{
	internal class CurveFitter
	{
		/// <summary>
		/// Evaluate gives the formula for each model: polynomial c0 + c1 x + ..., exponential
		/// c0·e^(c1 x), logarithmic c0·ln|x| + c1, power c0·x^c1, Fourier c0 + c1 cos x + c2 sin x
		/// + c3 cos 2x + ...
		/// </summary>
		public enum CurveFitType
		{
			Polynomial,
			Exponential,
			Logarithmic,
			Power,
			Fourier
		}

		/// <summary>
		/// Row i holds powers of x[i]: 1, x, x², ... normally, or x, x², x³, ... with a fixed
		/// intercept, where the constant column is dropped and the intercept is supplied
		/// separately. Each column past the second is the previous one times x, e.g. x=2, terms=4
		/// gives 1, 2, 4, 8.
		/// </summary>
		private static void BuildPolynomialBasis(int count, int terms, double[] x, double[,] basis, bool fixedIntercept)
		{
			for (int i = 0; i < count; i++)
			{
				if (fixedIntercept)
				{
					basis[i, 0] = x[i];
					if (terms > 1)
					{
						basis[i, 1] = x[i] * x[i];
					}
				}
				else
				{
					basis[i, 0] = 1.0;
					if (terms > 1)
					{
						basis[i, 1] = x[i];
					}
				}
				for (int j = 2; j < terms; j++)
				{
					basis[i, j] = x[i] * basis[i, j - 1];
				}
			}
		}
		/// <summary>
		/// Columns run 1, cos x, sin x, cos 2x, sin 2x, ..., the same order Evaluate uses for
		/// Fourier coefficients.
		/// </summary>
		private static void BuildFourierBasis(int count, int terms, double[] x, double[,] basis)
		{
			for (int i = 0; i < count; i++)
			{
				basis[i, 0] = 1.0;
				if (terms > 1)
				{
					basis[i, 1] = Math.Cos(x[i]);
				}
				if (terms > 2)
				{
					basis[i, 2] = Math.Sin(x[i]);
				}
				for (int j = 3; j < terms; j++)
				{
					// (j + 1) / 2 pairs columns by harmonic: j=3 and j=4 both give 2 and j=5 gives
					// 3; odd j takes the cosine and even j the sine.
					int harmonic = (j + 1) / 2;
					if (j % 2 == 1)
					{
						basis[i, j] = Math.Cos(harmonic * x[i]);
					}
					else
					{
						basis[i, j] = Math.Sin(harmonic * x[i]);
					}
				}
			}
		}
		/// <summary>
		/// Turns y = a·x^b into ln|y| = ln|a| + b·ln x. The sign of y[0] is taken for every y so
		/// the logarithm is defined, e.g. y = -2, -8 gives sign -1 and logs of 2 and 8. The sign is
		/// returned so the caller can put it back on the amplitude. Any x ≤ 0, or any y that is
		/// zero or of the other sign, throws.
		/// </summary>
		private static double TransformForPower(int count, double[] x, double[] y, double[] fitX, double[] fitY)
		{
			double sign = (y[0] < 0.0) ? -1.0 : 1.0;
			for (int i = 0; i < count; i++)
			{
				if (x[i] <= 0.0)
				{
					throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: x values should be positive."));
				}
				double value = sign * y[i];
				if (value <= 0.0)
				{
					throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: y values must all have the same sign."));
				}
				fitX[i] = Math.Log(x[i]);
				fitY[i] = Math.Log(value);
			}
			return sign;
		}
		/// <summary>
		/// x here already holds ln x, so this is a straight line: column 0 for ln|a| and column 1
		/// for the exponent.
		/// </summary>
		private static void BuildPowerBasis(int count, double[] x, double[,] basis)
		{
			for (int i = 0; i < count; i++)
			{
				basis[i, 0] = 1.0;
				basis[i, 1] = x[i];
			}
		}
		/// <summary>
		/// Turns y = a·e^(bx) into ln|y| = ln|a| + b·x. x is copied unchanged, and y takes its sign
		/// from y[0] as in TransformForPower.
		/// </summary>
		private static double TransformForExponential(int count, double[] x, double[] y, double[] fitX, double[] fitY)
		{
			for (int i = 0; i < count; i++)
			{
				fitX[i] = x[i];
			}
			double sign = (y[0] < 0.0) ? -1.0 : 1.0;
			for (int j = 0; j < count; j++)
			{
				double value = sign * y[j];
				if (value <= 0.0)
				{
					throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: for expo fit all Y values must have the same sign"));
				}
				fitY[j] = Math.Log(value);
			}
			return sign;
		}
		private static void BuildExponentialBasis(int count, double[] x, double[,] basis)
		{
			for (int i = 0; i < count; i++)
			{
				basis[i, 0] = 1.0;
				basis[i, 1] = x[i];
			}
		}
		/// <summary>
		/// Keeps y and takes logs of x instead, with the sign taken from x[0], so every x must be
		/// nonzero and share that sign.
		/// </summary>
		private static double TransformForLogarithmic(int count, double[] x, double[] y, double[] fitX, double[] fitY)
		{
			for (int i = 0; i < count; i++)
			{
				fitY[i] = y[i];
			}
			double sign = (x[0] < 0.0) ? -1.0 : 1.0;
			for (int j = 0; j < count; j++)
			{
				double value = sign * x[j];
				if (value <= 0.0)
				{
					throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: for log fit all Y values must have the same sign"));
				}
				fitX[j] = Math.Log(value);
			}
			return sign;
		}
		/// <summary>
		/// The slope on ln x comes first and the constant second, matching Evaluate's c0·ln|x| +
		/// c1.
		/// </summary>
		private static void BuildLogarithmicBasis(int count, double[] x, double[,] basis)
		{
			for (int i = 0; i < count; i++)
			{
				basis[i, 0] = x[i];
				basis[i, 1] = 1.0;
			}
		}
		/// <summary>
		/// x is already transformed here. Exponential, logarithmic and power builders always write
		/// two columns, so they rely on FitWithStatistics having set terms to 2. An unlisted type
		/// leaves the freshly allocated basis all zero.
		/// </summary>
		private static void BuildBasis(int count, double[] x, double[] y, int terms, double[] coefficients, double[,] basis, CurveFitType fitType, bool fixedIntercept)
		{
			if (count < 2)
			{
				throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: Less than 2 data points"));
			}
			if (terms < 1)
			{
				throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: Less than 1 coefficient in the fit"));
			}
			// With more terms than points BᵀB cannot have full rank; terms equal to count fits the
			// points exactly.
			if (terms > count)
			{
				throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: Number of data points less than number of terms"));
			}
			for (int i = 0; i < terms; i++)
			{
				coefficients[i] = 0.0;
			}
			switch (fitType)
			{
				case CurveFitType.Polynomial:
					CurveFitter.BuildPolynomialBasis(count, terms, x, basis, fixedIntercept);
					return;
				case CurveFitType.Exponential:
					CurveFitter.BuildExponentialBasis(count, x, basis);
					return;
				case CurveFitType.Logarithmic:
					CurveFitter.BuildLogarithmicBasis(count, x, basis);
					return;
				case CurveFitType.Power:
					CurveFitter.BuildPowerBasis(count, x, basis);
					return;
				case CurveFitType.Fourier:
					CurveFitter.BuildFourierBasis(count, terms, x, basis);
					return;
				default:
					return;
			}
		}
		/// <summary>
		/// Builds the augmented system (BᵀB | Bᵀy) in a terms × (terms + 1) matrix, with Bᵀy in the
		/// last column. Only j ≥ i is summed and written to both cells because BᵀB is symmetric.
		/// </summary>
		private static void BuildNormalEquations(int count, int terms, double[,] basis, double[] y, double[,] matrix)
		{
			for (int i = 0; i < terms; i++)
			{
				double sum = 0.0;
				for (int j = 0; j < count; j++)
				{
					sum += y[j] * basis[j, i];
				}
				matrix[i, terms] = sum;
				for (int j = i; j < terms; j++)
				{
					sum = 0.0;
					for (int k = 0; k < count; k++)
					{
						sum += basis[k, j] * basis[k, i];
					}
					matrix[j, i] = sum;
					matrix[i, j] = sum;
				}
			}
		}
		private static void SolveNormalEquations(int count, int terms, double[,] basis, double[] y, double[] coefficients)
		{
			double[,] matrix = new double[terms, terms + 1];
			CurveFitter.BuildNormalEquations(count, terms, basis, y, matrix);
			// A tolerance of 0 means only an exactly zero pivot counts as singular.
			if (!LinearSystemSolver.SolveGaussian(matrix, coefficients, 0.0))
			{
				throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: No solution"));
			}
		}
		/// <summary>
		/// Least squares by modified Gram–Schmidt on a copy of the basis, without forming BᵀB. Each
		/// column, once stripped of earlier directions, gives its squared norm and its dot products
		/// with later columns, packed row by row into triangle, e.g. terms=3 gives [n0, d01, d02,
		/// n1, d12, n2]. coefficients[i] first holds that column's dot product with y. Back
		/// substitution then solves n_i·c_i + Σ d_ik·c_k = q_i·y from the last row up. A column
		/// that becomes zero depends on earlier ones and makes the method return false.
		/// </summary>
		private static bool SolveOrthogonal(int count, int terms, double[,] basis, double[] y, double[] coefficients)
		{
			if (count <= 0 || terms <= 0)
			{
				return false;
			}
			double[] column = new double[count];
			double[,] work = new double[count, terms];
			double[] triangle = new double[terms * (terms + 1) / 2];
			for (int i = 0; i < count; i++)
			{
				for (int j = 0; j < terms; j++)
				{
					work[i, j] = basis[i, j];
				}
			}
			int index = -1;
			bool result = true;
			for (int i = 0; i < terms; i++)
			{
				double norm = 0.0;
				for (int j = 0; j < count; j++)
				{
					double value = column[j] = work[j, i];
					norm += value * value;
				}
				if (norm == 0.0)
				{
					result = false;
					break;
				}
				triangle[++index] = norm;
				double sum = 0.0;
				for (int j = 0; j < count; j++)
				{
					sum += column[j] * y[j];
				}
				coefficients[i] = sum;
				for (int j = i + 1; j < terms; j++)
				{
					sum = 0.0;
					for (int k = 0; k < count; k++)
					{
						sum += column[k] * work[k, j];
					}
					triangle[++index] = sum;
					// Dividing by the squared norm removes exactly the projection onto column i,
					// so later columns end up orthogonal to it.
					sum /= norm;
					for (int k = 0; k < count; k++)
					{
						work[k, j] -= column[k] * sum;
					}
				}
			}
			if (result)
			{
				// After the forward pass, index points at the last row's diagonal, which is 5 for
				// terms=3. Within a row, column k sits at k + (index − row), and moving up a row
				// subtracts terms + 1 − row, e.g. 5 → 3 → 0.
				int stride = terms + 1;
				int row = terms;
				while (--row >= 0)
				{
					int offset = index - row;
					double value = coefficients[row];
					for (int k = row + 1; k < terms; k++)
					{
						value -= triangle[k + offset] * coefficients[k];
					}
					coefficients[row] = value / triangle[index];
					index += row - stride;
				}
			}
			return result;
		}
		/// <summary>
		/// The coefficients are still in transformed form when this runs, so exponential and power
		/// values are mapped back as scale·e^value. Other types use the linear combination as it
		/// is. Residuals are taken against the original y.
		/// </summary>
		private static void ComputeResiduals(int count, int terms, double scale, double[] y, double[] coefficients, double[,] basis, double[] fitted, double[] residuals, ref double standardError, ref double sumOfSquares, CurveFitType fitType)
		{
			double sum = 0.0;
			for (int i = 0; i < count; i++)
			{
				fitted[i] = 0.0;
				for (int j = 0; j < terms; j++)
				{
					fitted[i] += coefficients[j] * basis[i, j];
				}
				if (fitType != CurveFitType.Exponential)
				{
					if (fitType == CurveFitType.Power)
					{
						fitted[i] = scale * Math.Exp(fitted[i]);
					}
				}
				else
				{
					fitted[i] = scale * Math.Exp(fitted[i]);
				}
				residuals[i] = y[i] - fitted[i];
				sum += residuals[i] * residuals[i];
			}
			sumOfSquares = sum;
			// With as many terms as points no degrees of freedom remain, so the error is set to 0.
			// Otherwise it is sqrt(SS / (count − terms)), e.g. SS=8, count=6, terms=2 gives
			// sqrt(2).
			if (count == terms)
			{
				standardError = 0.0;
				return;
			}
			standardError = Math.Sqrt(sum / (double)(count - terms));
		}


		/// <summary>
		/// Fits without statistics, using the normal-equation solver.
		/// </summary>
		public static void Fit(int count, double[] x, double[] y, int terms, double[] coefficients, CurveFitType fitType, bool fixedIntercept)
		{
			double standardError = 0.0;
			double sumOfSquares = 0.0;
			CurveFitter.FitWithStatistics(count, x, y, terms, coefficients, fitType, null, null, ref standardError, ref sumOfSquares, fixedIntercept, false);
		}
		/// <summary>
		/// For exponential, logarithmic and power fits, coefficients needs at least two slots
		/// whatever terms is. For a fixed-intercept polynomial, the caller puts the intercept in
		/// coefficients[0] beforehand. It is held in scale, one term is removed from the solve, and
		/// it is put back afterwards. fitted and residuals are filled only when both are non-null.
		/// </summary>
		public static void FitWithStatistics(int count, double[] x, double[] y, int terms, double[] coefficients, CurveFitType fitType, double[] fitted, double[] residuals, ref double standardError, ref double sumOfSquares, bool fixedIntercept, bool orthogonal)
		{
			double scale = 0.0;
			double[] fitX = x;
			double[] fitY = y;
			if (fitType == CurveFitType.Exponential || fitType == CurveFitType.Logarithmic || fitType == CurveFitType.Power)
			{
				terms = 2;
				fitX = new double[count];
				fitY = new double[count];
				switch (fitType)
				{
					case CurveFitType.Exponential:
						scale = TransformForExponential(count, x, y, fitX, fitY);
						break;
					case CurveFitType.Logarithmic:
						scale = TransformForLogarithmic(count, x, y, fitX, fitY);
						break;
					case CurveFitType.Power:
						scale = TransformForPower(count, x, y, fitX, fitY);
						break;
				}
			}
			if (fixedIntercept && fitType == CurveFitType.Polynomial)
			{
				scale = coefficients[0];
				terms--;
			}
			double[,] basis = new double[count, terms];
			CurveFitter.BuildBasis(count, fitX, fitY, terms, coefficients, basis, fitType, fixedIntercept);
			if (orthogonal)
			{
				if (!CurveFitter.SolveOrthogonal(count, terms, basis, fitY, coefficients))
				{
					throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Incompatible data: No solution"));
				}
			}
			else
			{
				CurveFitter.SolveNormalEquations(count, terms, basis, fitY, coefficients);
			}
			if (fitted != null && residuals != null)
			{
				CurveFitter.ComputeResiduals(count, terms, scale, y, coefficients, basis, fitted, residuals, ref standardError, ref sumOfSquares, fitType);
			}
			// Converts to the form Evaluate expects: the exponential and power amplitude goes from
			// ln|a| to sign·e^c0. For a fixed-intercept polynomial the solved values shift up one
			// slot, e.g. intercept 5 with solved a, b gives [5, a, b].
			switch (fitType)
			{
				case CurveFitType.Exponential:
					coefficients[0] = scale * Math.Exp(coefficients[0]);
					break;
				case CurveFitType.Power:
					coefficients[0] = scale * Math.Exp(coefficients[0]);
					break;
				case CurveFitType.Polynomial:
					if (fixedIntercept)
					{
						for (int i = coefficients.Length - 1; i > 0; i--)
						{
							coefficients[i] = coefficients[i - 1];
						}
						coefficients[0] = scale;
					}
					break;
			}
		}
		/// <summary>
		/// Polynomial and Fourier use every entry of the array, so its length sets the number of
		/// terms; an unlisted type returns 0.
		/// </summary>
		public static double Evaluate(CurveFitType fitType, double[] coefficients, double x)
		{
			double result = 0.0;
			switch (fitType)
			{
				case CurveFitType.Polynomial:
				{
					double power = 1.0;
					for (int i = 0; i < coefficients.Length; i++)
					{
						if (i > 0)
						{
							power *= x;
						}
						result += coefficients[i] * power;
					}
					break;
				}
				case CurveFitType.Logarithmic:
					// Uses |x|, so a curve fitted to all-negative x can be evaluated at those x.
					if (x < 0.0)
					{
						x = -x;
					}
					result = coefficients[0] * Math.Log(x) + coefficients[1];
					break;
				case CurveFitType.Exponential:
					result = coefficients[0] * Math.Exp(x * coefficients[1]);
					break;
				case CurveFitType.Power:
					result = coefficients[0] * Math.Pow(x, coefficients[1]);
					break;
				case CurveFitType.Fourier:
					result = coefficients[0];
					for (int i = 1; i < coefficients.Length; i++)
					{
						int harmonic = (i + 1) / 2;
						if (i % 2 == 1)
						{
							result += coefficients[i] * Math.Cos(harmonic * x);
						}
						else
						{
							result += coefficients[i] * Math.Sin(harmonic * x);
						}
					}
					break;
			}
			return result;
		}
	}
}
