/*
 * Pinch zooming for charts: attaching creates a zoom helper whose started, delta and completed
 * events drive the chart. A start records the gesture origin and turns off animation. Each delta
 * either rescales and pans every axis of a FlexChart around the data point under that origin, or
 * changes a FlexPie's Scale. Completion refreshes custom axis labels, and changing ZoomMode
 * detaches and re-attaches while a chart is set.
 */
using C1.Android.Core;
using System;
using System.Collections.Generic;

namespace C1.Android.Chart.Interaction
{
	public class ZoomBehavior : IDependencyObject, IBehavior
	{

		/// <summary>
		/// Defaults to XY; the change callback re-attaches through OnZoomModeChanged.
		/// </summary>
		public static readonly DependencyProperty ZoomModeProperty = DependencyPropertyEx.Register<ZoomBehavior, GestureMode>(
			nameof(ZoomMode), GestureMode.XY, null,
				(ZoomBehavior s, GestureMode o, GestureMode n) => s.OnZoomModeChanged(o));

		private C1Point _ptStart;
		private C1ZoomHelper _zoomHelper;
		private C1TapHelper _tapHelper;
		const double ScaleValue = 2;

		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}

		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		public GestureMode ZoomMode
		{
			get => (GestureMode)GetValue(ZoomModeProperty);
			set => SetValue(ZoomModeProperty, value);
		}
		ChartBase ParentChart { get; set; }

		IChartBase IBehavior.Chart
		{
			get => ParentChart;
			set => ParentChart = value as ChartBase;
		}

		void IBehavior.OnAttach()
		{
			// The null check keeps a repeated attach from adding a second set of event handlers.
			if (_zoomHelper == null)
			{
				_zoomHelper = new C1ZoomHelper(ParentChart, false, true, true);
				_zoomHelper.ZoomStarted += HandleZoomStarted;
				_zoomHelper.ZoomDelta += HandleZoomDelta;
				_zoomHelper.ZoomCompleted += HandleZoomCompleted;
			}
		}

		void IBehavior.OnDetach()
		{
			if (_zoomHelper != null)
			{
				_zoomHelper.ZoomStarted -= HandleZoomStarted;
				_zoomHelper.ZoomDelta -= HandleZoomDelta;
				_zoomHelper.ZoomCompleted -= HandleZoomCompleted;
				_zoomHelper.FinalizeHelper();
				_zoomHelper = null;
			}
			if (_tapHelper != null)
			{
				_tapHelper.FinalizeHelper();
				_tapHelper = null;
			}
		}

		/// <summary>
		/// For data 0..100 shown as 20..70: Scale = 50/100 = 0.5, ScrollPosition = (20-0)/(100-50)
		/// = 0.4, and DisplayedRange = 50.
		/// </summary>
		internal static void CaculateScaleAndScrollPosition(ChartAxis axis)
		{
			axis.Scale = (axis.actualMax - axis.actualMin) / (axis._actualDataMax - axis._actualDataMin);
			axis.ScrollPosition = (axis.actualMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (axis.actualMax - axis.actualMin));
			axis.DisplayedRange = axis.actualMax - axis.actualMin;
		}

		private void PerformScale(double scaleX, double scaleY, C1Point pt, C1Point ht)
		{
			var fchart = ParentChart as FlexChart;

			// A delta above 1 means the fingers spread, so the inverse narrows the range: a delta
			// of 2 halves the visible span.
			scaleX = 1 / scaleX;
			scaleY = 1 / scaleY;
			var all_axes = (ParentChart as IChart).GetAxes();
			// The start point plus the translation gives the dragged position, and the difference
			// between the two in data units becomes the pan offset.
			C1Point pt1 = new C1Point(ht.X + pt.X, ht.Y + pt.Y);
			C1Point startPoint = fchart.PointToData(ht);
			C1Point endPoint = fchart.PointToData(pt1);
			fchart.axisXM.Clear();
			fchart.axisYM.Clear();
			for (int i = 0; i < all_axes.Count; i++)
			{
				var axis = all_axes[i] as ChartAxis;
				axis.IsGesture = true;
				double currentMin = ((IChartAxis)axis).GetMin();
				double currentMax = ((IChartAxis)axis).GetMax();


				double scale = axis.AxisType == AxisType.X ? scaleX : scaleY;
				double point = axis.AxisType == AxisType.X ? startPoint.X : startPoint.Y;


				// The range scales around the data point under the gesture origin: with point 50,
				// range 0..100 and scale 0.5, it becomes 25..75, clamped to InitMin and InitMax.
				double maxValue = point + (currentMax - point) * scale;
				double minValue = point - (point - currentMin) * scale;
				axis.actualMin = Math.Max(minValue, axis.InitMin);
				axis.actualMax = Math.Min(maxValue, axis.InitMax);
				double dragOffset = axis.AxisType == AxisType.X ? startPoint.X - endPoint.X : startPoint.Y - endPoint.Y;
				double visibleMin = axis.InitMin;
				double visibleMax = axis.InitMax;
				// The pan is applied only when shifting the current range keeps it within the
				// initial bounds, and the result is clamped to those bounds again.
				if ((dragOffset <= 0 && currentMin + dragOffset >= visibleMin)
					|| (dragOffset >= 0 && currentMax + dragOffset <= visibleMax))
				{
					axis.actualMin = Math.Max(axis.actualMin + dragOffset, visibleMin);
					axis.actualMax = Math.Min(axis.actualMax + dragOffset, visibleMax);
				}
				// An explicit Min or Max (anything but NaN) limits the range further.
				if (!double.IsNaN(axis.Min) && axis.actualMin < axis.Min)
				{
					axis.actualMin = axis.Min;
				}
				if (!double.IsNaN(axis.Max) && axis.actualMax > axis.Max)
				{
					axis.actualMax = axis.Max;
				}
				CaculateScaleAndScrollPosition(axis);

				// Only the first X and first Y axis record their range in axisXM and axisYM. When
				// Rotated, the lists swap because the X axis is then vertical.
				if (axis.AxisType == AxisType.X && fchart.axisXM.Count < 2 && !fchart.Rotated)
				{
					fchart.axisXM.Add(axis.actualMin);
					fchart.axisXM.Add(axis.actualMax);
				}
				if (axis.AxisType == AxisType.Y && fchart.axisYM.Count < 2 && !fchart.Rotated)
				{
					fchart.axisYM.Add(axis.actualMin);
					fchart.axisYM.Add(axis.actualMax);
				}
				if (axis.AxisType == AxisType.X && fchart.axisYM.Count < 2 && fchart.Rotated)
				{
					fchart.axisYM.Add(axis.actualMin);
					fchart.axisYM.Add(axis.actualMax);
				}
				if (axis.AxisType == AxisType.Y && fchart.axisXM.Count < 2 && fchart.Rotated)
				{
					fchart.axisXM.Add(axis.actualMin);
					fchart.axisXM.Add(axis.actualMax);
				}
			}
		}

		private void OnZoomModeChanged(GestureMode oldValue)
		{
			if (ParentChart != null)
			{
				((IBehavior)this).OnDetach();
				((IBehavior)this).OnAttach();
			}
		}

		private void HandleZoomStarted(object sender, C1ZoomStartedEventArgs e)
		{
			// This origin is passed to PerformScale as ht on every delta.
			_ptStart = e.GetPosition(null);
			if (sender is FlexChart)
				(sender as FlexChart).animationProcessType = AnimationProcessType.None;
		}

		private void HandleZoomDelta(object sender, C1ZoomDeltaEventArgs e)
		{
			if (sender is FlexChart)
			{
				var scaleX = e.DeltaScale.X;
				var scaleY = e.DeltaScale.Y;

				// A mode locks an axis by forcing its factor to 1. With None, PerformScale still
				// runs, so panning still takes effect.
				switch (ZoomMode)
				{
					case GestureMode.X:
						scaleY = 1;
						break;
					case GestureMode.Y:
						scaleX = 1;
						break;
					case GestureMode.None:
						scaleX = scaleY = 1;
						break;
					default:
						break;
				}

				PerformScale(scaleX, scaleY,
					e.DeltaTranslation, _ptStart);
			}
			else if (sender is FlexPie)
			{
				(ParentChart as FlexPie).Scale += e.DeltaScale.X - 1;
			}
			// Custom data labels need a new layout after the scale changes.
			if ((sender as ChartBase).HasCustomDataLabel())
			{
				(sender as ChartBase).InvalidateLayout();
			}
		}

		private void HandleZoomCompleted(object sender, C1ZoomCompletedEventArgs e)
		{
			if (ParentChart is IChart)
			{
				var fchart = ParentChart as FlexChart;
				List<IChartAxis> all_axes = (ParentChart as IChart).GetAxes();
				// One refresh covers all axes, so the loop stops at the first axis with custom
				// labels.
				foreach (IChartAxis item in all_axes)
				{
					if (item.HasCustomLabel)
					{
						fchart.RefreshCustomAxesLabels();
						break;
					}
				}
			}
		}
	}
}
