// Joined into C1.WPF from 415_C1Xaml/src/VisualStateHelper.cs (namespace C1.Xaml, WinRT XAML types): no C1.WPF part
// holds it.
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
    internal static class VisualStateHelper
    {
        /// <summary>
        /// Change the visual appearance of a control by using a VisualStateManager
        /// to document the changes.
        /// </summary>
        /// <param name="control">The parent Control.</param>
        /// <param name="stateName">Name of the state.</param>
        /// <param name="useTransitions">if set to <c>true</c> use transitions.</param>
        public static void GoToState(Control control, string stateName, bool useTransitions)
        {
            // Only thrown failures are wrapped. The bool returned by GoToState is ignored, so a
            // state that is simply not found passes silently.
            try
            {
                VisualStateManager.GoToState(control, stateName, useTransitions);
            }
            catch (Exception ex)
            {
                // The original exception stays as InnerException. The message names the state and
                // the control's runtime type to point at the template at fault.
                throw new InvalidOperationException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Cannot go to state {0} in {1}.\nPlease verify you have this state in the Style and all the storyboards reference existing elements in the template.",
                        stateName, control.GetType().Name),
                    ex);
            }
        }
    }
}
