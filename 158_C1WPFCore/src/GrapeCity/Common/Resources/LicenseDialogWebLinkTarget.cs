/*
 * Destinations a license dialog's web link can open, with None as zero meaning no link.
 */
namespace GrapeCity.Common.Resources
{
    internal enum LicenseDialogWebLinkTarget
    {
        None = 0,
        GotoWebFAQ,
        GotoWebActivation,
        GotoWebShop,
        GotoHowToActivate,
        GotoLicenseRenewal
    }
}
