/*
 * Canvas view that renders the pie through the shared renderer whenever its Draw runs, then starts
 * the animation chosen by the chart's animationProcessType. Rendering happens only when the size
 * differs from the last render or when Dirty is set. The animation manager is created lazily, the
 * first time a load or update animation is configured.
 */
using CoreGraphics;
using UIKit;

namespace C1.iOS.Chart
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class PieCanvas : UIView
	{
		internal PieRenderer PieRenderer { get; set; }
		internal IPieChart Chart { get; set; }
		internal bool Dirty { get; set; }
		internal RenderCanvasPlotArea plotArea { get; set; }

		private CGSize last = CGSize.Empty;
		ChartRenderEngine engine = new ChartRenderEngine();
		private FlexPieAnimationManager animationManager;
		public PieCanvas()
		{
			this.BackgroundColor = UIColor.Clear;
		}

		public override void Draw(CoreGraphics.CGRect rect)
		{
			base.Draw(rect);
			Arrange(rect.Size);
		}

		public override void LayoutSubviews()
		{
			base.LayoutSubviews();
		}
		public override void RemoveFromSuperview()
		{
			base.RemoveFromSuperview();
		}
		private void Arrange(CGSize arrangeSize)
		{
			// Rendering is skipped when the size is unchanged and nothing is dirty. Dirty is
			// cleared even when the renderer or chart is missing.
			if (arrangeSize != last || Dirty)
			{

				if (this.PieRenderer != null && this.Chart != null)
				{
					engine.SetCanvas(this);

					FlexPie fp = (FlexPie)this.Chart;
					if (this.animationManager != null)
					{
						// A running animation is cancelled before rendering again. The process
						// type is read first and written back afterward so the switch below still
						// sees it. On a dirty redraw, update, select and inner-radius states back
						// up the current elements first.
						if (this.animationManager.IsAnimating)
						{
							var state = fp.animationProcessType;
							this.animationManager.CancelAnimation();
							if (Dirty)
							{
								if (state == AnimationProcessType.Update_Point
									|| state == AnimationProcessType.Select
									|| state == AnimationProcessType.Update_InnerRadius)
								{
									this.animationManager.BackupUpdateAnimationElements();
								}
							}

							fp.animationProcessType = state;
						}
						else
						{
							// With no animation running, elements are backed up before Render
							// runs.
							this.animationManager.BackupUpdateAnimationElements();
						}
					}

					this.PieRenderer.Render(engine, (int)arrangeSize.Width, (int)arrangeSize.Height);
					this.PieRenderer.animationAngle = double.NaN;
					if (fp.AnimationMode != AnimationMode.None)
					{
						if (fp.LoadAnimation != null || fp.UpdateAnimation != null)
						{
							// Created once and linked to both the plot area and the renderer.
							if (this.animationManager == null)
							{
								this.animationManager = new FlexPieAnimationManager(this.Chart as ChartBase, plotArea);
								plotArea.animationManager = animationManager;
								this.animationManager.Renderer = this.PieRenderer;
							}

							switch (fp.animationProcessType)
							{
								case AnimationProcessType.Load:
									if (fp.LoadAnimation != null)
									{
										animationManager.StartLoadAnimation();
									}
									break;
								// The selection animation starts without checking UpdateAnimation,
								// unlike the update cases.
								case AnimationProcessType.Select:
									animationManager.StartSelectionAnimation();
									break;
								case AnimationProcessType.Update_Point:
									if (fp.UpdateAnimation != null)
									{
										this.animationManager.StartUpdateAnimation();
									}
									break;
								case AnimationProcessType.Update_InnerRadius:
									if (fp.UpdateAnimation != null)
									{
										this.animationManager.StartUpdateInnerRadiusAnimation();
									}
									break;
							}
						}
					}

					// EndDraw comes after any animation has started, and last is recorded only
					// when rendering ran.
					this.engine.EndDraw();
					this.last = arrangeSize;
				}

				this.Dirty = false;
			}
		}
		/// <summary>
		/// Draws through the renderer without re-rendering or changing animation state.
		/// </summary>
		private void ArrangeDraw(CGSize arrangeSize)
		{

			if (this.PieRenderer != null && this.Chart != null)
			{
				this.engine.SetCanvas(this);
				this.PieRenderer.Draw(this.engine);
			}
		}
	}
}
