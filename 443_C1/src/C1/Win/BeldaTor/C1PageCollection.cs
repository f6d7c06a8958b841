/*
 * Holds pages keyed by each page's PageIndex, for lookup by that index.
 */
using System.Collections.ObjectModel;

namespace C1.Win.BeldaTor
{
	public class C1PageCollection : KeyedCollection<int, C1Page> 
	{
		protected override int GetKeyForItem(C1Page item)
		{
			return item.PageIndex;
		}
	}
}
