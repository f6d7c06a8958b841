/*
 * Decides which decorator draws at each repeated value when several decorators share it. Each
 * value maps to a list of the decorators that claim it, ordered by their index in the gauge's
 * Decorators collection. Only the first decorator in each list shows its visual there, and the
 * others stay hidden. A definition change recomputes the values a decorator occupies. Any other
 * change only refreshes the values where that decorator is first. Removing a decorator is an
 * update to an empty value list.
 */
using System.Collections.Generic;

namespace C1.Xaml.Gauge
{
    class DecoratorRepeaterManager
    {
        /// <summary>
        /// No list here is left empty: a value's entry is removed when its last decorator leaves.
        /// </summary>
        private Dictionary<double, List<C1GaugeDecorator>> _data = new Dictionary<double, List<C1GaugeDecorator>>();

        public void OnDecoratorChanged(GaugeDrawingContext context, C1GaugeDecorator source, UpdateLayoutReason reason)
        {
            if (reason == UpdateLayoutReason.DefinitionChanged)
            {
                Update(context, source, source.RepeaterValues);
            } else
            {
                foreach (double value in _data.Keys)
                {
                    if (_data[value][0] == source)
                    {
                        UpdateVisual(context, source, value);
                    }
                }
            }
        }

        public void RemoveDecorator(GaugeDrawingContext context, C1GaugeDecorator dec)
        {
            Update(context, dec, new List<double>());
        }

        /// <summary>
        /// Works in three steps: find the values the decorator holds now, drop it from values it no
        /// longer claims, then insert it into newly claimed values in collection order.
        /// </summary>
        private void Update(GaugeDrawingContext context, C1GaugeDecorator dec, IList<double> newValues)
        {
            var oldValues = new List<double>();
            foreach (var value in new List<double>(_data.Keys))
            {
                if (_data[value].Contains(dec)) oldValues.Add(value);
            }

            foreach (var value in oldValues)
            {
                if (!newValues.Contains(value))
                {
                    // If the leaving decorator was the visible one, the next one in the list is
                    // shown before it is removed.
                    if (_data[value][0] == dec && _data[value].Count > 1)
                    {
                        var next = _data[value][1];
                        UpdateVisual(context, next, value);
                    }
                    _data[value].Remove(dec);
                    dec.HideVisual(context, value);
                    if (_data[value].Count == 0) _data.Remove(value);
                }
            }

            foreach (var value in newValues)
            {
                if (!_data.ContainsKey(value)) _data.Add(value, new List<C1GaugeDecorator> {dec});
                if (!_data[value].Contains(dec))
                {
                    var i = 0;
                    // Inserts before the first decorator with a higher collection index. Example:
                    // a list holding indexes 1 and 5, with a new decorator at index 3, puts it at
                    // position 1.
                    for (i = 0; i < _data[value].Count; i++)
                    {
                        var gaugeDecorator = _data[value][i];
                        var decorators = context.Gauge.Decorators;
                        if (decorators.IndexOf(gaugeDecorator) > decorators.IndexOf(dec))
                        {
                            break;
                        }
                    }
                    // A decorator that goes to the front hides the one that was showing there.
                    if (i == 0 && _data[value].Count > 0) _data[value][0].HideVisual(context, value);
                    _data[value].Insert(i, dec);
                }
                if (_data[value][0] == dec) UpdateVisual(context, dec, value);
            }
        }

        private static void UpdateVisual(GaugeDrawingContext context, C1GaugeDecorator dec, double value)
        {
            if (dec.IsVisible(value))
            {
                dec.ShowVisual(context, value);
            }
            else
            {
                dec.HideVisual(context, value);
            }
        }
    }
}
