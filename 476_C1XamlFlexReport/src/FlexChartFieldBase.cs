/*
 * Defines the shared base for report fields that render a chart: it holds the data source name,
 * font, header, footer, legend, plot style, tooltip text and palette, and turns them into a
 * rendered chart brick. Sub-objects are created once in the constructor and are never replaced;
 * setters, AssignFrom and deserialization copy values into them. A derived class supplies
 * BuildFlexChart, and InternalBuildBrick wraps it so that any exception becomes an error-message
 * brick. The nested PropsTable maps each property to a named read and write pair for report
 * serialization.
 */
using System;
using DorviRo;
using C1.Xaml.Document;
using C1.Xaml.Document.FlexChart;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.FlexChart;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.Serialization;
using ChartTitle = C1.Xaml.FlexReport.FlexChart.ChartTitle;
using Legend = C1.Xaml.FlexReport.FlexChart.Legend;
using ChartStyle = C1.Xaml.FlexReport.FlexChart.ChartStyle;

namespace C1.Xaml.FlexReport
{
	/// <summary>
	/// Base class for chart fields.
	/// </summary>
	public abstract class FlexChartFieldBase : FieldBase, IStyleOwner
	{
		private const Palette c_DefPalette = Palette.Standard;
		private const string c_DefToolTipText = "{value}";

		private string _dataSourceName;
		private FontHolder _font;
		private ChartTitle _header;
		private ChartTitle _footer;
		private Legend _legend;
		private ChartStyle _plotStyle;
		private Palette _palette;
		private string _toolTipText = c_DefToolTipText;

		public FlexChartFieldBase()
		{
			// The font holder starts with no parent, and ParentReport links it to the report's
			// font later; FontChanged turns its changes into a property change of the field.
			_font = new FontHolder(null);
			_font.PropertyChanged += FontChanged;
			// Header, footer and legend receive this field as their owner; the plot style also
			// shares the same font holder instance, which is why _font is updated in place rather
			// than reassigned.
			_header = new ChartTitle(this);
			_footer = new ChartTitle(this);
			_legend = new Legend(this);
			_plotStyle = new ChartStyle(this, Font);
		}

		public override BraneLia ParentReport
		{
			get => base.ParentReport;
			internal set
			{
				base.ParentReport = value;
				// Attaching to a report makes the report's font the parent of the field's font
				// holder; detaching (null) removes that link.
				_font.Parent = value == null ? null : value.Font;
			}
		}

		/// <summary>
		/// Gets or sets datasource name of the field.
		/// </summary>
		public string DataSourceName
		{
			get => _dataSourceName;
			set
			{
				if (_dataSourceName == value)
					return;
				_dataSourceName = value;
				OnPropertyChanged();
			}
		}

		#region Serializer condition
		internal bool ShouldSerializeDataSourceName()
		{
			return !string.IsNullOrEmpty(_dataSourceName);
		}
		internal void ResetDataSourceName()
		{
			_dataSourceName = null;
		}
		#endregion

		#region Font
		/// <summary>
		/// Gets or sets font settings.
		/// </summary>
		public FontHolder Font
		{
			get => _font;
			set
			{
				// Values are copied into the existing holder, so the FontChanged subscription and
				// the reference held by the plot style stay valid; PropertyChanged is raised only
				// when AssignFrom reports a change.
				if (!_font.AssignFrom(value))
					return;
				OnPropertyChanged();
			}
		}

		#region Serializer condition
		internal bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}
		internal void ResetFont()
		{
			// Like the other Reset methods in this class, this restores defaults without raising
			// PropertyChanged.
			_font.Reset();
		}
		#endregion

		#endregion

		#region Header
		/// <summary>
		/// Gets settings of header.
		/// </summary>
		public ChartTitle Header
		{
			get => _header;
		}

		#region Serializer condition
		internal bool ShouldSerializeHeader()
		{
			return _header.ShouldSerialize();
		}
		internal void ResetHeader()
		{
			_header.Reset();
		}
		#endregion

		#endregion

		#region Footer
		/// <summary>
		/// Gets settings of footer.
		/// </summary>
		public ChartTitle Footer
		{
			get => _footer;
		}

		#region Serializer condition
		internal bool ShouldSerializeFooter()
		{
			return _footer.ShouldSerialize();
		}
		internal void ResetFooter()
		{
			_footer.Reset();
		}
		#endregion

		#endregion

		#region Legend
		/// <summary>
		/// Gets settings of legend.
		/// </summary>
		public Legend Legend
		{
			get => _legend;
		}

		#region Serializer condition
		internal bool ShouldSerializeLegend()
		{
			return _legend.ShouldSerialize();
		}
		internal void ResetLegend()
		{
			_legend.Reset();
		}
		#endregion

		#endregion

		#region Plot style

		/// <summary>
		/// Gets plot style.
		/// </summary>
		public ChartStyle PlotStyle
		{
			get => _plotStyle;
		}

		#region Serializer condition
		internal bool ShouldSerializePlotStyle()
		{
			return _plotStyle.ShouldSerialize();
		}
		internal void ResetPlotStyle()
		{
			_plotStyle.Reset();
		}
		#endregion

		#endregion

		#region Tooltip Text
		internal string ToolTipText
		{
			get => _toolTipText;
			set
			{
				if (_toolTipText == value)
					return;
				_toolTipText = value;
				OnPropertyChanged();
			}
		}

		#region Serializer condition
		internal bool ShouldSerializeToolTipText()
		{
			// Only a tooltip that differs from "{value}" is written; for example "{seriesName}:
			// {value}" is saved, while "{value}" itself is omitted.
			return _toolTipText != c_DefToolTipText;
		}
		internal void ResetToolTipText()
		{
			_toolTipText = c_DefToolTipText;
		}
		#endregion

		#endregion

		#region Pallette
		[System.ComponentModel.DefaultValue(c_DefPalette)]
		public Palette Palette
		{
			get => _palette;
			set
			{
				if (_palette == value)
					return;
				_palette = value;
				OnPropertyChanged();
			}
		}
		#endregion

		#region Event handlers
		internal virtual void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
		}
		#endregion

		#region Private methods
		#region Style
		/// <summary>
		/// Builds the field's style from its style key and caches it in m_StyleCache; callers
		/// invoke this lazily, only when no cached style exists yet.
		/// </summary>
		private void InitStyle()
		{
			var sk = new StyleKey();
			BuildStyleKey(sk);
			m_StyleCache.BuildStyle(sk);
		}

		#endregion

		#region Chart
		/// <summary>
		/// Assembles a chart brick: the derived class's chart goes into a render object, a fragment
		/// wraps that object, and split behavior, the cached style and the render bounds are copied
		/// from the field.
		/// </summary>
		private FlexChartBrick BuildChartBrick()
		{
			var br = new FlexChartBrick(this);
			var chart = BuildFlexChart();
			br.RenderObject = new RenderFlexChart();
			br.RenderObject.Chart = chart;
			br.RenderFragment = new RenderFlexChartFragment(br.RenderObject);
			br.SplitHorzBehavior = SplitHorzBehavior;
			br.SplitVertBehavior = SplitVertBehavior;
			if (m_StyleCache.Style == null)
				InitStyle();
			br.RenderObject.Style.Parents = m_StyleCache.Style;
			br.Bounds = m_RenderBounds;
			return br;
		}

		/// <summary>
		/// Builds actual flex chart.
		/// </summary>
		protected abstract ChartBase BuildFlexChart();
		#endregion

		#region Copy data from field
		/// <summary>
		/// Copies header, footer, legend, plot style and palette onto the built chart; derived
		/// classes can override this to copy more settings.
		/// </summary>
		internal virtual void BuildChartVisualProps(ChartBase dst)
		{
			var ff = Font.Font;
			Header.CopyTo(dst.Header);
			Footer.CopyTo(dst.Footer);
			Legend.CopyTo(dst.Legend);
			PlotStyle.CopyTo(dst.PlotStyle);
			dst.Palette = _palette;
		}
		#endregion

		#region Datasource
		/// <summary>
		/// An empty or null name means no data source and returns null, while a name missing from
		/// the report's data sources throws, and the message includes the name.
		/// </summary>
		protected DataSource GetDataSource()
		{
			if(string.IsNullOrEmpty(_dataSourceName))
				return null;
			var ds = ParentReport.DataSources.FindByName(_dataSourceName);
			if (ds == null)
				throw new Exception(string.Format(Strings.FlexChartDataSourceNotFound, _dataSourceName));
			return ds;
		}
		#endregion
		#endregion

		#region Internal Implementation of FieldBase
		/// <summary>
		/// Chart fields default to no auto-sizing in either direction and never split across pages.
		/// </summary>
		internal override AutoSizeBehavior GetDefAutoWidth() { return AutoSizeBehavior.None; }
		internal override AutoSizeBehavior GetDefAutoHeight() { return AutoSizeBehavior.None; }
		internal override SplitBehavior GetDefSplitHorzBehavior() { return SplitBehavior.Never; }
		internal override SplitBehavior GetDefSplitVertBehavior() { return SplitBehavior.Never; }

		/// <summary>
		/// Content size is the current client size, so auto-sizing leaves a chart field at its set
		/// size.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
			return GetClientHeight();
		}
		internal override double GetContentAutoWidth(double height)
		{
			return GetClientWidth();
		}
		internal override void GetContentAutoSize(out double width, out double height)
		{
			width = GetClientWidth();
			height = GetClientHeight();
		}

		/// <summary>
		/// Build field engine
		/// </summary>
		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			// Any exception while building the chart, including one thrown from BuildFlexChart, is
			// replaced with an error-message brick that names the field, so the report still
			// renders.
			FieldBrickBase br;
			try
			{
				br = BuildChartBrick();
				if (m_StyleCache.Style == null)
					InitStyle();
				br.RenderObject.Style.Parents = m_StyleCache.Style;
			}
			catch (Exception ex)
			{
				br = ParentReport.BuildErrorMessageBrick(this, string.Format(Strings.FlexChartCanNotRender + "\r\n\r\n", Name), ex);
			}
			// Both the normal brick and the error brick are attached to the subsection's render
			// tree and receive the field's split behavior and bounds.
			subSectionBrick.RenderObject.ChildObjects.Add(br.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(br.RenderFragment);
			br.SplitHorzBehavior = SplitHorzBehavior;
			br.SplitVertBehavior = SplitVertBehavior;
			br.Bounds = m_RenderBounds;
			return br;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			// Only chart bricks get the cached style re-applied; an error-message brick is left as
			// it is.
			if (brick is FlexChartBrick)
			{
				if (m_StyleCache.Style == null)
					InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}
		#endregion

		#region Implementation of ICloneOwner
		/// <summary>
		/// Copy all properties from source report object to current report object.
		/// </summary>
		/// <param name="source">Object which from copy all properties.</param>
		/// <param name="assignName">True if Name property has been assigned.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// The base class copies the common field properties first; if the source is not a
			// chart field, only those are copied.
			base.AssignFrom(source, assignName);
			var src = source as FlexChartFieldBase;
			if (src == null)
				return;
			_dataSourceName = src._dataSourceName;
			// Sub-objects are filled in place to keep their owner links, while the scalar fields
			// are set directly without raising PropertyChanged.
			_font.AssignFrom(src._font);
			_header.AssignFrom(src._header);
			_footer.AssignFrom(src._footer);
			_legend.AssignFrom(src._legend);
			_plotStyle.AssignFrom(src._plotStyle);
			_toolTipText = src._toolTipText;
			_palette = src._palette;
		}
		#endregion

		#region IStyleOwner Member
		/// <summary>
		/// Exposes this field to owned sub-objects through the explicit IStyleOwner interface.
		/// </summary>
		FlexChartFieldBase IStyleOwner.Field => this;

		#endregion

		#region Serialization
		/// <summary>
		/// Because the class is nested, the constraint on T lets the write and read lambdas reach
		/// this class's private fields directly.
		/// </summary>
		internal class PropsTable<T> : FieldBase.PropsTable<T> where T : FlexChartFieldBase
		{
			#region Const
			private const string c_DataSourceName = "DataSourceName";
			private const string c_Font = "Font";
			private const string c_Header = "Header";
			private const string c_Footer = "Footer";
			private const string c_Legend = "Legend";
			private const string c_PlotStyle = "PlotStyle";
			private const string c_ToolTipText = "ToolTipText";
			private const string c_Palette = "Palette";
			#endregion

			public PropsTable()
			{
				RegisterProp(c_DataSourceName,
					(w, o) =>
					{
						// The data source name is written only when it is neither null nor empty,
						// which matches ShouldSerializeDataSourceName.
						w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName);
					},
					(r, o) =>
					{
						// Readers assign fields directly and bypass the setters, so loading a
						// report raises no property change notifications.
						o._dataSourceName = r.ReadString();
					});

				RegisterProp(c_Font,
					(w, o) =>
					{
						w.WriteFont(c_Font, o._font);
					},
					(r, o) =>
					{
						r.ReadFont(o._font);
					});

				RegisterProp(c_Header,
					(w, o) =>
					{
						// Each sub-object is written only when its own ShouldSerialize reports
						// non-default settings; on reading it is filled in place.
						if (o.ShouldSerializeHeader())
							w.WriteObject(c_Header, o._header);
					},
					(r, o) =>
					{
						r.ReadObject(o._header);
					});

				RegisterProp(c_Footer,
					(w, o) =>
					{
						if (o.ShouldSerializeFooter())
							w.WriteObject(c_Footer, o._footer);
					},
					(r, o) =>
					{
						r.ReadObject(o._footer);
					});

				RegisterProp(c_Legend,
					(w, o) =>
					{
						if (o.ShouldSerializeLegend())
							w.WriteObject(c_Legend, o._legend);
					},
					(r, o) =>
					{
						r.ReadObject(o._legend);
					});

				RegisterProp(c_PlotStyle,
					(w, o) =>
					{
						if (o.ShouldSerializePlotStyle())
							w.WriteObject(c_PlotStyle, o._plotStyle);
					},
					(r, o) =>
					{
						r.ReadObject(o._plotStyle);
					});

				RegisterProp(c_ToolTipText,
					(w, o) =>
					{
						if (o.ShouldSerializeToolTipText())
							w.WriteString(c_ToolTipText, o._toolTipText);
					},
					(r, o) =>
					{
						o._toolTipText = r.ReadString();
					});

				RegisterProp(c_Palette,
					(w, o) =>
					{
						// The palette is passed to the writer together with c_DefPalette as its
						// default value.
						w.WriteEnum(c_Palette, o._palette, c_DefPalette);
					},
					(r, o) =>
					{
						o._palette = r.ReadEnum<Palette>();
					});
			}
		}
		#endregion
	}
}
