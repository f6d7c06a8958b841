/*
 * Flags: DependsOnGeneratedInfo is 0x0012, so it includes the DependsOnPage bit, and DependsOnData
 * is 0x000C, the data binding and aggregate bits.
 */
using System;

namespace C1.FenleVel.Scripting
{
	[Flags]
	internal enum DependenciesEnum
	{
		None = 0,
		NotInitialized = 0x0001,
		DependsOnPage = 0x0002,
		DependsOnDataBinding = 0x0004,
		DependsOnAggregate = 0x0008,

		DependsOnUsageInfo = 0x0010,
		DependsOnGeneratedInfo = DependsOnUsageInfo | 0x0002,

		DependsOnData = DependsOnDataBinding | DependsOnAggregate
	}
}
