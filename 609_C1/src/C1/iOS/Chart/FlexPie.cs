/*
 * Pie chart view that turns an items source into slice values and names and draws them through one
 * pie renderer shared by two nested canvas views. Public properties are dependency properties
 * whose change callbacks redraw the chart, choose which animation runs next, move an open tooltip
 * or fire TranslateCustomViews. Data goes from ItemsSource through Bind into the _values and
 * _names arrays that the renderer reads through the IPieChart methods. Bind runs lazily inside
 * Invalidate, only after the collection helper has reported a change. Taps are hit-tested through
 * the renderer to update SelectedIndex, and Invalidate does nothing while _updating is nonzero or
 * before the canvas exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;
using System.ComponentModel;
using C1.iOS.Core;
using CoreGraphics;
using Foundation;
using System.Collections;

namespace C1.iOS.Chart
{
	[DesignTimeVisible(true)]
	[Register("FlexPie")]
	[C1LicensedControlAttribute]
	
	public class FlexPie : ChartBase, IPieChart, IChartBase, IStyleProvider, IPalette, IBrushConverter
	{
		#region ** fields
		/// <summary>
		/// Outer canvas that runs rendering and animation. The plot area canvas is added as its
		/// child, and both are given the same _renderer.
		/// </summary>
		internal PieCanvas _canvas;
		private PieRenderCanvasPlotArea canvasPlotArea;
		private PieRenderer _renderer;
		internal const string CanvasElementName = "canvas";
		internal const string CanvasPlotAreaElementName = "canvasPlotArea";
		private PieDataLabel _dataLabel;
		private CollectionHelper _collectionHelper;

		/// <summary>
		/// Slice values and labels filled by Bind. Both become null when there is no enumerable
		/// source or no Binding path, and _names stays empty when BindingName is empty.
		/// </summary>
		private double[] _values;
		internal string[] _names;
		#endregion

		#region ** helper function

		/// <summary>
		/// Sets the value through the dependency-property system with the third argument passed as
		/// true; the change callback registered for dp then does the redraw work.
		/// </summary>
		protected void SetValue(C1.iOS.Core.DependencyProperty dp, object value)
		{
			dp.SetValue((C1.iOS.Core.IDependencyObject)this, value, true);
		}

		protected object GetValue(C1.iOS.Core.DependencyProperty dp)
		{
			return dp.GetValue((C1.iOS.Core.IDependencyObject)this);
		}
		#endregion

		#region ** static fields
		/// <summary>
		/// Each registration pairs a default with a change callback. BindingName flags a data
		/// change, InnerRadius selects the inner-radius animation, StartAngle moves an open
		/// tooltip, translation and scale notify custom views, and the rest redraw through
		/// PropertyChanged.
		/// </summary>
		public static readonly C1.iOS.Core.DependencyProperty BindingNameProperty =
	DependencyPropertyEx.Register<FlexPie, string>(p => p.BindingName, string.Empty,
		(s, o, n) => s.DataPropertyChanged(o));
		public static readonly C1.iOS.Core.DependencyProperty ReversedProperty =
		   DependencyPropertyEx.Register<FlexPie, bool>(p => p.Reversed, false
				   , (s, o, n) => s.OnReversedPropertyChanged(o, n));
		public static readonly C1.iOS.Core.DependencyProperty OffsetProperty =
		DependencyPropertyEx.Register<FlexPie, double>(p => p.Offset, 0.0
		, (s, o, n) => s.PropertyChanged());
		public static readonly C1.iOS.Core.DependencyProperty InnerRadiusProperty =
		DependencyPropertyEx.Register<FlexPie, double>(p => p.InnerRadius, 0.0
		, (s, o, n) => s.InnerRadiusChanged());
		public static readonly C1.iOS.Core.DependencyProperty StartAngleProperty =
		DependencyPropertyEx.Register<FlexPie, double>(p => p.StartAngle, 0.0
		, (s, o, n) => s.OnStartAnglePropertyChanged(o, n));
		public static readonly C1.iOS.Core.DependencyProperty SliceBorderWidthProperty =
		  DependencyPropertyEx.Register<FlexPie, double>(p => p.SliceBorderWidth, 0.0
		  , (s, o, n) => s.PropertyChanged());
		public static readonly C1.iOS.Core.DependencyProperty SelectedItemOffsetProperty =
DependencyPropertyEx.Register<FlexPie, double>(p => p.SelectedItemOffset, 0.0
, (s, o, n) => s.PropertyChanged());
		public static readonly C1.iOS.Core.DependencyProperty SelectedItemPositionProperty =
DependencyPropertyEx.Register<FlexPie, ChartPositionType>(p => p.SelectedItemPosition, ChartPositionType.None
, (s, o, n) => s.PropertyChanged());
		public static readonly C1.iOS.Core.DependencyProperty TranslationXProperty =
	 DependencyPropertyEx.Register<FlexPie, double>(p => p.TranslationX, 0.0
	 , (s, o, n) => s.OnTranslationXPropertyChanged(o, n));
		public static readonly C1.iOS.Core.DependencyProperty TranslationYProperty =
		 DependencyPropertyEx.Register<FlexPie, double>(p => p.TranslationY, 0.0
		 , (s, o, n) => s.OnTranslationYPropertyChanged(o, n));
		public static readonly C1.iOS.Core.DependencyProperty ScaleProperty =
		DependencyPropertyEx.Register<FlexPie, double>(p => p.Scale, 1.0
		, (s, o, n) => s.OnScalePropertyChanged(o, n));
		#endregion

		#region ** ctor

		public FlexPie() : base()
		{
			Initialize();
		}

		public FlexPie(IntPtr handle)
			: base(handle)
		{
			this.Initialize();
		}

		/// <summary>
		/// _renderer must exist before InitializeUI runs, because both canvases are handed that
		/// same renderer instance there.
		/// </summary>
		private void Initialize()
		{
			_renderer = CreateChartRenderer();
			_dataLabel=new PieDataLabel();
			_dataLabel.Chart=this;
			//  ------ init ui -------
			InitializeUI();

		}

		#endregion

		#region ** life time

		public override void LayoutSubviews()
		{
			base.LayoutSubviews();
			// Both canvases are sized to the full frame and marked for redraw. This is skipped
			// while updates are suspended or before the UI exists.
			if (_updating == 0 && _canvas!=null)
			{
				this.canvasPlotArea.Frame = new CGRect(0,0,Frame.Width,Frame.Height);
				this._canvas.Frame = new CGRect(0,0,Frame.Width,Frame.Height);
				this._canvas.Dirty = true;
				this.canvasPlotArea.SetNeedsDisplay();
				this._canvas.SetNeedsDisplay();
			}

			// In the designer, demo data is assigned on every layout pass so the pie shows slices
			// without a real source.
			if (ViewEx.IsDesignTime(this))
			{
				LoadDesignTimeData();
			}
		}

		private void InitializeUI()
		{
			this._canvas = new PieCanvas();
			this._canvas.Chart = this;
			this._canvas.PieRenderer = this._renderer;
			this.Add(this._canvas);

			this.canvasPlotArea = new PieRenderCanvasPlotArea();
			this.canvasPlotArea.Chart=this;
			this.canvasPlotArea.PieRenderer = this._renderer;
			this._canvas.Add(this.canvasPlotArea);

			// The canvas keeps this link so the animation manager it creates later can be attached
			// to the plot area.
			this._canvas.plotArea = this.canvasPlotArea;
		}

		#endregion

		#region **object model


		[Export("BindingName")]
		[Browsable(true)]
		public string BindingName
		{
			get
			{
				return (string)this.GetValue(BindingNameProperty);
			}
			set
			{
				this.SetValue(BindingNameProperty, value);
			}
		}
		[Export("Reversed")]
		[Browsable(true)]
		public bool Reversed
		{
			get
			{
				return (bool)this.GetValue(ReversedProperty);
			}
			set
			{
				this.SetValue(ReversedProperty, value);
			}
		}
		[Export("Offset")]
		[Browsable(true)]
		public double Offset
		{
			get
			{
				return (double)this.GetValue(OffsetProperty);
			}
			set
			{
				this.SetValue(OffsetProperty, value);
			}
		}

		[Export("InnerRadius")]
		[Browsable(true)]
		public double InnerRadius
		{
			get
			{
				return (double)this.GetValue(InnerRadiusProperty);
			}
			set
			{
				this.SetValue(InnerRadiusProperty, value);
			}
		}
		[Export("StartAngle")]
		[Browsable(true)]
		public double StartAngle
		{
			get
			{
				return (double)this.GetValue(StartAngleProperty);
			}

			set
			{
				this.SetValue(StartAngleProperty, value);
			}
		}
		[Export("SliceBorderWidth")]
		[Browsable(true)]
		public double SliceBorderWidth
		{
			get
			{
				return (double)this.GetValue(SliceBorderWidthProperty);
			}

			set
			{
				this.SetValue(SliceBorderWidthProperty, value);
			}
		}
		[Export("SelectedItemOffset")]
		[Browsable(true)]
		public double SelectedItemOffset
		{
			get
			{
				return (double)this.GetValue(SelectedItemOffsetProperty);
			}

			set
			{
				this.SetValue(SelectedItemOffsetProperty, value);
			}
		}
		[Export("SelectedItemPosition")]
		[Browsable(true)]
		public ChartPositionType SelectedItemPosition
		{
			get
			{
				return (ChartPositionType)this.GetValue(SelectedItemPositionProperty);
			}

			set
			{
				this.SetValue(SelectedItemPositionProperty, value);
			}
		}

		IPieDataLabel IPieChart.DataLabel
		{
			get
			{
				return _dataLabel;
			}
		}

		/// <summary>
		/// Assigning a different label object points its Chart back-reference at this chart and
		/// redraws. Assigning the same instance does nothing, and assigning null is stored and
		/// still redraws.
		/// </summary>
		public PieDataLabel DataLabel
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

		public double TranslationX
		{
			get { return (double)GetValue(TranslationXProperty); }
			set { this.SetValue(TranslationXProperty, value); }
		}
		public double TranslationY
		{
			get { return (double)this.GetValue(TranslationYProperty); }
			set { this.SetValue(TranslationYProperty, value); }
		}

		public double Scale
		{
			get { return (double)this.GetValue(ScaleProperty); }
			set { this.SetValue(ScaleProperty, value); }
		}


		#endregion

		#region methods

		/// <summary>
		/// The returned info supplies the slice index and the distance that HandleSelection tests.
		/// </summary>
		public override ChartHitTestInfo HitTest(CoreGraphics.CGPoint pt)
		{
			return this._renderer.HitTest(new _Point(pt.X, pt.Y));
		}
		#endregion

		#region events

		public event EventHandler<EventArgs> TranslateCustomViews;

		protected void OnTranslationXPropertyChanged(double oldValue, double newValue)
		{
			if (TranslateCustomViews != null)
			{
				TranslateCustomViews(this, new System.EventArgs());
			}
			Invalidate();
		}
		protected  void OnTranslationYPropertyChanged(double oldValue, double newValue)
		{
			if (TranslateCustomViews != null)
			{
				TranslateCustomViews(this, new System.EventArgs());
			}
			Invalidate();
		}
		protected  void OnScalePropertyChanged(double oldValue, double newValue)
		{
			if (TranslateCustomViews != null)
			{
				TranslateCustomViews(this, new System.EventArgs());
			}
			Invalidate();
		}

		protected void OnReversedPropertyChanged(bool oldValue, bool newValue)
		{
			if (ToolTip != null && newValue != oldValue)
			{
				ToolTip.IsOpen = false;
			}
			Invalidate();
		}
		/// <summary>
		/// While a tooltip is shown, the last tooltip point is rotated around the pie center by the
		/// change in start angle, so the tooltip follows its slice. Example: going from 0 to 90
		/// degrees gives an angle of π/2, and a point offset (10, 0) from the center maps to (0,
		/// 10). The result is stored in _previousPoint before HandleTooltip runs.
		/// </summary>
		protected void OnStartAnglePropertyChanged(double oldValue, double newValue)
		{
			if (ToolTip != null && ShowTooltip && newValue!=oldValue)
			{
				CoreGraphics.CGPoint start = new CoreGraphics.CGPoint();
				double angle = (newValue - oldValue) * Math.PI / 180;
				double Right = _renderer._center.X;
				double Bottom = _renderer._center.Y;
				var oldXPoint = _previousPoint.X - Right;
				var oldYPoint = _previousPoint.Y - Bottom;
				CoreGraphics.CGPoint point = new CoreGraphics.CGPoint();
				point.X = (nfloat)(oldXPoint * Math.Cos(angle) - oldYPoint * Math.Sin(angle));
				point.Y = (nfloat)(oldXPoint * Math.Sin(angle) + oldYPoint * Math.Cos(angle));
				CoreGraphics.CGPoint point1 = new CoreGraphics.CGPoint();
				point1.X = point.X + (nfloat)Right;
				point1.Y = point.Y + (nfloat)Bottom;
				start = new CoreGraphics.CGPoint(point1.X,point1.Y);
				_previousPoint= point1;
				HandleTooltip(start);
			}
			Invalidate();
		}
		/// <summary>
		/// The animation type is set before PropertyChanged so that the next arrange of the canvas
		/// takes the inner-radius update case.
		/// </summary>
		private void InnerRadiusChanged()
		{
			this.animationProcessType = AnimationProcessType.Update_InnerRadius;
			this.PropertyChanged();
		}
		#endregion

		#region internal

		/// <summary>
		/// Bind runs only when data has been flagged as changed. Setting Dirty makes the next Draw
		/// render again even if the size has not changed.
		/// </summary>
		public override void Invalidate()
		{
			if (_updating == 0 && _canvas != null)
			{
				if (_dataChanged)
				{
					Bind();
					_dataChanged = false;
				}
				this._canvas.Dirty = true;
				this._canvas.SetNeedsDisplay();
				this.canvasPlotArea.SetNeedsDisplay();
			}
		}
		#endregion

		#region selection

		/// <summary>
		/// A tap selects a slice only in Point mode, when it hits a slice index with a distance
		/// under 2. Any other tap in that mode clears the selection to -1.
		/// </summary>
		private void HandleSelection(CGPoint pt)
		{
			ChartHitTestInfo ht = HitTest(pt);
			if (SelectionMode == ChartSelectionModeType.Point)
			{
				if (ht.PointIndex >= 0 && ht.Distance < 2)
				{
					SelectedIndex = ht.PointIndex;

				}
				else
				{
					SelectedIndex = -1;
				}
			}
		}
		#endregion

		#region items source

		/// <summary>
		/// The collection helper is reused across sources. It is disposed and pointed at the new
		/// source, and the handler subscribed when it was created stays attached. Items that
		/// implement INotifyPropertyChanged are then registered so edits to single items also
		/// trigger a rebind.
		/// </summary>
		protected override void OnItemsSourceChanged(object oldValue)
		{
			if (_collectionHelper != null)
			{
				_collectionHelper.Dispose();
				_collectionHelper.ItemsSource = this.ItemsSource;
			}
			else
			{
				_collectionHelper = new CollectionHelper(ItemsSource);
				_collectionHelper.CollectionChanged += HandleCollectionChanged;
			}
			NotifyPropertyChanged(this.ItemsSource);
			base.OnItemsSourceChanged(oldValue);
		}
		/// <summary>
		/// Only sources that are IEnumerable&lt;object&gt; get per-item registration; other sources
		/// are skipped.
		/// </summary>
		private void NotifyPropertyChanged(object obj)
		{
			var ipcs = obj as IEnumerable<object>;

			if (ipcs != null)
			{
				NotifyPropertyChanged(ipcs);
			}
		}
		private void NotifyPropertyChanged(IEnumerable<object> ipcs)
		{
			foreach (var o in ipcs)
			{
				if (o is INotifyPropertyChanged)
				{
					_collectionHelper.AttachPropertyChangedEvent((INotifyPropertyChanged)o);
				}
			}
		}
		/// <summary>
		/// Flags the data as stale so that the Invalidate call below runs Bind.
		/// </summary>
		private void HandleCollectionChanged(object sender, EventArgs e)
		{
			_dataChanged = true;
			Invalidate();
		}
		#endregion

		#region override event
		/// <summary>
		/// Auto and None positions run no animation for a selection change. Any other position runs
		/// the Select animation on the redraw.
		/// </summary>
		protected internal override void OnSelectionChanged()
		{
			OnSelectionChanged(EventArgs.Empty);
			if (SelectedItemPosition == ChartPositionType.Auto || SelectedItemPosition == ChartPositionType.None)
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
		/// Nothing happens when selection mode is None. Otherwise the tap point is read from
		/// gesture args built around the recognizer and then hit-tested.
		/// </summary>
		protected override void OnPointerPressed(UITapGestureRecognizer e)
		{
			base.OnPointerPressed(e);
			if (SelectionMode != ChartSelectionModeType.None)
			{
				var ee = new C1TappedEventArgs(this, e, false, true);
				CGPoint pt = GetTappedPoint(ee);
				HandleSelection(pt);
			}
		}
		#endregion

		#region data
		/// <summary>
		/// The Binding path is read from each non-null item and converted to double, and null items
		/// are skipped. Names are collected only when BindingName is set; a null label becomes an
		/// empty string, which keeps names aligned with values.
		/// </summary>
		protected virtual void Bind()
		{
			IEnumerable ie = ItemsSource as IEnumerable;
			if (ie != null && !string.IsNullOrEmpty(Binding))
			{
				var values = new List<double>();
				var names = new List<string>();

				foreach (object o in ie)
				{
					if (o != null)
					{
						var d = DataUtils.ToDouble(DataUtils.GetValue(o, Binding));
						values.Add(d);
						if (!string.IsNullOrEmpty(BindingName))
						{
							var label = DataUtils.GetValue(o, BindingName);
							names.Add(label != null ? label.ToString() : "");
						}
					}
				}
				_values = values.ToArray();
				_names = names.ToArray();

			}
			else
			{
				_names = null;
				_values = null;
			}
		}
		double[] IPieChart.GetValues()
		{
			return _values;
		}

		string[] IPieChart.GetNames()
		{
			return _names;
		}

		/// <summary>
		/// Legend labels are the same array as the slice names.
		/// </summary>
		string[] IPieChart.GetLegendLabels()
		{
			return _names;
		}

		/// <summary>
		/// An IList is indexed directly. Otherwise the enumerable is walked, counting items until
		/// the index matches. An out-of-range index or a missing source yields null.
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
				var enumerable = ItemsSource as IEnumerable;
				if (enumerable != null)
				{
					int i = 0;
					foreach (var o in enumerable)
					{
						if (i == index)
						{
							item = o;
							break;
						}
						i++;
					}
				}
			}
			return item;
		}
		#endregion

		#region renderer

		/// <summary>
		/// Virtual so a subclass can supply a different renderer. It is called from Initialize,
		/// before the UI exists.
		/// </summary>
		internal virtual PieRenderer CreateChartRenderer()
		{
			return new PieRenderer(this);
		}
		#endregion

		#region Design time data
		class PieChartData
		{
			public string Name { get; set; }
			public double Value { get; set; }

			/// <summary>
			/// Builds five demo slices with values 1.5, 3.0, 4.5, 6.0 and 7.5, because the counter
			/// is incremented before each multiplication.
			/// </summary>
			public static IEnumerable<PieChartData> DemoData()
			{
				var result = new List<PieChartData>();
				var labels = new string[] { "Oranges", "Apples", "Pears", "Bananas", "Pineapples" };
				int index = 0;
				foreach (var label in labels)
				{
					result.Add(
						new PieChartData
						{
							Name = label,
							Value = (++index) * 1.5
						});
				}
				return result;
			}
		}

		private void LoadDesignTimeData()
		{
			// These binding paths match the property names of PieChartData.
			this.Binding = "Value";
			this.BindingName = "Name";
			this.ItemsSource = PieChartData.DemoData();
		}

		#endregion
	}
}
