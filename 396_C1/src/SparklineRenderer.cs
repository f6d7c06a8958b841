using System.Drawing;

/// <summary>
/// What the engine asks of the renderer of its chart type (LineRenderer, ColumnRenderer,
/// WinLossRenderer): draw the series into the bounds. It stood in no part; written from its
/// callers (SparklineEngine.Render).
/// </summary>
internal interface SparklineRenderer
{
    void Draw(Graphics graphics, Rectangle bounds);
}
