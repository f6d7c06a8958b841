/*
 * Long operation notification; one overload lets the callee request cancellation.
 */
namespace C1.Win.DorviRoBase
{
	public interface IOnLongOpInProgressProvider
	{
		void OnLongOpInProgress(out bool cancel);
		void OnLongOpInProgress();
	}
}
