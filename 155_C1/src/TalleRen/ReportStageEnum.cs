/*
 * Bit flags for report stages; the two can be combined.
 */
using System;

namespace C1.TalleRen
{
    [Flags]
    internal enum ReportStageEnum
    {
        RenderDoc = 0x01,
        RenderOverlays = 0x02,
    }
}
