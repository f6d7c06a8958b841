/*
 * Fits curves to point data by linear least squares and evaluates the fitted curves. Power,
 * exponential and logarithmic fits are first turned into straight-line problems by taking
 * logarithms. Every fit then builds a basis matrix with one row per point and one column per term.
 * Coefficients come either from normal equations solved by Gaussian elimination with partial
 * pivoting or, on request, from an orthogonalization that skips forming those equations; fitted
 * values and residual statistics are optional. The coefficients are finally mapped back to the
 * form Aproximate expects, so the solution from SolveLeastSquares can be passed to it unchanged.
 */
namespace C1.Android.Chart
{
    internal class LeastSquaresMethod
    {
        /// <summary>
        /// Fills basis rows with successive powers of x. Without zero the columns are 1, x, x², and
        /// so on; with zero the constant column is dropped and they start at x. For x = 2 and nt =
        /// 3 this gives [1, 2, 4] or [2, 4, 8].
        /// </summary>
        static void PolyCreateBasisFunctions(int np, int nt, double[] x, double[,] basis, bool zero)
        {
            for (int i = 0; i < np; i++)
            {
                if (zero)
                {
                    basis[i, 0] = x[i];
                    if (nt > 1)
                        basis[i, 1] = x[i] * x[i];
                }
                else
                {
                    basis[i, 0] = 1;
                    if (nt > 1)
                        basis[i, 1] = x[i];
                }

                for (int j = 2; j < nt; j++)
                    basis[i, j] = x[i] * basis[i, j - 1];
            }
        }

        // function creates basis functions corresponding to trigonometric fit
        static void FourierCreateBasisFunctions(int np, int nt, double[] x, double[,] basis)
        {
            // Columns run 1, cos x, sin x, cos 2x, sin 2x, and so on. For j ≥ 3 the multiple is (j
            // + 1) / 2, with odd j taking cosine, so j = 3 and 4 give cos 2x and sin 2x, and j = 5
            // gives cos 3x.
            for (int i = 0; i < np; i++)
            {
                basis[i, 0] = 1;
                if (nt > 1) basis[i, 1] = System.Math.Cos(x[i]);
                if (nt > 2) basis[i, 2] = System.Math.Sin(x[i]);
                for (int j = 3; j < nt; j++)
                {
                    int arg = (j + 1) / 2;
                    if (j % 2 == 1)
                    {
                        basis[i, j] = System.Math.Cos(arg * x[i]);
                    }
                    else
                    {
                        basis[i, j] = System.Math.Sin(arg * x[i]);
                    }
                }
            }
        }

        // function transforms data to a power fit; it returns sign of input's y values
        static double PowerTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
        {
            // Fits y = a·x^b as ln y = ln a + b·ln x. The sign of the first y is factored out so
            // all-negative data also works. Every x must be positive and every y must share that
            // sign; otherwise an exception is thrown.
            double sign = y[0] < 0 ? -1 : 1;
            for (int i = 0; i < np; i++)
            {
                if (x[i] <= 0) throw new System.Exception("Incompatible data: x values should be positive.");
                double v = sign * y[i];
                if (v <= 0) throw new System.Exception("Incompatible data: y values must all have the same sign.");
                xt[i] = System.Math.Log(x[i]);
                yt[i] = System.Math.Log(v);
            }
            return sign;
        }

        // function creates basis functions corresponding to power fit
        static void PowerCreateBasisFunctions(int np, double[] x, double[,] basis)
        {
            for (int i = 0; i < np; i++)
            {
                basis[i, 0] = 1;
                basis[i, 1] = x[i];
            }
        }

        // function transforms data to a exponent fit; it returns sign of input's y values
        static double ExpoTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
        {
            for (int i = 0; i < np; i++)
                xt[i] = x[i];
            // Fits y = a·e^(b·x) as ln y = ln a + b·x. x is used unchanged, and y is
            // sign-normalized as in the power fit.
            double sign = y[0] < 0 ? -1 : 1;
            for (int i = 0; i < np; i++)
            {
                double v = sign * y[i];
                if (v <= 0) throw new System.Exception("Incompatible data: for expo fit all Y values must have the same sign");
                yt[i] = System.Math.Log(v);
            }
            return sign;
        }

        // function creates basis functions corresponding to exponent fit
        static void ExpoCreateBasisFunctions(int np, double[] x, double[,] Basis)
        {
            for (int i = 0; i < np; i++)
            {
                Basis[i, 0] = 1;
                Basis[i, 1] = x[i];
            }
        }

        // function transforms data to a logarithmic fit; it returns sign of input's x values
        static double LogTransform(int np, double[] x, double[] y, double[] xt, double[] yt)
        {
            for (int i = 0; i < np; i++)
                yt[i] = y[i];
            // Fits y = c·ln x + d. Only x is logged, after the sign of the first x is divided out,
            // so all x must share one sign and none may be zero.
            double sign = x[0] < 0 ? -1 : 1;
            for (int i = 0; i < np; i++)
            {
                double v = sign * x[i];
                if (v <= 0) throw new System.Exception("Incompatible data: for log fit all Y values must have the same sign");
                xt[i] = System.Math.Log(v);
            }
            return sign;
        }

        // function creates basis functions corresponding to logarithmic fit
        static void LogCreateBasisFunctions(int np, double[] x, double[,] basis)
        {
            for (int i = 0; i < np; i++)
            {
                // Slope goes in column 0 and intercept in column 1, the reverse of the other
                // two-term fits; the back-transform in SolveLeastSquares relies on this order.
                basis[i, 0] = x[i];
                basis[i, 1] = 1;
            }
        }

        // function computes basis functions to be used in multiple regression;
        // fit: FitType.Linear fits the data with a straight line, FitType.Polynom fits the data with the
        //                     polynomial function with specified order
        static void CreateBasis(int np, double[] x, double[] y, int nt, double[] solution, double[,] basis, FitType fit, bool zero)
        {
            // check that there are enough data points for the number of basis functions
            if (np < 2) throw new System.Exception("Incompatible data: Less than 2 data points.");

            if (nt < 1) throw new System.Exception("Incompatible data: Less than 1 coefficient in the fit");

            if (nt > np) throw new System.Exception("Incompatible data: Number of data points less than number of terms");

            // put zeros in the solution vector
            for (int i = 0; i < nt; i++)
                solution[i] = 0;

            // create the basis functions

            if (fit == FitType.Linear) nt = 2;

            // The switch uses the local nt, so a Linear fit always builds two columns, while the
            // zeroing above used the caller's nt. The zero flag affects only Linear and Polynom.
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

        // function computes normal equations; system of normal equation is stored in matrix 'a'
        static void ComputeNormalEquations(int np, int nt, double[,] basis, double[] y, double[,] a)
        {
            // compute g and C matrices
            double arg;
            // Builds the augmented system BᵀB·c = Bᵀy: columns 0..nt−1 hold BᵀB and column nt
            // holds Bᵀy. The matrix is symmetric, so each product is computed once for j ≥ i and
            // written to both halves.
            for (int i = 0; i < nt; i++)
            {
                arg = 0;
                for (int k = 0; k < np; k++)
                    arg += y[k] * basis[k, i];

                // constant coefficient is stored in [i][nt] element
                a[i, nt] = arg;

                for (int j = i; j < nt; j++)
                {
                    arg = 0;
                    for (int k = 0; k < np; k++)
                        arg += basis[k, j] * basis[k, i];

                    a[j, i] = arg;
                    a[i, j] = arg;
                }
            }
        }

        // function normalizes and solves system of normal equations using Gauss elimination method
        static void NormalizeAndSolveGauss(int np, int nt, double[,] basis, double[] y, double[] solution)
        {
            // create normal equations, the matrix a[i][j] has n rows and (n+1) columns.
            // the extra (n+1)-th column represents constants in the system of normal
            // equations.
            double[,] a = new double[nt, nt + 1];

            ComputeNormalEquations(np, nt, basis, y, a);

            // solve normal equations using Gauss elimination
            if (!SolveGauss(a, solution, 0))
            {
                // Raised when elimination meets a column whose remaining entries are all exactly
                // zero, since epsilon is 0. The solution then keeps the zeros CreateBasis wrote.
                throw new System.Exception("Incompatible data: No solution");
            }
        }

        // solve matrix equation: Ax = y using Gauss elimination method, A: a[0..n-1][0..n]
        static bool SolveGauss(double[,] a, double[] x, double epsilon)
        {
            // number of equations
            int n = a.GetLength(0);
            // a must have n rows and at least n + 1 columns, the last holding the right-hand side,
            // and x must hold n values.
            if (x.Length < n || a.GetLength(1) < n + 1)
                throw new System.ArgumentException("Dimension of matrix is not correct.");

            int k;
            int maxRow;
            double maxE;
            double temp;
            bool solved = true;

            // forward sweep
            // looking for the largest pivot element
            for (k = 0; k < n; k++)
            {
                // Partial pivoting swaps up the row with the largest magnitude in column k. This
                // keeps every multiplier at most 1 in magnitude and limits the growth of rounding
                // error.
                maxRow = k;
                maxE = System.Math.Abs(a[k, k]);
                for (int i = k + 1; i < n; i++)
                {
                    if (maxE < System.Math.Abs(a[i, k]))
                    {
                        maxE = System.Math.Abs(a[i, k]);
                        maxRow = i;
                    }
                }

                // maxE == 0 if matrix is singular
                if (System.Math.Abs(maxE) > (epsilon))
                {
                    // swap rows (pivoting)
                    for (int j = k; j <= n; j++)
                    {
                        temp = a[k, j];
                        a[k, j] = a[maxRow, j];
                        a[maxRow, j] = temp;
                    }

                    // Eliminates column k below the pivot. The inner loop runs through column n so
                    // the right-hand side is updated along with the matrix.
                    for (int i = k + 1; i < n; i++)
                    {
                        temp = a[i, k] / a[k, k];
                        a[i, k] = 0;
                        for (int j = k + 1; j <= n; j++)
                            a[i, j] -= temp * a[k, j];

                    }
                }
                else
                {
                    // On a singular column the forward sweep stops, and x is never written.
                    solved = false;
                    break;
                }
            }

            // back substitution
            if (solved)
            {
                // Back substitution on the upper-triangular result, from the last unknown upward.
                for (k = n - 1; k >= 0; k--)
                {
                    x[k] = a[k, n];
                    for (int j = k + 1; j < n; j++)
                        x[k] -= a[k, j] * x[j];

                    x[k] = x[k] / a[k, k];
                }
            }

            return solved;
        }

        // solve A(mxn)x(n) = y(m) using Golub-Reinsch orthogonal-transformation algorithm
        static bool SolveOrtho(int n, int m, double[,] a, double[] b, double[] x)
        {
            // n is the number of rows (points) and m the number of columns (terms); a holds n×m
            // values and b holds n values.
            if (n <= 0 || m <= 0) return false;

            double[] r = new double[n];
            // h is a working copy, so the caller's matrix is left untouched. g stores the
            // upper-triangular factor packed row by row in m(m+1)/2 entries, each row starting
            // with its diagonal.
            double[,] h = new double[n, m];
            double[] g = new double[m * (m + 1) / 2];

            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    h[i, j] = a[i, j];
                }
            }

            double arg, s;
            int l = -1;
            bool ok = true;
            // Gram–Schmidt pass: column j becomes the next orthogonal vector r, its squared length
            // s goes into g, and r·b goes into x[j]. Each later column has its projection onto r
            // removed while r·h[:,i] is appended to g. b needs no reduction because the r vectors
            // are mutually orthogonal. A zero s means column j depends on earlier columns, or is
            // all zero, and the fit fails.
            for (int j = 0; j < m; j++)
            {
                s = 0;
                for (int i = 0; i < n; i++)
                {
                    arg = r[i] = h[i, j];
                    s += arg * arg;
                }

                if (s == 0)
                {
                    ok = false;
                    break;
                }
                g[++l] = s;
                arg = 0;
                for (int i = 0; i < n; i++)
                    arg += (double)r[i] * b[i];

                x[j] = arg;

                for (int i = j + 1; i < m; i++)
                {
                    arg = 0;
                    for (int k = 0; k < n; k++)
                        arg += (double)r[k] * h[k, i];

                    g[++l] = arg;
                    arg /= (double)s;
                    for (int k = 0; k < n; k++)
                        h[k, i] -= (double)r[k] * arg;
                }
            }

            if (ok)
            {
                // compute coefficients (solution)
                int mPlus1 = m + 1;
                int mMinus1 = m;
                // Back substitution over the packed factor. l starts at the last diagonal, the
                // entry for column j sits at j + indexG, and dividing by s undoes the unnormalized
                // r. For m = 2, g = [s0, r0·h1, s1]: x1 = x1 / g[2], l drops to 0, then x0 = (x0 −
                // g[1]·x1) / g[0].
                while (--mMinus1 >= 0)
                {
                    int indexG = l - mMinus1;
                    arg = (double)x[mMinus1];
                    for (int j = mMinus1 + 1; j < m; j++)
                        arg -= (double)g[j + indexG] * (double)x[j];

                    x[mMinus1] = arg / g[l];
                    // Steps from this row's diagonal back to the previous row's diagonal, since
                    // that row has m − mMinus1 + 1 entries.
                    l += mMinus1 - mPlus1;
                }
            }

            return ok;
        }

        // function computes fitted values, residuals, the standard deviation and the variance
        static void ComputeStatistics(int np, int nt, double factor, double[] y, double[] solution, double[,] basis, double[] yfit, double[] Residuals, ref double StandardDeviation, ref double Variance, FitType Fit)
        {
            // Rebuilds each fitted value from its basis row and the coefficients before they are
            // back-transformed. Power and exponential fits are therefore exponentiated here and
            // scaled by the sign factor, and residuals are taken against the original y.
            double sum = 0;
            for (int i = 0; i < np; i++)
            {
                yfit[i] = 0;
                for (int j = 0; j < nt; j++)
                {
                    yfit[i] = yfit[i] + solution[j] * basis[i, j];
                }

                if (Fit == FitType.Exponent)
                {
                    yfit[i] = factor * System.Math.Exp(yfit[i]);
                }
                else if (Fit == FitType.Power)
                {
                    yfit[i] = factor * System.Math.Exp(yfit[i]);
                }

                Residuals[i] = y[i] - yfit[i];
                sum += Residuals[i] * Residuals[i];
            }
            // Variance receives the residual sum of squares itself, with no division.
            Variance = sum;

            // this may be failed if ndf == np
            if (np == nt)
                StandardDeviation = 0;
            else
                StandardDeviation = System.Math.Sqrt(sum / (np - nt));
        }

        //--------------------------------------------------
        // main methods
        //--------------------------------------------------

        // solve least square problems
        public static void SolveLeastSquares(int np, double[] x, double[] y, int nt, double[] solution, FitType fit, bool zero)
        {
            // Convenience overload that skips fitted values and statistics and uses the Gauss
            // solver.
            double a = .0;
            double b = .0;
            SolveLeastSquares(np, x, y, nt, solution, fit, null, null, ref a, ref b, zero, false);
        }

        // solve least square problems and compute fitted values, residuals, the standard deviation and the variance
        public static void SolveLeastSquares(int np, double[] x, double[] y, int nt, double[] solution, FitType fit, double[] yfit, double[] residuals, ref double StandardDeviation, ref double Variance, bool zero, bool orto)
        {
            // factor carries the sign from a log transform or, for a zero-intercept polynomial,
            // the constant term taken from solution[0] on entry. p and t are the data the basis is
            // built from: the original arrays unless a transform applies.
            double factor = 0;
            double[] p = x;
            double[] t = y;

            // check fit type
            if (fit == FitType.Power || fit == FitType.Logarithmic || fit == FitType.Exponent)
            {
                // Two-term fits ignore the requested term count. Transformed copies are allocated
                // so x and y stay unchanged.
                nt = 2;
                p = new double[np];
                t = new double[np];

                if (fit == FitType.Power)
                    factor = PowerTransform(np, x, y, p, t);
                else
                {
                    if (fit == FitType.Exponent)
                        factor = ExpoTransform(np, x, y, p, t);
                    else
                        factor = LogTransform(np, x, y, p, t);
                }
            }
            if (fit == FitType.Linear) nt = 2;

            // fitted curve passes through zero
            if (zero && fit == FitType.Polynom)
            {
                // The constant column is dropped, so one fewer term is solved for. solution must
                // still have room for the original nt entries, because the coefficients are
                // shifted back up afterwards.
                factor = solution[0];
                nt -= 1;
            }

            // create matrix
            double[,] v = new double[np, nt];
            // Throws for fewer than 2 points, fewer than 1 term, or more terms than points.
            CreateBasis(np, p, t, nt, solution, v, fit, zero);

            // solve least square problems
            if (orto)
            {
                // orto selects the orthogonalization, which works on the basis directly; a
                // linearly dependent basis throws on either route.
                if (!SolveOrtho(np, nt, v, t, solution))
                {
                    throw new System.Exception("Incompatible data: No solution.");
                }
            }
            else
            {
                NormalizeAndSolveGauss(np, nt, v, t, solution);
            }

            // Statistics are computed only when both output arrays are supplied, and they use the
            // coefficients before the back-transform below.
            if (yfit != null && residuals != null)
            {
                // compute fitted values, standard deviation and variance
                ComputeStatistics(np, nt, factor, y, solution, v, yfit, residuals, ref StandardDeviation, ref Variance, fit);
            }

            // transformation of solution
            switch (fit)
            {
                // exp(ln a) recovers a, times the sign, so Aproximate evaluates a·x^b.
                case FitType.Power:
                    solution[0] = factor * System.Math.Exp(solution[0]);
                    break;
                case FitType.Exponent:
                    solution[0] = factor * System.Math.Exp(solution[0]);
                    break;
                // y = c·ln x + d is rewritten as c·ln(b·x) with b = sign·e^(d/c), matching
                // Aproximate's coeffs[0]·ln(x·coeffs[1]). A zero slope makes d/c non-finite.
                case FitType.Logarithmic:
                    solution[1] = factor * System.Math.Exp(solution[1] / solution[0]);
                    break;
                case FitType.Polynom:
                    // Shifts the coefficients up one slot and puts the constant back in front. For
                    // nt = 3 the solve gives [c1, c2, _], which becomes [factor, c1, c2].
                    if (zero)
                    {
                        // move solution up
                        for (int i = solution.Length - 1; i > 0; i--)
                        {
                            solution[i] = solution[i - 1];
                        }
                        solution[0] = factor;
                    }
                    break;
            }
        }

        /// <summary>
        /// Evaluates a fitted curve at xvalue using the coefficient layout left by
        /// SolveLeastSquares; an unhandled fit type returns 0.
        /// </summary>
        public static double Aproximate(FitType fit, double[] coeffs, double xvalue)
        {
            double yvalue = 0;
            switch (fit)
            {
                case FitType.Linear:
                case FitType.Polynom:
                    // Coefficients are in ascending power and use a running power of x; [1, 2, 3]
                    // at x = 2 gives 1 + 4 + 12 = 17.
                    double xpower = 1;
                    for (int i = 0; i < coeffs.Length; ++i)
                    {
                        if (i > 0) xpower *= xvalue;
                        yvalue += coeffs[i] * xpower;
                    }
                    break;
                case FitType.Power:
                    yvalue = coeffs[0] * System.Math.Pow(xvalue, coeffs[1]);
                    break;
                case FitType.Exponent:
                    yvalue = coeffs[0] * System.Math.Exp(xvalue * coeffs[1]);
                    break;
                case FitType.Logarithmic:
                    yvalue = coeffs[0] * System.Math.Log(xvalue * coeffs[1]);
                    break;
                case FitType.Fourier:

                    // Same term order as the Fourier basis: coeffs [a0, a1, b1, a2] give a0 +
                    // a1·cos x + b1·sin x + a2·cos 2x.
                    yvalue = coeffs[0];

                    for (int j = 1; j < coeffs.Length; j++)
                    {
                        int arg = (j + 1) / 2;
                        if (j % 2 == 1)
                        {
                            yvalue += coeffs[j] * System.Math.Cos(arg * xvalue);
                        }
                        else
                        {
                            yvalue += coeffs[j] * System.Math.Sin(arg * xvalue);
                        }
                    }
                    break;
            }
            return yvalue;
        }

    }
}
