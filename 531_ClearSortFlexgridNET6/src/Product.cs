/*
 * Holds one product: a name, four double measures, an integer rating and a discontinued flag, all
 * as public get/set properties for binding.
 */
using C1.WPF.Grid;

namespace ClearSortFlexgridNET6
{
    public class Product
    {
        public string Name { get; set; }
        public double Price { get; set; }
        public double Weight { get; set; }
        public double Volume { get; set; }
        public double Cost { get; set; }
        public int Rating { get; set; }
        public bool Discontinued { get; set; }
    }
}
