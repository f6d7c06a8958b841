using System;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Calculates a regression curve for the given data.
	/// </summary>
	internal class RegressionFit
	{
		/// <summary>
		/// The x and y arrays are kept by reference, so the intercept shift in TryFit changes the
		/// caller's y array.
		/// </summary>
		private double[] _x;
		private double[] _y;

		private double[] _coeffs = null;
		/// <summary>
		/// False until a fit succeeds; any setter that changes a fit parameter resets it, so
		/// GetCoefficients then returns null.
		/// </summary>
		private bool _isCalculated = false;
		private bool _fit=false;
		private FitType _orderType;
		private int _order = 2;
		double _intercept;

		// get coeffs
		/// <summary>
		/// Gets the coefficients.
		/// </summary>
		public double[] GetCoefficients()
		{
			if (!_isCalculated)
				return null;

			return _coeffs;
		}

		/// <summary>
		/// Gets boolean value that indicate that regression is calculated.
		/// </summary>
		public bool IsCalculated()
		{
			return _isCalculated;
		}
		/// <summary>
		/// Only clears the flag; the coefficient array and stored data are kept, so Predict still
		/// works on the old coefficients.
		/// </summary>
		internal void Invalidate()
		{
			_isCalculated = false;
		}

		/// <summary>
		/// Gets or sets the regression type.
		/// </summary>
		public FitType GetFitType()
		{
			return _orderType;
		}
		public void SetFitType(FitType value)
		{
			if (_orderType != value)
			{
				this._orderType = value;

				_isCalculated = false;
			}
		}
		/// <summary>
		/// Gets or sets order of the regression polinom.
		/// </summary>
		public int GetOrder()
		{
			return this._order;
		}
		public void SetOrder(int value)
		{
			if (_order != value)
			{
				this._order = value;

				_isCalculated = false;
			}
		}

		/// <summary>
		/// Gets or sets boolean value that indicate whether the regression will be forced to interception value.
		/// </summary>
		public bool GetHasIntercept()
		{
			return _fit;
		}
		public void SetHasIntercept(bool value)
		{
			if (_fit != value)
			{
				_fit = value;

				_isCalculated = false;
			}
		}

		/// <summary>
		/// Gets or sets interception value, if Fit is set to true.
		/// </summary>
		public double GetIntercept()
		{
			return _intercept;
		}
		public void SetIntercept(double value)
		{
			if (_intercept != value)
			{
				_intercept = value;

				_isCalculated = false;
			}
		}

		/// <summary>
		/// Constructs a new <see cref="RegressionFit"/>
		/// instance using the default constructor of its base class.
		/// </summary>
		public RegressionFit()
		{
			
		}

		/// <summary>
		/// Constructs a new <see cref="RegressionFit"/> with one independent variable.
		/// </summary>
		/// <param name="x">Array of independent variable. May not be null.</param>
		/// <param name="y">Array of dependent variable. May not be null.</param>
		/// <param name="orderType">Type of regression.</param>
		public RegressionFit(double[] x, double[] y, FitType orderType) : this(x, y, orderType, 2)
		{
		}
	
		/// <summary>
		/// Constructs a new <see cref="RegressionFit"/> with one independent variable.
		/// </summary>
		/// <param name="x">Array of independent variable. May not be null.</param>
		/// <param name="y">Array of dependent variable. May not be null.</param>
		/// <param name="orderType">Type of regression.</param>
		/// <param name="order">Order of regression polinom.</param>
		public RegressionFit(double[] x, double[] y, FitType orderType, int order)
		{
			_orderType = orderType;
			_order = order;

			// A constructor fit never throws on failure; check IsCalculated afterwards.
			TryFit(x, y,null);
		}

		/// <summary>
		/// Calculate regression for given coordinates.
		/// </summary>
		/// <param name="x">Array of independent variable. May not be null.</param>
		/// <param name="y">Array of dependent variable. May not be null.</param>
		/// <returns>true of regression is calculated successfully</returns>
		public bool TryFit(double[] x, double[] y, RegressionStatistics stats)
		{
			_isCalculated = false;

			// x must not be null, and y must match its length, or the length check throws before
			// the try block.
			int count = x.Length;
			if (y.Length != count)
				throw new System.ArgumentException(LocalizationManager.GetString("x and y arrays must have the same length"));

			try
			{
				this._x = x;
				this._y = y;

				// The array is reused when its length already equals the order, so the caller gets
				// the same array back from an earlier fit.
				if (_coeffs == null || _coeffs.Length != _order)
				{
					_coeffs = new double[_order];
				}

				// For a linear fit with a fixed intercept, y is shifted down by the intercept so
				// the fit runs through zero. Example: intercept 2 turns y = {5, 7} into {3, 5}.
				// Calling TryFit again on the same array shifts it again.
				if (_orderType == FitType.Linear && _fit)
				{
					// move data to zero
					if (_intercept != 0.0)
					{
						for (int i = 0; i < _y.Length; i++)
							_y[i] -= _intercept;
					}

					_coeffs[0] = _intercept;
				}

				// calculate coefficients
				if (stats != null)
				{
					double[] yhat = new double[count];
					double[] residuals = new double[count];

					// Number of fitted parameters used for the degrees of freedom; non-polynomial
					// types always count two.
					int k = 2;
					if ((_orderType == FitType.Polynomial) || (_orderType == FitType.Linear))
						k = _order;

					double sse = 0;
					double ssr = 0;

					CurveFitter.FitWithStatistics(count, _x, _y, _order, _coeffs, (CurveFitter.CurveFitType) _orderType, yhat, residuals, ref sse, ref ssr, _fit, false);

					stats.coeffs = _coeffs;
					stats.sey = sse;
					stats.sse = ssr;

					// With a fixed intercept, R-squared and the regression sum use uncentered sums
					// of squares of the shifted y, not deviations from the mean.
					if (_orderType == FitType.Linear && _fit)
					{
						double sumY2real = 0;
						stats.ssr = 0.0;
						for (int i = 0; i < count; i++)
						{
							sumY2real += _y [i] * _y [i];
							stats.ssr += yhat [i] * _y [i];
						}
						
						stats.rsq = 1.0d - stats.sse / sumY2real;

						// Example: 10 points, order 2, fixed intercept gives 10 - 2 + 1 = 9
						// degrees of freedom.
						stats.df = count - k + 1;
						// If the error sum is zero, the ratio goes to infinity or NaN; it does not
						// throw.
						stats.fStatistic = stats.ssr * stats.df / stats.sse / (count - stats.df);
					}
					else
					{
						// The sample variance times (n - 1) gives the sum of squared deviations of
						// the fitted values from their mean.
						stats.ssr = DescriptiveStatistics.Variance(yhat) * (count - 1);

						// Example: 10 points, order 3 gives 7 degrees of freedom.
						stats.df = count - k;
						stats.fStatistic = stats.ssr * stats.df / stats.sse / (count - stats.df - 1);
						stats.rsq = DescriptiveStatistics.CorrelationSquared(_y, yhat);
					}
				}
				else
				{
					CurveFitter.Fit(count, _x, _y, _order, _coeffs, (CurveFitter.CurveFitType) _orderType, _fit);
				}

				_isCalculated = true;
			}
			catch (Exception)
			{
				_isCalculated = false; 
			}

			return _isCalculated;
		}
		

		/// <summary>
		/// Function y(x)
		/// </summary>
		public double Predict(double x)
		{
			// Coefficients are checked for presence only, not for IsCalculated, so values left
			// from a failed or stale fit are still evaluated.
			if (_coeffs != null)
			{
				return CurveFitter.Evaluate((CurveFitter.CurveFitType) _orderType, _coeffs, x);
			}

			throw new Exception(LocalizationManager.GetString("Regression coefficients are not calculated"));
		}

		/// <summary>
		/// Тип регрессии.
		/// </summary>
		public enum FitType
		{
			/// <summary>
			/// Линейный.
			/// </summary>
			Linear = 0,
			/// <summary>
			/// Экспоненциальный.
			/// </summary>
			Exponential = 1,
			/// <summary>
			/// Логарифмический.
			/// </summary>
			Logarithmic = 2,
			/// <summary>
			/// Степенной.
			/// </summary>
			Power = 3,
			/// <summary>
			/// Полиномиальный.
			/// </summary>
			Polynomial = 4,
			/// <summary>
			/// The cast to CurveFitter.CurveFitType relies on these numeric values matching that
			/// enum.
			/// </summary>
			Gaussian = 5,
		}
	}

}
