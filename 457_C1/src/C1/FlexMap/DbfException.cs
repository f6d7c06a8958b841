/*
 * Exception type the DBF reader throws for format, read, and field lookup failures.
 */
using System;

namespace C1.FlexMap
{
	internal class DbfException : Exception
	{
		public DbfException()
		{
		}

		public DbfException(string msg)
			: base(msg)
		{
		}

		public DbfException(string msg, Exception internalException)
			: base(msg, internalException)
		{
		}
	}
}
