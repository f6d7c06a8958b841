using System;
using System.Linq;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.Foundation;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml
{
    /// <summary>
    /// Provides a way for customizing context menu display depends on options provided.
    /// </summary>
    public static class C1ContextMenuService
    {
        /// <summary>
        /// Identifies the <see cref="ContextMenu"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(IC1ContextMenu), typeof(C1ContextMenuService), new PropertyMetadata(null, OnContextMenuPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ContextMenuObject"/> attached property.
        /// </summary>
        internal static readonly DependencyProperty ContextMenuObjectProperty =
            DependencyProperty.RegisterAttached("ContextMenuObject", typeof(IC1ContextMenu), typeof(C1ContextMenuService), null);

        /// <summary>
        /// Identifies the <see cref="MenuOpenMode"/> attached property.
        /// </summary>
        public static readonly DependencyProperty MenuOpenModeProperty =
            DependencyProperty.RegisterAttached("MenuOpenMode", typeof(ContextMenuOpenMode), typeof(C1ContextMenuService), new PropertyMetadata(ContextMenuOpenMode.RightTapped, OnMenuOpenModeChanged));

        /// <summary>
        /// Identifies the <see cref="ShowHoldingIndicator"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ShowHoldingIndicatorProperty =
            DependencyProperty.RegisterAttached("ShowHoldingIndicator", typeof(bool), typeof(C1ContextMenuService), new PropertyMetadata(true, OnMenuOpenModeChanged));

        internal static readonly DependencyProperty HoldingPlaceholderObjectProperty =
            DependencyProperty.RegisterAttached("HoldingPlaceholderObject", typeof(HoldIndicator), typeof(C1ContextMenuService), null);

        /// <summary>
        /// Gets the context menu of a specific element.
        /// </summary>
        /// <param name="element">An element whose context menu will be retrieved.</param>
        public static IC1ContextMenu GetContextMenu(DependencyObject element)
        {

            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (IC1ContextMenu)element.GetValue(ContextMenuProperty);
        }

        /// <summary>
        /// Sets the context menu to a specific element.
        /// </summary>
        /// <param name="element">An element to which the context menu will be added.</param>
        /// <param name="value">A context menu that will be set to the element.</param>
        public static void SetContextMenu(DependencyObject element, IC1ContextMenu value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(ContextMenuProperty, value);
        }

        /// <summary>
        /// Gets the gesture to open context menu on.
        /// </summary>
        /// <param name="obj">An object that declares the gesture.</param>
        public static ContextMenuOpenMode GetMenuOpenMode(DependencyObject obj)
        {
            return (ContextMenuOpenMode)obj.GetValue(MenuOpenModeProperty);
        }

        /// <summary>
        /// Sets the gesture to open context menu on.
        /// </summary>
        /// <param name="obj">An object to which the gesture will be set.</param>
        /// <param name="value">A value of the gesture.</param>
        public static void SetMenuOpenMode(DependencyObject obj, ContextMenuOpenMode value)
        {
            obj.SetValue(MenuOpenModeProperty, value);
        }

        /// <summary>
        /// Shared by MenuOpenMode and ShowHoldingIndicator. Either change re-registers the handlers
        /// so the subscribed events match the new values, keeping the menu that is already
        /// attached.
        /// </summary>
        private static void OnMenuOpenModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = (UIElement)d;
            
            var menu = owner.GetValue(ContextMenuObjectProperty) as IC1ContextMenu;
            UnregisterContextMenu(owner);
            if (menu != null)
                RegisterContextMenu(owner, menu);
        }

        /// <summary>
        /// Gets a value indicating whether to display a holding indicator when visualize the context menu. The default is true.
        /// </summary>
        /// <param name="obj">An object that declares the display mode for holding indicator.</param>
        public static bool GetShowHoldingIndicator(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowHoldingIndicatorProperty);
        }

        /// <summary>
        /// Sets the value indicating whether to display a holding indicator when visualize the context menu. The default is true.
        /// </summary>
        /// <param name="obj">An object to which the display mode will be set.</param>
        /// <param name="value">A value to set</param>
        public static void SetShowHoldingIndicator(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowHoldingIndicatorProperty, value);
        }
        
        /// <summary>
        /// Handlers are removed only when a menu was set before. Setting null leaves the element
        /// with no handlers and no menu registration.
        /// </summary>
        private static void OnContextMenuPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = (UIElement)d;
            var menu = e.NewValue as IC1ContextMenu;

            if (e.OldValue != null)
                UnregisterContextMenu(owner);
            if (menu != null)
                RegisterContextMenu(owner, menu);
        }

        /// <summary>
        /// Gives the popup a parent so it shares the sender's visual tree. The panel search order
        /// is the sender itself, then its first child Panel, then its nearest Panel ancestor.
        /// Elements that already have a parent are left where they are.
        /// </summary>
        private static void InsertElementIntoVisualTree(object sender, RoutedEventArgs e, FrameworkElement menu)
        {
            var popupElement = menu;

            // if there is no parent for added element, add it automatically to sender element
            if (VisualTreeHelper.GetParent(popupElement) == null)
            {
                var senderElement = sender as FrameworkElement;
                if (senderElement != null)
                {
                    var panel = senderElement as Panel ?? senderElement.GetChildren<Panel>().FirstOrDefault();
                    if (panel == null)
                        panel = senderElement.GetAllParents().FirstOrDefault(fe => fe is Panel) as Panel;

                    if (panel != null)
                    {
                        // Adding can throw, for example when the element already belongs to
                        // another tree. The failure is swallowed and the element stays without a
                        // parent.
                        try
                        {
                            panel.Children.Add(popupElement);
                        }
                        catch 
                        {
                            panel = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only one open gesture is subscribed: RightTapped for the default mode, Tapped for any
        /// other. The hold indicator needs both Holding and PointerPressed.
        /// </summary>
        private static void RegisterContextMenu(UIElement owner, IC1ContextMenu menu)
        {
            if ((ContextMenuOpenMode)owner.GetValue(MenuOpenModeProperty) == ContextMenuOpenMode.RightTapped)
                owner.RightTapped += owner_RightTapped;
            else
                owner.Tapped += owner_Tapped;

            if ((bool)owner.GetValue(ShowHoldingIndicatorProperty))
            {
                owner.Holding += owner_Holding;
                owner.PointerPressed += owner_PointerPressed;
            }

            // Stored after the handlers are attached. UnregisterContextMenu uses this value to
            // decide whether there is anything to remove.
            owner.SetValue(ContextMenuObjectProperty, menu);

            var frameworkElementOwner = owner as FrameworkElement;
            if (frameworkElementOwner != null && menu != null)
            {
                menu.PlacementTarget = frameworkElementOwner;
                // The indicator and the menu are inserted on Loaded, when the owner has a tree to
                // search for a panel. This handler runs on every Loaded and creates a new
                // HoldIndicator each time.
                frameworkElementOwner.Loaded += (s, e) =>
                {
                    var holdIndicator = new HoldIndicator();
                    owner.SetValue(HoldingPlaceholderObjectProperty, holdIndicator);

                    InsertElementIntoVisualTree(s, e, holdIndicator.Popup);

                    // Insert context menu element into visual tree to prevent visual issues
                    // while showing context menu.
                    InsertElementIntoVisualTree(s, e, (FrameworkElement)menu);
                };
            }
        }

        /// <summary>
        /// All four handlers are removed whatever the current mode, so this does not need to know
        /// which ones RegisterContextMenu attached.
        /// </summary>
        private static void UnregisterContextMenu(UIElement owner)
        {
            if (owner.GetValue(ContextMenuObjectProperty) != null)
            {
                owner.RightTapped -= owner_RightTapped;
                owner.Tapped -= owner_Tapped;
                owner.Holding -= owner_Holding;
                owner.PointerPressed -= owner_PointerPressed;
            }
        }
        
        static void owner_RightTapped(object sender, RightTappedRoutedEventArgs e)
        {
            var ownerElement = (FrameworkElement)sender;

            // make sure we suppress any other context menus on the same element
            if (ownerElement.GetValue(ContextMenuObjectProperty) is C1ContextMenu)
                e.Handled = true;

            // A null sender or args falls back to the owner's origin (0,0).
            var position = e != null && ownerElement != null ? e.GetPosition(ownerElement) : default(Point);

            ShowContextMenu(ownerElement, position);
        }

        private static void ShowContextMenu(FrameworkElement element, Point position)
        {
            // The menu is shown only while the owner is attached to a live visual tree. A detached
            // owner is ignored silently.
            if (element != null && VisualTreeHelper.GetParent(element) != null && element.IsInVisualTree())
            {
                var menu = element.GetValue(ContextMenuObjectProperty) as IC1ContextMenu;
                if (menu != null)
                {
                    menu.Show(element, position);
                }
            }
        }

        private static void owner_Tapped(object sender, TappedRoutedEventArgs e)
        {
            var ownerElement = (FrameworkElement)sender;
            var menu = ownerElement.GetValue(ContextMenuObjectProperty) as C1ContextMenu;
            if (menu != null)
            {
                // The tap is marked handled unless a disabled menu is already open. A handled tap
                // keeps the gesture from also reaching ancestors.
                if (menu.IsEnabled || !menu.IsOpen)
                    e.Handled = true;
            }

            var position = e != null && ownerElement != null ? e.GetPosition(ownerElement) : default(Point);

            ShowContextMenu(ownerElement, position);
        }

        static void owner_Holding(object sender, Windows.UI.Xaml.Input.HoldingRoutedEventArgs e)
        {
            var ownerElement = (FrameworkElement)sender;
            var holdIndicator = ownerElement.GetValue(HoldingPlaceholderObjectProperty) as HoldIndicator;
            if (holdIndicator != null)
            {
                // Started shows the indicator under the finger. Completed and Canceled both hide
                // it.
                if (e.HoldingState == HoldingState.Started)
                {
                    var position = e != null && ownerElement != null ? e.GetPosition(ownerElement) : default(Point);

                    UpdatePopupLocation(ownerElement, position, holdIndicator.Popup);

                    holdIndicator.Show();
                }
                else
                {
                    holdIndicator.Hide();
                }
            }
        }

        /// <summary>
        /// Places the popup so its origin is relative to the root visual, then centres the 90x90
        /// indicator on the touch point.
        /// </summary>
        private static void UpdatePopupLocation(FrameworkElement placementTarget, Point offset, Popup popup)
        {

            // Offsets and transform are cleared first so the measurement below reflects only where
            // the popup's parent put it.
            popup.VerticalOffset = popup.HorizontalOffset = 0;
            popup.RenderTransform = null;

            Point leftTop = popup.C1TransformToVisual(popup.C1GetRootVisual()).Transform(new Point());
            // This cancels the parent's position, so HorizontalOffset and VerticalOffset behave as
            // root coordinates.
            popup.RenderTransform = new TranslateTransform() { X = -leftTop.X, Y = -leftTop.Y };

            Point targetLeftTop = placementTarget.C1TransformToVisual(popup.C1GetRootVisual()).Transform(default(Point));

            // Subtracting 45, half of the indicator's 90 size, centres it on the touch point. For
            // example, a target at (100,200) with a touch at (10,20) gives offsets (65,175).
            popup.HorizontalOffset = offset.X + targetLeftTop.X - 45;
            popup.VerticalOffset = offset.Y + targetLeftTop.Y - 45;
        }

        /// <summary>
        /// Any new press hides an indicator still shown from an earlier hold.
        /// </summary>
        static void owner_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            var ownerElement = (FrameworkElement)sender;
            var holdIndicator = ownerElement.GetValue(HoldingPlaceholderObjectProperty) as HoldIndicator;
            if (holdIndicator != null)
            {
                holdIndicator.Hide();
            }
        }
    }
}
