using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Can display a collection of 1st and 2nd row items
    /// </summary>
    public class C1RadialColorItemsPresenter : ItemsControl
    {
        /// <summary>
        /// Cached after the first visual tree lookup; it stays null while the presenter is not yet
        /// under a menu.
        /// </summary>
        private C1RadialMenu _menu;

        /// <summary>
        /// Create a _C1RadialColorItemsPresenter_ based on a collection of 1st or 2nd row items.
        /// </summary>
        public C1RadialColorItemsPresenter()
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
                    _menu = VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;
                }

                return _menu;
            }
            internal set { _menu = value; }
        }

        /// <summary>
        /// Get the parent item
        /// </summary>
        public ItemsControl CurrentItem { get; internal set; }

        /// <summary>
        /// Check if the item is the container itself
        /// </summary>
        /// <param name="item">The item object</param>
        /// <returns>True if the given item is one of 1st or 2nd row menu items</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Colour items placed directly in Items are used as they are and only linked to the
            // menu.
            if (item is C1RadialColorItem)
            {
                ((C1RadialColorItem)item).Menu = Menu;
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
            return new C1RadialColorItem()
            {
                Menu = Menu,
                ParentItem = CurrentItem
            };
        }

        /// <summary>
        /// Prepare the container for an item, by setting the parent menu to the enclosing menu
        /// </summary>
        /// <param name="element">The container element</param>
        /// <param name="item">The item object to be hold</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var colorItem = element as C1RadialColorItem;
            if (colorItem != null)
            {
                base.PrepareContainerForItemOverride(element, item);

                // Essential to make icon animation work
                colorItem.Menu = Menu;
                colorItem.ParentItem = CurrentItem;

                // Bind template of subsidiary items
                colorItem.Style = Menu.ColorItemStyle;
                if (item is Brush)
                    colorItem.Brush = item as Brush;
                else if (item is Color)
                    colorItem.Color = (Color)item;

                colorItem.SetBinding(C1RadialMenuItem.ExpandAreaThicknessProperty, Menu, m => m.ExpandAreaThickness);
                colorItem.SetBinding(IsEnabledProperty, Menu, m => m.IsEnabled);

                // Moving from an empty group to the item's group registers it in that group's
                // check set.
                colorItem.UpdateGroupChecks(string.Empty, colorItem.GroupName);

                colorItem.MenuBehavior = new C1RadialMenuItemBehavior(colorItem);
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

            var menuItem = element as C1RadialColorItem;
            // Style is cleared only outside design mode.
            if (menuItem != null && !PlatformIndependent.IsInDesignMode(this))
            {
                // Restore as default
                menuItem.ClearValue(StyleProperty);
            }
        }
    }
}
