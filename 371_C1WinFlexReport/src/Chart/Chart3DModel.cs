// The chart model's 3D data sets, point series, data labels and colour list, and the visual effects' style, written
// from their callers in 371's src/Chart (Chart3DUnboundData, Chart3DPointsCollection, Chart3DGroups,
// Chart3DContourStyles, ChartVisualEffects; in no part). The 3D engine (234's C1.Win.VeldeRix) has classes of these
// names; these are the report's saved model of them, which the renderer copies into the engine's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>A 3D chart's unbound grid data: Z values over a regular grid of X (columns) and Y (rows).</summary>
    public class Chart3DDataSetGrid : ChartObject
    {
        const string c_MinX = "MinX", c_MinY = "MinY", c_ColumnDelta = "ColumnDelta", c_RowDelta = "RowDelta", c_Values = "Values";
        readonly Chart3DUnboundData _owner;
        double _minX, _minY, _columnDelta = 1, _rowDelta = 1;
        double[,] _values;

        internal Chart3DDataSetGrid(Chart3DUnboundData owner)
        {
            _owner = owner;
        }

        internal Chart3DUnboundData Owner { get { return _owner; } }

        /// <summary>Gets or sets the X of the first column.</summary>
        [DefaultValue(0d), NotifyParentProperty(true)]
        public double MinX
        {
            get { return _minX; }
            set { if (_minX != value) { _minX = value; OnPropertyChanged(c_MinX); } }
        }

        /// <summary>Gets or sets the Y of the first row.</summary>
        [DefaultValue(0d), NotifyParentProperty(true)]
        public double MinY
        {
            get { return _minY; }
            set { if (_minY != value) { _minY = value; OnPropertyChanged(c_MinY); } }
        }

        /// <summary>Gets or sets the X step between columns.</summary>
        [DefaultValue(1d), NotifyParentProperty(true)]
        public double ColumnDelta
        {
            get { return _columnDelta; }
            set { if (_columnDelta != value) { _columnDelta = value; OnPropertyChanged(c_ColumnDelta); } }
        }

        /// <summary>Gets or sets the Y step between rows.</summary>
        [DefaultValue(1d), NotifyParentProperty(true)]
        public double RowDelta
        {
            get { return _rowDelta; }
            set { if (_rowDelta != value) { _rowDelta = value; OnPropertyChanged(c_RowDelta); } }
        }

        /// <summary>Gets or sets the Z values, [column, row] (a copy is kept and returned; null: none).</summary>
        [Browsable(false)]
        public double[,] Values
        {
            get { return _values == null ? null : (double[,])_values.Clone(); }
            set { _values = value == null ? null : (double[,])value.Clone(); OnPropertyChanged(c_Values); }
        }

        internal bool HasUnboundData()
        {
            return _values != null && _values.Length > 0;
        }

        internal override bool IsDefault
        {
            get { return base.IsDefault && _minX == 0 && _minY == 0 && _columnDelta == 1 && _rowDelta == 1 && !HasUnboundData(); }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as Chart3DDataSetGrid;
            if (src == null)
                return;
            _minX = src._minX; _minY = src._minY; _columnDelta = src._columnDelta; _rowDelta = src._rowDelta;
            _values = src._values == null ? null : (double[,])src._values.Clone();
            OnPropertyChanged(null);
        }

        /// <summary>The values as text: rows of columns split by ';', values by ' ' (invariant culture).</summary>
        internal static string ValuesToString(double[,] v)
        {
            var sb = new StringBuilder();
            for (int row = 0; row < v.GetLength(1); row++)
            {
                if (row > 0) sb.Append(';');
                for (int col = 0; col < v.GetLength(0); col++)
                {
                    if (col > 0) sb.Append(' ');
                    sb.Append(v[col, row].ToString("R", CultureInfo.InvariantCulture));
                }
            }
            return sb.ToString();
        }

        /// <summary>Reads <see cref="ValuesToString"/>'s text; rows of unequal length throw.</summary>
        internal static double[,] ValuesFromString(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            var rows = s.Split(';');
            var cells = new List<string[]>();
            foreach (var r in rows)
                cells.Add(r.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            int cols = cells[0].Length;
            var v = new double[cols, rows.Length];
            for (int row = 0; row < rows.Length; row++)
            {
                if (cells[row].Length != cols)
                    throw new FormatException("The rows of a 3D grid have different lengths.");
                for (int col = 0; col < cols; col++)
                    v[col, row] = double.Parse(cells[row][col], CultureInfo.InvariantCulture);
            }
            return v;
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<Chart3DDataSetGrid>
        {
            public PropsTable()
            {
                RegisterProp(c_MinX, (w, o) => w.WriteDouble(c_MinX, o._minX, 0), (r, o) => o._minX = r.ReadDouble());
                RegisterProp(c_MinY, (w, o) => w.WriteDouble(c_MinY, o._minY, 0), (r, o) => o._minY = r.ReadDouble());
                RegisterProp(c_ColumnDelta, (w, o) => w.WriteDouble(c_ColumnDelta, o._columnDelta, 1), (r, o) => o._columnDelta = r.ReadDouble());
                RegisterProp(c_RowDelta, (w, o) => w.WriteDouble(c_RowDelta, o._rowDelta, 1), (r, o) => o._rowDelta = r.ReadDouble());
                RegisterProp(c_Values,
                    (w, o) => { if (o.HasUnboundData()) w.WriteString(c_Values, ValuesToString(o._values), null); },
                    (r, o) => o._values = ValuesFromString(r.ReadString()));
            }
        }
    }

    /// <summary>A 3D chart's unbound point data: series of (X, Y, Z) points.</summary>
    public class Chart3DDataSetPoint : ChartObject
    {
        const string c_SeriesCollection = "SeriesCollection";
        readonly Chart3DPointSeriesCollection _series = new Chart3DPointSeriesCollection();

        internal Chart3DDataSetPoint()
        {
            _series.CollectionChanged += (s, e) => OnPropertyChanged(c_SeriesCollection);
        }

        /// <summary>Gets the series.</summary>
        [NotifyParentProperty(true)]
        public Chart3DPointSeriesCollection SeriesCollection { get { return _series; } }

        internal bool HasUnboundData()
        {
            foreach (Chart3DPointSeries s in _series)
                if (s.Points.Count > 0)
                    return true;
            return false;
        }

        internal override bool IsDefault
        {
            get { return base.IsDefault && _series.Count == 0; }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as Chart3DDataSetPoint;
            if (src == null)
                return;
            _series.Clear();
            foreach (Chart3DPointSeries s in src._series)
            {
                var copy = new Chart3DPointSeries();
                copy.AssignFrom(s);
                _series.Add(copy);
            }
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<Chart3DDataSetPoint>
        {
            public PropsTable()
            {
                RegisterProp(c_SeriesCollection,
                    (w, o) => { if (o._series.Count > 0) w.WriteCollection(c_SeriesCollection, o._series); },
                    (r, o) => r.ReadCollection(o._series));
            }
        }
    }

    /// <summary>The series of a 3D chart's unbound point data.</summary>
    public class Chart3DPointSeriesCollection : ChartObjectCollection<Chart3DPointSeries>
    {
        /// <summary>Appends a series.</summary>
        public void Add(Chart3DPointSeries series) { InternalAdd(series); }

        /// <summary>Creates a series, appends it and returns it.</summary>
        public Chart3DPointSeries AddNewSeries()
        {
            var s = new Chart3DPointSeries();
            Add(s);
            return s;
        }

        /// <summary>Removes the series at <paramref name="index"/>.</summary>
        public void RemoveAt(int index) { InternalRemoveAt(index); }

        /// <summary>Removes every series.</summary>
        public void Clear() { InternalClear(); }
    }

    /// <summary>A series of 3D points.</summary>
    public class Chart3DPointSeries : ChartObject
    {
        const string c_Points = "Points";
        readonly Chart3DPointsCollection _points;

        /// <summary>Creates an empty series.</summary>
        public Chart3DPointSeries()
        {
            _points = new Chart3DPointsCollection(this);
            _points.CollectionChanged += (s, e) => OnPropertyChanged(c_Points);
        }

        /// <summary>Gets the points.</summary>
        [NotifyParentProperty(true)]
        public Chart3DPointsCollection Points { get { return _points; } }

        internal override bool IsDefault
        {
            get { return base.IsDefault && _points.Count == 0; }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as Chart3DPointSeries;
            if (src == null)
                return;
            _points.InternalClear();
            foreach (Chart3DPoint p in src._points)
            {
                var copy = new Chart3DPoint();
                copy.AssignFrom(p);
                _points.InternalAdd(copy);
            }
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<Chart3DPointSeries>
        {
            public PropsTable()
            {
                RegisterProp(c_Points,
                    (w, o) => { if (o._points.Count > 0) w.WriteCollection(c_Points, o._points); },
                    (r, o) => r.ReadCollection(o._points));
            }
        }
    }

    /// <summary>The row or column labels of a 3D chart (texts, saved as a list of strings).</summary>
    public class Chart3DDataLabelsCollection : IList
    {
        readonly List<string> _list = new List<string>();

        /// <summary>Occurs when a label is added, removed or changed, or the list is cleared.</summary>
        public event EventHandler CollectionChanged;

        void OnChanged()
        {
            var h = CollectionChanged;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        /// <summary>Gets the number of labels.</summary>
        public int Count { get { return _list.Count; } }

        /// <summary>Gets or sets a label.</summary>
        public string this[int index]
        {
            get { return _list[index]; }
            set { if (_list[index] != value) { _list[index] = value; OnChanged(); } }
        }

        /// <summary>Appends a label.</summary>
        public int Add(string label)
        {
            _list.Add(label);
            OnChanged();
            return _list.Count - 1;
        }

        /// <summary>Removes every label.</summary>
        public void Clear()
        {
            if (_list.Count == 0)
                return;
            _list.Clear();
            OnChanged();
        }

        /// <summary>Removes the label at <paramref name="index"/>.</summary>
        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
            OnChanged();
        }

        /// <summary>Copies the labels of another list.</summary>
        public void AssignFrom(Chart3DDataLabelsCollection source)
        {
            _list.Clear();
            _list.AddRange(source._list);
            OnChanged();
        }

        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
        bool IList.IsReadOnly { get { return false; } }
        bool IList.IsFixedSize { get { return false; } }
        object IList.this[int index] { get { return _list[index]; } set { this[index] = (string)value; } }
        int IList.Add(object value) { return Add((string)value); }
        bool IList.Contains(object value) { return _list.Contains(value as string); }
        int IList.IndexOf(object value) { return _list.IndexOf(value as string); }
        void IList.Insert(int index, object value) { _list.Insert(index, (string)value); OnChanged(); }
        void IList.Remove(object value) { if (_list.Remove(value as string)) OnChanged(); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return ((ICollection)_list).SyncRoot; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)_list).CopyTo(array, index); }
    }

    /// <summary>
    /// The colours of a 3D chart's contour styles: a predefined colour set, or (Custom) the colours listed here.
    /// While <see cref="OnChanging"/> is set, changes are not notified (the owner rebuilds the list).
    /// </summary>
    public class Chart3DColorsCollection : IEnumerable
    {
        readonly Chart3DContourStyles _owner;
        readonly List<Color> _colors = new List<Color>();
        ChartColorSet _colorSet = ChartColorSet.Custom;

        internal Chart3DColorsCollection(Chart3DContourStyles owner)
        {
            _owner = owner;
        }

        /// <summary>Occurs when the colours or the colour set change (unless <see cref="OnChanging"/> is set).</summary>
        public event EventHandler ColorsChanged;

        internal bool OnChanging { get; set; }

        void OnChanged()
        {
            var h = ColorsChanged;
            if (!OnChanging && h != null)
                h(this, EventArgs.Empty);
        }

        /// <summary>Gets or sets the predefined colour set (Custom: the listed colours).</summary>
        public ChartColorSet ColorSet
        {
            get { return _colorSet; }
            set { if (_colorSet != value) { _colorSet = value; OnChanged(); } }
        }

        /// <summary>Gets the number of colours.</summary>
        public int Count { get { return _colors.Count; } }

        /// <summary>Gets or sets a colour.</summary>
        public Color this[int index]
        {
            get { return _colors[index]; }
            set { _colors[index] = value; OnChanged(); }
        }

        /// <summary>Appends a colour.</summary>
        public void Add(Color color)
        {
            _colors.Add(color);
            OnChanged();
        }

        /// <summary>Removes the colour at <paramref name="index"/>.</summary>
        public void RemoveAt(int index)
        {
            _colors.RemoveAt(index);
            OnChanged();
        }

        /// <summary>Removes every colour.</summary>
        public void Clear()
        {
            _colors.Clear();
            OnChanged();
        }

        /// <summary>Gets whether no colour is listed.</summary>
        internal bool IsDefault()
        {
            return _colors.Count == 0;
        }

        /// <summary>Copies the colour set and the colours.</summary>
        internal void AssignFrom(Chart3DColorsCollection source)
        {
            _colorSet = source._colorSet;
            _colors.Clear();
            _colors.AddRange(source._colors);
            OnChanged();
        }

        public IEnumerator GetEnumerator() { return _colors.GetEnumerator(); }
    }

    /// <summary>
    /// A visual effects style of the chart field, known by its name; its values unset here are read from the base
    /// style ("Default" for the others), as the 2D engine's VisualEffectsStyle's.
    /// </summary>
    public class ChartVisualEffectsStyle : ChartPropertyBagObject
    {
        const string c_Name = "Name", c_Enabled = "Enabled", c_Angle = "Angle", c_ScaleEffect = "ScaleEffect", c_GroupElements = "GroupElements";
        string _name;
        readonly ChartVisualEffectsStyle _baseStyle;

        /// <summary>Creates an unnamed style without a base (as a definition's saved style is read).</summary>
        public ChartVisualEffectsStyle() : this(null, null) { }

        internal ChartVisualEffectsStyle(string name, ChartVisualEffectsStyle baseStyle)
        {
            _name = name;
            _baseStyle = baseStyle;
            if (baseStyle != null)
                baseStyle.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
        }

        internal ChartVisualEffectsStylesCollection Parent { get; set; }

        /// <summary>Gets the style's name.</summary>
        public string Name { get { return _name; } }

        /// <summary>Gets or sets whether the effects are drawn (default false).</summary>
        [NotifyParentProperty(true)]
        public bool Enabled
        {
            get { return (bool)GetProperty(c_Enabled, _baseStyle != null && _baseStyle.Enabled); }
            set { SetProperty(c_Enabled, value); }
        }

        /// <summary>Gets or sets the light's angle in degrees (default 45).</summary>
        [NotifyParentProperty(true)]
        public float Angle
        {
            get { return (float)GetProperty(c_Angle, _baseStyle == null ? 45f : _baseStyle.Angle); }
            set { SetProperty(c_Angle, value); }
        }

        /// <summary>Gets or sets the scale of the effects (default 1).</summary>
        [NotifyParentProperty(true)]
        public float ScaleEffect
        {
            get { return (float)GetProperty(c_ScaleEffect, _baseStyle == null ? 1f : _baseStyle.ScaleEffect); }
            set { SetProperty(c_ScaleEffect, value); }
        }

        /// <summary>Gets or sets whether a group's elements take one effect (default false).</summary>
        [NotifyParentProperty(true)]
        public bool GroupElements
        {
            get { return (bool)GetProperty(c_GroupElements, _baseStyle != null && _baseStyle.GroupElements); }
            set { SetProperty(c_GroupElements, value); }
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<ChartVisualEffectsStyle>
        {
            public PropsTable()
            {
                RegisterProp(c_Name, (w, o) => w.WriteString(c_Name, o._name, null), (r, o) => o._name = r.ReadString());
                RegisterProp(c_Enabled, (w, o) => { if (o.HasProperty(c_Enabled)) w.WriteBool(c_Enabled, o.Enabled); }, (r, o) => o.Enabled = r.ReadBool());
                RegisterProp(c_Angle, (w, o) => { if (o.HasProperty(c_Angle)) w.WriteFloat(c_Angle, o.Angle, float.NaN); }, (r, o) => o.Angle = r.ReadFloat());
                RegisterProp(c_ScaleEffect, (w, o) => { if (o.HasProperty(c_ScaleEffect)) w.WriteFloat(c_ScaleEffect, o.ScaleEffect, float.NaN); }, (r, o) => o.ScaleEffect = r.ReadFloat());
                RegisterProp(c_GroupElements, (w, o) => { if (o.HasProperty(c_GroupElements)) w.WriteBool(c_GroupElements, o.GroupElements); }, (r, o) => o.GroupElements = r.ReadBool());
            }
        }
    }
}
