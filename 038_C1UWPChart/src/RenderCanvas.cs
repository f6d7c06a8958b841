using System.ComponentModel;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;

namespace C1.UWP.Chart
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderCanvas : Canvas
	{
		/// <summary>
		/// The size of the last render; a redraw happens only when the size changes or Dirty is
		/// set.
		/// </summary>
		Size last;

		private RenderHelper renderHelper;
		private IRenderEngine engine;
		private FlexChartAnimationManager animationManager;

		internal ChartRenderer ChartRenderer { get; set; }

		internal IChart Chart { get; set; }

		internal bool Dirty { get; set; }

		internal RenderCanvasPlotArea plotArea { get; set; }

		private void Arrange(Size arrangeSize)
		{
			Size cs = arrangeSize;

			// Zero-sized layouts are skipped and Dirty stays set, so the chart renders once it
			// gets a real size.
			if (cs.Height == 0.0 || cs.Width == 0.0)
			{
				return;
			}

			if (cs != last || Dirty)
			{
				if (ChartRenderer != null && Chart != null)
				{
					if (engine == null || renderHelper == null)
					{
						var r = new RenderEngine();
						engine = r;
						renderHelper = r;
					}

					renderHelper.SetCanvas(this);
					renderHelper.BeginDraw(true, Background, cs);

					// The cast assumes the chart is a FlexChart; any other IChart throws here.
					var chart = (FlexChart)Chart;

					if (animationManager != null)
					{
						if (animationManager.IsAnimating)
						{
							// Cancelling the running animation may reset the process type, so it
							// is saved first and restored afterwards.
							var oldANitem = chart.animationProcessType;

							animationManager.CancelAnimation();

							// An update interrupted by new data keeps its current elements as the
							// starting state for the next update animation.
							if (Dirty)
							{
								if (oldANitem == AnimationProcessType.Update_Point || oldANitem == AnimationProcessType.Update_Series)
								{
									animationManager.BackupUpdateAnimationElements();
								}
							}

							chart.animationProcessType = oldANitem;
						}
						else if (chart.animationProcessType == AnimationProcessType.Update_Point ||
							chart.animationProcessType == AnimationProcessType.Update_Series)
						{
							animationManager.BackupUpdateAnimationElements();
						}

					}

					ChartRenderer.RenderChart(Chart, engine, arrangeSize.Width, arrangeSize.Height);

					renderHelper.EndDraw();

					last = cs;

					if (chart.AnimationMode != AnimationModeType.None)
					{
						if (chart.LoadAnimation != null || chart.UpdateAnimation != null)
						{
							if (animationManager == null)
							{
								animationManager = new FlexChartAnimationManager((ChartBase)Chart, plotArea);
								plotArea.animationManager = animationManager;
							}
							animationManager.Renderer = ChartRenderer;

							switch (chart.animationProcessType)
							{
								case AnimationProcessType.Load:
									if (chart.LoadAnimation != null)
									{
										animationManager.StartLoadAnimation();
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
									// Any other state falls back to Load so that the next render
									// after data arrives plays the load animation.
									chart.animationProcessType = AnimationProcessType.Load;
									break;
							}
						}
					}

					// Events are wired after every render, once the plot elements exist.
					chart.InitEvents();
				}
				Dirty = false;
			}
		}

		/// <summary>
		/// When implemented in a derived class, measures the size in layout required for child elements 
		/// and determines a size for the <see cref="System.Windows.FrameworkElement"/>-derived class.
		/// </summary>
		/// <param name="availableSize">The available size that the parent element can give to the child elements. 
		/// Infinity can be specified as a value to indicate that the parent element will size to whatever content is available.</param>
		/// <returns>
		/// The size that the element should determine it needs during layout, based on its calculations of and
		/// the sizes of child objects.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// An unbounded parent gets a fixed 100 px side rather than an infinite size.
			if (double.IsInfinity(availableSize.Width))
			{
				availableSize.Width = 100;
			}
			if (double.IsInfinity(availableSize.Height))
			{
				availableSize.Height = 100;
			}
			Arrange(availableSize);

			return availableSize;
		}
	}
}
