/*
 * Runs WPF license validation for a control, ignoring any exception it throws.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace C1.Util.Licensing
{
    internal static class LicenseHelper
    {
        /// <summary>
        /// Calls to this method are dropped unless the calling build defines WPF.
        /// </summary>
        [Conditional("WPF")]
        internal static void License(Type type, FrameworkElement instance)
        {
            try
            {
                ProviderInfoWPF.Validate(type, instance);
            }
            catch { }
        }
    }
}
