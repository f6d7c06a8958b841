// The chart model's labels, pie settings, label attachment data and wizard settings, written from their callers in
// 371's src/Chart and ChartField.cs (in no part); their properties mirror the 2D engine's (068: Pie, AttachMethodData,
// AutoLabelArrangement) where the callers name them.
using System;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>The pie settings of a 2D chart group.</summary>
    public class ChartPie : ChartObject
    {
        const string c_Clockwise = "Clockwise", c_InnerRadius = "InnerRadius", c_Start = "Start", c_LegendLayout = "LegendLayout";
        const bool c_DefClockwise = false;
        const int c_DefInnerRadius = 0, c_DefStart = 0;
        const ChartPieLegendLayout c_DefLegendLayout = ChartPieLegendLayout.Default;

        readonly Chart2DGroup _group;
        bool _clockwise = c_DefClockwise;
        int _innerRadius = c_DefInnerRadius;
        int _start = c_DefStart;
        ChartPieLegendLayout _legendLayout = c_DefLegendLayout;

        internal ChartPie(Chart2DGroup group)
        {
            _group = group;
        }

        internal Chart2DGroup Group { get { return _group; } }

        /// <summary>Gets or sets whether the slices are laid out clockwise.</summary>
        [DefaultValue(c_DefClockwise), NotifyParentProperty(true)]
        public bool Clockwise
        {
            get { return _clockwise; }
            set { if (_clockwise != value) { _clockwise = value; OnPropertyChanged(c_Clockwise); } }
        }

        /// <summary>Gets or sets the inner radius (a doughnut's hole) as a percentage of the pie's radius, 0 to 100.</summary>
        [DefaultValue(c_DefInnerRadius), NotifyParentProperty(true)]
        public int InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                if (value < 0 || value > 100)
                    throw new ArgumentOutOfRangeException("value");
                if (_innerRadius != value) { _innerRadius = value; OnPropertyChanged(c_InnerRadius); }
            }
        }

        /// <summary>Gets or sets the angle, in degrees, where the first slice starts.</summary>
        [DefaultValue(c_DefStart), NotifyParentProperty(true)]
        public int Start
        {
            get { return _start; }
            set { if (_start != value) { _start = value; OnPropertyChanged(c_Start); } }
        }

        /// <summary>Gets or sets what the legend shows beside each slice.</summary>
        [DefaultValue(c_DefLegendLayout), NotifyParentProperty(true)]
        public ChartPieLegendLayout LegendLayout
        {
            get { return _legendLayout; }
            set { if (_legendLayout != value) { _legendLayout = value; OnPropertyChanged(c_LegendLayout); } }
        }

        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault && _clockwise == c_DefClockwise && _innerRadius == c_DefInnerRadius
                    && _start == c_DefStart && _legendLayout == c_DefLegendLayout;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as ChartPie;
            if (src == null)
                return;
            _clockwise = src._clockwise;
            _innerRadius = src._innerRadius;
            _start = src._start;
            _legendLayout = src._legendLayout;
            OnPropertyChanged(null);
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<ChartPie>
        {
            public PropsTable()
            {
                RegisterProp(c_Clockwise, (w, o) => w.WriteBool(c_Clockwise, o._clockwise, c_DefClockwise), (r, o) => o._clockwise = r.ReadBool());
                RegisterProp(c_InnerRadius, (w, o) => w.WriteInt(c_InnerRadius, o._innerRadius, c_DefInnerRadius), (r, o) => o._innerRadius = r.ReadInt());
                RegisterProp(c_Start, (w, o) => w.WriteInt(c_Start, o._start, c_DefStart), (r, o) => o._start = r.ReadInt());
                RegisterProp(c_LegendLayout, (w, o) => w.WriteEnum(c_LegendLayout, o._legendLayout, c_DefLegendLayout), (r, o) => o._legendLayout = r.ReadEnum<ChartPieLegendLayout>());
            }
        }
    }

    /// <summary>Where a label is attached: a data point (group, series, point) or a coordinate (X, Y).</summary>
    public class ChartAttachMethodData : ChartObject
    {
        const string c_GroupIndex = "GroupIndex", c_SeriesIndex = "SeriesIndex", c_PointIndex = "PointIndex", c_X = "X", c_Y = "Y";
        int _groupIndex, _seriesIndex, _pointIndex;
        double _x, _y;

        /// <summary>Gets or sets the chart group's index.</summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int GroupIndex
        {
            get { return _groupIndex; }
            set { if (_groupIndex != value) { _groupIndex = value; OnPropertyChanged(c_GroupIndex); } }
        }

        /// <summary>Gets or sets the series' index.</summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int SeriesIndex
        {
            get { return _seriesIndex; }
            set { if (_seriesIndex != value) { _seriesIndex = value; OnPropertyChanged(c_SeriesIndex); } }
        }

        /// <summary>Gets or sets the point's index.</summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int PointIndex
        {
            get { return _pointIndex; }
            set { if (_pointIndex != value) { _pointIndex = value; OnPropertyChanged(c_PointIndex); } }
        }

        /// <summary>Gets or sets the X coordinate.</summary>
        [DefaultValue(0d), NotifyParentProperty(true)]
        public double X
        {
            get { return _x; }
            set { if (_x != value) { _x = value; OnPropertyChanged(c_X); } }
        }

        /// <summary>Gets or sets the Y coordinate.</summary>
        [DefaultValue(0d), NotifyParentProperty(true)]
        public double Y
        {
            get { return _y; }
            set { if (_y != value) { _y = value; OnPropertyChanged(c_Y); } }
        }

        internal override bool IsDefault
        {
            get { return base.IsDefault && _groupIndex == 0 && _seriesIndex == 0 && _pointIndex == 0 && _x == 0 && _y == 0; }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as ChartAttachMethodData;
            if (src == null)
                return;
            _groupIndex = src._groupIndex;
            _seriesIndex = src._seriesIndex;
            _pointIndex = src._pointIndex;
            _x = src._x;
            _y = src._y;
            OnPropertyChanged(null);
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<ChartAttachMethodData>
        {
            public PropsTable()
            {
                RegisterProp(c_GroupIndex, (w, o) => w.WriteInt(c_GroupIndex, o._groupIndex, 0), (r, o) => o._groupIndex = r.ReadInt());
                RegisterProp(c_SeriesIndex, (w, o) => w.WriteInt(c_SeriesIndex, o._seriesIndex, 0), (r, o) => o._seriesIndex = r.ReadInt());
                RegisterProp(c_PointIndex, (w, o) => w.WriteInt(c_PointIndex, o._pointIndex, 0), (r, o) => o._pointIndex = r.ReadInt());
                RegisterProp(c_X, (w, o) => w.WriteDouble(c_X, o._x, 0), (r, o) => o._x = r.ReadDouble());
                RegisterProp(c_Y, (w, o) => w.WriteDouble(c_Y, o._y, 0), (r, o) => o._y = r.ReadDouble());
            }
        }
    }

    /// <summary>What the chart wizard chose for a 2D group: the chart type's and its subtype's index (-1: none).</summary>
    internal class ChartWizardProps : ChartObject
    {
        const string c_TypeIndex = "TypeIndex", c_SubTypeIndex = "SubTypeIndex";
        readonly Chart2DGroup _group;
        int _typeIndex = -1, _subTypeIndex = -1;

        internal ChartWizardProps(Chart2DGroup group)
        {
            _group = group;
        }

        internal Chart2DGroup Group { get { return _group; } }

        internal int TypeIndex
        {
            get { return _typeIndex; }
            set { if (_typeIndex != value) { _typeIndex = value; OnPropertyChanged(c_TypeIndex); } }
        }

        internal int SubTypeIndex
        {
            get { return _subTypeIndex; }
            set { if (_subTypeIndex != value) { _subTypeIndex = value; OnPropertyChanged(c_SubTypeIndex); } }
        }

        internal override bool IsDefault
        {
            get { return base.IsDefault && _typeIndex == -1 && _subTypeIndex == -1; }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as ChartWizardProps;
            if (src == null)
                return;
            _typeIndex = src._typeIndex;
            _subTypeIndex = src._subTypeIndex;
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<ChartWizardProps>
        {
            public PropsTable()
            {
                RegisterProp(c_TypeIndex, (w, o) => w.WriteInt(c_TypeIndex, o._typeIndex, -1), (r, o) => o._typeIndex = r.ReadInt());
                RegisterProp(c_SubTypeIndex, (w, o) => w.WriteInt(c_SubTypeIndex, o._subTypeIndex, -1), (r, o) => o._subTypeIndex = r.ReadInt());
            }
        }
    }

    /// <summary>How the chart's labels are arranged automatically (the 2D engine's AutoLabelArrangement).</summary>
    public class ChartAutoLabelArrangement : ChartObject
    {
        const string c_Method = "Method", c_Options = "Options";
        ChartAutoLabelArrangementMethod _method;
        ChartAutoLabelArrangementOptions _options;

        /// <summary>Gets or sets the arrangement's method.</summary>
        [DefaultValue(ChartAutoLabelArrangementMethod.Decimation), NotifyParentProperty(true)]
        public ChartAutoLabelArrangementMethod Method
        {
            get { return _method; }
            set { if (_method != value) { _method = value; OnPropertyChanged(c_Method); } }
        }

        /// <summary>Gets or sets the positions tried around a point.</summary>
        [DefaultValue(ChartAutoLabelArrangementOptions.Default), NotifyParentProperty(true)]
        public ChartAutoLabelArrangementOptions Options
        {
            get { return _options; }
            set { if (_options != value) { _options = value; OnPropertyChanged(c_Options); } }
        }

        internal override bool IsDefault
        {
            get { return base.IsDefault && _method == ChartAutoLabelArrangementMethod.Decimation && _options == ChartAutoLabelArrangementOptions.Default; }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as ChartAutoLabelArrangement;
            if (src == null)
                return;
            _method = src._method;
            _options = src._options;
            OnPropertyChanged(null);
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<ChartAutoLabelArrangement>
        {
            public PropsTable()
            {
                RegisterProp(c_Method, (w, o) => w.WriteEnum(c_Method, o._method, ChartAutoLabelArrangementMethod.Decimation), (r, o) => o._method = r.ReadEnum<ChartAutoLabelArrangementMethod>());
                RegisterProp(c_Options, (w, o) => w.WriteEnum(c_Options, o._options, ChartAutoLabelArrangementOptions.Default), (r, o) => o._options = r.ReadEnum<ChartAutoLabelArrangementOptions>());
            }
        }
    }

    /// <summary>The chart field's labels: their default style, the auto-arrangement and the labels themselves.</summary>
    public class ChartLabels : ChartObject
    {
        const string c_DefaultLabelStyle = "DefaultLabelStyle", c_AutoArrangement = "AutoArrangement", c_LabelsCollection = "LabelsCollection";
        readonly ChartField _chart;
        readonly ChartStyle _defaultLabelStyle = new ChartStyle();
        readonly ChartAutoLabelArrangement _autoArrangement = new ChartAutoLabelArrangement();
        readonly ChartLabelsCollection _labels;

        internal ChartLabels(ChartField chart)
        {
            _chart = chart;
            _labels = new ChartLabelsCollection(this);
            _defaultLabelStyle.PropertyChanged += (s, e) => OnPropertyChanged(c_DefaultLabelStyle);
            _autoArrangement.PropertyChanged += (s, e) => OnPropertyChanged(c_AutoArrangement);
            _labels.CollectionChanged += (s, e) => OnPropertyChanged(c_LabelsCollection);
        }

        internal ChartField Chart { get { return _chart; } }

        /// <summary>Gets the style the labels inherit unset values from.</summary>
        [NotifyParentProperty(true)]
        public ChartStyle DefaultLabelStyle { get { return _defaultLabelStyle; } }

        /// <summary>Gets the auto-arrangement settings.</summary>
        [NotifyParentProperty(true)]
        public ChartAutoLabelArrangement AutoArrangement { get { return _autoArrangement; } }

        /// <summary>Gets the labels.</summary>
        [NotifyParentProperty(true)]
        public ChartLabelsCollection LabelsCollection { get { return _labels; } }

        internal override bool IsDefault
        {
            get { return base.IsDefault && _defaultLabelStyle.IsDefault && _autoArrangement.IsDefault && _labels.Count == 0; }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as ChartLabels;
            if (src == null)
                return;
            _defaultLabelStyle.AssignFrom(src._defaultLabelStyle);
            _autoArrangement.AssignFrom(src._autoArrangement);
            _labels.Clear();
            foreach (ChartLabel l in src._labels)
            {
                var copy = new ChartLabel();
                copy.AssignFrom(l);
                _labels.Add(copy);
            }
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        class PropsTable : C1PropsTable<ChartLabels>
        {
            public PropsTable()
            {
                RegisterProp(c_DefaultLabelStyle,
                    (w, o) => { if (!o._defaultLabelStyle.IsDefault) w.WriteObject(c_DefaultLabelStyle, o._defaultLabelStyle); },
                    (r, o) => r.ReadObject(o._defaultLabelStyle));
                RegisterProp(c_AutoArrangement,
                    (w, o) => { if (!o._autoArrangement.IsDefault) w.WriteObject(c_AutoArrangement, o._autoArrangement); },
                    (r, o) => r.ReadObject(o._autoArrangement));
                RegisterProp(c_LabelsCollection,
                    (w, o) => { if (o._labels.Count > 0) w.WriteCollection(c_LabelsCollection, o._labels); },
                    (r, o) => r.ReadCollection(o._labels));
            }
        }
    }

    /// <summary>The chart field's labels; each label's style inherits the collection's default label style.</summary>
    public class ChartLabelsCollection : ChartObjectCollection<ChartLabel>
    {
        readonly ChartLabels _chartLabels;

        internal ChartLabelsCollection(ChartLabels chartLabels)
        {
            _chartLabels = chartLabels;
        }

        internal ChartLabels ChartLabels { get { return _chartLabels; } }

        internal override void OnInsertComplete(int index, ChartLabel label)
        {
            if (label.Parent != null)
                throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "ChartLabel"));
            base.OnInsertComplete(index, label);
            label.Parent = this;
        }

        internal override void OnRemoveComplete(int index, ChartLabel label)
        {
            base.OnRemoveComplete(index, label);
            label.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            foreach (ChartLabel label in this)
                label.Parent = null;
        }

        /// <summary>Appends a label.</summary>
        public void Add(ChartLabel label) { InternalAdd(label); }

        /// <summary>Creates a label, appends it and returns it.</summary>
        public ChartLabel AddNewLabel()
        {
            var label = new ChartLabel();
            Add(label);
            return label;
        }

        /// <summary>Removes the label at <paramref name="index"/>.</summary>
        public void RemoveAt(int index) { InternalRemoveAt(index); }

        /// <summary>Removes every label.</summary>
        public void Clear() { InternalClear(); }
    }
}
