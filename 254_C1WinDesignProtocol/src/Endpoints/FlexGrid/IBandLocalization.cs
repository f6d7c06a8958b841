namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
	/// <summary>
	/// Contract for localizing band strings; the instance passed in is filled in place rather than
	/// returned.
	/// </summary>
	public interface IBandLocalization
	{
		/// <summary>
		/// Performs the localization of mapped strings of the strings container using the current resource manager
		/// </summary>
		/// <param name="strings">the localized strings container</param>
		void LocalizeBands(BandLocalizationStrings strings);
	}
}
