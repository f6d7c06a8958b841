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
    /// <summary>
    /// It is used to draw the arranged content.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderCanvas : FrameLayout
    {
        private C1.Android.Core.RenderHelper renderHelper;
        private C1.Android.Core.IRenderEngine engine;
        private FlexChartAnimationManager animationManager;
        internal ChartRenderer ChartRenderer { get; set; }
        internal TreeMapRenderer TreeMapRenderer { get; set; }
        internal IChart Chart { get; set; }
        internal bool Dirty { get; set; }
        internal RenderCanvasPlotArea plotArea { get; set; }

        C1.Android.Core.C1Size last = new C1.Android.Core.C1Size(0, 0);

        public RenderCanvas(Context context)
            :base(context)
        {
            this.SetWillNotDraw(false);
        }

        public RenderCanvas(Context context, IAttributeSet attr)
            : base(context, attr)
        {
            this.SetWillNotDraw(false);
        }


        private void Draw(Core.C1Size arrangeSize, Canvas canvas)
        {
            var newSize = arrangeSize;
            if (newSize.Height == 0 || newSize.Width == 0)
                return;

            if (ChartRenderer != null && Chart != null)
            {
                if (engine == null || renderHelper == null)
                {
                    var r = new C1.Android.Core.RenderEngine(canvas, false);
                    engine = r;
                    renderHelper = r;
                }
                ((C1.Android.Core.RenderEngine)engine).SetGraphicCanvas(canvas);

                var chart = (FlexChart)Chart;
                if (animationManager != null && animationManager.IsAnimating == true)
                {
                    // It occurs in UpdateAnimation.
                    // If RenderCanvas onDraw method is called while animating, the animation ends, and AnimationProcessType become AnimationProcessType.None.
                    // In this case, processes such as making an animation and registering an event are skipped,
                    // therefore backup here so that UpdateAnimation works correctly.
                    var _type = chart.animationProcessType;
                    animationManager.CancelAnimation();
                    if (this.Dirty == true)
                    {
                        if (_type == AnimationProcessType.Update_Point || _type == AnimationProcessType.Update_Series)
                        {
                            animationManager.BackupUpdateAnimationElements();
                        }
                    }
                    chart.animationProcessType = _type;
                }

                ChartRenderer.RenderChart(Chart, engine, arrangeSize.Width, arrangeSize.Height);
                ChartRenderer.DrawTitleAndAxesAndLegend(Chart, engine, arrangeSize.Width, arrangeSize.Height);

                renderHelper.EndDraw();
                last = newSize;

                if (chart.AnimationMode != AnimationMode.None)
                {
                    if (chart.LoadAnimation != null || chart.UpdateAnimation != null)
                    {
                        if (animationManager == null)
                        {
                            animationManager = new FlexChartAnimationManager((ChartBase)Chart, plotArea);
                            plotArea.animationManager = animationManager;
                        }
                        animationManager.Renderer = this.ChartRenderer;


                        var _animationType = chart.animationProcessType;
                        switch (_animationType)
                        {
                            case AnimationProcessType.Load:
                                if (chart.LoadAnimation != null)
                                {
                                    animationManager.StartLoadAnimation();
                                }
                                else if (chart.UpdateAnimation != null)
                                {
                                    // When drawing with EnableAnimationMode, and then without EnableAnimationMode, back up the drawing element for UpdateAnimation.
                                    animationManager.BackupUpdateAnimationElements();
                                }
                                break;
                            case AnimationProcessType.Update_Point:
                            case AnimationProcessType.Update_Series:
                                if (chart.UpdateAnimation != null)
                                {
                                    animationManager.StartUpdateAnimation();
                                }
                                break;
                            default:
                                chart.animationProcessType = AnimationProcessType.None;

                                break;
                        }
                    }
                }

                chart.InitEvents();

                if (Looper.MyLooper() == Looper.MainLooper)
                {
                    plotArea.Invalidate();
                }
            }
            this.Dirty = false;
        }


        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            var w = MeasureSpec.GetSize(widthMeasureSpec);
            var h = MeasureSpec.GetSize(heightMeasureSpec);
            SetMeasuredDimension(w, h);
        }


        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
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
    }

    /// <summary>
    /// Provides interface of renderer that peforms specific rendering task.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRenderer
    {
        void Render(C1.Android.Core.IRenderEngine engine, double width, double height);
    }
}
