/*
 * Converts a thickness between Forms device-independent units and native pixels, one edge at a
 * time in the order left, top, right and bottom. The overloads without a context use the
 * application context for the conversion.
 */
using C1.Android.Core;

using NContext = Android.Content.Context;
using NApplication = Android.App.Application;
using NThickness = C1.Android.Core.C1Thickness;
using NThicknessEx = C1.Android.Core.ThicknessEx;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting Thickness types from Xamarin.Forms to native Android.
    internal static class XThickness
    {
        public static NThickness ToNative(this global::Xamarin.Forms.Thickness thickness)
        {
            // The application context is used here, so a view with a different display context
            // needs the overload that takes one.
            return thickness.ToNative(NApplication.Context);
        }

        public static NThickness ToNative(this global::Xamarin.Forms.Thickness thickness, NContext context)
        {
            // Each edge is narrowed from double to float before conversion.
            return NThicknessEx.Create(context.ConvertDipsToPixels((float)thickness.Left),
                                    context.ConvertDipsToPixels((float)thickness.Top),
                                    context.ConvertDipsToPixels((float)thickness.Right),
                                    context.ConvertDipsToPixels((float)thickness.Bottom));
        }

        public static global::Xamarin.Forms.Thickness FromNative(this NThickness thickness)
        {
            return thickness.FromNative(NApplication.Context);
        }

        public static global::Xamarin.Forms.Thickness FromNative(this NThickness thickness, NContext context)
        {
            // The reverse conversion turns pixels into dips, edge by edge.
            return new global::Xamarin.Forms.Thickness(context.ConvertPixelsToDips((float)thickness.Left),
                                    context.ConvertPixelsToDips((float)thickness.Top),
                                    context.ConvertPixelsToDips((float)thickness.Right),
                                    context.ConvertPixelsToDips((float)thickness.Bottom));
        }
    }
}
