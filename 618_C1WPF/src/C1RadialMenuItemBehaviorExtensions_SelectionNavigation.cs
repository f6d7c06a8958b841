/*
 * Moves keyboard focus among the containers of the menu's current item presenter. Only items that
 * are enabled and have content can be chosen. Next and previous wrap around the list and fall back
 * to the current item when nothing qualifies; first and last return null in that case.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF
{
	internal partial class C1RadialMenuItemBehavior
	{
		public C1RadialMenuItem GetNextItem()
		{
			C1RadialMenuItem nextItem = null;
			var items = MenuItem.Menu._elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
			// With 5 items and Index 4, the search starts at (4+1)%5 = 0; with no containers the
			// modulo divides by zero and throws.
			nextItem = GetNextEnabledItem(items, ((MenuItem.Index + 1) % items.Count));

			return nextItem ?? MenuItem;
		}

		public C1RadialMenuItem GetPrevItem()
		{
			C1RadialMenuItem prevItem = null;
			var items = MenuItem.Menu._elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
			// With 5 items and Index 0, the search starts at the last slot, 4.
			prevItem = GetPrevEnabledItem(items, MenuItem.Index == 0 ? items.Count - 1 : MenuItem.Index - 1);

			return prevItem ?? MenuItem; ;
		}
		
		public C1RadialMenuItem GetFirstItem()
		{
			var items = MenuItem.Menu._elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
			return GetNextEnabledItem(items, 0);
		}

		public C1RadialMenuItem GetLastItem()
		{
			var items = MenuItem.Menu._elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
			return GetPrevEnabledItem(items, items.Count - 1);
		}

		public C1RadialMenuItem GetNextEnabledItem(IList<C1RadialMenuItem> items, int start)
		{
			// The scan runs from start to the end, then from 0 up to start-1. With 5 items and
			// start 3 it checks 3,4,0,1,2. A negative start is clamped to 0 here, and the second
			// loop then does not run.
			for (int i = System.Math.Max(start, 0); i < items.Count; i++)
			{
				var item = items[i];
				if (item.IsEnabled && item.HasContent)
					return item;
			}
			for (int i = 0; i < start; i++)
			{
				var item = items[i];
				if (item.IsEnabled && item.HasContent)
					return item;
			}
			return null;
		}

		public C1RadialMenuItem GetPrevEnabledItem(IList<C1RadialMenuItem> items, int start)
		{
			// The scan runs from start down to 0, then from the end down to start+1. With 5 items
			// and start 1 it checks 1,0,4,3,2. With no items, start -1 leaves both loops empty and
			// null is returned.
			for (int i = System.Math.Min(start, items.Count - 1); i >= 0; i--)
			{
				var item = items[i];
				if (item.IsEnabled && item.HasContent)
					return item;
			}
			for (int i = items.Count - 1; i > start; i--)
			{
				var item = items[i];
				if (item.IsEnabled && item.HasContent)
					return item;
			}
			return null;
		}

	}
}
