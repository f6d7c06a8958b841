/*
 * Bit flags; two members below are composite masks.
 */
using System;

namespace C1.FenleVel.Scripting
{
	[Flags]
	internal enum DependenciesEnum
	{
		None = 0,
		NotInitialized = 1,
		DependsOnPage = 2,
		DependsOnDataBinding = 4,
		DependsOnAggregate = 8,
		DependsOnUsageInfo = 16,
		/// <summary>
		/// 18 is DependsOnUsageInfo 16 | DependsOnPage 2, and DependsOnData below is 12,
		/// DependsOnAggregate 8 | DependsOnDataBinding 4.
		/// </summary>
		DependsOnGeneratedInfo = 18,
		DependsOnData = 12,
	}
}
