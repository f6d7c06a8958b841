/*
 * Holds a pair of integer X and Y coordinates.
 */
namespace C1.Scaffolder.Models
{
    internal class C1Point
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
