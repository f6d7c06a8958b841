/*
 * Keeps one rotation angle with its cached sine and cosine, and turns rectangles into
 * quadrilaterals through Util.RotatePoint.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Recognition.TextMap
{
  internal class Layer
  {
    public readonly float RotationAngle;
    public readonly float Sin;
    public readonly float Cos;

    public Layer(float rotationAngle)
    {
      RotationAngle = rotationAngle;
      Sin = (float)Math.Sin(RotationAngle);
      Cos = (float)Math.Cos(RotationAngle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Quadrilateral GetBounds(RectangleF rect)
    {
      var sin = Sin;
      var cos = Cos;
      // Corners go left-bottom, left-top, right-top, right-bottom, and each one goes through
      // Util.RotatePoint with the cached cosine and sine.
      return new Quadrilateral(
        Util.RotatePoint(rect.Left, rect.Bottom, cos, sin),
        Util.RotatePoint(rect.Left, rect.Top, cos, sin),
        Util.RotatePoint(rect.Right, rect.Top, cos, sin),
        Util.RotatePoint(rect.Right, rect.Bottom, cos, sin)
        );
    }

    public float RotationAngleDeg
    {
      get
      {
        // The angle is held in radians, so π converts to 180 degrees.
        return (float)(RotationAngle * 180f / Math.PI);
      }
    }
  }
}
