/*
 * The severity kinds for a license dialog, and which web page its link opens, if any.
 */
using System.Windows.Forms;

namespace GrapeCity.Common.Resources
{
    internal enum LicenseDialogKind
    {
        Info,
        Warning,
        Error
    }

    internal enum LicenseDialogWebLinkTarget
    {
        None,
        GotoWebFAQ,
        GotoWebActivation,
        GotoWebShop,
        GotoHowToActivate,
        GotoLicenseRenewal
    }
}
