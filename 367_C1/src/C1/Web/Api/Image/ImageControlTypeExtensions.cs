/*
 * Maps each of the five image control types to the fully qualified Wijmo JavaScript class name
 * used to construct it.
 */
using System.Collections.Generic;

namespace C1.Web.Api.Image
{
    internal static class ImageControlTypeExtensions
    {
        private static readonly Dictionary<ImageControlType, string> ctorMap = new Dictionary<ImageControlType, string>
        {
            {ImageControlType.FlexChart, "wijmo.chart.FlexChart"},
            {ImageControlType.FlexPie, "wijmo.chart.FlexPie"},
            {ImageControlType.LinearGauge, "wijmo.gauge.LinearGauge"},
            {ImageControlType.RadialGauge, "wijmo.gauge.RadialGauge"},
            {ImageControlType.BulletGraph, "wijmo.gauge.BulletGraph"},
        };

        internal static string ToConstuctor(this ImageControlType type)
        {
            // A value absent from the map throws KeyNotFoundException.
            return ctorMap[type];
        }
    }
}
