namespace C1.Win.LandeRo
{
    internal class CharPairCol : System.Collections.CollectionBase
    {
		/// <summary>
		/// Ignores a pair whose Left and Right both match an existing item, so the list never holds
		/// duplicates. Each Add scans the whole list.
		/// </summary>
		public void Add(CharPair item)
		{
			bool foundFlag = false;
			foreach (CharPair rd in InnerList)
			{
				if (rd.Left == item.Left && rd.Right == item.Right)
				{
					foundFlag = true;
					break;
				}

			}
			if (foundFlag == false)
				InnerList.Add(item);
		}

		// Get a CharPair by specified index.
		public CharPair this[int index]
		{
			get
			{
				// The appropriate item is retrieved from the underlying 
				// list object using its implicit indexing property.
				return (CharPair)InnerList[index];
			}
		}
		// Remove a CharPair by specified index.
		public void Remove(int index)
		{
			InnerList.RemoveAt(index);
		}

		// Clear the collection.
		public void Clear()
		{
			InnerList.Clear();
		}
	}

}
