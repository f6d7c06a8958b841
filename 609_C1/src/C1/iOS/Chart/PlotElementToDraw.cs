// The chart's drawing elements on iOS: their UWP form (the shape the iOS plotters and canvas call), over _Point,
// _Size and _Rect.
using System;
using System.Collections.Specialized;

namespace C1.iOS.Chart
{
	internal abstract class PlotElementToDraw : ElementToDraw
	{
		internal _Style style;

		// coordinates to draw
		internal double baseLine;
		internal bool isAxisXReverted;

		/// <summary>
		/// Animation progress from 0 to 1: 0 draws nothing, 1 draws the final shape, values between
		/// interpolate.
		/// </summary>
		internal double animationValue = 1d;

		#region Draw

		internal PlotElementToDraw(_Style style)
		{
			this.style = style;
		}

		/// <summary>
		/// Used for first display and load animation; animationMode picks how the shape grows in.
		/// </summary>
		internal abstract void Draw(IChartSeries series, int pointIndex, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false);

		/// <summary>
		/// Used while data changes; start and end states must be prepared first by
		/// PrepareUpdateAnimationStartAndEndStatus.
		/// </summary>
		internal abstract void DrawUpdate(IChartSeries series, int pointIndex, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false);

		protected void DrawElementBase(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] paremeters)
		{
			// Subclasses calling this must override DrawElement and CreateRenderSymbolEventArgs,
			// or the base versions throw.
			RenderSymbolEventArgs renderSymbolEventArgs = null;
			if (series.HasCustomSymbol)
			{
				renderSymbolEventArgs = this.CreateRenderSymbolEventArgs(series, pointIndex, engine, isRotated, paremeters);
				series.OnSymbolRendering(renderSymbolEventArgs);
			}

			// With custom symbols, Cancel on the rendering event suppresses the default drawing;
			// the rendered event is still raised afterwards.
			if (!series.HasCustomSymbol || renderSymbolEventArgs != null && !renderSymbolEventArgs.Cancel)
			{
				this.DrawElement(series, pointIndex, engine, isRotated, paremeters);
			}

			if (series.HasCustomSymbol)
			{
				// Fresh args are built so handlers of the rendered event do not see changes made
				// to the earlier args.
				RenderSymbolEventArgs e = this.CreateRenderSymbolEventArgs(series, pointIndex, engine, isRotated, paremeters);
				series.OnSymbolRendered(e);
			}
		}

		protected virtual void DrawElement(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] paremeters)
		{
			throw new NotImplementedException("Should be implemented in sub class if you are using DrawElementBase.");
		}

		protected virtual RenderSymbolEventArgs CreateRenderSymbolEventArgs(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] paremeters)
		{
			throw new NotImplementedException("Should be implemented in sub class if you are using DrawElementBase.");
		}
		#endregion

		#region Animation

		/// <summary>
		/// Keeps the current geometry as the "old" state before new data replaces it, so update
		/// animations have a start point.
		/// </summary>
		internal abstract void BackupData();

		internal abstract void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isAddOrRemoveElement, bool isRotated, PlotElementToDraw oldElementToDraw = null);
		#endregion
	}
}
