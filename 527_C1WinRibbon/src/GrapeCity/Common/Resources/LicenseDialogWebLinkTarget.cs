/*
 * Web destinations a license dialog link may point to, or None.
 */
namespace GrapeCity.Common.Resources
{
	internal enum LicenseDialogWebLinkTarget
	{
		None,
		GotoWebFAQ,
		GotoWebActivation,
		GotoWebShop,
		GotoHowToActivate,
		GotoLicenseRenewal,
	}
}
