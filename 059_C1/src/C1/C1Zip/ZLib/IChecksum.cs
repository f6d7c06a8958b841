/*
 * Declares one method that takes a checksum, a buffer, an offset and a count, and returns a long.
 */
using System.Security;

using C1.Util;
using C1.Win;
using Caching.Data;
using Caching.Data.SchemaObjects;
using Caching.Data.Collections;
using Caching.Data.ChangesHelpers;

namespace C1.C1Zip.ZLib
{
	/// <exclude/>
	internal interface IChecksum
	{
		long UpdateChecksum(long checksum, byte[] buffer, int offset, int count);
	}
}
