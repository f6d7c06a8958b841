/*
 * Numbered levels of kept files, from None (0) to Results (3).
 */
using System;

namespace C1.DataEngine
{
	public enum KeepFileType
	{
		None = 0,
		Index = 1,
		IndexAndJoin = 2,
		Results = 3,
	}
}
