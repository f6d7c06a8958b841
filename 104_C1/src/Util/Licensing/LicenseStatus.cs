namespace C1.Util.Licensing
{
	/// <summary>
	/// Defines the state of a product license.
	/// </summary>
	internal enum LicenseStatus
	{
		/// <summary>
		/// The license is valid.
		/// </summary>
		Valid = 0,
		/// <summary>
		/// The license has expired.
		/// </summary>
		Expired = 1,
		/// <summary>
		/// No license was found.
		/// </summary>
		Unlicensed = 2
	}
}
