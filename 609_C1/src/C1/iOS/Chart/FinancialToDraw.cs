// The chart's drawing elements on iOS: their UWP form (the shape the iOS plotters and canvas call), over _Point,
// _Size and _Rect.
using System;
using CoreGraphics;
using System.Linq;
using System.Collections.Specialized;

namespace C1.iOS.Chart
{
	internal class FinancialToDraw : PlotElementToDraw
	{
		internal bool isCandle;
		internal double x, high, low, open, close, halfColumnWidth;

		private double startX, endX;
		private double startHigh, endHigh;
		private double startLow, endLow;
		private double startOpen, endOpen;
		private double startClose, endClose;
		private double startHalfColumnWidth, endHalfColumnWidth;
		private _Style startStyle, endStyle;

		#region Draw

		public FinancialToDraw(_Style style)
			: base(style)
		{

		}

		public FinancialToDraw(_Style style, bool isCandle, bool isRotated, double x, double high, double low, double open, double close, double halfColumnWidth = -1)
			: base(style)
		{
			this.isCandle = isCandle;
			this.x = x;
			this.high = high;
			this.low = low;
			this.open = open;
			this.close = close;
			this.halfColumnWidth = halfColumnWidth;
		}

		internal override void Draw(IChartSeries series, int pointIndex, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
		{
			if (this.animationValue == 0)
			{
				return;
			}

			engine.Style = this.style.Clone();
			if (this.animationValue != 1)
			{
				engine.SetStroke(this.GetColorAlpha(null, this.style.Stroke, this.animationValue));
				engine.SetFill(this.GetColorAlpha(null, this.style.Fill, this.animationValue));
			}
			this.DrawElementBase(series, pointIndex, engine, isRotated, new object[] { this.x, this.high, this.low, this.open, this.close, this.halfColumnWidth });
		}

		private void DrawElement(ChartRenderEngine engine, bool isRotated, double x, double high, double low, double open, double close, double halfColumnWidth)
		{
			double min = double.NaN, max = double.NaN;
			if (this.isCandle)
			{
				if (DataUtils.IsValid(open, close))
				{
					min = Math.Min(open, close);
					double height = Math.Max(1, Math.Abs(open - close));
					max = min + height;
					if (isRotated)
					{
						engine.DrawRect(min, x - halfColumnWidth, max - min, halfColumnWidth * 2);
					}
					else
					{
						engine.DrawRect(x - halfColumnWidth, min, halfColumnWidth * 2, max - min);
					}
				}

				if (DataUtils.IsValid(high) && !double.IsNaN(min))
				{
					if (isRotated)
					{
						engine.DrawLine(max, x, high, x);
					}
					else
					{
						engine.DrawLine(x, min, x, high);
					}
				}

				if (DataUtils.IsValid(low) && !double.IsNaN(max))
				{
					if (isRotated)
					{
						engine.DrawLine(min, x, low, x);
					}
					else
					{
						engine.DrawLine(x, max, x, low);
					}
				}
			}
			else
			{
				if (DataUtils.IsValid(high, low))
				{
					if (isRotated)
					{
						engine.DrawLine(low, x, high, x);
					}
					else
					{
						engine.DrawLine(x, low, x, high);
					}
				}

				if (DataUtils.IsValid(open))
				{
					if (isRotated)
					{
						engine.DrawLine(open, x + halfColumnWidth, open, x);
					}
					else
					{
						engine.DrawLine(x - halfColumnWidth, open, x, open);
					}
				}

				if (DataUtils.IsValid(close))
				{
					if (isRotated)
					{
						engine.DrawLine(close, x, close, x - halfColumnWidth);
					}
					else
					{
						engine.DrawLine(x, close, x + halfColumnWidth, close);
					}
				}
			}
		}

		protected override void DrawElement(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] parameters)
		{
			double x = (double)parameters[0];
			double high = (double)parameters[1];
			double low = (double)parameters[2];
			double open = (double)parameters[3];
			double close = (double)parameters[4];
			double halfColumnWidth = (double)parameters[5];
			DrawElement(engine, isRotated, x, high, low, open, close, halfColumnWidth);
		}

		protected override RenderSymbolEventArgs CreateRenderSymbolEventArgs(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] parameters)
		{
			double x = (double)parameters[0];
			double high = (double)parameters[1];
			double low = (double)parameters[2];

			_Point point = new _Point(x, (high + low) * 0.5);
			_Size size = new _Size(0, 0);
			return new RenderSymbolEventArgs(engine, series as ChartSeries, pointIndex, new CGPoint(point.X, point.Y), new CGSize(size.Width, size.Height));
		}
		#endregion

		#region Animation

		private object GetColorAlpha(object startColor, object endColor, double rate)
		{
			int endclr = ColorEx.GetIntColor(endColor);
			int endClrA = (endclr >> 24) & 0xff, r = (endclr >> 16) & 0xff, g = (endclr >> 8) & 0xff, b = endclr & 0xff;
			if (startColor == null)
			{
				endClrA = (int)(endClrA * rate);
			}
			else
			{
				int startClrA = (ColorEx.GetIntColor(startColor) >> 24) & 0xff;
				endClrA = (int)(startClrA + (endClrA - startClrA) * rate);
			}

			return (endClrA << 24) + (r << 16) + (g << 8) + b;
		}

		internal override void DrawUpdate(IChartSeries series, int pointIndex, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
		{
			double x = this.startX + ((this.endX - this.startX) * this.animationValue);
			double high = this.startHigh + ((this.endHigh - this.startHigh) * this.animationValue);
			double low = this.startLow + ((this.endLow - this.startLow) * this.animationValue);
			double open = this.startOpen + ((this.endOpen - this.startOpen) * this.animationValue);
			double close = this.startClose + ((this.endClose - this.startClose) * this.animationValue);
			double halfColumnWidth = this.startHalfColumnWidth + ((this.endHalfColumnWidth - this.startHalfColumnWidth) * this.animationValue);

			_Style newStyle = this.style.Clone();
			object startFill = null, startStroke = null;
			if (this.startStyle != null)
			{
				startFill = this.startStyle.Fill;
				startStroke = this.startStyle.Stroke;
			}
			newStyle.Fill = this.GetColorAlpha(startFill, this.endStyle.Fill, this.animationValue);
			newStyle.Stroke = this.GetColorAlpha(startStroke, this.endStyle.Stroke, this.animationValue);
			engine.Style = newStyle;

			this.DrawElementBase(series, pointIndex, engine, isRotated, new object[] { x, high, low, open, close, halfColumnWidth });
		}

		internal override void BackupData()
		{
		}

		internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw oldElementToDraw = null)
		{
			if (oldElementToDraw == null)
			{
				this.endX = this.startX = this.x;
				this.endHigh = this.startHigh = this.high;
				this.endLow = this.startLow = this.low;
				this.endOpen = this.startOpen = this.open;
				this.endClose = this.startClose = this.close;
				this.endHalfColumnWidth = this.startHalfColumnWidth = this.halfColumnWidth;
				this.startStyle = this.style.Clone();
				this.endStyle = this.style.Clone();

				this.startStyle.Fill = this.GetColorAlpha(null, this.startStyle.Fill, 0.0);
				this.startStyle.Stroke = this.GetColorAlpha(null, this.startStyle.Stroke, 0.0);
			}
			else
			{
				FinancialToDraw olderElementToDrawFinancial = oldElementToDraw as FinancialToDraw;
				if (eventArgs.Action == NotifyCollectionChangedAction.Remove && isProcessSeries)
				{
					this.endX = this.startX = olderElementToDrawFinancial.x;
					this.endHigh = this.startHigh = olderElementToDrawFinancial.high;
					this.endLow = this.startLow = olderElementToDrawFinancial.low;
					this.endOpen = this.startOpen = olderElementToDrawFinancial.open;
					this.endClose = this.startClose = olderElementToDrawFinancial.close;
					this.endHalfColumnWidth = this.startHalfColumnWidth = olderElementToDrawFinancial.halfColumnWidth;
					this.startStyle = olderElementToDrawFinancial.style.Clone();
					this.endStyle = olderElementToDrawFinancial.style.Clone();

					this.endStyle.Fill = this.GetColorAlpha(null, this.endStyle.Fill, 0.0);
					this.endStyle.Stroke = this.GetColorAlpha(null, this.endStyle.Stroke, 0.0);
				}
				else
				{
					this.startX = olderElementToDrawFinancial.x;
					this.startHigh = olderElementToDrawFinancial.high;
					this.startLow = olderElementToDrawFinancial.low;
					this.startOpen = olderElementToDrawFinancial.open;
					this.startClose = olderElementToDrawFinancial.close;
					this.startHalfColumnWidth = olderElementToDrawFinancial.halfColumnWidth;
					this.endX = this.x;
					this.endHigh = this.high;
					this.endLow = this.low;
					this.endOpen = this.open;
					this.endClose = this.close;
					this.endHalfColumnWidth = this.halfColumnWidth;
					this.startStyle = this.endStyle = this.style.Clone();
				}
			}
		}
		#endregion
	}
}
