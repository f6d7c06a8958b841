using System;
using System.Linq;

namespace DorviRo
{
    /// <summary>
    /// The error bars of an error bar series: the amount above and below each value (a fixed value, a fraction of
    /// the value, a multiple of the values' standard deviation or standard error, or custom plus and minus values),
    /// the data range widened to hold the bars, and the drawing of each bar (with caps unless NoCap) in the
    /// series' "ErrorBar" style over its symbol. Written from its caller (ErrorBar).
    /// </summary>
    internal class ErrorBarHelper
    {
        private readonly IErrorBar _series;
        private double[] _plus, _minus;

        public ErrorBarHelper(IErrorBar series)
        {
            _series = series;
        }

        public void ClearCache()
        {
            _plus = _minus = null;
        }

        private void Calculate()
        {
            if (_plus != null)
                return;
            var ys = _series.GetValues(0) ?? new double[0];
            var valid = ys.Where(v => DataUtils.IsValid(v)).ToArray();
            double mean = valid.Length > 0 ? valid.Average() : 0;
            double sd = valid.Length > 1 ? Math.Sqrt(valid.Sum(v => (v - mean) * (v - mean)) / (valid.Length - 1)) : 0;
            _plus = new double[ys.Length];
            _minus = new double[ys.Length];
            for (int i = 0; i < ys.Length; i++)
            {
                double plus, minus;
                switch (_series.ErrorAmount)
                {
                    case ErrorAmount.Percentage:
                        plus = minus = Math.Abs(ys[i]) * _series.ErrorValue;
                        break;
                    case ErrorAmount.StandardDeviation:
                        plus = minus = _series.ErrorValue * sd;
                        break;
                    case ErrorAmount.StandardError:
                        plus = minus = valid.Length > 0 ? _series.ErrorValue * sd / Math.Sqrt(valid.Length) : 0;
                        break;
                    case ErrorAmount.Custom:
                        plus = _series.CustomPlusErrorValue;
                        minus = _series.CustomMinusErrorValue;
                        break;
                    default:
                        plus = minus = _series.ErrorValue;
                        break;
                }
                _plus[i] = plus;
                _minus[i] = minus;
            }
        }

        // the bar's reach above and below point i, as the direction asks
        private double Plus(int i)
        {
            return _series.Direction == ErrorBarDirection.Minus ? 0 : _plus[i];
        }

        private double Minus(int i)
        {
            return _series.Direction == ErrorBarDirection.Plus ? 0 : _minus[i];
        }

        /// <summary>
        /// The data rectangle of the series (X across, Y up) widened to the ends of its bars.
        /// </summary>
        public _Rect? GetDataRect(_Rect currentRect)
        {
            Calculate();
            var ys = _series.GetValues(0);
            if (ys == null || ys.Length == 0)
                return null;
            double top = currentRect.Top, bottom = currentRect.Bottom;
            for (int i = 0; i < ys.Length; i++)
            {
                if (!DataUtils.IsValid(ys[i]))
                    continue;
                top = Math.Min(top, ys[i] - Minus(i));
                bottom = Math.Max(bottom, ys[i] + Plus(i));
            }
            return new _Rect(currentRect.Left, top, currentRect.Width, bottom - top);
        }

        /// <summary>
        /// Draws the bar of point i, whose symbol stands at (x, y).
        /// </summary>
        public void DrawErrorBar(IRenderEngine engine, int i, double x, double y)
        {
            Calculate();
            var ys = _series.GetValues(0);
            if (ys == null || i < 0 || i >= ys.Length || !DataUtils.IsValid(ys[i]))
                return;
            var chart = _series.Chart;
            IAxis axis = _series.AxisY ?? chart?.AxisY;
            if (axis == null)
                return;
            bool rotated = chart != null && chart.IsRotated();
            double hi = axis.Convert(ys[i] + Plus(i)), lo = axis.Convert(ys[i] - Minus(i));
            var style = ((IStyleProvider)_series).GetStyle("ErrorBar");
            if (style == null || style.Stroke == null)
                style = ((IStyleProvider)_series).GetStyle(null);
            engine.SetStroke(style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness > 0 ? style.StrokeThickness : 1);
            engine.SetStrokePattern(style.StrokePattern);
            double cap = _series.EndStyle == ErrorBarEndStyle.NoCap ? 0 : 0.5 * Math.Max(4, _series.SymbolSize);
            if (rotated)
            {
                engine.DrawLine(lo, y, hi, y);
                if (cap > 0)
                {
                    engine.DrawLine(lo, y - cap, lo, y + cap);
                    engine.DrawLine(hi, y - cap, hi, y + cap);
                }
            }
            else
            {
                engine.DrawLine(x, lo, x, hi);
                if (cap > 0)
                {
                    engine.DrawLine(x - cap, lo, x + cap, lo);
                    engine.DrawLine(x - cap, hi, x + cap, hi);
                }
            }
        }
    }
}
