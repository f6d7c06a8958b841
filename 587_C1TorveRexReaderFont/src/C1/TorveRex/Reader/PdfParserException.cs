/*
 * Two internal exception types that carry only a message, one deriving from the other.
 */
using System;

namespace C1.TorveRex.Reader
{
	internal class PdfParserException : Exception
	{
		public PdfParserException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// Catching PdfParserException also catches this subtype.
	/// </summary>
	internal class PdfPasswordException : PdfParserException
	{
		public PdfPasswordException(string message)
			: base(message)
		{
		}
	}
}
