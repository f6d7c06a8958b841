/*
 * Product name and description constants, hidden from IntelliSense and from property grids.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  internal static class ProductInfo
  {
    public const string ProductName = "C1.Win.C1Gauge";
    public const string ProductDescription = "Gauge for .NET";
  }
}
