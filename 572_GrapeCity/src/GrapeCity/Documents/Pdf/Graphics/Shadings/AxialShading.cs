/*
 * Axial (type 2) shading along the line from a start point to an end point. It is either read from
 * a dictionary's Coords entry or built from colors, as RGB or as an alpha-only gray shading, with
 * both ends extended. For drawing, the base's ParseRenderer supplies stops and end colors. The
 * nested Renderer turns these into a linear brush that fills a rectangle, with the axis endpoints
 * mapped into the 0..1 space of that rectangle.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.Xaml.Document;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
  using Extensions = Drawing.Extensions;

  internal class AxialShading : AxialRadialShadingBase
  {
    #region fields
    //shading type == 2
    public PointF StartPoint;
    public PointF EndPoint;
    #endregion

    #region known props
    static AxialShading()
    {
      // Adds Coords, the only key this subclass reads, to the base's known keys.
      var set = new HashSet<string>(AxialRadialShadingBase.s_KnownProps);
      set.Add("Coords");
      s_KnownProps = set;
    }

    private protected static readonly HashSet<string> s_KnownProps;

    private protected override HashSet<string> GetKnownProps()
    {
      return s_KnownProps;
    }
    #endregion

    #region construtors
    public AxialShading()
    {
    }

    /// <summary>
    /// Both ends are extended, so ParseRenderer uses the function values at MinT and MaxT as start
    /// and end colors instead of the background.
    /// </summary>
    public AxialShading(PointF startPoint, PointF endPont, Color startColor, Color endColor, IList<GradientStop> gradientStops)
    {
      ColorSpace = ColorSpace.DeviceRGB;
      this.StartPoint = startPoint;
      this.EndPoint = endPont;
      this.CreateFunctions(startColor, endColor, gradientStops);
      ExtendBeyoundEndingPoint = true;
      ExtendBeyoundStartingPoint = true;
    }
    #endregion

    #region override methods
    private protected override bool Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
    {
      if (!base.Read(doc, pdh, pso))
        return false;

      // Coords must hold exactly four numbers, x0 y0 x1 y1; any other length fails the read.
      if (!pdh.TryGetFloatArray("Coords", out var c) || c.Length != 4)
        return false;
      StartPoint = new PointF(c[0], c[1]);
      EndPoint = new PointF(c[2], c[3]);
      return true;
    }

    private protected override ShadingBase.Renderer CreateRenderer(GcPdfDocument doc)
    {
      // If validation fails, drawing falls back to the base renderer.
      if (!ParseRenderer(doc, out var gradientStops, out var startColor, out var endColor))
        return base.CreateRenderer(doc);
      // LastAlpha starts at 255, so the colors stay untouched until a fill runs with a different
      // nonstroke alpha.
      return new Renderer()
      {
        Owner = this,
        LastAlpha = 255,
        GradientStops = gradientStops,
        StartColor = startColor,
        EndColor = endColor
      };

    }

    /// <summary>
    /// Bounding box of the two axis endpoints. Its width or height is zero for a vertical or
    /// horizontal axis.
    /// </summary>
    public override RectangleF GetBounds()
    {
      RectangleF result = new RectangleF();
      result.X = System.Math.Min(this.StartPoint.X, this.EndPoint.X);
      result.Y = System.Math.Min(this.StartPoint.Y, this.EndPoint.Y);
      result.Width = System.Math.Max(this.StartPoint.X, this.EndPoint.X) - result.X;
      result.Height = System.Math.Max(this.StartPoint.Y, this.EndPoint.Y) - result.Y;
      return result;
    }
    #endregion

    public override ShadingType Type => ShadingType.AxialShading;

    /// <summary>
    /// Gray shading built from the alpha channels of the colors and stops: one function, both ends
    /// extended.
    /// </summary>
    public static AxialShading CreateAlphaShading(PointF startPoint, PointF endPont, Color startColor, Color endColor, IList<GradientStop> gradientStops)
    {

      var result = new AxialShading()
      {
        ColorSpace = ColorSpace.DeviceGray,
        StartPoint = startPoint,
        EndPoint = endPont,
      };
      result.CreateAlphaFunctions(startColor, endColor, gradientStops);
      result.ExtendBeyoundEndingPoint = true;
      result.ExtendBeyoundStartingPoint = true;
      return result;
    }

    #region Renderer
    private class Renderer : ShadingBase.Renderer
    {
      public AxialShading Owner;
      /// <summary>
      /// Alpha last written into the colors. They are rewritten only when the current alpha
      /// differs, and the new value replaces the old alpha rather than scaling it.
      /// </summary>
      public byte LastAlpha;
      public List<GradientStop> GradientStops;
      public Color StartColor;
      public Color EndColor;

      public override void FillPath(ContentStreamRenderer csr, PathEx path, System.Numerics.Matrix3x2? patternMatrix)
      {
        var tr = csr.ActiveGraphics.GetTransform();
        // Combines the graphics-state matrix with the device transform.
        var initMt=System.Numerics.Matrix3x2.Multiply(csr.CurrentGraphicsState.Matrix, tr);

        RectangleF bounds;
        PointF start, end;
        C1.Xaml.Document.Util.IClipRegion region = null;

        // With a path, the path clips the fill and its transformed bounds are filled, while the
        // axis maps through the pattern matrix (or identity), the shading's initial matrix and the
        // device transform. Without a path, the axis uses initMt and the whole clip area is
        // filled.
        if (path != null)
        {
          csr.ActiveGraphics.SetTransform(initMt);
          region = csr.ActiveGraphics.CreateClipRegion(path);
          csr.ActiveGraphics.PushClip(region);

          bounds = path.GetBounds(initMt);
          var mt = System.Numerics.Matrix3x2.Multiply(System.Numerics.Matrix3x2.Multiply(patternMatrix??System.Numerics.Matrix3x2.Identity, csr.ShadingInitialMatrix), tr);
          start = GrapeCity.Documents.Drawing.Extensions.Transform(mt, Owner.StartPoint);
          end = GrapeCity.Documents.Drawing.Extensions.Transform(mt, Owner.EndPoint);
        }
        else
        {
          start = GrapeCity.Documents.Drawing.Extensions.Transform(initMt, Owner.StartPoint);
          end = GrapeCity.Documents.Drawing.Extensions.Transform(initMt, Owner.EndPoint);
          bounds = csr.GetClipBounds();
        }
        // Drawing happens in device space; the saved transform tr is restored at the end.
        csr.ActiveGraphics.SetTransform(System.Numerics.Matrix3x2.Identity);
        // For example, a NonstrokeAlpha of 0.5 gives 127.5, which rounds to 128.
        byte alpha = (byte)System.Math.Round(255 * csr.CurrentGraphicsState.NonstrokeAlpha);
        if (LastAlpha != alpha)
        {
          LastAlpha = alpha;
          // Start and end colors are changed only when extended, because otherwise they hold the
          // background. Stop colors are changed in place, so the list keeps the new alpha for
          // later fills.
          if (Owner.ExtendBeyoundStartingPoint)
            StartColor = Color.FromArgb(alpha, StartColor);
          if (Owner.ExtendBeyoundEndingPoint)
            EndColor = Color.FromArgb(alpha, EndColor);
          foreach (var gs in GradientStops)
          {
            gs.Color = Color.FromArgb(alpha, ColorExt.FromC1Color(gs.Color)).ToC1Color();
          }
        }

        // Expresses the endpoints as fractions of the bounds. For example, bounds with left 100
        // and width 200 and a start x of 150 give 0.25.
        var s=new PointF((start.X-bounds.Left)/bounds.Width,(start.Y-bounds.Top)/bounds.Height);
        var e = new PointF((end.X - bounds.Left) / bounds.Width, (end.Y - bounds.Top) / bounds.Height);
        var brush=new C1LinearBrush();
        // Stops at 0 and 1 carry the start and end colors around the sampled stops, which
        // ParseRenderer placed between 0.000001 and 0.999999.
        brush.GradientStops.Add(new GradientStop(0, StartColor.ToC1Color()));
        foreach (var g in GradientStops)
        {
          brush.GradientStops.Add(g);
        }
        brush.GradientStops.Add(new GradientStop(1, EndColor.ToC1Color()));
        brush.StartPoint = s.ToC1Point();
        brush.EndPoint = e.ToC1Point();
        csr.ActiveGraphics.FillRectangle(bounds, brush);

        // The clip is popped and disposed only when one was pushed for a path.
        if (path != null)
        {
          csr.ActiveGraphics.PopClip(region);
          region.Dispose();
        }

        csr.ActiveGraphics.SetTransform(tr);
      }
    }
    #endregion
  }
}
