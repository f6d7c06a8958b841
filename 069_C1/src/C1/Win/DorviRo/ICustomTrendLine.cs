namespace C1.Win.DorviRo
{
	/// <summary>
	/// A user-defined trend line.
	/// </summary>
	public interface ICustomTrendLine
	{
		/// <summary>
		/// Calculate computing points in the TrendLine's point array.
		/// </summary>
		/// <param name="tl">The TrendLine object for the ICustomTrendLine.</param>
		/// <param name="x">An array containing the X values of the data set</param>
		/// <param name="y">An array containing the Y values of the data set</param>
		void Calculate(TrendLine tl, double[] x, double[] y);
		/// <summary>
		/// Get an array containing the X values for the custom series.
		/// </summary>
		/// <returns>An array of doubles containing the X values for points in the custom series.</returns>
		double[] GetXValues();
		/// <summary>
		/// Get an array containing the Y values for the custom series.
		/// </summary>
		double[] GetYValues();
		/// <summary>
		/// Text describing the trend line.
		/// </summary>
		string Text {
			// This is the text shown for the custom trend line.
			get;
		}
		/// <summary>
		/// Gets the Y value for an X value.
		/// </summary>
		double GetY(double x);
	}
}
