using System;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// The exception that is thrown when the file name contains only dots.
	/// </summary>
	internal class FileNameConsistsOfDotsException : ArgumentException
	{
		/// <summary>
		/// Has no message or parameter name; the type itself names the failure.
		/// </summary>
		public FileNameConsistsOfDotsException()
		{
		}
	}
}
