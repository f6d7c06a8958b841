/*
 * Draws a FlexChart onto an Android canvas and runs its load and update animations. OnDraw passes
 * the view's actual size and canvas to the base Draw, which works through the render overrides
 * here. InitRender binds one RenderEngine to the current canvas, and Render hands it to
 * ChartRenderer along with the animation manager. The animation manager is created lazily and
 * shared with plotArea.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using C1.Android.Core;
using System.ComponentModel;

namespace C1.Android.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class FlexChartRenderCanvas : RenderCanvasBase
	{
		FlexChartAnimationManager animationManager;
		internal FlexChartRenderCanvasPlotArea plotArea { get; set; }

		#region CTOR
		public FlexChartRenderCanvas(Context context) : base(context) { }
		public FlexChartRenderCanvas(Context context, global::Android.Util.IAttributeSet attr) : base(context, attr) { }
        #endregion

		#region Override method
		/// <summary>
		/// The engine is created only once and reused as renderHelper, but it is rebound to the
		/// canvas passed in on every call.
		/// </summary>
		protected override void InitRender(Canvas canvas)
		{
			if (Engine == null)
			{
				Engine = new Core.RenderEngine(canvas, false);
			}
			if (renderHelper == null)
			{
				renderHelper = (Core.RenderEngine)Engine;
			}
			((Core.RenderEngine)Engine).SetGraphicCanvas(canvas);
		}

        protected override void PrepareAnimation()
        {
			FlexChart chart = (FlexChart)Chart;

			if (animationManager != null && animationManager.IsAnimating)
			{
				// The process type is saved before cancelling and written back afterwards, so the
				// value in effect before cancelling is kept.
				AnimationProcessType processType = chart.animationProcessType;
				animationManager.CancelAnimation();

				if (Dirty)
				{
					// Only a dirty chart with a pending point or series update backs up its update
					// animation elements.
					if (processType == AnimationProcessType.Update_Point || processType == AnimationProcessType.Update_Series)
					{
						animationManager.BackupUpdateAnimationElements();
					}
				}
				chart.animationProcessType = processType;
			}
		}

        protected override void Render()
        {
			ChartRenderer.Render(Chart, Engine, animationManager, size.Width, size.Height);
		}

        protected override void StartAnimate()
        {
			FlexChart chart = (FlexChart)Chart;

			// Animation is set up only when a mode is set and a load or update animation exists;
			// InitEvents runs either way.
			if (chart.AnimationMode != AnimationMode.None && (chart.LoadAnimation != null || chart.UpdateAnimation != null))
			{
				if (animationManager == null)
				{
					// plotArea must already be set here, because the new manager is also attached
					// to it.
					animationManager = new FlexChartAnimationManager((ChartBase)Chart, plotArea);
					plotArea.AnimationManager = animationManager;
				}
				animationManager.Renderer = ChartRenderer;

				switch(chart.animationProcessType)
				{
					case AnimationProcessType.Load:
						// If a load has no load animation but does have an update animation,
						// elements are backed up instead of animated.
						if(chart.LoadAnimation != null)
						{
							animationManager.StartLoadAnimation();
						}
						else if(chart.UpdateAnimation != null)
						{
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
					// Any other process type is reset to None.
					default:
						chart.animationProcessType = AnimationProcessType.None;
						break;
				}
			}
			chart.InitEvents();
		}

        protected override void FinishRender()
        {
			// The plot area is invalidated only on the main thread; other threads skip it.
			if (Looper.MyLooper() == Looper.MainLooper)
			{
				plotArea.Invalidate();
			}
		}
		#endregion

		/// <summary>
		/// The measured size is taken straight from the spec sizes, whatever their modes.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			MeasureSpecMode widthMode = MeasureSpec.GetMode(widthMeasureSpec);
			MeasureSpecMode heightMode = MeasureSpec.GetMode(heightMeasureSpec);
			int widthSize = MeasureSpec.GetSize(widthMeasureSpec);
			int heightSize = MeasureSpec.GetSize(heightMeasureSpec);

			SetMeasuredDimension(widthSize, heightSize);
		}
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			base.OnLayout(changed, left, top, right, bottom);
		}
        protected override void OnDraw(Canvas canvas)
		{
			double width = this.GetActualWidth();
			double height = this.GetActualHeight();

			// The actual width and height are truncated to whole pixels for the clip size.
			C1Size clipRect = new C1Size((int)width, (int)height);
			Draw(clipRect, canvas);

			ChartBase chart = (ChartBase)Chart;
		}

		private void RenderCanvas_Unloaded()
		{
			// renderHelper refers to the same engine as Engine.
			if (renderHelper != null)
			{
				renderHelper.Dispose();
			}
		}
	}
}
