using System;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Calculates descriptive statistics of data arrays.
	/// </summary>
	internal class DescriptiveStatistics
	{
		/// <summary>
		/// среднее значение массива. возвращает double.NaN если какое-то из значений == double.NaN
		/// </summary>
		public static double MeanOfChartData(ChartDataArray arr)
		{
			// Null chart data throws ArgumentNullException here, while an empty value array is
			// rejected later by MeanExcludingValue with ArgumentException.
			if(arr == null)
				throw new ArgumentNullException("arr");

			// Values come from the series points for this array's data kind, and Hole, converted
			// to double, marks the entries that MeanExcludingValue skips.
			double[] data = arr.series.SeriesPoints.GetValues(arr.dataKind);

			double hole = ToDouble(arr.Hole);

			return MeanExcludingValue(data, hole);
		}
		public static double MeanExcludingValue(double[] arr, double hole)
		{
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();


			// --------------------------------------------
			//		average
			// --------------------------------------------
			double avg = 0;

			int count = arr.Length;
			int holesCount = 0;
			for(int i = 0; i < count; i++)
			{
				double n = arr[i];
				// Exact equality is used, so a NaN hole matches nothing and NaN elements are
				// summed, making the result NaN.
				if(n == hole)
					continue;

				avg += n;
				// This counter grows for every non-hole value and becomes the divisor; for example
				// {2, H, 4} sums 6 over 2 for a mean of 3.
				holesCount ++;
			}

			// When every element equals the hole nothing is left to average, so this throws rather
			// than divide by zero.
			if(holesCount == 0)
				throw new ArgumentException();

			return avg/holesCount;
		}
		/// <summary>
		/// среднее значение массива. возвращает double.NaN если какое-то из значений == double.NaN
		/// </summary>
		public static double Mean(double[] arr)
		{
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();


			// --------------------------------------------
			//		average
			// --------------------------------------------
			double avg = 0;

			int length = arr.Length;
			for (int i = 0; i < length; i++)
				avg += arr[i];

			// No element is skipped here; {1, 2, 6} sums 9 and divides by 3.
			return avg/length;
		}
		public static double MeanOfArray(System.Array arr)
		{
			if(arr == null || arr.Length == 0)
				throw new System.ArgumentException();


			// --------------------------------------------
			//		average
			// --------------------------------------------
			double avg = 0;

			int length = arr.Length;
			for (int i = 0; i < length; i++)
				avg += ToDouble(arr.GetValue(i));

			return avg/length;
		}


		/// <summary>
		/// минимальное значение ряда. 
		/// </summary>
		public static double MinOfChartData(ChartDataArray arr)
		{
			if(arr == null)
				throw new ArgumentNullException("arr");

			double[] data = arr.series.SeriesPoints.GetValues(arr.dataKind);

			double hole = ToDouble(arr.Hole);

			return MinExcludingValue(data, hole);
		}
		public static double MinExcludingValue(double[] arr, double hole)
		{
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			// --------------------------------------------
			//		min 
			// --------------------------------------------
			double min = double.MaxValue;

			// min starts at double.MaxValue so any kept value replaces it; when every element
			// equals the hole, nothing replaces it and double.MaxValue is returned.
			int length = arr.Length;
			for (int i = 0; i < length; i++)
			{
				double yn = arr[i];
				if(yn == hole)
					continue;

				// A NaN element compares false here, so NaN never becomes the minimum.
				if(yn < min)
					min = yn;
			}

			return min;
		}
		public static double Min(double[] arr)
		{
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			// --------------------------------------------
			//		min 
			// --------------------------------------------
			double min = arr[0];

			int length = arr.Length;
			// The loop starts at index 1 because arr[0] seeds min; a NaN at index 0 therefore
			// stays the result, while later NaNs are passed over.
			for (int i = 1; i < length; i++)
			{
				double yn = arr[i];
				if(yn < min)
					min = yn;
			}

			return min;
		}
		public static double MinOfArray(System.Array arr)
		{
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			// --------------------------------------------
			//		min 
			// --------------------------------------------
			double min = ToDouble(arr.GetValue(0));

			int length = arr.Length;
			for (int i = 1; i < length; i++)
			{
				double yn = ToDouble(arr.GetValue(i));
				if(yn < min)
					min = yn;
			}

			return min;
		}

		/// <summary>
		/// максимальное значение ряда
		/// </summary>
		public static double MaxOfChartData(ChartDataArray arr)
		{
			if(arr == null)
				throw new ArgumentNullException("arr");

			double[] data = arr.series.SeriesPoints.GetValues(arr.dataKind);

			double hole = ToDouble(arr.Hole);

			return MaxExcludingValue(data, hole);
		}
		public static double MaxExcludingValue(double[] arr, double hole)
		{
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();


			// --------------------------------------------
			//		max 
			// --------------------------------------------
			double max = double.MinValue;
			// max starts at double.MinValue, the most negative finite double, which is returned
			// unchanged when every element is a hole.
			int length = arr.Length;
			for (int i = 0; i < length; i++)
			{
				double yn = arr[i];
				if(yn == hole)
					continue;

				if(yn > max)
					max = yn;
			}

			return max;
		}
		public static double Max(double[] arr)
		{
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();


			// --------------------------------------------
			//		max 
			// --------------------------------------------
			double max = arr[0];
			int length = arr.Length;
			for (int i = 1; i < length; i++)
			{
				double yn = arr[i];
				if(yn > max)
					max = yn;
			}

			return max;
		}
		public static double MaxOfArray(System.Array arr)
		{
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();


			// --------------------------------------------
			//		max 
			// --------------------------------------------
			double max = ToDouble(arr.GetValue(0));
			int length = arr.Length;
			for (int i = 1; i < length; i++)
			{
				double yn = ToDouble(arr.GetValue(i));
				if(yn > max)
					max = yn;
			}

			return max;
		}

		/// <summary>
		/// несмещённая дисперсия 
		/// </summary>
		public static double VarianceOfChartData(ChartDataArray arr)
		{
			if(arr == null)
				throw new ArgumentNullException("arr");

			double[] data = arr.series.SeriesPoints.GetValues(arr.dataKind);

			double hole = ToDouble(arr.Hole);

			return VarianceExcludingValue(data, hole);
		}
		public static double Variance(double[] arr)
		{
			// Passing null as the reference array makes every deviation measure from the array's
			// own mean.
			return VarianceOfDifferences(arr, null);
		}
		public static double VarianceOfDifferences(double[] arr, double[] sARR)
		{
			// --------------------------------------------
			//		checks
			// --------------------------------------------
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			if(sARR != null)
			{
				if(arr.Length != sARR.Length)
					throw new System.ArgumentException();
			}


			// --------------------------------------------
			//	 calculate variance = sqr stdv 
			// --------------------------------------------
			double sAvg = 0;
			// Without a reference array every deviation is taken from the overall mean; with one,
			// sAvg is replaced per element by sARR[i] inside the loop.
			if(sARR == null)
				sAvg = Mean( arr );

			double variance = 0;
			int count = arr.Length;
			double stdv = 0;

			for (int i = 0; i < count; i++)
			{
				if(sARR != null)
					sAvg = sARR[i];

				stdv = sAvg - arr[i];
				variance += stdv*stdv;
			}

			// Dividing by count - 1 gives the sample variance: {1, 2, 3} has mean 2, squared
			// deviations 1 + 0 + 1 = 2, and variance 2 / 2 = 1. A single element gives 0 / 0,
			// which is NaN.
			variance /= count - 1;

			return variance;
		}
		public static double VarianceExcludingValue(double[] arr, double hole)
		{
			return VarianceOfDifferencesExcluding( arr, null, hole );
		}
		public static double VarianceOfDifferencesExcluding( double[] arr, double[] sARR, double hole)
		{
			// --------------------------------------------
			//		checks
			// --------------------------------------------
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			if(sARR != null)
			{
				if(arr.Length != sARR.Length)
					throw new System.ArgumentException();
			}


			// --------------------------------------------
			//	 calculate variance = sqr stdv 
			// --------------------------------------------
			double sAvg = 0;
			// This mean also skips holes, and it throws if every element is a hole.
			if(sARR == null)
				sAvg = MeanExcludingValue( arr, hole );

			double variance = 0;
			int count = arr.Length;
			int used = 0;
			double stdv = 0;

			for (int i = 0; i < count; i++)
			{
				double y = arr[i];
				// Holes are left out of both the sum and the count even when a reference array is
				// given, and the matching sARR entry is then ignored too.
				if(y == hole)
					continue;
				used++;

				if(sARR != null)
					sAvg = sARR[i];
				stdv = sAvg - y;
				variance += stdv*stdv;
			}

			// The divisor counts only the elements used, holes excluded. Example: {1, H, 3} sums 2
			// and divides by 1.
			variance /= used - 1;

			return variance;
		}
		public static double VarianceOfArray(System.Array arr)
		{
			return VarianceOfObjectDifferences(arr, null);
		}
		public static double VarianceOfObjectDifferences(System.Array arr, System.Array sARR)
		{
			// --------------------------------------------
			//		checks
			// --------------------------------------------
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			if(sARR != null)
			{
				if(arr.Length != sARR.Length)
					throw new System.ArgumentException();
			}


			// --------------------------------------------
			//	 calculate variance = sqr stdv 
			// --------------------------------------------
			double sAvg = 0;
			if(sARR == null)
				sAvg = MeanOfArray(arr);

			double variance = 0;
			int count = arr.Length;
			double stdv = 0;

			for (int i = 0; i < count; i++)
			{
				if(sARR != null)
					sAvg = ToDouble(sARR.GetValue(i));
				stdv = sAvg - ToDouble(arr.GetValue(i));
				variance += stdv*stdv;
			}

			variance /= count - 1;

			return variance;
		}
		/// <summary>
		/// стандартное отклонение
		/// </summary>
		public static double StdDevOfChartData(ChartDataArray arr)
		{
			if(arr == null)
				throw new ArgumentNullException("arr");

			double[] data = arr.series.SeriesPoints.GetValues(arr.dataKind);

			double hole = ToDouble(arr.Hole);

			return StdDevExcludingValue(data, hole);
		}
		public static double StdDev(double[] arr)
		{
			return StdDevOfDifferences(arr, null);
		}
		public static double StdDevOfDifferences(double[] arr, double[] sARR)
		{
			// --------------------------------------------
			//		checks
			// --------------------------------------------
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			// The result is the square root of the sample variance, so {1, 2, 3} gives 1.
			return Math.Sqrt( VarianceOfDifferences( arr, sARR));
		}
		public static double StdDevExcludingValue(double[] arr, double hole)
		{
			return StdDevOfDifferencesExcluding( arr, null, hole );
		}
		public static double StdDevOfDifferencesExcluding( double[] arr, double[] sARR, double hole)
		{
			// --------------------------------------------
			//		checks
			// --------------------------------------------
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			// Holes are excluded by the variance call, so {1, H, 3} gives the square root of 2.
			return Math.Sqrt( VarianceOfDifferencesExcluding( arr, sARR, hole ) );
		}
		public static double StdDevOfArray(System.Array arr)
		{
			return StdDevOfObjectDifferences(arr, null);
		}
		public static double StdDevOfObjectDifferences(System.Array arr, System.Array sARR)
		{
			// --------------------------------------------
			//		checks
			// --------------------------------------------
			if(arr == null ||arr.Length == 0)
				throw new System.ArgumentException();

			return Math.Sqrt( VarianceOfObjectDifferences( arr, sARR ) );
		}

		// convert variant to double
		// Require! no checks
		static double ToDouble(object oValue)
		{
			return Convert.ToDouble(oValue);
		}

		// slope
		public static double RegressionSlope(System.Array xARR, System.Array yARR)
		{
			double xAvg = 0;
			double yAvg = 0;

			// The averages are computed as a by-product and discarded here.
			return SolveLinearRegression(xARR, yARR, ref xAvg, ref yAvg);
		}
		public static double SolveLinearRegression(System.Array xARR, System.Array yARR, ref double xAvg, ref double yAvg)
		{
			// --------------------------------------------
			//		checks
			// --------------------------------------------
			if(xARR == null ||xARR.Length == 0)
				throw new System.ArgumentException();

			if(yARR == null ||  xARR.Length != yARR.Length)
				throw new System.ArgumentException();

			// --------------------------------------------
			//	 calculate slope
			// --------------------------------------------
			int count = xARR.Length;

			// s1 and s2 sum x and y, s3 sums x squared and s4 sums x times y, so one pass gathers
			// all four.
			double s1 = 0;
			double s2 = 0;
			double s3 = 0;
			double s4 = 0;
			for(int i = 0; i < count; i++)
			{
				double x = ToDouble(xARR.GetValue(i));
				double y = ToDouble(yARR.GetValue(i));
				
				s1 += x;
				s2 += y;
				
				s3 += x*x;
				s4 += x*y;
			}

			// div is n times the sum of x squared minus the square of the sum of x. It is exactly
			// zero for a single point and, barring rounding, whenever all x are equal. No unique
			// slope exists then, so the method throws.
			double div = count*s3 - s1*s1;

			if(div == 0)
				throw new ArgumentException(LocalizationManager.GetString("Solution does not exist."));

			// The averages are assigned only after the check, so on failure the ref arguments keep
			// their incoming values.
			xAvg = s1 / count;
			yAvg = s2 / count;

			// Least-squares slope: x = {1, 2, 3} and y = {2, 4, 6} give s1 = 6, s2 = 12, s3 = 14,
			// s4 = 28 and div = 42 - 36 = 6. The slope is then (84 - 72) / 6 = 2.
			return (count*s4-s1*s2) / div;
		}

		// intercept
		public static double RegressionIntercept(System.Array xARR, System.Array yARR)
		{
			double xavg = 0;
			double yavg = 0;
			double q = SolveLinearRegression(xARR, yARR, ref xavg, ref yavg);
			// The fitted line passes through the mean point, so intercept = yAvg - slope * xAvg;
			// the slope example gives 4 - 2 * 2 = 0.
			return yavg - q * xavg;
		}


		// correlation coefficient
		public static double CorrelationSquared(System.Array xARR, System.Array yARR)
		{
			// --------------------------------------------
			//		checks
			// --------------------------------------------
			if(xARR == null ||xARR.Length == 0)
				throw new System.ArgumentException();

			if(yARR == null ||  xARR.Length != yARR.Length)
				throw new System.ArgumentException();

			// --------------------------------------------
			//	 calculate correlation coefficient
			// --------------------------------------------
			int count = xARR.Length;

			// s1 to s5 hold the sums of x, y, x squared, y squared and x times y.
			double s1 = 0;
			double s2 = 0;
			double s3 = 0;
			double s4 = 0;
			double s5 = 0;
			for(int i = 0; i < count; i++)
			{
				double x = ToDouble(xARR.GetValue(i));
				double y = ToDouble(yARR.GetValue(i));
				
				s1 += x;
				s2 += y;
				
				s3 += x*x;
				s4 += y*y;

				s5 += x*y;
			}

			double dim = count*s5-s1*s2;

			// r squared is dim squared over the product of the two spread terms. For y = 2x on {1,
			// 2, 3}, dim = 84 - 72 = 12 and the spread terms are 42 - 36 = 6 and 168 - 144 = 24,
			// so 144 / 144 gives 1. If either variable is constant, the numerator and denominator
			// are both zero and the division yields NaN rather than throwing.
			return dim*dim / ((count*s3-s1*s1) * (count*s4-s2*s2));
		}
	}
}
