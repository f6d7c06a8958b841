/*
 * Common base of the gray, RGB and CMYK device spaces: GetByName maps a PDF name to its singleton,
 * and GetColorComponent scales one decoded image sample to 0–255.
 */
using System;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    /// <summary>
    /// 8.6.4.3 Device Colour Spaces
    /// </summary>
    internal abstract class DeviceColorSpace : ColorSpace
    {
        public abstract string Name { get; }

        protected static float GetColorComponent(int imageColorComponent, ColorComponentDecode decode)
        {
            // For example, Dmin 0, Coef 1/255 and sample 128 give 128/255*255, which rounds to
            // 128; the rounded integer is returned as a float.
            return (int)Math.Round((decode.Dmin + imageColorComponent * decode.Coef) * 255);
        }

        public override string ToString() => Name;

        public static DeviceColorSpace GetByName(string name)
        {
            // The short name G is also accepted for gray, and any unknown name returns null.
            if (name == DeviceGray.Instance.Name || name == "G") return DeviceGray.Instance;
            if (name == DeviceRGB.Instance.Name) return DeviceRGB.Instance;
            if (name == DeviceCMYK.Instance.Name) return DeviceCMYK.Instance;
            return null;
        }
    }
}
