/*
 * Implements the PDF Pattern colour space for coloured patterns as a singleton whose colours are
 * pattern names. Each name is resolved to a PatternBase when a resource provider is available.
 * Writing selects the Pattern space with CS or cs and then names the pattern with SCN or scn;
 * equality and hashing depend on the name alone.
 */
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    #region Pattern

    internal class Pattern: SpecialColorSpace
    {
        public static readonly Pattern Instance = new Pattern();

        public class Color: ColorBase
        {
            public readonly string PatternName;
            public readonly PatternBase Pattern;

            public Color(string patternName, PatternBase pattern)
            {
                PatternName = patternName;
                Pattern = pattern;
            }

            internal override void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke)
            {
                // A pattern colour takes two operators: the first selects the Pattern colour
                // space, the second sets the pattern by name. The uppercase forms apply to
                // stroking and the lowercase forms to filling.
                if (stroke)
                {
                    w.BeginOperator();
                    w.WriteName("Pattern");
                    w.EndOperator(PdfStreamWriterBase.cs_CS);

                    w.BeginOperator();
                    WriteValue(w);
                    w.EndOperator(PdfStreamWriterBase.cs_SCN);
                }
                else
                {
                    w.BeginOperator();
                    w.WriteName("Pattern");
                    w.EndOperator(PdfStreamWriterBase.cs_cs);

                    w.BeginOperator();
                    WriteValue(w);
                    w.EndOperator(PdfStreamWriterBase.cs_scn);
                }
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                w.WriteName(PatternName);
            }

            public override bool IsSame(ColorBase other)
            {
                var c = other as Color;
                // Only the name is compared, so two colours naming the same pattern match even if
                // only one was resolved.
                return c != null && PatternName == c.PatternName;
            }

            public override string ToString()
            {
                // Pattern is null for Empty or an unresolved name, so the id is left blank in those
                // cases.
                return string.Format("Pattern [{0} ({1})]", PatternName, Pattern?.OldObjID);
            }

            public override bool Equals(object obj)
            {
                var c = obj as Color;
                return c != null && PatternName == c.PatternName;
            }

            public override int GetHashCode()
            {
                // Null and empty names hash to 0, which agrees with Equals treating two null names
                // as equal.
                return (string.IsNullOrEmpty(PatternName)) ? 0 : PatternName.GetHashCode();
            }

            public static readonly Pattern.Color Empty = new Color(null, null);

            public override ColorSpace ColorSpace 
            {
                get { return Instance; }
            }
        }

        public string Name
        {
            get { return "Pattern"; }
        }

        internal override bool Read(EldeRaDocument doc, IPdfArrayHolder pah)
        {
            // Always reports failure, so no Pattern space is built from an array through Read.
            return false;
        }

        internal override ColorBase GetDefaultColor()
        {
            return Color.Empty;
        }

        internal override ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            // The pattern name is the top operand after skipping stackOffset items; without a
            // resource provider the colour keeps only the name.
            if(stack[stack.Count - stackOffset - 1].TryAsName(out var patternName))
            {
                PatternBase pattern = (resourceProvider == null) ? null : resourceProvider.GetPattern(patternName);
                return new Color(patternName, pattern);
            }

            return null;
        }

        internal override int ColorComponentCount
        {
            // Returns -1 instead of a component count; a colour here is the single name operand
            // that OperandCount reports.
            get { return -1; }
        }

        internal override int OperandCount
        {
            get { return 1; }
        }

        public override bool IsSame(ColorSpace other)
        {
            return other is Pattern;
        }
    }
    #endregion
}
