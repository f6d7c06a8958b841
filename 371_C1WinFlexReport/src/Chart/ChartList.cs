using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a collection of <see cref="ChartUnboundDataSeries"/> objects.
    /// </summary>
    public class ChartUnboundDataSeriesCollection : ChartObjectCollection<ChartUnboundDataSeries>
    {
        private readonly Chart2DData _parent;
        private bool _onSerializeAdd;

        internal ChartUnboundDataSeriesCollection(Chart2DData parent)
        {
            _parent = parent;
        }

        internal Chart2DData Parent
        {
            get { return _parent; }
        }

        private void InitSeries(ChartUnboundDataSeries series)
        {
            // While a report definition is being loaded, the label is left as read, even if null,
            // so a missing label is never replaced by a generated one.
            if (_onSerializeAdd)
                return;
            if (series.Label == null)
                series.Label = GetUniqueName();
        }

        private string GetUniqueName()
        {
            // Collisions are checked by string hash code, not by the label itself, so a distinct
            // label whose hash matches "SeriesN" also makes that name count as taken; the only
            // cost is skipping to a higher number.
            List<int> usedNames = this.Where(series=>series.Label!=null).Select(series=>series.Label.GetHashCode()).ToList();
            int i = 0;
            // Always ends: the used set is finite, so some "SeriesN" is free. With labels
            // "Series0" and "Series1" already present this returns "Series2".
            while (true)
            {
                string name = "Series" + i.ToString();
                if (!usedNames.Contains(name.GetHashCode()))
                    return name;
                i++;
            }
        }

        internal override void SerializeAdd(object obj)
        {
            // The flag must be raised before InternalAdd, because the insert callback calls
            // InitSeries during that add; it is lowered afterwards so that later adds get names
            // again.
            _onSerializeAdd = true;

            ChartUnboundDataSeries series = (ChartUnboundDataSeries)obj;
            InternalAdd(series);

            _onSerializeAdd = false;
        }

        internal override void OnInsertComplete(int index, ChartUnboundDataSeries series)
        {
            // A series can belong to one collection only; it has to be removed from its current
            // owner before it is added here.
            if (series.Parent != null)
                throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "Series"));

            base.OnInsertComplete(index, series);
            // Parent is set before InitSeries, and setting it also gives the data label style its
            // base from the owning chart's default label style.
            series.Parent = this;

            InitSeries(series);
        }

        internal override void OnRemoveComplete(int index, ChartUnboundDataSeries series)
        {
            base.OnRemoveComplete(index, series);

            series.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();

            // The loop runs after base.OnClear, so it relies on the items still being enumerable
            // at that point to detach each series.
            foreach (ChartUnboundDataSeries series in this)
                series.Parent = null;
        }

        /// <summary>
        /// Appends a <see cref="ChartUnboundDataSeries"/> object to the end of this collection.
        /// </summary>
        /// <param name="series">The object to be added to the end of the collection. The value can't be null.</param>
        public void Add(ChartUnboundDataSeries series)
        {
            InternalAdd(series);
        }

        /// <summary>
        /// Creates a new <see cref="ChartUnboundDataSeries"/> object and appends it to the end of this collection.
        /// </summary>
        public ChartUnboundDataSeries AddNewSeries()
        {
            ChartUnboundDataSeries series = new ChartUnboundDataSeries();
            this.Add(series);
            return series;
        }

        /// <summary>
        /// Removes the <see cref="ChartUnboundDataSeries"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the object to remove.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/>is less than zero, or is greater than <see cref="ChartObjectCollection{T}.Count"/></exception>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the first occurrence of a specific <see cref="ChartUnboundDataSeries"/> from this collection.
        /// </summary>
        /// <param name="series">The <see cref="ChartUnboundDataSeries"/> to remove from the collection.</param>
        public void Remove(ChartUnboundDataSeries series)
        {
            // A series that is not in the collection is ignored rather than raising an error.
            int index = IndexOf(series);
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from this collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }
    }

    /// <summary>
    ///  Represents a series, using unbound data to the chart view.
    /// </summary>
    public class ChartUnboundDataSeries : ChartDataSeries
    {
        /// <summary>
        /// The string constant indicates the property name X.
        /// </summary>
        private const string c_X = "X";

        /// <summary>
        /// The string constant indicates the property name Y.
        /// </summary>
        private const string c_Y = "Y";

        /// <summary>
        /// The string constant indicates the property name Y1.
        /// </summary>
        private const string c_Y1 = "Y1";

        /// <summary>
        /// The string constant indicates the property name Y2.
        /// </summary>
        private const string c_Y2 = "Y2";

        /// <summary>
        /// The string constant indicates the property name Y3.
        /// </summary>
        private const string c_Y3 = "Y3";

        private double[] _x;
        private double[] _y;
        private double[] _y1;
        private double[] _y2;
        private double[] _y3;

        private ChartUnboundDataSeriesCollection _parent;

        internal ChartUnboundDataSeriesCollection Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;

                // Reaching the chart goes through _parent.Parent.Chart, so a non-null collection
                // needs a parent whose Chart is set. Setting null removes the base style, which
                // lets a detached series stop taking the chart's label style.
                DataLabel.Style.SetBaseStyle(_parent == null ? null : _parent.Parent.Chart.DefaultLabelStyle);
            }
        }

        /// <summary>
        /// Gets or sets the array that manages X data.
        /// </summary>
        /// <seelaso cref="Y"/>
        /// <seelaso cref="Y1"/>
        /// <seelaso cref="Y2"/>
        /// <seelaso cref="Y3"/>
        [C1Category(typeof(AttrStrings), "Data")]
        [C1Description(typeof(AttrStrings), "ChartUnboundDataSeries.X", "The array that manages X data.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double[] X
        {
            get { return _x; }
            set
            {
                // Compares references, not contents, so assigning the same array after changing
                // its elements raises no change notification.
                if (_x == value)
                    return;
                _x = value;
                OnPropertyChanged(c_X);
            }
        }

        /// <summary>
        /// A null array and an empty array are treated the same: neither is saved, and neither
        /// stops the series from counting as default.
        /// </summary>
        private bool ShouldSerializeX()
        {
            return (_x != null && _x.Length != 0);
        }

        /// <summary>
        /// Gets or sets the array that manages Y data.
        /// </summary>
        /// <seelaso cref="X"/>
        /// <seelaso cref="Y1"/>
        /// <seelaso cref="Y2"/>
        /// <seelaso cref="Y3"/>
        [C1Category(typeof(AttrStrings), "Data")]
        [C1Description(typeof(AttrStrings), "ChartUnboundDataSeries.Y", "The array that manages Y data.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double[] Y
        {
            get { return _y; }
            set
            {
                if (_y == value)
                    return;
                _y = value;
                OnPropertyChanged(c_Y);
            }
        }

        private bool ShouldSerializeY()
        {
            return (_y != null && _y.Length != 0);
        }

        /// <summary>
        /// Gets or sets the array that manages Y1 data.
        /// </summary>
        /// <seelaso cref="X"/>
        /// <seelaso cref="Y"/>
        /// <seelaso cref="Y2"/>
        /// <seelaso cref="Y3"/>
        [C1Category(typeof(AttrStrings), "Data")]
        [C1Description(typeof(AttrStrings), "ChartUnboundDataSeries.Y1", "The array that manages Y1 data.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double[] Y1
        {
            get { return _y1; }
            set
            {
                if (_y1 == value)
                    return;
                _y1 = value;
                OnPropertyChanged(c_Y1);
            }
        }

        private bool ShouldSerializeY1()
        {
            return (_y1 != null && _y1.Length != 0);
        }

        /// <summary>
        /// Gets or sets the array that manages Y2 data.
        /// </summary>
        /// <seelaso cref="X"/>
        /// <seelaso cref="Y"/>
        /// <seelaso cref="Y1"/>
        /// <seelaso cref="Y3"/>
        [C1Category(typeof(AttrStrings), "Data")]
        [C1Description(typeof(AttrStrings), "ChartUnboundDataSeries.Y2", "The array that manages Y2 data.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double[] Y2
        {
            get { return _y2; }
            set
            {
                if (_y2 == value)
                    return;
                _y2 = value;
                OnPropertyChanged(c_Y2);
            }
        }

        private bool ShouldSerializeY2()
        {
            return (_y2 != null && _y2.Length != 0);
        }

        /// <summary>
        /// Gets or sets the array that manages Y3 data.
        /// </summary>
        /// <seelaso cref="X"/>
        /// <seelaso cref="Y"/>
        /// <seelaso cref="Y1"/>
        /// <seelaso cref="Y2"/>
        [C1Category(typeof(AttrStrings), "Data")]
        [C1Description(typeof(AttrStrings), "ChartUnboundDataSeries.Y3", "The array that manages Y3 data.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double[] Y3
        {
            get { return _y3; }
            set
            {
                if (_y3 == value)
                    return;
                _y3 = value;
                OnPropertyChanged(c_Y3);
            }
        }

        private bool ShouldSerializeY3()
        {
            return (_y3 != null && _y3.Length != 0);
        }

        /// <summary>
        /// Gets the current series.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Category(typeof(AttrStrings), "Data")]
        [C1Description(typeof(AttrStrings), "ChartUnboundDataSeries.SeriesData", "Gets the current series.")]
        [TypeConverter(typeof(System.ComponentModel.TypeConverter))]
        public ChartUnboundDataSeries SeriesData
        {
            get
            {
                // Returns the series itself, giving the property grid a single data entry that
                // groups the arrays.
                return this;
            }

        }

        private bool ShouldSerializeSeriesData()
        {
            // The series counts as having data to save when any one of the five arrays is
            // non-empty.
            return ShouldSerializeX() || ShouldSerializeY() || ShouldSerializeY1() || ShouldSerializeY2() || ShouldSerializeY3();
        }

        /// <summary>
        /// Default only while the base state is default and all five arrays are null or empty.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && !ShouldSerializeX() && !ShouldSerializeY() && !ShouldSerializeY1() && !ShouldSerializeY2() && !ShouldSerializeY3();
            }
        }


        /// <summary>
        /// Obtain parent Chart2dGroup object.
        /// </summary>
        /// <returns>return Chart2dGroup object</returns>
        public Chart2DGroup GetChartGroup()
        {
            // The chain goes series, collection, Chart2DData, then that object's parent. Null is
            // returned if any link is missing or the last parent is not a Chart2DGroup.
            if (Parent == null || Parent.Parent == null || Parent.Parent.Parent == null)
                return null;
            return (Parent.Parent.Parent as Chart2DGroup);
        }

        /// <summary>
        /// Copies the properties from the specified source.
        /// </summary>
        /// <param name="source">The source object that contains the properties you want to copy.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            ChartUnboundDataSeries s = source as ChartUnboundDataSeries;
            // Base properties are already copied at this point, so a source of a different type
            // gets a partial copy and the arrays stay as they were.
            if (s == null) return;

            // Arrays are cloned so the two series never share one buffer. A null source array
            // leaves this series' array unchanged instead of clearing it.
            if (s._x != null)
                _x = (double[])s._x.Clone();
            if (s._y != null)
                _y = (double[])s._y.Clone();
            if (s._y1 != null)
                _y1 = (double[])s._y1.Clone();
            if (s._y2 != null)
                _y2 = (double[])s._y2.Clone();
            if (s._y3 != null)
                _y3 = (double[])s._y3.Clone();
        }

        /// <summary>
        /// One table is shared by every instance, since it holds only delegates that take the
        /// object as an argument.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : ChartDataSeries.PropsTable<ChartUnboundDataSeries>
        {
            /// <summary>
            /// Values are written with the "r" round-trip format, so each double reads back with
            /// the same value after a save and load.
            /// </summary>
            private const char Delim = ',';
            private const string Fmt = "r";

            public PropsTable()
            {
                // Arrays that are null or empty are not written at all. On load a missing entry
                // leaves the field as it is, so the field stays null on a new series.
                RegisterProp(c_X,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeX())
                            w.WriteString(c_X, ChartUtils.DoubleArrayToString(o._x, Delim, Fmt));
                    },
                    (r, o) => { o._x = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); }
                );
                RegisterProp(c_Y,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeY())
                            w.WriteString(c_Y, ChartUtils.DoubleArrayToString(o._y, Delim, Fmt));
                    },
                    (r, o) => { o._y = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); }
                );
                RegisterProp(c_Y1,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeY1())
                            w.WriteString(c_Y1, ChartUtils.DoubleArrayToString(o._y1, Delim, Fmt));
                    },
                    (r, o) => { o._y1 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); }
                );
                RegisterProp(c_Y2,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeY2())
                            w.WriteString(c_Y2, ChartUtils.DoubleArrayToString(o._y2, Delim, Fmt));
                    },
                    (r, o) => { o._y2 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); }
                );
                RegisterProp(c_Y3,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeY3())
                            w.WriteString(c_Y3, ChartUtils.DoubleArrayToString(o._y3, Delim, Fmt));
                    },
                    (r, o) => { o._y3 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); }
                );
            }
        }
    }
}
