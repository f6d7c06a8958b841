/*
 * Turns a native chart hit-test result into the Xamarin-side result bound to the given chart,
 * copying series, point and position details only when some element was hit.
 */
namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    static class XHitTestInfo
    {
        public static ChartHitTestInfo FromNative(this C1.UWP.Chart.ChartHitTestInfo NInfo, ChartBase XBase)
        {
            if (NInfo == null)
                return null;

            ChartHitTestInfo XInfo = new ChartHitTestInfo(XBase);
            XInfo.ChartElement = NInfo.ChartElement.FromNative();
            // A None element leaves series, index, distance and item unset.
            if (XInfo.ChartElement != ChartElementType.None)
            {
                var nSeries = (C1.UWP.Chart.ChartSeries)NInfo.Series;
                if (nSeries != null)
                {
                    XInfo.Series = XSeries.FromNative(nSeries, (FlexChart)XBase);
                    if (XInfo.Series != null)
                    {
                        XInfo.Series.Name = NInfo.Series.Name;
                    }

                }
                XInfo.PointIndex = NInfo.PointIndex;
                XInfo.Distance = NInfo.Distance;
                XInfo.Item = NInfo.Item;
                // A PointIndex of -1 means no data point was hit, so X and Y are copied only for a
                // point hit.
                if (NInfo.PointIndex != -1)
                {
                    XInfo.X = NInfo.X;
                    XInfo.Y = NInfo.Y;
                }
            }
            return XInfo;
        }
    }
}
