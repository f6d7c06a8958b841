/*
 * Customizes the collection editor for ribbon tabs. New tabs are created by the base editor and
 * initialized. Removed tabs are cleared from the design surface by the ribbon's client designer
 * before the base destroys them. Saving the list first removes dropped tabs from the ribbon's
 * Quick Access Toolbar through RibbonUtil, then writes the list while HoldQatItems is raised.
 */
using System;
using System.ComponentModel.Design;

#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region RibbonTabCollectionEditor
	internal class RibbonTabCollectionEditor : RibbonBaseCollectionEditor
    {
		public RibbonTabCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override object CreateInstance(Type itemType)
		{
			// create instance of the specified type
		  RibbonTab item = (RibbonTab)base.CreateInstance(itemType);
			// initialize the item
		  if(item != null)
				item.InitializeNew();
			return item;
		}

		protected override void DestroyInstance(object instance)
		{
			RibbonTab item = instance as RibbonTab;
			// Tabs not attached to a ribbon, or on a ribbon without a client designer, skip
			// SmartClear.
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
            var items = editValue as RibbonTabCollection;
            // A hold already in place means a nested write, which goes straight to the base.
            if (items == null || items.HoldQatItems)
                return base.SetItems(editValue, value);

            var qat = items.Ribbon.Qat;

            // remove all already selected items first
            foreach (RibbonTab item in items.GetInnerList())
            {
                // Reference search of the edited array; each current tab missing from it is
                // removed from the Qat.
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

            // The base write runs directly, without the ancestor notifications of the shared base
            // editor.
            items.HoldQatItems = true;
            object res = base.SetItems(editValue, value);
            items.HoldQatItems = false;

            return res;
        }
    }
    #endregion
}
