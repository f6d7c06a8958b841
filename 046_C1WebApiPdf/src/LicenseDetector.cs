/*
 * Declares the license detector type that PDF documents report for licensing checks.
 */
namespace C1.Web.Api.Pdf
{
    [System.ComponentModel.LicenseProviderAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class LicenseDetector : C1.Util.Licensing.BaseLicenseDetector
    {
    }
}
