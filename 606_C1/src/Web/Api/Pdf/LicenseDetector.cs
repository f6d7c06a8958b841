/*
 * Holds the settable pdf runtime license key and a detector type bound to the provider that reads
 * it.
 */
using System.ComponentModel;
using C1.Util.Licensing;
using C1.AspNetCore.Api.Pdf.Support;

namespace C1.Web.Api.Pdf
{
    [PdfLicenseProvider]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class LicenseDetector : BaseLicenseDetector
    {
    }

    public static class LicenseManager
    {
        public static string Key;
    }
}
