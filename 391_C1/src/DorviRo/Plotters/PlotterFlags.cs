/*
 * Combinable bit flags for plot features; for example, Symbols | Lines gives 0x003.
 */
using System;

namespace DorviRo.Plotters
{
    [Flags]
    internal enum PlotterFlags
    {
        None = 0x000,
        Symbols = 0x001,
        Lines = 0x002,
        Splines = 0x004,
        Candle = 0x008,
        Step = 0x010,
    }
}
