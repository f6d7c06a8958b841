/*
 * Builds a numeric series either from an explicit list of custom values or from a begin, step and
 * count range, then exposes the processed values, a sorted distinct set and label values. The
 * constructors only store their inputs, though the custom-values constructor also sorts and
 * de-duplicates its list. The actual processing runs lazily on the first call to GetValues,
 * GetDistinctValues or GetLabelValues, and its result is cached in _processed. Min and max are
 * cached on top of that, and Reset drops both caches so they are recomputed.
 */
using System;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Security.Permissions;

namespace C1.Win.DorviRo
{
    internal partial class SeriesValues
    {
        private double _logBase = 1d;
        private int _numInteval = 0;
        private readonly double[] _srcPoints = null;
        private double _valueStep;
        private double _valueBegin;

        /// <summary>
        /// Selects the processing path: Range uses _GetOutput and Values uses _GetProcessed. None,
        /// left by the private constructor, makes the getters return whatever is already stored.
        /// </summary>
        private ValueSource _processType = ValueSource.None;

        private double[] _interSetting = null;
        private double[] _processed = null;
        /// <summary>
        /// The extreme sentinels mark the cache as empty. A series whose minimum really is
        /// double.MaxValue, or that has no values at all, is therefore rescanned on every call.
        /// </summary>
        private double _usedMin = double.MaxValue;
        private double _usedMax = double.MinValue;
        private double[] _usedUnitSetting = null;

        private SeriesValues()
        { }

        internal SeriesValues(double[] srcPoints, double[] relativeCusData, double logBase)
        {
            this._srcPoints = srcPoints;
            this.SetValueInterSetting(relativeCusData);
            this._logBase = logBase;
            this._processType = ValueSource.Values;
        }

        internal SeriesValues(double[] srcPoints, double valueStep, double valueBegin, int numInteval, double logBase)
        {
            this._srcPoints = srcPoints;
            this._valueStep = valueStep;
            this._valueBegin = valueBegin;
            this._numInteval = numInteval;
            this._processType = ValueSource.Range;
            this._logBase = logBase;
        } 

        public static double[][] GenerateFromValues(double[] srcValues, double[] relativeCusData, double logBase)
        {
            SeriesValues proc = new SeriesValues(srcValues, relativeCusData, logBase);

            // GetValues is called first so that processing runs once; the next two calls then read
            // the cached state. The slots hold, in order, the values, the distinct values and the
            // label values.
            double[][] retValues = new double[3][];
            retValues[0] = proc.GetValues();
            retValues[1] = proc.GetDistinctValues();
            retValues[2] = proc.GetLabelValues();
            return retValues;
        }

        public static double[][] GenerateFromRange(double[] srcValues, double valueStep, double valueBegin, int numInteval, double logBase)
        {
            SeriesValues proc = new SeriesValues(srcValues, valueStep, valueBegin, numInteval, logBase);

            double[][] retValues = new double[3][];
            retValues[0] = proc.GetValues();
            retValues[1] = proc.GetDistinctValues();
            retValues[2] = proc.GetLabelValues();
            return retValues;
        }

        /// <summary>
        /// Clears only the processed output and the min/max cache. The distinct set and label
        /// values stay as they are until processing runs again.
        /// </summary>
        internal void Reset()
        {
            this._processed = null;
            this._usedMin = double.MaxValue;
            this._usedMax = double.MinValue;
        }

        private void SetValueInterSetting(double[] cs)
        {
            // An empty array is treated like null, so _interSetting is either null or holds at
            // least one element.
            if (cs == null || cs.Length == 0)
            {
                this._interSetting = null;
                return;
            }

            // hard copy(clone)
            double[] newCs = (double[])cs.Clone();

            // This is an in-place de-duplication: after sorting, valid marks the end of the unique
            // prefix and each strictly larger element is moved up behind it. For example, [3, 1,
            // 3, 2] sorts to [1, 2, 3, 3], valid ends at 2, and the trimmed result is [1, 2, 3].
            Array.Sort(newCs);
            int locate = 1;
            int valid = 0;

            // Starting at index 1 assumes at least one element, which the check above ensures by
            // treating an empty array like no values.
            for (; locate < newCs.Length; ++locate)
            {
                if (newCs[locate] > newCs[valid])
                {
                    if ((++valid) != locate)
                    {
                        newCs[valid] = newCs[locate];
                    }
                }
            }

            // Allocates a shorter array only when duplicates were dropped; otherwise the sorted
            // clone is kept as it is.
            if (valid != (newCs.Length - 1))
            {
                this._interSetting = new double[valid + 1];
                Array.Copy(newCs, 0, _interSetting, 0, valid + 1);
            }
            else
            {
                this._interSetting = newCs;
            }
        }

        internal double[] GetDistinctValues()
        {
            // For ranges, the distinct set is only available after processing, so processing is
            // forced first. For custom values, the set was already built by the constructor.
            if (_processType.Equals(ValueSource.Range) && _processed == null)
            {
                this._processed = this._GetOutput();
            }

            return this._interSetting;
        }

        internal double GetFirstDistinct()
        {
            double[] values = this.GetDistinctValues();
            // Returns double.MaxValue when there is no distinct set, mirroring the sentinel used
            // for the min cache.
            return ((values != null) ? values[0] : double.MaxValue);
        }

        internal double GetLastDistinct()
        {
            double[] values = this.GetDistinctValues();
            return ((values != null) ? values[values.Length - 1] : double.MinValue);
        }

        internal double GetMinValue()
        {
            // Scans the processed values once and caches the smallest one. A null result leaves
            // the sentinel in place, so the method returns double.MaxValue.
            if (_usedMin == double.MaxValue)
            {
                double[] y = this.GetValues();
                if (y != null)
                {
                    double aValue;
                    foreach (double a in y)
                    {
                        aValue = (double)a;
                        if (aValue < _usedMin)
                        {
                            _usedMin = aValue;
                        }
                    }
                }
            }

            return this._usedMin;
        }

        internal double GetMaxValue()
        {
            // Works the same way as GetMinValue, but caches the largest value; an empty or null
            // result yields double.MinValue.
            if (_usedMax == double.MinValue)
            {
                double[] y = this.GetValues();
                if (y != null)
                {
                    double aValue;
                    foreach (double a in y)
                    {
                        aValue = (double)a;
                        if (aValue > _usedMax)
                        {
                            _usedMax = aValue;
                        }
                    }
                }
            }

            return this._usedMax;
        }

        internal double[] GetValues()
        {
            if (_processType.Equals(ValueSource.Range))
            {
                if (_processed == null)
                {
                    this._processed = this._GetOutput();
                }
            }
            else if (_processType.Equals(ValueSource.Values) && _processed == null)
            {
                this._processed = this._GetProcessed();
            }

            return this._processed;
        }

        internal double[] GetLabelValues()
        {
            if (_processType.Equals(ValueSource.Range))
            {
                if (_processed == null)
                {
                    this._processed = this._GetOutput();
                }
            }
            else if (_processType.Equals(ValueSource.Values) && _processed == null)
            {
                this._processed = this._GetProcessed();
            }

            // Returns the label values only after the lazy processing step has run, so the array
            // reflects the current processing result.
            return this._usedUnitSetting;
        }

        private enum ValueSource
        {
            None = 0,
            Range = 1,
            Values = 2
        }
    }

}
