/*
 * Extension helpers for CheckBox. They read the nullable IsChecked as a plain bool and let an
 * ordinary EventHandler listen to all three check-state events. Each handler is wrapped in a
 * RoutedEventHandler and stored under its (checkbox, handler) pair, so RemoveCheckedListener can
 * find and detach the same wrapper.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Core
{
    internal static class CheckBoxEx
    {
        /// <summary>
        /// The map is static and shared by all checkboxes. Entries, and the checkboxes they hold,
        /// stay until they are removed.
        /// </summary>
        private static Dictionary<Tuple<CheckBox, EventHandler>, RoutedEventHandler> _wrappers = new Dictionary<Tuple<CheckBox, EventHandler>, RoutedEventHandler>();

        public static bool GetIsChecked(this CheckBox checkBox)
        {
            // The indeterminate state (null) reads as false.
            return checkBox.IsChecked ?? false;
        }

        public static void SetIsChecked(this CheckBox checkBox, bool isChecked)
        {
            checkBox.IsChecked = isChecked;
        }

        public static void AddCheckedListener(this CheckBox checkBox, EventHandler handler)
        {
            var wHandler = new RoutedEventHandler((s, e) => handler(s, new EventArgs()));
            // Adding the same pair again replaces the stored wrapper, while the earlier wrapper
            // stays subscribed.
            _wrappers[Tuple.Create(checkBox, handler)] = wHandler;

            checkBox.Checked += wHandler;
            checkBox.Unchecked += wHandler;
            checkBox.Indeterminate += wHandler;
        }

        public static void RemoveCheckedListener(this CheckBox checkBox, EventHandler handler)
        {
            RoutedEventHandler wHandler;
            // The wrapper is found by checkbox and handler. A pair with no entry is ignored.
            var key = Tuple.Create(checkBox, handler);
            // Tuple keys compare their parts by value, and delegate equality matches by target and
            // method. An equal delegate finds the wrapper even if it is a different delegate
            // object.
            if (_wrappers.TryGetValue(key, out wHandler))
            {
                _wrappers.Remove(key);

                checkBox.Checked -= wHandler;
                checkBox.Unchecked -= wHandler;
                checkBox.Indeterminate -= wHandler;
            }
        }

        public static void SetForegroundColor(this CheckBox checkBox, Brush color)
        {
        }
    }
}
