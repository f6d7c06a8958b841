/*
 * ProcSet members are single bits that can be ORed, with All = 1|2|4|8|16 = 31; SoftMaskType
 * chooses alpha or luminosity masking.
 */
namespace GrapeCity.Documents.Pdf.Graphics
{
    internal enum ProcSet
    {
        None,
        All = PDF | Text | ImageB | ImageC | ImageI,
        PDF = 1,
        Text = 2,
        ImageB = 4,
        ImageC = 8,
        ImageI = 16,
    }

    internal enum SoftMaskType
    {
        Alpha,
        Luminosity
    }
}
