/*
 * Lets an IC1ContextMenu be attached to any UIElement and shown when that element is right-tapped.
 * Setting the attached property unregisters any previous menu. It then creates a C1TapHelper,
 * stores the helper and the menu in internal attached properties, and points the menu's placement
 * target at the element. On the element's Loaded event, the menu is added to a nearby Panel so it
 * gains a visual parent. A right-tap reads the stored menu back and shows it at the tap position,
 * but only while the element is in the visual tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;

namespace C1.WPF
{
    /// <summary>
    /// Attached on DependencyObject to chagne the ElementContextMenu by set it as C1ContextMenu.
    /// </summary> 
    public static class C1ContextMenuService
    {
#pragma warning disable CS1591
        /// <summary>
        /// Public entry point; every change runs OnContextMenuPropertyChanged, which does all
        /// registration work.
        /// </summary>
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached("ContextMenu", typeof(IC1ContextMenu), typeof(C1ContextMenuService), new PropertyMetadata(null, OnContextMenuPropertyChanged));
        /// <summary>
        /// Internal copy of the menu that ShowContextMenu reads, and whose non-null value tells
        /// UnregisterContextMenu a helper exists.
        /// </summary>
        internal static readonly DependencyProperty ContextMenuObjectProperty = DependencyProperty.RegisterAttached("ContextMenuObject", typeof(IC1ContextMenu), typeof(C1ContextMenuService), null);
        /// <summary>
        /// Holds the tap helper so its RightTapped handler can be detached later.
        /// </summary>
        internal static readonly DependencyProperty TapHelperProperty = DependencyProperty.RegisterAttached("TapHelper", typeof(C1.WPF.C1TapHelper), typeof(C1ContextMenuService), null);
#pragma warning restore CS1591

        /// <summary>
        /// Returns the C1ContextMenu provided by the C1ContextMenuService attached on element.
        /// </summary>
        /// <param name="element">
        /// The DependencyObject which is used to get the DependencyProperty.
        /// </param>
        /// <returns>
        /// Returns the C1ContextMenu.
        /// </returns>
        public static IC1ContextMenu GetContextMenu(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            return (IC1ContextMenu)element.GetValue(ContextMenuProperty);
        }

        /// <summary>
        /// Set the C1ContextMenu to element with value.
        /// </summary>
        /// <param name="element">
        /// The DependencyObject which is used to set the C1ContextMenu.
        /// </param>
        /// <param name="value">
        /// The C1ContextMenu to show when right-click element.
        /// </param>
        public static void SetContextMenu(DependencyObject element, IC1ContextMenu value)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(ContextMenuProperty, value);
        }

        private static void OnContextMenuPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Attaching the property to anything that is not a UIElement throws
            // InvalidCastException here.
            UIElement o = (UIElement)d;
            IC1ContextMenu value = e.NewValue as IC1ContextMenu;
            // The old helper's handler is detached before a new helper is created, so replacing a
            // menu does not leave an earlier helper still firing.
            if (e.OldValue != null)
                UnregisterContextMenu(o);

            if (value != null)
                RegisterContextMenu(o, value);
        }

        private static void InsertElementIntoVisualTree(object sender, RoutedEventArgs e, FrameworkElement menu)
        {
            FrameworkElement me = menu;
            // Skips insertion when the menu already has a visual parent, so repeated Loaded events
            // do not add it again.
            if (VisualTreeHelper.GetParent(me) == null)
            {
                FrameworkElement element = sender as FrameworkElement;
                if (element != null)
                {
                    // Panel search order is the element itself, then its direct Panel children,
                    // then the first Panel among its ancestors.
                    Panel VTP = element as Panel;
                    if (VTP == null)
                    {
                        // Try direct decendents.
                        VTP = element.GetChildren<Panel>().FirstOrDefault();
                    }

                    if (VTP == null)
                    {
                        // Try all parents.
                        var validParents = element.GetAllParents();
                        VTP = validParents.FirstOrDefault(fe => fe is Panel) as Panel;
                    }

                    if (VTP != null)
                    {
                        // If adding the menu to the panel throws, the exception is swallowed and
                        // the menu stays without a parent.
                        try
                        {
                            VTP.Children.Add(me);
                        }
                        catch
                        {
                            VTP = null;
                        }
                    }
                }
            }
        }

        private static void RegisterContextMenu(UIElement owner, IC1ContextMenu menu)
        {
            C1TapHelper helper = new C1TapHelper(owner, false);
            helper.RightTapped += OnRightTapped;
            owner.SetValue(TapHelperProperty, helper);

            owner.SetValue(ContextMenuObjectProperty, menu);

            // The Loaded handler casts the menu to FrameworkElement, so a menu that is not a
            // FrameworkElement fails when the element loads.
            if (owner is FrameworkElement element && menu != null)
            {
                menu.PlacementTarget = element;
                ((FrameworkElement)element).Loaded += (s, e) =>
                {
                    InsertElementIntoVisualTree(s, e, (FrameworkElement)menu);
                };
            }
        }

        private static void UnregisterContextMenu(UIElement owner)
        {
            if (owner.GetValue(ContextMenuObjectProperty) != null)
            {
                C1TapHelper helper = owner.GetValue(TapHelperProperty) as C1TapHelper;
                helper.RightTapped -= OnRightTapped;
            }
        }

        private static void OnRightTapped(object sender, C1TappedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            // With no event data, the position falls back to (0,0) relative to the element.
            Point position = e == null || element == null ? default(Point) : e.GetPosition(element);
            ShowContextMenu(element, position);
        }

        private static void ShowContextMenu(FrameworkElement element, Point position)
        {
            // A menu is shown only when the element has a visual parent and is reported to be in
            // the visual tree; otherwise the tap is ignored.
            if (element != null && VisualTreeHelper.GetParent(element) != null && PlatformIndependent.IsInVisualTree(element))
            {
                IC1ContextMenu contextMenu = element.GetValue(ContextMenuObjectProperty) as IC1ContextMenu;
                if (contextMenu != null)
                    contextMenu.Show(element, position);
            }
        }
    }
}
