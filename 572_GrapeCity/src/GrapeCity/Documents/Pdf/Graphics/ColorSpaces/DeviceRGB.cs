using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    /// <summary>
    /// 8.6.4.4 DeviceRGB Colour Space
    /// </summary>
    internal class DeviceRGB : DeviceColorSpace
    {
        /// <summary>
        /// The instance of the class.
        /// </summary>
        public static readonly DeviceRGB Instance = new DeviceRGB();

        private DeviceRGB() { }

        /// <summary>
        /// One of the variants of the "PDF color values".
        /// </summary>
        public class Color : ColorBase
        {
            /// <summary>
            /// The red component of the color.
            /// </summary>
            public readonly float R;
            /// <summary>
            /// The green component of the color.
            /// </summary>
            public readonly float G;
            /// <summary>
            /// The blue component of the color.
            /// </summary>
            public readonly float B;

            /// <summary>
            /// Color with all components equal to 0.0.
            /// </summary>
            public static readonly Color Black = new Color(0, 0, 0);

            /// <summary>
            /// Initializes a new instance of the <see cref="Color"/> class.
            /// </summary>
            /// <param name="r">Red component.</param>
            /// <param name="g">Green component.</param>
            /// <param name="b">Blue component.</param>
            public Color(float r, float g, float b)
            {
                R = r;
                G = g;
                B = b;
            }

            /// <summary>
            /// Alpha is dropped; each channel becomes a 0..1 fraction.
            /// </summary>
            public Color(System.Drawing.Color color) : this(color.R / 255f, color.G / 255f, color.B / 255f) { }

            internal override void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke)
            {
                w.BeginOperator();
                WriteValue(w);
                w.EndOperator(stroke ? PdfStreamWriterBase.cs_RG : PdfStreamWriterBase.cs_rg);
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                w.Write(R);
                w.Write(G);
                w.Write(B);
            }

            public DeviceCMYK.Color ToCMYK()
            {
                DeviceRGB.ToCMYK(R, G, B, out float c, out float m, out float y, out float k);
                return new DeviceCMYK.Color(c, m, y, k);
            }

            public override bool IsSame(ColorBase other)
            {
                return other is Color color && R == color.R && G == color.G && B == color.B;
            }

            /// <summary>
            /// Returns a string that represents the color.
            /// </summary>
            /// <returns>A string that represents the color.</returns>
            public override string ToString()
            {
                return string.Format("DeviceRGB [{0}, {1}, {2}]", R, G, B);
            }

            /// <summary>
            /// Tests whether the Color structure is equivalent to the specified object.
            /// </summary>
            /// <param name="c">Color structure to test for equivalence.</param>
            /// <returns>true if <paramref name="c" /> is equivalent to this color; otherwise, false.</returns>
            public override bool Equals(System.Drawing.Color c)
            {
                // Compares each channel after rounding it to 0..255; alpha is ignored.
                return c.R == (int)Math.Round(R * 255) && c.G == (int)Math.Round(G * 255) && c.B == (int)Math.Round(B * 255);
            }

            /// <summary>
            /// Returns the hash code for this instance.
            /// </summary>
            /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
            public override int GetHashCode()
            {
                return (int)(R * 255) << 16 | (int)(G * 255) << 8 | (int)(B * 255);
            }

            /// <summary>
            /// Indicates whether this instance and a specified object are equal.
            /// </summary>
            /// <param name="obj">Another object to compare to.</param>
            /// <returns><see langword="true"/> if obj and this instance are the same type and represent the same value; otherwise, <see langword="false"/>.</returns>
            public override bool Equals(object obj)
            {
                Color color = obj as Color;
                return color != null && (R == color.R && G == color.G && B == color.B);
            }

            public override bool TryDecodeColor(byte alpha, out System.Drawing.Color color)
            {
                color = System.Drawing.Color.FromArgb((int)ToARGB(R, G, B, alpha));
                return true;
            }

            public override ColorSpace ColorSpace => DeviceRGB.Instance;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ToCMYK(float r, float g, float b, out float c, out float m, out float y, out float k)
        {
            // K is 1 minus the largest channel. For pure black K = 1, and
            // C, M and Y are 0. For example, (1, 0.5, 0) gives K 0, C 0, M 0.5, Y 1.
            k = 1 - Math.Max(Math.Max(r, g), b);
            if (k >= 1)
            {
                c = m = y = 0;
                return;
            }
            c = (1 - r - k) / (1 - k);
            m = (1 - g - k) / (1 - k);
            y = (1 - b - k) / (1 - k);
        }

        internal override ColorBase GetDefaultColor()
        {
            return Color.Black;
        }

        internal override ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            // Operands are read top down, so blue comes from the topmost operand and red from the
            // third one down; there is no stack length check.
            if (stack[stack.Count - stackOffset - 1].TryAsFloat(out float b)
                && stack[stack.Count - stackOffset - 2].TryAsFloat(out float g)
                && stack[stack.Count - stackOffset - 3].TryAsFloat(out float r)
            )
                return new Color(r, g, b);
            return null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static uint ToARGB(float r, float g, float b, uint alpha)
        {
            // Each channel is capped at 255 only. A value below 0 gives a negative int, which
            // wraps when cast to uint and corrupts the packed colour.
            uint ri = (uint)Math.Min(255, (int)Math.Round(r * 255));
            uint gi = (uint)Math.Min(255, (int)Math.Round(g * 255));
            uint bi = (uint)Math.Min(255, (int)Math.Round(b * 255));
            return alpha << 24 | ri << 16 | gi << 8 | bi;
        }

        internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            color = ToARGB(colorComponents[0], colorComponents[1], colorComponents[2], alpha);
            return true;
        }

        internal override bool TryDecodeColor(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, uint alpha, out uint color)
        {
            var cc0 = decode[0].Dmin + (colorComponents[0] * decode[0].Coef);
            var cc1 = decode[1].Dmin + (colorComponents[1] * decode[1].Coef);
            var cc2 = decode[2].Dmin + (colorComponents[2] * decode[2].Coef);
            // The matte un-premultiplication is applied per channel, each against its own matte
            // entry.
            if (matte != null && alpha != 0)
            {
                float alf = alpha / 255f;
                cc0 = Math.Max(0f, matte[0] + (cc0 - matte[0]) / alf);
                cc1 = Math.Max(0f, matte[1] + (cc1 - matte[1]) / alf);
                cc2 = Math.Max(0f, matte[2] + (cc2 - matte[2]) / alf);
            }
            color = ToARGB(cc0, cc1, cc2, alpha);
            return true;
        }

        /// <summary>
        /// One 0..1 range per channel, shared by every caller, so it must not be modified.
        /// </summary>
        private static readonly float[] s_Decode = new float[] { 0, 1, 0, 1, 0, 1 };
        public override bool IsSame(ColorSpace other)
        {
            return other is DeviceRGB;
        }

        internal override float[] GetDefaultDecode(int bitsPerComponent)
        {
            return s_Decode;
        }
       
        internal override int ColorComponentCount => 3;

        internal override int OperandCount => 3;

        public override string Name => "DeviceRGB";
    }
}
