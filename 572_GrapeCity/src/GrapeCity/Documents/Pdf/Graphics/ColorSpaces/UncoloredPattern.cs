/*
 * Implements the uncoloured-pattern form of the Pattern colour space, read from a two-element
 * array whose second element is the underlying colour space. Each colour pairs a pattern name with
 * an optional colour in that underlying space. ReadColor takes the name from the top of the
 * operand stack and the underlying components from just below it. WriteValue emits them in the
 * same order, components first.
 */
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    #region UncoloredPattern

    internal class UncoloredPattern: SpecialColorSpaceEx
    {
        public class Color: ColorBase
        {
            protected readonly UncoloredPattern m_ColorSpace;
            public readonly string PatternName;
            public readonly PatternBase Pattern;
            public readonly ColorBase Underlying;

            public Color(UncoloredPattern colorSpace, string patternName, PatternBase pattern, ColorBase underlying)
            {
                m_ColorSpace = colorSpace;
                PatternName = patternName;
                Pattern = pattern;
                Underlying = underlying;
            }

            internal override void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke)
            {
                WriteWithColorSpace(w, rd, stroke, m_ColorSpace);
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                if (Underlying != null)
                    Underlying.WriteValue(w);

                w.WriteName(PatternName);
            }

            public override bool IsSame(ColorBase other)
            {
                var c = other as Color;
                // Both the pattern name and the underlying colour are compared.
                return c != null && PatternName == c.PatternName && IsSame(Underlying, c.Underlying);
            }

            public override string ToString()
            {
                return string.Format("UncoloredPattern [{0} ({1})]", PatternName, Pattern.OldObjID);
            }

            public override ColorSpace ColorSpace
            {
                get { return m_ColorSpace; }
            }
        }

        public ColorSpace Underlying;

        internal override bool Read(EldeRaDocument doc, IPdfArrayHolder pah)
        {
            // The array must be [/Pattern base]; any other length, or a base that can't be parsed,
            // fails the read.
            if (pah.Value.Count != 2)
            {
                return false;
            }

            Underlying = pah.GetObject(doc, 1, ColorSpace.Parser.Instance);

            return Underlying != null;
        }

        internal override ColorBase GetDefaultColor()
        {
            // The default has no pattern name and uses the underlying space's default colour, or
            // no colour when there is no underlying space.
            return new Color(this, null, null, Underlying == null ? null : Underlying.GetDefaultColor());
        }

        internal override ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            if (!stack[stack.Count - stackOffset - 1].TryAsName(out var patternName))
            {
                return null;
            }

            PatternBase pattern = (resourceProvider == null) ? null : resourceProvider.GetPattern(patternName);
            ColorBase baseColor = null;

            // The underlying colour is read only when enough items lie below the name. With 4
            // items, offset 0 and an underlying OperandCount of 3, 4 - 0 - 1 = 3 qualifies;
            // otherwise the colour carries the name alone.
            if (Underlying != null && stack.Count - stackOffset - 1 >= Underlying.OperandCount)
            {
                // stackOffset + 1 skips the name so the underlying space reads its operands
                // beneath it.
                baseColor = Underlying.ReadColor(stack, stackOffset + 1, resourceProvider);
            }

            return new Color(this, patternName, pattern, baseColor);
        }

        internal override int ColorComponentCount
        {
            get { return -1; }
        }

        internal override int OperandCount
        {
            get { return 1; }
        }

        public override bool IsSame(ColorSpace other)
        {
            var c = other as UncoloredPattern;
            // This compares the Underlying spaces of the pair.
            return c != null && IsSame(Underlying, c.Underlying);
        }

        /// <summary>
        /// Shared uncoloured-pattern space whose underlying space is DeviceRGB.
        /// </summary>
        public static UncoloredPattern DeviceRGBInstance = new UncoloredPattern {Underlying = DeviceRGB.Instance};
    }
    #endregion
}
