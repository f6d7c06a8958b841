using System;

namespace C1.Win.GaldaZo
{
  /// <summary>
  /// Event arguments used in the PostValidationEvent event.
  /// </summary>
  public class PostValidationEventArgs : EventArgs
  {
    private PostValidation pv;
    private object pvTransferredValue;
    private ErrorInfo pvErrorInfo;
    /// <summary>
    /// Starts true so a handler that does not touch Succeeded lets validation pass.
    /// </summary>
    private bool pvSucceeded = true;

    /// <summary>
    /// The value is passed as given by the caller and is not converted to ItemType.
    /// </summary>
    internal PostValidationEventArgs(object pvTransferredValue, PostValidation pv, ErrorInfo errorInfo)
    {
      this.pvTransferredValue = pvTransferredValue;
      this.pv = pv;
      this.pvErrorInfo = errorInfo;
    }

    /// <summary>
    /// Value.
    /// </summary>
    public object Value { get { return pvTransferredValue; } }

    /// <summary>
    /// PostValidation.
    /// </summary>
    public PostValidation PostValidation { get { return pv; } }

    /// <summary>
    /// ErrorInfo.
    /// </summary>
    public ErrorInfo ErrorInfo { get { return pvErrorInfo; } }

    /// <summary>
    /// Whether this event is succeeded.
    /// </summary>
    public bool Succeeded { get { return pvSucceeded; } set { pvSucceeded = value; } }
  }
}
