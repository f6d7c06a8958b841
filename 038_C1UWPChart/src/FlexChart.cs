using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using C1.UWP.Chart.Interaction;
using C1.UWP.Chart.Animations;
using C1.UWP.Chart.Annotation;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Chart
{
	[ContentProperty(Name = "Series")]
	[TemplatePart(Name = FlexChart.CanvasElementName, Type = typeof(RenderCanvas))]
	[TemplatePart(Name = FlexChart.CanvasPlotAreaElementName, Type = typeof(RenderCanvasPlotArea))]
	[TemplatePart(Name = FlexChart.LayersElementName, Type = typeof(Windows.UI.Xaml.Controls.Canvas))]
	[C1.UWP.Core.C1LicensedControl]
	public class FlexChart : ChartBase, IChart
	{
		internal const string CanvasElementName = "canvas";
		internal const string CanvasPlotAreaElementName = "canvasPlotArea";
		internal const string LayersElementName = "Layers";

		public FlexChart()
		{
			DefaultStyleKey = typeof(FlexChart);
			Initialize();
		}

		ChartAxis _ax = new ChartAxis() { AxisType = AxisType.X, Position = ChartPositionType.Bottom };
		ChartAxis _ay = new ChartAxis() { AxisType = AxisType.Y, Position = ChartPositionType.Left, MajorGrid=true, MajorTickMarks=ChartTickMarkType.None };
		ObservableCollection<ChartSeries> _series = new ObservableCollection<ChartSeries>();
		ObservableCollection<IChartLayer> _layers = new ObservableCollection<IChartLayer>();
		readonly List<IChartLayer> _attachedLayers = new List<IChartLayer>();
		ChartDataLabel _dataLabel;
		internal Windows.UI.Xaml.Controls.Canvas _layersCanvas;
		internal List<double> axisXM = new List<double>();
		internal List<double> axisYM = new List<double>();
		internal List<double> AxisXInitM = new List<double>();
		internal List<double> AxisYInitM = new List<double>();

		private void Initialize()
		{
			_ax.Chart = _ay.Chart = this;
			if (_dataLabel == null)
			{
				_dataLabel = new ChartDataLabel();
				_dataLabel.Chart = this;
			}

			Options = new ChartOptions();
			_layers.CollectionChanged += OnLayersCollectionChanged;
			_series.CollectionChanged += OnSeriesCollectionChanged;
			_chartRenderer = CreateChartRenderer();
		}


		private ChartRenderer _chartRenderer;
		private RenderCanvas canvas;
		private RenderCanvasPlotArea canvasPlotArea;

		/// <summary>
		/// Called to complete initialization of the FlexChart.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			InitializeUI();
		}

		private void InitializeUI()
		{
			canvas = GetTemplateChild(CanvasElementName) as RenderCanvas;

			if (canvas != null)
			{
				canvas.Chart = this;
				canvas.ChartRenderer = _chartRenderer;
			}
			else
			{
				// The template must provide both render canvases, otherwise the chart cannot draw.
				throw new Exception("Can't find render canvas");
			}

			canvasPlotArea = GetTemplateChild(CanvasPlotAreaElementName) as RenderCanvasPlotArea;
			if (canvasPlotArea != null)
			{
				canvasPlotArea.Chart = this;
				canvasPlotArea.ChartRenderer = _chartRenderer;
			}
			else
			{
				throw new Exception("Can't find render canvasPlotArea");
			}
			// The main canvas keeps a link to the plot-area canvas, so both must be resolved
			// before this line.
			canvas.plotArea = canvasPlotArea;


			_layersCanvas = GetTemplateChild(LayersElementName) as Windows.UI.Xaml.Controls.Canvas;
			if (_layersCanvas != null)
			{
				// Sets the layers into layout template
				foreach (var layer in Layers)
				{
					// Annotation layers are kept out of the layers canvas. Only the other layers
					// are hosted as controls, and each is added once.
					if (layer != null && !(layer is Annotation.IAnnotationLayer))
					{
						var control = layer as Control;
						// OnLayersCollectionChanged may already have added this layer if the
						// template was applied again, so the check avoids a duplicate child.
						if (!_layersCanvas.Children.Contains(control))
						{
							_layersCanvas.Children.Add(control);
						}
					}
				}
				//scrollbars
				AddScrollbar(_ax.Scrollbar);
				AddScrollbar(_ay.Scrollbar);
			}

		}



		/// <summary>
		/// Gets or sets the <see cref="ChartType"/> of the chart.
		/// </summary>
		public ChartType ChartType
		{
			get { return (ChartType)GetValue(ChartTypeProperty); }
			set { SetValue(ChartTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the stacking mode.
		/// Stacking cannot be used with radar and polar chart types.
		/// </summary>
		public ChartStackingType Stacking
		{
			get { return (ChartStackingType)GetValue(StackingProperty); }
			set { SetValue(StackingProperty, value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the chart is rotated.
		/// </summary>
		public bool Rotated
		{
			get { return (bool)GetValue(RotatedProperty); }
			set { SetValue(RotatedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the BindingX.
		/// </summary>
		 public string BindingX
		{
			get { return (string)GetValue(BindingXProperty); }
			set { SetValue(BindingXProperty, value); }
		}
		/// <summary>
		/// Gets or sets the margins of content.
		/// </summary>
		public Thickness PlotMargin
		{
			get { return (Thickness)GetValue(PlotMarginProperty); }
			set { SetValue(PlotMarginProperty, value); }
		}
		/// <summary>
		/// Gets or sets the axis X of the chart.
		/// </summary>
		public ChartAxis AxisX
		{
			get { return _ax; }
			set
			{
				if (_ax != value)
				{
					RemoveScrollbar(_ax.Scrollbar);
					_ax = value;
					if (_ax == null)
					{
						// Assigning null puts a fresh bottom axis in place, so AxisX is never
						// null. The old scrollbar is taken out of the layers canvas first so it
						// does not stay on screen.
						_ax = new ChartAxis() { Position = ChartPositionType.Bottom };
					}


					// AxisType is forced to X whatever axis object was passed in.
					_ax.AxisType = AxisType.X;
					_ax.Chart = this;
					AddScrollbar(_ax.Scrollbar);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the axis Y of the chart.
		/// </summary>
		 public ChartAxis AxisY
		{
			get { return _ay; }
			set
			{
				if (_ay != value)
				{
					RemoveScrollbar(_ay.Scrollbar);
					_ay = value;
					if (_ay == null)
					{
						// Assigning null puts a fresh left axis in place, so AxisY is never null.
						_ay = new ChartAxis() { Position = ChartPositionType.Left };
					}

					_ay.AxisType = AxisType.Y;
					_ay.Chart = this;
					AddScrollbar(_ay.Scrollbar);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the options of chart.
		/// </summary>
		public ChartOptions Options
		{
			get { return (ChartOptions)GetValue(OptionsProperty); }
			set { SetValue(OptionsProperty, value); }
		}

		/// <summary>
		/// Gets the series collection of chart.
		/// </summary>
		public ObservableCollection<ChartSeries> Series
		{
			get { return _series; }
		}

		/// <summary>
		/// Gets the layers collection of chart.
		/// </summary>
		public ObservableCollection<IChartLayer> Layers
		{
			get { return _layers; }
		}

		/// <summary>
		/// Gets the selected series of flex chart.
		/// </summary>
		public ChartSeries SelectedSeries
		{
			get
			{
				return (ChartSeries)GetValue(SelectedSeriesProperty);
			}
			set
			{
				SetValue(SelectedSeriesProperty, value);
			}
		}

		/// <summary>
		/// Occurs when the visibility of series objects changed.
		/// </summary>
		public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;

		internal event EventHandler<EventArgs> ChartTypeChanged;

		/// <summary>
		/// Gets or sets the <see cref="ChartDataLabel"/> to display on the data point.
		/// </summary>
		public ChartDataLabel DataLabel
		{
			get
			{
				return _dataLabel;
			}
			set
			{
				if (_dataLabel != value)
				{
					_dataLabel = value;
					if (_dataLabel != null)
					{
						_dataLabel.Chart = this;
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns details about a point on a chart.
		/// </summary>
		/// <param name="pt">The Point to be tested.</param>
		/// <returns>The <see cref="ChartHitTestInfo"/> object.</returns>
		public override ChartHitTestInfo HitTest(Windows.Foundation.Point pt)
		{
			return _chartRenderer.HitTest(new Core._Point(pt.X, pt.Y));
		}

		/// <summary>
		/// Converts a screen coordinate into the chart's data coordinates.
		/// </summary>
		/// <param name="pt">A point in control's coordinates.</param>
		/// <returns>A point in the chart's data coordinates.</returns>
		public Windows.Foundation.Point PointToData(Windows.Foundation.Point pt)
		{
			return new Windows.Foundation.Point(AxisX.ConvertBack(pt.X), AxisY.ConvertBack(pt.Y));
		}

		/// <summary>
		/// Converts a chart's data coordinates into a point in control coordinates.
		/// </summary>
		/// <param name="pt">A point in the chart's data coordinates.</param>
		/// <returns>A point in control's coordinates.</returns>
		public Windows.Foundation.Point DataToPoint(Windows.Foundation.Point pt)
		{
			return new Windows.Foundation.Point(AxisX.Convert(pt.X), AxisY.Convert(pt.Y));

		}

		void IChart.OnRenderingData(Core.IRenderEngine engine)
		{

		}

		/// <summary>
		/// Gets the bounds of the plot area.
		/// </summary>
		public Windows.Foundation.Rect PlotRect
		{
			get
			{
				var rc = _chartRenderer.PlotRect;
				return new Windows.Foundation.Rect(rc.Left, rc.Top, rc.Width, rc.Height);
			}
		}

		internal virtual ChartRenderer CreateChartRenderer()
		{
			return new ChartRenderer(this);
		}

		/// <summary>
		/// Refreshes the chart's rendering.
		/// </summary>
		public override void Invalidate()
		{
			// This does nothing while an update batch is open (_updating is non-zero) or before
			// the template is applied. Both canvases are set after canvas, so checking canvas
			// alone is enough here.
			if (_updating == 0 && canvas != null)
			{
				canvas.Dirty = true;
				canvasPlotArea.Dirty = true;
				canvas.InvalidateMeasure();
				canvasPlotArea.InvalidateMeasure();
			}
		}

		internal void AddScrollbar(C1AxisScrollbar scrollbar)
		{
			if (scrollbar!=null && _layersCanvas != null && !_layersCanvas.Children.Contains(scrollbar))
			{
				_layersCanvas.Children.Add(scrollbar);
			}
		}
		internal void RemoveScrollbar(C1AxisScrollbar scrollbar)
		{
			if (scrollbar != null && _layersCanvas != null && _layersCanvas.Children.Contains(scrollbar))
			{
				_layersCanvas.Children.Remove(scrollbar);
			}
		}

		IChartAxis IChart.AxisX
		{
			get
			{
				return _ax;
			}
		}

		IChartAxis IChart.AxisY
		{
			get
			{
				return _ay;
			}
		}

		IChartDataLabel IChart.DataLabel
		{
			get
			{
				return _dataLabel;
			}
		}

		internal void OnSeriesVisiblityChanged(ChartSeries series)
		{
			if (SeriesVisibilityChanged != null)
			{
				SeriesVisibilityChanged(this, new SeriesEventArgs(series));
			}
		}

		bool IChart.IsRotated()
		{
			for (int n = 0; n < Series.Count; n++)
			{
				if (Series[n].ChartType == ChartType.Bar)
					return !this.Rotated;
			}
			// With no bar series, the chart-level type decides the rotation, and Bar again inverts
			// Rotated.
			return (this.ChartType == ChartType.Bar) ? !this.Rotated : this.Rotated;
		}

		List<IChartAxis> IChart.GetAxes()
		{
			List<IChartAxis> axisList = new List<IChartAxis>();
			axisList.Add(_ax);
			axisList.Add(_ay);
			for (int n = Series.Count, i = 0; i < n; i++)
			{
				var ser = Series[i];
				var ax = ser.AxisX;
				if (ax != null && !axisList.Contains(ax))
				{
					axisList.Add(ax);
					// Secondary axes found on series are bound to this chart while the list is
					// built. Each axis appears once, with the primary X and Y axes first.
					ax.Chart = this;
				}
				var ay = ser.AxisY;
				if (ay != null && !axisList.Contains(ay))
				{
					axisList.Add(ay);
					ay.Chart = this;
				}
			}
			return axisList;
		}

		Core._Rect IChart.GetPlotRect()
		{
			return _chartRenderer.PlotRect;
		}


		List<object> IChart.GetXItems()
		{
			List<object> xItems = null;
			//retrieve bindingx from series in chart
			if (string.IsNullOrEmpty(BindingX))
			{
				foreach (var ser in Series)
				{
					if (!string.IsNullOrEmpty(ser.BindingX))
					{
						BindingX = ser.BindingX;
						break;
					}
				}
			}
			//retrieve itemsource from series in chart
			if (ItemsSource == null)
			{
				foreach (var ser in Series)
				{
					if (ser.ItemsSource != null)
					{
						ItemsSource = ser.ItemsSource;
						break;
					}
				}
			}
			
			if (ItemsSource != null && !string.IsNullOrEmpty(BindingX))
			{
				xItems = new List<object>();
				if (ItemsSource is System.Collections.IEnumerable items)
				{
					foreach (var item in items)
					{
						var o = DataUtils.GetValue(item, BindingX);
						//change int to double value
						if (o is int || o is float || o is decimal)
							o = Convert.ToDouble(o);
						xItems.Add(o);
					}
				}
				// Only the first waterfall series found gets to rewrite the X items.
				var w = Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
				if (w != null)
				{
					w.UpdateXItems(xItems);
				}
			}
			// Returns null when either ItemsSource or BindingX is still missing after the
			// fallbacks above.
			return xItems;
		}

		Core._Margin IChart.GetPlotMargin()
		{
			return new Core._Margin()
			{
				Bottom = PlotMargin.Bottom,
				Left = PlotMargin.Left,
				Right = PlotMargin.Right,
				Top = PlotMargin.Top
			};
		}

		object IChart.GetOption(string name)
		{
			switch (name)
			{
				case "ClusterSize":
					// These are the defaults used when Options is null: a cluster size of 70
					// percent and bubble sizes from 5 to 30. Names not listed here return null.
					return Options == null ? new ElementSize() { SizeType = ElementSizeType.Percentage, Value = 70 } : Options.ClusterSize;
				case "InterpolateNulls":
					return Options == null ? false : Options.InterpolateNulls;
				case "BubbleMinSize":
					return Options == null ? 5 : Options.BubbleMinSize;
				case "BubbleMaxSize":
					return Options == null ? 30 : Options.BubbleMaxSize;
				default:
					return null;
			}
		}

		internal void InitEvents()
		{
			_series.CollectionChanged -= Series_CollectionChanged;
			_series.CollectionChanged += Series_CollectionChanged;
		}

		private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Items inserted at or before the selected index push it forward by the number
					// inserted. For example, 2 items added at index 1 move a selection at 3 to 5.
					if (SelectedIndex >= e.NewStartingIndex)
					{
						SelectedIndex = SelectedIndex + e.NewItems.Count;
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					// Only items after the removed block shift the selection down. A selected
					// index inside the removed block is left as it was.
					if (SelectedIndex >= e.OldStartingIndex + e.OldItems.Count)
					{
						SelectedIndex = SelectedIndex - e.OldItems.Count;
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					break;
			}

			this.collectionChangedEventArgs = e;
			_dataChanged = true;

			// The if guards only the animation assignment. The braced block after it always runs,
			// so every series is re-attached to this chart on each change.
			if ((this.AnimationMode) != AnimationModeType.None && this.UpdateAnimation != null)
				this.animationProcessType = AnimationProcessType.Update_Series;
			{
				var n = Series.Count;
				for (var i = 0; i < n; i++)
				{
					Series[i].Chart = this;
				}
			}
			if (_updating == 0)
			{
				Invalidate();
			}
		}


		/// <summary>
		/// Called before the OnItemsSourceChanged event; raises OnItemsSourceChanged.
		/// </summary>
		protected override void OnItemsSourceChanged(object oldValue)
		{
			base.OnItemsSourceChanged(oldValue);
			if (this.Series != null)
			{
				foreach (ChartSeries series in this.Series)
				{
					if (series.Chart == null)
						series.Chart = this;
					series.HandleItemsSourceChanged();
				}
			}
		}

		/// <summary>
		/// Refresh the source of data items
		/// </summary>
		protected override void Itemssource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (this.Series != null)
			{
				foreach (ChartSeries series in this.Series)
				{
					series.HandleItemsSourceChanged();
				}
			}
			base.Itemssource_CollectionChanged(sender, e);
		}

		private void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				if (e.NewItems != null)
				{
					foreach (object i in e.NewItems)
					{
						IChartLayer o = i as IChartLayer;
						if (o != null)
						{
							o.Chart = this;
							_attachedLayers.Add(o);
							//add layer into layout
							if (_layersCanvas != null && !(o is Annotation.IAnnotationBase))
								_layersCanvas.Children.Add(i as Control);
						}
					}
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove ||
			 e.Action == NotifyCollectionChangedAction.Reset)
			{
				var oldItems = e.Action == NotifyCollectionChangedAction.Reset ? (System.Collections.IList)_attachedLayers.ToArray() : e.OldItems;
				if (oldItems != null)
				{
					foreach (object i in oldItems)
					{
						IChartLayer o = i as IChartLayer;
						if (o != null)
						{
							// Removed layers are detached from the chart; a Reset carries no
							// OldItems, so the layers attached before it are detached.
							o.Chart = null;
							_attachedLayers.Remove(o);
							//remove layer from layout
							if (_layersCanvas != null && !(o is Annotation.IAnnotationBase))
							{
								_layersCanvas.Children.Remove(i as Control);
							}
						}
					}
				}
			}
		}

		private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				if (e.NewItems != null)
				{
					foreach (object i in e.NewItems)
					{
						var o = i as IChartSeries;
						// Series are attached to the chart whether they are added or removed. A
						// series that is not an IChartSeries would throw here.
						o.Chart = this;
					}
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove ||
			 e.Action == NotifyCollectionChangedAction.Reset)
			{
				if (e.OldItems != null)
				{
					foreach (object i in e.OldItems)
					{
						var o = i as IChartSeries;
						o.Chart = this;

					}
				}
			}
		}

		IList<IChartSeries> IChart.Series
		{
			get
			{
				// Returns a snapshot list, so changes made to it do not reach the chart's
				// collection.
				return this._series.ToList<IChartSeries>();
			}
			set
			{
				// Clearing first raises the collection handlers for the old series. Only
				// ChartSeries instances are kept, and series already owned by a chart keep that
				// owner.
				this._series.Clear();

				if (value != null)
				{
					foreach (IChartSeries item in value)
					{
						ChartSeries series = item as ChartSeries;
						if (series != null)
						{
							if (series.Chart == null)
							{
								series.Chart = this;
							}

							this._series.Add(series);
						}
					}
				}
			}
		}

		IChartSeries IChart.SelectedSeries
		{
			get { return SelectedSeries; }
		}

		IChartSeries IChart.CreateSeries()
		{
			return new ChartSeries();
		}

		/// <summary>
		/// Handles the selection.
		/// </summary>
		/// <param name="pt">The tap point.</param>
		/// <returns>True if the selection changed.</returns>
		private bool HandleSelection(Windows.Foundation.Point pt)
		{
			ChartHitTestInfo ht = HitTest(pt);
			//record selected index to compare whether selection changed
			int selIndex = SelectedIndex;
			// In series mode, a hit on the legend selects the series at any distance. A hit on the
			// plot must lie within selectionDistance.
			if (SelectionMode == ChartSelectionModeType.Series)
			{
				if (ht.Series != null)
				{
					if (ht.ChartElement == ChartElementType.Legend)
					{
						SelectedSeries = (ChartSeries)ht.Series;
						SelectedIndex = -1;
					}
					else if (ht.Distance < selectionDistance)
					{
						SelectedSeries = (ChartSeries)ht.Series;
						SelectedIndex = -1;
					}
					else
					{
						SelectedSeries = null;
						SelectedIndex = -1;
					}
				}
				else
				{
					SelectedSeries = null;
					SelectedIndex = -1;
				}
			}
			else if (SelectionMode == ChartSelectionModeType.Point)
			{
				if (ht.PointIndex >= 0 && ht.Distance < selectionDistance)
				{
					SelectedSeries = (ChartSeries)ht.Series;
					SelectedIndex = ht.PointIndex;
				}
				else
				{
					SelectedSeries = null;
					SelectedIndex = -1;
				}
			}
			// Only a change in SelectedIndex counts. Moving the selection to another series while
			// the index stays at -1 reports no change.
			if (SelectedIndex != selIndex)
				return true;
			return false;
		}

		private void HandleLegendToggle(Windows.Foundation.Point pt)
		{
			// Legend indices outside the series range are ignored.
			int i = _legend.HitTest(pt.X, pt.Y);
			if (i >= 0 && i < Series.Count)
			{
				ChartSeries s = Series[i];
				// Toggling switches only between Visible and Legend. Series in any other
				// visibility state are left alone.
				if (s.Visibility == ChartSeriesVisibilityType.Visible)
				{
					s.Visibility = ChartSeriesVisibilityType.Legend;
				}
				else if (s.Visibility == ChartSeriesVisibilityType.Legend)
				{
					s.Visibility = ChartSeriesVisibilityType.Visible;
				}
			}
		}


		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			base.OnPointerPressed(e);
			// Legend toggle runs before selection, so a single press can both toggle a series and
			// change the selection.
			if (LegendToggle || SelectionMode != ChartSelectionModeType.None)
			{
				C1.UWP.Core.C1TappedEventArgs args = new C1.UWP.Core.C1TappedEventArgs(this, e, false, true);
				Windows.Foundation.Point pt = GetTappedPoint(args);
				if (LegendToggle)
				{
					HandleLegendToggle(pt);

				}
				if (SelectionMode != ChartSelectionModeType.None)
				{
					HandleSelection(pt);
				}
			}
		}


		protected void OptionsChanged()
		{
			// The new options object is bound back to this chart before the redraw.
			if (Options != null)
				Options.Chart = this;
			Invalidate();
		}

		protected void OnChartTypePropertyChanged(ChartType oldValue, ChartType newValue)
		{
			if (newValue != oldValue)
			{
				//hide tooltip during rerendering, make sure hit test of old torendering is correct
				if (this.ToolTip != null)
					this.ToolTip.IsOpen = false;

				// A type change replays the load animation instead of the update animation.
				animationProcessType = AnimationProcessType.Load;
				//raise event to charttypewidget
				if (ChartTypeChanged != null)
				{
					ChartTypeChanged(this, new EventArgs());
				}
				Invalidate();
			}
		}

		protected void OnStackingPropertyChanged(ChartStackingType oldValue, ChartStackingType newValue)
		{
			if (newValue != oldValue)
			{
				//hide tooltip during rerendering, make sure hit test of old torendering is correct
				if (this.ToolTip != null)
					this.ToolTip.IsOpen = false;

				animationProcessType = AnimationProcessType.Load; Invalidate();
			}
		}

		protected void OnRotatedPropertyChanged(bool oldValue, bool newValue)
		{
			if (newValue != oldValue)
			{
				//hide tooltip during rerendering, make sure hit test of old torendering is correct
				if (this.ToolTip != null)
					this.ToolTip.IsOpen = false;

				animationProcessType = AnimationProcessType.Load;
				Invalidate();
			}
		}

		/// <summary>
		/// Identifies the <see cref="ChartType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ChartTypeProperty =
			 C1.UWP.Core.DependencyPropertyEx.Register<FlexChart, ChartType>(p => p.ChartType, ChartType.Column, null, (s, o, n) => { s.OnChartTypePropertyChanged(o, n); });


		/// <summary>
		/// Identifies the <see cref="Stacking"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StackingProperty =
			 C1.UWP.Core.DependencyPropertyEx.Register<FlexChart, ChartStackingType>(p => p.Stacking, ChartStackingType.None, null, (s, o, n) => { s.OnStackingPropertyChanged(o, n); });

		/// <summary>
		/// Identifies the <see cref="Rotated"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RotatedProperty =
			 C1.UWP.Core.DependencyPropertyEx.Register<FlexChart, bool>(p => p.Rotated, false, null, (s, o, n) => { s.OnRotatedPropertyChanged(o, n); });

		/// <summary>
		/// Identifies the <see cref="BindingX"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BindingXProperty =
			 C1.UWP.Core.DependencyPropertyEx.Register<FlexChart, string>(p => p.BindingX, string.Empty, null, (s, o, n) => s.PropertyChanged());

		/// <summary>
		/// Identifies the <see cref="PlotMargin"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PlotMarginProperty =
			 C1.UWP.Core.DependencyPropertyEx.Register<FlexChart, Thickness>(p => p.PlotMargin, new Thickness(double.NaN), null, (s, o, n) => s.PropertyChanged());


		/// <summary>
		/// Identifies the <see cref="Options"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OptionsProperty =
			 C1.UWP.Core.DependencyPropertyEx.Register<FlexChart, ChartOptions>(p => p.Options, null, null, (s, o, n) => s.OptionsChanged());

		/// <summary>
		/// Identifies the <see cref="SelectedSeries"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedSeriesProperty =
			C1.UWP.Core.DependencyPropertyEx.Register<FlexChart, ChartSeries>(p => p.SelectedSeries, null, null, (s, o, n) => s.OnSelectionChanged());

	}
}
