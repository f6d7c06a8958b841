/*
 * Implements the PDF Indexed colour space, where each colour is a single integer index into a
 * lookup table of base-colour-space entries. Read takes the base space, the highest index HiVal
 * and the raw lookup bytes from a four-element array. GetColorTable turns those bytes into packed
 * RGB entries only on first use and caches the result, even when building fails.
 * Color.TryDecodeColor and both TryDecodeColor overloads of the space clamp the index to 0..HiVal
 * and put the requested alpha in place of the entry's. They log a warning and fail when no table
 * can be built.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    #region Indexed

    // 8.6.6.3 Indexed Color Spaces
    internal class Indexed: SpecialColorSpaceEx
    {
        public class Color: ColorBase
        {
            protected readonly Indexed m_ColorSpace;
            public readonly int Index;

            public Color(Indexed colorSpace, int index)
            {
                m_ColorSpace = colorSpace;
                Index = index;
            }

            internal override void Write(PdfContentStreamWriter w, ResourceDictionary rd, bool stroke)
            {
                // Passes the owning Indexed space to the shared writer along with the stroke flag.
                WriteWithColorSpace(w, rd, stroke, m_ColorSpace);
            }

            internal override void WriteValue(PdfContentStreamWriter w)
            {
                w.Write(Index);
            }

            public override bool IsSame(ColorBase other)
            {
                var c = other as Color;
                // Compares only the index; Equals additionally requires the same Indexed instance.
                return c != null && Index == c.Index;
            }

            public override string ToString()
            {
                return string.Format("Indexed [{0}]", Index);
            }

            public override bool Equals(object obj)
            {
                var c = obj as Color;
                return c != null && (m_ColorSpace == c.m_ColorSpace && Index == c.Index);
            }

            public override int GetHashCode()
            {
                return Index ^ m_ColorSpace.GetHashCode();
            }

            public override bool TryDecodeColor(byte alpha, out System.Drawing.Color color)
            {
                uint[] colorTable = m_ColorSpace.GetColorTable();
                if (colorTable == null)
                {
                    EldeRaDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, Strings.ImageDecoder_IndexedColorSpaceHasInvalidData));

                    color = new System.Drawing.Color();
                    return false;
                }

                // An out-of-range index is clamped rather than rejected: with HiVal 15, index 20
                // uses entry 15 and -3 uses entry 0.
                var index = Math.Min(m_ColorSpace.HiVal, Math.Max(0, Index));
                // Keeps the RGB bits of the entry and puts the caller's alpha in the top byte.
                color = System.Drawing.Color.FromArgb(alpha << 24 | (int)colorTable[index] & 0xffffff);
                return true;
            }

            public override ColorSpace ColorSpace 
            { 
                get { return m_ColorSpace; }
            }
        }

        private bool            _colorTableParsed = false;
        private uint[]          _colorTable;
        public ColorSpace       Base;
        public int                 HiVal;
        public byte[]           Table;

        internal override bool Read(EldeRaDocument doc, IPdfArrayHolder pah)
        {
            // The array has the form [/Indexed base hival lookup], so index 0 holds the name and
            // the operands sit at 1..3.
            if(pah.Value.Count != 4)
                return false;

            {
                Base = pah.GetObject(doc, 1, ColorSpace.Parser.Instance);
            }

            {
                if (!pah.TryGetInt(2, out HiVal, true))
                    return false;
            }

            {
                object o;
                if (!pah.TryGetRealValue(3, out o))
                    return false;

                switch(o)
                {
                    // The lookup table may be given inline as a string or as a stream; any other
                    // object type makes the read fail.
                    case PdfString _:
                        Table = ((PdfString)o).ToArray();
                        break;
                    case PdfStreamObject _:
                        {
                            using (var s = ((PdfStreamObject)o).GetStream())
                            {
                                Table = s.ToArray();
                            }
                        }
                        break;
                    default:
                        return false;
                }
            }

            return true;
        }

        private uint[] BuildColorTable()
        {
            if (Table == null)
                return null;

            var n = Base.ColorComponentCount;
            // Each entry takes n bytes, so HiVal + 1 entries need n * (HiVal + 1) bytes; for a
            // 3-component base with HiVal 255 that is 768. Extra bytes are ignored, and too few
            // leave no table.
            if (n <= 0 || n * (HiVal + 1) > Table.Length)
                    return null;

            var ii = new int[n];

            // Each lookup byte is mapped to 0..1 by dividing by 255.
            var decode = new ColorComponentDecode[n];
            for (int i = 0; i < n; i++)
            {
                decode[i] = new ColorComponentDecode
                {
                    Dmin = 0,
                    Coef = 1f / 255
                };
            }
            var j = 0;
            var table = new uint[HiVal + 1];
            // Bytes are consumed in sequence, so entry i uses bytes n*i through n*i + n - 1 and is
            // decoded fully opaque. A single failed entry discards the whole table.
            for (int i = 0; i <= HiVal; i++)
            {
                for (int k = 0; k < n;k++)
                {
                    ii[k] = Table[j++];
                }

                if (!Base.TryDecodeColor(ii, decode, null, 255, out var color))
                    return null;
                table[i] = color;
            }
            return table;
        }

        internal override ColorBase GetDefaultColor()
        {
            return new Color(this, 0);
        }

        internal override ColorBase ReadColor(IList<object> stack, int stackOffset, IResourceProvider resourceProvider)
        {
            if (stack[stack.Count - stackOffset - 1].TryAsInt(out var index))
            {
                return new Color(this, index);
            }

            return null;
        }

        internal override float[] GetDefaultDecode(int bitsPerComponent)
        {
            // The decode range covers every possible sample value, so with 8 bits a sample maps
            // straight to an index 0..255.
            return new [] { 0f, (1 << bitsPerComponent) - 1 };
        }

        internal override bool TryDecodeColor(float[] colorComponents, uint alpha, out uint color)
        {
            var colorTable = GetColorTable();
            if (colorTable == null)
            {
                EldeRaDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, Strings.ImageDecoder_IndexedColorSpaceHasInvalidData));
                color = 0;
                return false;
            }

            // The component already holds the index; the cast truncates any fraction.
            int colorIndex = (int)colorComponents[0];
            colorIndex = Math.Min(HiVal, Math.Max(0, colorIndex));
            color = alpha << 24 | colorTable[colorIndex] & 0xffffff;
            return true;
        }

        internal override bool TryDecodeColor(int[] colorComponents, ColorComponentDecode[] decode, float[] matte, uint alpha, out uint color)
        {
            var colorTable = GetColorTable();
            if (colorTable == null)
            {
                EldeRaDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, Strings.ImageDecoder_IndexedColorSpaceHasInvalidData));
                color = 0;
                return false;
            }

            // Here the decoded value is rounded to the nearest index instead, so 2.6 selects entry
            // 3.
            int colorIndex = (int)Math.Round(decode[0].Dmin + colorComponents[0] * decode[0].Coef);
            colorIndex = Math.Min(HiVal, Math.Max(0, colorIndex));
            color = alpha << 24 | colorTable[colorIndex] & 0xffffff;
            return true;
        }

        internal uint[] GetColorTable()
        {
            if (!_colorTableParsed)
            {
                // The flag is set before building, so a failed build leaves null cached and is not
                // retried.
                _colorTableParsed = true;
                _colorTable = BuildColorTable();
            }

            return _colorTable;
        }

        internal override int ColorComponentCount
        {
            get { return 1; }
        }

        internal override int OperandCount
        {
            get { return 1; }
        }

        public override bool IsSame(ColorSpace other)
        {
            var c = other as Indexed;
            return c != null && IsSame(Base, c.Base) && HiVal == c.HiVal && GrapeCity.Documents.Common.Util.AreBytesEqual(Table, c.Table);
        }
    }
    #endregion
}
