using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents the items presenter of the <seealso cref="C1RadialColorItemsPresenter"/>.
    /// </summary>
    public class C1RadialColorItemsPresenter : ItemsControl
    {
        /// <summary>
        /// The menu.
        /// </summary>
        private C1RadialMenu _menu;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialColorItemsPresenter"/> class.
        /// </summary>
        public C1RadialColorItemsPresenter()
        {
        }

        /// <summary>
        /// Gets the <seealso cref="C1RadialMenu"/> that owns this <seealso cref="C1RadialColorItemsPresenter"/>.
        /// </summary>
        public C1RadialMenu Menu
        {
            // Finds the owning menu in the visual tree on first use and caches it. A null result
            // is not cached, so the lookup repeats until the presenter sits inside a menu.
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
        /// Gets or sets the current item.
        /// </summary>
        public ItemsControl CurrentItem { get; internal set; }

        /// <summary>
        /// Determines whether the item is its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>Whether the item is its own container.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Only colour items are their own containers. Any other data, such as a Brush or
            // Color, gets a generated C1RadialColorItem.
            if (item is C1RadialColorItem itm)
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
            // The parent comes from this presenter's CurrentItem, not from the menu's.
            var item = new C1RadialColorItem
            {
                Menu = Menu,
                ParentItem = CurrentItem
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
            if (element is C1RadialColorItem dobj)
            {
                base.PrepareContainerForItemOverride(element, item);
                dobj.Menu = Menu;
                dobj.ParentItem = CurrentItem;

                dobj.Style = Menu.ColorItemStyle;
                // The data item supplies the swatch colour as either a Brush or a Color.
                if (item is System.Windows.Media.Brush brush)
                {
                    dobj.Brush = item as System.Windows.Media.Brush;
                }
                else if (item is System.Windows.Media.Color color)
                {
                    dobj.Color = color;
                }

                // One-way bindings, so thickness and enabled state follow the menu.
                BindingEx.SetBinding(dobj, C1RadialMenuItem.ExpandAreaThicknessProperty, this.Menu, "ExpandAreaThickness", System.Windows.Data.BindingMode.OneWay, null, false);
                BindingEx.SetBinding(dobj, UIElement.IsEnabledProperty, this.Menu, "IsEnabled", System.Windows.Data.BindingMode.OneWay, null, false);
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

            // In design mode the assigned style is kept.
            if (element is C1RadialColorItem dobj && !PlatformIndependent.IsInDesignMode(this))
            {
                dobj.ClearValue(FrameworkElement.StyleProperty);
            }
        }
    }
}
