using System;
using IPalette = C1.Android.Chart.IPalette;
using DorviRo;
using C1.Android.Core;
#if !XFORMS
#endif
#if WINFX
using System.Windows;
using NSOutputType = System.Double;
using System.Windows.Media;
#elif XFORMS
using C1.Xamarin.Forms.Chart;
using NSOutputType = System.Double;
#elif MAUI
using NSOutputType = System.Double;
#if (__UNIFIED__)
using Foundation;
using NSOutputType = System.NSDecimal;
using UIKit;
#else
using MonoTouch.Foundation;
using MonoTouch.UIKit;
#endif
#elif SILVERLIGHT
using System.Windows;
using NSOutputType = System.Double;
using System.Windows.Media;
#if NETFX_CORE
using Windows.UI.Xaml;
using NSOutputType = System.Double;
using NPoint = Windows.Foundation.Point;
using NSize = Windows.Foundation.Size;
using NColor = Windows.UI.Color;
#else
#endif
#elif NETCORE
using NSOutputType = System.Double;
using System.Windows;
using System.Windows.Media;
#elif ANDROID
using Android.Content;
using Android.Graphics;
using C1.Android.DataCollection;
using Java.Lang;
using Java.Lang.Annotation;
using NSOutputType = System.Double;
using C1.DataCollection;
using Debug = System.Diagnostics.Debug;
using NPoint = System.Object;
using NSize = System.Object;
using UIImage = System.Object;
using NImage = System.Object;
using NColor = System.Object;
using AttachedObject = System.Object;
using PointF = C1.Android.Core.C1Point;
#else
using NSOutputType = System.Double;
#endif


#if MAUI
using Colors = Microsoft.Maui.Graphics.Colors;
#elif WINFX || XFORMS || NETCORE
using Colors = System.Windows.Media.Colors;
#endif
#if XFORMS
using Brushes = C1.Xamarin.Forms.Chart.Brushes;
#elif ANDROID || __IOS__
using Brushes = Android.Graphics.Color;
#else
using Brushes = System.Windows.Media.Brushes;
#endif

#if XFORMS
#elif MAUI
#elif ANDROID
#elif !SILVERLIGHT
#endif


#if SILVERLIGHT
#else
#endif

namespace C1.Android.Chart
{
	internal class PaletteHelper : IPalette
	{
        static uint[] standard = new uint[]
        {
            4287151590, 4294685272, 4287679895, 4294355657, 4290749780, 4290550215, 4293778758, 4293951086, 4287401100
        };
        static uint[] cocoa = new uint[]
        {
            4282805168, 4291343394, 4279535726, 4290070582, 4285421892, 4287314034, 4285772331, 4290278176, 4279505940
        };
        static uint[] coral = new uint[]
        {
            4286894304, 4294214230, 4288006028, 4293895638, 4290413650, 4289435074, 4293781968, 4293487485, 4287137928
        };
        static uint[] dark = new uint[]
        {
            4278214573, 4293944320, 4278227760, 4293132465, 4290140160, 4285147036, 4292190737, 4292608295, 4278190080
        };
        static uint[] highcontrast = new uint[]
        {
            4294935216, 4279097900, 4278198699, 4290572940, 4279878203, 4287171898, 4284514045, 4279990016, 4278190080
        };
        static uint[] light = new uint[]
        {
            4292725402, 4286025195, 4291534779, 4290112226, 4285690046, 4289120167, 4288583111, 4288000199, 4288387995
        };
        static uint[] material = new uint[]
        {
            4278227077, 4279803889, 4287776151, 4286825032, 4294858002, 4294689029, 4292057423, 4287668385, 4282861383
        };
        static uint[] midnight = new uint[]
        {
            4286819018, 4293097545, 4279542890, 4292909018, 4288834900, 4289037495, 4292385876, 4293421462, 4281087035
        };
        static uint[] minimal = new uint[]
        {
            4287805658, 4293055111, 4289514936, 4293575883, 4290493306, 4291473866, 4291549303, 4292850583, 4291348680
        };
        static uint[] modern = new uint[]
        {
            4281180103, 4293695804, 4287218229, 4293097380, 4289104177, 4289098406, 4291870785, 4293089365, 4285034602
        };
        static uint[] organic = new uint[]
        {
            4288448729, 4288927591, 4287546304, 4293510057, 4287736630, 4292136128, 4284595160, 4293056367, 4286607706
        };
        static uint[] slate = new uint[]
        {
            4285830093, 4294547488, 4285641862, 4293174417, 4291528763, 4289627044, 4290432092, 4293227626, 4283456869
        };
        static uint[] zen = new uint[]
        {
            4286297518, 4293055111, 4287805658, 4293575883, 4286286781, 4291285385, 4290355400, 4292850583, 4289309097
        };
        static uint[] cyborg = new uint[]
        {
            4280983510, 4286034688, 4288230348, 4294936576, 4291559424, 4278242467, 4282215884, 4283585106, 4278190080
        };
        static uint[] superhero = new uint[]
        {
            4284266588, 4293963086, 4284203230, 4292432719, 4288633822, 4282833804, 4290164846, 4283325804, 4281024075
        };
        static uint[] flatly = new uint[]
        {
            4279811228, 4281637083, 4294155282, 4285317566, 4288259401, 4287583413, 4293348412, 4287273113, 4281089616
        };
        static uint[] darkly = new uint[]
        {
            4281817727, 4278238348, 4281637083, 4294155282, 4293348412, 4287586739, 4289759013, 4283058505, 4278190080
        };
        static uint[] cerulean = new uint[]
        {
            4278402678, 4287086664, 4284056108, 4283675627, 4294731014, 4292092707, 4293114624, 4291611852, 4280427042
        };

        private uint[] _clrs;

		public void Update(Palette palette)
		{
			switch (palette)
			{
                case Palette.Standard:
                    _clrs = standard; break;
                case Palette.Cocoa:
                    _clrs = cocoa; break;
                case Palette.Coral:
                    _clrs = coral; break;
                case Palette.Dark:
                    _clrs = dark; break;
                case Palette.Highcontrast:
                    _clrs = highcontrast; break;
                case Palette.Light:
                    _clrs = light; break;
                case Palette.Material:
                    _clrs = material; break;
                case Palette.Midnight:
                    _clrs = midnight; break;
                case Palette.Minimal:
                    _clrs = minimal; break;
                case Palette.Modern:
                    _clrs = modern; break;
                case Palette.Organic:
                    _clrs = organic; break;
                case Palette.Slate:
                    _clrs = slate; break;
                case Palette.Zen:
                    _clrs = zen; break;
                case Palette.Cyborg:
                    _clrs = cyborg; break;
                case Palette.Superhero:
                    _clrs = superhero; break;
                case Palette.Darkly:
                    _clrs = darkly; break;
                case Palette.Flatly:
                    _clrs = flatly; break;
                case Palette.Cerulean:
                    _clrs = cerulean; break;
			}
		}

		public NColor GetColor(int i)
		{
            if (_clrs != null && _clrs.Length > 0)
                return (int)_clrs[i % _clrs.Length];
            return unchecked((int)0xff000000);
		}

        public NColor GenerateBorderColor(NColor color)
        {
            var clr = ColorEx.GetIntColor(color);
            int r = (clr >> 16) & 0xff;
            int g = (clr >> 8) & 0xff;
            int b = clr & 0xff;

            float fr = (float)r / (float)255;
            float fg = (float)g / (float)255;
            float fb = (float)b / (float)255;

            float h, s, v;
            C1.Android.Core.ColorEx.RGBtoHSV(fr, fg, fb, out h, out s, out v);
            v *= 0.9f;
            C1.Android.Core.ColorEx.HSVtoRGB(out fr, out fg, out fb, h, s, v);

            r = (int)(fr * 255);
            g = (int)(fg * 255);
            b = (int)(fb * 255);

            int val = (r << 16) + (g << 8) + b;
            val |= 0xff << 24;
            return val;
        }
	}

}
