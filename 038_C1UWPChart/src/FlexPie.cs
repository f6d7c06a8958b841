using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.UWP.Core;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.UWP.Chart
{
	/// <summary>
	/// The FlexPie control presents data as a proportional representation of 
	/// numerical values.
	/// </summary>
	[TemplatePart(Name = CanvasElementName, Type = typeof(PieCanvas))]
	[TemplatePart(Name = CanvasPlotAreaElementName, Type = typeof(PieRenderCanvasPlotArea))]
	[C1.UWP.Core.C1LicensedControl]
	public class FlexPie : C1.UWP.Chart.ChartBase, IPieChart
	{
		/// <summary>
		/// Filled in by InitializeUI from the template; stays null until OnApplyTemplate runs, so
		/// Invalidate does nothing before then.
		/// </summary>
		internal PieCanvas _canvas;
		private PieRenderCanvasPlotArea canvasPlotArea;
		private PieRenderer _renderer;
		/// <summary>
		/// Constant for the name of the RenderCanvas template part.
		/// </summary>
		internal const string CanvasElementName = "canvas";
		/// <summary>
		/// Constant for the name of the RenderCanvasPlotArea template part.
		/// </summary>
		internal const string CanvasPlotAreaElementName = "canvasPlotArea";
		private PieDataLabel _dataLabel;
		private CollectionHelper _collectionHelper;
		/// <summary>
		/// Rebuilt by Bind only; null when ItemsSource is not enumerable or Binding is empty.
		/// </summary>
		private double[] _values;
		/// <summary>
		/// Holds one name per non-null item only when BindingName is set; otherwise it is empty,
		/// not null, after a successful Bind.
		/// </summary>
		internal string[] _names;

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexPie"/> class.
		/// </summary>
		public FlexPie()
		{
			DefaultStyleKey = typeof(FlexPie);
			// The renderer and data label are created here rather than in OnApplyTemplate so both
			// exist before any template is applied.
			Initialize();
		}

		private void Initialize()
		{
			_renderer = CreateChartRenderer();
			_dataLabel = new PieDataLabel();
			_dataLabel.Chart = this;
		}

		/// <summary>
		/// Both template parts are required; a template missing either one makes OnApplyTemplate
		/// throw.
		/// </summary>
		private void InitializeUI()
		{
			_canvas = GetTemplateChild(CanvasElementName) as PieCanvas;
			if (_canvas != null)
			{
				_canvas.Chart = this;
				_canvas.PieRenderer = _renderer;
			}
			else
			{
				throw new Exception("Can't find render canvas");
			}

			canvasPlotArea = GetTemplateChild(CanvasPlotAreaElementName) as PieRenderCanvasPlotArea;
			if (canvasPlotArea != null)
			{
				canvasPlotArea.Chart = this;
				canvasPlotArea.PieRenderer = _renderer;
			}
			else
			{
				throw new Exception("Can't find render canvasPlotArea");
			}

			// The pie canvas needs the plot area to hand it to the animation manager it creates on
			// first render.
			_canvas.plotArea = canvasPlotArea;

			// Always true here, since a null canvas has already thrown; the call forces the first
			// bind and render with the template in place.
			if (_canvas != null)
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the name of a property, or a comma-separated list of properties, that provides text for the
		/// labels when <see cref="C1.UWP.Chart.PieDataLabel.Content "/> is not set. The default value is an empty string.
		/// </summary>
		public string BindingName
		{
			get { return (string)GetValue(BindingNameProperty); }
			set { SetValue(BindingNameProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the series is drawn clockwise or counterclockwise.
		/// The default value is false. 
		/// </summary>
		public bool Reversed
		{
			get { return (bool)GetValue(ReversedProperty); }
			set { SetValue(ReversedProperty, value); }
		}

		/// <summary>
		/// Sets or determines the offset of the first series from its default location. The default value is 0.
		/// </summary>
		public double Offset
		{
			get { return (double)GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the inner radius (in pixels) of the pie series. The default value is 0.
		/// </summary>
		public double InnerRadius
		{
			get { return (double)GetValue(InnerRadiusProperty); }
			set { SetValue(InnerRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the angle (in degrees) where the pie series will start 
		/// (where 0 is at the top). The default value is 0.
		/// </summary>
		public double StartAngle
		{
			get { return (double)GetValue(StartAngleProperty); }
			set { SetValue(StartAngleProperty, value); }
		}

		/// <summary>
		/// Determines the width (in pixels) of the pie slices borders.
		/// </summary>
		public double SliceBorderWidth
		{
			get { return (double)GetValue(SliceBorderWidthProperty); }
			set { SetValue(SliceBorderWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset (in pixels) of the selected pie slice from the pie center.
		/// </summary>
		public double SelectedItemOffset
		{
			get { return (double)GetValue(SelectedItemOffsetProperty); }
			set { SetValue(SelectedItemOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the position of the selected pie slice. When using this property, 
		/// consider setting the <see cref="SelectedItemOffset"/> property as well.
		/// </summary>
		public ChartPositionType SelectedItemPosition
		{
			get { return (ChartPositionType)GetValue(SelectedItemPositionProperty); }
			set { SetValue(SelectedItemPositionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="PieDataLabel"/> object to use for displaying a label next to each pie slice.
		/// </summary>
		public PieDataLabel DataLabel
		{
			// May be null after the setter assigns null; IPieChart.DataLabel then returns null
			// too.
			get { return _dataLabel; }
			set
			{
				// Assigning the same instance again neither rebinds Chart nor invalidates.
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
		/// Gets or sets a value that indicates the amount by which the plot is shifted horizontally.
		/// </summary>
		/// <remarks>
		/// Use the <see cref="P:TranslationX"/> and <see cref="P:TranslationY "/> properties to shift the plot horizontally or vertically.
		/// Specify positive horizontal and vertical values to shift the plot to the right and down.
		/// </remarks>
		public double TranslationX
		{
			get { return (double)GetValue(TranslationXProperty); }
			set { SetValue(TranslationXProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates the amount by which the plot is shifted vertically.
		/// </summary>
		/// <remarks>
		/// Use the <see cref="P:TranslationX"/> and <see cref="P:TranslationY "/> properties to shift the plot horizontally or vertically.
		/// Specify positive horizontal and vertical values to shift the plot to the right and down.
		/// </remarks>
		public double TranslationY
		{
			get { return (double)GetValue(TranslationYProperty); }
			set { SetValue(TranslationYProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates how much the rendered plot is stretched or shrunk about the plot's center point.
		/// </summary>
		/// <remarks>
		/// Use the <see cref="Scale"/> property to stretch or shrink the rendering of the plot.
		/// Specify a value greater than 1.0 to stretch the plot.
		/// </remarks>
		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}

		/// <summary>
		/// Translate plot elements on custom views.
		/// </summary>
		public event EventHandler<EventArgs> TranslateCustomViews;

		IPieDataLabel IPieChart.DataLabel
		{
			get { return _dataLabel; }
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass)
		/// call ApplyTemplate. In simplest terms, this means
		/// the method is called just before a UI element displays in an application.
		/// For more information, see
		/// <a href="http://go.microsoft.com/fwlink/?LinkID=330232">Remarks</a>.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			InitializeUI();
		}

		/// <summary>
		/// Invoked when application code changes <see cref="TranslationX"/> property.
		/// </summary>
		/// <param name="oldValue"><see cref="TranslationX"/> value before transition.</param>
		/// <param name="newValue"><see cref="TranslationX"/> value after transition.</param>
		protected void OnTranslationXPropertyChanged(double oldValue, double newValue)
		{
			// Custom views are told of every translation change so they can follow the plot before
			// it is redrawn.
			if (TranslateCustomViews != null)
			{
				TranslateCustomViews(this, new EventArgs());
			}
			Invalidate();
		}

		/// <summary>
		/// Invoked when application code changes <see cref="TranslationY"/> property.
		/// </summary>
		/// <param name="oldValue"><see cref="TranslationY"/> value before transition.</param>
		/// <param name="newValue"><see cref="TranslationY"/> value after transition.</param>
		protected void OnTranslationYPropertyChanged(double oldValue, double newValue)
		{
			if (TranslateCustomViews != null)
			{
				TranslateCustomViews(this, new EventArgs());
			}
			Invalidate();
		}

		/// <summary>
		/// Invoked when application code changes <see cref="Scale"/> property.
		/// </summary>
		/// <param name="oldValue"><see cref="Scale"/> value before transition.</param>
		/// <param name="newValue"><see cref="Scale"/> value after transition.</param>
		protected void OnScalePropertyChanged(double oldValue, double newValue)
		{
			if (TranslateCustomViews != null)
			{
				TranslateCustomViews(this, new EventArgs());
			}
			Invalidate();
		}

		/// <summary>
		/// Invoked when application code changes <see cref="Reversed"/> property.
		/// </summary>
		/// <param name="oldValue"><see cref="Reversed"/> value before transition.</param>
		/// <param name="newValue"><see cref="Reversed"/> value after transition.</param>
		protected void OnReversedPropertyChanged(bool oldValue, bool newValue)
		{
			// The open tooltip is hidden because reversing the direction moves every slice, so it
			// would no longer point at the right one.
			if (ToolTip != null && newValue != oldValue)
			{
				// hide tooltip
				ToolTip.IsOpen = false;
			}
			Invalidate();
		}

		/// <summary>
		/// Invoked when application code changes <see cref="StartAngle"/> property.
		/// </summary>
		/// <param name="oldValue"><see cref="StartAngle"/> value before transition.</param>
		/// <param name="newValue"><see cref="StartAngle"/> value after transition.</param>
		protected void OnStartAnglePropertyChanged(double oldValue, double newValue)
		{
			// if tooltip is visible, then re-position it, to keep it under the pointer
			if (ToolTip != null && ShowTooltip && ToolTip.IsOpen && newValue != oldValue)
			{
				Point newPoint = new Point();

				// The tooltip anchor is rotated by the angle change in radians about the pie
				// centre, e.g. going from 0 to 90 gives dA = PI/2, so a point 10 px right of the
				// centre maps to 10 px below it.
				var dA = (newValue - oldValue) * Math.PI / 180;

				var x0 = _renderer._center.X;
				var y0 = _renderer._center.Y;

				var ptF = new Point()
				{
					X = (_previousPoint.X - x0) * Math.Cos(dA) - (_previousPoint.Y - y0) * Math.Sin(dA),
					Y = (_previousPoint.X - x0) * Math.Sin(dA) + (_previousPoint.Y - y0) * Math.Cos(dA)
				};

				var pt = new Point { X = ptF.X + x0, Y = ptF.Y + y0 };
				newPoint = new Point(pt.X, pt.Y);
				// The rotated point is kept so that later angle changes rotate from where the
				// tooltip now is and do not accumulate errors from the original pointer position.
				_previousPoint = pt;
				HandleTooltip(newPoint);
			}

			Invalidate();
		}

		private void InnerRadiusChanged()
		{
			// Set before PropertyChanged so the canvas picks the inner-radius animation on the
			// redraw that follows.
			this.animationProcessType = AnimationProcessType.Update_InnerRadius;
			PropertyChanged();
		}

		/// <summary>
		/// Invalidates the control when one or more properties are modified.
		/// </summary>
		public override void Invalidate()
		{
			// Skipped while an update is in progress; the pending work waits for the next
			// Invalidate after _updating returns to zero.
			if (_updating == 0)
			{
				if (_canvas != null)
				{
					// Rebinding happens lazily, once per batch of collection changes, instead of
					// on every change notification.
					if (_dataChanged)
					{
						this.Bind();
						_dataChanged = false;
					}
					// Dirty forces the canvas to redraw even when its size has not changed.
					_canvas.Dirty = true;
					_canvas.InvalidateMeasure();
					canvasPlotArea.InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Returns hit test information for the specified position on the chart.
		/// </summary>
		/// <param name="pt">Position where to run the hit test (in pixels).</param>
		/// <returns>A <see cref="ChartHitTestInfo"/> object.</returns>
		public override ChartHitTestInfo HitTest(Point pt)
		{
			return _renderer.HitTest(new _Point(pt.X, pt.Y));
		}

		private void HandleSelection(Point pt)
		{
			ChartHitTestInfo hitTestInfo = HitTest(pt);

			// clear selection if not hit on selectable item

			if (SelectionMode == ChartSelectionModeType.Point)
			{
				// Only a point hit within 2 pixels counts; any other pointer press clears the
				// selection.
				if (hitTestInfo.PointIndex >= 0 && hitTestInfo.Distance < 2)
				{
					SelectedIndex = hitTestInfo.PointIndex;
				}
				else
				{
					SelectedIndex = -1;
				}
			}
		}

		/// <summary>
		/// Invoked when value of <see cref="ItemsSource"/> property has been changed.
		/// </summary>
		/// <param name="oldValue">An object that represents old value of <see cref="ItemsSource"/> property.</param>
		protected override void OnItemsSourceChanged(object oldValue)
		{
			// The existing helper is reused: Dispose drops its old subscriptions, and the new
			// source is then assigned to the same helper.
			if (_collectionHelper != null)
			{
				_collectionHelper.Dispose();
				_collectionHelper.ItemsSource = ItemsSource;
			}
			else
			{
				// use CollectionHelper to monitor both CollectionChange and "ObjectPropertyChanged" events
				_collectionHelper = new CollectionHelper(ItemsSource);

				// subscribe to CollectionHelper's CollectionChanged event
				_collectionHelper.CollectionChanged += HandleCollectionChanged;
			}

			// Items present now get property-change handlers, so edits to a single item also reach
			// HandleCollectionChanged.
			NotifyPropertyChanged(ItemsSource);

			base.OnItemsSourceChanged(oldValue);
		}

		private void NotifyPropertyChanged(object obj)
		{
			// Only sources that are IEnumerable<object> are walked; other enumerables get no
			// per-item subscriptions.
			var ipcs = obj as IEnumerable<object>;
			if (ipcs != null)
			{
				NotifyPropertyChanged(ipcs);
			}
		}

		private void NotifyPropertyChanged(IEnumerable<object> ipcs)
		{
			foreach (var item in ipcs)
			{
				if (item is INotifyPropertyChanged)
				{
					_collectionHelper.AttachPropertyChangedEvent((INotifyPropertyChanged)item);
				}
			}
		}

		#region ** CollectionChanged event

		private void HandleCollectionChanged(object sender, EventArgs e)
		{
			// we detected some collection or item change
			_dataChanged = true;
			Invalidate();
		}

		#endregion

		/// <summary>
		/// Raises the <see cref="SelectionChanged"/> event.
		/// </summary>
		protected internal override void OnSelectionChanged()
		{
			// process selection changed
			OnSelectionChanged(EventArgs.Empty);

			// Auto and None positions draw no selection animation, so the selection just redraws.
			if (this.SelectedItemPosition == ChartPositionType.Auto ||
				this.SelectedItemPosition == ChartPositionType.None)
			{
				this.animationProcessType = AnimationProcessType.None;
			}
			else
			{
				this.animationProcessType = AnimationProcessType.Select;
			}

			Invalidate();
		}

		/// <summary>
		/// Called before the PointerPressed event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			base.OnPointerPressed(e);
			if (SelectionMode != ChartSelectionModeType.None)
			{
				var args = new C1TappedEventArgs(this, e, false, true);
				var pt = GetTappedPoint(args);
				HandleSelection(pt);
			}
		}

		/// <summary>
		/// Reads the values and the names of the slices from the items source.
		/// </summary>
		protected virtual void Bind()
		{
			// Without a value Binding nothing is read and both arrays become null.
			if (ItemsSource is IEnumerable && !string.IsNullOrEmpty(Binding))
			{
				List<double> newValues = new List<double>();
				var newNames = new List<string>();

				foreach (object itemData in (IEnumerable)ItemsSource)
				{
					// Null items are skipped, so slice indexes may not match source indexes when
					// the source contains nulls.
					if (itemData != null)
					{
						double value = DataUtils.ToDouble(DataUtils.GetValue(itemData, Binding));
						newValues.Add(value);
						if (!string.IsNullOrEmpty(BindingName))
						{
							var v = DataUtils.GetValue(itemData, BindingName);
							// An item whose name value is null gets an empty string, keeping names
							// aligned with values.
							newNames.Add(v != null ? v.ToString() : "");
						}
					}
				}

				_values = newValues.ToArray();
				_names = newNames.ToArray();
			}
			else
			{
				_names = null;
				_values = null;
			}
		}

		#region ** IPieChart

		/// <summary>
		/// Returns the cached array; it is only refreshed by Bind during Invalidate.
		/// </summary>
		double[] IPieChart.GetValues()
		{
			return _values;
		}
		string[] IPieChart.GetNames()
		{
			return _names;
		}
		/// <summary>
		/// Legend labels are the slice names, so the legend is empty unless BindingName is set.
		/// </summary>
		string[] IPieChart.GetLegendLabels()
		{
			return _names;
		}
		/// <summary>
		/// Returns null when the index is out of range or the source is not enumerable; non-list
		/// sources are walked up to the index.
		/// </summary>
		object IPieChart.GetItem(int index)
		{
			object item = null;
			var list = ItemsSource as IList;
			if (list != null && index >= 0 && index < list.Count)
			{
				item = list[index];
			}
			else
			{
				var collection = ItemsSource as IEnumerable;
				if (collection != null)
				{
					int i = 0;
					foreach (var obj in collection)
					{
						if (i == index)
						{
							item = obj;
							break;
						}
						else
						{
							i++;
						}
					}
				}
			}
			return item;
		}
		#endregion

		/// <summary>
		/// Overridable so that derived charts can supply their own renderer; it is called from the
		/// constructor.
		/// </summary>
		internal virtual PieRenderer CreateChartRenderer()
		{
			return new PieRenderer(this);
		}

		#region ** Dependency properties

		/// <summary>
		/// Identifies the <see cref="BindingName"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BindingNameProperty = DependencyPropertyEx.Register<FlexPie, string>(
			p => p.BindingName, string.Empty, null, (s, o, n) => s.DataPropertyChanged(o));

		/// <summary>
		/// Identifies the <see cref="Reversed"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ReversedProperty = DependencyPropertyEx.Register<FlexPie, bool>(
			p => p.Reversed, false, null, (s, o, n) => s.OnReversedPropertyChanged(o, n));

		/// <summary>
		/// Identifies the <see cref="Offset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty = DependencyPropertyEx.Register<FlexPie, double>(
			p => p.Offset, 0d, null, (s, o, n) => s.PropertyChanged());

		/// <summary>
		/// Identifies the <see cref="InnerRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty InnerRadiusProperty = DependencyPropertyEx.Register<FlexPie, double>(
			p => p.InnerRadius, 0d, null, (s, o, n) => s.InnerRadiusChanged());

		/// <summary>
		/// Identifies the <see cref="StartAngle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StartAngleProperty = DependencyPropertyEx.Register<FlexPie, double>(
			p => p.StartAngle, 0d, null, (s, o, n) => s.OnStartAnglePropertyChanged(o, n));

		/// <summary>
		/// Identifies the <see cref="SliceBorderWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SliceBorderWidthProperty = DependencyPropertyEx.Register<FlexPie, double>(
			p => p.SliceBorderWidth, 0d, null, (s, o, n) => s.PropertyChanged());

		/// <summary>
		/// Identifies the <see cref="SelectedItemOffset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemOffsetProperty = DependencyPropertyEx.Register<FlexPie, double>(
			p => p.SelectedItemOffset, 0d, null, (s, o, n) => s.PropertyChanged());

		/// <summary>
		/// Identifies the <see cref="SelectedItemPosition"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemPositionProperty = DependencyPropertyEx.Register<FlexPie, ChartPositionType>(
			p => p.SelectedItemPosition, ChartPositionType.None, null, (s, o, n) => s.PropertyChanged());

		/// <summary>
		/// Identifies the <see cref="TranslationX"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TranslationXProperty = DependencyPropertyEx.Register<FlexPie, double>(
			p => p.TranslationX, 0d, null, (s, o, n) => s.OnTranslationXPropertyChanged(o, n));

		/// <summary>
		/// Identifies the <see cref="TranslationY"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TranslationYProperty = DependencyPropertyEx.Register<FlexPie, double>(
			p => p.TranslationY, 0d, null, (s, o, n) => s.OnTranslationYPropertyChanged(o, n));

		/// <summary>
		/// Identifies the <see cref="Scale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleProperty = DependencyPropertyEx.Register<FlexPie, double>(
			p => p.Scale, 1d, null, (s, o, n) => s.OnScalePropertyChanged(o, n));

		#endregion
	}
}
