/*
 * Exception type that carries only a message, which is passed unchanged to the base Exception.
 */
using System;

namespace C1.Win.C1TrueDBGrid
{
	public class ExpressionException : Exception
	{
		public ExpressionException(string message) : base(message)
		{}
	}
}
