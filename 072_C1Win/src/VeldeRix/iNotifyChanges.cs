namespace C1.Win.VeldeRix
{
    /// <summary>
    /// Interface defined by the parts of the object model that need to 
    /// communicate  changes to other parts.
    /// </summary>
    public interface iNotifyChanges
	{
		/// <summary>
		/// Notify all subscribers that the iNotifyChanges source has changed.
		/// </summary>
		void NotifyChanges();
	}
}
