using System;

namespace C1.Win.TreeView
{
	/// <summary>
	/// Represents an exception that is thrown when the expression is not well formatted.
	/// </summary>
	public class ExpressionException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the ExpressionException class.
		/// </summary>
		/// <param name="message">A string that describes the reason for this exception.</param>
		public ExpressionException(string message) : base(message) { }
	}
}
