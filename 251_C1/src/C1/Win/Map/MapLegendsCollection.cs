namespace C1.Win.Map
{
	/// <summary>
	/// Represents a collection of <see cref="MapLegend"/> objects.
	/// </summary>
	public class MapLegendsCollection : MapCollectionBase<MapLegend>
	{
		internal override MapLegend CreateItem()
		{
			// Supplies the instance for AddNew and the designer's add command.
			return new MapLegend();
		}
	}
}
