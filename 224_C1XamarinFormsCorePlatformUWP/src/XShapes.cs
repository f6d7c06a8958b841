/*
 * Extension methods that convert points and rectangles between Xamarin.Forms and
 * Windows.Foundation by copying coordinates field by field, with no scaling.
 */
using Windows.Foundation;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XPoint
  {
    public static Point ToNative(this global::Xamarin.Forms.Point point) => new Point(point.X, point.Y);

    public static global::Xamarin.Forms.Point FromNative(this Point point) => new global::Xamarin.Forms.Point(point.X, point.Y);
  }

  internal static class XRect
  {
    /// <summary>
    /// A Forms rectangle at (10,20) sized 30x40 becomes a Rect with the same four values.
    /// </summary>
    public static Rect ToNative(this global::Xamarin.Forms.Rectangle rect) => new Rect(rect.X, rect.Y, rect.Width, rect.Height);

    public static global::Xamarin.Forms.Rectangle FromNative(this Rect rect) => new global::Xamarin.Forms.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
  }
}
