namespace C1.Win.Map
{
	/// <summary>
	/// Represents a collection of <see cref="MapLegendItem"/> objects.
	/// </summary>
	public class MapLegendItemsCollection : MapCollectionBase<MapLegendItem>
	{
		internal override MapLegendItem CreateItem()
		{
			// Supplies the instance for AddNew and the designer's add command.
			return new MapLegendItem();
		}
	}
}
