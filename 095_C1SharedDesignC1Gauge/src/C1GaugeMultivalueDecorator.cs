/*
 * An abstract gauge decorator that spans a range of values instead of one. It keeps explicit
 * from/to bounds, pointer indices those bounds can follow, a separate scale range, and a second
 * location. NaN (or -1 for indices) marks a value as unset. The properties redraw when changed,
 * the XML methods read and write each value with NaN or -1 as its default, and CopySettingsFrom
 * clones them. PrepareFromTo turns the unset values into concrete, ordered numbers using the
 * owner's range and pointers, and GetLocations does the same for the two locations, scaled by a
 * factor.
 */
using System.ComponentModel;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
    abstract class C1GaugeMultivalueDecorator : C1GaugeDecorator
    {
        /// <summary>
        /// Each field starts unset; PrepareFromTo and GetLocations fill in the real values when
        /// drawing, not here.
        /// </summary>
        double _from = double.NaN;
        double _to = double.NaN;
        double _scaleFrom = double.NaN;
        double _scaleTo = double.NaN;
        double _location2 = double.NaN;
        int _fromPointerIndex = -1;
        int _toPointerIndex = -1;

        #region XmlSerialization
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            Location2 = XmlUtil.Read(node, "location2", Double.NaN);
            From = XmlUtil.Read(node, "from", Double.NaN);
            To = XmlUtil.Read(node, "to", Double.NaN);
            FromPointerIndex = XmlUtil.Read(node, "fromPointerIndex", -1);
            ToPointerIndex = XmlUtil.Read(node, "toPointerIndex", -1);
            ScaleFrom = XmlUtil.Read(node, "scaleFrom", Double.NaN);
            ScaleTo = XmlUtil.Read(node, "scaleTo", Double.NaN);
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            XmlUtil.Write(writer, "location2", Location2, Double.NaN);
            XmlUtil.Write(writer, "from", From, Double.NaN);
            XmlUtil.Write(writer, "to", To, Double.NaN);
            XmlUtil.Write(writer, "fromPointerIndex", FromPointerIndex, -1);
            XmlUtil.Write(writer, "toPointerIndex", ToPointerIndex, -1);
            XmlUtil.Write(writer, "scaleFrom", ScaleFrom, Double.NaN);
            XmlUtil.Write(writer, "scaleTo", ScaleTo, Double.NaN);
        }

        /// <summary>
        /// Only location2 counts as view state; the from/to bounds, pointer indices and scale range
        /// stay with the full attributes.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);
            Location2 = XmlUtil.Read(node, "location2", Double.NaN);
        }

        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);
            XmlUtil.Write(writer, "location2", Location2, Double.NaN);
        }
        #endregion

        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            base.CopySettingsFrom(d);
            // The cast throws if d is not a multivalue decorator. Assigning the fields directly
            // copies the values without a Redraw for each one.
            C1GaugeMultivalueDecorator md = (C1GaugeMultivalueDecorator)d;
            _location2 = md._location2;
            _from = md._from;
            _to = md._to;
            _fromPointerIndex = md._fromPointerIndex;
            _toPointerIndex = md._toPointerIndex;
            _scaleFrom = md._scaleFrom;
            _scaleTo = md._scaleTo;
        }

        #region Properties
        [DefaultValue(Double.NaN)]
        public double From
        {
            get
            {
                return _from;
            }
            set
            {
                // NaN != NaN is true, so assigning NaN to an already-NaN value still calls Redraw;
                // Location2 compares with Equals instead.
                if (_from != value)
                {
                    _from = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(Double.NaN)]
        public double To
        {
            get
            {
                return _to;
            }
            set
            {
                if (_to != value)
                {
                    _to = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(-1)]
        public int FromPointerIndex
        {
            get
            {
                return _fromPointerIndex;
            }
            set
            {
                if (_fromPointerIndex != value)
                {
                    _fromPointerIndex = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(-1)]
        public int ToPointerIndex
        {
            get
            {
                return _toPointerIndex;
            }
            set
            {
                if (_toPointerIndex != value)
                {
                    _toPointerIndex = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(Double.NaN)]
        public double ScaleFrom
        {
            get
            {
                return _scaleFrom;
            }
            set
            {
                if (_scaleFrom != value)
                {
                    _scaleFrom = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(Double.NaN)]
        public double ScaleTo
        {
            get
            {
                return _scaleTo;
            }
            set
            {
                if (_scaleTo != value)
                {
                    _scaleTo = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(Double.NaN)]
        public double Location2
        {
            get
            {
                return _location2;
            }
            set
            {
                // Equals treats NaN as equal to NaN, so assigning NaN again does not redraw.
                if (!_location2.Equals(value))
                {
                    _location2 = value;
                    Redraw();
                }
            }
        }

        #endregion

        /// <summary>
        /// The decorator counts as bound when a bound is taken from a pointer. An explicit From or
        /// To overrides its pointer index, so the index only matters while the value is NaN.
        /// </summary>
        internal override bool IsBound()
        {
            if (FromPointerIndex >= 0 && double.IsNaN(From))
            {
                return true;
            }
            if (ToPointerIndex >= 0 && double.IsNaN(To))
            {
                return true;
            }
            return base.IsBound();
        }

        /// <summary>
        /// Returns false when a bound follows a pointer whose value is NaN; otherwise from ≤ to,
        /// clamped to the owner's range. Example: Minimum 0, Maximum 100, From 80, To NaN with
        /// ToPointerIndex -1 gives from 80, to 100. If From is 120 and To is 20, they swap to
        /// 20..120, and to is then clamped to 100.
        /// </summary>
        internal bool PrepareFromTo(out double from, out double to, out double scaleFrom, out double scaleTo)
        {
            double min = Owner.Minimum;
            double max = Owner.Maximum;
            // The owner's range may be reversed; it is ordered first so that the defaults and
            // clamping below use the real lower and upper ends.
            if (min > max) GaugeUtil.Swap(ref min, ref max);
            from = From;
            to = To;
            scaleFrom = ScaleFrom;
            scaleTo = ScaleTo;
            if (double.IsNaN(from))
            {
                if (FromPointerIndex < 0) from = min;
                else
                {
                    from = Owner.GetPointerValue(FromPointerIndex, false);
                    if (double.IsNaN(from)) return false;
                }
            }
            if (double.IsNaN(to))
            {
                if (ToPointerIndex < 0) to = max;
                else
                {
                    to = Owner.GetPointerValue(ToPointerIndex, false);
                    if (double.IsNaN(to)) return false;
                }
            }
            if (from > to) GaugeUtil.Swap(ref from, ref to);
            if (from < min) from = min;
            if (to > max) to = max;
            // An unset scale range follows the already clamped from/to range.
            if (double.IsNaN(scaleFrom)) scaleFrom = from;
            if (double.IsNaN(scaleTo)) scaleTo = to;
            if (scaleFrom > scaleTo) GaugeUtil.Swap(ref scaleFrom, ref scaleTo);
            // On a logarithmic scale, a non-positive scale end is replaced by the range minimum.
            // This happens after the swap, so the two ends are not reordered again.
            if (Owner.IsLogarithmic)
            {
                if (scaleFrom <= 0) scaleFrom = min;
                if (scaleTo <= 0) scaleTo = min;
            }

            return true;
        }

        /// <summary>
        /// Location falls back to DefaultLocation, and Location2 falls back to that start, so an
        /// unset Location2 gives a constant location. Example: Location 0.4, Location2 NaN and k 2
        /// give start and end both equal to 0.8.
        /// </summary>
        internal void GetLocations(out double startLocation, out double endLocation, double k)
        {
            startLocation = Location;
            if (double.IsNaN(startLocation)) startLocation = DefaultLocation;
            endLocation = Location2;
            if (double.IsNaN(endLocation)) endLocation = startLocation;
            startLocation *= k;
            endLocation *= k;
        }
    }

}
