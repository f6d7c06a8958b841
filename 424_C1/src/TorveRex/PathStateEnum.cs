/*
 * Stages of building a path: none, started, building, ended.
 */
using System.Drawing.Drawing2D;

namespace C1.TorveRex
{
    internal enum PathStateEnum
    {
        None = 0,
        Started = 1,
        Building = 2,
        Ended = 3
    }
}
