namespace C1.Util
{
    /// <summary>
    /// Defines the handler for "Long Operation" events.
    /// </summary>
    public delegate void LongOpInProgressHandler( object sender, LongOpInProgressArgs e );

    /// <summary>
    /// Defines the interface of an "Long Operation" event provider.
    /// </summary>
    public interface IOnLongOpInProgressProvider
    {
        /// <summary>
        /// Fires the OnLongOpInProgress* events.
        /// </summary>
        void OnLongOpInProgress( out bool cancel );

        /// <summary>
        /// Fires the OnLongOpInProgress* events.
        /// </summary>
        void OnLongOpInProgress();
    }
}
