/*
 * Models one chart data series: its data values, display and curve-fit options, and five owned
 * style sub-objects, with change notification and persistence. Init creates the sub-objects once
 * and forwards each one's PropertyChanged, and the values collection's CollectionChanged, to this
 * series' OnPropertyChanged under the matching property name. Scalar setters ignore an assignment
 * of the current value and otherwise raise OnPropertyChanged. IsDefault, the ShouldSerialize
 * methods and the writer lambdas of the shared props table all compare against the same defaults,
 * so only non-default state is written. The reader lambdas fill the existing fields and
 * sub-objects in place.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a data series object.
	/// </summary>
	public class ChartDataSeries : ChartObject
	{
		private const string c_Label = "Label";
		/// <summary>
		/// Null means no label. Null is also the only state ShouldSerializeLabel treats as unset,
		/// so an empty string still counts as set and is persisted.
		/// </summary>
		private string _label;

		private const string c_Connected = "Connected";
		private bool _connected = false;
		/// <summary>
		/// This constant feeds both the DefaultValue attribute on Connected and the writer lambda.
		/// Changing one without the other would make the designer and the file disagree on what the
		/// default is.
		/// </summary>
		private const bool c_DefConnected = false;
		private const string c_DataValues = "DataValues";
		/// <summary>
		/// The collection is created once and never replaced. Init hooks its CollectionChanged, and
		/// both AssignFrom and the reader fill this same instance.
		/// </summary>
		private readonly ChartDataValuesCollection _values = new ChartDataValuesCollection();

		private const string c_DataLabel = "DataLabel";
		private const string c_Display = "Display";
		private ChartSeriesDisplay _display = ChartSeriesDisplay.Show;
		private const ChartSeriesDisplay c_DefDisplay = ChartSeriesDisplay.Show;
		private const string c_FillStyle = "FillStyle";
		private const string c_FitType = "FitType";
		private ChartFitType _fitType = ChartFitType.Line;
		private const ChartFitType c_DefFitType = ChartFitType.Line;
		private const string c_LegendEntry = "LegendEntry";
		private bool _legendEntry = true;
		private const bool c_DefLegendEntry = true;
		private const string c_LineStyle = "LineStyle";
		private const string c_SymbolStyle = "SymbolStyle";
		private const string c_Offset = "Offset";
		/// <summary>
		/// The field can be initialized from c_DefOffset, which is declared below it, because
		/// constants are resolved at compile time and field order does not matter for them.
		/// </summary>
		private int _offset = c_DefOffset;
		private const int c_DefOffset = 0;
		private const string c_Histogram = "Histogram";
		private const string c_PlotFilter = "PlotFilter";
		private int _plotFilter = c_DefPlotFilter;
		/// <summary>
		/// Plot filter defaults to 1, not 0. IsDefault checks against this literal separately, so
		/// the two values must stay in step.
		/// </summary>
		private const int c_DefPlotFilter = 1;
		private const string c_PlotFilterMethod = "PlotFilterMethod";
		private ChartPlotFilterMethod _plotFilterMethod = c_DefPlotFilterMethod;
		private const ChartPlotFilterMethod c_DefPlotFilterMethod = ChartPlotFilterMethod.None;

		/// <summary>
		/// These five sub-objects are created by Init and never reassigned afterwards. The event
		/// handlers attached there therefore stay valid for the whole life of the series.
		/// </summary>
		private ChartDataLabel _dataLabel;
		private ChartSeriesHistogram _histogram;
		private ChartFillStyle _fillStyle;
		private ChartLineStyle _lineStyle;
		private ChartSymbolStyle _symbolStyle;
		/// <summary>
		/// This is the owning collection, or null when the series is detached. It is set only
		/// through the Parent property, which also rewires the data label's base style.
		/// </summary>
		private ChartDataSeriesCollection _parent;

		/// <summary>
		/// Creates instance of <see cref="ChartDataSeries"/> object.
		/// </summary>
		public ChartDataSeries()
		{
			Init();
		}

		/// <summary>
		/// Builds the owned sub-objects and subscribes to their change events. It must run before
		/// any property is used, because every sub-object getter returns these fields directly.
		/// </summary>
		private void Init()
		{
			_dataLabel = new ChartDataLabel();
			_histogram = new ChartSeriesHistogram();
			// The fill style is the only sub-object constructed with a reference back to this
			// series.
			_fillStyle = new ChartFillStyle(this);
			_lineStyle = new ChartLineStyle();
			_symbolStyle = new ChartSymbolStyle();

			// Each lambda ignores the sender and event args. It re-raises the change as a change
			// of the whole sub-object property on this series, so listeners only need to watch the
			// series.
			_dataLabel.PropertyChanged += (sender, e) => this.OnPropertyChanged(c_DataLabel);
			_histogram.PropertyChanged += (sender, e) => this.OnPropertyChanged(c_Histogram);
			_fillStyle.PropertyChanged += (sender, e) => this.OnPropertyChanged(c_FillStyle);
			_lineStyle.PropertyChanged += (sender, e) => this.OnPropertyChanged(c_LineStyle);
			_symbolStyle.PropertyChanged += (sender, e) => this.OnPropertyChanged(c_SymbolStyle);
			_values.CollectionChanged += (sender, e) => this.OnPropertyChanged(c_DataValues);
		}

		#region object model

		internal ChartDataSeriesCollection Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
				// When the series is attached, the data label style inherits from the chart's
				// DefaultLabelStyle, reached through the collection's Parent and then Chart.
				// Setting the parent to null clears the base style.
				_dataLabel.Style.SetBaseStyle(_parent == null ? null : _parent.Parent.Chart.DefaultLabelStyle);
			}
		}

		/// <summary>
		/// The label of the data series. Represents the title of the legend item.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.Label", "The label of the data series. Represents the title of the legend item.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public string Label
		{
			get
			{
				return _label;
			}
			set
			{
				// String equality compares content here, so assigning an equal string raises no
				// PropertyChanged.
				if (_label == value)
				{
					return;
				}
				_label = value;
				this.OnPropertyChanged(c_Label);
			}
		}

		/// <summary>
		/// This is internal rather than private because the props table writer and IsDefault call
		/// it as well as the designer.
		/// </summary>
		internal bool ShouldSerializeLabel()
		{
			return _label != null;
		}

		/// <summary>
		/// Found by name through the standard designer Reset convention; it goes through the setter
		/// so a notification is raised.
		/// </summary>
		private void ResetLabel()
		{
			this.Label = null;
		}

		/// <summary>
		/// <para> Indicates whether the 3D series points are connected with lines.</para>
		/// <para>(For 3D Scatter chart with PointData layout only.)</para>
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.Connected", "Indicates whether the 3D series points are connected with lines. (For 3D Scatter chart with PointData layout only.)")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[DefaultValue(c_DefConnected)]
		public bool Connected
		{
			get
			{
				return _connected;
			}
			set
			{
				if (_connected == value)
				{
					return;
				}
				_connected = value;
				this.OnPropertyChanged(c_Connected);
			}
		}

		/// <summary>
		/// The collection of data values for the data series.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.DataValues", "The collection of data values for the data series.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartDataValuesCollection DataValues
		{
			get
			{
				return _values;
			}
		}

		/// <summary>
		/// An empty values collection is treated as default and is skipped when writing.
		/// </summary>
		private bool ShouldSerializeDataValues()
		{
			return _values.Count > 0;
		}

		/// <summary>
		/// The data label object (for 2D charts only).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.DataLabel", "The data label object (for 2D charts only).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartDataLabel DataLabel
		{
			get
			{
				return _dataLabel;
			}
		}

		/// <summary>
		/// Like the other sub-object checks, this delegates to the child's own IsDefault, so a
		/// label with any changed setting is persisted as a whole object.
		/// </summary>
		private bool ShouldSerializeDataLabel()
		{
			return !_dataLabel.IsDefault;
		}

		/// <summary>
		/// The display of the series (for 2D charts only). Used to show, hide or exclude charting of a data series.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.Display", "The display of the series (for 2D charts only). Used to show, hide or exclude charting of a data series.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[DefaultValue(c_DefDisplay)]
		public ChartSeriesDisplay Display
		{
			get
			{
				return _display;
			}
			set
			{
				if (_display == value)
				{
					return;
				}
				_display = value;
				this.OnPropertyChanged(c_Display);
			}
		}

		/// <summary>
		/// The fill style of the data series (for 2D charts only).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.FillStyle", "The fill style of the data series (for 2D charts only).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartFillStyle FillStyle
		{
			get
			{
				return _fillStyle;
			}
		}

		private bool ShouldSerializeFillStyle()
		{
			return !_fillStyle.IsDefault;
		}

		/// <summary>
		/// The curve fit type (for 2D charts only).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.FitType", "The curve fit type (for 2D charts only).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[DefaultValue(c_DefFitType)]
		public ChartFitType FitType
		{
			get
			{
				return _fitType;
			}
			set
			{
				if (_fitType == value)
				{
					return;
				}
				_fitType = value;
				this.OnPropertyChanged(c_FitType);
			}
		}

		/// <summary>
		/// Indicates whether the series label appears in the legend (for 2D charts only).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.LegendEntry", "Indicates whether the series label appears in the legend (for 2D charts only).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[DefaultValue(c_DefLegendEntry)]
		public bool LegendEntry
		{
			get
			{
				return _legendEntry;
			}
			set
			{
				if (_legendEntry == value)
				{
					return;
				}
				_legendEntry = value;
				this.OnPropertyChanged(c_LegendEntry);
			}
		}

		/// <summary>
		/// The line style of the series, including color, thickness and pattern (for 2D charts or 3D Scatter charts with PointData layout).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.LineStyle", "The line style of the series, including color, thickness and pattern (for 2D charts or 3D Scatter charts with PointData layout).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartLineStyle LineStyle
		{
			get
			{
				return _lineStyle;
			}
		}

		private bool ShouldSerializeLineStyle()
		{
			return !_lineStyle.IsDefault;
		}

		/// <summary>
		/// The symbol style of the series, including color, size and shape (for 2D charts or 3D Scatter charts with PointData layout).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.SymbolStyle", "The symbol style of the series, including color, size and shape (for 2D charts or 3D Scatter charts with PointData layout).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartSymbolStyle SymbolStyle
		{
			get
			{
				return _symbolStyle;
			}
		}

		private bool ShouldSerializeSymbolStyle()
		{
			return !_symbolStyle.IsDefault;
		}

		/// <summary>
		/// The series offset for appropriate charts (for 2D charts only).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.Offset", "The series offset for appropriate charts (for 2D charts only).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[DefaultValue(c_DefOffset)]
		public int Offset
		{
			get
			{
				return _offset;
			}
			set
			{
				if (_offset == value)
				{
					return;
				}
				_offset = value;
				this.OnPropertyChanged(c_Offset);
			}
		}

		/// <summary>
		/// The histogram settings for histogram chart (for 2D histogram charts only).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.Histogram", "The histogram settings for histogram chart (for 2D histogram charts only).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartSeriesHistogram Histogram
		{
			get
			{
				return _histogram;
			}
		}

		private bool ShouldSerializeHistogram()
		{
			return !_histogram.IsDefault;
		}

		/// <summary>
		/// The plot filter value which optimizes plotting large data arrays (for 2D XY-plot only).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.PlotFilter", "The plot filter value which optimizes plotting large data arrays (for 2D XY-plot only).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[DefaultValue(c_DefPlotFilter)]
		public int PlotFilter
		{
			get
			{
				return _plotFilter;
			}
			set
			{
				if (_plotFilter == value)
				{
					return;
				}
				_plotFilter = value;
				this.OnPropertyChanged(c_PlotFilter);
			}
		}

		/// <summary>
		/// The plot filter method (for 2D XY-plot only).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataSeries.PlotFilterMethod", "The plot filter method (for 2D XY-plot only).")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[DefaultValue(c_DefPlotFilterMethod)]
		public ChartPlotFilterMethod PlotFilterMethod
		{
			get
			{
				return _plotFilterMethod;
			}
			set
			{
				if (_plotFilterMethod == value)
				{
					return;
				}
				_plotFilterMethod = value;
				this.OnPropertyChanged(c_PlotFilterMethod);
			}
		}

		#endregion

		#region ** persistence

		/// <summary>
		/// Returns true only when the base object is default and every field and sub-object matches
		/// its default. The scalar literals here mirror the c_Def constants above. For example, a
		/// series whose only change is PlotFilter = 2 returns false, because the _plotFilter == 1
		/// test fails.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return
					base.IsDefault &&
					!ShouldSerializeLabel() &&
					_connected == false &&
					_display == ChartSeriesDisplay.Show &&
					_fitType == ChartFitType.Line &&
					_legendEntry == true &&
					_offset == 0 &&
					_plotFilter == 1 &&
					_plotFilterMethod == ChartPlotFilterMethod.None &&
					!ShouldSerializeDataValues() &&
					_histogram.IsDefault &&
					_symbolStyle.IsDefault &&
					_lineStyle.IsDefault &&
					_fillStyle.IsDefault &&
					_dataLabel.IsDefault;
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</returns>
		public override string ToString()
		{
			// Falls back to the base text when the label is null or empty, so an unnamed series
			// never shows a blank entry in the designer.
			if (!string.IsNullOrEmpty(_label))
			{
				return _label;
			}
			return base.ToString();
		}

		/// <summary> 
		/// Assigns the value of the property from the parameter to the current instance of the object.
		/// </summary>
		/// <param name="source"><see cref="ChartObject"/> derived object whose properties should be copied to the property of the current instance.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			// A source that is not a ChartDataSeries gets only the base-class copy, and the
			// series-specific state is left unchanged.
			ChartDataSeries src = source as ChartDataSeries;
			if (src == null)
			{
				return;
			}
			// Fields are written directly, bypassing the setters, so none of these scalar copies
			// raises PropertyChanged.
			_label = src._label;
			_connected = src._connected;
			_display = src._display;
			_fitType = src._fitType;
			_legendEntry = src._legendEntry;
			_offset = src._offset;
			_plotFilter = src._plotFilter;
			_plotFilterMethod = src._plotFilterMethod;
			// Copies into the existing collection and sub-objects instead of replacing them. This
			// keeps the Init subscriptions attached, and any change events these calls raise still
			// reach this series.
			_values.AssignFrom(src._values);

			_histogram.AssignFrom(src._histogram);
			_symbolStyle.AssignFrom(src._symbolStyle);
			_lineStyle.AssignFrom(src._lineStyle);
			_fillStyle.AssignFrom(src._fillStyle);
			_dataLabel.AssignFrom(src._dataLabel);
		}

		/// <summary>
		/// Every ChartDataSeries instance returns the same static table, so the property
		/// registrations below run only once per type.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		static readonly PropsTable<ChartDataSeries> s_PropsTable = new PropsTable<ChartDataSeries>();
		/// <summary>
		/// Each RegisterProp pairs a property name with a writer lambda taking writer w and series
		/// o, and a reader lambda taking reader r and series o. Readers assign fields directly, so
		/// loading raises no PropertyChanged for scalar values.
		/// </summary>
		internal class PropsTable<T> : C1PropsTable<T> where T : ChartDataSeries
		{
			public PropsTable()
			{
				this.RegisterProp(c_Label,
					(w, o) =>
					{
						// Label is written only when it is non-null. An empty string is still
						// written, while a null label is left out entirely.
						if (o.ShouldSerializeLabel())
						{
							w.WriteString(c_Label, o._label);
						}
					},
					(r, o) =>
					{
						o._label = r.ReadString();
					}
				);
				this.RegisterProp(c_Connected,
					(w, o) =>
					{
						// The default is passed along with the value, so the writer receives both
						// the value and what counts as default.
						w.WriteBool(c_Connected, o._connected, c_DefConnected);
					},
					(r, o) =>
					{
						o._connected = r.ReadBool();
					}
				);
				this.RegisterProp(c_Display,
					(w, o) =>
					{
						w.WriteEnum<ChartSeriesDisplay>(c_Display, o._display, c_DefDisplay);
					},
					(r, o) =>
					{
						o._display = r.ReadEnum<ChartSeriesDisplay>();
					}
				);
				this.RegisterProp(c_FitType,
					(w, o) =>
					{
						w.WriteEnum<ChartFitType>(c_FitType, o._fitType, c_DefFitType);
					},
					(r, o) =>
					{
						o._fitType = r.ReadEnum<ChartFitType>();
					}
				);
				this.RegisterProp(c_LegendEntry,
					(w, o) =>
					{
						w.WriteBool(c_LegendEntry, o._legendEntry, c_DefLegendEntry);
					},
					(r, o) =>
					{
						o._legendEntry = r.ReadBool();
					}
				);
				this.RegisterProp(c_Offset,
					(w, o) =>
					{
						w.WriteInt(c_Offset, o._offset, c_DefOffset);
					},
					(r, o) =>
					{
						// The stored value is taken as read, with no range check, so any int from
						// the file becomes the offset.
						o._offset = r.ReadInt();
					}
				);
				this.RegisterProp(c_PlotFilter,
					(w, o) =>
					{
						w.WriteInt(c_PlotFilter, o._plotFilter, c_DefPlotFilter);
					},
					(r, o) =>
					{
						// Values read here are not constrained either; a zero or negative filter
						// is stored as is.
						o._plotFilter = r.ReadInt();
					}
				);
				this.RegisterProp(c_PlotFilterMethod,
					(w, o) =>
					{
						w.WriteEnum<ChartPlotFilterMethod>(c_PlotFilterMethod, o._plotFilterMethod, c_DefPlotFilterMethod);
					},
					(r, o) =>
					{
						o._plotFilterMethod = r.ReadEnum<ChartPlotFilterMethod>();
					}
				);
				this.RegisterProp(c_DataValues,
					(w, o) =>
					{
						// An empty collection produces no DataValues entry, matching
						// ShouldSerializeDataValues.
						if (o.ShouldSerializeDataValues())
						{
							// The four boolean flags are passed through to WriteCollection as they
							// stand. Only the last one is true.
							w.WriteCollection(c_DataValues, o._values, false, false, false, true);
						}
					},
					(r, o) =>
					{
						// Reads into the existing readonly collection, so its CollectionChanged
						// handler from Init stays attached.
						r.ReadCollection(o._values);
					}
				);

				this.RegisterProp(c_Histogram,
					(w, o) =>
					{
						// A histogram with all default settings is omitted from the output. When
						// reading, the existing instance then simply keeps its defaults.
						if (o.ShouldSerializeHistogram())
						{
							w.WriteObject(c_Histogram, o._histogram);
						}
					},
					(r, o) =>
					{
						// Filling the existing instance rather than creating a new one keeps the
						// PropertyChanged forwarding set up in Init.
						r.ReadObject(o._histogram);
					}
				);
				this.RegisterProp(c_SymbolStyle,
							(w, o) =>
							{
								// Same pattern as the histogram: the symbol style is written only
								// when non-default and read back into the same object.
								if (o.ShouldSerializeSymbolStyle())
								{
									w.WriteObject(c_SymbolStyle, o._symbolStyle);
								}
							},
							(r, o) =>
							{
								r.ReadObject(o._symbolStyle);
							}
				);
				this.RegisterProp(c_LineStyle,
					(w, o) =>
					{
						// The line style is written only when its own IsDefault is false. The
						// order of registrations here does not affect which properties are saved.
						if (o.ShouldSerializeLineStyle())
						{
							w.WriteObject(c_LineStyle, o._lineStyle);
						}
					},
					(r, o) =>
					{
						r.ReadObject(o._lineStyle);
					}
				);
				this.RegisterProp(c_FillStyle,
					(w, o) =>
					{
						if (o.ShouldSerializeFillStyle())
						{
							// The fill style constructed with this series is reused on read, so
							// its link back to the series is kept.
							w.WriteObject(c_FillStyle, o._fillStyle);
						}
					},
					(r, o) =>
					{
						r.ReadObject(o._fillStyle);
					}
				);
				this.RegisterProp(c_DataLabel,
					(w, o) =>
					{
						// The data label's base style comes from Parent, not from this entry. A
						// loaded label gets that inherited styling only once the series is
						// attached to a collection.
						if (o.ShouldSerializeDataLabel())
						{
							w.WriteObject(c_DataLabel, o._dataLabel);
						}
					},
					(r, o) =>
					{
						r.ReadObject(o._dataLabel);
					}
				);
			}
		}

		#endregion
	}
}
