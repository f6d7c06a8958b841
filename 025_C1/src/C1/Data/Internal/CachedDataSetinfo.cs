/*
 * Serializable holder for one string collection, which the internal constructor stores unchanged.
 */
namespace C1.Data.InternalImpl
{
	using System;
	using System.Collections.Specialized;

	[Serializable]
	public class CachedDataSetInfo
	{
		internal StringCollection Z0;

		internal CachedDataSetInfo(StringCollection distinctRefs)
		{
			Z0 = distinctRefs;
		}
	}
}
