/*
 * Presses a menu item's activator and, when the item reports itself dropped down afterwards, opens
 * its drop-down through the item's drop-down behavior.
 */
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel
{
	internal class MenuItemActivator : HotPressElementAdapter {
		internal MenuItemActivator(MenuItemElement item) : base(item) {
		}

		internal MenuItemElement OwnerItem() {
			return (MenuItemElement)hostElement;
		}

		internal override void Press() {
			base.Press();
			if (hostElement.IsDroppedDown()) {
				this.OwnerItem().DropDownBehavior().OpenDropDown();
			}
		}
	}
}
