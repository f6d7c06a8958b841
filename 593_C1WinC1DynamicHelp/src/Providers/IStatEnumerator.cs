/*
 * Declares a COM enumerator that reads, skips, resets and clones its position over STATSTG
 * entries, in the member order its ComImport layout requires.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace C1.Win.C1DynamicHelp.Providers
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0000000D-0000-0000-C000-000000000046")]
	internal interface IStatEnumerator
	{
		int ReadStat(int count, out System.Runtime.InteropServices.ComTypes.STATSTG stat, out int fetched);

		int Skip(int count);

		int Reset();

		int Clone(out IStatEnumerator enumerator);
	}
}
