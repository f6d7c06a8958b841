/*
 * Extension methods that give C1CheckBox a property-and-event style API, mapping checked state,
 * three-state mode and color directly onto its parameters.
 */
using C1.Blazor.Input;
using System;

namespace C1.Blazor.Core
{
    internal static class CheckBoxEx
    {
        public static bool? GetIsChecked(this C1CheckBox checkBox)
        {
            return checkBox.IsChecked;
        }
        public static void SetIsChecked(this C1CheckBox checkBox, bool? isChecked)
        {
            checkBox.IsChecked = isChecked;
        }
        public static void SetIsThreeState(this C1CheckBox checkBox, bool isThreeState)
        {
            checkBox.IsThreeState = isThreeState;
        }
        public static void AddCheckedListener(this C1CheckBox checkBox, EventHandler handler)
        {
            // This overwrites any existing IsCheckedChanged callback, so only the most recently
            // added handler fires; the new value is discarded and the handler receives the
            // checkbox and an empty EventArgs.
            checkBox.IsCheckedChanged = Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool?>(checkBox, () =>
            {
                handler(checkBox, new EventArgs());
            });
        }
        public static void RemoveCheckedListener(this C1CheckBox checkBox, EventHandler handler)
        {
        }
        public static void SetForeground(this C1CheckBox checkBox, C1Color color)
        {
            checkBox.Color = color;
        }
    }
}
