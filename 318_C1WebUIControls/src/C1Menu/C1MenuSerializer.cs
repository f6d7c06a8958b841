// C1MenuSerializer stands in no part; written here from its callers (the menu's SaveLayout/LoadLayout and 615's menu
// item editor, which copies and pastes an item through it), in the way of the tab strip's serializer: the base
// serializer of the framework writes and reads the layout; a loaded item is added, and a collection cleared, through
// the menu's item collection, which sets the item's owner.
using System.ComponentModel.Design;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>Saves and loads the layout of a menu or of one of its items, with the items below it.</summary>
	public class C1MenuSerializer : C1BaseSerializer<C1Menu, C1MenuItemBase, IC1MenuItemCollectionOwner>
	{
		public C1MenuSerializer(object serializableObject)
			: base(serializableObject)
		{
		}

		public C1MenuSerializer(IComponentChangeService componentChangeService, object serializableObject)
			: base(componentChangeService, serializableObject)
		{
		}

		protected override bool OnAddItem(object collection, object item)
		{
			if (collection is C1MenuItemCollection)
			{
				((C1MenuItemCollection)collection).Add((C1MenuItemBase)item);
				return true;
			}
			return base.OnAddItem(collection, item);
		}

		protected override bool OnClearItems(object collection)
		{
			if (collection is C1MenuItemCollection)
			{
				((C1MenuItemCollection)collection).Clear();
				return true;
			}
			return base.OnClearItems(collection);
		}
	}
}
