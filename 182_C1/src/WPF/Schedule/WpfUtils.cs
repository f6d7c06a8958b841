/*
 * Caches two environment facts: whether the app is hosted in a browser, read once when the type
 * initializes, and whether it runs with full trust, found on first access.
 */
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Interop;

namespace C1.WPF.Schedule
{
    internal static class WPFUtils
    {
        static bool? _isFullTrust = null;
        static bool _hostedInBrowser = BrowserInteropHelper.IsBrowserHosted;

        public static bool HostedInBrowser
        {
            get { return _hostedInBrowser; }
        }

        public static bool IsFullTrust
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (_isFullTrust == null)
                {
                    try
                    {
                        // Demand throws SecurityException if unrestricted permission is not
                        // granted, which is cached as false; other exceptions propagate and leave
                        // the cache null.
                        new PermissionSet(PermissionState.Unrestricted).Demand();
                        _isFullTrust = true;
                    }
                    catch (SecurityException)
                    {
                        _isFullTrust = false;
                    }
                }
                return _isFullTrust.Value;
            }
        }
    }
}
