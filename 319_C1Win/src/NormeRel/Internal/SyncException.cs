/*
 * Exception type with no message or data beyond its type.
 */
using System;

namespace C1.Win.NormeRel.Internal
{
	class SyncException: Exception
	{
		public SyncException()
		{
		}
	}
}
