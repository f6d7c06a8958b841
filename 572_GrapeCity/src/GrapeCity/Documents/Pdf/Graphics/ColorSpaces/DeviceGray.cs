using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    /// <summary>
    /// 8.6.4.2 DeviceGray Colour Space
    /// </summary>
    internal class DeviceGray : DeviceColorSpace
    {
        /// <summary>
        /// The instance of the class.
        /// </summary>
        public static readonly DeviceGray Instance = new DeviceGray();

        /// <summary>
        /// The constructor is private, so Instance is the only DeviceGray and IsSame can test by
        /// type alone.
        /// </summary>
        private DeviceGray() { }

        /// <summary>
        /// One of the variants of the "PDF color values".
        /// </summary>
        public class Color : ColorBase
        {
            /// <summary>
            /// The gray component of the color.
            /// </summary>
            public readonly float Gray;

            /// <summary>
            /// Deviced gray color (0.0 = black, 1.0 = white).
            /// </summary>
            public static readonly Color Black = new Color(0);

            /// <summary>
            /// Initializes a new instance of the <see cref="Color"/> class.
            /// </summary>
            /// <param name="gray">The gray component.</param>
            public Color(float gray)
            {
                Gray = gray;
            }

            internal override void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke)
            {
                w.BeginOperator();
                WriteValue(w);
                w.EndOperator(stroke ? PdfStreamWriterBase.cs_G : PdfStreamWriterBase.cs_g);
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                w.Write(Gray);
            }

            public override bool IsSame(ColorBase other)
            {
                return other is Color color && Gray == color.Gray;
            }

            /// <summary>
            /// Returns a string that represents the color.
            /// </summary>
            /// <returns>A string that represents the color.</returns>
            public override string ToString()
            {
                return string.Format("DeviceGray [{0}]", Gray);
            }

            /// <summary>
            /// Tests whether the Color structure is equivalent to the specified object.
            /// </summary>
            /// <param name="c">Color structure to test for equivalence.</param>
            /// <returns>true if <paramref name="c" /> is equivalent to this color; otherwise, false.</returns>
            public override bool Equals(System.Drawing.Color c)
            {
                // Matches only neutral greys whose level equals Gray×255 rounded; alpha is
                // ignored.
                return c.R == c.G && c.R == c.B && c.R == (int)Math.Round(Gray * 255);
            }

            /// <summary>
            /// Indicates whether this instance and a specified object are equal.
            /// </summary>
            /// <param name="obj">Another object to compare to.</param>
            /// <returns><see langword="true"/> if obj and this instance are the same type and represent the same value; otherwise, <see langword="false"/>.</returns>
            public override bool Equals(object obj)
            {
                Color color = obj as Color;
                return color != null && Gray == color.Gray;
            }

            /// <summary>
            /// Returns the hash code for this instance.
            /// </summary>
            /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
            public override int GetHashCode()
            {
                // Truncated rather than rounded, but colours that are Equals always have the same
                // Gray and so the same hash.
                return (int)(Gray * 255);
            }

            public override bool TryDecodeColor(byte alpha, out System.Drawing.Color color)
            {
                color = System.Drawing.Color.FromArgb((int)ToARGB(Gray, alpha));
                return true;
            }

            public override ColorSpace ColorSpace => Instance;
        }

        internal override ColorBase GetDefaultColor()
        {
            return Color.Black;
        }

        internal override ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            // Reads one operand, counted back from the top of the stack past stackOffset. There is
            // no length check, so an empty stack throws.
            if (stack[stack.Count - stackOffset - 1].TryAsFloat(out float gray))
                return new Color(gray);
            return null;
        }

        internal override int ColorComponentCount => 1;

        internal override int OperandCount => 1;

        public override string Name => "DeviceGray";

        private static readonly float[] s_Decode = new float[] { 0, 1 };

        public override bool IsSame(ColorSpace other)
        {
            return other is DeviceGray;
        }

        internal override float[] GetDefaultDecode(int bitsPerComponent)
        {
            return s_Decode;
        }

        internal byte DecodeSoftMaskColor(int colorComponent, ColorComponentDecode[] decode)
        {
            // The result is capped at 255. Values below 0 are not clamped, so a negative result
            // wraps when cast to byte.
            return
                (byte)Math.Min(255, (int)Math.Round((decode[0].Dmin + (colorComponent * decode[0].Coef)) * 255f));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static uint ToARGB(float gray, uint alpha)
        {
            // Capped at 255 but not at 0; a negative gray would spill into the upper bits.
            uint c = (uint)Math.Min(255, (int)Math.Round(gray * 255));
            return (alpha << 24) | c << 16 | c << 8 | c;
        }

        internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            color = ToARGB(colorComponents[0], alpha);
            return true;
        }

        internal override bool TryDecodeColor(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, uint alpha, out uint color)
        {
            var temp = decode[0].Dmin + colorComponents[0] * decode[0].Coef;
            // With a matte, the premultiplied sample is recovered before packing.
            if (matte != null && alpha != 0)
                temp = Math.Max(0f, matte[0] + ((temp - matte[0]) / ((float)alpha / 255)));
            color = ToARGB(temp, alpha);
            return true;
        }
    }
}
