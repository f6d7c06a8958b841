/*
 * Canvas view for a FlexChart that renders through a ChartRenderer into a render engine. The
 * engine is created on demand and released when the view leaves its superview. Each Draw arranges
 * the chart at the rect size, manages animation state around the render, then calls InitEvents on
 * the chart. A single RenderEngine object serves as both the drawing engine and the render helper.
 */
using CoreGraphics;
using System.ComponentModel;
using UIKit;

namespace C1.iOS.Chart
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderCanvas : UIView
	{
		private C1.iOS.Core.RenderHelper renderHelper;
		private C1.iOS.Core.IRenderEngine engine;
		internal ChartRenderer ChartRenderer { get; set; }
		private FlexChartAnimationManager animationManager;
		internal IChart Chart { get; set; }
		internal bool Dirty { get; set; }
		internal RenderCanvasPlotArea plotArea { get; set; }

		public RenderCanvas()
		{
			this.BackgroundColor = UIColor.Clear;
		}

		public override void RemoveFromSuperview()
		{
			base.RemoveFromSuperview();
			this.RenderCanvas_Unloaded();
		}
		private CGSize last = CGSize.Empty;
		private void Arrange(CGSize arrangeSize)
		{
			// A zero-sized area renders nothing and leaves Dirty unchanged, so the next non-empty
			// draw still renders.
			if (arrangeSize.Height == 0 || arrangeSize.Width == 0)
				return;

			if (arrangeSize != last || Dirty)
			{

				if (this.ChartRenderer != null && this.Chart != null)
				{
					// Recreated here after RenderCanvas_Unloaded has released it, so a view that
					// is added back can draw again.
					if (this.engine == null || this.renderHelper == null)
					{
						var h = new C1.iOS.Core.RenderEngine();
						this.engine = h;
						this.renderHelper = h;
					}

					this.renderHelper.SetCanvas(this);
					this.renderHelper.BeginDraw(true, BackgroundColor, arrangeSize);
					FlexChart fc = (FlexChart)this.Chart;
					if (this.animationManager != null)
					{
						// The process type is kept across CancelAnimation. On a dirty redraw,
						// elements are backed up only for point and series updates.
						if (this.animationManager.IsAnimating)
						{
							var state = fc.animationProcessType;
							this.animationManager.CancelAnimation();
							if (Dirty)
							{
                            if (state == AnimationProcessType.Update_Point
								|| state == AnimationProcessType.Update_Series)
                            {
                                this.animationManager.BackupUpdateAnimationElements();
                            }
						}

							fc.animationProcessType = state;
						}
					else if (fc.animationProcessType == AnimationProcessType.Update_Point
					  || fc.animationProcessType == AnimationProcessType.Update_Series)
					{
						this.animationManager.BackupUpdateAnimationElements();
					}
				}

				this.ChartRenderer.RenderChart(this.Chart, this.engine, arrangeSize.Width, arrangeSize.Height);
				// Here EndDraw runs before any animation starts.
				this.renderHelper.EndDraw();
				last = arrangeSize;
				if (fc.AnimationMode != AnimationMode.None)
				{
					if (fc.LoadAnimation != null || fc.UpdateAnimation != null)
					{
						if (this.animationManager == null)
						{
							this.animationManager = new FlexChartAnimationManager(this.Chart as ChartBase, plotArea);
							plotArea.animationManager = animationManager;
						}
						this.animationManager.Renderer = this.ChartRenderer;
						switch (fc.animationProcessType)
						{
							case AnimationProcessType.Load:
								if (fc.LoadAnimation != null)
								{
									animationManager.StartLoadAnimation();
								}
								break;
							case AnimationProcessType.Update_Point:
                            case AnimationProcessType.Update_Series:
                                if (fc.UpdateAnimation != null)
                                {
                                    this.animationManager.StartUpdateAnimation();
                                }
                                break;
                            // Any other process type, such as Select or None, is reset to Load.
                            default:
								fc.animationProcessType = AnimationProcessType.Load;
								break;
						}
					}
				}
				// Called after every render of this view.
				fc.InitEvents();
			}

				this.Dirty = false;
			}
		}
		public override void Draw(CoreGraphics.CGRect rect)
		{
			base.Draw(rect);
			Arrange(rect.Size);
		}

		/// <summary>
		/// Disposes the helper and drops both references, which point to the same object.
		/// </summary>
		void RenderCanvas_Unloaded()
		{
			 if (this.renderHelper != null)
			{
				this.renderHelper.Dispose();
				this.renderHelper = null;
				this.engine = null;
 			}
		}
	}
}
