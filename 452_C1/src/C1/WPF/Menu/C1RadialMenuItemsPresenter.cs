using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents the items presenter of the <seealso cref="C1RadialMenu"/>.
    /// </summary>
    public class C1RadialMenuItemsPresenter : ItemsControl
    {
        /// <summary>
        /// The menu.
        /// </summary>
        private C1RadialMenu _menu;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialMenuItemsPresenter"/> class.
        /// </summary>
        public C1RadialMenuItemsPresenter()
        {
        }

        /// <summary>
        /// Gets the <seealso cref="C1RadialMenu"/> that owns this <seealso cref="C1RadialMenuItemsPresenter"/>.
        /// </summary>
        public C1RadialMenu Menu
        {
            // Finds the owning menu in the visual tree on first use and caches it. While the
            // presenter is not yet inside a menu, the result is null and the lookup repeats on the
            // next call.
            get
            {
                if (_menu == null)
                {
                    _menu = VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;
                }

                return _menu;
            }
            internal set
            {
                _menu = value;
            }
        }

        /// <summary>
        /// Determines whether the item is its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>Whether the item is its own container.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items declared directly are their own containers. The menu is assigned here so it is
            // set before preparation.
            if (item is C1RadialMenuItem itm)
            {
                itm.Menu = Menu;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the container for the item.
        /// </summary>
        /// <returns>The DependencyObject representing the container.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Generated containers belong to the level the menu currently shows, so its
            // CurrentItem becomes their parent. Menu must already resolve at this point.
            var item = new C1RadialMenuItem
            {
                Menu = Menu,
                ParentItem = Menu.CurrentItem
            };

            return item;
        }

        /// <summary>
        /// Prepares the container to display the item.
        /// </summary>
        /// <param name="element">The element to prepare.</param>
        /// <param name="item">The item it is preparing.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element is C1RadialMenuItem dobj)
            {
                base.PrepareContainerForItemOverride(element, item);
                dobj.Menu = Menu;
                dobj.ParentItem = Menu.CurrentItem;

                // Colour swatches take ColorItemStyle. Their colour comes from the data item,
                // which may be a Brush or a Color. Any other data leaves the swatch colour
                // unchanged.
                if (dobj is C1RadialColorItem colorItem)
                {
                    colorItem.Style = Menu.ColorItemStyle;
                    if (item is System.Windows.Media.Brush brush)
                    {
                        colorItem.Brush = item as System.Windows.Media.Brush;
                    }
                    else if (item is System.Windows.Media.Color color)
                    {
                        colorItem.Color = color;
                    }
                }
                else
                {
                    // These bindings are one-way, so later changes on the menu flow to every item
                    // and item changes never flow back.
                    BindingEx.SetBinding(dobj, C1RadialMenuItem.HeaderTemplateProperty, this.Menu, "ItemTemplate", System.Windows.Data.BindingMode.OneWay, null, false);
                    BindingEx.SetBinding(dobj, C1RadialMenuItem.HeaderBackgroundProperty, this.Menu, "Background", System.Windows.Data.BindingMode.OneWay, null, false);
                    BindingEx.SetBinding(dobj, C1RadialMenuItem.HeaderForegroundProperty, this.Menu, "Foreground", System.Windows.Data.BindingMode.OneWay, null, false);
                    BindingEx.SetBinding(dobj, C1RadialMenuItem.AccentBrushProperty, this.Menu, "AccentBrush", System.Windows.Data.BindingMode.OneWay, null, false);
                    BindingEx.SetBinding(dobj, C1RadialMenuItem.IconStyleProperty, this.Menu, "ItemIconStyle", System.Windows.Data.BindingMode.OneWay, null, false);
                }
                BindingEx.SetBinding(dobj, C1RadialMenuItem.ExpandAreaThicknessProperty, this.Menu, "ExpandAreaThickness", System.Windows.Data.BindingMode.OneWay, null, false);
                BindingEx.SetBinding(dobj, UIElement.IsEnabledProperty, this.Menu, "IsEnabled", System.Windows.Data.BindingMode.OneWay, null, false);
                // Adds the item to its check group. ClearContainerForItemOverride reverses this by
                // swapping the arguments.
                dobj.UpdateGroupChecks(string.Empty, dobj.GroupName);
                // Created last, once Menu is set, because the behaviour reaches the menu through
                // the item.
                dobj.MenuBehavior = new C1RadialMenuItemBehavior(dobj);
            }
        }

        /// <summary>
        /// Clears the container for item.
        /// </summary>
        /// <param name="element">The element to clear.</param>
        /// <param name="item">The item it is cleaning.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            var dobj = element as C1RadialMenuItem;
            // Group membership is left untouched in design mode.
            if (dobj != null && !PlatformIndependent.IsInDesignMode(this))
            {
                dobj.UpdateGroupChecks(dobj.GroupName, string.Empty);
            }

            if (dobj is C1RadialColorItem)
            {
                // Drops the assigned ColorItemStyle so a reused container gets its own style back.
                dobj.ClearValue(FrameworkElement.StyleProperty);
            }
        }
    }
}
