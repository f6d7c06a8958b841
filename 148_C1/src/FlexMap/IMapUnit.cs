namespace C1.FlexMap
{
	/// <summary>
	/// Represents base class of map measurement unit.
	/// </summary>
	public interface IMapUnit
	{
		/// <summary>
		/// Gets name of the unit system.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets abbreviation of the unit system.
		/// </summary>
		string Abbreviation { get; }

		/// <summary>
		/// Gets distance in meters, that is represented by a length of a one such unit.
		/// </summary>
		double MetersPerUnit { get; }
	}
}
