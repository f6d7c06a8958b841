/*
 * A chart plot area is drawn by this view. OnDraw turns its actual width and height into a C1Size
 * and passes it with the canvas to the base Draw. InitRender creates one ChartRenderEngine on
 * first use, then points it at the current canvas. Render hands the chart, engine, animation
 * manager and size to the renderer cast as PlotAreaRenderer.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using C1.Android.Core;
using C1.Android.Chart;

using System.ComponentModel;

namespace C1.Android.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class FlexChartRenderCanvasPlotArea : RenderCanvasBase
    {
        internal AnimationManager AnimationManager { get; set; }

        /// <summary>
        /// The as-cast yields null when ChartRenderer is not a PlotAreaRenderer.
        /// </summary>
        private PlotAreaRenderer PlotAreaRender
        {
            get
            {
                return this.ChartRenderer as PlotAreaRenderer;
            }
            
        }

        public FlexChartRenderCanvasPlotArea(Context context) : base(context)
        {
            // Clearing the will-not-draw flag lets Android call OnDraw for this view.
            this.SetWillNotDraw(false);
        }

        public FlexChartRenderCanvasPlotArea(Context context, IAttributeSet attr) : base(context, attr)
        {
        }

        /// <summary>
        /// Engine and renderHelper end up as the same object, created once, so later calls only
        /// retarget it to the canvas passed in.
        /// </summary>
        protected override void InitRender(Canvas canvas)
        {
            if (Engine == null)
            {
                ChartRenderEngine eng = new ChartRenderEngine(canvas, false);
                Engine = eng;
            }

            if (renderHelper == null)
            {
                renderHelper = (RenderEngine)Engine;
            }

            ((RenderEngine)Engine).SetGraphicCanvas(canvas);
        }

        protected override void Render()
        {
            PlotAreaRender.Render(Chart, Engine, this.AnimationManager, size.Width, size.Height);
        }

        /// <summary>
        /// Both specs' sizes are used whatever their mode, so AT_MOST 300 with EXACTLY 200 measures
        /// 300 by 200.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = global::Android.Views.View.MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = global::Android.Views.View.MeasureSpec.GetMode(heightMeasureSpec);

            var widthSize = global::Android.Views.View.MeasureSpec.GetSize(widthMeasureSpec);
            var heightSize = global::Android.Views.View.MeasureSpec.GetSize(heightMeasureSpec);

            this.SetMeasuredDimension(widthSize, heightSize);
        }

        protected override void OnDraw(Canvas canvas)
        {
            double actualWidth = this.GetActualWidth();
            double actualHeight = this.GetActualHeight();

            // The casts truncate, so a width of 320.7 becomes 320.
            var size = new C1Size((int)actualWidth, (int)actualHeight);
            Draw(size, canvas);

            var flexChart = (ChartBase)this.Chart;
        }

        void RenderCanvas_Unloaded()
        {
            // When InitRender has set renderHelper, disposing it also disposes Engine, since both
            // refer to one object.
            if (renderHelper != null)
            {
                renderHelper.Dispose();
            }
        }
        internal void  Invalidate()
        {
           // Dirty is raised before base.Invalidate schedules the redraw.
           Dirty = true; 
           base.Invalidate();
        }
    }
}
