/*
 * Byte flag set that uses only the bits 2, 8, 16 and 128.
 */
using C1.ZenraFen;
using System;

namespace C1.ZenraFen
{
	[Flags]
	internal enum SellaRexType : byte
    {
	    Flag2 = 2,
	    Flag8 = 8,
	    Flag16 = 16,
	    Flag128 = 128
    }
}
