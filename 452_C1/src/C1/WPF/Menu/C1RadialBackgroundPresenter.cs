using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents the items presenter of the <seealso cref="C1RadialBackgroundPresenter"/>.
    /// </summary>
    public class C1RadialBackgroundPresenter : ItemsControl
    {
        /// <summary>
        /// The menu.
        /// </summary>
        private C1RadialMenu _menu;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialBackgroundPresenter"/> class.
        /// </summary>
        public C1RadialBackgroundPresenter()
        {
        }

        /// <summary>
        /// Gets the <seealso cref="C1RadialMenu"/> that owns this <seealso cref="C1RadialBackgroundPresenter"/>.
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

            // Every item, menu items included, is wrapped in a ContentControl. The backgrounds are
            // therefore separate elements from the items themselves.
            return false;
        }

        /// <summary>
        /// Gets the container for the item.
        /// </summary>
        /// <returns>The DependencyObject representing the container.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ContentControl();
        }

        /// <summary>
        /// Prepares the container to display the item.
        /// </summary>
        /// <param name="element">The element to prepare.</param>
        /// <param name="item">The item it is preparing.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            (element as FrameworkElement).DataContext = item;
            (element as ContentControl).Style = ItemContainerStyle;

            // The container takes the item as DataContext and this presenter's ItemContainerStyle.
            // A colour swatch's background is bound to the item's Background, so it follows the
            // swatch. Other items get the menu's Background copied once, so later changes to it do
            // not reach them.
            if (item is C1RadialColorItem)
            {
                (element as ContentControl).SetBinding(Control.BackgroundProperty,
                        new Binding().From<Control>(item as Control, x => x.Background, null));
            }
            else
            {
                (element as Control).Background = this.Menu.Background;
            }
        }

        /// <summary>
        /// Clears the container for item.
        /// </summary>
        /// <param name="element">The element to clear.</param>
        /// <param name="item">The item it is cleaning.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Removes the binding or copied brush so a reused container starts without a
            // background.
            base.ClearContainerForItemOverride(element, item);

            (element as ContentControl).ClearValue(Control.BackgroundProperty);
        }
    }
}
