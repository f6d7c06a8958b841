using System;
using System.Collections.Generic;
using System.Drawing;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    /// <summary>
    /// Serves as the basis for PDF color spaces and as the basis for the set of PDF color spaces that can be used with the 
    /// BeldaTorSource.DefaultColorSpace property and the GrapeCity.Documents.Pdf.Graphics.GraphicsState.ColorSpace 
    /// members.
    /// </summary>
    internal abstract class ColorSpace : IPdfIndirectSerializableObject
    {
        #region static
        /// <summary>
        /// Serves as the basis for PDF color spaces and as the basis for the set of PDF color spaces that can be used with the PdfDocument.DefaultColorSpace 
        /// and GrapeCity.Documents.Pdf.Graphics.GraphicsState.ColorSpace members. Gets the device independent gray color space.
        /// </summary>
        public static DeviceGray DeviceGray => DeviceGray.Instance;
        /// <summary>
        /// Serves as the basis for PDF color spaces and as the basis for the set of PDF color spaces that can be used with the PdfDocument.DefaultColorSpace 
        /// and GrapeCity.Documents.Pdf.Graphics.GraphicsState.ColorSpace members. Gets the device independent RGB color space.
        /// </summary>
        public static DeviceRGB DeviceRGB => DeviceRGB.Instance;
        /// <summary>
        /// Serves as the basis for PDF color spaces and as the basis for the set of PDF color spaces that can be used with the PdfDocument.DefaultColorSpace 
        /// and GrapeCity.Documents.Pdf.Graphics.GraphicsState.ColorSpace members. Gets the device independent CMYK color space.
        /// </summary>
        public static DeviceCMYK DeviceCMYK => DeviceCMYK.Instance;

        /// <summary>
        /// Serves as the basis for PDF color spaces and as the basis for the set of PDF color spaces that can be used with the PdfDocument.DefaultColorSpace 
        /// and GrapeCity.Documents.Pdf.Graphics.GraphicsState.ColorSpace members. Gets the pattern color space.
        /// </summary>
        public static Pattern Pattern => ColorSpaces.Pattern.Instance;
        /// <summary>
        /// Serves as the basis for PDF color spaces and as the basis for the set of PDF color spaces that can be used with 
        /// the PdfDocument.DefaultColorSpace and GrapeCity.Documents.Pdf.Graphics.GraphicsState.ColorSpace members. 
        /// Gets the uncolored pattern color space with alternate DeviceRGB color space.
        /// </summary>
        public static UncoloredPattern DeviceRGBUncoloredPattern => UncoloredPattern.DeviceRGBInstance;

        /// <summary>
        /// Base class of the parser of ColorSpace.
        /// </summary>
        internal class Parser : PdfObjParser<ColorSpace, object>
        {
            /// <summary>
            /// Families that take exactly one parameter, as the array form [Name param].
            /// </summary>
            private static readonly TypeTable<string, CIEColorSpace> s_CIESpaces;
            /// <summary>
            /// Families whose parameters span the whole array and are read by the space itself.
            /// </summary>
            private static readonly TypeTable<string, SpecialColorSpace> s_SpecialSpaces;

            static Parser()
            {
                s_CIESpaces = new TypeTable<string, CIEColorSpace>();
                s_SpecialSpaces = new TypeTable<string, SpecialColorSpace>();

                s_CIESpaces.Add("CalGray", () => new CalGray());
                s_CIESpaces.Add("CalRGB", () => new CalRGB());
                s_CIESpaces.Add("Lab", () => new Lab());
                s_CIESpaces.Add("ICCBased", () => new ICCBased());

                s_SpecialSpaces.Add("Pattern", () => new UncoloredPattern());
                s_SpecialSpaces.Add("Indexed", () => new Indexed());
                s_SpecialSpaces.Add("I", () => new Indexed());
                s_SpecialSpaces.Add("Separation", () => new Separation());
                s_SpecialSpaces.Add("DeviceN", () => new DeviceN());
            }

            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, object value, out ColorSpace obj)
            {
                obj = null;

                if (value is string s)
                {
                    return TryParseName(s, out obj);
                }

                if (value is IPdfArrayHolder array)
                {
                    if (!array.TryGetName(0, out s, true))
                        return false;

                    // A one-element array such as [/DeviceRGB] is treated the same as the bare
                    // name.
                    if (array.Value.Count == 1)
                        return TryParseName(s, out obj);

                    // CIE families are matched only when the array has exactly two elements; other
                    // lengths fall through to the special-space lookup.
                    if (array.Value.Count == 2 && s_CIESpaces.TryGetValue(s, out var mCIE))
                    {
                        obj = mCIE();
                        if (((CIEColorSpace)obj).Read(array.Value[1]))
                            return true;
                        // A space that fails to read is discarded, so callers never receive one
                        // that is only half set up.
                        obj = null;
                        return false;
                    }

                    if (s_SpecialSpaces.TryGetValue(s, out var m))
                    {
                        obj = m();
                        if (((SpecialColorSpace)obj).Read(parser.Doc, array))
                            return true;
                        obj = null;
                        return false;
                    }
                }

                return false;
            }

            private static bool TryParseName(string name, out ColorSpace obj)
            {
                obj = DeviceColorSpace.GetByName(name);
                if (obj != null)
                    return true;

                // A bare Pattern name gives the shared Pattern instance, while an array starting
                // with Pattern builds an UncoloredPattern.
                if (name == Pattern.Name)
                {
                    obj = ColorSpace.Pattern;
                    return true;
                }

                return false;
            }
        }
        #endregion static

        /// <summary>
        /// Base class of color values.
        /// </summary>
        public abstract class ColorBase
        {
            internal abstract void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke);

            internal abstract void WriteValue(PdfContentStreamWriter w);

            /// <summary>
            /// Selects the colour space first (CS or cs) and then sets its value (SCN or scn), in
            /// that order. SCN and scn also handle pattern and special spaces, which SC and sc do
            /// not.
            /// </summary>
            internal void WriteWithColorSpace(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke, ColorSpace cs)
            {
                string name = rd.GetColorSpaceResourceName(cs);                

                if (stroke)
                {
                    w.BeginOperator();
                    w.WriteName(name);                    
                    w.EndOperator(PdfStreamWriterBase.cs_CS);

                    w.BeginOperator();
                    WriteValue(w);
                    w.EndOperator(PdfStreamWriterBase.cs_SCN);
                    return;
                }

                w.BeginOperator();
                w.WriteName(name);
                w.EndOperator(PdfStreamWriterBase.cs_cs);

                w.BeginOperator();
                WriteValue(w);
                w.EndOperator(PdfStreamWriterBase.cs_scn);
            }

            /// <summary>
            /// Indicates whether the value of a specified System.Drawing.Color object is equal to the value of this ColorBase object.
            /// </summary>
            /// <param name="c">System.Drawing.Color structure to compare.</param>
            /// <returns>true if the value of the c parameter is equal to the value of this ColorBase object; otherwise, false.</returns>
            public virtual bool Equals(Color c)
            {
                // By default a colour never equals a System.Drawing.Color; only subclasses that
                // can compare override this.
                return false;
            }

            public virtual bool TryDecodeColor(byte alpha, out Color color)
            {
                // Failure yields opaque black alongside a false result.
                color = Color.Black;
                return false;
            }

            /// <summary>
            /// Returns a value indicating whether the specified colors are the same.
            /// </summary>
            /// <param name="c1">Left side of comparison.</param>
            /// <param name="c2">Right side of comparison.</param>
            /// <returns><see langword="true"/> if the colors are the same; otherwise, <see langword="false"/>.</returns>
            public static bool IsSame(ColorBase c1, ColorBase c2)
            {
                // Two nulls count as the same colour, and a null never matches a non-null one.
                if (c1 == null) return c2 == null;
                return c2 != null && c1.IsSame(c2);
            }

            /// <summary>
            /// Determines whether the value of a specified System.Drawing.Color object is equal to the value of specified ColorBase object.
            /// </summary>
            /// <param name="c1">ColorBase object to compare.</param>
            /// <param name="c2">System.Drawing.Color structure to compare.</param>
            /// <returns>true if the value of the c2 parameter is equal to the value of the c1 ColorBase object; otherwise, false.</returns>
            public static bool AreEquals(ColorBase c1, Color c2)
            {
                return c1 != null && c1.Equals(c2);
            }

            /// <summary>
            /// Determines whether the specified ColorBase object is the same as the current ColorBase object.
            /// </summary>
            /// <param name="other">The ColorBase object to compare with the current ColorBase object.</param>
            /// <returns>true if the specified ColorBase object is the same as the current ColorBase object; otherwise, false.</returns>
            public abstract bool IsSame(ColorBase other);

            /// <summary>
            /// Gets the associated color space.
            /// </summary>
            /// <value>
            /// The associated color space.
            /// </value>
            public abstract ColorSpace ColorSpace { get; }
        }

        /// <summary>
        /// Determines whether the specified color space is the same as the current color space.
        /// </summary>
        /// <param name="other">The Color space to compare with the current Color Space.</param>
        /// <returns>true if the specified Color Space is the same as the current Color Space; otherwise, false.</returns>
        public abstract bool IsSame(ColorSpace other);

        /// <summary>
        /// Determines whether the specified Color Spaces are the same.
        /// </summary>
        /// <param name="cs1">Left side of comparison.</param>
        /// <param name="cs2">Right side of comparison.</param>
        /// <returns><see langword="true"/> if the color spaces are the same; otherwise, <see langword="false"/>.</returns>
        public static bool IsSame(ColorSpace cs1, ColorSpace cs2)
        {
            if (cs1 == null) return cs2 == null;
            return cs2 != null && cs1.IsSame(cs2);
        }

        internal abstract ColorBase GetDefaultColor();

        internal abstract ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider);

        internal abstract int ColorComponentCount { get; }

        internal abstract int OperandCount { get; }

        internal virtual PdfObjID OldObjID { get => PdfObjID.Empty; set { } }

        /// <summary>
        /// Resolves the pattern name through the callback. Only pattern colours whose pattern is a
        /// TilingPattern give true.
        /// </summary>
        internal static bool IsColorUseTillingPattern(ColorBase color, Func<string, PatternBase> getPatternMethod)
        {
            if (color == null) return false;

            if (color is Pattern.Color pc)
                return getPatternMethod(pc.PatternName) is TilingPattern;

            if (color is UncoloredPattern.Color upc)
                return getPatternMethod(upc.PatternName) is TilingPattern;
            return false;
        }

        internal virtual void Loaded(GcPdfDocument doc) { }

        /// <summary>
        /// Defaults throw, so only spaces that override these can decode image data.
        /// </summary>
        internal virtual bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            throw new NotImplementedException(string.Format(Localization.Strings.ImageDecoder_ColorSpaceDecodingNotImplemented, GetType().Name));
        }

        internal virtual bool TryDecodeColor(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, uint alpha, out uint color)
        {
            throw new NotImplementedException(string.Format(Localization.Strings.ImageDecoder_ColorSpaceDecodingNotImplemented, GetType().Name));
        }

        internal virtual float[] GetDefaultDecode(int bitsPerComponent)
        {
            throw new NotImplementedException(string.Format(Localization.Strings.ImageDecoder_ColorSpaceDecodingNotImplemented, GetType().Name));
        }

        /// <summary>
        /// Maps the sample through its decode entry, then un-premultiplies against the matte: matte
        /// + alpha/255 × (value − matte). For example, matte 1, alpha 128 and value 0 give about
        /// 0.498. It always uses matte[0], whatever the index.
        /// </summary>
        protected float GetMatteComponent(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, byte alpha, int index)
        {
            var temp = decode[index].Dmin + colorComponents[index] * decode[index].Coef;
            return matte[0] + ((alpha / 255f) * (temp - matte[0]));
        }

        PdfObjID IPdfIndirectSerializableObject.OldObjID { get => OldObjID; set => OldObjID = value; }
        void IPdfIndirectSerializableObject.Loaded(GcPdfDocument doc)
        {
            Loaded(doc);
        }
    }
}
