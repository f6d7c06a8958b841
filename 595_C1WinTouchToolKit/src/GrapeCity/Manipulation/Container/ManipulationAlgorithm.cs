/*
 * Damps overshoot past a boundary toward scope: scope 100, outValue 100 gives 50.
 */
using C1.Win.TouchToolKit;

namespace GrapeCity.Manipulation.Container
{
    static class ManipulationAlgorithm
    {
        // Algorithm for boundary situation
        public static double GetBoundaryFactor(double outValue, double scope)
        {
            return -scope / (outValue / scope + 1) + scope;
        }
    }
}
