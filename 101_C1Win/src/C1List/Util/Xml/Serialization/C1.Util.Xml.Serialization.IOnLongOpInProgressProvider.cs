namespace C1.Win.C1List.Util.Xml.Serialization {
	/// <summary>
	/// Objeto para despacho de long-operation-in-progress command.
	/// </summary>
	public interface IOnLongOpInProgressProvider {
		/// <summary>
		/// Returns a boolean if the long operation has to be cancelled.
		/// </summary>
		void OnLongOpInProgress( out bool cancel );
		/// <summary>
		/// Dispatches the command.
		/// </summary>
		void OnLongOpInProgress();
	}
}
