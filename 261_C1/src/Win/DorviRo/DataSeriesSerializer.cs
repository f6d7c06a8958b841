using System;

#if !WPF
using System.Windows.Forms;
using System.Drawing.Design;
#else
using System.Windows;
#endif

using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;

using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
    [TypeConverter(typeof(dorviRoTypeConverter))]
    internal class DataSeriesSerializer
    {
        private FitTypeEnum fitType = FitTypeEnum.Line;
        [DefaultValue(typeof(FitTypeEnum), "Line"), XmlAttribute()]
        public FitTypeEnum FitType
        {
            get { return fitType; }
            set { fitType = value; }
        }

        private ChartLineStyle lineStyle;
        public ChartLineStyle LineStyle
        {
            get { return lineStyle; }
            set { lineStyle = value; }
        }

        private ChartSymbolStyle symbolStyle;
        public ChartSymbolStyle SymbolStyle
        {
            get { return symbolStyle; }
            set { symbolStyle = value; }
        }

        private string seriesLabel = null;
        public string SeriesLabel
        {
            get { return seriesLabel; }
            set { seriesLabel = value; }
        }

        private int offset = 0;
        [DefaultValue(0), XmlAttribute()]
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        private SeriesDisplayEnum display = SeriesDisplayEnum.Show;
        [DefaultValue(typeof(SeriesDisplayEnum), "Show")]
        public SeriesDisplayEnum Display
        {
            get { return display; }
            set { display = value; }
        }

        private bool legendEntry = true;
        [DefaultValue(true)]
        public bool LegendEntry
        {
            get { return legendEntry; }
            set { legendEntry = value; }
        }

        private bool autoEnumerate = false;
        [DefaultValue(false)]
        public bool AutoEnumerate
        {
            get { return autoEnumerate; }
            set { autoEnumerate = value; }
        }

        private string xText = string.Empty;
        private string yText = string.Empty;
        private string y1Text = string.Empty;
        private string y2Text = string.Empty;
        private string y3Text = string.Empty;
        private string dataTypes = string.Empty;
        private string dataFields = string.Empty;
        private const string SystemPrefix = "System.";

        [DefaultValue("")]
        public string X
        {
            get { return xText; }
            set { xText = value; }
        }

        [DefaultValue("")]
        public string Y
        {
            get { return yText; }
            set { yText = value; }
        }

        [DefaultValue("")]
        public string Y1
        {
            get { return y1Text; }
            set { y1Text = value; }
        }

        [DefaultValue("")]
        public string Y2
        {
            get { return y2Text; }
            set { y2Text = value; }
        }

        [DefaultValue("")]
        public string Y3
        {
            get { return y3Text; }
            set { y3Text = value; }
        }

        public string DataTypes
        {
            get { return dataTypes; }
            set { dataTypes = value; }
        }

        [DefaultValue(";;;;")]
        public string DataFields
        {
            get { return dataFields; }
            set { dataFields = value; }
        }

        private string tag = string.Empty;
        [DefaultValue("")]
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        private string tooltipText = string.Empty;
        [DefaultValue("")]
        public string TooltipText
        {
            get { return tooltipText; }
            set { tooltipText = value; }
        }

        private string tooltipTextLegend = string.Empty;
        [DefaultValue("")]
        public string TooltipTextLegend
        {
            get { return tooltipTextLegend; }
            set { tooltipTextLegend = value; }
        }

        private FillStyle fillStyle;
        public FillStyle FillStyle
        {
            get { return fillStyle; }
            set { fillStyle = value; }
        }
        public bool HasFillStyle()
        {
            return fillStyle != null && !fillStyle.IsDefault;
        }

        private int plotFilter = 1;
        [DefaultValue(1)]
        public int PlotFilter
        {
            get { return plotFilter; }
            set { plotFilter = value; }
        }

        private PlotFilterMethodEnum plotFilterMethod = PlotFilterMethodEnum.None;
        [DefaultValue(typeof(PlotFilterMethodEnum), "None")]
        public PlotFilterMethodEnum PlotFilterMethod
        {
            get { return plotFilterMethod; }
            set { plotFilterMethod = value; }
        }

        private ChartHistogram histogram = null;
        public ChartHistogram Histogram
        {
            get { return histogram; }
            set { histogram = value; }
        }
        public bool HasHistogram()
        {
            return histogram != null && !histogram.IsDefault;
        }
        #region DataLabel
        private bool labelVisible;
        [DefaultValue(false)]
        public bool DLVisible { get { return labelVisible; } set { labelVisible = value;} }

        private string labelText = "";
        [DefaultValue("")]
        public string DLText { get { return labelText; } set { labelText = value; } }

        private int labelOffset = 0;
        [DefaultValue(0)]
        public int DLOffset { get { return labelOffset; } set { labelOffset = value; } }

        private LabelCompassEnum labelCompass = LabelCompassEnum.East;
        [DefaultValue(typeof(LabelCompassEnum),"East")]
        public LabelCompassEnum DLCompass { get { return labelCompass; } set { labelCompass = value; } }

        private string labelStyle = "";
        [DefaultValue("")]
        public string DLStyle { get { return labelStyle; } set { labelStyle = value; } }

        private int labelFilter = 1;
        [DefaultValue(1)]
        public int DLFilter { get { return labelFilter; } set { labelFilter = value; } }

        private bool labelConnected = false;
        [DefaultValue(false)]
        public bool DLConnected { get { return labelConnected; } set { labelConnected = value; } }

        #endregion
        public DataSeriesSerializer() { }
        public DataSeriesSerializer(ChartDataSeries cds)
        {
            if (cds == null)
                return;
            this.seriesLabel = cds.labelText;
            this.fitType = cds.FitTypeValue;
            this.lineStyle = cds.LineStyleStore;
            this.symbolStyle = cds.SymbolStyleStore;
            this.offset = cds.OffsetValue;
            this.legendEntry = cds.legendEntryValue;
            this.display = cds.DisplayValue;
            this.autoEnumerate = cds.AutoEnumerateValue;
            SeriesDataStore cid = cds.DataCache;
            if (cid != null && !cds._excludeDataPersistence)
            {
                this.XValues = cid.acu;
                this.YValues = cid.acv;
                this.Y1Values = cid.acw;
                this.Y2Values = cid.acx;
                this.Y3Values = cid.acy;
				this.DataTypes = CreateDataTypes(cid);
            }
            this.DataFields = CreateDataFields(cds);
            if (cds.TagValue is string)
                this.tag = (string)cds.TagValue;
            this.tooltipText = cds.TooltipTextValue;
            this.tooltipTextLegend = cds.TooltipTextLegendValue;
            this.fillStyle = cds.FillStyleStore;
            this.plotFilter = cds.plotFilterValue;
            this.plotFilterMethod = cds.PlotFilterMethodValue;
            this.histogram = cds.HistogramStore;
            
            if (cds.DataLabelStore != null)
            {
                labelVisible = cds.DataLabelStore.Visible;
                labelText = cds.DataLabelStore.Text;
                labelOffset = cds.DataLabelStore.Offset;
                labelCompass = cds.DataLabelStore.Compass;
                labelFilter = cds.DataLabelStore.Filter;
                labelConnected = cds.DataLabelStore.Connected;
                if (cds.DataLabelStore._style.d())
                    labelStyle = cds.DataLabelStore.StyleName;
                else
                    labelStyle = "";
            }
        }

        public void ApplyTo(ChartDataSeries cds)
        {
            if (cds == null)
                return;
            cds.labelText = this.seriesLabel;
            cds.FitTypeValue = this.fitType;
            cds.LineStyleStore = this.lineStyle;
            if (cds.LineStyleStore != null)
                cds.LineStyleStore.e = cds;
            cds.SymbolStyleStore = this.symbolStyle;
            if (cds.SymbolStyleStore != null)
                cds.SymbolStyleStore.h = cds;
            cds.OffsetValue = this.offset;
            cds.DisplayValue = display;
            cds.legendEntryValue = legendEntry;
            cds.AutoEnumerateValue = autoEnumerate;
            SeriesDataStore cid = cds.DataCache;
            if (cid != null && !cds._excludeDataPersistence)
            {
                cid.acu = XValues;
                cid.acv = YValues;
                cid.acw = Y1Values;
                cid.acx = Y2Values;
                cid.acy = Y3Values;
				SetDataTypes(cid, this.DataTypes);
            }
            this.SetDataFields(cds);
            if (tag.Length != 0)
                cds.TagValue = tag;
            cds.TooltipTextValue = tooltipText;
            cds.TooltipTextLegendValue = tooltipTextLegend;

            if (fillStyle != null)
            {
                cds.FillStyleStore = fillStyle;
                cds.FillStyleStore.parent = cds;
            }
            cds.plotFilterValue = plotFilter;
            cds.PlotFilterMethodValue = plotFilterMethod;

            if (cds.DataLabelStore != null)
            {
                cds.DataLabelStore._label.m_visible = labelVisible;
                cds.DataLabelStore.ajt = labelText;
                cds.DataLabelStore._label.ais = labelOffset;
                cds.DataLabelStore._label.aiv = labelCompass;
                cds.DataLabelStore.StyleName = labelStyle;
                cds.DataLabelStore.Filter = labelFilter;
                cds.DataLabelStore.Connected = labelConnected;
                cds.ApplyLabelStyle();
            }
            cds.HistogramStore = histogram == null ? new ChartHistogram() : histogram;
            cds.HistogramStore.Series = cds;
        }

        private string GetTypeName(Type type)
        {
            string name = type.ToString();
            if (name.StartsWith("System."))
                name = name.Substring("System.".Length);
            return name;
        }

        private void SetDataFields(ChartDataSeries cds)
        {
            if (this.DataFields != null && !this.DataFields.Equals(string.Empty))
            {
                string[] fields = this.DataFields.Split(new char[1] { ';' });
                if (fields.Length == 5)
                {
                    cds.X.ads = fields[0];
                    cds.Y.ads = fields[1];
                    cds.Y1.ads = fields[2];
                    cds.Y2.ads = fields[3];
                    cds.Y3.ads = fields[4];
                }
            }
        }
		#region Helpers
        private string CreateDataFields(ChartDataSeries cds)
        {
            return cds.X.ads + ";" + cds.Y.ads + ";" + cds.Y1.ads + ";" + cds.Y2.ads + ";" + cds.Y3.ads;
        }
		#endregion
        private Type ResolveType(string typeName)
        {
            string name = typeName;
            if (name.IndexOf('.') < 0)
                name = "System." + typeName;
            return Type.GetType(name);
        }

        private void SetDataTypes(SeriesDataStore id, string s)
        {
			if (s != null && !s.Equals(string.Empty)) {
				string[] typeNames = s.Split(new char[1] {';'});
				for (int index = 0; index < typeNames.Length; ++index) {
					if (index < id.acz.Length)
						id.acz[index] = this.ResolveType(typeNames[index]);
				}
			}
		}


		#region Helpers
		private string CreateDataTypes(SeriesDataStore id)
		{
			Type[] types = id.acz;
			return this.GetTypeName(types[0]) + ";" + this.GetTypeName(types[1]) + ";" + this.GetTypeName(types[2]) + ";" + this.GetTypeName(types[3]) + ";" + this.GetTypeName(types[4]);
		}

		private double[] ConvertStringToDoubleArray(string text)
		{
			return ChartGeometry.a(text, ';');
		} 

		private string ConvertDoubleArrayToString(double[] values)
		{
			return ChartGeometry.a(values, ';');
		}
		#endregion

		internal double[] XValues
		{
			get
			{
				return this.ConvertStringToDoubleArray(this.xText);
			}
			set
			{
				this.xText = this.ConvertDoubleArrayToString(value);
			}
		}

		internal double[] YValues
		{
			get
			{
				return this.ConvertStringToDoubleArray(this.yText);
			}
			set
			{
				this.yText = this.ConvertDoubleArrayToString(value);
			}
		}

		internal double[] Y1Values
		{
			get
			{
				return this.ConvertStringToDoubleArray(this.y1Text);
			}
			set
			{
				this.y1Text = this.ConvertDoubleArrayToString(value);
			}
		}

		internal double[] Y2Values
		{
			get
			{
				return this.ConvertStringToDoubleArray(this.y2Text);
			}
			set
			{
				this.y2Text = this.ConvertDoubleArrayToString(value);
			}
		}

		internal double[] Y3Values
		{
			get
			{
				return this.ConvertStringToDoubleArray(this.y3Text);
			}
			set
			{
				this.y3Text = this.ConvertDoubleArrayToString(value);
			}
		}
	}

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DorviRoDataConverterException : Exception
    {
        public object ExceptionValue;

        public DorviRoDataConverterException(string msg,object val)  : base(msg)
        {
            this.ExceptionValue = val;
        }
    }
}
