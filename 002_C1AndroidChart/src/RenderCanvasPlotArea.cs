using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Widget;

using C1.Android.Core;
using Color = C1.Android.Core.C1Color;
using Android.OS;
using Android.Util;
using Android.Runtime;

#if XF
using C1.Xamarin.Forms;
#else
using AView = global::Android.Views.View;
#endif

namespace C1.Android.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class RenderCanvasPlotArea : FrameLayout {
        private C1.Android.Core.RenderHelper renderHelper;
        protected ChartRenderEngine engine;
        internal ChartRenderer ChartRenderer { get; set; }
        internal IChart Chart { get; set; }
        internal AnimationManager animationManager { get; set; }
        internal bool Dirty { get; set; }
        C1.Android.Core.C1Size last = new C1.Android.Core.C1Size(0, 0);

        public RenderCanvasPlotArea(Context context)
            : base(context)
        {
            this.SetWillNotDraw(false);
        }

        public RenderCanvasPlotArea(Context context, IAttributeSet attr)
            : base(context, attr)
        {
            this.SetWillNotDraw(false);
        }


        protected virtual void Draw(Core.C1Size arrangeSize, Canvas canvas)
        {
            var newSize = arrangeSize;
            if (newSize.Height == 0 || newSize.Width == 0)
                return;

            if (ChartRenderer != null && Chart != null)
            {
                if (engine == null || renderHelper == null)
                {
                    var r = new ChartRenderEngine(canvas, false);
                    engine = r;
                    renderHelper = r;
                }
                engine.SetGraphicCanvas(canvas);

                FlexChart chart = (FlexChart)Chart;
                List<IChartSeries> seriesList = new List<IChartSeries>(Chart.Series);
                bool _updateAnimation = false;
                if (chart.animationProcessType == AnimationProcessType.Update_Series || chart.animationProcessType == AnimationProcessType.Update_Point)
                {
                    _updateAnimation = true;
                }

                if (chart.animationProcessType == AnimationProcessType.Update_Series &&
                    chart.collectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (ChartSeries oldSeries in chart.collectionChangedEventArgs.OldItems)
                    {
                        seriesList.Add(oldSeries);
                    }
                }

                IList<IChartSeries> sortedSeries = SortSeriesList(chart, seriesList);
                foreach (IChartSeries s in sortedSeries)
                {
                    if (s.Visibility != ChartSeriesVisibilityType.Hidden
                        && s.Visibility != ChartSeriesVisibilityType.Legend)
                    {
                        ChartType ct = s.ChartType.HasValue ? s.ChartType.Value : Chart.ChartType;
                        var enableClip = ct == ChartType.Area ||
                            ct == ChartType.SplineArea ||
                            ct == ChartType.StepArea ||
                            ct == ChartType.Histogram ||
                            ct == ChartType.Bar ||
                            ((FlexChart)Chart).AxisX.Scale > 0 && ((FlexChart)Chart).AxisX.Scale < 1 ||
                            ((FlexChart)Chart).AxisY.Scale > 0 && ((FlexChart)Chart).AxisY.Scale < 1;
                        if (enableClip)
                        {
                            var clipRect = Chart.GetPlotRect();
                            engine.SetClipRect(new C1.Android.Core.C1Rect(clipRect.Left, clipRect.Top, clipRect.Width, clipRect.Height));
                        }
                        bool isRotated = Chart.IsRotated();
                        var isStacked = Chart.Stacking != Stacking.None;
                        var list = ((ChartSeries)s).GetRealPlotElementToDrawList();
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (_updateAnimation)
                            {
                                list[i].DrawUpdate(s, engine, chart.collectionChangedEventArgs, isRotated, isStacked);
                            }
                            else
                            {
                                list[i].Draw(s, engine, Chart.AnimationMode, isRotated, isStacked);
                            }
                        }
                        if (enableClip)
                            engine.SetClipRect(null);
                    }
                }

                if (animationManager == null || !animationManager.IsAnimating)
                {
                    // data labels
                    var attr = Chart.DataLabel;
                    if (attr != null && !string.IsNullOrEmpty(attr.Content))
                    {
                        ChartRenderer.RenderDataLabels(engine);
                    }

                    Chart.OnRendered(engine, newSize.Width, newSize.Height);
                }

                renderHelper.EndDraw();
            }
            Dirty = false;
        }

        private IList<IChartSeries> SortSeriesList(FlexChart chart, IList<IChartSeries> seriesList)
        {
            IList<IChartSeries> sortedSeries = seriesList;

            if (chart.Stacking == Stacking.None)
            {
                sortedSeries = new List<IChartSeries>();
                int selIndex = -1;
                for (int i = 0; i < chart.Series.Count; ++i)
                {
                    var s = chart.Series[i];
                    var same = SeriesIsEqual(chart.SelectedSeries, s);
                    if (same)
                        selIndex = i;
                    else
                        sortedSeries.Add(s);
                }

                if (selIndex != -1)
                    sortedSeries.Add(chart.Series[selIndex]);
            }

            return sortedSeries;
        }

        internal bool SeriesIsEqual(IChartSeries s1, IChartSeries s2)
        {
            if (s1 == null || s2 == null)
                return false;

            if (s1.Binding == s2.Binding && (s1 as ChartSeries).SeriesName == (s2 as ChartSeries).SeriesName)
                return true;

            return false;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            var w = MeasureSpec.GetSize(widthMeasureSpec);
            var h = MeasureSpec.GetSize(heightMeasureSpec);
            SetMeasuredDimension(w, h);
        }

        protected override void OnDraw(Canvas canvas)
        {
            var arrangeSize = new C1.Android.Core.C1Size((int)this.GetActualWidth(), (int)this.GetActualHeight());
            Draw(arrangeSize, canvas);

            var chart = (ChartBase)Chart;
        }

        void RenderCanvas_Unloaded()
        {
            if (renderHelper != null)
                renderHelper.Dispose();
        }

        internal void Invalidate()
        {
            base.Invalidate();
        }
    }
}
