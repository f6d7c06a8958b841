using System;


namespace C1.C1PrintDocument
{
	/// <summary>
	/// Summary description for CollectionConfigureException.
	/// </summary>
	public class CollectionConfigureException : Exception
	{
		public CollectionConfigureException()
		{
		}
		public CollectionConfigureException(string message) : base(message)
		{
		}
	}
}
