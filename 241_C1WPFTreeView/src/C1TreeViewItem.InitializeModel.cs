/*
 * Sets up the item's type-level defaults (default style key, tab stop) and its per-instance
 * wiring: key presses go to OnKeyDown, and RequestBringIntoView is marked handled so it does not
 * bubble up.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.TreeView
{
    public partial class C1TreeViewItem
    {
        static C1TreeViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeViewItem),
                new FrameworkPropertyMetadata(typeof(C1TreeViewItem)));

            InitializeStatic();
        }

        private static void InitializeStatic()
        {
            IsTabStopProperty.OverrideMetadata(typeof(C1TreeViewItem), new FrameworkPropertyMetadata(true));
        }

        private void InitializeModel()
        {
            KeyDown += OnKeyDown;

            RequestBringIntoView += (s, e) => { e.Handled = true; };
        }
    }
}
