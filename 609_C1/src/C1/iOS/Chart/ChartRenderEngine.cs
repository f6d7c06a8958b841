using C1.iOS.Core;

namespace C1.iOS.Chart
{
  /// <summary>
  /// The chart's drawing engine on iOS, its Android form over the iOS core's render engine: keeps the last
  /// style applied.
  /// </summary>
  internal class ChartRenderEngine : RenderEngine
  {
    /// <summary>
    /// Cached copy of the last style applied; the Set* overrides below write into it so it always
    /// mirrors the engine state.
    /// </summary>
    private _Style style = new _Style();

    internal _Style Style
    {
      get
      {
        return this.style;
      }
      set
      {
        // A null style clears stroke and fill and zeroes thickness, but the cached style object is
        // kept.
        if (value != null)
        {
          this.style = value;
          this.SetStroke(this.style.Stroke);
          this.SetFill(this.style.Fill);
          this.SetStrokePattern(this.style.StrokePattern);
          this.SetStrokeThickness(this.style.StrokeThickness);
        }
        else
        {
          this.SetStroke(null);
          this.SetFill(null);
          this.SetStrokePattern(null);
          this.SetStrokeThickness(0);
        }
      }
    }

    internal void SetStyleIfPropertyNotNull(_Style style)
    {
      // Unlike the Style setter, null fill, stroke or pattern leave the engine's current value in
      // place; thickness is always applied.
      this.style = style;
      if (style.Fill != null)
        this.SetFill(style.Fill);
      if (style.Stroke != null)
        this.SetStroke(style.Stroke);
      if (style.StrokePattern != null)
        this.SetStrokePattern(style.StrokePattern);
      this.SetStrokeThickness(style.StrokeThickness);
    }

    /// <summary>
    /// Hides the base setter so the cached style stays in sync with what the engine draws with.
    /// </summary>
    public new void SetFill(object brush)
    {
      this.style.Fill = brush;
      base.SetFill(brush);
    }

    public new void SetStroke(object brush)
    {
      this.style.Stroke = brush;
      base.SetStroke(brush);
    }

    public new void SetStrokeThickness(double thickness)
    {
      this.style.StrokeThickness = thickness;
      base.SetStrokeThickness(thickness);
    }

    public new void SetStrokePattern(double[] pattern)
    {
      this.style.StrokePattern = pattern;
      base.SetStrokePattern(pattern);
    }
  }
}
