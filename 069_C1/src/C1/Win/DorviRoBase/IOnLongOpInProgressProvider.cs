namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Interface generalizes the mechanism for cancelling operations that take a long time for the chart to process.
	/// </summary>
	public interface IOnLongOpInProgressProvider
	{
		/// <summary>
		/// Called while a long operation is in progress; returns whether the operation should be cancelled.
		/// </summary>
		void OnLongOpInProgress (out bool cancel);

		/// <summary>
		/// Called while a long operation is in progress.
		/// </summary>
		void OnLongOpInProgress ();
	}
}
