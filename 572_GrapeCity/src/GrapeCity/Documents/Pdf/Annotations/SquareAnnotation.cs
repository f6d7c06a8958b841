/*
 * Models a PDF square annotation: a rectangle that can be filled and is stroked with the
 * annotation color, border width and dash pattern. The constructor sets a red stroke, a 2-unit
 * border and a new border effect. Read then replaces the fill color from IC and the border effect
 * from BE when the dictionary has them. Draw turns the opacity into an alpha byte and fills, then
 * strokes, the annotation rectangle under the supplied matrix. It restores the previous transform
 * afterwards.
 */
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Annotations
{
  internal class SquareAnnotation : MarkupAnnotation
  {
    /// <summary>
    /// Assigned Transparent in the static constructor, so nothing is filled unless IC or FillColor
    /// supplies a visible color.
    /// </summary>
    internal static readonly Color c_DefFillColor;
    private BorderEffect _borderEffect;
    private protected static readonly HashSet<string> s_KnownProps;
    private Color _fillColor = SquareAnnotation.c_DefFillColor;

    public SquareAnnotation()
    {
      this.m_Color = Color.Red;
      this.Border.mi_Width = 2f;
      this._borderEffect = new BorderEffect();
      this._borderEffect.PropertyChanged += (PropertyChangedEventHandler) ((s, pn) => { });
    }

    internal override HashSet<string> GetKnownProps() => SquareAnnotation.s_KnownProps;

    internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      base.Read(doc, pdh);
      this._fillColor = pdh.GetColor("IC", SquareAnnotation.c_DefFillColor);
      IPdfDictHolder resultDict;
      // Without a BE dictionary, the border effect created in the constructor is kept.
      if (!pdh.TryGetDict("BE", out resultDict))
        return;
      this._borderEffect.Read(resultDict);
    }

    internal override string GetPdfType() => "Square";

    internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
    {
      Matrix3x2 transform = graphics.GetTransform();
      graphics.SetTransform(m);
      RectangleF rect = this.Rect;
      // Opacity is scaled to 0..255 and rounded half up: 0.5 gives 127.5 + 0.5 = 128. An opacity
      // of 0 gives 0, and then nothing is drawn.
      int alpha = (int) ((double) this.Opacity * (double) byte.MaxValue + 0.5);
      if (alpha > 0)
      {
        Color fillColor = Color.FromArgb(alpha, this._fillColor);
        Color lineColor = Color.FromArgb(alpha, this.Color);
        // Fill comes before stroke, so the outline is painted over the fill edge.
        if (this._fillColor.IsVisible())
          graphics.FillRectangle(rect, fillColor);
        // The stroke is skipped when the annotation color is not visible. The dash array is
        // converted using the line width.
        if ((double) this.LineWidth >= 0.0 && this.Color.IsVisible())
          graphics.DrawRectangle(rect, lineColor, this.LineWidth, PdfUtil.FromPdfDashPattern(this.LineDashPattern, this.LineWidth));
      }
      graphics.SetTransform(transform);
    }

    public BorderEffect BorderEffect => this._borderEffect;

    public float LineWidth
    {
      get => this.Border.Width;
      set => this.Border.Width = value;
    }

    public float[] LineDashPattern
    {
      get => this.Border.DashPattern;
      set
      {
        this.Border.DashPattern = value;
        // A null or empty pattern switches the border style to Solid; any other pattern switches
        // it to Dashed.
        this.Border.Style = value == null || value.Length == 0 ? BorderStyle.Solid : BorderStyle.Dashed;
      }
    }

    public Color FillColor
    {
      get => this._fillColor;
      set
      {
        // Changing the fill does not raise an appearance update.
        if (this._fillColor == value)
          return;
        this._fillColor = value;
      }
    }

    static SquareAnnotation()
    {
      SquareAnnotation.c_DefFillColor = Color.Transparent;
      // The parent set is copied, so adding IC and BE does not change
      // MarkupAnnotation.s_KnownProps.
      HashSet<string> stringSet = new HashSet<string>((IEnumerable<string>) MarkupAnnotation.s_KnownProps);
      stringSet.Add("IC");
      stringSet.Add("BE");
      SquareAnnotation.s_KnownProps = stringSet;
    }
  }
}
