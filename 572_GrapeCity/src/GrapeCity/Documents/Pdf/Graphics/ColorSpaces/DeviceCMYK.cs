/*
 * Implements the PDF DeviceCMYK colour space as a singleton. It reads four CMYK operands from a
 * content-stream stack into immutable Color values and writes them back with the K or k operator.
 * It also converts CMYK to packed 32-bit ARGB for rendering, using one fixed quadratic polynomial
 * in c, m, y and k for each RGB channel. ToRGB evaluates that polynomial in double precision and
 * serves ToARGB, Color.ToRGB, Color.TryDecodeColor and image-sample decoding, while the float[]
 * overload of TryDecodeColor repeats it in single precision. Image samples are first mapped
 * through their decode entries and, when a matte is given, un-premultiplied before conversion.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Localization;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Pdf.Util;
using DT = GrapeCity.Documents.Pdf.ImageDecoder;
using D = System.Drawing;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    #region DeviceCMYK

    // 8.6.4.4 Device Color Spaces. DeviceCMYK
    // Table 65 - Components of DeviceCMKY
    internal class DeviceCMYK: DeviceColorSpace
    {
        /// <summary>
        /// Single shared instance: the constructor is private, and IsSame matches any DeviceCMYK by
        /// type alone.
        /// </summary>
        public static readonly DeviceCMYK Instance = new DeviceCMYK();

        #region RGB conversions

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ToRGB(float c, float m, float y, float k, out int r, out int g, out int b)
        {
            // Each channel starts from 255.5 so that the truncating int cast rounds non-negative
            // results to the nearest integer, and the result is then clamped to 0..255. With all
            // inputs 0 every term vanishes and each channel is (int)255.5 = 255, so no ink gives
            // white. With only k = 1, r = 255.5 - 21.861 - 189.482 = 44.157, giving 44.
            r = Math.Max(0, Math.Min(255, (int)(255.5 +
                c * ( -4.387332384609988 * c + 54.48615194189176 * m + 18.82290502165302 * y + 212.25662451639585 * k + -285.2331026137004) +
                m * (  1.7149763477362134 * m +  -5.6096736904047315 * y +  -17.873870861415444 * k +  -5.497006427196366) +
                y * ( -2.5217340131683033 * y +  -21.248923337353073 * k +      17.5119270841813) +
                k * (    -21.86122147463605 * k +     -189.48180835922747)
                )));
            // Same form with its own coefficients; with only k = 1, g = 255.5 - 20.737 - 187.805 =
            // 46.958, giving 46.
            g = Math.Max(0, Math.Min(255, (int)(255.5 +
                c * ( 8.841041422036149 * c +  60.118027045597366 * m + 6.871425592049007 * y +  31.159100130055922 * k +  -79.2970844816548) +
                m * ( -15.310361306967817 * m +  17.575251261109482 * y +  131.35250912493976 * k + -190.9453302588951) +
                y * ( 4.444339102852739 * y +  9.8632861493405 * k +    -24.86741582555878) +
                k * (     -20.737325471181034 * k + -187.80453709719578)
                )));
            // With only k = 1, b = 255.5 - 22.338 - 180.126 = 53.036, giving 53, so Color.Black
            // converts to RGB (44, 46, 53).
            b = Math.Max(0, Math.Min(255, (int)(255.5 +
                c * ( 0.8842522430003296 * c + 8.078677503112928 * m + 30.89978309703729 * y + -0.23883238689178934 * k + -14.183576799673286) +
                m * ( 10.49593273432072 * m + 63.02378494754052 * y +  50.606957656360734 * k + -112.23884253719248) +
                y * ( 0.03296041114873217 * y + 115.60384449646641 * k + -193.58209356861505) +
                k * (     -22.33816807309886 * k + -180.12613974708367)
                )));
         }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint ToARGB(float c, float m, float y, float k, uint alpha)
        {
            ToRGB(c, m, y, k, out var r, out var g, out var b);
            // Alpha goes into the top byte and r, g, b into the lower three; ToRGB has already
            // clamped each channel to 0..255, so no channel spills into its neighbour.
            return alpha << 24 | (uint)r << 16 | (uint)g << 8 | (uint)b;
        }

        #endregion

        /// <summary>
        /// Immutable CMYK colour whose components are stored as given, without clamping; clamping
        /// happens only during conversion.
        /// </summary>
        public class Color: ColorBase
        {
            public readonly float C;
            public readonly float M;
            public readonly float Y;
            public readonly float K;
            public Color(float c, float m, float y, float k)
            {
                C = c;
                M = m;
                Y = y;
                K = k;
            }
            internal override void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke)
            {
                w.BeginOperator();
                WriteValue(w);
                // The four components are written as operands followed by K when stroking or k
                // when filling, the PDF operators that select DeviceCMYK and set its colour in one
                // step.
                w.EndOperator(stroke? PdfStreamWriterBase.cs_K: PdfStreamWriterBase.cs_k);
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                w.Write(C);
                w.Write(M);
                w.Write(Y);
                w.Write(K);
            }

            public DeviceRGB.Color ToRGB()
            {
                DeviceCMYK.ToRGB(C, M, Y, K, out var r, out var g, out var b);
                // Scales the 0..255 integer channels back to 0..1 floats for DeviceRGB.
                return new DeviceRGB.Color(r / 255F, g / 255F, b / 255F);
            }
            public override bool IsSame(ColorBase other)
            {
                var c = other as Color;
                return c != null && C == c.C && M == c.M && Y == c.Y && K == c.K;
            }
            public override string ToString()
            {
                return string.Format("DeviceCMYK [{0}, {1}, {2}, {3}]", C, M, Y, K);
            }
            public override bool Equals(object obj)
            {
                var c = obj as Color;
                return c != null && (C == c.C && M == c.M && Y == c.Y && K == c.K);
            }
            public override int GetHashCode()
            {
                // Each component is scaled by 255 and truncated into its own byte position, so
                // Equal colours (identical floats) always get the same hash. For Black (0, 0, 0,
                // 1) this gives 255.
                return (int)(C*255) << 24 | (int)(M*255) << 16 | (int)(Y*255) << 8 | (int)(K*255);
            }

            public override bool TryDecodeColor(byte alpha, out D.Color color)
            {
                color = D.Color.FromArgb((int)ToARGB(C,M,Y,K,alpha));
                return true;
            }
            /// <summary>
            /// Full black ink with no cyan, magenta or yellow; GetDefaultColor returns it.
            /// </summary>
            public static readonly Color Black = new Color(0, 0, 0, 1);

            public override ColorSpace ColorSpace 
            { 
                get { return Instance; } 
            }
        } 

        private DeviceCMYK()
        { }

        public override string Name
        {
            get { return "DeviceCMYK"; }
        }

        /// <summary>
        /// One [0 1] decode pair for each of the four components.
        /// </summary>
        private static readonly float[] s_Decode = new float[]
        {
            0f, 1f, 0f, 1f, 0f, 1f, 0f, 1f
        };

        internal override ColorBase GetDefaultColor()
        {
            return Color.Black;
        }

        internal override ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            // Operands are read downward from the top of the stack after skipping stackOffset
            // items, so k is the topmost and c is fourth from the top. With stack [..., 0.1, 0.2,
            // 0.3, 0.4] and offset 0 this gives c = 0.1, m = 0.2, y = 0.3, k = 0.4. If any of the
            // four isn't numeric, the && chain stops and null is returned.
            if (stack[stack.Count - stackOffset - 1].TryAsFloat(out float k) &&
                stack[stack.Count - stackOffset - 2].TryAsFloat(out float y) &&
                stack[stack.Count - stackOffset - 3].TryAsFloat(out float m) &&
                stack[stack.Count - stackOffset - 4].TryAsFloat(out float c))
            {
                return new Color(c, m, y, k);
            }

            return null;
        }

        internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            var c = colorComponents[0];
            var m = colorComponents[1];
            var y = colorComponents[2];
            var k = colorComponents[3];

            // Same polynomial as ToRGB but in float arithmetic, with the clamping done separately
            // below.
            var r = (int)(255.5F + c * ( -4.3873324F * c + 54.486153F * m + 18.822905F * y + 212.25662F * k + -285.2331F) +
                     m * (1.7149763F * m + -5.6096735F * y + -17.87387F * k + -5.4970064F) +
                     y * ( -2.521734F * y + -21.248924F * k + 17.511927F) +
                     k * ( -21.861221F * k + -189.48181F)
                     );

            var g = (int)(255.5F + c * (8.841042F * c + 60.118027F * m + 6.8714256F * y + 31.1591F * k + -79.29708F) +
                     m * ( -15.310361F * m + 17.57525F * y + 131.35251F * k + -190.94533F) +
                     y * (4.4443393F * y + 9.863286F * k + -24.867416F) +
                     k * (-20.737326F * k + -187.80453F)
                     );

            var b = (int)(255.5F + c * (0.88425225F * c + 8.078677F * m + 30.899782F * y + -0.23883238F * k + -14.183577F) +
                     m * (10.495933F * m + 63.023785F * y + 50.606956F * k + -112.238846F) +
                     y *(0.03296041F * y + 115.60384F * k + -193.58209F) +
                     k * (-22.338167F * k + -180.12614F));

            // Clamps each channel to 0..255 before packing so that no channel can overflow into
            // the next byte.
            var r1 = (uint)(r < 0 ? 0 : (r > 255 ? 255 : r));
            var g1 = (uint)(g < 0 ? 0 : (g > 255 ? 255 : g));
            var b1 = (uint)(b < 0 ? 0 : (b > 255 ? 255 : b));
            color = alpha << 24 | r1 << 16 | g1 << 8 | b1;
            return true;
        }

        internal override bool TryDecodeColor(int[] colorComponents, DT.ColorComponentDecode[] decode, float[] matte, uint alpha, out uint color)
        {
            // Maps each raw integer sample to a component value through its decode entry: value =
            // Dmin + sample * Coef.
            var c = decode[0].Dmin + colorComponents[0]*decode[0].Coef;
            var m = decode[1].Dmin + colorComponents[1]*decode[1].Coef;
            var y = decode[2].Dmin + colorComponents[2]*decode[2].Coef;
            var k = decode[3].Dmin + colorComponents[3]*decode[3].Coef;
            // With a matte, the samples were premultiplied against the matte colour; this undoes
            // it. For example, alpha 128 gives p of about 0.5, so c = matte + (c - matte) / 0.5.
            if(matte != null && alpha != 0)
            {
                var p = alpha/255F;
                c = matte[0] + (c-matte[0])/p;
                m = matte[1] + (m-matte[1])/p;
                y = matte[2] + (y-matte[2])/p;
                k = matte[3] + (k-matte[3])/p;
            }
            color = ToARGB(c, m, y, k, alpha);
            return true;
        }

        internal override int ColorComponentCount
        {
            get { return 4; }
        }

        internal override int OperandCount
        {
            get { return 4; }
        }


        internal override float[] GetDefaultDecode(int bitsPerComponent)
        {
            // The same shared array is returned for every bits-per-component value, since the [0
            // 1] ranges don't depend on sample depth.
            return s_Decode;
        }

        public override bool IsSame(ColorSpace other)
        {
            return other is DeviceCMYK;
        }
    }
    #endregion
}
