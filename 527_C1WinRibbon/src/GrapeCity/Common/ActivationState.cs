namespace GrapeCity.Common
{
	/// <summary>
	/// Values are explicit and stable, so they can be stored or compared as integers; renumbering
	/// would change what stored values mean.
	/// </summary>
	internal enum ActivationState
	{
		/// <summary>
		/// wasn't able to find a license entry in licenses.licx
		/// </summary>
		NoLicense = 0,

		/// <summary>
		/// found a license entry in licx, but it was invalid
		/// </summary>
		InvalidLicense = 1,

		/// <summary>
		/// found a valid product license
		/// </summary>
		ProductActivated = 2,

		/// <summary>
		/// found a product license, but it has expired and the product is no longer functional
		/// </summary>
		ProductExpired = 3,

		/// <summary>
		/// found a valid trial license
		/// </summary>
		TrialActivated = 4,

		/// <summary>
		/// found a trial license, but the trial has expired and the product is no longer functional
		/// </summary>
		TrialExpired = 5,
	}
}
