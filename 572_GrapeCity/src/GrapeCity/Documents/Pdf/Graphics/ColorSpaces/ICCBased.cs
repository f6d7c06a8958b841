/*
 * Represents a color space defined by an embedded ICC profile, which Read loads from the reference
 * in the second entry of the color space array. The profile's component count N drives the rest:
 * how many operands ReadColor takes from the operand stack, the size of the default color and the
 * default decode array. Pixel decoding does not interpret the profile itself. Both TryDecodeColor
 * overloads forward to the profile's Alternate space or, when that is absent, to a device space
 * picked by N. Colors made here keep a link to this space so they can decode themselves through
 * it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using System.Drawing;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Localization;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    /// <summary>
    /// 8.6.5.5 ICCBased Color Spaces
    /// </summary>
    internal class ICCBased : CIEColorSpace
    {
        /// <summary>
        /// Indexed by component count: 1 maps to DeviceGray, 3 to DeviceRGB and 4 to DeviceCMYK,
        /// while 0 and 2 have no device equivalent and yield null.
        /// </summary>
        private static readonly ColorSpace[] s_DefaultColorSpaces = new ColorSpace[] { null, DeviceGray.Instance, null, DeviceRGB.Instance, DeviceCMYK.Instance };

        /// <summary>
        /// Color profile.
        /// </summary>
        public ICCProfile Profile;

        internal override bool Read(object value)
        {
            // The base class check runs first, and the value must then be a reference, because the
            // profile is a stream object and cannot appear inline.
            if (!base.Read(value)) return false;
            PdfRef pdfRef = value as PdfRef;
            if (pdfRef == null) return false;
            // Parsing goes through the reference's own parser. If it yields nothing, Profile is
            // null and Read reports failure, so ColorSpace.Parser discards this instance.
            Profile = ICCProfile.Parser.Instance.Parse<ICCProfile>(pdfRef.Parser, pdfRef); 
            return Profile != null;
        }

        internal override ColorSpace.ColorBase GetDefaultColor()
        {
            // All N components start at zero, for example three zeros for an RGB profile.
            return new Color(this, new float[Profile.N]);
        }

        internal override ColorSpace.ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            if (Profile == null) return null;
            if (stack.Count < Profile.N) return null;

            float[] c = new float[Profile.N];
            // Components are filled from last to first, so the topmost operand becomes the last
            // component. For N = 3 and stackOffset 0, c[2] comes from stack[Count-1] and c[0] from
            // stack[Count-3]. Any non-numeric operand makes the whole read return null.
            for (int i = Profile.N - 1; i >= 0; --i)
            {
                if (!stack[stack.Count - stackOffset - (Profile.N - i)].TryAsFloat(out float v)) return null;
                c[i] = v;
            }
            return new Color(this, c);
        }

        /// <summary>
        /// Colour profile color.
        /// </summary>
        public class Color : CIEColorSpace.ColorBase
        {
            /// <summary>
            /// Color components.
            /// </summary>
            public readonly float[] Components;

            /// <summary>
            /// Initializes new instance of the class.
            /// </summary>
            /// <param name="colorSpace">Color space.</param>
            /// <param name="components">Color components.</param>
            public Color(ICCBased colorSpace, float[] components) : base(colorSpace)
            {
                Components = components;
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                for (int i = 0; i < Components.Length; ++i)
                    w.Write(Components[i]);
            }

            public override bool IsSame(ColorSpace.ColorBase other)
            {
                Color cc = other as Color;
                // Compares only the component values, while Equals below also requires the same
                // ICCBased instance.
                return cc != null && GrapeCity.Documents.Common.Util.AreListsEqual(Components, cc.Components);
            }

            /// <summary>
            /// Returns a string that represents the color.
            /// </summary>
            /// <returns>A string that represents the color.</returns>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder("ICCBased [");
                sb.Append(Components[0].ToString());
                for (int i = 1; i < Components.Length; ++i)
                {
                    sb.Append(", ");
                    sb.Append(Components[i].ToString());
                }
                sb.Append("]");
                return sb.ToString();
            }
            /// <summary>
            /// Indicates whether this instance and a specified object are equal.
            /// </summary>
            /// <param name="obj">Another object to compare to.</param>
            /// <returns><see langword="true"/> if obj and this instance are the same type and represent the same value; otherwise, <see langword="false"/>.</returns>
            public override bool Equals(object obj)
            {
                Color color = obj as Color;
                return color != null && m_ColorSpace == color.m_ColorSpace
                    && GrapeCity.Documents.Common.Util.AreListsEqual(Components, color.Components);
            }

            /// <summary>
            /// Returns the hash code for this instance.
            /// </summary>
            /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
            public override int GetHashCode()
            {
                return Components.GetHashCode() ^ m_ColorSpace.GetHashCode();
            }

            public override bool TryDecodeColor(byte alpha, out System.Drawing.Color color)
            {
                int n = Components.Length;
                int[] colorComponents = new int[n];
                ColorComponentDecode[] decode = new ColorComponentDecode[n];
                // Converts each float component to an 8-bit sample with decode Dmin 0 and Coef
                // 1/255, so the integer decode path maps it back near its value. For example, 0.5
                // becomes sample 128 and decodes to about 0.502. No matte is passed, and the
                // owning space's result, including failure, is returned as is.
                for (int i = 0; i < n; ++i)
                {
                    colorComponents[i] = (int)Math.Round(Components[i] * 255);
                    decode[i] = new ColorComponentDecode(0, 1f / 255f);
                }

                bool success = ColorSpace.TryDecodeColor(colorComponents, decode, null, alpha, out uint c);
                color = System.Drawing.Color.FromArgb((int)c);
                return success;
            }
        }

        /// <summary>
        /// Without a profile the component count is unknown, so this throws, whereas OperandCount
        /// below reports -1.
        /// </summary>
        internal override int ColorComponentCount => Profile != null ? Profile.N : throw new Exception(Strings.ImageDecoder_ICCBasedColorProfileNotSpecified);

        internal override int OperandCount => Profile != null ? Profile.N : -1;

        public override string FamilyName => "ICCBased";

        public override bool IsSame(ColorSpace other)
        {
            return other is ICCBased cc && ICCProfile.IsSame(Profile, cc.Profile);
        }

        internal override float[] GetDefaultDecode(int bitsPerComponent)
        {
            if (Profile == null) throw new Exception(Strings.ImageDecoder_ICCBasedColorProfileNotSpecified);
            // The profile's Range is used when present. Otherwise each component gets the range 0
            // to 1, so N = 3 gives {0, 1, 0, 1, 0, 1}.
            float[] decode = Profile.Range;
             if ( decode == null || decode.Length == 0)
            {
                decode = new float[Profile.N * 2];
                for (int i = 0; i < decode.Length; i += 2)
                {
                    decode[i] = 0;
                    decode[i + 1] = 1;
                }
            }

            return decode;
        }

        internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            color = 0;
            if (Profile == null)
            {
                GcPdfDocument.ParserLog?.AddItem(
                    new LogEntry(LogEntrySeverity.Warning, Localization.Strings.ImageDecoder_ICCBasedColorProfileNotSpecified));
                return false;
            }

            // The profile's Alternate space is tried first, then the device space matching N. If
            // neither exists, a warning is logged and color stays 0.
            ColorSpace alt = Profile.Alternate;
            if (alt == null)
            {
                alt = GetDefaultColorSpace(Profile.N);
                if (alt == null)
                {
                    GcPdfDocument.ParserLog?.AddItem(
                        new LogEntry(LogEntrySeverity.Warning, Localization.Strings.ImageDecoder_ICCBasedColorProfileNotSpecified));
                    return false;
                }
            }

            return alt.TryDecodeColor(colorComponents, alpha, out color);
        }

        private static ColorSpace GetDefaultColorSpace(int n)
        {
            // Negative counts and counts of five or more return null instead of throwing.
            if (n < 0 || n >= s_DefaultColorSpaces.Length)
                return null;
            return s_DefaultColorSpaces[n];
        }

        internal override bool TryDecodeColor(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, uint alpha, out uint color)
        {
            color = 0;
            if (Profile == null)
            {
                GcPdfDocument.ParserLog?.AddItem(
                    new LogEntry(LogEntrySeverity.Warning, Localization.Strings.ImageDecoder_ICCBasedColorProfileNotSpecified));
                return false;
            }
            ColorSpace alt = Profile.Alternate;
            if (alt == null)
            {
                alt = GetDefaultColorSpace(Profile.N);
                if (alt == null)
                {
                    GcPdfDocument.ParserLog?.AddItem(
                        new LogEntry(LogEntrySeverity.Warning, Localization.Strings.ImageDecoder_ICCBasedColorProfileNotSpecified));
                    return false;
                }
            }

            // Same fallback order as the float overload, with decode and matte passed unchanged to
            // the chosen space.
            return alt.TryDecodeColor(colorComponents, decode, matte, alpha, out color);
        }
    }
}
