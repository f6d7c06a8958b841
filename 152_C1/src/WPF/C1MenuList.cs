/*
 * A C1Menu whose generated item containers behave like context-menu entries instead of menu-bar
 * items, and whose closing also closes a hosting C1DropDownButton.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    [LicenseProvider]
    public class C1MenuList: C1Menu
    {
        public C1MenuList()
        {
            DefaultStyleKey = typeof(C1MenuList);
        }

        protected override void PrepareContainerForItemOverride(System.Windows.DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is C1MenuItem)
            {
                var menuItem = element as C1MenuItem;
                if (menuItem != null)
                {
                    // Replacing the behavior and clearing IsFirstLevel makes the top items
                    // navigate by the context-menu rules instead of the first-level ones.
                    menuItem.MenuBehavior = new C1ContextMenuItemBehavior(menuItem);
                    menuItem.IsFirstLevel = false;
                }
            }
        }

        internal override void CloseMenu()
        {
            base.CloseMenu();
            // Only the direct Parent is checked.
            var dropDownButton = this.Parent as C1DropDownButton;
            if (dropDownButton != null)
            {
                dropDownButton.IsDropDownOpen = false;
            }
        }
    }
}
