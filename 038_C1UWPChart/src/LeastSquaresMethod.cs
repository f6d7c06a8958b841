/*
 * Fits x/y samples by least squares to a polynomial, straight line, power, exponential,
 * logarithmic or Fourier model, and evaluates the fitted curve at any x. SolveLeastSquares first
 * log-transforms the data for power, exponential and logarithmic fits, so each becomes a two-term
 * straight-line fit. CreateBasis then fills the design matrix row by row. The coefficients come
 * either from the normal equations solved by Gaussian elimination or from orthogonalizing the
 * columns one at a time. They are then mapped back through exp and a sign factor, so Aproximate
 * can evaluate the curve from the coefficient array alone.
 */
using System;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Represents least squares method class.
    /// </summary>
    /// <remarks>
    ///  This class is based on "Numerical Recipes" LSFIT algorithm.
    /// </remarks>
    internal class LeastSquaresMethod
    {
        /// <summary>
        /// Fills the design matrix, where row i holds the basis terms at x[i]. Without zero the
        /// columns are 1, x, x², ...; with zero the constant is left out and column j holds
        /// x^(j+1). For x = 2 and nt = 3 that gives 1, 2, 4 or 2, 4, 8. Column 0 is always written;
        /// column 1 only when nt > 1.
        /// </summary>
        private static void PolyCreateBasisFunctions(int np, int nt, double[] x, double[,] basis, bool zero)
        {
            for (int i = 0; i < np; i++)
            {
                if (zero)
                {
                    basis[i, 0] = x[i];
                    if (nt > 1)
                    {
                        basis[i, 1] = x[i] * x[i];
                    }
                }
                else
                {
                    basis[i, 0] = 1.0;
                    if (nt > 1)
                    {
                        basis[i, 1] = x[i];
                    }
                }

                // Each higher power is the previous column times x, so columns 0 and 1 must be
                // filled first; with zero, column 2 becomes x³.
                for (int j = 2; j < nt; j++)
                {
                    basis[i, j] = x[i] * basis[i, j - 1];
                }
            }
        }

        /// <summary>
        /// Fills a truncated Fourier design matrix: column 0 is 1, then cosines and sines alternate
        /// at frequency k = (j + 1) / 2, so j = 3, 4, 5 give cos 2x, sin 2x and cos 3x. Aproximate
        /// uses the same ordering, so coefficients from this basis can be evaluated there directly.
        /// </summary>
        private static void FourierCreateBasisFunctions(int np, int nt, double[] x, double[,] basis)
        {
            for (int i = 0; i < np; i++)
            {
                basis[i, 0] = 1.0;
                if (nt > 1)
                {
                    basis[i, 1] = Math.Cos(x[i]);
                }

                if (nt > 2)
                {
                    basis[i, 2] = Math.Sin(x[i]);
                }

                for (int j = 3; j < nt; j++)
                {
                    int k = (j + 1) / 2;
                    if (j % 2 == 1)
                    {
                        basis[i, j] = Math.Cos(k * x[i]);
                    }
                    else
                    {
                        basis[i, j] = Math.Sin(k * x[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Turns y = a·x^b into a line: xt = ln x and yt = ln |y|, so fitting yt = c0 + c1·xt gives
        /// b = c1 and a = cy·e^c0. The sign of y[0] is returned as cy and every y must share it; a
        /// zero y or a non-positive x throws. Example: x = {1, e}, y = {−2, −2e} gives cy = −1, xt
        /// = {0, 1}, yt = {ln 2, ln 2 + 1}.
        /// </summary>
        private static double PowerTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
        {
            double cy = (y[0] < 0.0) ? -1.0 : 1.0;
            for (int i = 0; i < np; i++)
            {
                if (x[i] <= 0.0)
                {
                    throw new Exception("Incompatible data: x values should be positive.");
                }

                double abs_y = cy * y[i];
                if (abs_y <= 0.0)
                {
                    throw new Exception("Incompatible data: y values must all have the same sign.");
                }

                xt[i] = Math.Log(x[i]);
                yt[i] = Math.Log(abs_y);
            }

            return cy;
        }

        /// <summary>
        /// After their transforms, power, exponential and logarithmic fits are all two-term lines,
        /// so only columns 0 and 1 are written and basis needs at least two columns.
        /// </summary>
        private static void PowerCreateBasisFunctions(int np, double[] x, double[,] basis)
        {
            for (int i = 0; i < np; i++)
            {
                basis[i, 0] = 1.0;
                basis[i, 1] = x[i];
            }
        }

        /// <summary>
        /// Handles y = a·e^(b·x): x is copied unchanged and yt = ln |y|, so the line fit gives b
        /// directly and a = cy·e^c0. As in PowerTransform, y[0] fixes the sign, and a zero y or one
        /// of the opposite sign throws.
        /// </summary>
        private static double ExpoTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
        {
            for (int i = 0; i < np; i++)
            {
                xt[i] = x[i];
            }

            double cy = (y[0] < 0.0) ? -1.0 : 1.0;
            for (int i = 0; i < np; i++)
            {
                double abs_y = cy * y[i];
                if (abs_y <= 0.0)
                {
                    throw new Exception("Incompatible data: for expo fit all Y values must have the same sign");
                }

                yt[i] = Math.Log(abs_y);
            }

            return cy;
        }

        private static void ExpoCreateBasisFunctions(int np, double[] x, double[,] Basis)
        {
            for (int i = 0; i < np; i++)
            {
                Basis[i, 0] = 1.0;
                Basis[i, 1] = x[i];
            }
        }

        /// <summary>
        /// Handles y = a·ln x + b for data on one side of zero: yt copies y and xt = ln |x|. The
        /// sign of x[0] is returned so SolveLeastSquares can fold it into the second coefficient; a
        /// zero x or one whose sign differs from x[0] throws.
        /// </summary>
        private static double LogTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
        {
            for (int i = 0; i < np; i++)
            {
                yt[i] = y[i];
            }

            double cx = (x[0] < 0.0) ? -1.0 : 1.0;
            for (int i = 0; i < np; i++)
            {
                double abs_x = cx * x[i];
                if (abs_x <= 0.0)
                {
                    throw new Exception("Incompatible data: for log fit all Y values must have the same sign");
                }
                xt[i] = Math.Log(abs_x);
            }

            return cx;
        }

        /// <summary>
        /// Unlike the other two-term bases, the log term comes first and the constant second, which
        /// is why SolveLeastSquares rewrites solution[1] and Aproximate multiplies by coeffs[0].
        /// </summary>
        private static void LogCreateBasisFunctions(int np, double[] x, double[,] basis)
        {
            for (int i = 0; i < np; i++)
            {
                basis[i, 0] = x[i];
                basis[i, 1] = 1.0;
            }
        }

        /// <summary>
        /// Requires at least two points and between 1 and np terms, clears the first nt
        /// coefficients, then dispatches to the basis builder for the fit type. A fit type with no
        /// case leaves basis all zero, and the solve that follows then fails and throws.
        /// </summary>
        private static void CreateBasis(int np, double[] x, double[] y, int nt, double[] solution, double[,] basis, FitType fit, bool zero)
        {
            if (np < 2)
            {
                throw new Exception("Incompatible data: Less than 2 data points.");
            }

            if (nt < 1)
            {
                throw new Exception("Incompatible data: Less than 1 coefficient in the fit");
            }

            if (nt > np)
            {
                throw new Exception("Incompatible data: Number of data points less than number of terms");
            }

            for (int i = 0; i < nt; i++)
            {
                solution[i] = 0.0;
            }

            // Linear is a polynomial restricted to the constant and x columns, whatever nt
            // arrived.
            if (fit == FitType.Linear)
            {
                nt = 2;
            }

            switch (fit)
            {
                case FitType.Linear:
                case FitType.Polynom:
                    PolyCreateBasisFunctions(np, nt, x, basis, zero);
                    break;

                case FitType.Power:
                    PowerCreateBasisFunctions(np, x, basis);
                    break;

                case FitType.Exponent:
                    ExpoCreateBasisFunctions(np, x, basis);
                    break;

                case FitType.Logarithmic:
                    LogCreateBasisFunctions(np, x, basis);
                    break;

                case FitType.Fourier:
                    FourierCreateBasisFunctions(np, nt, x, basis);
                    break;
            }
        }

        /// <summary>
        /// Builds the augmented normal-equation matrix: a[i, j] is the dot product of basis columns
        /// i and j, and a[i, nt] is column i dotted with y. Only j ≥ i is summed and then mirrored,
        /// since the matrix is symmetric. Example: x = {0, 1, 2}, y = {1, 3, 5} with columns 1 and
        /// x gives rows [3, 3 | 9] and [3, 5 | 13], whose solution is 1 + 2x.
        /// </summary>
        private static void ComputeNormalEquations(int np, int nt, double[,] basis, double[] y, double[,] a)
        {
            double sum;
            for (int i = 0; i < nt; i++)
            {
                sum = 0.0;
                for (int k = 0; k < np; k++)
                {
                    sum += y[k] * basis[k, i];
                }

                a[i, nt] = sum;
                for (int j = i; j < nt; j++)
                {
                    sum = 0.0;
                    for (int k = 0; k < np; k++)
                    {
                        sum += basis[k, j] * basis[k, i];
                    }

                    a[j, i] = a[i, j] = sum;
                }
            }
        }

        private static void NormalizeAndSolveGauss(int np, int nt, double[,] basis, double[] y, double[] solution)
        {
            double[,] a = new double[nt, nt + 1];
            ComputeNormalEquations(np, nt, basis, y, a);
            // An epsilon of 0 means elimination gives up only on a pivot column whose remaining
            // entries are exactly zero.
            if (!SolveGauss(a, solution, 0.0))
            {
                throw new Exception("Incompatible data: No solution");
            }
        }

        /// <summary>
        /// Gaussian elimination with partial pivoting on an n×(n+1) augmented matrix whose last
        /// column is the right-hand side; a is overwritten and the n unknowns go into x. It returns
        /// false as soon as no pivot above epsilon in magnitude is found, before x has been
        /// written.
        /// </summary>
        private static bool SolveGauss(double[,] a, double[] x, double epsilon)
        {
            int n = a.GetLength(0);
            if (x.Length < n || a.GetLength(1) < n + 1)
            {
                throw new ArgumentException("Dimension of matrix is not correct.");
            }

            // Gauss transformation of the matrix
            for (int i = 0; i < n; ++i)
            {
                int maxRow = i; // Find row with maximal pivot value
                double maxValue = Math.Abs(a[i, i]);
                for (int j = i + 1; j < n; ++j)
                {
                    if (maxValue < Math.Abs(a[j, i]))
                    {
                        maxValue = Math.Abs(a[j, i]);
                        maxRow = j;
                    }
                }

                // Swap the maximal row with the current
                if (Math.Abs(maxValue) > epsilon)
                {
                    // Columns left of i are already zero in both rows, so the swap starts at
                    // column i.
                    for (int j = i; j <= n; ++j)
                    {
                        double temp = a[i, j];
                        a[i, j] = a[maxRow, j];
                        a[maxRow, j] = temp;
                    }

                    // Subtract row i from all subsequent rows
                    for (int j = i + 1; j < n; ++j)
                    {
                        // Row j loses factor times row i, which zeroes its column-i entry; that
                        // entry is set to 0 directly, and k runs up to n so the right-hand side is
                        // updated as well.
                        double factor = a[j, i] / a[i, i];
                        a[j, i] = 0.0; // Eliminate lower left triangle
                        for (int k = i + 1; k <= n; ++k)
                        {
                            a[j, k] -= factor * a[i, k];
                        }
                    }
                }
                else
                {
                    return false; // No solution
                }
            }

            // Evaluate parameters X by back substitution
            for (int i = n - 1; i >= 0; --i)
            {
                // Back substitution from the last row: each unknown uses the ones after it, which
                // are already solved.
                x[i] = a[i, n];
                for (int j = i + 1; j < n; ++j)
                {
                    x[i] -= a[i, j] * x[j];
                }

                x[i] = x[i] / a[i, i];
            }

            return true;
        }

        /// <summary>
        /// Least squares by orthogonalizing the m columns of the n×m matrix a in order. Column k,
        /// with earlier directions already removed, becomes u. Its squared norm goes to s, u·b goes
        /// to x[k], and u is projected out of each later column while u·v_j is also stored in s.
        /// The coefficients then satisfy an upper triangular system packed row by row in s, solved
        /// by back substitution. It returns false if a column has exactly zero remaining norm, such
        /// as an all-zero column or an exact duplicate of an earlier one.
        /// </summary>
        private static bool SolveOrtho(int n, int m, double[,] a, double[] b, double[] x)
        {
            if (n <= 0 || m <= 0) return false;

            double[] u = new double[n];        // ortho function, like f(I)=a(I,k)-Sum_Ll={1}^{k-1}[ f(Il)*a(I,k)/S(k') ])
            double[,] v = new double[n, m];    // temp matrix
            // Packed triangle of m + (m − 1) + ... + 1 entries, each row starting with its
            // diagonal: for m = 3, row 0 uses s[0..2], row 1 s[3..4] and row 2 s[5].
            double[] s = new double[m * (m + 1) / 2]; // temp matrix [triangular form]
            double tmp;                        // temporary
            int l = -1;
            bool rslt = true;
            for (int i = 0; i < n; i++)
                for (int k = 0; k < m; k++)
                    v[i, k] = a[i, k];
            for (int k = 0; k < m; k++)
            {
                double Sk = 0;
                for (int i = 0; i < n; i++)
                {
                    // Copies the current reduced column into u and sums its squares in the same
                    // pass.
                    Sk += (tmp = u[i] = v[i, k]) * tmp;
                }

                // A zero norm means the column adds no new direction; the loop stops and x is left
                // holding intermediate dot products.
                if (Sk == 0)
                {
                    rslt = false;
                    break;
                }

                s[++l] = Sk;
                tmp = 0;
                for (int i = 0; i < n; i++)
                    tmp += u[i] * b[i];
                x[k] = tmp;
                for (int j = k + 1; j < m; j++)
                {
                    tmp = 0;
                    for (int i = 0; i < n; i++)
                    {
                        tmp += u[i] * v[i, j];
                    }

                    s[++l] = tmp;
                    tmp /= Sk;
                    for (int i = 0; i < n; i++)
                    {
                        v[i, j] -= u[i] * tmp;
                    }
                }
            }

            if (rslt)
            {
                int lm = m + 1;
                int k = m;
                // After the forward pass l points at the last diagonal. For row k, s[l] is the
                // diagonal and s[j + l − k] the entry for column j; l then moves back by m + 1 − k
                // to the previous row's diagonal. With m = 3: row 2 uses s[5], row 1 uses s[3] and
                // s[4], row 0 uses s[0] to s[2].
                while (--k >= 0)
                {
                    int l1 = l - k;
                    double sum = x[k];
                    for (int j = k + 1; j < m; j++)
                        sum -= s[j + l1] * x[j];
                    x[k] = sum / s[l];
                    l += k - lm;
                }
            }
            return rslt;
        }

        /// <summary>
        /// Rebuilds each fitted value from its basis row and the still-transformed coefficients.
        /// For power and exponential fits that sum is a logarithm, so it is exponentiated and
        /// multiplied by the sign factor; residuals compare against the untransformed y. Variance
        /// receives the plain sum of squared residuals. StandardDeviation divides that sum by np −
        /// nt before the square root, so a sum of 6 with np = 5 and nt = 2 gives √2; when np equals
        /// nt it is set to 0 instead.
        /// </summary>
        private static void ComputeStatistics(int np, int nt, double factor, double[] y, double[] solution, double[,] basis,
            double[] yfit, double[] Residuals, ref double StandardDeviation, ref double Variance, FitType Fit)
        {
            double Sum = 0.0;
            for (int i = 0; i < np; i++)
            {
                yfit[i] = 0.0;
                for (int j = 0; j < nt; j++)
                {
                    yfit[i] += solution[j] * basis[i, j];
                }

                switch (Fit)
                {
                    case FitType.Power:
                        yfit[i] = factor * Math.Exp(yfit[i]);
                        break;

                    case FitType.Exponent:
                        yfit[i] = factor * Math.Exp(yfit[i]);
                        break;
                }

                Residuals[i] = y[i] - yfit[i];
                Sum += Residuals[i] * Residuals[i];
            }

            Variance = Sum;
            if (np == nt)
            {
                StandardDeviation = 0.0;
            }
            else
            {
                StandardDeviation = Math.Sqrt(Sum / ((double)(np - nt)));
            }
        }

        /// <summary>
        /// Computes approximation of the data using the least squares method.
        /// </summary>
        /// <param name="np">Number of points.</param>
        /// <param name="x">Values of independent variable.</param>
        /// <param name="y">Values of dependent variable.</param>
        /// <param name="nt">Number of coefficients.</param>
        /// <param name="solution">Solution of the least squares problem.</param>
        /// <param name="fit">Type of fit.</param>
        /// <param name="zero">Indicates whether fit passes through zero.</param>
        public static void SolveLeastSquares(int np, double[] x, double[] y, int nt, double[] solution, FitType fit, bool zero)
        {
            // Uses Gaussian elimination and skips the statistics; factor and Dummy exist only to
            // fill the ref parameters.
            double factor = 0.0;
            double Dummy = 0.0;
            SolveLeastSquares(np, x, y, nt, solution, fit, null, null, ref factor, ref Dummy, zero, false);
        }

        /// <summary>
        /// Computes approximation of the data using least square method.
        /// </summary>
        /// <param name="np">Number of points.</param>
        /// <param name="x">Values of independent variable.</param>
        /// <param name="y">Values of dependent variable.</param>
        /// <param name="nt">Number of coefficients.</param>
        /// <param name="solution">Solution of the least squares problem.</param>
        /// <param name="fit">Type of fit.</param>
        /// <param name="yfit">Computed fit values of dependent variable.</param>
        /// <param name="residuals">Deviation of computed fit values from real values.</param>
        /// <param name="StandardDeviation">Computed standard deviation.</param>
        /// <param name="Variance">Computed variance.</param>
        /// <param name="zero">Indicates whether fit passes through zero.</param>
        /// <param name="orto">Specify false for using the Gauss algorithm, and true for using the algorithm of orthogonalization.</param>
        public static void SolveLeastSquares(int np, double[] x, double[] y, int nt, double[] solution, FitType fit,
            double[] yfit, double[] residuals, ref double StandardDeviation, ref double Variance, bool zero, bool orto)
        {
            // Without a transform, xt and yt refer to the caller's arrays, which are only read.
            double cy = 0.0;
            double[] xt = x;
            double[] yt = y;

            // These fits are always two-term lines after the transform, whatever nt was passed, so
            // solution needs at least two entries.
            if (fit == FitType.Exponent || fit == FitType.Logarithmic || fit == FitType.Power)
            {
                nt = 2;
                xt = new double[np];
                yt = new double[np];
                switch (fit)
                {
                    case FitType.Power:
                        cy = PowerTransform(np, x, y, xt, yt);
                        break;
                    case FitType.Exponent:
                        cy = ExpoTransform(np, x, y, xt, yt);
                        break;
                    case FitType.Logarithmic:
                        cy = LogTransform(np, x, y, xt, yt);
                        break;
                }
            }
            else
            {// correction
                if (fit == FitType.Linear)
                {
                    nt = 2;
                }
            }

            // For a polynomial through zero, the value passed in solution[0] is kept as the
            // constant term and the basis drops its column of ones, so one coefficient fewer is
            // solved. It must be read here, before CreateBasis clears the array.
            if (zero && (fit == FitType.Polynom))
            {
                cy = solution[0];
                nt--;
            }
            double[,] basis = new double[np, nt];
            CreateBasis(np, xt, yt, nt, solution, basis, fit, zero);
            if (orto)
            {
                if (!SolveOrtho(np, nt, basis, yt, solution))
                {
                    throw new Exception("Incompatible data: No solution.");
                }
            }
            else
            {
                NormalizeAndSolveGauss(np, nt, basis, yt, solution);
            }

            // Statistics must run before the mapping below, because they expect the coefficients
            // still in the transformed form that matches basis.
            if (yfit != null && residuals != null)
            {
                ComputeStatistics(np, nt, cy, y, solution, basis, yfit, residuals,
                    ref StandardDeviation, ref Variance, fit);
            }

            // Maps coefficients to the form Aproximate expects. For power and exponential fits the
            // intercept was ln |a|, so a = cy·e^c0. For the logarithmic fit c0·ln|x| + c1, the
            // second coefficient becomes cy·e^(c1/c0), since c0·ln(x·e^(c1/c0)) equals c0·ln x +
            // c1. A negative cy keeps that product positive for negative x.
            switch (fit)
            {
                case FitType.Power:
                    solution[0] = cy * Math.Exp(solution[0]);
                    break;
                case FitType.Exponent:
                    solution[0] = cy * Math.Exp(solution[0]);
                    break;
                case FitType.Logarithmic:
                    solution[1] = cy * Math.Exp(solution[1] / solution[0]);
                    break;
                case FitType.Polynom:
                    if (zero)
                    {
                        // Shifts the solved coefficients up one slot and puts the saved constant
                        // at index 0, so {b1, b2, _} with constant c becomes {c, b1, b2}. This is
                        // the constant, x, x² layout Aproximate reads.
                        for (int i = solution.Length - 1; i > 0; i--)
                        {
                            solution[i] = solution[i - 1];
                        }

                        solution[0] = cy;
                    }
                    break;
            }
        }

        /// <summary>
        /// Computes aproximated value.
        /// </summary>
        /// <param name="xvalue">Arguments value..</param>
        /// <param name="fit">Type of fit.</param>
        /// <param name="coeffs">Computed coefficients.</param>
        /// <returns>Aproximated value.</returns>
        public static double Aproximate(FitType fit, double[] coeffs, double xvalue)
        {
            // Evaluates the curve from coefficients in the layout SolveLeastSquares leaves behind;
            // a fit type with no case returns 0.
            double ret = 0.0;
            switch (fit)
            {
                case FitType.Linear:
                case FitType.Polynom:
                    // d holds xvalue^i and is multiplied up once per term, so coeffs {1, 2, 3} at
                    // x = 2 give 1 + 4 + 12 = 17.
                    double d = 1.0;
                    for (int i = 0; i < coeffs.Length; i++)
                    {
                        if (i > 0)
                        {
                            d *= xvalue;
                        }

                        ret += coeffs[i] * d;
                    }

                    break;

                case FitType.Power:
                    ret = coeffs[0] * Math.Pow(xvalue, coeffs[1]);
                    break;

                case FitType.Exponent:
                    ret = coeffs[0] * Math.Exp(xvalue * coeffs[1]);
                    break;

                case FitType.Logarithmic:
                    // With coeffs {a, c} this is a·ln(x·c), the mapped form of a·ln|x| + b; x·c
                    // must be positive for a finite result.
                    ret = coeffs[0] * Math.Log(xvalue * coeffs[1]);
                    break;

                case FitType.Fourier:
                    // Same term order as FourierCreateBasisFunctions: odd i adds a cosine and even
                    // i a sine, at frequency (i + 1) / 2.
                    ret = coeffs[0];
                    for (int i = 1; i < coeffs.Length; i++)
                    {
                        int k = (i + 1) / 2;
                        if (i % 2 == 1)
                        {
                            ret += coeffs[i] * Math.Cos(k * xvalue);
                        }
                        else
                        {
                            ret += coeffs[i] * Math.Sin(k * xvalue);
                        }
                    }
                    break;
            }
            return ret;
        }
    }
}
