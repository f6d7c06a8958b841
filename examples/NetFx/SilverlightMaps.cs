using System;
using System.Windows;
using C1.Silverlight.Maps;

namespace Examples
{
    /// <summary>
    /// 551_C1SilverlightMaps: reads coordinates typed in each of the map legend's three formats with the map's
    /// LongLatConverter and writes each point back in all three (X is the longitude, Y the latitude).
    /// </summary>
    public static class SilverlightMaps
    {
        public static void Run(string[] args)
        {
            var conv = new LongLatConverter();
            var inputs = args.Length > 0 ? args : new[] { "41.141, 1.124", "51°30.432'N 0°7.668'W", "33°51'35.9\"S 151°12'40\"E" };
            foreach (var text in inputs)
            {
                var p = (Point)conv.ConvertFromString(text);
                Console.WriteLine(text);
                foreach (LongLatFormat f in Enum.GetValues(typeof(LongLatFormat)))
                {
                    conv.Format = f;
                    Console.WriteLine("  {0,-22} {1}", f, conv.ConvertToString(p));
                }
            }
        }
    }
}
