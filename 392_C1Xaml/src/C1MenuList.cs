using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a contol that displays a menu with a list of C1MenuItem controls.
    /// C1MenuList control enables you to create both, context menu in which case it inherits
    /// behavior of a context menu and descibes a context menu behavior for example when
    /// space is not enough for the menu, then C1MenuList will show up with a scrollbar.
    ///	Another type of a C1MenuList object is the drop-down list that is shown when 
    /// C1DropDownListButton is clicked. In that case it inherits combo box style behavior.
    /// </summary>
    /// <remarks>Since C1MenuList inherits the C1Menu base control, it supports all its
    /// functionality. Aside from it, it also supports the whole range of properties that
    /// standard WinRT MenuFlyout supports.
    ///  </remarks>
    /// <example>
    /// Please find further in this topic a code snippet that shows the usage of the 
    /// C1MenuList control directly from code.
    ///	<code> 
    ///     var collection = new ObservableCollection&lt;MenuItemModel>() {
    ///                     new MenuItemModel() { Name = "item1" },
    ///                     new MenuItemModel() { Name = "item2" },
    ///                     new MenuItemModel() { Name = "item3" },
    ///                     new MenuItemModel() { Name = "item4" },
    ///                     new MenuItemModel() { Name = "item5" }
    ///                 };
    ///  
    ///     private void OnSelectionChanged(object sender, C1SelectionChangedEventArgs e)
    ///     {
    ///         if (e.AddedItems.Count > 0)
    ///         {
    ///             this.dropDownListButton.Content = e.AddedItems[0];
    ///         }
    ///     }
    ///		</code>
    ///	</example>
    public class C1MenuList : C1Menu
    {
        /// <summary>
        /// Identifies the HighlightedBackground dependency property.
        /// </summary>
        /// <see cref="HighlightedBackground"/>
        public static readonly DependencyProperty HighlightedBackgroundProperty = DependencyProperty.Register(
            nameof(HighlightedBackground),
            typeof(Brush),
            typeof(C1MenuList),
            null);

        /// <summary>
        /// Identifies the OpenedBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenedBackgroundProperty = DependencyProperty.Register(
            nameof(OpenedBackground),
            typeof(Brush),
            typeof(C1MenuList),
            null);

        /// <summary>
        /// Gets or sets the brush that will be used when a menu item is highlighted.
        /// </summary>
        public Brush HighlightedBackground
        {
            get { return (Brush)GetValue(HighlightedBackgroundProperty); }
            set { SetValue(HighlightedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that will be used for the background when the menu is open.
        /// </summary>
        public Brush OpenedBackground
        {
            get { return (Brush)GetValue(OpenedBackgroundProperty); }
            set { SetValue(OpenedBackgroundProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MenuList"/> class.
        /// </summary>
        public C1MenuList()
        {
            this.DefaultStyleKey = typeof(C1MenuList);
        }

        /// <summary>
        /// Prepares the item container.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="item">The item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // Every generated container gets the context-menu behavior, so a list menu never uses
            // the menu-bar navigation.
            base.PrepareContainerForItemOverride(element, item);
            if (element is C1MenuItem menu)
            {
                menu.MenuBehavior = new C1ContextMenuItemBehavior(menu);
            }
        }

        /// <summary>
        /// A list hosted by a drop-down button also closes that button when the menu closes.
        /// </summary>
        internal override void CloseMenu()
        {
            base.CloseMenu();
            var dropDownButton = this.Parent as C1DropDownButton;
            if (dropDownButton != null)
            {
                dropDownButton.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// While the host button's drop-down is closed, the auto-close areas are left as they are.
        /// </summary>
        internal override void UpdateAutoCloseAreas()
        {
            var dropDownButton = this.Parent as C1DropDownButton;
            if (dropDownButton != null && !dropDownButton.IsDropDownOpen)
            {
                return;
            }
            base.UpdateAutoCloseAreas();
        }
    }
}
