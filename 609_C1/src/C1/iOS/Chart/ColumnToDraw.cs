// The chart's drawing elements on iOS: their UWP form (the shape the iOS plotters and canvas call), over _Point,
// _Size and _Rect.
using System;
using CoreGraphics;
using System.Collections.Specialized;

namespace C1.iOS.Chart
{
	internal class ColumnToDraw : PlotElementToDraw
	{
		internal _Rect rect;

		// for update animation
		private _Rect startRect;
		private _Rect endRect;

		#region Draw

		internal ColumnToDraw(_Style style, _Rect rect)
			: base(style)
		{
			this.rect = rect;
		}

		internal override void Draw(IChartSeries series, int pointIndex, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
		{
			if (this.style != null)
			{
				engine.Style = this.style;
			}
			if (this.animationValue == 1d)
			{
				this.DrawElementBase(series, pointIndex, engine, isRotated, new object[] { this.rect.Left, this.rect.Top, this.rect.Width, this.rect.Height });
				return;
			}
			else if (this.animationValue != 0d)
			{
				this.DrawLoadAnimation(series, pointIndex, engine, isRotated, isStacked, this.animationValue);
			}
		}

		private void DrawLoadAnimation(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, bool isStacked, double animationValue)
		{
			double left;
			double width;
			if (isRotated)
			{
				if (isStacked)
				{
					left = this.baseLine + ((this.rect.Left - this.baseLine) * animationValue);
					width = this.rect.Width * animationValue;
				}
				else
				{
					left = this.rect.Left;
					width = this.rect.Width * animationValue;
				}
				this.DrawElementBase(series, pointIndex, engine, isRotated, new object[] { left, this.rect.Top, width, this.rect.Height });
				return;
			}

			double top;
			double height;
			if (isStacked)
			{
				top = this.baseLine - ((this.baseLine - this.rect.Bottom + this.rect.Height) * animationValue);
				height = this.rect.Height * animationValue;
			}
			else
			{
				top = this.rect.Top + (this.rect.Height * (1 - animationValue));
				height = this.rect.Height * animationValue;
			}
			this.DrawElementBase(series, pointIndex, engine, isRotated, new object[] { this.rect.Left, top, this.rect.Width, height });
		}

		protected override void DrawElement(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] parameters)
		{
			engine.DrawRect((double)parameters[0], (double)parameters[1], (double)parameters[2], (double)parameters[3]);
		}

		protected override RenderSymbolEventArgs CreateRenderSymbolEventArgs(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] parameters)
		{
			double left = (double)parameters[0];
			double top = (double)parameters[1];
			double width = (double)parameters[2];
			double height = (double)parameters[3];
			_Point point;
			_Size size = new _Size(width, height);
			if (isRotated)
			{
				point = new _Point(left + width, top + height * 0.5);
			}
			else
			{
				point = new _Point(left + width * 0.5, top);
			}
			return new RenderSymbolEventArgs(engine, series as ChartSeries, pointIndex, new CGPoint(point.X, point.Y), new CGSize(size.Width, size.Height));
		}
		#endregion

		#region Animation

		internal override void DrawUpdate(IChartSeries series, int pointIndex, ChartRenderEngine engine, NotifyCollectionChangedEventArgs dataIndex, bool isRotated = false, bool isStacked = false)
		{
			if (this.style != null)
			{
				engine.Style = this.style;
			}

			_Rect renderRect = new _Rect();
			renderRect.Left = this.startRect.Left + ((this.endRect.Left - this.startRect.Left) * this.animationValue);
			renderRect.Top = this.startRect.Top + ((this.endRect.Top - this.startRect.Top) * this.animationValue);
			renderRect.Width = this.startRect.Width + ((this.endRect.Width - this.startRect.Width) * this.animationValue);
			renderRect.Height = this.startRect.Height + ((this.endRect.Height - this.startRect.Height) * this.animationValue);

			if (renderRect.Width > 0 && renderRect.Height > 0)
			{
				this.DrawElementBase(series, pointIndex, engine, isRotated, new object[] { renderRect.Left, renderRect.Top, renderRect.Width, renderRect.Height });
			}
		}

		internal override void BackupData()
		{
		}

		internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isAddOrRemoveElement, bool isRotated, PlotElementToDraw oldElementToDraw = null)
		{
			_Rect lastRect = _Rect.Empty;
			if (oldElementToDraw != null)
			{
				lastRect = (oldElementToDraw as ColumnToDraw).rect;
			}

			if (isRotated)
			{
				if (lastRect == _Rect.Empty)
				{
					if (isAddOrRemoveElement)
					{
						this.startRect = new _Rect(this.rect.Left, this.rect.Top, 0, this.rect.Height);
					}
					else
					{
						this.startRect = new _Rect(this.baseLine, this.rect.Top, 0, this.rect.Height);
					}
					this.endRect = this.rect;
				}
				else
				{
					if (eventArgs.Action == NotifyCollectionChangedAction.Remove && isAddOrRemoveElement)
					{
						this.startRect = lastRect;
						if (processType == AnimationProcessType.Update_Series)
						{
							this.endRect = new _Rect(lastRect.Left, lastRect.Top, 0, lastRect.Height);
						}
						else
						{
							this.endRect = new _Rect(this.baseLine, lastRect.Top, 0, lastRect.Height);
						}
					}
					else
					{
						this.startRect = lastRect;
						this.endRect = this.rect;
					}
				}
			}
			else
			{
				if (lastRect == _Rect.Empty)
				{
					if (isAddOrRemoveElement)
					{
						this.startRect = new _Rect(this.rect.Left, this.rect.Top + this.rect.Height, this.rect.Width, 0);
					}
					else
					{
						this.startRect = new _Rect(this.rect.Left, this.baseLine, this.rect.Width, 0);
					}
					this.endRect = this.rect;
				}
				else
				{
					if (eventArgs.Action == NotifyCollectionChangedAction.Remove && isAddOrRemoveElement)
					{
						this.startRect = lastRect;
						if (processType == AnimationProcessType.Update_Series)
						{
							this.endRect = new _Rect(lastRect.Left, lastRect.Top + lastRect.Height, lastRect.Width, 0);
						}
						else
						{
							this.endRect = new _Rect(lastRect.Left, this.baseLine, lastRect.Width, 0);
						}
					}
					else
					{
						this.startRect = lastRect;
						this.endRect = this.rect;
					}
				}
			}
		}
		#endregion
	}
}
