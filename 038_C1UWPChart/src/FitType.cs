/*
 * Lists the fit kinds, Linear through Fourier, then minimum, maximum and average for X or Y.
 */
namespace C1.UWP.Chart
{
    public enum FitType
    {
        Linear,
        Polynom,
        Exponent,
        Logarithmic,
        Power,
        Fourier,
        MinX,
        MinY,
        MaxX,
        MaxY,
        AverageX,
        AverageY,
    }
}
