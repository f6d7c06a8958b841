using System;

namespace C1.Win.GaldaZo
{
  /// <summary>
  /// Event arguments used in the PreValidationEvent event.
  /// </summary>
  public class PreValidationEventArgs : System.EventArgs
  {
    private string pvText;
    private PreValidation pv;
    private ErrorInfo pvErrorInfo;
    /// <summary>
    /// Starts true so a handler that does not touch Succeeded lets validation pass.
    /// </summary>
    private bool pvSucceeded = true;

    /// <summary>
    /// The raw text is carried before any conversion to a typed value.
    /// </summary>
    internal PreValidationEventArgs(string text, PreValidation pv, ErrorInfo errorInfo)
    {
      this.pvText = text;
      this.pv = pv;
      this.pvErrorInfo = errorInfo;
    }

    /// <summary>
    /// Text.
    /// </summary>
    public string Text { get { return pvText; } }

    /// <summary>
    /// PreValidation.
    /// </summary>
    public PreValidation PreValidation { get { return pv; } }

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
