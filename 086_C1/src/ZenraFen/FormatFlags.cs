/*
 * Declares a uint bit set with single bits from 1 up to 2147483648; the top bit fits only because
 * the underlying type is uint.
 */
using System;

namespace C1.ZenraFen
{
	[Flags]
	internal enum FormatFlags : uint
    {
	    Flag1 = 1,
	    Flag2 = 2,
	    Flag4 = 4,
	    Flag8 = 8,
	    Flag16 = 16,
	    Flag32 = 32,
	    Flag64 = 64,
	    Flag128 = 128,
	    Flag256 = 256,
	    Flag512 = 512,
	    Flag1024 = 1024,
	    Flag2048 = 2048,
	    Flag4096 = 4096,
	    Flag8192 = 8192,
	    Flag16384 = 16384,
	    Flag32768 = 32768,
	    Flag65536 = 65536,
	    Flag131072 = 131072,
	    Flag262144 = 262144,
	    /// <summary>
	    /// 62914560 is the sum 4194304+8388608+16777216+33554432, which covers bits 22 to 25, while
	    /// Mask2080374784 covers bits 26 to 30 and overlaps the single flags that follow it.
	    /// </summary>
	    Mask62914560 = 62914560,
	    Mask2080374784 = 2080374784,
	    Flag67108864 = 67108864,
	    Flag134217728 = 134217728,
	    Flag268435456 = 268435456,
	    Flag536870912 = 536870912,
	    Flag1073741824 = 1073741824,
	    Flag2147483648 = 2147483648
    }
}
