namespace GrapeCity.Common.Resources
{
	/// <summary>
	/// The LicenseDialogWebLinkTarget Implementation
	/// </summary>
	internal enum LicenseDialogWebLinkTarget
	{
		/// <summary>
		/// Values are explicit, so reordering members keeps each number; None (0) is the default
		/// value.
		/// </summary>
		None = 0,
		GotoWebFAQ = 1,
		GotoWebActivation = 2,
		GotoWebShop = 3,
		GotoHowToActivate = 4,
		GotoLicenseRenewal = 5
	}

	/// <summary>
	/// The LicenseDialogKind Implementation
	/// </summary>
	internal enum LicenseDialogKind
	{
		/// <summary>
		/// Info is 0, the default.
		/// </summary>
		Info = 0,
		Warning = 1,
		Error = 2
    }
}
