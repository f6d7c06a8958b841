/*
 * Exception raised for malformed DBF data, unknown field names and failed reads, optionally
 * wrapping a cause.
 */
using System;

namespace C1.FlexMap
{
	internal class DbfException : Exception
	{
		public DbfException()
		{}

		public DbfException(string msg)
			: base(msg)
		{}

		public DbfException(string msg, Exception internalException)
			: base(msg, internalException)
		{}
	}
}
