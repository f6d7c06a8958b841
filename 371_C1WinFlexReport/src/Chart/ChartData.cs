// The chart model's data objects, written from their callers in 371's src/Chart and ChartField.cs (in no part):
// ChartData (the base of a chart group's data: the chart field and the group it belongs to, its props table that
// Chart3DData extends), Chart2DData (a 2D group's data: the category groups, one series per Y expression, and whether
// each record is a point or the values are aggregated per category), ChartDataSeriesCollection (a group's series) and
// ChartCategoryGroupsCollection (the category expressions).
using System;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>The base of a chart group's data.</summary>
    public abstract class ChartData : ChartObject
    {
        readonly ChartField _chart;
        readonly ChartObject _parent;

        internal ChartData(ChartField chart, ChartObject parent)
        {
            _chart = chart;
            _parent = parent;
        }

        /// <summary>Gets the chart field the data belongs to.</summary>
        internal ChartField Chart
        {
            get { return _chart; }
        }

        /// <summary>Gets the chart group that owns the data.</summary>
        internal ChartObject Parent
        {
            get { return _parent; }
        }

        /// <summary>The properties every chart data saves (none of its own yet); derived tables add theirs.</summary>
        internal class PropsTable<T> : C1PropsTable<T> where T : ChartData
        {
        }
    }

    /// <summary>The data of a 2D chart group.</summary>
    public class Chart2DData : ChartData
    {
        const string c_IsForEachRecord = "IsForEachRecord";
        const string c_CategoryGroups = "CategoryGroups";
        const string c_SeriesValues = "SeriesValues";

        readonly ChartCategoryGroupsCollection _categoryGroups = new ChartCategoryGroupsCollection();
        readonly ChartDataSeriesCollection _seriesValues;
        bool _isForEachRecord;

        internal Chart2DData(ChartField chart, Chart2DGroup parent) : base(chart, parent)
        {
            _seriesValues = new ChartDataSeriesCollection(this);
            _categoryGroups.CollectionChanged += (s, e) => OnPropertyChanged(c_CategoryGroups);
            _seriesValues.CollectionChanged += (s, e) => OnPropertyChanged(c_SeriesValues);
        }

        /// <summary>Gets the 2D group that owns the data.</summary>
        internal new Chart2DGroup Parent
        {
            get { return (Chart2DGroup)base.Parent; }
        }

        /// <summary>Gets the expressions the records are grouped by into categories (the X values).</summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartCategoryGroupsCollection CategoryGroups
        {
            get { return _categoryGroups; }
        }

        /// <summary>Gets the series: each value's expression gives the series' Y values.</summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartDataSeriesCollection SeriesValues
        {
            get { return _seriesValues; }
        }

        /// <summary>Gets or sets whether each record gives one point (true) or the values are aggregated per category.</summary>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool IsForEachRecord
        {
            get { return _isForEachRecord; }
            set
            {
                if (_isForEachRecord == value)
                    return;
                _isForEachRecord = value;
                OnPropertyChanged(c_IsForEachRecord);
            }
        }

        internal override bool IsDefault
        {
            get { return base.IsDefault && !_isForEachRecord && _categoryGroups.Count == 0 && _seriesValues.Count == 0; }
        }

        /// <summary>Copies the flag, the category expressions and the series (as new items).</summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as Chart2DData;
            if (src == null)
                return;
            _isForEachRecord = src._isForEachRecord;
            _categoryGroups.InternalClear();
            foreach (ChartDataValue g in src._categoryGroups)
            {
                var copy = new ChartDataValue();
                copy.AssignFrom(g);
                _categoryGroups.Add(copy);
            }
            _seriesValues.InternalClear();
            foreach (ChartDataSeries s in src._seriesValues)
            {
                var copy = new ChartDataSeries();
                copy.AssignFrom(s);
                _seriesValues.Add(copy);
            }
            OnPropertyChanged(null);
        }

        static readonly Chart2DDataPropsTable s_PropsTable = new Chart2DDataPropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        class Chart2DDataPropsTable : PropsTable<Chart2DData>
        {
            public Chart2DDataPropsTable()
            {
                RegisterProp(c_IsForEachRecord,
                    (w, o) => w.WriteBool(c_IsForEachRecord, o._isForEachRecord, false),
                    (r, o) => o._isForEachRecord = r.ReadBool());
                RegisterProp(c_CategoryGroups,
                    (w, o) => { if (o._categoryGroups.Count > 0) w.WriteCollection(c_CategoryGroups, o._categoryGroups); },
                    (r, o) => r.ReadCollection(o._categoryGroups));
                RegisterProp(c_SeriesValues,
                    (w, o) => { if (o._seriesValues.Count > 0) w.WriteCollection(c_SeriesValues, o._seriesValues); },
                    (r, o) => r.ReadCollection(o._seriesValues));
            }
        }
    }

    /// <summary>The category expressions of a 2D chart's data (each a <see cref="ChartDataValue"/>).</summary>
    public class ChartCategoryGroupsCollection : ChartDataValuesCollection
    {
        /// <summary>Adds a category grouped by <paramref name="expression"/>.</summary>
        public ChartDataValue AddNewGroup(string expression)
        {
            return AddNewValue(expression);
        }
    }

    /// <summary>The series of a chart group's data.</summary>
    public class ChartDataSeriesCollection : ChartObjectCollection<ChartDataSeries>
    {
        readonly ChartData _parent;

        internal ChartDataSeriesCollection(ChartData parent)
        {
            _parent = parent;
        }

        /// <summary>Gets the data the series belong to.</summary>
        internal ChartData Parent
        {
            get { return _parent; }
        }

        internal override void OnInsertComplete(int index, ChartDataSeries series)
        {
            // a series belongs to one collection at a time
            if (series.Parent != null)
                throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "ChartDataSeries"));
            base.OnInsertComplete(index, series);
            series.Parent = this;
        }

        internal override void OnRemoveComplete(int index, ChartDataSeries series)
        {
            base.OnRemoveComplete(index, series);
            series.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            foreach (ChartDataSeries series in this)
                series.Parent = null;
        }

        /// <summary>Appends a series.</summary>
        public void Add(ChartDataSeries series)
        {
            InternalAdd(series);
        }

        /// <summary>Creates a series, appends it and returns it.</summary>
        public ChartDataSeries AddNewSeries()
        {
            var series = new ChartDataSeries();
            Add(series);
            return series;
        }

        /// <summary>Removes the series at <paramref name="index"/>.</summary>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>Removes a series (nothing happens if it is not here).</summary>
        public void Remove(ChartDataSeries series)
        {
            int i = IndexOf(series);
            if (i >= 0)
                RemoveAt(i);
        }

        /// <summary>Removes every series.</summary>
        public void Clear()
        {
            InternalClear();
        }
    }
}
