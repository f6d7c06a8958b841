/*
 * Attaches a context menu to a UIElement through an attached property and shows it on a right tap,
 * and defines a top-level menu control. Setting ContextMenu runs the change callback, which
 * detaches the old tap handler and registers a new C1TapHelper. The callback also stores the menu
 * in a hidden attached property, sets the menu's placement target, and adds the menu to a Panel
 * when the owner loads. A right tap reads the stored menu and shows it at the tap point. C1Menu
 * sets up its item containers and, when horizontal, supplies popup anchor candidates that try
 * below first and then above.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents the <see cref="C1ContextMenuService"/> which provides access to  <see cref="C1ContextMenu"/> object.
    /// </summary>
    public static class C1ContextMenuService
    {
        #region ** readonly & privates

        /// <summary>
        /// Identifies the <see cref="ContextMenu"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached("ContextMenu", typeof(IC1ContextMenu), typeof(C1ContextMenuService), new PropertyMetadata(null, OnContextMenuPropertyChanged));

        /// <summary>
        /// ContextMenuObject holds the menu that ShowContextMenu reads back on a tap, and TapHelper
        /// holds the helper so UnregisterContextMenu can detach OnTapped from it later.
        /// </summary>
        internal static readonly DependencyProperty ContextMenuObjectProperty = DependencyProperty.RegisterAttached("ContextMenuObject", typeof(IC1ContextMenu), typeof(C1ContextMenuService), null);
        internal static readonly DependencyProperty TapHelperProperty = DependencyProperty.RegisterAttached("TapHelper", typeof(C1.WPF.Core.C1TapHelper), typeof(C1ContextMenuService), null);
        #endregion

        #region ** from DependencyObject

        /// <summary>
        /// Gets the <see cref="C1ContextMenu"/> object from the <paramref name="element"/> instance.
        /// </summary>
        /// <param name="element">The <see cref="DependencyObject"/>.</param>
        /// <returns>The <see cref="C1ContextMenu"/> object.</returns>
        public static IC1ContextMenu GetContextMenu(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            return (IC1ContextMenu)element.GetValue(ContextMenuProperty);
        }

        /// <summary>
        /// Sets the <see cref="C1ContextMenu"/> object to given <paramref name="element"/> instance.
        /// </summary>
        /// <param name="element">The <see cref="DependencyObject"/>.</param>
        /// <param name="value">The <see cref="C1ContextMenu"/> object.</param>
        public static void SetContextMenu(DependencyObject element, IC1ContextMenu value)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            element.SetValue(ContextMenuProperty, value);
        }

        /// <summary>
        /// Occurs when the <see cref="ContextMenu"/> dependency property is changed.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/>.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/>.</param>
        private static void OnContextMenuPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The direct cast means the property can only be attached to a UIElement; any other
            // DependencyObject throws InvalidCastException here.
            UIElement uiElement = (UIElement)d;
            IC1ContextMenu newMenu = e.NewValue as IC1ContextMenu;
            // The old registration is removed before the new one is added, so a replaced menu's
            // helper no longer raises OnTapped. Setting the property to null only unregisters.
            if (e.OldValue != null)
            {
                UnregisterContextMenu(uiElement);
            }
            if (newMenu != null)
            {
                RegisterContextMenu(uiElement, newMenu);
            }
        }

        private static void InsertElementIntoVisualTree(object sender, RoutedEventArgs e, FrameworkElement menu)
        {
            FrameworkElement menuElement = menu;
            // Loaded can fire more than once, for example after the owner is removed and re-added,
            // so a menu that already has a visual parent is left where it is rather than added
            // again.
            if (VisualTreeHelper.GetParent(menuElement) != null) return;

            FrameworkElement parent = sender as FrameworkElement;
            if(parent != null)
            {
                // The host Panel is searched in order: the sender itself, then a Panel among its
                // children, then one among its parents. The first match wins.
                Panel p = parent as Panel;

                if (p == null)
                    p = parent.GetChildren(true, true).OfType<Panel>().FirstOrDefault();

                if (p == null)
                    p = parent.GetAllParents().OfType<Panel>().FirstOrDefault();

                // If adding to Children throws, the exception is swallowed and the menu stays
                // outside the visual tree for that load.
                if(p != null)
                    try
                    {
                        p.Children.Add(menuElement);
                    }
                    catch
                    { 
                        p = null; 
                    }
            }
        }

        /// <summary>
        /// Registers the specified <paramref name="owner"/> instance with a <paramref name="menu"/>.
        /// </summary>
        /// <param name="owner">The <see cref="DependencyObject"/>.</param>
        /// <param name="menu">The <see cref="C1ContextMenu"/> object.</param>
        private static void RegisterContextMenu(UIElement owner, IC1ContextMenu menu)
        {
            // The owner is passed as a FrameworkElement, so a UIElement that is not a
            // FrameworkElement gives the helper null.
            var tapHelper = new C1.WPF.Core.C1TapHelper(owner as FrameworkElement, false, false, true);
            tapHelper.Tapped += OnTapped;
            // The helper is kept on the owner so that UnregisterContextMenu can find it and detach
            // OnTapped.
            owner.SetValue(TapHelperProperty, tapHelper);

            owner.SetValue(ContextMenuObjectProperty, menu);
            var feOwner = owner as FrameworkElement;
            if(feOwner != null && menu != null)
            {
                menu.PlacementTarget = feOwner;
                // Insertion waits for Loaded, when the owner's parents and children exist to
                // search for a Panel. The cast requires the IC1ContextMenu implementation to be a
                // FrameworkElement.
                feOwner.Loaded += (s, e) =>
                {
                    InsertElementIntoVisualTree(s, e , (FrameworkElement)menu);
                };
            }
        }

        /// <summary>
        /// Unregisters the specified <paramref name="owner"/> instance.
        /// </summary>
        /// <param name="owner">The <see cref="DependencyObject"/>.</param>
        private static void UnregisterContextMenu(UIElement owner)
        {
            // The helper is only looked up when a menu object was recorded for this owner by
            // RegisterContextMenu.
            if (owner.GetValue(ContextMenuObjectProperty) != null)
            {
                var tapHelper = owner.GetValue(TapHelperProperty) as C1.WPF.Core.C1TapHelper;
                if(tapHelper != null)
                    tapHelper.Tapped -= OnTapped;
            }
        }

        private static void OnTapped(object sender, WPF.Core.C1TappedEventArgs e)
        {
            // Only right taps open the menu; left taps reach this handler and are ignored.
            if (e.IsRightTapped)
            {
                FrameworkElement element = (FrameworkElement)sender;
                // The position is relative to the tapped element, and the menu's Show receives it
                // in that coordinate space.
                Point position = e != null && element != null ? e.GetPosition(element) : new Point();
                ShowContextMenu(element, position);
            }
        }

        private static void ShowContextMenu(FrameworkElement element, Point position)
        {
            // element from visual tree
            if (element != null && VisualTreeHelper.GetParent(element) != null && PlatformIndependent.IsInVisualTree(element))
            {
                var menu = element.GetValue(ContextMenuObjectProperty) as IC1ContextMenu;
                menu?.Show(element, position);
            }
        }

        #endregion
    }
}

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents a first-level menu that displays a hierarchy of menu item instances.
    /// </summary>
    public class C1Menu : C1MenuList
    {
        /// <summary>
        /// Initializes the static members of the <see cref="C1Menu"/> class.
        /// </summary>
        static C1Menu()
        {
            // Points the default style key at C1Menu so that the theme style for this type is
            // applied instead of the C1MenuList style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Menu), new FrameworkPropertyMetadata(typeof(C1Menu)));
        }

        /// <summary>
        /// Prepares the container for item override instances.
        /// </summary>
        /// <param name="element">The <see cref="System.Windows.DependencyObject" />.</param>
        /// <param name="item">The item instance.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            C1MenuItem mnuItem = element as C1MenuItem;
            if(mnuItem != null)
            {
                // Items at Level 0 get first-level behavior and deeper items get nested behavior,
                // so the same container type acts differently by depth.
                mnuItem.MenuBehavior = mnuItem.Level == 0 ? (C1MenuItemBehavior)new C1MenuItemBehavior.C1MenuItemFirstLevel(mnuItem) : new C1MenuItemBehavior.C1MenuItemNonFirstLevel(mnuItem);
                mnuItem.IsIndented = false;                
                // Only a local value counts here, so ShowOpenIcon defaults to false unless it is
                // set directly on the item. A value coming from a style setter is overridden by
                // this local assignment.
                if(element.ReadLocalValue(C1MenuItem.ShowOpenIconProperty) == DependencyProperty.UnsetValue)
                {
                    mnuItem.ShowOpenIcon = false;	
                }
                
            }

           
        }

        /// <summary>
        /// In horizontal orientation the candidates are tried in order: below aligned left, below
        /// aligned right, above aligned left, above aligned right. The fifth entry repeats the
        /// first. Vertical orientation uses the base list.
        /// </summary>
        internal protected override List<AnchorMatching> GetPreferedLocations()
        {
            if(Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                return new List<AnchorMatching>()
                {
                   new AnchorMatching()
                   {
                       FixedElementAnchor = Anchor.BottomLeft,
                       MoveableElementAnchor = Anchor.TopLeft
                   },
                    new AnchorMatching()
                   {
                       FixedElementAnchor = Anchor.BottomRight,
                       MoveableElementAnchor = Anchor.TopRight
                   },
                    new AnchorMatching()
                   {
                       FixedElementAnchor = Anchor.TopLeft,
                       MoveableElementAnchor = Anchor.BottomLeft
                   },
                    new AnchorMatching()
                   {
                       FixedElementAnchor = Anchor.TopRight,
                       MoveableElementAnchor = Anchor.BottomRight
                   },
                      new AnchorMatching()
                   {
                       FixedElementAnchor = Anchor.BottomLeft,
                       MoveableElementAnchor = Anchor.TopLeft
                   }
                };
            }
            else
            {
                return base.GetPreferedLocations();
            }
        }
    }
}
