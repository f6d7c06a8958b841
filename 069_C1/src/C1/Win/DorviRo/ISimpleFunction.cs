namespace C1.Win.DorviRo
{
	/// <summary>
	/// A function of one variable.
	/// </summary>
	public interface ISimpleFunction
	{
		/// <summary>
		/// Calculates the function value for x.
		/// </summary>
		double Calculate(double x);
	}
}
