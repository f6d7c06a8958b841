using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// Container class to store background of each menu.
    /// </summary>
    public class C1RadialBackgroundPresenter : ItemsControl
    {
        /// <summary>
        /// Cached after the first visual tree lookup; it stays null while the presenter is not yet
        /// under a menu.
        /// </summary>
        private C1RadialMenu _menu;

        /// <summary>
        /// Create a _C1RadialBackgroundPresenter_ based on a _C1RadialMenuItem_ collections.
        /// </summary>
        public C1RadialBackgroundPresenter()
        {
        }

        /// <summary>
        /// Get the associated parent menu.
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
        /// Check if the item is the container itself
        /// </summary>
        /// <param name="item">The item object</param>
        /// <returns>Always as false</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Always false so each item, even a menu item, gets its own ContentControl for the
            // background.
            return false;
        }

        /// <summary>
        /// Create a container for an item
        /// </summary>
        /// <returns>Item background element;</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ContentControl();
        }

        /// <summary>
        /// Prepare the container for an item, by setting the actual style and Background
        /// </summary>
        /// <param name="element">The container element</param>
        /// <param name="item">The item object to be hold</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            ((FrameworkElement)element).DataContext = item;
            ((ContentControl)element).Style = ItemContainerStyle;

            // Colour items drive their slot's background through a binding, so colour changes show
            // up; other items copy the menu background once.
            if (item is C1RadialColorItem)
            {
                ((ContentControl)element).SetBinding(Control.BackgroundProperty, new Binding().From<Control>((Control)item, x => x.Background));
            }
            else
            {
                ((ContentControl)element).Background = Menu.Background;
            }
        }

        /// <summary>
        /// Clear the container for an item, unbind event handlers
        /// </summary>
        /// <param name="element">The item container</param>
        /// <param name="item">The item object</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Clearing the background drops the binding or copied value so a reused container
            // starts empty.
            base.ClearContainerForItemOverride(element, item);
            ((ContentControl)element).ClearValue(Control.BackgroundProperty);
        }
    }
}
