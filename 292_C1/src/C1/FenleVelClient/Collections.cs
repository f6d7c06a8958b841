/*
 * Declares the delegate for collection-change events and the callbacks a collection makes to its
 * owner. There are bracketing calls for batch updates and paired before-and-after calls for each
 * inserted, removed or replaced item, giving its index.
 */
namespace C1.FenleVelClient
{
	internal delegate void EventCollectionChangeEventHandler(object sender, EventCollectionChangeEventArgs e);

	// Custom interface for owned collections
	internal interface ICollectionOwner
	{
		void BeginCollectionUpdate(object collection);
		void EndCollectionUpdate(object collection);

		void OnItemInserting(object collection, int index, object element);
		void OnItemInserted(object collection, int index, object element);
		void OnItemRemoving(object collection, int index, object element);
		void OnItemRemoved(object collection, int index, object element);
		void OnItemChanging(object collection, int index, object oldElement, object element);
		void OnItemChanged(object collection, int index, object oldElement, object element);
	}
}
