// The chart's drawing elements on iOS: their UWP form (the shape the iOS plotters and canvas call), over _Point,
// _Size and _Rect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Filled area between a line and either a constant baseline or a per-point baseline series.
	/// </summary>
	internal class AreaToDraw : LineToDraw
	{
		#region Fields

		/// <summary>
		/// Optional per-point baseline; when null, the area closes down to baseLine instead.
		/// </summary>
		internal double[] baseLineXS;
		internal double[] baseLineYS;

		private double[] oldBaseLineXS;
		private double[] oldBaseLineYS;

		private double[] baseLineStartXS;
		private double[] baseLineStartYS;
		private double[] baseLineEndXS;
		private double[] baseLineEndYS;
		#endregion //Fields

		#region Ctor

		public AreaToDraw(double[] xs, double[] ys, _Style style)
			:base(xs, ys, style)
		{}
		#endregion //Ctor

		internal override void Draw(IChartSeries series, int pointIndex, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
		{
			if (this.animationValue == 0)
			{
				return;
			}

			if (this.animationValue == 1)
			{
				DrawPolygons(engine, this.xs, this.ys, this.baseLineXS, this.baseLineYS, isRotated);
				return;
			}

			double[] renderXS;
			double[] renderYS;
			// Partial load animation: both the line and the baseline grow in with the same mode so
			// they stay paired.
			this.GenerateAnimationLines(this.xs, this.ys, out renderXS, out renderYS, animationMode, isRotated);

			double[] renderBaseLineXS = null;
			double[] renderBaseLineYS = null;
			if (this.baseLineXS != null)
			{
				this.GenerateAnimationLines(this.baseLineXS, this.baseLineYS, out renderBaseLineXS, out renderBaseLineYS, animationMode, isRotated);
				// An empty animated baseline is treated as no baseline, so the polygon closes to
				// baseLine.
				if (renderBaseLineXS != null && renderBaseLineXS.Length == 0)
				{
					renderBaseLineXS = null;
					renderBaseLineYS = null;
				}
			}

			DrawPolygons(engine, renderXS, renderYS, renderBaseLineXS, renderBaseLineYS, isRotated);
		}

		#region DrawArea

		protected void DrawPolygons(ChartRenderEngine engine, double[] xs, double[] ys, double[] baseLineXS, double[] baseLineYS, bool isRotated)
		{
			engine.Style = this.style;

			// NaN values split the series into separate polygons; runs shorter than 2 points are
			// dropped because they cannot enclose an area.
			List<List<double>> dataXLists = this.SplitListByNullDatas(new List<double>(xs), 2);
			List<List<double>> dataYLists = this.SplitListByNullDatas(new List<double>(ys), 2);
			List<List<double>> baseLineDataXLists = null;
			List<List<double>> baseLineDataYLists = null;
			if (baseLineXS != null && baseLineYS != null)
			{
				baseLineDataXLists = this.SplitListByNullDatas(new List<double>(baseLineXS), 2);
				baseLineDataYLists = this.SplitListByNullDatas(new List<double>(baseLineYS), 2);
			}

			for (int i = 0; i < dataXLists.Count; i++)
			{
				if (baseLineDataXLists == null)
				{
					this.DrawPolygon(engine, dataXLists[i], dataYLists[i], null, null, isRotated);
				}
				else
				{
					// Assumes the baseline splits into the same number of runs as the data, in the
					// same order; otherwise the index goes out of range.
					this.DrawPolygon(engine, dataXLists[i], dataYLists[i], baseLineDataXLists[i], baseLineDataYLists[i], isRotated);
				}
			}
		}

		private void DrawPolygon(ChartRenderEngine engine, List<double> xs, List<double> ys, List<double> baseLineXS, List<double> baseLineYS, bool isRotated)
		{
			List<double> polyXS = new List<double>(xs);
			List<double> polyYS = new List<double>(ys);
			if (baseLineXS == null || baseLineYS == null)
			{
				if (isRotated)
				{
					// Rotated chart: close the shape horizontally at x = baseLine, going from the
					// last point back to the first.
					double dataY0 = ys[0];
					double dataY1 = ys[ys.Count - 1];
					polyXS.Add(this.baseLine);
					polyYS.Add(dataY1);
					polyXS.Add(this.baseLine);
					polyYS.Add(dataY0);
				}
				else
				{
					double dataX0 = xs[0];
					double dataX1 = xs[xs.Count - 1];
					polyXS.Add(dataX1);
					polyYS.Add(this.baseLine);
					polyXS.Add(dataX0);
					polyYS.Add(this.baseLine);
				}
			}
			else
			{
				// The baseline is reversed so the polygon runs out along the data and back along
				// the baseline without crossing itself.
				baseLineXS.Reverse();
				baseLineYS.Reverse();
				polyXS.AddRange(baseLineXS);
				polyYS.AddRange(baseLineYS);
			}

			object strokeTemp = engine.Style.Stroke;
			// The fill is drawn with no stroke so the baseline edges stay unstroked; only the data
			// line gets an outline.
			engine.SetStroke(null);
			engine.DrawPolygon(polyXS.ToArray(), polyYS.ToArray());
			engine.SetStroke(strokeTemp);
			engine.DrawLines(xs.ToArray(), ys.ToArray());
		}

		/// <summary>
		/// For example, [1, NaN, 2, 3] with minimum 2 gives [[2, 3]].
		/// </summary>
		private List<List<double>> SplitListByNullDatas(List<double> sourceList, int internalListMinCount)
		{
			List<List<double>> finalList = new List<List<double>>();
			List<double> tempList = new List<double>();
			foreach (double data in sourceList)
			{
				if (double.IsNaN(data))
				{
					if (tempList.Count >= internalListMinCount)
					{
						finalList.Add(tempList);
					}

					tempList = new List<double>();
				}
				else
				{
					tempList.Add(data);
				}
			}

			if (tempList.Count >= internalListMinCount)
			{
				finalList.Add(tempList);
			}

			return finalList;
		}
		#endregion

		#region Animation

		internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw oldElementToDraw = null)
		{
			base.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isProcessSeries, isRotated);

			if (this.oldBaseLineXS != null)
			{
				// The baseline gets the same start and end preparation as the data points, so both
				// move together.
				this.PreparePointUpdateAnimationStartEndStatus(eventArgs, this.oldBaseLineXS, this.oldBaseLineYS, this.baseLineXS, this.baseLineYS,
					out this.baseLineStartXS, out this.baseLineStartYS, out this.baseLineEndXS, out this.baseLineEndYS);
			}
		}

		internal override void DrawUpdate(IChartSeries series, int pointIndex, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
		{
			if (this.animationValue == 0)
			{
				// At 0 the update has not started, so the previous shape is shown unchanged.
				if (this.oldYS != null)
				{
					DrawPolygons(engine, this.oldXS, this.oldYS, this.oldBaseLineXS, this.oldBaseLineYS, isRotated);
				}

				return;
			}

			if (this.animationValue == 1)
			{
				// A removed element has finished fading out and is not drawn.
				if (!this.isRemove)
				{
					DrawPolygons(engine, this.xs, this.ys, this.baseLineXS, this.baseLineYS, isRotated);
				}

				return;
			}

			int pointCount = this.animationStartXS.Length;
			double[] renderXS = new double[pointCount];
			double[] renderYS = new double[pointCount];
			double[] renderBaseLineXS = null;
			double[] renderBaseLineYS = null;
			for (int i = 0; i < pointCount; i++)
			{
				// Linear interpolation: a start of 10, an end of 30 and a value of 0.25 give 15.
				renderXS[i] = this.animationStartXS[i] + ((this.animationEndXS[i] - this.animationStartXS[i]) * this.animationValue);
				renderYS[i] = this.animationStartYS[i] + ((this.animationEndYS[i] - this.animationStartYS[i]) * this.animationValue);
			}
			if (this.baseLineStartXS != null)
			{
				int pointCount1 = this.baseLineStartXS.Length;
				renderBaseLineXS = new double[pointCount1];
				renderBaseLineYS = new double[pointCount1];
				for (int j = 0; j < pointCount1; j++)
				{
					renderBaseLineXS[j] = this.baseLineStartXS[j] + ((this.baseLineEndXS[j] - this.baseLineStartXS[j]) * this.animationValue);
					renderBaseLineYS[j] = this.baseLineStartYS[j] + ((this.baseLineEndYS[j] - this.baseLineStartYS[j]) * this.animationValue);
				}


				if (renderBaseLineXS != null && renderBaseLineXS.Length == 0)
				{
					renderBaseLineXS = null;
					renderBaseLineYS = null;
				}
			}

			DrawPolygons(engine, renderXS, renderYS, renderBaseLineXS, renderBaseLineYS, isRotated);
		}

		internal override void BackupData()
		{
			base.BackupData();
			this.oldBaseLineXS = this.baseLineXS;
			this.oldBaseLineYS = this.baseLineYS;
		}
		#endregion
	}
}
