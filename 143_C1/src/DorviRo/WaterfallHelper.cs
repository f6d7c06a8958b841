using System.Collections.Generic;
using System.Linq;

namespace DorviRo
{
    /// <summary>
    /// Inserts start, intermediate-total and total points into waterfall data and keeps a parallel
    /// marker list so each point can be classified later.
    /// </summary>
    internal class WaterfallHelper
    {
        private IWaterfall _waterfall;
        private double[] _yValues;
        private List<object> _intermediateTotalPos = new List<object>();

        public WaterfallHelper(IWaterfall waterfall)
        {
            _waterfall = waterfall;
        }

        /// <summary>
        /// Calculate the Waterfall values
        /// </summary>
        /// <param name="original">values</param>
        /// <param name="dim">dimension value</param>
        /// <returns>waterfall values</returns>
        public double[] GetValues(double[] original, int dim)
        {
            if (original == null)
            {
                return original;
            }
            if (dim == 0)
            {
                // The marker list is rebuilt on every dimension-0 call and must stay index-aligned
                // with the returned values.
                _intermediateTotalPos.Clear();
                double[] yvalues;
                List<double> values;
                // Relative data sums each value with the running total of its predecessors:
                // {1, 2, 3} becomes {1, 3, 6}.
                if (_waterfall.RelativeData)
                {
                    double prev = 0, current = 0;
                    yvalues = new double[original.Length];
                    for (int j = 0; j < yvalues.Length; j++)
                    {
                        current = original[j];
                        yvalues[j] = prev + current;
                        prev = yvalues[j];
                    }
                    _yValues = yvalues; // get original values for tooltip
                }
                else
                {
                    _yValues = original;
                }

                values = _yValues.ToList();
                foreach (double val in values)
                {
                    // Original points are stored as their values, so only inserted intermediate
                    // totals are marked with a bool true.
                    _intermediateTotalPos.Add(val);
                }
                if (values.Count > 0)
                {
                    var positions = _waterfall.IntermediateTotalPositions;
                    var itTotalCount = positions == null ? -1 : positions.Count;

                    if (_waterfall.ShowIntermediateTotal && itTotalCount > 0)
                    {
                        int pos;

                        // Positions are walked from last to first so earlier insertions do not
                        // shift later positions; they are assumed to be in ascending order.
                        for (int i = itTotalCount - 1; i >= 0; i--)
                        {
                            pos = positions[i];

                            // The total repeats the value just before its position, or the first
                            // value at position 0; a position past the end repeats the last value.
                            double ITotalValue = pos == 0 ? values[pos] : values[System.Math.Min(pos, values.Count) - 1];
                            if (values.Count > pos)
                            {
                                values.Insert(pos, ITotalValue);
                                _intermediateTotalPos.Insert(pos, true);
                            }
                            else
                            {
                                values.Add(ITotalValue);
                                _intermediateTotalPos.Add(true);
                            }
                        }
                    }
                    // The start point goes in after the intermediate totals, so positions index
                    // the data without the start point.
                    if (_waterfall.Start != null)
                    {
                        values.Insert(0, _waterfall.Start.Value);
                        _intermediateTotalPos.Insert(0, false);
                    }
                    if (_waterfall.ShowTotal)
                    {
                        // The grand total repeats the last value, which may itself be an
                        // intermediate total.
                        values.Add(values[values.Count - 1]);
                        _intermediateTotalPos.Add(false);
                    }
                }
                _yValues = values.ToArray();
                return _yValues;
            }
            // Only dimension 0 is transformed; other dimensions pass through unchanged.
            return original;
        }

        /// <summary>
        /// Modify the list by adding Waterfall start and total values
        /// </summary>
        /// <param name="items">List of x values</param>
        public void UpdateXItems(List<object> items)
        {
            var positions = _waterfall.IntermediateTotalPositions;
            var itTotalCount = positions == null ? -1 : positions.Count;
            if (_waterfall.ShowIntermediateTotal && itTotalCount > 0)
            {
                object itLabels = _waterfall.IntermediateTotalLabels;
                if (itLabels != null)
                {
                    int pos;
                    int count = itTotalCount - 1;
                    List<string> labels = new List<string>();
                    if (itLabels is string)
                    {
                        // A string is split on commas without trimming, so spaces stay in the
                        // labels.
                        labels = itLabels.ToString().Split(',').ToList();
                    }
                    else if (itLabels is System.Collections.Generic.IEnumerable<string>)
                    {
                        foreach (string s in (System.Collections.Generic.IEnumerable<string>)itLabels)
                        {
                            labels.Add(s);
                        }
                    }

                    for (int i = itTotalCount - 1; i >= 0; i--)
                    {
                        pos = _waterfall.IntermediateTotalPositions[i];
                        // Labels are consumed from the end in step with positions; a position
                        // without a matching label gets an empty label.
                        string itTotalLabel = count >= 0 && count < labels.Count ? labels[count] : string.Empty;

                        if (items.Count > pos)
                        {
                            items.Insert(pos, itTotalLabel);
                        }
                        else
                        {
                            items.Add(itTotalLabel);
                        }
                        count--;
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

        /// <summary>
        /// Get the modified Values
        /// </summary>
        /// <returns>Values with Offset and transformation</returns>
        public double[] GetYValues()
        {
            return _yValues;
        }

        /// <summary>
        /// Check if the point is an intermediate total Whether the index is valid or not cannot be verified
        /// </summary>
        /// <param name="index">Data Point index</param>
        /// <returns>If the current DataPoint is an intermediate total</returns>
        public bool IsIntermediateTotal(int index)
        {
            // Only entries stored as bool true count; original values are stored as doubles and
            // yield false.
            object val = _intermediateTotalPos[index];
            return (val.GetType() == typeof(bool) && bool.Parse(val.ToString())) ? true : false;
        }

        /// <summary>
        /// To get the Count for legend entry count in case of waterfall chart.
        /// </summary>
        /// <returns>Legend items count</returns>
        public int GetLegendItemsCount()
        {
            // Rising and Falling, plus Total when it is shown.
            return _waterfall.ShowTotal ? 3 : 2;
        }

        /// <summary>
        /// To create custom Legend entries for waterfall chart.
        /// Labels for waterfall chart come from waterfall.Name "Rising, Falling, Total" which will be converted as a array.
        /// </summary>
        /// <param name="index">Index of entry</param>
        /// <returns>Legend entry</returns>
        public string GetLegendItemName(int index)
        {
            string content = string.Empty;
            if (_waterfall.Name != null)
            {
                // Entries map by order to Rising, Falling and Total; a missing entry yields an
                // empty string.
                string[] names = _waterfall.Name.Split(',');
                if (names != null && names.Length - 1 >= index)
                {
                    content = names[index].Trim();
                }
            }
            return content;
        }

        /// <summary>
        /// To set custom colors to legend entries for waterfall chart.
        /// </summary>
        /// <param name="index">Index of entry</param>
        /// <returns></returns>
        public _Style GetLegendStyles(int index)
        {
            if (index < 0)
            {
                return null;
            }

            IStyleProvider sp = _waterfall;
            _Style fallBackStyle = sp.GetStyle(null);
            if (index == 0)
            {
                return sp.GetStyle("Rising");
            }
            else if (index == 1)
            {
                return sp.GetStyle("Falling");
            }
            // Any index of 2 or more gets the Total style.
            return sp.GetStyle("Total");
        }
    }
}
