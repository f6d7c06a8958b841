using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.UWP.Chart.Trendline;
using C1.UWP.LineRenderers;
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using System;
using System.ComponentModel;

namespace C1.UWP.Chart
{
	/// <summary>
	/// Represents a series of data series plotted in chart.
	/// </summary>
    public class ChartSeries : DependencyObject, IChartSeries, IStyleProvider, IDisposable
	{
		/// <summary>
		/// Identifies the BindingX dependency property.
		/// </summary>
		public static readonly DependencyProperty BindingXProperty =
			DependencyPropertyEx.Register<ChartSeries, string>(p => p.BindingX, string.Empty, null, (s, o, n) =>
				{
					s.OnPropertyChanged();
				});

		/// <summary>
		/// Identifies the Binding dependency property.
		/// </summary>
		public static readonly DependencyProperty BindingProperty =
			DependencyPropertyEx.Register<ChartSeries, string>(p => p.Binding, string.Empty, null, (s, o, n) =>
				{
					s.OnBindingPropertyChanged();
				});

		/// <summary>
		/// Identifies the ItemsSource dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyPropertyEx.Register<ChartSeries, object>(p => p.ItemsSource, null, null, (s, o, n) =>
				{
					s.OnItemsSourcePropertyChanged();
				});

		/// <summary>
		/// Identifies the Style dependency property.
		/// </summary>
		public static readonly DependencyProperty StyleProperty = DependencyPropertyEx.Register<ChartSeries, ChartStyle>(p => p.Style);

		/// <summary>
		/// Identifies the AltStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty AltStyleProperty = DependencyPropertyEx.Register<ChartSeries, ChartStyle>(p => p.AltStyle);

		/// <summary>
		/// Identifies the SymbolStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SymbolStyleProperty = DependencyPropertyEx.Register<ChartSeries, ChartStyle>(p => p.SymbolStyle);


		/// <summary>
		/// Identifies the ChartType dependency property.
		/// </summary>
		public static readonly DependencyProperty ChartTypeProperty =
			DependencyPropertyEx.Register<ChartSeries, ChartType?>(p => p.ChartType, null, null, (s, o, n) =>
				{
					s.OnPropertyChanged();
				});

		/// <summary>
		/// Identifies the Visibility dependency property.
		/// </summary>
		public static readonly DependencyProperty VisibilityProperty =
			DependencyPropertyEx.Register<ChartSeries, ChartSeriesVisibilityType>(p => p.Visibility, ChartSeriesVisibilityType.Visible, null, (s, o, n) =>
				{
					s.OnVisiblityChanged();
				});

		/// <summary>
		/// Identifies the SymbolMarker dependency property.
		/// </summary>
		public static readonly DependencyProperty SymbolMarkerProperty =
			DependencyPropertyEx.Register<ChartSeries, ChartMarkerType>(p => p.SymbolMarker, ChartMarkerType.Dot, null, (s, o, n) =>
				{
					s.OnPropertyChanged();
				});

		/// <summary>
		/// Identifies the SymbolSize dependency property.
		/// </summary>
		public static readonly DependencyProperty SymbolSizeProperty =
			DependencyPropertyEx.Register<ChartSeries, int>(p => p.SymbolSize, 12, null, (s, o, n) =>
				{
					s.OnPropertyChanged();
				});

		/// <summary>
		/// Identifies the SeriesName dependency property.
		/// </summary>
		public static readonly DependencyProperty SeriesNameProperty =
			DependencyPropertyEx.Register<ChartSeries, string>(p => p.SeriesName, "", null, (s, o, n) =>
				{
					s.OnPropertyChanged();
				});


		private ChartAxis _ax;
		private ChartAxis _ay;
		private BoundSeriesArrays _boundSeriesArray;
		/// <summary>
		/// The current plot elements, the previous ones, and the elements used during animation;
		/// the animation list takes precedence when it has any items.
		/// </summary>
		internal List<PlotElementToDraw> PlotElementToDrawList =new List<PlotElementToDraw>();
		internal List<PlotElementToDraw> OldPlotElementToDrawList = new List<PlotElementToDraw>();

		internal List<PlotElementToDraw> AnimationPlotElementToDrawList = new List<PlotElementToDraw>();

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartSeries"/> class.
		/// </summary>
		public ChartSeries()
		{
			Style = new ChartStyle();
			AltStyle = new ChartStyle();
		}
		#endregion ctor
		#region Public Events
		/// <summary>
		/// Occurs before a symbol is rendered.
		/// </summary>
		public event EventHandler<RenderSymbolEventArgs> SymbolRendering;

		/// <summary>
		/// Occurs after a symbol is rendered.
		/// </summary>
		public event EventHandler<RenderSymbolEventArgs> SymbolRendered;
		#endregion Public Events


		#region Internal methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double[] GetValues(int dim)
		{
			double[] result = null;
			if (MemberPaths != null && ActualItemsSource != null)
			{
				if (_boundSeriesArray == null)
				{
					// The callback lets the bound arrays report a collection change back to this
					// series.
					_boundSeriesArray = new BoundSeriesArrays(MemberPaths, ActualItemsSource, () =>
					{
						HandleItemsSourceChanged();
					});
				}
				else if (_boundSeriesArray.ItemsSource != ActualItemsSource || _boundSeriesArray.IsCollectionChanged)
				{
					_boundSeriesArray.ResetAll();
					_boundSeriesArray.MemberPaths = MemberPaths;
					_boundSeriesArray.ItemsSource = ActualItemsSource;
				}
				else
				{
					for (int i = 0; i < _boundSeriesArray.MemberPaths.Length; i++)
					{
						if (_boundSeriesArray.MemberPaths[i] != MemberPaths[i])
						{
							_boundSeriesArray.ClearCache(i);
							_boundSeriesArray.MemberPaths[i] = MemberPaths[i];
						}
					}
				}
				result = _boundSeriesArray.GetValus(dim);
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual DataType GetDataType(int dim)
		{
			// A dimension counts as a date only when its bound values are DateTime. Before any
			// binding, every dimension counts as a number.
			if (_boundSeriesArray != null && _boundSeriesArray.GetDataType(dim) == typeof(DateTime))
				return DataType.Date;
			return DataType.Number;
		}
		#endregion Internal methods
		
		#region Protected methods
		/// <summary>
		/// Invalidates this instance.
		/// </summary>
		protected void Invalidate()
		{
			if (ActualChart != null)
				ActualChart.Invalidate();
		}
		#endregion Protected methods
		
		#region Public properties

		/// <summary>
		/// Gets or sets the binding for X value.
		/// </summary>
		public string BindingX
		{
			get { return (string)GetValue(BindingXProperty); }
			set { SetValue(BindingXProperty, value); }
		}

		/// <summary>
		/// Gets or sets a path based on the bindings provide Y value data.
		/// </summary>
		public string Binding
		{
			get { return (string)GetValue(BindingProperty); }
			set { SetValue(BindingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ItemsSource.
		/// </summary>
		public object ItemsSource
		{
			get { return (object)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="ChartStyle"/> to draw the series.
		/// </summary>
		public ChartStyle Style
		{
			get { return (ChartStyle)GetValue(StyleProperty); }
			set { SetValue(StyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="ChartStyle"/> to draw the alternative series shown when 
		/// the series'value lower the than ChartBase.AltThreshold.
		/// </summary>
		public ChartStyle AltStyle
		{
			get { return (ChartStyle)GetValue(AltStyleProperty); }
			set { SetValue(AltStyleProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the <see cref="ChartStyle"/> to draw the symbol used to represent
		/// the data point.
		/// </summary>
		public ChartStyle SymbolStyle
		{
			get { return (ChartStyle)GetValue(SymbolStyleProperty); }
			set { SetValue(SymbolStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Chart Type.
		/// </summary>
		public ChartType? ChartType
		{
			get { return (ChartType?)GetValue(ChartTypeProperty); }
			set { SetValue(ChartTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the visibility of the ChartSeries.
		/// </summary>
		public ChartSeriesVisibilityType Visibility
		{
			get { return (ChartSeriesVisibilityType)GetValue(VisibilityProperty); }
			set { SetValue(VisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the symbol's marker.
		/// </summary>
		public ChartMarkerType SymbolMarker
		{
			get { return (ChartMarkerType)GetValue(SymbolMarkerProperty); }
			set { SetValue(SymbolMarkerProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the symbol.
		/// </summary>
		public int SymbolSize
		{
			get { return (int)GetValue(SymbolSizeProperty); }
			set { SetValue(SymbolSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the name of the Chart series.
		/// </summary>
		public string SeriesName
		{
			get { return (string)GetValue(SeriesNameProperty); }
			set { SetValue(SeriesNameProperty, value); }
		}


		[DefaultValue(null)]
		public ChartAxis AxisX
		{
			get
			{
				return _ax;
			}
			set
			{
				if (_ax != value)
				{
					_ax = value;
					// Assigning an axis also sets its type to X, so a shared axis object is
					// changed in place.
					if (_ax != null)
						_ax.AxisType = AxisType.X;
					Invalidate();
				}
			}
		}

		[DefaultValue(null)]
		public ChartAxis AxisY
		{
			get
			{
				return _ay;
			}
			set
			{
				if (_ay != value)
				{
					_ay = value;
					// Assigning an axis also sets its type to Y, just as for the X axis.
					if (_ay != null)
						_ay.AxisType = AxisType.Y;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the parent <see cref="IChart"/> instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public IChart Chart
		{
			get;
			set;
		}
		#endregion Public properties
		
		#region Public methods

		/// <summary>
		/// Returns the Name of the series.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents the series name.
		/// </returns>
		public override string ToString()
		{
			return SeriesName;
		}

		#endregion Public methods
		
		#region Private methods

		/// <summary>
		/// Invalidates the chart when a property changes.
		/// </summary>
		protected void OnPropertyChanged()
		{
			Invalidate();
		}

		protected void OnItemsSourcePropertyChanged()
		{
			HandleItemsSourceChanged();
		}

		protected void OnBindingPropertyChanged()
		{
			HandleItemsSourceChanged();
		}

		/// <summary>
		/// A shared handler: a change to the data or to the binding resets the bound arrays, while
		/// any other change only redraws.
		/// </summary>
		protected static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var series = obj as ChartSeries;

			if (args.Property == ItemsSourceProperty || args.Property == BindingProperty)
			{
				series.HandleItemsSourceChanged();
			}
			else
			{
				series.Invalidate();
			}
		}

		protected void OnVisiblityChanged()
		{
			// The tooltip is closed, and the chart is told about the change, only when the parent
			// is a FlexChart; a redraw always follows.
			var series = this;
			var flexChart = series.Chart as FlexChart;
			if (flexChart != null && flexChart.ToolTip != null)
			{
				flexChart.ToolTip.IsOpen = false;
			}
			if (flexChart != null)
			{
				flexChart.OnSeriesVisiblityChanged(series);
			}
			
			series.Invalidate();
		}
		#endregion Private methods

		#region Explicit Implementation of Interfaces

		#region IChartSeries
		/// <summary>
		/// Gets the X <see cref="IChartAxis"/> instance.
		/// </summary>
		IChartAxis IChartSeries.AxisX
		{
			get { return _ax; }
		}

		/// <summary>
		/// Gets the Y <see cref="IChartAxis"/> instance.
		/// </summary>
		IChartAxis IChartSeries.AxisY
		{
			get { return _ay; }
		}

		/// <summary>
		/// Gets the Chart Type.
		/// </summary>
		ChartType? IChartSeries.ChartType
		{
			get { return ChartType; }
			// Assigning null through the interface clears the chart type.
			set { ChartType = value; }
		}

		/// <summary>
		/// Gets the name of the series.
		/// </summary>
		string IChartSeries.Name
		{
			get { return SeriesName; }
			set { SeriesName = value; }
		}

		/// <summary>
		/// Gets the data source.
		/// </summary>
		object IChartSeries.DataSource
		{
			get { return ItemsSource; }
			set { ItemsSource = value; }
		}

		_Style IStyleProvider.GetStyle(string name)
		{
			return GetStyle(name);
		}

		void IStyleProvider.SetStyle(_Style style, string name)
		{
			SetStyle(style, name);
		}

		object IChartSeries.GetItem(int i)
		{
			var list = ActualItemsSource as IList;
			// A negative index is not guarded here; any source that is not a list always gives
			// null.
			if (list != null && i < list.Count)
				return list[i];
			return null;
		}

		bool IChartSeries.HasCustomSymbol
		{
			get
			{
				return this.SymbolRendering != null || this.SymbolRendered != null;
			}
		}

		/// <summary>
		/// Returns true when at least one handler ran, so the caller can tell a custom symbol was
		/// drawn.
		/// </summary>
		bool IChartSeries.OnSymbolRendering(RenderSymbolEventArgs e)
		{
			if (SymbolRendering != null)
			{
				var args = e;
				SymbolRendering(this, args);
				return true;
			}
			return false;
		}

		void IChartSeries.OnSymbolRendered(RenderSymbolEventArgs e)
		{
			if (SymbolRendered != null)
			{
				var args = e;
				SymbolRendered(this, args);
			}
		}
#endregion IChartSeries
		#endregion Explicit Implementation of Interfaces

		internal bool GetSymbolRendering()
		{
			if (SymbolRendering != null)
			{
				return true;
			}
			return false;
		}

		internal bool GetSymbolRendered()
		{
			if (SymbolRendered != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Get items source
		/// </summary> 
		private object GetActualItemsSource()
		{
			// The series' own source comes first. Next comes the value of an unresolved binding,
			// read against the chart's DataContext. After that comes the chart's source, and
			// finally the chart's DataContext.
			if (ItemsSource == null)
			{
				if (ActualChart == null)
				{
					return null;
				}
				var exp = ReadLocalValue(ItemsSourceProperty) as BindingExpression;
				if (exp != null)
				{
					// This cast, and the reads below, need the parent to be a FlexChart, which is
					// checked above.
					var dc = ((FrameworkElement)ActualChart).DataContext;
					var proxy = new DataBindingProxy();
					proxy.DataContext = dc;
					return proxy.GetValue(exp.ParentBinding);
				}
				if (ActualChart.ItemsSource == null)
				{
					return ((DependencyObject)ActualChart).GetValue(FrameworkElement.DataContextProperty);
				}
				else
				{
					return ActualChart.ItemsSource;
				}
			}
			else
			{
				return ItemsSource;
			}
		}

		/// <summary>
		/// get Final Chart Type.
		/// </summary>
		internal ChartType GetFinalChartType()
		{
			if (ChartType.HasValue)
			{
				return ChartType.Value;
			}
			// Without its own type, the series follows the chart's type, so Chart must not be null
			// here.
			return Chart.ChartType;
		}

		protected virtual void SetStyle(_Style style, string name)
		{
			ChartStyle obj = style != null ? new ChartStyle(style) : null;

			if (name == "AltStyle")
				AltStyle = obj;
			else if (name == "Symbol")
				SymbolStyle = obj;
			else
				Style = obj;
		}

		protected virtual _Style GetStyle(string name = null)
		{
			// For "AltStyle", a null result means no alternate style, with no fallback to the main
			// style.
			if (name == "AltStyle")
			{
				if (AltStyle == null) return null; // null is acceptable
				return AltStyle.ToStyle();
			}
			if (name == "Symbol" && SymbolStyle != null)
				return SymbolStyle.ToStyle();
			if (Style != null)
				return Style.ToStyle();
			return new _Style() { // defaults
				StrokeThickness = 1,
			};
		}

		protected string ActualBinding
		{
			get
			{
				if (string.IsNullOrEmpty(Binding))
				{
					if (ActualChart != null)
					{
						return ActualChart.Binding;
					}
					else
					{
						return string.Empty;
					}
				}
				return Binding;
			}
		}

		protected string ActualBindingX
		{
			get
			{
				if (string.IsNullOrEmpty(BindingX))
				{
					if (ActualChart != null)
					{
						return ActualChart.BindingX;
					}
					else
					{
						return string.Empty;
					}
				}
				return BindingX;
			}
		}

		protected object ActualItemsSource
		{
			get { return GetActualItemsSource(); }
		}

		protected FlexChart ActualChart
		{
			get { return this.Chart as FlexChart; }
		}

		protected virtual string[] MemberPaths
		{
			get
			{
				// Both bindings must resolve, either on the series or on the chart. For example,
				// BindingX "Date" with Binding "High,Low" splits into ["Date","High","Low"], which
				// becomes ["High","Date","Low"].
				if (string.IsNullOrEmpty(ActualBinding) || string.IsNullOrEmpty(ActualBindingX))
				{
					return null;
				}
				string[] res = (string.IsNullOrEmpty(ActualBindingX) ? string.Empty : ActualBindingX + "," +
								(string.IsNullOrEmpty(ActualBinding) ? string.Empty : ActualBinding)).Split(',');
				if (res.Length < 2)
				{
					return null;
				}
				// Any empty or whitespace-only segment, such as in "A,,B", drops the whole
				// binding.
				if (res.Where(x => string.IsNullOrEmpty(x.Trim())).ToList().Count != 0)
				{
					return null;
				}
				// Swap elements to place binding at 0th position
				var tmp = res[0];
				res[0] = res[1];
				res[1] = tmp;
				return res;
			}
		}

		protected virtual void OnItemsSourceChanged()
		{
			if (ActualChart != null && ActualChart.ToolTip != null)
			{
				ActualChart.ToolTip.IsOpen = false;
			}
			Invalidate();
		}

		internal void HandleItemsSourceChanged()
		{
			if (_boundSeriesArray != null)
			{
				// Clearing the source forces the next GetValues call to rebuild the bound arrays,
				// because the source comparison then fails.
				_boundSeriesArray.ItemsSource = null;
			}
			OnItemsSourceChanged();
		}

		public void Dispose()
		{
			if (_boundSeriesArray != null)
			{
				_boundSeriesArray.Dispose();
				_boundSeriesArray = null;
			}
		}

		internal List<PlotElementToDraw> GetRealPlotElementToDrawList()
		{
			// While an animation list has elements, it replaces the current plot elements in
			// drawing.
			if (AnimationPlotElementToDrawList != null && AnimationPlotElementToDrawList.Count > 0)
			{
				return AnimationPlotElementToDrawList;
			}
			else
			{
				return PlotElementToDrawList;
			}
		}

	}

	public class SeriesEventArgs: EventArgs
	{
		private ChartSeries _series;
		internal SeriesEventArgs(ChartSeries series)
		{
			_series = series;
		}
		public ChartSeries Series
		{
			get { return _series; }
		}
	}
}
