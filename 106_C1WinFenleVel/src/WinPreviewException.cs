using System;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// WinForm-specific application exception.
	/// </summary>
	/// <remarks>
	/// We can probably skip localization here because
	/// it's internal and should never leak.
	/// </remarks>
	internal class WinPreviewException : Exception
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="WinPreviewException"/> class.
        /// </summary>
        /// <param name="text">The exception message.</param>
		public WinPreviewException(string text)
			: base(text)
		{
		}
	}
}
