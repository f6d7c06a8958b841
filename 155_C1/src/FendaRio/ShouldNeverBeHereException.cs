using System;

namespace C1.FendaRio
{
	/// <summary>
	/// If such exception is thrown, it indicates sequence of operations in the control
	/// that was never expected to be invoked by design.
	/// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ShouldNeverBeHereException : Exception
	{
    /// <summary>
    /// Hidden from IntelliSense, since only internal code is expected to throw this.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public ShouldNeverBeHereException()
			: base()
		{ }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public ShouldNeverBeHereException(string message)
			: base(message)
		{ }
	}
}
