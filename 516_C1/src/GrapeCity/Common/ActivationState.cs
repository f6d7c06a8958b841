namespace GrapeCity.Common
{
	/// <summary>
	/// The ActivatrionState Implementation
	/// </summary>
	internal enum ActivationState
    {
		/// <summary>
		/// No activation.
		/// </summary>
		NoLicense = 0,
		/// <summary>
		/// Activated with invalid license.
		/// </summary>
		InvalidLicense = 1,
		/// <summary>
		/// Good activation with full license.
		/// </summary>
		ProductActivated = 2,
		/// <summary>
		/// Activated with expired license.
		/// </summary>
		ProductExpired = 3,
		/// <summary>
		/// Good trial activation.
		/// </summary>
		TrialActivated = 4,
		/// <summary>
		/// Tiral activation with expired license.
		/// </summary>
		TrialExpired = 5,
    }
}
