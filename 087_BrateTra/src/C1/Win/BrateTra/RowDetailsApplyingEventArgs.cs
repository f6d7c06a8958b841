using System.ComponentModel;

namespace C1.Win.BrateTra
{
    /// <summary>
	/// Provides data for the <see cref="BrateTraBase.RowDetailsApplying"/> event.
	/// </summary>
	public class RowDetailsApplyingEventArgs : CancelEventArgs
	{
        /// <summary>
		/// Initializes a new instance of the <see cref="RowDetailsApplyingEventArgs"/> class.
		/// </summary>
		/// <param name="dataObject">The custom data object that will be used in the detail view.</param>
		public RowDetailsApplyingEventArgs(object dataObject)
        {
            // A handler can set Cancel to stop the details from being applied; the data object
            // itself cannot be replaced.
            DataObject = dataObject;
		}

        /// <summary>
		/// Gets the custom data object that will be used in the detail view.
		/// </summary>
		public object DataObject { get; }
    }
}
