/*
 * Reshapes a waterfall series' y values and x labels for drawing. For dimension 0, GetValues turns
 * relative data into running totals. It then inserts intermediate totals, an optional start value
 * and a final total. UpdateXItems inserts labels at the same places in the same order, so labels
 * and values stay aligned. A parallel list records which entries are intermediate totals, and
 * IsIntermediateTotal reads it by index. The remaining methods supply legend counts, names and
 * styles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Android.Chart
{
    internal class WaterfallHelper
    {
        private IWaterfall _waterfall;
        /// <summary>
        /// Parallel to the array GetValues returns. A data point keeps its boxed double value, an
        /// intermediate total is true, and the start and final total entries are false.
        /// </summary>
        private List<object> _intermediateTotalPos = new List<object>();
        private double[] _yValues;

        public WaterfallHelper(IWaterfall waterfall)
        {
            _waterfall = waterfall;
        }

        /// <summary>
        /// Only dimension 0 is reshaped; other dimensions and null input come back unchanged. Each
        /// dimension 0 call rebuilds _intermediateTotalPos and _yValues from scratch.
        /// </summary>
        public double[] GetValues(double[] original, int dim)
        {
            if (original == null)
            {
                return original;
            }
            if (dim == 0)
            {
                _intermediateTotalPos.Clear();
                if (_waterfall.RelativeData)
                {
                    // Each point is the running total of the values so far. For example, 10, 5,
                    // -3 gives 10, 15, 12.
                    double prev = 0;
                    double current = 0;
                    _yValues = new double[original.Length];
                    for (int i = 0; i < _yValues.Length; i++)
                    {
                        current = original[i];
                        _yValues[i] = prev + current;
                        prev = _yValues[i];
                    }
                }
                else
                {
                    _yValues = original;
                }

                List<double> retVal = _yValues.ToList();
                foreach (double y in retVal)
                {
                    _intermediateTotalPos.Add(y);
                }

                if (retVal.Count > 0)
                {
                    IList<int> total = _waterfall.IntermediateTotalPositions;
                    int totalLen = total is null ? -1 : total.Count;
                    if (_waterfall.ShowIntermediateTotal && totalLen > 0)
                    {
                        // Positions are handled from last to first, so inserting at a higher index
                        // does not shift the lower positions still to come. For example, take
                        // values 10, 15, 12 with positions 1 and 3. Position 3 is past the end, so
                        // 12 is appended. Position 1 then gets retVal[0] = 10, giving 10, 10, 15,
                        // 12, 12.
                        for (int i = totalLen - 1; i >= 0; i--)
                        {
                            int pos = total[i];
                            // position = 0 : insert into the head, start with 0
                            // position > 0 : insert into previous, -1
                            double value = pos == 0 ? retVal[pos] : retVal[Math.Min(pos, retVal.Count) - 1];
                            if (retVal.Count > pos)
                            {
                                retVal.Insert(pos, value);
                                _intermediateTotalPos.Insert(pos, true);
                            }
                            else
                            {
                                retVal.Add(value);
                                _intermediateTotalPos.Add(true);
                            }
                        }
                    }

                    // The start value goes in after the intermediate totals, so those positions
                    // count from the first data point rather than from the start entry.
                    if (_waterfall.Start != null)
                    {
                        // Add to start
                        retVal.Insert(0, (double)_waterfall.Start);
                        _intermediateTotalPos.Insert(0, false);
                    }

                    if (_waterfall.ShowTotal)
                    {
                        // add to end
                        retVal.Add(retVal[retVal.Count - 1]);
                        _intermediateTotalPos.Add(false);
                    }
                }

                _yValues = retVal.ToArray();
                return _yValues;
            }
            return original;
        }

        /// <summary>
        /// Applies to the x labels the same insertions GetValues applies to the values, in the same
        /// order. Label i therefore lines up with value i when both calls see the same settings.
        /// </summary>
        public void UpdateXItems(List<object> items)
        {
            IList<int> total = _waterfall.IntermediateTotalPositions;
            int totalLen = total is null ? -1 : total.Count;
            if (_waterfall.ShowIntermediateTotal && totalLen > 0)
            {
                object obj = _waterfall.IntermediateTotalLabels ?? string.Empty;
                if (obj != null)
                {
                    // Labels are taken from last to first alongside the positions. A position
                    // without a label gets an empty label.
                    int index = totalLen - 1;
                    List<string> xItems = new List<string>();
                    // Labels may be a comma-separated string or any enumerable, whose items are
                    // converted with Convert.ToString. A position beyond the label list gets an
                    // empty name.
                    if (obj is string)
                    {
                        xItems = obj.ToString().Split(',').ToList() ;
                    }
                    else if(obj is System.Collections.IEnumerable)
                    {
                        foreach (var item in (System.Collections.IEnumerable)obj)
                        {
                            xItems.Add(Convert.ToString(item));
                        }
                    }
                    for (int i = totalLen - 1; i >= 0; i--)
                    {
                        int pos = _waterfall.IntermediateTotalPositions[i];
                        string name = index >= 0 && index < xItems.Count ? xItems[index] : string.Empty;
                        if (items.Count > pos)
                        {
                            items.Insert(pos, name);
                        }
                        else
                        {
                            items.Add(name);
                        }

                        index--;
                    }
                }
            }

            if (_waterfall.Start != null)
            {
                items.Insert(0, _waterfall.StartLabel);
            }

            if (_waterfall.ShowTotal)
            {
                items.Add(_waterfall.TotalLabel);
            }
        }

        public double[] GetYValues()
        {
            return _yValues;
        }

        /// <summary>
        /// Data points hold doubles and the start and final total hold false, so only inserted
        /// intermediate totals return true. The index must fall within the array last returned by
        /// GetValues.
        /// </summary>
        public bool IsIntermediateTotal(int index)
        {
            object value = _intermediateTotalPos[index];
            return value.GetType() == typeof(bool) && bool.Parse(value.ToString());
        }

        /// <summary>
        /// Get total items shown in the legend.
        /// </summary>
        public int GetLegendItemsCount()
        {
            // The legend counts rising and falling entries, plus a total entry only when the final
            // total is shown.
            if (!_waterfall.ShowTotal)
            {
                return 2;
            }
            return 3;
        }

        /// <summary>
        /// Get the item by the index.
        /// </summary>
        public string GetLegendItemName(int index)
        {
            string retVal = string.Empty;
            if (_waterfall.Name != null)
            {
                // Name is read as a comma-separated list with one name per legend item; an index
                // past its end gives an empty name.
                string[] parts = _waterfall.Name.Split(',');
                if (parts != null && ((parts.Length - 1) >= index))
                {
                    retVal = parts[index].Trim();
                }
            }
            return retVal;
        }

        public _Style GetLegendStyles(int index)
        {
            if (index < 0)
            {
                return null;
            }

            IStyleProvider sp = _waterfall;
            _Style retVal = sp.GetStyle(null);
            // Index 0 maps to the rising style, 1 to falling, and any higher index to total.
            if (index == 0)
            {
                return sp.GetStyle("Rising");
            }
            else if (index == 1)
            {
                return sp.GetStyle("Falling");
            }
            return sp.GetStyle("Total");
        }
    }
}
