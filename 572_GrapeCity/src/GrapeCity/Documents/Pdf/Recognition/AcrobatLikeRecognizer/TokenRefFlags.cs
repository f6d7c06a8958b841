/*
 * Bit flags for token references; DropCap is the only defined bit, with value 1, and None is 0.
 */
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Spec;
using System;

namespace GrapeCity.Documents.Pdf.Recognition.AcrobatLikeRecognizer
{
    [Flags]
    internal enum TokenRefFlags
    {
        None = 0x0,
        DropCap = 0x1,
    }
}
