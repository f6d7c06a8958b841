/*
 * Customizes the collection editor for contextual tab groups, following the same pattern as the
 * tab editor. New groups are created by the base editor and initialized. Removed groups are
 * cleared from the design surface through the ribbon's client designer before destruction. Saving
 * the list removes dropped groups from the Quick Access Toolbar through RibbonUtil, then writes
 * the list with HoldQatItems raised.
 */
using System;
using System.ComponentModel.Design;

#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region RibbonTabGroupCollectionEditor
	internal class RibbonTabGroupCollectionEditor : RibbonBaseCollectionEditor
	{
		public RibbonTabGroupCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override object CreateInstance(Type itemType)
		{
			// create instance of the specified type
			RibbonContextualTabGroup item = (RibbonContextualTabGroup)base.CreateInstance(itemType);
			// initialize the item
			if (item != null)
				item.InitializeNew();
			return item;
		}

		protected override void DestroyInstance(object instance)
		{
			RibbonContextualTabGroup item = instance as RibbonContextualTabGroup;
			// Skipped when the group is not attached to a ribbon or the ribbon has no client
			// designer.
			if (item != null && item.Ribbon != null)
			{
				IRibbonClientDesigner designer = ((IRibbonControl)item.Ribbon).ClientDesigner;
				if (designer != null)
					designer.SmartClear(item);
			}

			base.DestroyInstance(instance);
		}

        protected override object SetItems(object editValue, object[] value)
        {
            var items = editValue as RibbonContextualTabGroupCollection;
            // Other collection types, and nested writes under an existing hold, go straight to the
            // base.
            if (items == null || items.HoldQatItems)
                return base.SetItems(editValue, value);

            var qat = items.Ribbon.Qat;

            // remove all already selected items first
            foreach (RibbonContextualTabGroup item in items.GetInnerList())
            {
                // Example: with current groups A and B and an edited array of [B], only A is
                // removed from the Qat before the write.
                bool found = false;
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] == item)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    RibbonUtil.RemoveFromQat(qat, item);
            }

            // The flag is lowered again once the base write returns.
            items.HoldQatItems = true;
            object res = base.SetItems(editValue, value);
            items.HoldQatItems = false;

            return res;
        }


    }
	
    #endregion
}
