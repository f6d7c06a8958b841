using System.Collections.Generic;

#if MISCLIB
using _Point = Windows.Foundation.Point;
using _Size = Windows.Foundation.Size;
using _Rect = Windows.Foundation.Rect;
#else
using _Point = global::Android.Graphics.PointF;
using _Size = C1.Android.Core.C1Size;
using _Rect = C1.Android.Core.C1Rect;
namespace C1.Android.Chart
#endif
{
    internal class HitTester
    {
        IChart _chart;
        Dictionary<int, List<IHitArea>> _map = new Dictionary<int, List<IHitArea>>();

        public HitTester(IChart chart)
        {
            _chart = chart;
        }

        public void Add(IHitArea area, int seriesIndex)
        {
            List<IHitArea> list;
            if (!_map.TryGetValue(seriesIndex, out list))
            {
                _map[seriesIndex] = list = new List<IHitArea>();
            }

            if (area.Tag == null)
            {
                area.Tag = new ChartDataPoint(
                     seriesIndex, -1, double.NaN, double.NaN);
            }

            list.Add(area);
        }

        public void Clear()
        {
            _map.Clear();
        }

        public HitResult HitTest(_Point pt, bool testLines = false)
        {
            IHitArea hitArea = null;
            var minDistance = double.MaxValue;

            var series = _chart.Series;

            for (var seriesIndex = series.Count - 1; seriesIndex >= 0; seriesIndex--)
            {
                List<IHitArea> list;
                if (_map.TryGetValue(seriesIndex, out list))
                {                    
                    for (var i = list.Count - 1; i >= 0; i--)
                    {
                        var area = list[i];

                        if (area is LinesArea && !testLines)
                            continue;

                        var distance = area.Distance(pt);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            hitArea = area;

                            if (minDistance == 0)
                                break;
                        }
                    }
                    if (minDistance == 0)
                        break;
                }
            }

            if (hitArea != null)
            {
                var hr = new HitResult();
                hr.Area = hitArea;
                hr.Distance = minDistance;
                return hr;
            }

            return null;
        }

        public HitResult HitTestSeries(_Point pt, int seriesIndex, bool testLines = false)
        {
            IHitArea hitArea = null;
            var minDistance = double.MaxValue;

            List<IHitArea> list;
            if (_map.TryGetValue(seriesIndex, out list))
            {
                for (var i = list.Count - 1; i >= 0; i--)
                {
                    var area = list[i];

                    if (area is LinesArea && !testLines)
                        continue;

                    var distance = area.Distance(pt);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        hitArea = area;

                        if (minDistance == 0)
                            break;
                    }
                }
            }

            if (hitArea != null)
            {
                var hr = new HitResult();
                hr.Area = hitArea;
                hr.Distance = minDistance;
                return hr;
            }

            return null;
        }

        public List<IHitArea> GetArea(int i)
        {
            if (_map == null || !_map.ContainsKey(i))
                return null;

            return _map[i];
        }
    }
}
