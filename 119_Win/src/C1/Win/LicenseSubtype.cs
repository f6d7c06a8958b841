using C1.Util;

namespace C1.Win
{
	/// <summary>
	/// The types of licenses that can be issued.
	/// </summary>
	internal enum LicenseSubtype
	{
		/// <summary>
		/// Issued for beta testers for a specified time period.
		/// </summary>
		Beta,
		/// <summary>
		/// Issued for evaluation use for a specified time period.
		/// </summary>
		Evaluation,
		/// <summary>
		/// Issued for an individual developer.
		/// </summary>
		Product,
		/// <summary>
		/// Issued for a combination of C1 components.
		/// </summary>
		Studio,
		/// <summary>
		/// Issued for an enterprise version of C1 components.
		/// </summary>
		StudioEnterprise,
		/// <summary>
		/// Issued for host-based distribution.
		/// </summary>
		HostProduct,
		/// <summary>
		/// Issued for internal development.
		/// </summary>
		Internal,
		/// <summary>
		/// Issued for GCLicenser.
		/// </summary>
		GCLicense
	}
}
