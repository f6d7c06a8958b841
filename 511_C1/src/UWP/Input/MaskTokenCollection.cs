/*
 * Ordered list of mask tokens, cleared and refilled by TokenizedMask.
 */
using System.Collections.Generic;

namespace C1.UWP.Input
{
    internal class MaskTokenCollection : List<MaskToken>
    {}
}
