namespace GrapeCity.Common.Resources
{
	/// <summary>
	/// Warning dialog kind
	/// </summary>
	internal enum LicenseDialogKind
	{
		/// <summary>
		/// For information
		/// </summary>
		Info,
		/// <summary>
		/// For warning
		/// </summary>
		Warning,
		/// <summary>
		/// For error
		/// </summary>
		Error,
	}
}
