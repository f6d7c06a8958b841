/*
 * Keeps each layer's ParentMap tied to membership: inserted layers get this collection's map, and
 * removed or cleared layers get null, after the base hooks attach or detach notification.
 */
namespace C1.Win.Map
{
	/// <summary>
	/// Represents a collection of <see cref="MapLayer"/> objects.
	/// </summary>
	public class MapLayersCollection : MapCollectionBase<MapLayer>
	{
		private readonly C1Map _map;

		internal MapLayersCollection(C1Map map)
		{
			_map = map;
		}

		internal override MapLayer CreateItem()
		{
			// AddNew throws for layers; callers must construct a layer and add it themselves.
			throw new System.NotSupportedException();
		}

		#region overrides
		internal override void OnInserted(int index, MapLayer item)
		{
			base.OnInserted(index, item);
			item.ParentMap = _map;
		}

		internal override void OnRemoving(int index, MapLayer item)
		{
			base.OnRemoving(index, item);
			item.ParentMap = null;
		}

		internal override void OnClearing()
		{
			base.OnClearing();
			foreach (var item in this)
			{
				item.ParentMap = null;
			}
		}
		#endregion
	}
}
