/*
 * Turns a relative path into an absolute Uri by appending it to the folder of the browser host
 * source or of the entry assembly, leaving http and https addresses unchanged.
 */
using System;
using System.Reflection;
using System.Windows.Interop;

namespace C1.WPF.Core
{
    internal static class UriEx
    {
        public static Uri GetAbsoluteUri(string uriString)
        {
            if (!uriString.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                !uriString.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // A leading slash is removed so it does not double the slash kept from the base.
                if (uriString.StartsWith("/"))
                {
                    uriString = uriString.Substring(1);
                }

                Uri baseUri;
                if (BrowserInteropHelper.IsBrowserHosted)
                {
                    baseUri = BrowserInteropHelper.Source;
                }
                else
                {
                    baseUri = new Uri(Assembly.GetEntryAssembly().Location);
                }

                string fullString = baseUri.AbsoluteUri.Split('#')[0];
                int pos = fullString.LastIndexOf('/');
                uriString = fullString.Substring(0, pos + 1) + uriString;
            }


            return new Uri(uriString, UriKind.Absolute);
        }
    }
}
