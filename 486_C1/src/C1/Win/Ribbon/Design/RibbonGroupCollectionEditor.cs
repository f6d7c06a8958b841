/*
 * Customizes the collection editor for a tab's ribbon groups. New groups are created by the base
 * editor and initialized. Removed groups are cleared from the design surface through the ribbon's
 * client designer before the base destroys them. Committing the list first takes dropped groups
 * off the Quick Access Toolbar, then writes the list with the collection's HoldQatItems flag
 * raised.
 */
using System;
using System.ComponentModel.Design;

#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region RibbonGroupCollectionEditor
	internal class RibbonGroupCollectionEditor : RibbonBaseCollectionEditor
	{
		public RibbonGroupCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override object CreateInstance(Type itemType)
		{
			// create instance of the specified type
		  RibbonGroup item = (RibbonGroup)base.CreateInstance(itemType);
			// initialize the item
		  if (item != null)
				item.InitializeNew();
			return item;
		}

		protected override void DestroyInstance(object instance)
		{
		  var item = instance as RibbonGroup;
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
            RibbonGroupCollection items = editValue as RibbonGroupCollection;
            // The Qat cleanup is skipped for other values, while a hold is already in place, or
            // when the tab is not yet on a ribbon.
            if (items == null || items.HoldQatItems || items.Tab.Ribbon == null)
                return base.SetItems(editValue, value);

            var qat = items.Tab.Ribbon.Qat;

            // remove all already selected items first
            foreach (RibbonGroup item in items.GetInnerList())
            {
                // Each current group not found by reference in the edited array is removed from
                // the Qat through the collection.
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
                    items.RemoveGroupFromQat(item);
            }

            // The write goes straight to the base editor, so the ancestor notifications of
            // RibbonBaseCollectionEditor.SetItemsInner are not raised for groups.
            items.HoldQatItems = true;
            object res = base.SetItems(editValue, value);
            items.HoldQatItems = false;

            return res;
		}


    }
	#endregion
}
