using System;
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Provides data for the ExecuteCustomActionCompleted event.
  /// </summary>
  public class ExecuteCustomActionCompletedEventArgs : AsyncCompletedEventArgs
	{
		/// <summary>
		/// Readable even when the operation failed or was cancelled, since the getter does not
		/// check the outcome.
		/// </summary>
		private CustomAction _customAction;

    /// <summary>
    /// Creates new instance of ExecuteCustomActionCompletedEventArgs.
    /// </summary>
		public ExecuteCustomActionCompletedEventArgs(CustomAction customAction, Exception error, bool cancelled)
      : base(error, cancelled, null)
		{
			_customAction = customAction;
		}

    /// <summary>
    /// Gets executed custom action.
    /// </summary>
    public CustomAction CustomAction
    {
			get 
      { 
        return _customAction;
      }
		}
	}
}
