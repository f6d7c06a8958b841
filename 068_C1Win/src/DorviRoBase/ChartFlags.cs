/*
 * Bit flags combined with bitwise OR; each member is a distinct power of two, and None is zero.
 */
using System;

namespace C1.Win.DorviRoBase
{

	[Flags]
   internal enum ChartFlags : int
   {
      None = 0,
      Flag1 = 1,
      Flag2 = 2,
      Flag4 = 4,
      Flag8 = 8,
      Flag16 = 16,
      Flag32 = 32,
      Flag64 = 64,
      Flag128 = 128,
      Flag256 = 256
   }
}
