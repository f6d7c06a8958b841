/*
 * Bit flags, each a distinct power of two, that combine with | to select options for building MDX
 * queries, plus three preset combinations of them.
 */
using System;

namespace C1.FlexPivot.SSAS
{
    [Flags]
    internal enum MdxFlags
    {
        None = 0,
        GrandTotals = 1,
        LevelTotals = 2,
        VisualTotals = 4,
        IncludeCalculatedMembers = 8,
        FilterTableAxisSets = 16,
        FilterCells = 32,
        RemoveSubtotalMembers = 64,
        MinMaxOfEncodingSum = 128,
        IncludeFilterShelfToMinMax = 256,
        BuildSubcube = 512,
        DefaultMinMaxFlagsSet = VisualTotals | IncludeCalculatedMembers | RemoveSubtotalMembers | BuildSubcube,
        /// <summary>
        /// Sums to 574 (2+4+8+16+32+512); the underlying set below is this one minus
        /// FilterTableAxisSets, giving 558.
        /// </summary>
        DefaultFlagsSet = LevelTotals | VisualTotals | IncludeCalculatedMembers | FilterTableAxisSets | FilterCells | BuildSubcube,
        DefaultUnderlyingFlagsSet = LevelTotals | VisualTotals | IncludeCalculatedMembers | FilterCells | BuildSubcube,
    }
}
