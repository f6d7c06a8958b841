// Written from its callers (the chart field's DataLabel, its serialization, AssignFrom and CopyTo into the document
// chart's data label, 443's C1.Win.BeldaTor.FlexChart.DataLabel): the labels a chart field draws at its data points.
// No part holds a report-side one; the members are the document data label's (572's UWP DataLabel/DataLabelBase).
using System.ComponentModel;
using global::DorviRo;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Represents the data labels of a chart field.
    /// </summary>
    public class DataLabel : ChartObject, IStyleOwner
    {
        private const LabelPosition c_DefPosition = LabelPosition.None;
        private const bool c_DefBorder = false;
        private const bool c_DefConnectingLine = false;
        private const double c_DefOffset = 0;

        private LabelPosition _position = c_DefPosition;
        private string _content;
        private bool _border = c_DefBorder;
        private bool _connectingLine = c_DefConnectingLine;
        private double _offset = c_DefOffset;
        private readonly ChartStyle _style;
        private readonly ChartStyle _borderStyle;
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal DataLabel(FlexChartFieldBase owner)
        {
            Owner = owner;
            var font = owner == null ? null : owner.Font;
            _style = new ChartStyle(this, font);
            _borderStyle = new ChartStyle(this, font);
        }

        internal bool ShouldSerialize()
        {
            return _position != c_DefPosition || !string.IsNullOrEmpty(_content) || _border != c_DefBorder
                || _connectingLine != c_DefConnectingLine || _offset != c_DefOffset
                || _style.ShouldSerialize() || _borderStyle.ShouldSerialize();
        }

        internal void Reset()
        {
            _position = c_DefPosition;
            _content = null;
            _border = c_DefBorder;
            _connectingLine = c_DefConnectingLine;
            _offset = c_DefOffset;
            _style.Reset();
            _borderStyle.Reset();
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>Gets the chart field that holds the labels.</summary>
        public override FlexChartFieldBase Field
        {
            get { return Owner as FlexChartFieldBase; }
        }

        /// <summary>Gets or sets where a label stands beside its point (None: no labels).</summary>
        [DefaultValue(c_DefPosition)]
        public LabelPosition Position
        {
            get { return _position; }
            set { if (_position == value) return; _position = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets the label's text, a template such as "{value}" or "{seriesName}: {y}".</summary>
        [DefaultValue(null)]
        public string Content
        {
            get { return _content; }
            set { if (_content == value) return; _content = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets whether a frame is drawn around each label.</summary>
        [DefaultValue(c_DefBorder)]
        public bool Border
        {
            get { return _border; }
            set { if (_border == value) return; _border = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets whether a line joins each label to its point.</summary>
        [DefaultValue(c_DefConnectingLine)]
        public bool ConnectingLine
        {
            get { return _connectingLine; }
            set { if (_connectingLine == value) return; _connectingLine = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets the distance between a label and its point.</summary>
        [DefaultValue(c_DefOffset)]
        public double Offset
        {
            get { return _offset; }
            set { if (_offset == value) return; _offset = value; OnPropertyChanged(); }
        }

        /// <summary>Gets the style of the labels' text.</summary>
        public ChartStyle Style
        {
            get { return _style; }
        }

        /// <summary>Gets the style of the labels' frames.</summary>
        public ChartStyle BorderStyle
        {
            get { return _borderStyle; }
        }

        public override object CreateSame()
        {
            return new DataLabel(null);
        }

        public override void AssignFrom(object source)
        {
            var src = source as DataLabel;
            if (src == null)
                return;
            _position = src._position;
            _content = src._content;
            _border = src._border;
            _connectingLine = src._connectingLine;
            _offset = src._offset;
            _style.AssignFrom(src._style);
            _borderStyle.AssignFrom(src._borderStyle);
        }

        /// <summary>Copies the labels' settings to the document chart's data label.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(C1.Win.BeldaTor.FlexChart.DataLabel dst)
        {
            dst.Position = _position;
            dst.Content = _content;
            dst.Border = _border;
            dst.ConnectingLine = _connectingLine;
            dst.Offset = _offset;
            _style.CopyTo(dst.Style);
            _borderStyle.CopyTo(dst.BorderStyle);
        }

        private class PropsTable : C1PropsTable<DataLabel>
        {
            private const string c_Position = "Position";
            private const string c_Content = "Content";
            private const string c_Border = "Border";
            private const string c_ConnectingLine = "ConnectingLine";
            private const string c_Offset = "Offset";
            private const string c_Style = "Style";
            private const string c_BorderStyle = "BorderStyle";

            public PropsTable()
            {
                RegisterProp(c_Position, (w, o) => w.WriteEnum(c_Position, o._position, c_DefPosition), (r, o) => o._position = r.ReadEnum<LabelPosition>());
                RegisterProp(c_Content, (w, o) => w.WriteIfNotNullOrEmpty(c_Content, o._content), (r, o) => o._content = r.ReadString());
                RegisterProp(c_Border, (w, o) => w.WriteBool(c_Border, o._border, c_DefBorder), (r, o) => o._border = r.ReadBool());
                RegisterProp(c_ConnectingLine, (w, o) => w.WriteBool(c_ConnectingLine, o._connectingLine, c_DefConnectingLine), (r, o) => o._connectingLine = r.ReadBool());
                RegisterProp(c_Offset, (w, o) => w.WriteDouble(c_Offset, o._offset, c_DefOffset), (r, o) => o._offset = r.ReadDouble());
                RegisterProp(c_Style, (w, o) => { if (o._style.ShouldSerialize()) w.WriteObject(c_Style, o._style); }, (r, o) => r.ReadObject(o._style));
                RegisterProp(c_BorderStyle, (w, o) => { if (o._borderStyle.ShouldSerialize()) w.WriteObject(c_BorderStyle, o._borderStyle); }, (r, o) => r.ReadObject(o._borderStyle));
            }
        }
    }
}
