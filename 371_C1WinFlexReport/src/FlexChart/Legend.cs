// Written from its callers (371's FlexChartFieldBase: its Legend, ShouldSerialize/Reset, AssignFrom and CopyTo into the
// document chart's legend, 443's C1.Win.BeldaTor.FlexChart.Legend): the chart field's legend. No part holds a report-side
// legend; the members are the document legend's (572's UWP C1.Xaml.Document.FlexChart.Legend is its sibling).
using System.ComponentModel;
using global::DorviRo;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Represents the legend of a chart field.
    /// </summary>
    public class Legend : ChartObject, IStyleOwner
    {
        private const Position c_DefPosition = Position.Right;
        private const Orientation c_DefOrientation = Orientation.Auto;

        private Position _position = c_DefPosition;
        private Orientation _orientation = c_DefOrientation;
        private string _title;
        private readonly ChartStyle _style;
        private readonly ChartStyle _titleStyle;
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal Legend(FlexChartFieldBase owner)
        {
            Owner = owner;
            var font = owner == null ? null : owner.Font;
            _style = new ChartStyle(this, font);
            _titleStyle = new ChartStyle(this, font);
        }

        internal bool ShouldSerialize()
        {
            return _position != c_DefPosition || _orientation != c_DefOrientation || !string.IsNullOrEmpty(_title)
                || _style.ShouldSerialize() || _titleStyle.ShouldSerialize();
        }

        internal void Reset()
        {
            _position = c_DefPosition;
            _orientation = c_DefOrientation;
            _title = null;
            _style.Reset();
            _titleStyle.Reset();
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>Gets the chart field that holds the legend.</summary>
        public override FlexChartFieldBase Field
        {
            get { return Owner as FlexChartFieldBase; }
        }

        /// <summary>Gets or sets where the legend stands (None hides it).</summary>
        [DefaultValue(c_DefPosition)]
        public Position Position
        {
            get { return _position; }
            set { if (_position == value) return; _position = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets how the legend's items are laid out.</summary>
        [DefaultValue(c_DefOrientation)]
        public Orientation Orientation
        {
            get { return _orientation; }
            set { if (_orientation == value) return; _orientation = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets the legend's title.</summary>
        [DefaultValue(null)]
        public string Title
        {
            get { return _title; }
            set { if (_title == value) return; _title = value; OnPropertyChanged(); }
        }

        /// <summary>Gets the style of the legend's items.</summary>
        public ChartStyle Style
        {
            get { return _style; }
        }

        /// <summary>Gets the style of the legend's title.</summary>
        public ChartStyle TitleStyle
        {
            get { return _titleStyle; }
        }

        public override object CreateSame()
        {
            return new Legend(null);
        }

        public override void AssignFrom(object source)
        {
            var src = source as Legend;
            if (src == null)
                return;
            _position = src._position;
            _orientation = src._orientation;
            _title = src._title;
            _style.AssignFrom(src._style);
            _titleStyle.AssignFrom(src._titleStyle);
        }

        /// <summary>Copies the legend's settings to the document chart's legend.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(C1.Win.BeldaTor.FlexChart.Legend dst)
        {
            dst.Position = _position;
            dst.Orientation = _orientation;
            dst.Title = _title;
            _style.CopyTo(dst.Style);
            _titleStyle.CopyTo(dst.TitleStyle);
        }

        private class PropsTable : C1PropsTable<Legend>
        {
            private const string c_Position = "Position";
            private const string c_Orientation = "Orientation";
            private const string c_Title = "Title";
            private const string c_Style = "Style";
            private const string c_TitleStyle = "TitleStyle";

            public PropsTable()
            {
                RegisterProp(c_Position, (w, o) => w.WriteEnum(c_Position, o._position, c_DefPosition), (r, o) => o._position = r.ReadEnum<Position>());
                RegisterProp(c_Orientation, (w, o) => w.WriteEnum(c_Orientation, o._orientation, c_DefOrientation), (r, o) => o._orientation = r.ReadEnum<Orientation>());
                RegisterProp(c_Title, (w, o) => w.WriteIfNotNullOrEmpty(c_Title, o._title), (r, o) => o._title = r.ReadString());
                RegisterProp(c_Style, (w, o) => { if (o._style.ShouldSerialize()) w.WriteObject(c_Style, o._style); }, (r, o) => r.ReadObject(o._style));
                RegisterProp(c_TitleStyle, (w, o) => { if (o._titleStyle.ShouldSerialize()) w.WriteObject(c_TitleStyle, o._titleStyle); }, (r, o) => r.ReadObject(o._titleStyle));
            }
        }
    }
}
