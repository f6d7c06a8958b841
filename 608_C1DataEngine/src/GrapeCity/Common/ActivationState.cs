/*
 * License states: missing, invalid, or activated or expired, for a product or a trial.
 */
using StackTrace = System.Diagnostics.StackTrace;

namespace GrapeCity.Common
{
	internal enum ActivationState
	{
		NoLicense,
		InvalidLicense,
		ProductActivated,
		ProductExpired,
		TrialActivated,
		TrialExpired
	}
}
