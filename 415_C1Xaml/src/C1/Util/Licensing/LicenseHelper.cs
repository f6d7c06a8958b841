/*
 * Provides license-call hooks whose calls the compiler removes unless the calling code is compiled
 * with WPF defined; both bodies do nothing.
 */
using System;
using System.Diagnostics;
using Windows.UI.Xaml;

namespace C1.Util.Licensing
{
    internal static class LicenseHelper
    {
        [Conditional("WPF")]
        internal static void License(Type type, FrameworkElement instance)
        {
        }

        [Conditional("WPF")]
        internal static void License(Type type)
        {
        }
    }
}
