/*
 * Reshapes a waterfall series for plotting. GetValues turns the y data into cumulative positions
 * when the data is relative, then inserts intermediate totals, a start point and a final total.
 * UpdateXItems inserts the matching labels into the x list at the same places. GetValues must run
 * for dimension 0 before IsIntermediateTotal or GetYValues, which read the marker list and the
 * array it leaves behind. The legend methods describe rising, falling and total entries from the
 * waterfall's name list and styles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DorviRo
{
    internal class WaterfallHelper
    {
        IWaterfall _waterfall;
        /// <summary>
        /// Runs parallel to the output y array: data points hold their boxed double, inserted
        /// intermediate totals hold true, and the start and total points hold false.
        /// </summary>
        List<object> _intermediateTotalPos = new List<object>();
        double[] _yValues;

        public WaterfallHelper(IWaterfall waterfall)
        {
            _waterfall = waterfall;
        }

        /// <summary>
        /// Only dimension 0 is rebuilt; other dimensions, and null, pass through unchanged.
        /// </summary>
        public double[] GetValues(double[] original, int dim)
        {
            if (original == null)
                return original;

            if (dim == 0)
            {
                _intermediateTotalPos.Clear();

                // caluclate for relative data
                double[] rY;
                // Relative data becomes a running sum; for example, [10, -3, 5] gives [10, 7, 12].
                if (_waterfall.RelativeData)
                {
                    double pos = 0;
                    double val = 0;
                    rY = new double[original.Length];
                    for (int i = 0; i < rY.Length; i++)
                    {
                        val = original[i];
                        rY[i] = pos + val;
                        pos = rY[i];
                    }
                    _yValues = rY;
                }
                else _yValues = original;

                var res = _yValues.ToList();

                // adding cause otherwise indices all go off
                foreach (var r in res)
                    _intermediateTotalPos.Add(r);
                if (res.Count > 0)
                {
                    var itp = _waterfall.IntermediateTotalPositions;
                    var itpInt = itp == null ? -1 : itp.Count;
                    if (_waterfall.ShowIntermediateTotal && itpInt > 0)
                    {
                        int intTotalPos;
                        // Positions are inserted from the highest down, so the lower positions
                        // still to be handled point at original data. Example: running values [10,
                        // 7, 12] with position 2 copy res[1]=7 in, giving [10, 7, 7, 12]. Position
                        // 0 copies the first value instead.
                        for (int i = itpInt - 1; i >= 0; i--)
                        {
                            intTotalPos = itp[i];
                            double val = (intTotalPos == 0) ? res[intTotalPos] : res[intTotalPos - 1];

                            // A position at or past the end appends the total.
                            if (res.Count > intTotalPos)
                            {
                                res.Insert(intTotalPos, val);
                                _intermediateTotalPos.Insert(intTotalPos, true);
                            }
                            else
                            {
                                res.Add(val);
                                _intermediateTotalPos.Add(true);
                            }                            
                        }
                    }

                    // The start point is added after the totals, so intermediate positions count
                    // data points only, not the start point.
                    if(_waterfall.Start != null)
                    {
                        res.Insert(0, (double)_waterfall.Start);
                        _intermediateTotalPos.Insert(0, false);
                    }
                    
                    // The final total repeats the last value, which is the overall sum for
                    // relative data. All these extras are skipped when there is no data.
                    if (_waterfall.ShowTotal)
                    {
                        res.Add(res[res.Count - 1]);
                        _intermediateTotalPos.Add(false);
                    }
                }
                _yValues = res.ToArray();
                return _yValues;
            }
            return original;
        }

        /// <summary>
        /// Mirrors GetValues on the label list in the same order, so labels stay aligned with the y
        /// values: intermediate labels first, then the start label at the front and the total label
        /// at the end.
        /// </summary>
        public void UpdateXItems(List<object> items)
        {
            var itp = _waterfall.IntermediateTotalPositions;
            var itpInt = itp == null ? -1 : itp.Count;
            if (_waterfall.ShowIntermediateTotal && itpInt > 0)
            {
                var labs = _waterfall.IntermediateTotalLabels;
                if (labs != null)
                {
                    int insertmentPosition;
                    // Labels are matched to positions from the end; positions without a
                    // matching label get an empty label.
                    int labCount = itpInt - 1;
                    List<string> tempList = new List<string>();

                    // Labels may be one comma-separated string or any sequence, each entry
                    // converted with Convert.ToString.
                    if (labs is string)
                    {
                        tempList = labs.ToString().Split(new[] { ',' }).ToList();
                    }
                    else if (labs is IEnumerable)
                    {
                        foreach (var label in (labs as IEnumerable))
                        {
                            tempList.Add(Convert.ToString(label));
                        }
                    }
                    // labCount falls in step with i, so position k takes label k. Example:
                    // positions [2, 5] with the labels "A" put "A" at position 2 and an empty
                    // label at position 5.
                    for (int i = itpInt - 1; i >= 0; i--)
                    {
                        insertmentPosition = _waterfall.IntermediateTotalPositions[i];
                        var toEnter = labCount >= 0 && labCount < tempList.Count ? tempList[labCount] : string.Empty;
                        if (items.Count > insertmentPosition)
                            items.Insert(insertmentPosition, toEnter);
                        else
                            items.Add(toEnter);
                        labCount--;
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
        /// Valid only for indexes of the last dimension-0 result. Data points store doubles, so
        /// they fail the type test.
        /// </summary>
        public bool IsIntermediateTotal(int index)
        {
            var obj = _intermediateTotalPos[index];

            return obj.GetType() == typeof(bool) && bool.Parse(obj.ToString());
        }

        /// <summary>
        /// Rising and falling entries, plus a total entry when ShowTotal is set, matching the cases
        /// in GetLegendStyles.
        /// </summary>
        public int GetLegendItemsCount()
        {
            return _waterfall.ShowTotal ? 3 : 2;
        }

        /// <summary>
        /// Name is a comma-separated list read by index; a missing entry gives an empty string.
        /// </summary>
        public string GetLegendItemName(int index)
        {
            string res = string.Empty;
            if (_waterfall.Name != null)
            {
                var arr = _waterfall.Name.Split(new[] { ',' });
                if (arr != null && arr.Length - 1 >= index)
                {
                    res = arr[index].Trim();
                }
            }
            return res;
        }

        /// <summary>
        /// The waterfall must implement IStyleProvider, or the cast throws. Index 0 gets the rising
        /// style, 1 the falling style, and any higher index the total style.
        /// </summary>
        public _Style GetLegendStyles(int index)
        {
            if (index < 0) return null;
            var sp = (IStyleProvider)_waterfall;
            var dummy = sp.GetStyle(null);
            switch (index)
            {
                case 0: return sp.GetStyle("Rising");
                case 1: return sp.GetStyle("Falling");
                default: return sp.GetStyle("Total");
            }
        }
    }
}
