namespace C1.iOS.Grid
{
	/// <summary>
	/// Defines an aggregate function that can be applied to a column or a group.
	/// </summary>
	public enum GridAggregate
	{
		/// <summary>
		/// Do not apply an aggregate function.
		/// </summary>
		None = 0,

		/// <summary>
		/// A summation of all the item values.
		/// </summary>
		Sum,

		/// <summary>
		/// The number of items that are not null.
		/// </summary>
		Count,

		/// <summary>
		/// The average of all the item values.
		/// </summary>
		Average,

		/// <summary>
		/// The largest item value.
		/// </summary>
		Maximum,

		/// <summary>
		/// The smallest item value.
		/// </summary>
		Minimum,

		/// <summary>
		/// Range of values.
		/// </summary>
		Range,

		/// <summary>
		/// Sample standard deviation.
		/// </summary>
		Std,

		/// <summary>
		/// Sample variance.
		/// </summary>
		Var,

		/// <summary>
		/// Population standard deviation.
		/// </summary>
		StdPop,

		/// <summary>
		/// Population variance.
		/// </summary>
		VarPop,

		/// <summary>
		/// Custom aggregate function, defined by the user.
		/// </summary>
		Custom,
	}
}
