/*
 * Copies X and Y between Forms and native C1 points in both directions with no unit conversion, so
 * coordinates keep whatever units the caller used, unlike the corner radius helpers.
 */
namespace C1.Xamarin.Forms.Core.Platform.Android
{
	internal static class XPoint
	{
        public static global::C1.Android.Core.C1Point ToNative(this global::Xamarin.Forms.Point point)
        {
            return new global::C1.Android.Core.C1Point(
                                     point.X,
                                     point.Y
                                    );
        }

        public static global::Xamarin.Forms.Point FromNative(this global::C1.Android.Core.C1Point point)
        {
            return new global::Xamarin.Forms.Point(
                                point.X,
                                point.Y
                            );
        }

    }
}
