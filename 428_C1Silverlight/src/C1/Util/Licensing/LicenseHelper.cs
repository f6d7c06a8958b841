using System;
using System.Diagnostics;
using System.Windows;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Handles Licensing functionality.
    /// </summary>
    static internal class LicenseHelper
    {
        /// <summary>
        /// Formerly validated the C1 license; now does nothing.
        /// </summary>
        [Conditional("WPF")] // calls are removed unless WPF is defined.
        static internal void License(Type type, FrameworkElement instance)
        {
            // deprecated, does nothing.
        }
    }
}
