/*
 * Reshapes a waterfall series' Y values and X labels so they include the extra bars the chart
 * shows: intermediate totals, a start value and a final total. GetValues must run with dimension 0
 * before GetYValues or IsIntermediateTotal, because it fills the cached values and a parallel list
 * that marks which entries are intermediate totals. UpdateXItems inserts labels at the same
 * positions and in the same order, so labels line up with values when both start with the same
 * count. The legend helpers describe three entries, rising, falling and total, whose styles come
 * from the waterfall as an IStyleProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;

namespace C1.UWP.Chart
{
    internal class WaterfallHelper
    {
        IWaterfall _waterfall;
        double[] _yValues;
        /// <summary>
        /// Kept parallel to the output values: a data point holds its boxed double, an intermediate
        /// total holds true, and the start and total bars hold false.
        /// </summary>
        private List<object> _intermediateTotalPos = new List<object>();
        public WaterfallHelper(IWaterfall waterfall)
        {
            _waterfall = waterfall;
        }

        /// <summary>
        /// Only dimension 0 is transformed. Other dimensions, and null, come back as given.
        /// </summary>
        public double[] GetValues(double[] original, int dim)
        {
            if (original == null) { return original; }
            if (dim == 0)
            {
                _intermediateTotalPos.Clear();
                double[] values;
                if (_waterfall.RelativeData)
                {                    
                    double temp = 0; double curr = 0;
                    values = new double[original.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Each output value is the running total of the inputs so far. For
                        // example, [1,2,3] becomes [1,3,6].
                        curr = original[i];
                        values[i] = temp + curr;
                        temp = values[i];
                    }
                    _yValues = values;
                }
                else
                {
                    _yValues = original;
                }
                
                var valuesList = _yValues.ToList();
                foreach (var item in valuesList)
                {
                    _intermediateTotalPos.Add(item);
                }
                if (valuesList.Count > 0)
                {
                    var intermediatePos = _waterfall.IntermediateTotalPositions;
                    var intermediateTotalPosCount = intermediatePos == null ? -1 : intermediatePos.Count;
                    if (_waterfall.ShowIntermediateTotal && intermediateTotalPosCount > 0)
                    {
                        int pos;
                        // Working from the last position back means that, for ascending positions,
                        // an insert never shifts an index still to be used. Each total repeats the
                        // value just before its position, or the first value for position 0. For
                        // example, values [1,3,6] with positions [1,3] become [1,3,6,6] and then
                        // [1,1,3,6,6].
                        for (int i = intermediateTotalPosCount - 1; i >= 0; i--)
                        {
                            pos = intermediatePos[i];
                            var newVal = pos == 0 ? valuesList[pos] : valuesList[Math.Min(pos, valuesList.Count) - 1];
                            // A position at or past the end appends the total instead of inserting
                            // it.
                            if (valuesList.Count > pos)
                            {
                                valuesList.Insert(pos, newVal);
                                _intermediateTotalPos.Insert(pos, true);
                            }
                            else
                            {
                                valuesList.Add(newVal);
                                _intermediateTotalPos.Add(true);
                            }
                        }

                    }
                    // The start bar is placed first with its own value and is not added into the
                    // running totals computed above.
                    if (_waterfall.Start != null)
                    {
                        valuesList.Insert(0, (double)_waterfall.Start);
                        _intermediateTotalPos.Insert(0, false);
                    }
                    // The total bar repeats the last value, which after relative summing is the
                    // grand total.
                    if (_waterfall.ShowTotal)
                    {
                        valuesList.Add(valuesList[valuesList.Count - 1]);
                        _intermediateTotalPos.Add(false);
                    }
                }                 
                _yValues = valuesList.ToArray();
                return _yValues;
            }
            return original;
        }

        /// <summary>
        /// Inserts labels into the X items in the same order GetValues inserts values: intermediate
        /// labels from the last position back, then the start label at index 0, then the total
        /// label at the end.
        /// </summary>
        public void UpdateXItems(List<object> items)
        {
            var intermediatePos = _waterfall.IntermediateTotalPositions;
            var intermediateTotalPosCount = intermediatePos == null ? -1 : intermediatePos.Count;
            if (_waterfall.ShowIntermediateTotal && intermediateTotalPosCount > 0)
            {
                // A missing label source becomes an empty string, which splits into one empty
                // label, so every intermediate total gets an empty label.
                var XIntermediateTotalLabels = _waterfall.IntermediateTotalLabels ?? (object)string.Empty;
                if (XIntermediateTotalLabels != null)
                {
                    int pos;
                    int labelIndex = intermediateTotalPosCount - 1;
                    List<string> labelList = new List<string>();
                    // The string test must come first, because a string is also enumerable and
                    // would otherwise give one label per character.
                    if (XIntermediateTotalLabels is string)
                    {
                        // A string holds comma-separated labels, and each label at index i belongs
                        // to position i. A position without a label gets an empty label.
                        labelList = XIntermediateTotalLabels.ToString().Split(',').ToList();
                    }
                    else if (XIntermediateTotalLabels is System.Collections.IEnumerable)
                    {
                        foreach (var item in (XIntermediateTotalLabels as System.Collections.IEnumerable))
                        {
                            labelList.Add(Convert.ToString(item));
                        }
                    }
                    for (int i = intermediateTotalPosCount - 1; i >= 0; i--)
                    {
                        pos = _waterfall.IntermediateTotalPositions[i];
                        var label = labelIndex >= 0 && labelIndex < labelList.Count ? labelList[labelIndex] : string.Empty;
                        if (items.Count > pos)
                        {
                            items.Insert(pos, label);
                        }
                        else
                        {
                            items.Add(label);
                        }
                        labelIndex--;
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
        /// Only entries holding true count, so data points and the start and total bars return
        /// false. An index outside the list built by the last GetValues call throws.
        /// </summary>
        public bool IsIntermediateTotal(int index)
        {
            var pos = _intermediateTotalPos[index];
            return pos.GetType() == typeof(bool) && Boolean.Parse(pos.ToString());
        }

        /// <summary>
        /// Two entries for rising and falling bars, plus one for the total when it is shown,
        /// matching the indices GetLegendStyles understands.
        /// </summary>
        public int GetLegendItemsCount()
        {
            int count = 2;
            if (_waterfall.ShowTotal)
            {
                count ++;
            }
            return count;
        }
        
        /// <summary>
        /// Legend names are taken by index from the comma-separated Name and trimmed. For example,
        /// "Up, Down" gives "Down" for index 1, and an index past the list gives an empty name.
        /// </summary>
        public string GetLegendItemName(int index)
        {
            string legendName = string.Empty;
            if (_waterfall.Name != null)
            {
                var nameArr = _waterfall.Name.Split(',');
                if (nameArr != null && nameArr.Length - 1 >= index)
                {
                    legendName = nameArr[index].Trim();
                }
            }
            return legendName;
        }

        /// <summary>
        /// Index 0 maps to the Rising style, 1 to Falling and any higher index to Total, while a
        /// negative index gives null. The waterfall must implement IStyleProvider.
        /// </summary>
        public _Style GetLegendStyles(int index)
        {
            if (index < 0)
            {
                return null;
            }

            IStyleProvider wf;
            wf = _waterfall as IStyleProvider;
            wf.GetStyle(null);
            if (index == 0 )
            {
                return wf.GetStyle("Rising");
            }
            else if (index == 1)
            {
                return wf.GetStyle("Falling");
            }
            else
            {
                return wf.GetStyle("Total");
            }
        }
    }
}
