// Written for the build from its callers (PropertyGroup and PropertyBox make URIs and images from the text of the
// Uri and image editors): the absolute URI of a string. C1.WPF.4's Extensions.GetAbsoluteUri does the same, but two
// public C1.WPF.Extensions classes (C1.WPF.4's and C1.WPF.Core's) make that name ambiguous here. A relative path is
// taken beside the program.
using System;

namespace C1.WPF.Extended
{
    internal static class Extensions
    {
        internal static Uri GetAbsoluteUri(this string uriString)
        {
            if (!uriString.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !Uri.IsWellFormedUriString(uriString, UriKind.Absolute))
            {
                if (uriString.StartsWith("/"))
                    uriString = uriString.Substring(1);
                Uri baseUri = System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted
                    ? System.Windows.Interop.BrowserInteropHelper.Source
                    : new Uri(System.Reflection.Assembly.GetEntryAssembly().Location);
                string uriWithoutId = baseUri.AbsoluteUri.Split('#')[0];
                uriString = uriWithoutId.Substring(0, uriWithoutId.LastIndexOf('/') + 1) + uriString;
            }
            return new Uri(uriString, UriKind.Absolute);
        }
    }
}
