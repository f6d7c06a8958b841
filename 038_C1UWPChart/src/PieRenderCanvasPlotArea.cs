/*
 * Plot-area canvas for pie charts that replaces the base series drawing with a PieRenderer pass.
 * Arrange rotates the whole canvas around the pie centre while animationAngle is a number, and
 * draws the slices clipped to the renderer's plot rectangle. Data labels are added only when no
 * animation is running and the label position is not None.
 */
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class PieRenderCanvasPlotArea : RenderCanvasPlotArea
    {
        internal PieRenderer PieRenderer { get; set; }
        internal IPieChart Chart { get; set; }
        protected override void Arrange(Size arrangeSize)
        {
            if (engine == null)
            {
                engine = new ChartRenderEngine();
            }
            if (PieRenderer != null && Chart != null)
            {
                engine.SetCanvas(this);
                engine.BeginDraw(true, Background, arrangeSize);
                // A NaN angle leaves any earlier RenderTransform in place; a number replaces it
                // with a rotation about the pie centre.
                if (!double.IsNaN(PieRenderer.animationAngle))
                {
                    this.RenderTransform = new RotateTransform()
                    {
                        Angle = (float)PieRenderer.animationAngle,
                        CenterX = (float)PieRenderer._center.X,
                        CenterY = (float)PieRenderer._center.Y
                    };
                }
                Rect plotRect = new Rect(PieRenderer._plotRect.Left, PieRenderer._plotRect.Top, PieRenderer._plotRect.Width, PieRenderer._plotRect.Height);

                engine.SetClipRect(plotRect);
                PieRenderer.Draw(engine);

                // The clip is cleared before the labels are drawn, so labels are not cut at the
                // plot rectangle.
                engine.ClearClipRect();

                if (animationManager == null || !animationManager.IsAnimating)
                {

                    IPieDataLabel dataLabel = Chart.DataLabel;
                    if (dataLabel != null && dataLabel.Position != PieLabelPosition.None)
                    {
                        PieRenderer.RenderLabels(engine);
                    }

                }

                engine.EndDraw();
            }
        }

     
    }
}
