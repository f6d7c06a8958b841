/*
 * A typed list of TabPosition items. The Unit-taking Add overloads build a new TabPosition, so an
 * auto position throws there. All members work on InnerList directly, which bypasses
 * CollectionBase's OnInsert and OnRemove hooks.
 */
using System;
using System.Collections;
using System.Drawing.Design;

namespace C1.FenleVelClient
{
	/// <summary>
	/// TabPositionCollection
	///</summary>
	internal class TabPositionCollection : CollectionBase
	{
		/// <include file='Doc/TabPositionCollection.xml' path='TabPositionCollection/Test/PublicMethods/Add/Normal/*' />
		public int Add(Unit position)
		{
			// The item gets Left alignment and a space fill through TabPosition's chained
			// constructors.
			return Add(new TabPosition(position));
		}
		
		/// <include file='Doc/TabPositionCollection.xml' path='TabPositionCollection/Test/PublicMethods/Add/Normal/*' />
		public int Add(Unit position, TabAlignmentEnum alignment)
		{
			return Add(new TabPosition(position, alignment));
		}

		/// <include file='Doc/TabPositionCollection.xml' path='TabPositionCollection/Test/PublicMethods/Add/Normal/*' />
        public int Add(TabPosition value)
		{
			// Returns the index of the new item, which equals the count before the add.
			return InnerList.Add(value);
		}
		
		/// <include file='Doc/TabPositionCollection.xml' path='TabPositionCollection/Test/PublicMethods/Insert/Normal/*' />
        public void Insert(int index, TabPosition value)
		{
			InnerList.Insert(index, value);
		}

		/// <include file='Doc/TabPositionCollection.xml' path='TabPositionCollection/Test/PublicMethods/Remove/Normal/*' />
        public void Remove(TabPosition value)
		{
			// Matches by ArrayList equality; if the item is not in the list, nothing changes.
			InnerList.Remove(value);
		}

		/// <include file='Doc/TabPositionCollection.xml' path='TabPositionCollection/Test/PublicMethods/IndexOf/Normal/*' />
		public int IndexOf(TabPosition value)
		{
			// Returns -1 when the item is absent.
			return InnerList.IndexOf(value);
		}
		
		/// <include file='Doc/TabPositionCollection.xml' path='TabPositionCollection/Test/PublicProperties/Item/Normal/*' />
		public TabPosition this[int index]
		{
			get
			{
				return (TabPosition) InnerList[index];
			}
			set
			{
				// Replaces the slot directly, with no type check or auto check on the new value.
				InnerList[index] = value;
			}
		}
	}
}
