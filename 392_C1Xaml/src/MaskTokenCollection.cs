/*
 * Ordered token list kept by a TokenizedMask, one entry per position.
 */
using System.Collections.Generic;

namespace C1.Xaml
{
	internal class MaskTokenCollection : List<MaskToken>
	{
	}
}
