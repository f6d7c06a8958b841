/*
 * Supplies placeholder text and sample items for design-time previews, drawing strings from a
 * fixed array through one shared static Random.
 */
using System;

namespace C1.WPF.Core
{
    internal static class DesignTimeEx
    {
        static string[] DESIGN_TIME_DATA = { "Lorem ipsum", "Sed ut perspiciatis", "Quis autem vel eum", "Duis aute irure", "Duis aute irure", "Ullam corporis suscipit", "Nemo enim ipsam voluptatem", "Adipisci velit", "Molestiae consequatu" };
        static Random DESIGN_TIME_RANDOM = new Random();

        internal static string GetRandomString() => DESIGN_TIME_DATA[DESIGN_TIME_RANDOM.Next(0, DESIGN_TIME_DATA.Length - 1)];

        /// <summary>
        /// Each new instance gets its own random values: three strings from the array, a
        /// non-negative int, and a double from 0 up to 1. ToString shows Property1, so list
        /// controls display that text.
        /// </summary>
        public class DesignTimeItem
        {
            public DesignTimeItem()
            {
                Property1 = GetRandomString();
                Property2 = GetRandomString();
                Property3 = DESIGN_TIME_RANDOM.Next();
                Property4 = DESIGN_TIME_RANDOM.NextDouble();
                Property5 = GetRandomString();
            }
            public string Property1 { get; set; }
            public string Property2 { get; set; }
            public int Property3 { get; set; }
            public double Property4 { get; set; }
            public string Property5 { get; set; }
            public override string ToString() => Property1;
        }
    }
}
