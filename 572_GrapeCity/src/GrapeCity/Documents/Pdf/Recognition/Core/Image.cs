/*
 * Holds a placed page image with its bounds, flags, owning layer and operator index.
 */
using System.Drawing;
using GrapeCity.Documents.Common;
using static GrapeCity.Documents.Pdf.Graphics.ColorSpaces.ColorSpace;

namespace GrapeCity.Documents.Pdf.Recognition.Core
{
  internal class Image
  {
    public Layer Owner;

    public IPdfImageEx PdfImage;
    public Quadrilateral Bounds;
    public RectangleF BoundsR;
    public ImageFlags Flags;
    public int OperatorIndex;

    public Image Clone()
    {
      // Shallow copy: PdfImage and Owner stay shared, so Layer.Clone re-points Owner afterwards.
      var r = new Image()
      {
        Owner = Owner,
        OperatorIndex = OperatorIndex,
        PdfImage = PdfImage,
        Bounds = Bounds,
        BoundsR = BoundsR,
        Flags = Flags,
      };
      return r;
    }
  }
}
