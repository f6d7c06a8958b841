/*
 * Radial (type 3) shading between two circles. Centers and radii come from Coords when read, or
 * from the constructors when built from colors. Function, domain and extend handling all come from
 * the base. It does not override CreateRenderer, so drawing uses the ShadingBase renderer.
 */
using System.Collections.Generic;
using C1.Xaml.Document;
using System.Drawing;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using System;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Renderer;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
  using Extensions = Drawing.Extensions;

  internal class RadialShading : AxialRadialShadingBase
  {
    #region fields
    //shading type == 3
    public PointF StartCircleCenter;
    public float StartCircleRadius;
    public PointF EndCircleCenter;
    public float EndCircleRadius;
    #endregion

    #region  known props

    static RadialShading()
    {
      // Adds Coords to the base's known keys.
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

    #region constructors

    public RadialShading()
    {
      
    }
    /// <summary>
    /// Builds three RGB channel functions from the colors and stops and extends both ends, as the
    /// axial constructor does.
    /// </summary>
    public RadialShading(PointF startCircleCenter, float startCircleRadius, PointF endCircleCenter, float endCircleRadius,
      Color startColor, Color endColor, IList<GradientStop> gradientStops)
    {
      ColorSpace = ColorSpace.DeviceRGB;
      StartCircleCenter = startCircleCenter;
      StartCircleRadius = startCircleRadius;
      EndCircleCenter = endCircleCenter;
      EndCircleRadius = endCircleRadius;
      CreateFunctions(startColor,endColor,gradientStops);
      ExtendBeyoundEndingPoint = true;
      ExtendBeyoundStartingPoint = true;
    }
    #endregion

    #region override methods
    private protected override bool Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
    {
      if (!base.Read(doc, pdh, pso))
        return false;

      // Coords must hold exactly six numbers, x0 y0 r0 x1 y1 r1; any other length fails the read.
      if (!pdh.TryGetFloatArray("Coords", out var c) || c.Length != 6)
        return false;
      StartCircleCenter = new PointF(c[0], c[1]);
      StartCircleRadius = c[2];
      EndCircleCenter = new PointF(c[3], c[4]);
      EndCircleRadius = c[5];
      return true;
    }

    #endregion

    public override ShadingType Type => ShadingType.RadialShading;

    /// <summary>
    /// Gray variant built from the alpha channels: one function from CreateAlphaFunctions, both
    /// ends extended.
    /// </summary>
    public static RadialShading CreateAlphaShading(PointF startCircleCenter, float startCircleRadius, PointF endCircleCenter, float endCircleRadius, Color startColor, Color endColor, IList<GradientStop> gradientStops)
    {
      var result = new RadialShading()
      {
        ColorSpace = ColorSpace.DeviceGray,
        StartCircleCenter = startCircleCenter,
        StartCircleRadius = startCircleRadius,
        EndCircleCenter = endCircleCenter,
        EndCircleRadius = endCircleRadius,
      };
      result.CreateAlphaFunctions(startColor, endColor, gradientStops);
      result.ExtendBeyoundEndingPoint = true;
      result.ExtendBeyoundStartingPoint = true;
      return result;
    }
  }

}
