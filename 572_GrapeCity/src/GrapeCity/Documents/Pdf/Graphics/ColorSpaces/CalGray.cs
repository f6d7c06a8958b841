/*
 * Parses the CIE-based PDF color spaces CalGray, CalRGB and Lab from a dictionary, given directly
 * or through an indirect reference, and turns their colors into packed ARGB values. CalGray and
 * CalRGB hand decoding to DeviceGray and DeviceRGB and do not apply their white point, gamma or
 * matrix. Lab computes its own conversion from Lab through XYZ to RGB. Each space reads its
 * operands from the end of an operand stack in ReadColor, and its nested Color writes them back in
 * the same order. ColorPoint and ColorMatrix are value types compared field by field with exact
 * float equality.
 */
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using System.Collections.Generic;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    // CalGray, CalRGB, Lab support through Device conversion

    internal abstract class CIEColorSpace : ColorSpace
    {
        PdfObjID _oldObjID;
        public abstract string FamilyName { get; }
        internal override PdfObjID OldObjID { get { return _oldObjID; } set { _oldObjID = value; } }
        /// <summary>
        /// Accepts a dictionary holder as is, or resolves a PdfRef to the dictionary it points at;
        /// any other value returns false, which makes every subclass Read fail.
        /// </summary>
        private protected bool TryAsDict(object v, out IPdfDictHolder pdh)
        {
            pdh = v as IPdfDictHolder;
            if (pdh != null) return true;
            PdfRef r = v as PdfRef;
            if (r == null) return false;
            return r.TryGetReferencedDict(out pdh);
        }
        /// <summary>
        /// The base accepts any value; subclasses call it first and then require a dictionary.
        /// </summary>
        internal virtual bool Read(object value) => true;
        protected CIEColorSpace() { }

        /// <summary>
        /// Ties a color to its CIE space so that Write emits the space together with the operands
        /// through WriteWithColorSpace.
        /// </summary>
        public abstract class ColorBase : ColorSpace.ColorBase
        {
            protected CIEColorSpace m_ColorSpace;
            public ColorBase(CIEColorSpace colorSpace)
            {
                m_ColorSpace = colorSpace;
            }

            internal override void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke)
            {
                WriteWithColorSpace(w, rd, stroke, m_ColorSpace);
            }

            public override ColorSpace ColorSpace => m_ColorSpace;
        }
    }

    internal class CalGray : CIEColorSpace
    {
        private const float c_DefGamma = 1;
        public ColorPoint WhitePoint;
        public ColorPoint BlackPoint = c_DefBlackPoint;
        public float Gamma = c_DefGamma;

        /// <summary>
        /// WhitePoint is mandatory and a missing one fails the read; BlackPoint falls back to the
        /// origin and Gamma falls back to 1.
        /// </summary>
        internal override bool Read(object value)
        {
            if (!base.Read(value)) return false;
            if (!TryAsDict(value, out var pdh)) return false;
            if (!pdh.TryGetColorPoint("WhitePoint", out WhitePoint)) return false;
            BlackPoint = pdh.GetColorPoint("BlackPoint", c_DefBlackPoint);
            Gamma = pdh.GetFloat("Gamma", c_DefGamma);
            return true;
        }

        internal override ColorSpace.ColorBase GetDefaultColor()
        {
            return new Color(this, 0);
        }

        /// <summary>
        /// The single gray operand is the last item before stackOffset: with Count 5 and
        /// stackOffset 0 it reads stack[4]; a non-numeric operand returns null.
        /// </summary>
        internal override ColorSpace.ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            if (PdfUtil.TryAsFloat(stack[stack.Count - stackOffset - 1], out float g))
            {
                return new Color(this, g);
            }
            return null;
        }

        static readonly ColorPoint c_DefBlackPoint = new ColorPoint(0.0f, 0.0f, 0.0f);
        static readonly float[] s_Decode = new float[] { 0, 1 };

        /// <summary>
        /// Ignores bitsPerComponent, so every depth maps onto 0..1.
        /// </summary>
        internal override float[] GetDefaultDecode(int bitsPerComponent) => s_Decode;

        /// <summary>
        /// Decoding goes through DeviceGray, so the calibration parameters do not affect the
        /// result.
        /// </summary>
        internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            return DeviceGray.Instance.TryDecodeColor(colorComponents, alpha, out color);
        }

        internal override bool TryDecodeColor(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, uint alpha, out uint color)
        {
            return DeviceGray.Instance.TryDecodeColor(colorComponents, decode, matte, alpha, out color);
        }

        internal override int ColorComponentCount => 1;
        internal override int OperandCount => 1;
        public override string FamilyName => "CalGray";

        /// <summary>
        /// Compares calibration parameters by value, so two separately parsed spaces with equal
        /// parameters match.
        /// </summary>
        public override bool IsSame(ColorSpace other)
        {
            CalGray cs = other as CalGray;
            return cs != null
                && WhitePoint == cs.WhitePoint
                && BlackPoint == cs.BlackPoint
                && Gamma == cs.Gamma;
        }

        public class Color : CIEColorSpace.ColorBase
        {
            public readonly float Gray;

            public Color(CalGray colorSpace, float gray)
                : base(colorSpace)
            {
                Gray = gray;
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                w.Write(Gray);
            }

            public override bool IsSame(ColorSpace.ColorBase other)
            {
                Color c = other as Color;
                return c != null && Gray == c.Gray;
            }

            public override string ToString()
            {
                return $"CalGray [{Gray}]";
            }

            /// <summary>
            /// Unlike IsSame, this also requires the very same color space instance, compared by
            /// reference.
            /// </summary>
            public override bool Equals(object obj)
            {
                Color color = obj as Color;
                return color != null
                        && Gray == color.Gray && (object)m_ColorSpace == color.m_ColorSpace;
            }

            public override int GetHashCode()
            {
                // Shifts the space hash left 8 bits and ORs in Gray scaled to 0..255 and
                // truncated; for example Gray 0.5 contributes 127.
                return (m_ColorSpace.GetHashCode() << 8) | (int)(Gray * 255);
            }

            /// <summary>
            /// Always succeeds; the gray value is converted with DeviceGray.ToARGB.
            /// </summary>
            public override bool TryDecodeColor(byte alpha, out System.Drawing.Color color)
            {
                color = System.Drawing.Color.FromArgb((int)DeviceGray.ToARGB(Gray, alpha));
                return true;
            }
        }
    }

    internal class CalRGB : CIEColorSpace
    {
        /// <summary>
        /// Defaults: gamma 1 for each channel, a zero black point and the identity matrix.
        /// </summary>
        private static readonly ColorPoint c_DefGamma = new ColorPoint(1, 1, 1);
        private static readonly ColorPoint c_DefBlackPoint = new ColorPoint(0, 0, 0);
        private static readonly ColorMatrix c_DefMatrix = new ColorMatrix(1, 0, 0, 0, 1, 0, 0, 0, 1);
        public ColorPoint WhitePoint;
        public ColorPoint BlackPoint = c_DefBlackPoint;
        public ColorPoint Gamma = c_DefGamma;
        public ColorMatrix Matrix = c_DefMatrix;

        /// <summary>
        /// As in CalGray, a missing WhitePoint fails the read; every other entry has a default.
        /// </summary>
        internal override bool Read(object value)
        {
            if (!base.Read(value)) return false;
            if (!TryAsDict(value, out var pdh)) return false;
            if (!pdh.TryGetColorPoint("WhitePoint", out WhitePoint)) return false;
            BlackPoint = pdh.GetColorPoint("BlackPoint", c_DefBlackPoint);
            Gamma = pdh.GetColorPoint("Gamma", c_DefGamma);
            Matrix = pdh.GetColorMatrix("Matrix", c_DefMatrix);
            return true;
        }

        internal override ColorSpace.ColorBase GetDefaultColor()
        {
            return new Color(this, 0, 0, 0);
        }

        /// <summary>
        /// Operands are pushed as r, g, b, so blue is the last one: with Count 3 and stackOffset 0,
        /// b is stack[2], g is stack[1] and r is stack[0]. The &amp;&amp; chain stops at the first
        /// operand that is not a number and returns null.
        /// </summary>
        internal override ColorSpace.ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            if (PdfUtil.TryAsFloat(stack[stack.Count - stackOffset - 1], out float b)
                && PdfUtil.TryAsFloat(stack[stack.Count - stackOffset - 2], out float g)
                && PdfUtil.TryAsFloat(stack[stack.Count - stackOffset - 3], out float r))
            {
                return new Color(this, r, g, b);
            }
            return null;
        }

        static readonly float[] s_Decode = { 0, 1, 0, 1, 0, 1 };

        internal override float[] GetDefaultDecode(int bitsPerComponent) => s_Decode;

        /// <summary>
        /// Components are decoded as plain DeviceRGB; Gamma and Matrix are not applied.
        /// </summary>
        internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            return DeviceRGB.Instance.TryDecodeColor(colorComponents, alpha, out color);
        }

        internal override bool TryDecodeColor(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, uint alpha, out uint color)
        {
            return DeviceRGB.Instance.TryDecodeColor(colorComponents, decode, matte, alpha, out color);
        }

        internal override int ColorComponentCount => 3;
        internal override int OperandCount => 3;
        public override string FamilyName => "CalRGB";

        public override bool IsSame(ColorSpace other)
        {
            CalRGB cs = other as CalRGB;
            return cs != null
                && WhitePoint == cs.WhitePoint
                && BlackPoint == cs.BlackPoint
                && Gamma == cs.Gamma
                && Matrix == cs.Matrix;
        }

        public class Color : CIEColorSpace.ColorBase
        {
            public readonly float R, G, B;

            public Color(CalRGB colorSpace, float r, float g, float b)
                : base(colorSpace)
            {
                R = r;
                G = g;
                B = b;
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                w.Write(R);
                w.Write(G);
                w.Write(B);
            }

            public override bool IsSame(ColorSpace.ColorBase other)
            {
                Color cs = other as Color;
                return cs != null && R == cs.R && G == cs.G && B == cs.B;
            }

            public override string ToString()
            {
                return $"CalRGB [{R}, {G}, {B}]";
            }

            /// <summary>
            /// Requires the same space instance by reference, in addition to equal channels.
            /// </summary>
            public override bool Equals(object obj)
            {
                Color color = obj as Color;
                return color != null
                        && (object)m_ColorSpace == color.m_ColorSpace
                        && R == color.R && G == color.G && B == color.B;
            }

            public override int GetHashCode()
            {
                // Scales each channel to 0..255, packs the three into 24 bits, then XORs with the
                // space hash; for example R=1, G=0, B=0 packs to 0xFF0000.
                return (((int)(R * 255) << 16) | ((int)(G * 255) << 8) | (int)(B * 255)) ^ m_ColorSpace.GetHashCode();
            }

            public override bool TryDecodeColor(byte alpha, out System.Drawing.Color color)
            {
                color = System.Drawing.Color.FromArgb((int)DeviceRGB.ToARGB(R, G, B, alpha));
                return true;
            }
        }
    }

    internal class Lab : CIEColorSpace
    {
        static readonly ColorPoint c_DefBlackPoint = new ColorPoint(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// The default a and b ranges are both -100..100, laid out as minA, maxA, minB, maxB.
        /// </summary>
        static readonly float[] c_DefRange = new float[] { -100, 100, -100, 100 };
        public ColorPoint WhitePoint;
        public ColorPoint BlackPoint = c_DefBlackPoint;
        public float[] Range = c_DefRange;

        internal override bool Read(object value)
        {
            if (!base.Read(value)) return false;
            if (!TryAsDict(value, out var pdh)) return false;
            if (!pdh.TryGetColorPoint("WhitePoint", out WhitePoint)) return false;
            BlackPoint = pdh.GetColorPoint("BlackPoint", c_DefBlackPoint);
            // Range is not checked here; TryDecodeColor validates it and replaces a malformed
            // range.
            if (!pdh.TryGetFloatArray("Range", out Range)) Range = c_DefRange;
            return true;
        }

        internal override ColorSpace.ColorBase GetDefaultColor()
        {
            return new Color(this, 0, 0, 0);
        }

        /// <summary>
        /// Reads from the same stack positions as CalRGB, but the three values are L, a and b, in
        /// that order.
        /// </summary>
        internal override ColorSpace.ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            if (PdfUtil.TryAsFloat(stack[stack.Count - stackOffset - 1], out float b)
                && PdfUtil.TryAsFloat(stack[stack.Count - stackOffset - 2], out float g)
                && PdfUtil.TryAsFloat(stack[stack.Count - stackOffset - 3], out float r))
            {
                return new Color(this, r, g, b);
            }
            return null;
        }

        /// <summary>
        /// L always decodes to 0..100, while a and b take their bounds from Range[0..3].
        /// </summary>
        internal override float[] GetDefaultDecode(int bitsPerComponent) => new float[] { 0, 100, Range[0], Range[1], Range[2], Range[3] };

        /// <summary>
        /// Converts L, a and b to XYZ by inverting the CIE Lab function and scaling by the white
        /// point. It then maps XYZ to linear RGB with one of two matrices and takes the square root
        /// of each channel before packing. It fails only when the white point is rejected.
        /// </summary>
        internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            // Inverse of the Lab companding function: it cubes x at or above 6/29 and otherwise
            // uses the linear segment, whose slope 108/841 equals 3·(6/29)²; for example x=1 gives
            // 1.
            static float fn_g(float x)
            {
                float q;
                if (x >= (6.0f / 29))
                {
                    q = x * x * x;
                }
                else
                {
                    q = (108.0f / 841) * (x - (4.0f / 29));
                }
                return q;
            }

            // WARNING : Non-chromatic white point component not implemented.
            if (WhitePoint.X < 0 || WhitePoint.Z < 0 || WhitePoint.Y != 1)
            {
                // A rejected white point logs a warning and yields color 0 with false.
                GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning, Localization.Strings.ColorSpace_LabInvalidWhitePoint));
                color = 0;
                return false;
            }

            // WARNING: Black point implications not effected on computation.
            ColorPoint BlackPoint = this.BlackPoint;
            // A negative black point component only logs a warning; decoding goes on.
            if (BlackPoint.X < 0 || BlackPoint.Y < 0 || BlackPoint.Z < 0)
            {
                GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning, Localization.Strings.ColorSpace_LabInvalidBlackPoint));
            }

            // if range is malformed, use default range instead.
            float minA, maxA, minB, maxB;
            // A null range, a range without exactly four entries, or a range with a minimum above
            // its maximum logs a warning and falls back to -100..100 for both a and b.
            if (Range == null || Range.Length != 4 || Range[0] > Range[1] || Range[2] > Range[3])
            {
                GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning, Localization.Strings.ColorSpace_LabInvalidRange));
                minA = -100;
                maxA = 100;
                minB = -100;
                maxB = 100;
            }
            else
            {
                minA = Range[0];
                maxA = Range[1];
                minB = Range[2];
                maxB = Range[3];
            }

            var L = colorComponents[0];
            var a = colorComponents[1];
            var b = colorComponents[2];

            // clamp a & b to range
            a = a > maxA ? maxA : a < minA ? minA : a;
            b = b > maxB ? maxB : b < minB ? minB : b;

            // Example: L=100, a=0, b=0 gives sum=1 and x=z=1, so fn_g returns 1 for each, and fx,
            // fy, fz equal the white point's X, Y (which is 1) and Z.
            var sum = (L + 16) / 116;
            var x = sum + a / 500f;
            var z = sum - b / 200f;

            var fx = WhitePoint.X * fn_g(x);
            var fy = WhitePoint.Y * fn_g(sum);
            var fz = WhitePoint.Z * fn_g(z);

            float r, g, bl;
            // The matrix is chosen by the white point's Z component: below 1 uses the first set of
            // coefficients, otherwise the second.
            if (WhitePoint.Z < 1.0f)
            {
                r = fx * 3.1339f + fy * (-1.6170f) + fz * (-0.4906f);
                g = fx * (-0.9785f) + fy * 1.9160f + fz * 0.0333f;
                bl = fx * 0.0720f + fy * (-0.2290f) + fz * 1.4057f;
            }
            else
            {
                r = fx * 3.2406f + fy * (-1.5372f) + fz * (-0.4986f);
                g = fx * (-0.9689f) + fy * 1.8758f + fz * 0.0415f;
                bl = fx * 0.0557f + fy * (-0.2040f) + fz * 1.0570f;
            }

            color = DeviceRGB.ToARGB(
                (float)System.Math.Sqrt(r),
                (float)System.Math.Sqrt(g),
                (float)System.Math.Sqrt(bl), alpha);
            return true;
        }

        internal override int ColorComponentCount => 3;
        /// <summary>
        /// This matches ColorComponentCount, which is 3, and the three operands that ReadColor
        /// takes.
        /// </summary>
        internal override int OperandCount => 3;
        public override string FamilyName => "Lab";

        /// <summary>
        /// Range is compared element by element, not by reference.
        /// </summary>
        public override bool IsSame(ColorSpace other)
        {
            Lab cs = other as Lab;
            return cs != null
                && WhitePoint == cs.WhitePoint
                && BlackPoint == cs.BlackPoint
                && GrapeCity.Documents.Common.Util.AreListsEqual(Range, cs.Range);
        }

        public class Color : CIEColorSpace.ColorBase
        {
            public readonly float L, A, B;

            public Color(Lab colorSpace, float l, float a, float b)
                : base(colorSpace)
            {
                L = l;
                A = a;
                B = b;
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                w.Write(L);
                w.Write(A);
                w.Write(B);
            }

            public override bool IsSame(ColorSpace.ColorBase other)
            {
                Color cs = other as Color;
                return cs != null && L == cs.L && A == cs.A && B == cs.B;
            }

            public override string ToString()
            {
                return $"Lab [{L}, {A}, {B}]";
            }

            public override bool Equals(object obj)
            {
                Color color = obj as Color;
                return color != null
                        && (object)m_ColorSpace == color.m_ColorSpace
                        && L == color.L && A == color.A && B == color.B;
            }

            public override int GetHashCode()
            {
                // Truncates L, A and B to integers and packs them at bit offsets 16, 8 and 0
                // before XORing with the space hash; for example L=50, A=10, B=5 gives 3279365.
                return (((int)L << 16) | ((int)A << 8) | (int)B) ^ m_ColorSpace.GetHashCode();
            }
        }
    }

    /// <summary>
    /// A 3×3 matrix of nine coefficients; the default used by CalRGB is the identity.
    /// </summary>
    internal struct ColorMatrix : System.IEquatable<ColorMatrix>
    {
        public float Xa, Ya, Za;
        public float Xb, Yb, Zb;
        public float Xc, Yc, Zc;

        public ColorMatrix(float xa, float ya, float za,
            float xb, float yb, float zb,
            float xc, float yc, float zc)
        {
            Xa = xa;
            Ya = ya;
            Za = za;
            Xb = xb;
            Yb = yb;
            Zb = zb;
            Xc = xc;
            Yc = yc;
            Zc = zc;
        }

        public override bool Equals(object obj) => obj is ColorMatrix && Equals((ColorMatrix)obj);

        /// <summary>
        /// Hash XORs the truncated coefficients, so matrices that differ only in their fractional
        /// parts share a hash, while Equals still tells them apart.
        /// </summary>
        public override int GetHashCode() => (int)Xa ^ (int)Ya ^ (int)Za
            ^ (int)Xb ^ (int)Yb ^ (int)Zb
            ^ (int)Xc ^ (int)Yc ^ (int)Zc;

        public bool Equals(ColorMatrix other) =>
            Xa == other.Xa
            && Ya == other.Ya
            && Za == other.Za
            && Xb == other.Xb
            && Yb == other.Yb
            && Zb == other.Zb
            && Xc == other.Xc
            && Yc == other.Yc
            && Zc == other.Zc;

        public static bool operator ==(ColorMatrix v1, ColorMatrix v2) => v1.Equals(v2);

        public static bool operator !=(ColorMatrix v1, ColorMatrix v2) => !(v1 == v2);
    }

    internal struct ColorPoint : System.IEquatable<ColorPoint>
    {
        public float X;
        public float Y;
        public float Z;

        public ColorPoint(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override bool Equals(object obj) => obj is ColorPoint && Equals((ColorPoint)obj);

        /// <summary>
        /// As with ColorMatrix, the hash uses only the integer parts, so points such as (0.2, 0.5,
        /// 0.9) and the origin collide.
        /// </summary>
        public override int GetHashCode() => (int)X ^ (int)Y ^ (int)Z;

        public bool Equals(ColorPoint other) => X == other.X && Y == other.Y && Z == other.Z;

        public static bool operator ==(ColorPoint v1, ColorPoint v2) => v1.Equals(v2);

        public static bool operator !=(ColorPoint v1, ColorPoint v2) => !(v1 == v2);

        public static readonly ColorPoint c_DefaultBlack = new ColorPoint(0f, 0f, 0f);
    }
}
