/*
 * Bit flags for the elements a plotter draws, with values that can be OR-ed together.
 */
using System;

namespace DorviRo.Plotters
{
    [Flags]
    internal enum PlotterFlags
    {
        None = 0,
        Symbols = 1,
        Lines = 2,
        Splines = 4,
        Candle = 8,
    }
}
