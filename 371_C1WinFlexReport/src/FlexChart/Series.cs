/*
 * Models one series of a chart field in a report: a data source name, an X expression and up to
 * four indexed Y expressions, a script-driven label, chart type, visibility, symbol settings,
 * three styles and a hyperlink. Property setters store a value and raise a change only when it
 * differs from the current one. A private props table maps each property name to a write delegate
 * and a read delegate for the report serializer, while the ShouldSerialize/Reset pairs serve the
 * designer. CopyTo pushes appearance settings onto a chart engine series, and AfterRender and
 * ResetState clear the label and hyperlink state between runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using DorviRo;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.FlexChart;
using C1.Win.BeldaTor.Serialization;
using C1.Win.TalleRen;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.Localization;

namespace C1.Win.FlexReport.FlexChart
{
	using DorviRo = global::DorviRo;
	public class Series : ChartNamedObject, IScriptContextProvider, IStyleOwner
	{
		/// <summary>
		/// Indexed Y expressions: slot 0 backs YExpression and slots 1 to 3 back Y1Expression
		/// through Y3Expression. A null array and an empty array both mean no expressions.
		/// </summary>
		private string[] _yExpressions;
		private string _dataSourceName;
		private string _xExpression;
		private ScriptStringValue _label;
		/// <summary>
		/// Null means the series sets no chart type of its own; CopyTo passes the null on
		/// unchanged.
		/// </summary>
		private System.Nullable<DorviRo.ChartType> _chartType;
		private DorviRo.SeriesVisibility _visibility;
		private double _symbolSize;
		private DorviRo.SymbolMarker _symbolMarker;
		private ChartStyle _style;
		private ChartStyle _altStyle;
		private ChartStyle _symbolStyle;
		private ReportHyperlink _hyperlink;

		/// <summary>
		/// Never assigned, so it holds null, the default of a nullable. A new series therefore
		/// starts with no chart type, and ShouldSerializeChartType reports false.
		/// </summary>
		private static readonly Nullable<DorviRo.ChartType> c_DefChartType;
		private const DorviRo.SeriesVisibility c_DefVisibility = SeriesVisibility.Visible;
		/// <summary>
		/// The same constant feeds the DefaultValue attribute on SymbolSize and the serializer's
		/// writer. The description gives the unit as twips, so 150 means 150 / 20 = 7.5 points.
		/// </summary>
		private const double c_DefSymbolSize = 150;
		/// <summary>
		/// The enum's zero value; it is also used by the DefaultValue attribute and by the
		/// serializer's writer.
		/// </summary>
		private const DorviRo.SymbolMarker c_DefSymbolMarker = default(DorviRo.SymbolMarker);

		/// <summary>
		/// The sub-objects are created once here and never replaced. AssignFrom and the setters
		/// copy into them, so references returned by Style, AltStyle, SymbolStyle, Label and
		/// Hyperlink stay valid for the life of the series.
		/// </summary>
		public Series()
		{
			// Owner = this lets the label reach the report script context and report its edits
			// through IScriptContextProvider.
			_label = new ScriptStringValue { Owner = this };
			_chartType = c_DefChartType;
			_symbolSize = c_DefSymbolSize;
			_style = new ChartStyle(this, null);
			_altStyle = new ChartStyle(this, null);
			_symbolStyle = new ChartStyle(this, null);
			_hyperlink = new ReportHyperlink { Owner = this };
		}

		/// <summary>
		/// The property grid and the designer serializer find ShouldSerializeX and ResetX methods
		/// by name through reflection. These names must therefore match the property names exactly,
		/// even though the methods are private.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDataSourceName()
		{
			// Null and empty both count as unset. There is no matching Reset method, so the
			// designer offers no reset for this property.
			return !string.IsNullOrEmpty(_dataSourceName);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeXExpression()
		{
			return !string.IsNullOrEmpty(_xExpression);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetXExpression()
		{
			_xExpression = null;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeYExpressions()
		{
			// Same test as HasYExpressions, so an empty array counts as having no expressions.
			return _yExpressions != null && _yExpressions.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetYExpressions()
		{
			_yExpressions = null;
		}


		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeChartType()
		{
			return _chartType.HasValue;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetChartType()
		{
			_chartType = null;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			// The style object decides for itself whether it differs from its defaults; the series
			// only forwards the question.
			return _style.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetStyle()
		{
			_style.Reset();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeAltStyle()
		{
			return _altStyle.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetAltStyle()
		{
			_altStyle.Reset();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeSymbolStyle()
		{
			return _symbolStyle.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetSymbolStyle()
		{
			_symbolStyle.Reset();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHyperlink()
		{
			return _hyperlink.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHyperlink()
		{
			_hyperlink.Reset();
		}


		/// <summary>
		/// A single table serves every series, because it holds only delegates that take the
		/// instance as a parameter.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Each RegisterProp call pairs a property name with a writer and a reader delegate. The
		/// name strings are the keys stored in saved reports, so renaming a constant breaks loading
		/// of existing files. Several writers check ShouldSerialize or emptiness first, so
		/// unchanged sub-objects are left out.
		/// </summary>
		private sealed class PropsTable : PropsTable<Series>
		{
			private const string c_YExpressions = "YExpressions";
			private const string c_DataSourceName = "DataSourceName";
			private const string c_XExpression = "XExpression";
			private const string c_Label = "Label";
			private const string c_ChartType = "ChartType";
			private const string c_Visibility = "Visibility";
			private const string c_SymbolSize = "SymbolSize";
			private const string c_SymbolMarker = "SymbolMarker";
			private const string c_Style = "Style";
			private const string c_AltStyle = "AltStyle";
			private const string c_SymbolStyle = "SymbolStyle";
			private const string c_Hyperlink = "Hyperlink";

			public PropsTable()
            {
				RegisterProp(
					c_YExpressions,
					delegate(C1WriterBase w, Series o)
					{
						// Null and empty arrays are both left unwritten, so a new series loaded
						// from the saved data keeps a null array.
						if (o._yExpressions != null && o._yExpressions.Length > 0)
							w.WriteCollection(c_YExpressions, o._yExpressions, false, false, false, true);
					},
					delegate(C1ReaderBase r, Series o)
					{
						// The stored collection becomes a fresh array that replaces any existing
						// one. A stored empty collection gives an empty array, not null.
						var list = new List<string>();
						r.ReadCollection(list, null);
						o._yExpressions = list.ToArray();
					});

				RegisterProp(
					c_DataSourceName,
					delegate(C1WriterBase w, Series o)
					{
						w.WriteIfNotNullOrEmpty(c_DataSourceName, (string)o._dataSourceName);
					},
					delegate(C1ReaderBase r, Series o)
					{
						o._dataSourceName = r.ReadString();
					});

				RegisterProp(
					c_XExpression,
					delegate(C1WriterBase w, Series o)
					{
						w.WriteIfNotNullOrEmpty(c_XExpression, (string)o._xExpression);
					},
					delegate(C1ReaderBase r, Series o)
					{
						o._xExpression = r.ReadString();
					});

				RegisterProp(
					c_Label,
					delegate(C1WriterBase w, Series o)
					{
						if (o._label.ShouldSerialize())
							w.WriteObject(c_Label, o._label, false, false);
					},
					delegate(C1ReaderBase r, Series o)
					{
						// Reads into the existing object instead of creating a new one, so its
						// Owner link to this series survives loading. The styles and the hyperlink
						// below are read the same way.
						r.ReadObject(o._label);
					});

				RegisterProp(
					c_ChartType,
					delegate(C1WriterBase w, Series o)
					{
						if (o.ShouldSerializeChartType())
							w.WriteNullableEnum(c_ChartType, o._chartType);
					},
					delegate(C1ReaderBase r, Series o)
					{
						// The writer above writes this entry only when a value is present, so a
						// missing entry leaves the chart type null.
						o._chartType = r.ReadNullableEnum<DorviRo.ChartType>();
					});

				RegisterProp(
					c_Visibility,
					delegate(C1WriterBase w, Series o)
					{
						w.WriteEnum(c_Visibility, o._visibility, C1.Win.FlexReport.FlexChart.Series.c_DefVisibility);
					},
					delegate(C1ReaderBase r, Series o)
					{
						o._visibility = r.ReadEnum<DorviRo.SeriesVisibility>();
					});

				RegisterProp(
					c_SymbolSize,
					delegate(C1WriterBase w, Series o)
					{
						w.WriteDouble(c_SymbolSize, o._symbolSize, C1.Win.FlexReport.FlexChart.Series.c_DefSymbolSize);
					},
					delegate(C1ReaderBase r, Series o)
					{
						o._symbolSize = r.ReadDouble();
					});

				RegisterProp(
					c_SymbolMarker,
					delegate(C1WriterBase w, Series o)
					{
						w.WriteEnum(c_SymbolMarker, o._symbolMarker, C1.Win.FlexReport.FlexChart.Series.c_DefSymbolMarker);
					},
					delegate(C1ReaderBase r, Series o)
					{
						o._symbolMarker = r.ReadEnum<DorviRo.SymbolMarker>();
					});

				RegisterProp(
					c_Style,
					delegate(C1WriterBase w, Series o)
					{
						if (o.ShouldSerializeStyle())
							w.WriteObject(c_Style, o._style, false, false);
					},
					delegate (C1ReaderBase r, Series o)
					{
						r.ReadObject(o._style);
					});

				RegisterProp(
					c_AltStyle,
					delegate(C1WriterBase w, Series o)
					{
						if (o.ShouldSerializeAltStyle())
							w.WriteObject(c_AltStyle, o._altStyle, false, false);
					},
					delegate (C1ReaderBase r, Series o)
					{
						r.ReadObject(o._altStyle);
					});

				RegisterProp(
					c_SymbolStyle,
					delegate(C1WriterBase w, Series o)
					{
						if (o.ShouldSerializeSymbolStyle())
							w.WriteObject(c_SymbolStyle, o._symbolStyle, false, false);
					},
					delegate(C1ReaderBase r, Series o)
					{
						r.ReadObject(o._symbolStyle);
					});

				RegisterProp(
					c_Hyperlink,
					delegate(C1WriterBase w, Series o)
					{
						if (o.ShouldSerializeHyperlink())
							w.WriteObject(c_Hyperlink, o._hyperlink, false, false);
					},
					delegate(C1ReaderBase r, Series o)
					{
						r.ReadObject(o._hyperlink);
					});
			}
		}

		/// <summary>
		/// Returns null both when no array exists and when the index is past its end. For example,
		/// with two expressions GetYExpression(3) returns null.
		/// </summary>
		private string GetYExpression(int index)
		{
			if (_yExpressions != null && _yExpressions.Length > index)
				return _yExpressions[index];
			return null;
		}

		/// <summary>
		/// Grows the array to index + 1 slots, copying existing entries and leaving the gaps null.
		/// For example, ["a"] with index 2 becomes ["a", null, value]. The growth happens before
		/// the equality check, so setting null at an index past the end still lengthens the array
		/// with nulls. No change notification is raised in that case, and HasYExpressions then
		/// returns true.
		/// </summary>
		private void SetYExpression(int index, string value)
		{
			if (_yExpressions == null)
				_yExpressions = new string[index + 1];
			else if (_yExpressions.Length <= index)
			{
				var newArray = new string[index + 1];
				for (int i = 0; i < _yExpressions.Length; i++)
					newArray[i] = _yExpressions[i];
				_yExpressions = newArray;
			}

			// String == compares ordinal values, so the change event fires only when the stored
			// text actually differs.
			if (_yExpressions[index] == value)
				return;
			_yExpressions[index] = value;
			OnPropertyChanged();
		}

		/// <summary>
		/// Runs after rendering to release the label's script state and let the hyperlink finish
		/// its own render step. ResetState below resets their evaluated values instead.
		/// </summary>
		internal virtual void AfterRender()
		{
			_label.Deinit();
			_hyperlink.AfterRender();
		}

		internal virtual void ResetState()
		{
			_label.ResetValue();
			_hyperlink.ResetValue();
		}

		/// <summary>
		/// The base call must run first so that Field, which walks Owner, sees the new owner. All
		/// three style fonts then take the chart field's font as parent. They get no parent when
		/// the series is not inside a SeriesCollection owned by a chart field.
		/// </summary>
		protected override void SetOwner(object value)
		{
			base.SetOwner(value);
			FontHolder fontHolder = Field == null ? null : Field.Font;
			_style.Font.Parent = fontHolder;
			_altStyle.Font.Parent = fontHolder;
			_symbolStyle.Font.Parent = fontHolder;
		}

		/// <summary>
		/// Returns a new series with default settings; it takes its values only from a later
		/// AssignFrom.
		/// </summary>
		public override object CreateSame()
		{
			return new Series();
		}

		public override void AssignFrom(object source)
		{
			// A source that is not a Series is ignored, and this series is left unchanged.
			Series src = source as Series;
			if (src == null)
				return;
			// The Y array is cloned so that a later SetYExpression on either series does not write
			// into the other's array. The sub-objects are copied into this series' own instances,
			// so their owner links stay unchanged.
			_yExpressions = src._yExpressions == null ? null : (string[])src._yExpressions.Clone();
			_dataSourceName = src._dataSourceName;
			_xExpression = src._xExpression;
			_label.AssignFrom(src._label);
			_chartType = src._chartType;
			_visibility = src._visibility;
			_symbolSize = src._symbolSize;
			_symbolMarker = src._symbolMarker;
			_style.AssignFrom(src._style);
			_altStyle.AssignFrom(src._altStyle);
			_symbolStyle.AssignFrom(src._symbolStyle);
			_hyperlink.AssignFrom(src._hyperlink);
		}

		/// <summary>
		/// Copies chart type, style, symbol style, marker, symbol size and visibility onto a chart
		/// engine series. AltStyle, label, expressions, data source and hyperlink are not copied
		/// here. The method is virtual, so derived series can add their own settings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CopyTo(C1.Win.BeldaTor.FlexChart.Series dst)
		{
			dst.ChartType = _chartType;
			_style.CopyTo(dst.Style);
			_symbolStyle.CopyTo(dst.SymbolStyle);
			dst.SymbolMarker = _symbolMarker;
			dst.SymbolSize = _symbolSize;
			dst.Visibility = _visibility;
		}

		/// <summary>
		/// Walks up two levels, from the series to its SeriesCollection and then to that
		/// collection's owner. Returns null when either step is missing or has another type;
		/// SetOwner relies on that null to clear the font parents.
		/// </summary>
		public override FlexChartFieldBase Field
		{
			get
			{
				var collection = Owner as SeriesCollection;
				return collection == null ? null : collection.Owner as FlexChartFieldBase;
			}
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.DataSource", "The series's data source. The default is to use the chart's data source.")]
		public string DataSourceName
		{
			get
			{
				return _dataSourceName;
			}
			set
			{
				if (_dataSourceName == value)
					return;
				_dataSourceName = value;
				OnPropertyChanged();
			}
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.XExpression", "Specifies an expression used to obtain X data.")]
		public string XExpression
		{
			get
			{
				return _xExpression;
			}
			set
			{
				if (_xExpression == value)
					return;
				_xExpression = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Shorthand for slot 0 of YExpressions; setting it creates the array when none exists.
		/// </summary>
		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.YExpression", "Specifies an expression used to obtain Y data.")]
		public string YExpression
		{
			get
			{
				return GetYExpression(0);
			}
			set
			{
				SetYExpression(0, value);
			}
		}

		[C1Category(typeof(AttrStrings), "Additional")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.Y1Expression", "Specifies an expression used to obtain Y1 data for Hi-Lo, Hi-Lo-Open-Close, Candle and Bubble charts.")]
		public string Y1Expression
		{
			get
			{
				return GetYExpression(1);
			}
			set
			{
				SetYExpression(1, value);
			}
		}

		[C1Category(typeof(AttrStrings), "Additional")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.Y2Expression", "Specifies an expression used to obtain Y2 data for Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
		public string Y2Expression
		{
			get
			{
				return GetYExpression(2);
			}
			set
			{
				SetYExpression(2, value);
			}
		}

		[C1Category(typeof(AttrStrings), "Additional")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.Y3Expression", "Specifies an expression used to obtain Y3 data for Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
		public string Y3Expression
		{
			get
			{
				return GetYExpression(3);
			}
			set
			{
				SetYExpression(3, value);
			}
		}

		[Browsable(false)]
		public bool HasYExpressions
		{
			get
			{
				return _yExpressions != null && _yExpressions.Length > 0;
			}
		}

		/// <summary>
		/// The setter stores the given array itself and compares by reference. Changing an element
		/// of the returned array in place therefore raises no change notification.
		/// </summary>
		public string[] YExpressions
		{
			get
			{
				return _yExpressions;
			}
			set
			{
				if (_yExpressions == value)
					return;
				_yExpressions = value;
				OnPropertyChanged();
			}
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.Label", "Text or expression yielding the label of the series.")]
		public ScriptStringValue Label
		{
			get
			{
				return _label;
			}
			set
			{
				// The reference check only skips assigning the label to itself. Any other value is
				// copied into the existing label through SetProp, and a change is raised only when
				// SetProp reports one.
				if ((object)_label == (object)value)
					return;
				if (_label.SetProp(value))
					OnPropertyChanged();
			}
		}

		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.Style", "Specifies the series style.")]
		public ChartStyle Style
		{
			get
			{
				return _style;
			}
		}

		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.AltStyle", "Specifies the series alternative style.")]
		public ChartStyle AltStyle
		{
			get
			{
				return _altStyle;
			}
		}

		[C1Category(typeof(AttrStrings), "Chart")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.ChartType", "Specifies the series chart type.")]
		public Nullable<DorviRo.ChartType> ChartType
		{
			get
			{
				return _chartType;
			}
			set
			{
				if (_chartType == value)
					return;
				_chartType = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefVisibility)]
		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.Visibility", "Specifies the series visibility.")]
		public DorviRo.SeriesVisibility Visibility
		{
			get
			{
				return _visibility;
			}
			set
			{
				if (_visibility == value)
					return;
				_visibility = value;
				OnPropertyChanged();
			}
		}

		[C1Category(typeof(AttrStrings), "Symbol")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.SymbolStyle", "Specifies the series symbol style.")]
		public ChartStyle SymbolStyle
		{
			get
			{
				return _symbolStyle;
			}
		}

		[DefaultValue(c_DefSymbolSize)]
		[C1Category(typeof(AttrStrings), "Symbol")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.SymbolSize", "Specifies the size (in twips) of the symbols used to render this Series.")]
		public double SymbolSize
		{
			get
			{
				return _symbolSize;
			}
			set
			{
				if (_symbolSize == value)
					return;
				_symbolSize = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefSymbolMarker)]
		[C1Category(typeof(AttrStrings), "Symbol")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.SymbolMarker", "Specifies the shape of marker to use for each data point in the series.")]
		public DorviRo.SymbolMarker SymbolMarker
		{
			get
			{
				return _symbolMarker;
			}
			set
			{
				if (_symbolMarker == value)
					return;
				_symbolMarker = value;
				OnPropertyChanged();
			}
		}

		[C1Category(typeof(AttrStrings), "Navigation")]
		[C1Description(typeof(AttrStrings), "FlexChartSeries.Hyperlink", "The hyperlink associated with the series.")]
		public ReportHyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
			set
			{
			}
		}

		/// <summary>
		/// Label and hyperlink have this series as Owner and call back here, so their edits become
		/// a property change of the series.
		/// </summary>
		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}

		/// <summary>
		/// The script context of the containing report, or null while the series is not attached to
		/// a report.
		/// </summary>
		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get
			{
				var report = ParentReport;
				return report == null ? null : report.ScriptContext;
			}
		}
	}
}
