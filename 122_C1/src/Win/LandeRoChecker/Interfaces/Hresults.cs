/*
 * Defines success result codes; NOERROR and S_OK are both zero.
 */
namespace C1.Win.LandeRoChecker.Interfaces
{
	/// <summary>
	/// Hresults.
	/// </summary>
	internal sealed class Hresults
	{
		public const int NOERROR = 0;
		public const int S_OK = 0;
	}
}
