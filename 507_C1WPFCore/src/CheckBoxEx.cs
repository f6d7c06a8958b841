
/*
 * Extension helpers over CheckBox properties and events, so callers use method calls instead of
 * setting the properties directly.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal static class CheckBoxEx
    {
        public static bool? GetIsChecked(this CheckBox checkBox)
        {
            return checkBox.IsChecked;
        }

        public static void SetIsChecked(this CheckBox checkBox, bool? isChecked)
        {
            checkBox.IsChecked = isChecked;
        }

        public static void SetIsThreeState(this CheckBox checkBox, bool isThreeState)
        {
            checkBox.IsThreeState = isThreeState;
        }

        public static void AddCheckedListener(this CheckBox checkBox, RoutedEventHandler handler)
        {
            // The same handler is attached to Checked, Unchecked and Indeterminate, so it runs for
            // every IsChecked change, including the third state.
            checkBox.Checked += handler;
            checkBox.Unchecked += handler;
            checkBox.Indeterminate += handler;
        }

        public static void RemoveCheckedListener(this CheckBox checkBox, RoutedEventHandler handler)
        {
            // This must mirror AddCheckedListener exactly, or the handler stays attached to one of
            // the three events.
            checkBox.Checked -= handler;
            checkBox.Unchecked -= handler;
            checkBox.Indeterminate -= handler;
        }

        public static void SetForeground(this CheckBox checkBox, Brush brush)
        {
        }
    }
}
