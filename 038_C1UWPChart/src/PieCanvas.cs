/*
 * Draws the pie chart during layout. MeasureOverride calls the private Arrange, which redraws only
 * when the size has changed or Dirty is set, and draws through the engine between BeginDraw and
 * EndDraw. Before rendering, it cancels or backs up animation elements. After rendering, it
 * creates one animation manager, shares it with plotArea and the renderer, and starts the
 * animation matching the chart's animationProcessType. Chart is cast to FlexPie, and plotArea must
 * be set before the first animated render.
 */
using C1.UWP.Core;
using System;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.UWP.Chart
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class PieCanvas : Canvas
	{
		private FlexPieAnimationManager animationManager;

		internal PieRenderer PieRenderer { get; set; }
		internal IPieChart Chart { get; set; }
		internal bool Dirty { get; set; }
		internal RenderCanvasPlotArea plotArea { get; set; }
		private Size last;
		private ChartRenderEngine engine;

		/// <summary>
		/// When implemented in a derived class, measures the size in layout required for child elements.
		/// </summary>
		/// <param name="availableSize">The available size from parent to child elements.</param>
		/// <returns>
		/// The size that the element needs during layout.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// An unbounded dimension gets a zero desired size, and nothing is drawn.
			if (Double.IsInfinity(availableSize.Width) || Double.IsInfinity(availableSize.Height))
			{
				return new Size(0, 0);
			}

			// Rendering happens inside measure, and returning availableSize makes the canvas take
			// all the space offered.
			Arrange(availableSize);

			return availableSize;
		}

		protected override Size ArrangeOverride(Size arrangeSize)
		{
			return base.ArrangeOverride(arrangeSize);
		}

		private void PieCanvas_Unloaded(object sender, RoutedEventArgs e)
		{
			if (engine != null) engine.Unload();
		}

		private void Arrange(Size arrangeSize)
		{
			// A second measure at the same size with Dirty false draws nothing.
			if (arrangeSize != last || Dirty)
			{
				if (PieRenderer != null && Chart != null)
				{
					((RenderHelper)engine).SetCanvas(this);
					((RenderHelper)engine).BeginDraw(true, Background, arrangeSize);

					FlexPie chart = (FlexPie)Chart;

					if (animationManager != null)
					{
						if (animationManager.IsAnimating)
						{
							// The process type is saved before CancelAnimation and restored
							// afterwards, so the switch below sees the value that was in effect
							// before the cancel.
							var oldANitem = chart.animationProcessType;

							animationManager.CancelAnimation();

							if (Dirty)
							{
								if (oldANitem == AnimationProcessType.Update_Point || oldANitem == AnimationProcessType.Select ||
									oldANitem == AnimationProcessType.Update_InnerRadius)
								{
									animationManager.BackupUpdateAnimationElements();
								}
							}

							chart.animationProcessType = oldANitem;
						}
						else
						{
							// When no animation is running, elements are always backed up before
							// re-rendering.
							animationManager.BackupUpdateAnimationElements();
						}
					}

					this.PieRenderer.Render(engine, (int)arrangeSize.Width, (int)arrangeSize.Height);
					this.PieRenderer.animationAngle = Double.NaN;

					if (chart.AnimationMode != AnimationModeType.None)
					{
						if (chart.LoadAnimation != null || chart.UpdateAnimation != null)
						{
							// The manager is created only once, and plotArea gets the same
							// instance.
							if (animationManager == null)
							{
								animationManager = new FlexPieAnimationManager((ChartBase)Chart, plotArea);
								plotArea.animationManager = animationManager;
								animationManager.Renderer = PieRenderer;
							}

							switch (chart.animationProcessType)
							{
								// Load needs LoadAnimation and the update kinds need
								// UpdateAnimation. Select starts whenever either animation is set.
								// Other kinds start nothing.
								case AnimationProcessType.Load:
									if (chart.LoadAnimation != null) animationManager.StartLoadAnimation();
									break;
								case AnimationProcessType.Select:
									animationManager.StartSelectionAnimation();
									break;
								case AnimationProcessType.Update_Point:
								case AnimationProcessType.Update_InnerRadius:
									if (chart.UpdateAnimation != null)
									{
										if (chart.animationProcessType == AnimationProcessType.Update_Point)
										{
											animationManager.StartUpdateAnimation();
										}
										else
										{
											animationManager.StartUpdateInnerRadiusAnimation();
										}
									}
									break;
								default:
									break;
							}
						}
					}

					((RenderHelper)this.engine).EndDraw();

					// last is updated only after a completed draw, so a skipped draw is retried at
					// the same size.
					last = arrangeSize;
				}
				// Dirty is cleared even when PieRenderer or Chart is null and nothing was drawn.
				Dirty = false;
			}
		}

		/// <summary>
		/// Calls Draw instead of Render, and leaves animations, Dirty and the cached size
		/// untouched.
		/// </summary>
		private void ArrangeDraw(Size arrangeSize)
		{
			if (PieRenderer != null && Chart != null)
			{
				((RenderHelper)engine).SetCanvas(this);
				((RenderHelper)engine).BeginDraw(true, Background, arrangeSize);
				this.PieRenderer.Draw(engine);
				((RenderHelper)this.engine).EndDraw();
			}
		}
	}
}
