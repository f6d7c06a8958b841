using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Can display a collection of 1st and 2nd row items
    /// </summary>
    public class C1RadialMenuItemsPresenter : ItemsControl
    {
        /// <summary>
        /// Cached after the first visual tree lookup; it stays null while the presenter is not yet
        /// under a menu.
        /// </summary>
        private C1RadialMenu _menu;

        /// <summary>
        /// Create a _C1RadialMenuItemsPresenter_ based on a collection of 1st or 2nd row items.
        /// </summary>
        public C1RadialMenuItemsPresenter()
        {
        }

        /// <summary>
        /// Get the associated parent menu
        /// </summary>
        public C1RadialMenu Menu
        {
            get
            {
                if (_menu == null)
                {
                    // Walks the visual tree, so before the presenter is loaded this may be null
                    // and the lookup is repeated on the next read.
                    _menu = VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;
                }

                return _menu;
            }
            internal set { _menu = value; }
        }

        /// <summary>
        /// Check if the item is the container itself
        /// </summary>
        /// <param name="item">The item object</param>
        /// <returns>True if the given item is one of 1st or 2nd row menu items</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            if (item is C1RadialMenuItem)
            {
                ((C1RadialMenuItem)item).Menu = Menu;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Create a container for an item
        /// </summary>
        /// <returns></returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // The parent is the menu's current item at creation time;
            // PrepareContainerForItemOverride sets it again because containers can be reused.
            return new C1RadialMenuItem
            {
                Menu = Menu,
                ParentItem = Menu.CurrentItem
            };
        }

        /// <summary>
        /// Prepare the container for an item, by setting the parent menu to the enclosing menu
        /// </summary>
        /// <param name="element">The container element</param>
        /// <param name="item">The item object to be hold</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var menuItem = element as C1RadialMenuItem;
            if (menuItem != null)
            {
                // Base preparation runs first so the menu links and bindings below are applied on
                // top of it.
                base.PrepareContainerForItemOverride(element, item);

                // Essential to make icon animation work
                menuItem.Menu = Menu;
                menuItem.ParentItem = Menu.CurrentItem;

                // Bind template of subsidiary item
                var colorItem = menuItem as C1RadialColorItem;
                if (colorItem != null)
                {
                    // Colour items take their look from the menu style and raw Brush or Color
                    // values instead of the header bindings used for plain items.
                    colorItem.Style = Menu.ColorItemStyle;
                    if (item is Brush)
                        colorItem.Brush = item as Brush;
                    else if (item is Color)
                        colorItem.Color = (Color)item;
                }
                else
                {
                    menuItem.SetBinding(C1RadialMenuItem.HeaderTemplateProperty, Menu, m => m.ItemTemplate);
                    menuItem.SetBinding(C1RadialMenuItem.HeaderBackgroundProperty, Menu, m => m.Background);
                    menuItem.SetBinding(C1RadialMenuItem.HeaderForegroundProperty, Menu, m => m.Foreground);
                    menuItem.SetBinding(C1RadialMenuItem.AccentBrushProperty, Menu, m => m.AccentBrush);
                    menuItem.SetBinding(C1RadialMenuItem.IconStyleProperty, Menu, m => m.ItemIconStyle);
                }

                menuItem.SetBinding(C1RadialMenuItem.ExpandAreaThicknessProperty, Menu, m => m.ExpandAreaThickness);
                menuItem.SetBinding(IsEnabledProperty, Menu, m => m.IsEnabled);
                // Moving from an empty group to the item's group registers it in that group's
                // check set; ClearContainerForItemOverride reverses this.
                menuItem.UpdateGroupChecks(string.Empty, menuItem.GroupName);

                // A new behaviour each time, bound to this container, so a reused container never
                // keeps a stale item.
                menuItem.MenuBehavior = new C1RadialMenuItemBehavior(menuItem);
            }
        }

        /// <summary>
        /// Clear the container for an item, unbind event handlers
        /// </summary>
        /// <param name="element">The item container</param>
        /// <param name="item">The item object</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            var menuItem = element as C1RadialMenuItem;
            if (menuItem != null && !PlatformIndependent.IsInDesignMode(this))
            {
                // Skipped at design time, matching registration so group check sets stay balanced
                // at run time.
                menuItem.UpdateGroupChecks(menuItem.GroupName, string.Empty);
            }

            if (menuItem is C1RadialColorItem)
            {
                // Restore as default
                menuItem.ClearValue(StyleProperty);
            }
        }
    }
}
