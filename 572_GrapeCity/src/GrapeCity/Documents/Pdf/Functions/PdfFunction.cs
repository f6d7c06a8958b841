/*
 * Enumerations for PDF functions whose explicit values equal the numbers the PDF format uses:
 * FunctionType is 0, 2, 3 or 4, with no 1, and sampled-function Order is 1 or 3.
 */
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Functions
{
    internal enum FunctionType
    {
        Sampled = 0,
        ExponentialInterpolation = 2,
        Stitching = 3,
        PostScriptCalculator = 4,
    }

    internal enum InterpolationOrder
    {
        Linear = 1,
        CubicSpline = 3
    }
}
