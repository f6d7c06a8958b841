// A plain stand-in for Xamarin.Forms.Platform.iOS's ColorExtensions: a Forms colour as a UIColor of the same
// components. Called members only (the gauges' renderer, 200, sets the native gauge's background through it).
using System;
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
    public static class ColorExtensions
    {
        public static UIColor ToUIColor(this Color color)
            => UIColor.FromRGBA((nfloat)color.R, (nfloat)color.G, (nfloat)color.B, (nfloat)color.A);
    }
}
