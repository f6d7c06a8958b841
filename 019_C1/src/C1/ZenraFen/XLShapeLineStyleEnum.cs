/*
 * Compound line styles: simple, double, thick-thin, thin-thick or triple.
 */
using System;

namespace C1.ZenraFen
{
    internal enum XLShapeLineStyleEnum
    {
        Simple = 0,
        Double,
        ThickThin,
        ThinThick,
        Triple,
    }
}
