/*
 * Static helpers that keep an ICollectionItem's stored collection and index in step with the
 * collection that holds it.
 */
namespace C1.C1PrintDocument
{
	/// <summary>
	/// Summary description for ItemImpl.
	/// </summary>
	public class ItemImpl
	{
		public static void SetCollection(ICollectionItem self,ref GeneralCollection collectionField, GeneralCollection collectionValue)
		{
			// Assigning the same collection does nothing; otherwise the item leaves the old
			// collection before it is added to the new one.
			if(collectionField != collectionValue)
			{
				if(collectionField != null)
					collectionField.Remove(self);
				collectionField = collectionValue;
				if(collectionField != null)
					collectionField.Add(self);
			}
		}
		
		public static void SetIndex(ICollectionItem self, ref int indexField, int indexValue, GeneralCollection collectionValue)
		{
			if(collectionValue != null && indexField != indexValue)
			{
				int oldIndex = indexField;
				indexField = indexValue;
				// If Move throws, the old index is restored and the exception is rethrown; with no
				// collection the index is never changed.
				try
				{
					collectionValue.Move(oldIndex, indexValue);
				}
				catch
				{
					indexField = oldIndex;
					throw;
				}
			}
		}
	}
}
