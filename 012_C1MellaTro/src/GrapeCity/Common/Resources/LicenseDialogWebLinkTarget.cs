namespace GrapeCity.Common.Resources
{
	/// <summary>
	/// Values follow declaration order, so inserting a member shifts the values of the ones after
	/// it.
	/// </summary>
	internal enum LicenseDialogWebLinkTarget
	{
		/// <summary>
		/// Nothing
		/// </summary>
		None,
		/// <summary>
		/// faq.asp
		/// </summary>
		GotoWebFAQ,
		/// <summary>
		/// activation.asp
		/// </summary>
		GotoWebActivation,
		/// <summary>
		/// Shop.asp
		/// </summary>
		GotoWebShop,
	}
}
