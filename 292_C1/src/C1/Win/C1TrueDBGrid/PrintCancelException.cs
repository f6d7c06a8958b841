using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// The PrintCancelException represents the exception
	/// thrown when printing is cancelled by the user.
	/// </summary>
	public class PrintCancelException : Exception
	{
		/// <summary>
		/// Initializes the new instance of PrintCancelException class.
		/// </summary>
		public PrintCancelException() : base("Cancelled by user")
		{ }
	}
}
