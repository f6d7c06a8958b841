/*
 * Computes where a gauge scale places its tick marks or labels. It holds the interval settings,
 * keeps them in XML, copies them between decorators and turns them into ordered lists of scale
 * values. CollectTicks and AddIrregularEndpoints fill a value list for linear or logarithmic
 * scales: a positive Interval selects a walk counting up from the lower bound, and any other value
 * selects a walk counting down from the upper bound. CollectRangeTicks and CollectRangeTicksScaled
 * instead space values by drawn distance, along an arc whose radius may change or along a straight
 * scale of a given length, and map each distance back to a value. Each path can add the range
 * endpoints as "irregular" values and nudge the inner bounds past them by a corrected width, and
 * the value-list paths drop near-duplicates through a shared table when one is passed. Every
 * property setter calls NotifyOwner only when it accepts a change.
 */
using System;
using System.Xml;
using System.Drawing.Design;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.Windows.Forms.Design;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Contains common properties and methods of all scale related decorators. 
	/// </summary>
	public abstract class C1GaugeScaleDecorator : C1GaugeMultivalueDecorator
	{
		/// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeScaleDecorator"/> class.
		/// </summary>
		protected C1GaugeScaleDecorator()
		{
		}

        // restore all settings from XML
        internal override void LoadAttributes(XmlNode node)
        {
            // Base attributes are read first. Each value below then goes through its property
            // setter, so the setter's range checks apply and NotifyOwner fires for each value that
            // actually changes; the defaults passed equal the field initializers.
            base.LoadAttributes(node);

            // A missing attribute yields NaN, and because the Interval setter compares with
            // Equals, NaN over NaN counts as no change; an attribute of 0 is refused and the
            // previous interval stays.
            Interval = GaugeXmlHelper.ReadDoubleAttribute(node, "interval", double.NaN);
            // An attribute of 0 or below is refused by the setter and the current multiplier is
            // kept.
            IntervalCoeff = GaugeXmlHelper.ReadDoubleAttribute(node, "intervalCoeff", 1.0);
            IntervalWidth = GaugeXmlHelper.ReadDoubleAttribute(node, "intervalWidth", double.NaN);
            // Negative resolutions are refused by the setter; 0 leaves Owner.ValueResolution as
            // the only floor in the width corrections.
            Resolution = GaugeXmlHelper.ReadDoubleAttribute(node, "resolution", 0.0);
            ShowIrregularFrom = GaugeXmlHelper.ReadBoolAttribute(node, "showIrregularFrom", false);
            ShowIrregularTo = GaugeXmlHelper.ReadBoolAttribute(node, "showIrregularTo", false);
            // Values below -1 are refused by the SequenceNo setter and leave the current number in
            // place.
            SequenceNo = GaugeXmlHelper.ReadIntAttribute(node, "sequenceNo", 0);
		}

        // save all settings to XML
        internal override void SaveAttributes(XmlWriter writer)
        {
            // The default passed with each attribute is the same one LoadAttributes falls back to;
            // keep the pairs in step when adding a setting.
            base.SaveAttributes(writer);

            GaugeXmlHelper.WriteDoubleAttribute(writer, "interval", Interval, double.NaN);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "intervalCoeff", IntervalCoeff, 1.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "intervalWidth", IntervalWidth, double.NaN);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "resolution", Resolution, 0.0);
            GaugeXmlHelper.WriteBoolAttribute(writer, "showIrregularFrom", ShowIrregularFrom, false);
            GaugeXmlHelper.WriteBoolAttribute(writer, "showIrregularTo", ShowIrregularTo, false);
            GaugeXmlHelper.WriteIntAttribute(writer, "sequenceNo", SequenceNo, 0);
        }

        // copy values from another decorator to this decorator
        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            // The cast throws InvalidCastException when d is not a scale decorator. Fields are
            // then copied directly, bypassing the setters, so none of these assignments is
            // range-checked or calls NotifyOwner.
            base.CopySettingsFrom(d);

            C1GaugeScaleDecorator dd = (C1GaugeScaleDecorator)d;
            this._interval = dd._interval;
            this._intervalCoeff = dd._intervalCoeff;
            this._intervalWidth = dd._intervalWidth;
            this._resolution = dd._resolution;
            this._showIrregularFrom = dd._showIrregularFrom;
            this._showIrregularTo = dd._showIrregularTo;
            this._sequenceNo = dd._sequenceNo;
        }

        /// <summary>
        /// NaN by default. A positive value makes the tick walks count up from the lower bound; any
        /// value that is not positive, NaN included, selects the walks anchored at the upper bound,
        /// which use its absolute value.
        /// </summary>
        double _interval = double.NaN;
		/// <summary>
		/// Value interval to draw each mark or label.
		/// </summary>
		[C1Description("C1GaugeScaleDecorator.Interval", "Value interval to draw each mark or label.")]
		[DefaultValue(double.NaN), C1Category("Behavior")]
		public double Interval
		{
			get { return _interval; }
			set
			{
				// Equals is used instead of != so that setting NaN over NaN counts as no change.
				// Zero is refused, since the tick walks divide by the interval and step by it.
				if (!_interval.Equals(value) && value != 0)
				{
					_interval = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Ratio between successive linear steps, or the number of equal linear parts each
        /// logarithmic step is split into; 1 gives uniform steps.
        /// </summary>
        double _intervalCoeff = 1;
		/// <summary>
		/// Specifies the multiplier for the value interval (or the number of subintervals for logarithmic scale).
		/// </summary>
		[C1Description("C1GaugeScaleDecorator.IntervalCoeff", "Specifies the multiplier for the value interval (or the number of subintervals for logarithmic scale).")]
		[DefaultValue(1.0), C1Category("Behavior")]
		public double IntervalCoeff
		{
			get { return _intervalCoeff; }
			set
			{
				// Zero, negative and NaN values fail the value > 0 test and are ignored.
				if (_intervalCoeff != value && value > 0)
				{
					_intervalCoeff = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Same NaN-aware comparison and zero rejection as Interval.
        /// </summary>
        double _intervalWidth = double.NaN;
		/// <summary>
		/// Specifies the logical distance between tick marks or labels.
		/// </summary>
		[C1Description("C1GaugeScaleDecorator.IntervalWidth", "Specifies the logical distance between tick marks or labels.")]
		[DefaultValue(double.NaN), C1Category("Behavior")]
		public double IntervalWidth
		{
			get { return _intervalWidth; }
			set
			{
				if (!_intervalWidth.Equals(value) && value != 0)
				{
					_intervalWidth = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Minimum step width. Linear walks skip steps narrower than this, logarithmic walks skip
        /// minor ticks closer than this, and the width corrections use it as a floor; on
        /// logarithmic scales it is measured in exponents of LogarithmicBase.
        /// </summary>
        double _resolution = 0;
		/// <summary>
		/// Specifies the minimum displayed value interval if the scale is nonuniform.
		/// </summary>
		[C1Description("C1GaugeScaleDecorator.Resolution", "Specifies the minimum displayed value interval if the scale is nonuniform.")]
		[DefaultValue(0.0), C1Category("Behavior")]
		public double Resolution
		{
			get { return _resolution; }
			set
			{
				// Negative and NaN values fail value >= 0 and are ignored.
				if (_resolution != value && value >= 0)
				{
					_resolution = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// When set, the lower bound of the filled range is emitted even when it is off the
        /// interval grid, and the first regular tick is pushed past it by the corrected width.
        /// </summary>
        bool _showIrregularFrom = false;
		/// <summary>
		/// Indicates if the From value should appear even if it doesn't conform with the specified interval.
		/// </summary>
		[C1Description("C1GaugeScaleDecorator.ShowIrregularFrom", "Indicates if the From value should appear even if it doesn't conform with the specified interval.")]
		[DefaultValue(false), C1Category("Behavior")]
		public bool ShowIrregularFrom
		{
			get { return _showIrregularFrom; }
			set
			{
				if (_showIrregularFrom != value)
				{
					_showIrregularFrom = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// When set, the upper bound of the filled range is emitted even when it is off the
        /// interval grid; it is held back and appended after the regular ticks.
        /// </summary>
        bool _showIrregularTo = false;
		/// <summary>
		/// Indicates if the To value should appear even if it doesn't conform with the specified interval.
		/// </summary>
		[C1Description("C1GaugeScaleDecorator.ShowIrregularTo", "Indicates if the To value should appear even if it doesn't conform with the specified interval.")]
		[DefaultValue(false), C1Category("Behavior")]
		public bool ShowIrregularTo
		{
            get { return _showIrregularTo; }
			set
			{
                if (_showIrregularTo != value)
				{
					_showIrregularTo = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Only -1 and above are accepted by the setter; the number is persisted and copied with
        /// the other settings.
        /// </summary>
        int _sequenceNo = 0;
        /// <summary>
        /// Specifies the sequence number (set to -1 to ignore the order of this decorator).
        /// </summary>
        [C1Description("C1GaugeScaleDecorator.SequenceNo", "Specifies the sequence number (set to -1 to ignore the order of this decorator).")]
        [DefaultValue(0), C1Category("Behavior")]
        public int SequenceNo
        {
            get { return _sequenceNo; }
            set
            {
                if (_sequenceNo != value && value >= -1)
                {
                    _sequenceNo = value;
                    NotifyOwner();
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////

        private void AddValueToList(List<double> table, List<double> list, double v)
        {
            // add value to list if it isn't contained already

            if (table == null)
            {
                // With no table there is no duplicate check, so the value is always appended.
                list.Add(v);
                return;
            }

            // check all values in the list
            double resolution = Owner.ValueResolution;

            // Linear scan over every value already accepted into this table by earlier calls
            // sharing it. A value within Owner.ValueResolution of any of them is dropped, e.g.
            // 5.0000000001 against 5 with a resolution of 1e-9.
            for (int i = 0; i < table.Count; i++)
            {
                if (Math.Abs(table[i] - v) <= resolution)
                {
                    // value already exists in the list--do not add!
                    return;
                }
            }

            // add value to the list
            list.Add(v);
            // The table records the value too, so later additions are checked against it; list and
            // table grow together only here.
            table.Add(v);
        }

        /// <summary>
        /// Same as AddValueToList, but the table holds natural logarithms, so the tolerance applies
        /// to ratios: with resolution 0.01, 100 and 100.5 (log difference about 0.005) count as the
        /// same tick.
        /// </summary>
        private void AddValueToListLogScale(List<double> table, List<double> list, double v)
        {
            // add value to list if it isn't contained already

            if (table == null)
            {
                list.Add(v);
                return;
            }

            // check all values in the list
            double resolution = Owner.ValueResolution;
            // v must be positive for its logarithm to be meaningful; the comparison below works on
            // differences of logarithms.
            double lv = Math.Log(v);

            for (int i = 0; i < table.Count; i++)
            {
                if (Math.Abs(table[i] - lv) <= resolution)
                {
                    // value already exists in the list--do not add!
                    return;
                }
            }

            // add value to the list
            list.Add(v);
            // The logarithm, not v, is stored so the next comparison stays in log space.
            table.Add(lv);
        }

        /// <summary>
        /// Tiny tolerance relative to the larger magnitude of the range: for min 0 and max 100 it
        /// returns 1e-9. For an empty or reversed range it falls back to the absolute 1e-11.
        /// </summary>
        private static double CorrectValue(double min, double max)
        {
            if (min < max)
            {
                return Math.Max(Math.Abs(min), Math.Abs(max)) * 1.0e-11;
            }
            return 1.0e-11;
        }

        /// <summary>
        /// Width used to step past an irregular endpoint: the largest of Resolution,
        /// Owner.ValueResolution and the given width, e.g. Resolution 0.5 with a width of 1e-9
        /// gives 0.5.
        /// </summary>
        private double CorrectValueWidth(double width)
        {
            return Math.Max(Math.Max(Resolution, Owner.ValueResolution), width);
        }

        /// <summary>
        /// Returns the value one resolution step above the value passed as logValue. d is
        /// ln(LogarithmicBase), so Resolution·d turns base exponents into a natural-log step: base
        /// 10 and Resolution 0.1 give exp(ln v + 0.23), about 1.26·v. The second term keeps the
        /// result at least a relative 1e-11 above the input when both resolutions are zero.
        /// </summary>
        private double CorrectValueWidthLogScale(double logValue, double d)
        {
            // d -- corrected logarithmic base

            double equ = Math.Max(Resolution * d, Owner.ValueResolution);

            // current point plus equ should be greater than the current point
            return Math.Max(Math.Exp(Math.Log(logValue) + equ), logValue * (1.0 + 0.00000000001));
        }

        /// <summary>
        /// Mirror of CorrectValueWidthLogScale: it divides by the step instead of multiplying, and
        /// the second term keeps the result at least a relative 1e-11 below a positive input.
        /// </summary>
        private double CorrectValueWidthLogScaleReverse(double logValue, double d)
        {
            // d -- corrected logarithmic base

            double equ = Math.Max(Resolution * d, Owner.ValueResolution);

            // current point minus equ should be less than the current point
            return Math.Min(Math.Exp(Math.Log(logValue) - equ), logValue * (1.0 - 0.00000000001));
        }


        #region ' decorator-specific, value lists '

        // add "irregular" steps
        internal void AddIrregularEndpoints(List<double> table, List<double> list, double minValue, double maxValue, double currentMinValue, double currentMaxValue)
        {
            // currentMinValue is a local copy. Moving it past minValue only affects the
            // ShowIrregularTo check below, so a To endpoint closer to the From endpoint than the
            // corrected width is not added.
            if (ShowIrregularFrom)
            {
                // The From endpoint is emitted only when it lies inside [currentMinValue,
                // currentMaxValue].
                if (currentMinValue <= minValue && minValue <= currentMaxValue)
                {
                    if (Owner.IsLogarithmic)
                    {
                        AddValueToListLogScale(table, list, minValue);
                        // The log correction needs ln of the base to convert Resolution into a
                        // natural-log width.
                        currentMinValue = CorrectValueWidthLogScale(minValue, Math.Log(Owner.LogarithmicBase));
                    }
                    else
                    {
                        AddValueToList(table, list, minValue);
                        // Linear step past minValue: the larger of the two resolutions and a
                        // tolerance relative to the range, added to minValue.
                        currentMinValue = CorrectValueWidth(CorrectValue(minValue, maxValue)) + minValue;
                    }
                }
            }
            
            if (ShowIrregularTo)
            {
                // Uses the possibly raised currentMinValue, so the To endpoint must lie beyond the
                // From endpoint's corrected width.
                if (currentMinValue <= maxValue && maxValue <= currentMaxValue)
                {
                    if (Owner.IsLogarithmic)
                    {
                        AddValueToListLogScale(table, list, maxValue);
                    }
                    else
                    {
                        AddValueToList(table, list, maxValue);
                    }
                }
            }
        }

        // enumerate all intervals inside a given range
        internal void CollectTicks(List<double> table, List<double> list, double minValue, double maxValue, double currentMinValue, double currentMaxValue)
        {
            // Nothing to collect when the requested window and the current range do not overlap;
            // ranges that only touch at an end still count.
            if (maxValue < currentMinValue || minValue > currentMaxValue)
            {
                return;
            }

            // logarithmic scale
            if (Owner.IsLogarithmic)
            {
                // NaN and non-positive intervals both fail this test and use the walk anchored at
                // the upper end.
                if (Interval > 0)
                {
                    EnumerateValuesLogScaleWithIntervals(table, list, minValue, maxValue, currentMinValue, currentMaxValue);
                    return;
                }
                EnumerateValuesLogScale(table, list, minValue, maxValue, currentMinValue, currentMaxValue);
                return;
            }

            // non-logarithmic scale
            if (Interval > 0)
            {
                EnumerateValuesLinearScaleWithIntervals(table, list, minValue, maxValue, currentMinValue, currentMaxValue);
                return;
            }
            EnumerateValuesLinearScale(table, list, minValue, maxValue, currentMinValue, currentMaxValue);
        }

        // non-logarithmic, Interval > 0
        private void EnumerateValuesLinearScaleWithIntervals(List<double> table, List<double> list, double minValue, double maxValue, double currentMinValue, double currentMaxValue)
        {
            // Walks up from currentMinValue, which anchors the grid, and emits the grid values
            // inside [minValue, maxValue]. The irregular From and To endpoints bracket the regular
            // ticks, so the list comes out ascending.
            double interval = Interval;
            double intervalCoeff = IntervalCoeff;
            // corrValue is the tolerance used to build the irregular step width and, halved below,
            // to accept ticks that overshoot a bound by round-off.
            double corrValue = CorrectValue(minValue, maxValue);

            // check for irregular values if needed
            if (ShowIrregularFrom)
            {
                // minValue is only a valid From endpoint when it lies at or above the start of the
                // current range.
                if (currentMinValue <= minValue)
                {
                    AddValueToList(table, list, minValue);

                    // Raising minValue by the corrected width keeps the first regular tick off the
                    // endpoint just added; if that leaves no room, the walk ends with only the
                    // From endpoint.
                    minValue = minValue + CorrectValueWidth(corrValue);
                    if (minValue > currentMaxValue || minValue > maxValue)
                    {
                        return;
                    }
                }
            }

            double irregularTo = double.NaN;
            // The To endpoint is held back and appended last to keep ascending order, and maxValue
            // is lowered by the same width so no regular tick crowds it. When nothing remains, the
            // To endpoint is added alone here.
            if (ShowIrregularTo && maxValue <= currentMaxValue)
            {
                irregularTo = maxValue;
                maxValue = maxValue - CorrectValueWidth(corrValue);
                if (maxValue < currentMinValue || maxValue < minValue)
                {
                    AddValueToList(table, list, irregularTo);
                    return;
                }
            }

            // Half the tolerance is the slack for the bound checks below.
            corrValue *= 0.5;

            // now index values correctly
            double all = currentMaxValue - currentMinValue;

            // Uniform steps when the multiplier is 1, or when it is below 1 and the shrinking
            // steps could never cover the range, because their sum stays under interval / (1 -
            // coeff): interval 10 and coeff 0.5 sum to at most 20, so a span of 100 uses uniform
            // steps.
            if (intervalCoeff == 1 || (intervalCoeff < 1 && interval / (1 - intervalCoeff) < all))
            {
                // simple case
                if (currentMinValue < minValue)
                {
                    // Moves the anchor to the first grid point at or above minValue: anchor 0,
                    // minValue 7 and interval 5 give ceil(1.4)·5 = 10.
                    currentMinValue = currentMinValue + Math.Ceiling((minValue - currentMinValue) / interval) * interval;
                }

                if (currentMaxValue < maxValue)
                {
                    // Clip the window's upper end to the current range.
                    maxValue = currentMaxValue;
                }

                if (currentMinValue <= maxValue + corrValue)
                {
                    // Truncation counts the whole intervals that fit: anchor 10, max 23 and
                    // interval 5 give count 2 and ticks 10, 15 and 20.
                    int count = (int)((maxValue - currentMinValue) / interval);

                    for (int i = 0; i <= count; i++)
                    {
                        AddValueToList(table, list, interval * i + currentMinValue);
                    }
                }
            }
            else
            {
                // different interval sizes
                if (minValue <= currentMinValue)
                {
                    // Varying steps: tick i lies at currentMinValue + interval·(c^i − 1)/(c − 1),
                    // the sum of the first i steps, and the anchor itself is the first tick when
                    // it is inside the window.
                    AddValueToList(table, list, currentMinValue);
                }

                double coeff = intervalCoeff - 1;
                // Solves interval·(c^n − 1)/(c − 1) ≤ all for n: interval 1, c 2 and span 10 give
                // floor(ln 11 / ln 2) = 3, so offsets 1, 3 and 7.
                int count = (int)(Math.Log(all * coeff / interval + 1) / Math.Log(intervalCoeff));

                for (int i = 1; i <= count; i++)
                {
                    double newInterval = Math.Pow(intervalCoeff, i - 1) * interval;

                    // Steps narrower than Resolution are skipped, but later, wider steps are still
                    // tried.
                    if (newInterval < Resolution)
                    {
                        continue;
                    }

                    // Equals interval·(c^i − 1)/(c − 1) above the anchor, written with the current
                    // step newInterval = interval·c^(i−1).
                    double value = (newInterval * intervalCoeff - interval) / coeff + currentMinValue;
                    // Every step is positive, so positions only increase with i: the first one
                    // past the window ends the loop, and those below it are skipped.
                    if (value > maxValue + corrValue)
                    {
                        break;
                    }

                    if (value < minValue - corrValue)
                    {
                        continue;
                    }

                    AddValueToList(table, list, value);
                }
            }

            // The held-back To endpoint closes the list.
            if (!double.IsNaN(irregularTo))
            {
                AddValueToList(table, list, irregularTo);
            }
        }

        // non-logarithmic, Interval <= 0
        private void EnumerateValuesLinearScale(List<double> table, List<double> list, double minValue, double maxValue, double currentMinValue, double currentMaxValue)
        {
            // Mirror of the upward walk: the grid is anchored at currentMaxValue and stepped down
            // by |Interval|, but values are still appended in ascending order. The To endpoint is
            // checked first here, so an early exit from the From check must still emit it.
            double interval = System.Math.Abs(Interval);
            double intervalCoeff = IntervalCoeff;
            double corrValue = CorrectValue(minValue, maxValue);

            double irregularTo = double.NaN;

            // check for irregular values if needed
            if (ShowIrregularTo && maxValue <= currentMaxValue)
            {
                irregularTo = maxValue;
                maxValue = maxValue - CorrectValueWidth(corrValue);
                if (maxValue < currentMinValue || maxValue < minValue)
                {
                    AddValueToList(table, list, irregularTo);
                    return;
                }
            }

            if (ShowIrregularFrom)
            {
                if (currentMinValue <= minValue)
                {
                    AddValueToList(table, list, minValue);

                    minValue = minValue + CorrectValueWidth(corrValue);
                    if (minValue > currentMaxValue || minValue > maxValue)
                    {
                        // The To endpoint was already reserved above, so it is emitted before
                        // giving up.
                        if (!double.IsNaN(irregularTo))
                        {
                            AddValueToList(table, list, irregularTo);
                        }
                        return;
                    }
                }
            }

            // Half the tolerance is the slack for the bound checks below.
            corrValue *= 0.5;

            // find current maximum and loop from there
            double all = currentMaxValue - currentMinValue;

            if (intervalCoeff == 1 || (intervalCoeff < 1 && interval / (1 - intervalCoeff) < all))
            {
                // simple case
                if (currentMinValue > minValue)
                {
                    // Clip the window's lower end to the current range.
                    minValue = currentMinValue;
                }

                if (currentMaxValue > maxValue)
                {
                    // Moves the anchor down to the first grid point at or below maxValue: anchor
                    // 100, maxValue 93 and interval 5 give 100 − ceil(1.4)·5 = 90.
                    currentMaxValue = currentMaxValue - Math.Ceiling((currentMaxValue - maxValue) / interval) * interval;
                }

                if (currentMaxValue >= minValue - corrValue)
                {
                    // Counts down from the farthest tick: anchor 90, minValue 72 and interval 5
                    // give count 3, so 75, 80, 85 and 90 are appended in that order.
                    int count = (int)((currentMaxValue - minValue) / interval);
                    for (; count >= 0; count--)
                    {
                        AddValueToList(table, list, currentMaxValue - interval * count);
                    }
                }
            }
            else
            {
                double coeff = intervalCoeff - 1;
                // Same count as the upward geometric walk; tick k lies interval·(c^k − 1)/(c − 1)
                // below the anchor.
                int count = (int)(Math.Log(all * coeff / interval + 1) / Math.Log(intervalCoeff));

                // count runs downward, so the farthest and smallest values are appended first and
                // the list stays ascending.
                for (; count >= 1; count--)
                {
                    double newInterval = Math.Pow(intervalCoeff, count - 1) * interval;

                    if (newInterval < Resolution)
                    {
                        continue;
                    }

                    double value = currentMaxValue - (newInterval * intervalCoeff - interval) / coeff;
                    // Out-of-window values are skipped rather than ending the loop, because the
                    // window may sit anywhere inside the sequence.
                    if (value < minValue - corrValue || value > maxValue + corrValue)
                    {
                        continue;
                    }
                    AddValueToList(table, list, value);
                }

                // The anchor is the last and largest tick, added only when the window reaches it.
                if (maxValue >= currentMaxValue)
                {
                    AddValueToList(table, list, currentMaxValue);
                }
            }

            if (!double.IsNaN(irregularTo))
            {
                AddValueToList(table, list, irregularTo);
            }
        }
        #endregion

        #region ' decorator-specific, logarithmic '

        // logarithmic scale with given intervals; Interval > 0
        private void EnumerateValuesLogScaleWithIntervals(List<double> table, List<double> list, double minValue, double maxValue, double currentMinValue, double currentMaxValue)
        {
            // Log-scale walk counting up. Major ticks sit at LogarithmicBase raised to lMinValue +
            // k·Interval, and IntervalCoeff above 1 adds linearly spaced minor ticks between each
            // pair of majors; irregular endpoints use the multiplicative width corrections.
            double interval = Interval;
            double intervalCoeff = IntervalCoeff;
            double logBase = Owner.LogarithmicBase;
            // Natural log of the base, used to turn natural logarithms into base exponents.
            double logIntervalBase = Math.Log(logBase);

            // check for irregular values if needed
            if (ShowIrregularFrom)
            {
                if (currentMinValue <= minValue)
                {
                    AddValueToListLogScale(table, list, minValue);

                    minValue = CorrectValueWidthLogScale(minValue, logIntervalBase);
                    if (minValue > currentMaxValue || minValue > maxValue)
                    {
                        return;
                    }
                }
            }

            double irregularTo = double.NaN;

            if (ShowIrregularTo && maxValue <= currentMaxValue)
            {
                irregularTo = maxValue;
                maxValue = CorrectValueWidthLogScaleReverse(maxValue, logIntervalBase);
                if (maxValue < currentMinValue || maxValue < minValue)
                {
                    AddValueToListLogScale(table, list, irregularTo);
                    return;
                }
            }

            // Whole-exponent bounds of the current range: currentMinValue 1 and currentMaxValue
            // 1000 in base 10 with Interval 1 give lMinValue 0 and count 3, so majors 1, 10 and
            // 100 in the loop and 1000 after it.
            double lMinValue = Math.Floor(Math.Log(currentMinValue) / logIntervalBase);
            int count = (int)Math.Ceiling((Math.Ceiling(Math.Log(currentMaxValue) / logIntervalBase) - lMinValue) / interval);

            // Widening the window by a relative 5e-12 each way lets majors that land on a bound
            // survive the round-off of Math.Pow.
            minValue *= 0.999999999995;
            maxValue *= 1.000000000005;

            double value = Math.Pow(logBase, lMinValue);

            for (int i = 1; i <= count; i++)
            {
                // find the next value in the loop
                double previousValue = value;
                // value is the next major. previousValue, the major at the start of this step, is
                // the one emitted this iteration, and the last major is handled after the loop.
                value = Math.Pow(logBase, interval * i + lMinValue);

                if (previousValue >= minValue && previousValue <= maxValue)
                {
                    AddValueToListLogScale(table, list, previousValue);
                }

                // process subvalues too, if available
                if (intervalCoeff > 1 && value > minValue)
                {
                    // Minor ticks split the gap between two majors into IntervalCoeff equal linear
                    // parts: base 10 from 1 to 10 with coefficient 9 gives step 1 and minors 2 to
                    // 9.
                    double previousLogValue = Math.Log(previousValue) / logIntervalBase;

                    // the subinterval
                    double step = (value - previousValue) / intervalCoeff;

                    // Truncation keeps whole subdivisions only, so a coefficient of 1.5 yields no
                    // minor ticks.
                    int isub = (int)intervalCoeff;
                    for (int j = 1; j < isub; j++)
                    {
                        double oldPreviousLogValue = previousLogValue;

                        double newValue = step * j + previousValue;

                        previousLogValue = Math.Log(newValue) / logIntervalBase;

                        // The gap is measured in base exponents from the previous minor or major,
                        // whether or not that one was emitted, so minors crowded below Resolution
                        // are dropped.
                        if (previousLogValue - oldPreviousLogValue >= Resolution)
                        {
                            if (newValue >= minValue && newValue <= maxValue)
                            {
                                AddValueToListLogScale(table, list, newValue);
                            }
                        }
                    }
                }
            }

            // The final major, which the loop computes but does not emit.
            if (value >= minValue && value <= maxValue)
            {
                AddValueToListLogScale(table, list, value);
            }

            if (!double.IsNaN(irregularTo))
            {
                // The irregular To endpoint is appended last, keeping ascending order.
                AddValueToListLogScale(table, list, irregularTo);
            }
        }

        // logarithmic scale counted down from the maximum; Interval <= 0
        private void EnumerateValuesLogScale(List<double> table, List<double> list, double minValue, double maxValue, double currentMinValue, double currentMaxValue)
        {
            // Log walk anchored at the top: majors are LogarithmicBase raised to lMaxValue −
            // k·|Interval|, generated from the lowest upward so the list stays ascending, with the
            // same minor ticks as the upward walk.
            double interval = Math.Abs(Interval);
            double intervalCoeff = IntervalCoeff;
            double logBase = Owner.LogarithmicBase;
            double logIntervalBase = Math.Log(logBase);
            double irregularTo = double.NaN;

            // check for irregular values if needed
            if (ShowIrregularTo && maxValue <= currentMaxValue)
            {
                irregularTo = maxValue;
                maxValue = CorrectValueWidthLogScaleReverse(maxValue, logIntervalBase);
                if (maxValue < currentMinValue || maxValue < minValue)
                {
                    AddValueToListLogScale(table, list, irregularTo);
                    return;
                }
            }

            if (ShowIrregularFrom)
            {
                if (currentMinValue <= minValue)
                {
                    AddValueToListLogScale(table, list, minValue);

                    minValue = CorrectValueWidthLogScale(minValue, logIntervalBase);
                    if (minValue > currentMaxValue || minValue > maxValue)
                    {
                        // To was reserved first, so it must still be emitted on this early exit.
                        if (!double.IsNaN(irregularTo))
                        {
                            AddValueToListLogScale(table, list, irregularTo);
                        }
                        return;
                    }
                }
            }

            double lMinValue = Math.Floor(Math.Log(currentMinValue) / logIntervalBase);
            double lMaxValue = Math.Ceiling(Math.Log(currentMaxValue) / logIntervalBase);
            // With |Interval| 2, lMinValue 0 and lMaxValue 3, count is ceil(1.5) = 2; the start is
            // base^−1 and the loop visits base^1 and base^3, so the grid aligns with the upper
            // exponent.
            int count = (int)Math.Ceiling((lMaxValue - lMinValue) / interval);

            minValue *= 0.999999999995;
            maxValue *= 1.000000000005;

            // The start lies at or below base^lMinValue, a whole number of steps under the top
            // exponent, and is dropped by the window check if it falls below minValue.
            double value = Math.Pow(logBase, lMaxValue - interval * count);

            for (int i = count - 1; i >= 0; i--)
            {
                double previousValue = value;
                value = Math.Pow(logBase, lMaxValue - interval * i);

                if (previousValue >= minValue && previousValue <= maxValue)
                {
                    AddValueToListLogScale(table, list, previousValue);
                }

                // process subvalues
                if (intervalCoeff > 1 && value > minValue)
                {
                    double previousLogValue = Math.Log(previousValue) / logIntervalBase;
                    double step = (value - previousValue) / intervalCoeff;
                    int isub = (int)intervalCoeff;
                    
                    for (int j = 1; j < isub; j++)
                    {
                        double oldPreviousLogValue = previousLogValue;

                        double newValue = step * j + previousValue;
                        previousLogValue = Math.Log(newValue) / logIntervalBase;
                        
                        if (previousLogValue - oldPreviousLogValue >= Resolution)
                        {
                            if (newValue >= minValue && newValue <= maxValue)
                            {
                                AddValueToListLogScale(table, list, newValue);
                            }
                        }
                    }
                }
            }

            if (value >= minValue && value <= maxValue)
            {
                AddValueToListLogScale(table, list, value);
            }

            if (!double.IsNaN(irregularTo))
            {
                AddValueToListLogScale(table, list, irregularTo);
            }
        }
        #endregion


        #region ' decorator-specific, radial scale '

        /// <summary>
        /// Spaces ticks by arc length along a radial scale whose radius changes linearly from
        /// startRadius at newMinValue to endRadius at newMaxValue. currentMinValue and
        /// currentMaxValue bound the window to fill, and the sign of interval picks counting up or
        /// down. Results go straight into list without duplicate checks.
        /// </summary>
        internal void CollectRangeTicks(
            List<double> list, 
            double currentMinValue,
            double currentMaxValue,
            double newMinValue,
            double newMaxValue,
            double startRadius,
            double endRadius,
            double interval,
            double sweepAngle)
        {
            // Nothing to do when the window and the drawn range are disjoint.
            if (currentMaxValue < newMinValue || currentMinValue > newMaxValue)
            {
                return;
            }

            double minScaleValue = Owner.Minimum;
            double maxScaleValue = Owner.Maximum;
            // Scale bounds are ordered so GetFraction below receives the smaller bound first even
            // for a reversed scale.
            if (minScaleValue > maxScaleValue)
            {
                GaugeUtils.Swap(ref minScaleValue, ref maxScaleValue);
            }

            double irregularFrom = double.NaN;
            double irregularTo = double.NaN;

            bool logarithmic = false;

            if (Owner.IsLogarithmic)
            {
                double logBase = Math.Log(Owner.LogarithmicBase);

                // check both directions
                if (interval > 0)
                {
                    // Irregular endpoints are decided on raw values before the log conversion.
                    // Counting up, From is settled first, so an early exit from the To check can
                    // include it.
                    if (ShowIrregularFrom && currentMinValue >= newMinValue)
                    {
                        irregularFrom = currentMinValue;
                        currentMinValue = CorrectValueWidthLogScale(currentMinValue, logBase);
                        if (currentMinValue > newMaxValue || currentMinValue > currentMaxValue)
                        {
                            list.Add(irregularFrom);
                            return;
                        }
                    }

                    if (ShowIrregularTo && currentMaxValue <= newMaxValue)
                    {
                        irregularTo = currentMaxValue;
                        currentMaxValue = CorrectValueWidthLogScaleReverse(currentMaxValue, logBase);
                        if (currentMaxValue < newMinValue || currentMaxValue < currentMinValue)
                        {
                            if (!double.IsNaN(irregularFrom))
                            {
                                list.Add(irregularFrom);
                            }
                            list.Add(irregularTo);
                            return;
                        }
                    }
                }
                else
                {
                    // Counting down, To is settled first, matching the order in which the downward
                    // walk appends.
                    if (ShowIrregularTo && currentMaxValue <= newMaxValue)
                    {
                        irregularTo = currentMaxValue;
                        currentMaxValue = CorrectValueWidthLogScaleReverse(currentMaxValue, logBase);
                        if (currentMaxValue < newMinValue || currentMaxValue < currentMinValue)
                        {
                            list.Add(irregularTo);
                            return;
                        }
                    }

                    if (ShowIrregularFrom && currentMinValue >= newMinValue)
                    {
                        irregularFrom = currentMinValue;
                        currentMinValue = CorrectValueWidthLogScale(currentMinValue, logBase);
                        if (currentMinValue > newMaxValue || currentMinValue > currentMaxValue)
                        {
                            list.Add(irregularFrom);
                            if (!double.IsNaN(irregularTo))
                            {
                                list.Add(irregularTo);
                            }
                            return;
                        }
                    }
                }

                // From here on all bounds are natural logarithms, so the arc walks are linear in
                // log value, and logarithmic tells them to exponentiate each result.
                minScaleValue = Math.Log(minScaleValue);
                maxScaleValue = Math.Log(maxScaleValue);
                currentMinValue = Math.Log(currentMinValue);
                currentMaxValue = Math.Log(currentMaxValue);
                newMinValue = Math.Log(newMinValue);
                newMaxValue = Math.Log(newMaxValue);
                logarithmic = true;
            }
            else
            {
                // Linear scales use a tolerance relative to the window for the irregular step
                // widths.
                double corrValue = CorrectValue(currentMinValue, currentMaxValue);

                if (interval > 0)
                {
                    if (ShowIrregularFrom && currentMinValue >= newMinValue)
                    {
                        irregularFrom = currentMinValue;
                        currentMinValue = currentMinValue + CorrectValueWidth(corrValue);
                        if (currentMinValue > newMaxValue || currentMinValue > currentMaxValue)
                        {
                            list.Add(irregularFrom);
                            return;
                        }
                    }

                    if (ShowIrregularTo && currentMaxValue <= newMaxValue)
                    {
                        irregularTo = currentMaxValue;
                        currentMaxValue = currentMaxValue - CorrectValueWidth(corrValue);
                        if (currentMaxValue < newMinValue || currentMaxValue < currentMinValue)
                        {
                            if (!double.IsNaN(irregularFrom))
                            {
                                list.Add(irregularFrom);
                            }
                            list.Add(irregularTo);
                            return;
                        }
                    }
                }
                else
                {
                    if (ShowIrregularTo && currentMaxValue <= newMaxValue)
                    {
                        irregularTo = currentMaxValue;
                        currentMaxValue = currentMaxValue - CorrectValueWidth(corrValue);
                        if (currentMaxValue < newMinValue || currentMaxValue < currentMinValue)
                        {
                            list.Add(irregularTo);
                            return;
                        }
                    }

                    if (ShowIrregularFrom && currentMinValue >= newMinValue)
                    {
                        irregularFrom = currentMinValue;
                        currentMinValue = currentMinValue + CorrectValueWidth(corrValue);
                        if (currentMinValue > newMaxValue || currentMinValue > currentMaxValue)
                        {
                            list.Add(irregularFrom);
                            if (!double.IsNaN(irregularTo))
                            {
                                list.Add(irregularTo);
                            }
                            return;
                        }
                    }
                }
            }

            double radiusPerValue = 0;

            // A single-point range has no arc and no radius slope.
            if (newMinValue == newMaxValue)
            {
                sweepAngle = 0;
            }
            else
            {
                sweepAngle = Math.Abs(sweepAngle);
                // Converts the sweep into angle per value unit: the sweep times the part of the
                // scale the range covers, divided by the range length. A 270 sweep over a range
                // covering half the scale and 50 units long gives 2.7 per unit.
                sweepAngle = sweepAngle * (Owner.GetFraction(newMaxValue, minScaleValue, maxScaleValue) - Owner.GetFraction(newMinValue, minScaleValue, maxScaleValue)) 
                    / (newMaxValue - newMinValue);

                // Radius change per value unit; 0 when both radii are equal, which selects the
                // simpler inverse in the walks.
                radiusPerValue = (endRadius - startRadius) / (newMaxValue - newMinValue);
            }

            // With no angle to walk, at most one endpoint of the range is emitted, converted back
            // from log if needed.
            if (sweepAngle == 0)
            {
                if (interval > 0)
                {
                    if (currentMinValue <= newMinValue)
                    {
                        if (logarithmic)
                        {
                            newMinValue = Math.Exp(newMinValue);
                        }

                        list.Add(newMinValue);
                        return;
                    }
                }
                else
                {
                    if (currentMaxValue >= newMaxValue)
                    {
                        if (logarithmic)
                        {
                            newMaxValue = Math.Exp(newMaxValue);
                        }
                        list.Add(newMaxValue);
                    }
                }    
                return;
            }

            // Only the sign of interval picks the walk; the downward one receives its magnitude.
            if (interval > 0)
            {
                EnumerateCoordinatesLogScaleWithInterval(
                    list,
                    logarithmic,
                    currentMinValue,
                    currentMaxValue,
                    newMinValue,
                    newMaxValue,
                    startRadius,
                    endRadius,
                    interval,
                    sweepAngle,
                    radiusPerValue,
                    irregularFrom,
                    irregularTo);

                return;
            }

            EnumerateCoordinatesLogScaleNoInterval(
                list,
                logarithmic,
                currentMinValue,
                currentMaxValue,
                newMinValue,
                newMaxValue,
                startRadius,
                endRadius,
                System.Math.Abs(interval),
                sweepAngle,
                radiusPerValue,
                irregularFrom,
                irregularTo);
        }

        // enumerate values spaced by arc length, counting up from the minimum
        private void EnumerateCoordinatesLogScaleWithInterval(List<double> coordinates, bool isLog, double currentMinValue, double currentMaxValue, 
            double newMinValue, double newMaxValue, double startRadius, double endRadius, double interval, 
            double anglePerValue, double radiusPerValue, double irregularFrom, double irregularTo)
        {
            // half a degree in radians
            double halfDegree = 0.008726646259971648;

            // Arc length from newMinValue to a value x is the mean of the start radius and the
            // radius at x, times the angle in radians: (startRadius + r(x))·angle·π/360. n1 and n2
            // are that length at the window bounds.
            double angle1 = (currentMinValue - newMinValue) * anglePerValue;
            double radius1 = (currentMinValue - newMinValue) * radiusPerValue + startRadius;
            double n1 = (startRadius + radius1) * angle1 * halfDegree;

            double angle2 = (currentMaxValue - newMinValue) * anglePerValue;
            double radius2 = (currentMaxValue - newMinValue) * radiusPerValue + startRadius;
            double n2 = (startRadius + radius2) * angle2 * halfDegree;

            double n3 = 0;
            // Ticks sit at whole multiples of interval along the arc from newMinValue; when the
            // window starts later, the walk begins at the first multiple at or beyond n1, e.g. n1
            // 7.3 with interval 2 starts at 8.
            if (newMinValue < currentMinValue)
            {
                n3 = Math.Ceiling(n1 / interval) * interval;
            }

            // n4 is the arc length of the whole range
            double n4 = (startRadius + endRadius) * (newMaxValue - newMinValue) * anglePerValue * halfDegree;
            // Never walk past the end of the drawn range.
            if (n4 < n2)
            {
                n2 = n4;
            }

            double correction = 0;
            double n1corr = 0;
            double constantTerm = 0;
            if (radiusPerValue == 0)
            {
                // Constant radius: arc length is startRadius times the angle in radians, so value
                // = newMinValue + length / (startRadius·π/180·anglePerValue), and correction holds
                // that reciprocal.
                correction = 1 / (startRadius * 0.017453292519943295 * anglePerValue);
            }
            else
            {
                // With a varying radius, arc length is quadratic in value: a x² + b x + c. Here a
                // is correction, n1corr is -b, and constantTerm is c, all written in terms of newMinValue.
                correction = anglePerValue * radiusPerValue * halfDegree;
                constantTerm = newMinValue * radiusPerValue - startRadius;
                n1corr = constantTerm * anglePerValue * 0.017453292519943295;
                constantTerm = (constantTerm - startRadius) * newMinValue * anglePerValue * halfDegree;
            }

            if (!double.IsNaN(irregularFrom))
            {
                // The irregular From endpoint goes first, then the arc ticks in increasing order.
                coordinates.Add(irregularFrom);
            }

            // Half a relative tolerance on n2 lets a tick that lands on the end by round-off still
            // be emitted.
            n2 = n2 + CorrectValue(n3, n2) * 0.5;

            while (n3 <= n2)
            {
                double value;
                if (radiusPerValue == 0)
                {
                    value = n3 * correction + newMinValue;
                }
                else
                {
                    // The larger root of correction·x² − n1corr·x + constantTerm = n3, i.e. the
                    // value whose arc length from newMinValue is n3.
                    value = (n1corr + System.Math.Sqrt(n1corr * n1corr - (constantTerm - n3) * correction * 4.0)) * 0.5 / correction;
                }

                if (isLog)
                {
                    // Undo the natural-log mapping applied by the caller.
                    value = Math.Exp(value);
                }

                coordinates.Add(value);

                n3 = n3 + interval;
            }

            if (!double.IsNaN(irregularTo))
            {
                // The irregular To endpoint is appended last, after the largest arc tick.
                coordinates.Add(irregularTo);
            }
        }

        // enumerate values spaced by arc length, counting down from the maximum
        private void EnumerateCoordinatesLogScaleNoInterval(List<double> coordinates, bool isLog, double currentMinValue, double currentMaxValue, 
            double newMinValue, double newMaxValue, double startRadius, double endRadius, double intervalValue, 
            double anglePerValue, double radiusPerValue, double irregularFrom, double irregularTo)
        {
            // half a degree in radians
            double halfDegree = 0.008726646259971648;

            // Same arc-length model as the upward walk, but ticks are whole multiples of
            // intervalValue measured back from the arc end at newMaxValue.
            double angle1 = (currentMinValue - newMinValue) * anglePerValue;
            double radius1 = (currentMinValue - newMinValue) * radiusPerValue + startRadius;
            double n1 = (startRadius + radius1) * angle1 * halfDegree;

            double angle2 = (currentMaxValue - newMinValue) * anglePerValue;
            double radius2 = (currentMaxValue - newMinValue) * radiusPerValue + startRadius;
            double n2 = (startRadius + radius2) * angle2 * halfDegree;

            // n3 starts at the full arc length of the range, which falls exactly on newMaxValue.
            double n3 = (startRadius + endRadius) * (newMaxValue - newMinValue) * anglePerValue * halfDegree;

            if (newMaxValue > currentMaxValue)
            {
                // When the window ends before newMaxValue, step back to the last multiple at or
                // below n2: total 20, n2 13.5 and step 3 give 20 − ceil(2.17)·3 = 11.
                n3 = n3 - Math.Ceiling((n3 - n2) / intervalValue) * intervalValue;
            }

            if (n1 < 0)
            {
                // A window starting before the drawn range is clamped to its start.
                n1 = 0;
            }

            double correction = 0;
            double n1corr = 0;
            double constantTerm = 0;
            if (radiusPerValue == 0)
            {
                correction = 1 / (startRadius * 0.017453292519943295 * anglePerValue);
            }
            else
            {
                correction = anglePerValue * radiusPerValue * halfDegree;
                constantTerm = newMinValue * radiusPerValue - startRadius;
                n1corr = constantTerm * anglePerValue * 0.017453292519943295;
                constantTerm = (constantTerm - startRadius) * newMinValue * anglePerValue * halfDegree;
            }

            if (!double.IsNaN(irregularTo))
            {
                // Entries go in descending order: To, then the ticks from the top down, then From;
                // the reverse at the end makes them ascending.
                coordinates.Add(irregularTo);
            }

            // Lowering n1 by half a tolerance keeps a tick that lands exactly on the window start.
            n1 = n1 - CorrectValue(n1, n3) * 0.5;

            while (n3 >= n1)
            {
                double value;
                if (radiusPerValue == 0)
                {
                    value = n3 * correction + newMinValue;
                }
                else
                {
                    value = (n1corr + Math.Sqrt(n1corr * n1corr - (constantTerm - n3) * correction * 4)) * 0.5 / correction;
                }
                if (isLog)
                {
                    value = System.Math.Exp(value);
                }
                coordinates.Add(value);

                n3 = n3 - intervalValue;
            }

            if (!double.IsNaN(irregularFrom))
            {
                coordinates.Add(irregularFrom);
            }
            // List.Reverse flips the entire list, including any entries present before this call.
            coordinates.Reverse();
        }
        #endregion



        #region ' decorator-specific, linear scale '
        /// <summary>
        /// Straight-scale counterpart of CollectRangeTicks: interval is a distance along a scale of
        /// the given length, which may be slanted by the change from startOffset to endOffset, and
        /// ticks map back to values through a constant length per value unit.
        /// </summary>
        internal void CollectRangeTicksScaled(
            List<double> list,
            double currentMinValue,
            double currentMaxValue,
            double newMinValue,
            double newMaxValue,
            double startOffset,
            double endOffset,
            double interval,
            double length)
        {
            if (currentMaxValue < newMinValue || currentMinValue > newMaxValue)
            {
                return;
            }

            double minScaleValue = Owner.Minimum;
            double maxScaleValue = Owner.Maximum;

            if (minScaleValue > maxScaleValue)
            {
                GaugeUtils.Swap(ref minScaleValue, ref maxScaleValue);
            }

            double irregularFrom = double.NaN;
            double irregularTo = double.NaN;

            bool logarithmic = false;

            // Irregular endpoint handling matches CollectRangeTicks: decided on raw values,
            // ordered by walk direction, then all bounds switched to natural logarithms.
            if (Owner.IsLogarithmic)
            {
                double logBase = Math.Log(Owner.LogarithmicBase);

                // counting up
                if (interval > 0)
                {
                    if (ShowIrregularFrom && currentMinValue >= newMinValue)
                    {
                        irregularFrom = currentMinValue;
                        currentMinValue = CorrectValueWidthLogScale(currentMinValue, logBase);
                        if (currentMinValue > newMaxValue || currentMinValue > currentMaxValue)
                        {
                            list.Add(irregularFrom);
                            return;
                        }
                    }

                    if (ShowIrregularTo && currentMaxValue <= newMaxValue)
                    {
                        irregularTo = currentMaxValue;
                        currentMaxValue = CorrectValueWidthLogScaleReverse(currentMaxValue, logBase);
                        if (currentMaxValue < newMinValue || currentMaxValue < currentMinValue)
                        {
                            if (!double.IsNaN(irregularFrom))
                            {
                                list.Add(irregularFrom);
                            }

                            list.Add(irregularTo);
                            return;
                        }
                    }
                }
                else
                {
                    // counting down
                    if (ShowIrregularTo && currentMaxValue <= newMaxValue)
                    {
                        irregularTo = currentMaxValue;
                        currentMaxValue = CorrectValueWidthLogScaleReverse(currentMaxValue, logBase);
                        if (currentMaxValue < newMinValue || currentMaxValue < currentMinValue)
                        {
                            list.Add(irregularTo);
                            return;
                        }
                    }

                    if (ShowIrregularFrom && currentMinValue >= newMinValue)
                    {
                        irregularFrom = currentMinValue;
                        currentMinValue = CorrectValueWidthLogScale(currentMinValue, logBase);
                        if (currentMinValue > newMaxValue || currentMinValue > currentMaxValue)
                        {
                            list.Add(irregularFrom);
                            if (!double.IsNaN(irregularTo))
                            {
                                list.Add(irregularTo);
                            }
                            return;
                        }
                    }
                }

                minScaleValue = Math.Log(minScaleValue);
                maxScaleValue = Math.Log(maxScaleValue);
                currentMinValue = Math.Log(currentMinValue);
                currentMaxValue = Math.Log(currentMaxValue);
                newMinValue = Math.Log(newMinValue);
                newMaxValue = Math.Log(newMaxValue);

                logarithmic = true;
            }
            else
            {
                double correctValue = CorrectValue(currentMinValue, currentMaxValue);

                // counting up
                if (interval > 0)
                {
                    if (ShowIrregularFrom && currentMinValue >= newMinValue)
                    {
                        irregularFrom = currentMinValue;
                        currentMinValue = currentMinValue + CorrectValueWidth(correctValue);
                        if (currentMinValue > newMaxValue || currentMinValue > currentMaxValue)
                        {
                            list.Add(irregularFrom);
                            return;
                        }
                    }

                    if (ShowIrregularTo && currentMaxValue <= newMaxValue)
                    {
                        irregularTo = currentMaxValue;
                        currentMaxValue = currentMaxValue - CorrectValueWidth(correctValue);
                        if (currentMaxValue < newMinValue || currentMaxValue < currentMinValue)
                        {
                            if (!double.IsNaN(irregularFrom))
                            {
                                list.Add(irregularFrom);
                            }

                            list.Add(irregularTo);
                            return;
                        }
                    }
                }
                else
                {
                    // counting down
                    if (ShowIrregularTo && currentMaxValue <= newMaxValue)
                    {
                        irregularTo = currentMaxValue;
                        currentMaxValue = currentMaxValue - CorrectValueWidth(correctValue);
                        if (currentMaxValue < newMinValue || currentMaxValue < currentMinValue)
                        {
                            list.Add(irregularTo);
                            return;
                        }
                    }

                    if (ShowIrregularFrom && currentMinValue >= newMinValue)
                    {
                        irregularFrom = currentMinValue;
                        currentMinValue = currentMinValue + CorrectValueWidth(correctValue);
                        if (currentMinValue > newMaxValue || currentMinValue > currentMaxValue)
                        {
                            list.Add(irregularFrom);
                            if (!double.IsNaN(irregularTo))
                            {
                                list.Add(irregularTo);
                            }

                            return;
                        }
                    }
                }
            }

            // Only the magnitude of length matters.
            length = Math.Abs(length);

            if (startOffset != endOffset)
            {
                // Axis length covered by the range, from the scale fractions of its two ends.
                double scaleLength = (Owner.GetFraction(newMaxValue, minScaleValue, maxScaleValue) - Owner.GetFraction(newMinValue, minScaleValue, maxScaleValue)) * length;
                if (scaleLength > 0.00000000001)
                {
                    // The interval is measured along the slanted line, so it is scaled to its
                    // projection on the axis: an axis length of 4 with an offset change of 3 gives
                    // a slanted length of 5, so the interval shrinks by 0.8; its sign is kept.
                    interval = interval * scaleLength / Math.Sqrt(((endOffset - startOffset) * (endOffset - startOffset) + scaleLength * scaleLength));
                }
            }

            double width = 0;

            if (minScaleValue != maxScaleValue)
            {
                // Drawing units per value unit over the whole scale; it stays 0 for a zero length
                // or equal scale bounds.
                width = length / (maxScaleValue - minScaleValue);
            }

            // With no length to walk, at most one endpoint of the range is emitted, converted back
            // from log if needed.
            if (width == 0)
            {
                if (interval > 0)
                {
                    if (currentMinValue <= newMinValue)
                    {
                        if (logarithmic)
                        {
                            newMinValue = Math.Exp(newMinValue);
                        }

                        list.Add(newMinValue);
                        return;
                    }
                }
                else
                {
                    if (currentMaxValue >= newMaxValue)
                    {
                        if (logarithmic)
                        {
                            newMaxValue = Math.Exp(newMaxValue);
                        }

                        list.Add(newMaxValue);
                    }
                }

                return;
            }

            // As in CollectRangeTicks, the sign of interval picks the direction and the downward
            // walk receives its magnitude.
            if (interval > 0)
            {
                AddValueCoordinatesLogScaleWithInterval(
                    list,
                    logarithmic,
                    currentMinValue,
                    currentMaxValue,
                    newMinValue,
                    newMaxValue,
                    width,
                    interval,
                    minScaleValue,
                    irregularFrom,
                    irregularTo);

                return;
            }

            AddValueCoordinatesLogScaleIntervalIsZero(
                list,
                logarithmic,
                currentMinValue,
                currentMaxValue,
                newMinValue,
                newMaxValue,
                System.Math.Abs(interval),
                width,
                minScaleValue,
                irregularFrom,
                irregularTo);
        }

        // counting up from the minimum
        private void AddValueCoordinatesLogScaleWithInterval(
            List<double> list,
            bool isLog,
            double currentMinValue,
            double currentMaxValue,
            double newMinValue,
            double newMaxValue,
            double width,
            double intervalValue,
            double minValue,
            double irregularFrom,
            double irregularTo)
        {
            // Positions are (value − minValue)·width along the scale, where minValue is the scale
            // minimum; ticks are whole multiples of intervalValue from the position of
            // newMinValue.
            double n1 = (currentMinValue - minValue) * width;
            double n2 = (currentMaxValue - minValue) * width;
            double n3 = (newMinValue - minValue) * width;

            if (newMinValue < currentMinValue)
            {
                // Advance to the first multiple at or beyond the window start: width 2, scale
                // minimum 0, newMinValue 0, currentMinValue 7 and interval 5 give n1 14 and a
                // start at 15, i.e. value 7.5.
                n3 = n3 + Math.Ceiling((n1 - n3) / intervalValue) * intervalValue;
            }

            double n4 = (newMaxValue - minValue) * width;

            // Never walk past the position of newMaxValue.
            if (n4 < n2)
            {
                n2 = n4;
            }

            if (!double.IsNaN(irregularFrom))
            {
                list.Add(irregularFrom);
            }

            // Half a relative tolerance on n2 lets a tick that lands on the end by round-off still
            // be emitted.
            n2 = n2 + CorrectValue(n3, n2) * 0.5;

            while (n3 <= n2)
            {
                // Position back to value, exponentiated when the caller mapped the bounds to
                // logarithms.
                double n5 = n3 / width + minValue;
                if (isLog)
                {
                    n5 = Math.Exp(n5);
                }
                list.Add(n5);

                n3 = n3 + intervalValue;
            }

            if (!double.IsNaN(irregularTo))
            {
                list.Add(irregularTo);
            }
        }

        // counting down from the maximum
        private void AddValueCoordinatesLogScaleIntervalIsZero(
            List<double> list,
            bool isLog,
            double currentMinValue,
            double currentMaxValue,
            double newMinValue,
            double newMaxValue,
            double intervalValue,
            double width,
            double minValue,
            double irregularFrom,
            double irregularTo)
        {
            // Downward counterpart: ticks are whole multiples of intervalValue below the position
            // of newMaxValue, appended from the top and reversed at the end into ascending order.
            double n1 = (currentMinValue - minValue) * width;
            double n2 = (currentMaxValue - minValue) * width;
            double n3 = (newMaxValue - minValue) * width;

            if (newMaxValue > currentMaxValue)
            {
                // Step back to the last multiple at or below the window end.
                n3 = n3 - Math.Ceiling((n3 - n2) / intervalValue) * intervalValue;
            }

            double n4 = (newMinValue - minValue) * width;

            if (n4 > n1)
            {
                // The window cannot start before the position of newMinValue.
                n1 = n4;
            }

            if (!double.IsNaN(irregularTo))
            {
                list.Add(irregularTo);
            }

            // Lowering n1 by half a tolerance keeps a tick that lands exactly on the window start.
            n1 = n1 - CorrectValue(n1, n3) * 0.5;

            while (n3 >= n1)
            {
                double n5 = n3 / width + minValue;
                if (isLog)
                {
                    n5 = System.Math.Exp(n5);
                }

                list.Add(n5);

                n3 = n3 - intervalValue;
            }

            if (!double.IsNaN(irregularFrom))
                list.Add(irregularFrom);
            // Reverse flips the whole list, including entries it held before this call, so the To
            // endpoint ends up last.
            list.Reverse();
        }
        #endregion
    }
}
