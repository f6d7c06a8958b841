/*
 * A drawing style with stroke, fill and font as untyped objects, plus thickness, dash pattern and
 * horizontal alignment. It can inherit from a parent style and be copied.
 */
using System;
using Android.Graphics;
using System.ComponentModel;

namespace C1.Android.Chart
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class _Style
  {
    public object Stroke { get; set; }
    public double StrokeThickness { get; set; }
    public double[] StrokePattern { get; set; }
    public object Fill { get; set; }
    public object Font { get; set; }
    public int HAlign { get; set; }

    /// <summary>
    /// Takes stroke, fill and font from the parent where this style has none, with transparent
    /// counting as none; thickness, pattern and alignment are kept. Changes this instance and
    /// returns it.
    /// </summary>
    public _Style Combine(_Style parentStyle)
    {
      if (this.Stroke == null || this.Stroke.Equals(Color.Transparent))
        this.Stroke = parentStyle.Stroke;
      if (this.Fill == null || this.Fill.Equals(Color.Transparent))
        this.Fill = parentStyle.Fill;
      if (this.Font == null)
        this.Font = parentStyle.Font;

      return this;
    }

    /// <summary>
    /// The dash pattern array is copied, while the stroke, fill and font objects are shared with
    /// the original.
    /// </summary>
    public _Style Clone()
    {
      var style = new _Style();
      style.Fill = this.Fill;
      style.Stroke = this.Stroke;
      if (this.StrokePattern != null)
        style.StrokePattern = (double[])this.StrokePattern.Clone();
      style.StrokeThickness = this.StrokeThickness;
      style.Font = this.Font;
      style.HAlign = HAlign;

      return style;
    }
  }
}
