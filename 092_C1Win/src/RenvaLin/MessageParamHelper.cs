/*
 * Holds integer constants used with window messages and splits a message parameter into signed
 * 16-bit halves.
 */
using System;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Provides window message constants and helpers to split message parameters.
	/// </summary>
	internal static class MessageParamHelper
	{
		internal const int FlagsPrimary = 335;
		internal const int FlagsSecondary = 2048;
		internal const int StyleClientEdge = 131072;
		internal const int StyleNoActivate = 20;
		internal const int StyleExtended = 522;
		internal const int StyleSignBit = -2147483648;
		internal const int StyleTopMost = 67108864;
		internal const int StyleDialogFrame = 33554432;
		internal const int StyleBorderSmall = 8;
		internal const int StyleHalfMask = 128;
		internal const int StyleSystemMenu = 512;
		internal const int StyleClientRegion = 131072;
		internal const int StyleChildWindow = 134217728;
		internal const int StyleRightAlign = 90;
		internal const int StyleNone = 0;

		/// <summary>
		/// Shifts right by 16, masks to 16 bits and casts to short, so the result is sign-extended;
		/// for 0xFFFF0001 this returns -1.
		/// </summary>
		internal static int HighWord(IntPtr value)
		{
			return (short)(value.ToInt64() >> 16 & 65535L);
		}

		/// <summary>
		/// Masks the low 16 bits and casts to short; for 0x0001FFFF this returns -1, not 65535.
		/// </summary>
		internal static int LowWord(IntPtr value)
		{
			return (short)(value.ToInt64() & 65535L);
		}
	}
}
