// In no part: the RDL report's comparer of lengths in document units (C1.FendaRio.FixedConverter, which 155's
// FendaRioReport names FC), written from its caller (a report's page size matched to a predefined paper).
namespace C1.FendaRio
{
    internal static class FixedConverter
    {
        /// <summary>The tolerance, in document units (1/300 inch): a hundredth of an inch, so that a paper given in
        /// inches to two places (A4 as 8.27in) matches its size in millimetres.</summary>
        internal const double Tolerance = 3;

        /// <summary>Whether the two lengths in document units are the same within the tolerance.</summary>
        internal static bool EQ(double a, double b)
        {
            return System.Math.Abs(a - b) <= Tolerance;
        }
    }
}
