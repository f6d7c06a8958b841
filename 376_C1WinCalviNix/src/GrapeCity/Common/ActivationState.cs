/*
 * The license activation states: none, invalid, product or trial, active or expired.
 */
namespace GrapeCity.Common
{
	internal enum ActivationState
	{
		NoLicense = 0,
		InvalidLicense = 1,
		ProductActivated = 2,
		ProductExpired = 3,
		TrialActivated = 4,
		TrialExpired = 5
	}
}
