/*
 * Writes PDF content-stream operators and their operands to a stream, keeping a GraphicsState copy
 * so that state-setting operators equal to the current value are skipped. Each operator is written
 * as its operands followed by its name through EndOperator. The m_NeedDelimiter flag carries
 * token-separation state between calls: it is set after tokens that need a separator before the
 * next one, and cleared after brackets and dictionary markers, which separate themselves. The
 * dictionary and array helpers recurse through WriteObject and AddDictEntryObject to write nested
 * values.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using Patterns = GrapeCity.Documents.Pdf.Graphics.Patterns;
using ColorSpaces = GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using SizeF = System.Drawing.SizeF;
using Color = System.Drawing.Color;
using RectangleF = System.Drawing.RectangleF;

namespace GrapeCity.Documents.Pdf.Writer
{
    internal class PdfContentStreamWriter : PdfStreamWriterBase
    {
        /// <summary>
        /// Mirrors the state the emitted operators have set so far. The setters compare against it
        /// before writing anything, so it must match the real state at the stream's start.
        /// </summary>
        public readonly GraphicsState CurrentGraphicsState = new GraphicsState();

        /// <summary>
        /// needDelimiter lets a writer that appends after earlier content start with a separator
        /// pending. The initial state is copied with AssignFrom, so later changes here never alter
        /// the caller's object.
        /// </summary>
        public PdfContentStreamWriter(GcPdfDocument doc, Stream stream, GraphicsState initialGraphicsState,
            bool needDelimiter = false)
            : base(doc, stream)
        {
            m_NeedDelimiter = needDelimiter;
            if (initialGraphicsState != null)
                CurrentGraphicsState.AssignFrom(initialGraphicsState);
        }

        /// <summary>
        /// Returns null, so this writer supplies no security handler for the bytes it emits.
        /// </summary>
        protected override Security.SecurityHandlerBase EncryptHandler
        {
            get { return null; }
        }

        /// <summary>
        /// Always writes cm, with no check for a repeated matrix. The tracked matrix becomes m ×
        /// CTM, matching how cm concatenates; for example, a translate by (10, 0) applied to a
        /// scale of 2 maps x = 1 to 12.
        /// </summary>
        public void OpModifyCurrentTransformationMatrix(Matrix3x2 m)
        {
            BeginOperator();
            Write(m);
            EndOperator(cs_cm);
            CurrentGraphicsState.Matrix = Matrix3x2.Multiply(m, CurrentGraphicsState.Matrix);
        }

        /// <summary>
        /// Writes q only; CurrentGraphicsState is not changed here.
        /// </summary>
        public void OpSaveGraphicsState()
        {
            BeginOperator();
            EndOperator(cs_q);
        }

        /// <summary>
        /// Writes Q only; the tracked state is not rolled back here.
        /// </summary>
        public void OpRestoreGraphicsState()
        {
            BeginOperator();
            EndOperator(cs_Q);
        }

        public void OpClosePath()
        {
            BeginOperator();
            // Emits the h operator, which closes the current subpath and keeps it for painting.
            EndOperator(cs_h);
        }

        public void OpSetLineWidth(float lineWidth)
        {
            // The value is stored before anything is written, so two calls with 2 write "2 w"
            // once.
            if (CurrentGraphicsState.LineWidth == lineWidth) return;
            CurrentGraphicsState.LineWidth = lineWidth;
            BeginOperator();
            Write(lineWidth);
            EndOperator(cs_w);
        }

        public void OpSetLineDashPattern(float dashPhase, float[] dashPattern)
        {
            // The operator is skipped only when both the phase and the dash array match the
            // tracked values.
            if (CurrentGraphicsState.LineDashPhase == dashPhase &&
                Common.Util.AreListsEqual(CurrentGraphicsState.LineDashPattern, dashPattern)) return;
            CurrentGraphicsState.LineDashPattern = dashPattern;
            CurrentGraphicsState.LineDashPhase = dashPhase;
            BeginOperator();
            BeginArray();
            // A null pattern writes an empty array, giving a "[] phase d" solid line.
            if (dashPattern != null)
            {
                for (int i = 0; i < dashPattern.Length; i++)
                {
                    Write(dashPattern[i]);
                }
            }

            EndArray();
            Write(dashPhase);
            EndOperator(cs_d);
        }

        public void OpSetLineCapStyle(LineCapStyle lineCapStyle)
        {
            if (CurrentGraphicsState.LineCapStyle == lineCapStyle) return;
            CurrentGraphicsState.LineCapStyle = lineCapStyle;
            BeginOperator();
            // Enum values are written as their integer codes.
            Write((int)lineCapStyle);
            EndOperator(cs_J);
        }

        public void OpSetLineJoinStyle(LineJoinStyle lineJoinStyle)
        {
            if (CurrentGraphicsState.LineJoinStyle == lineJoinStyle) return;
            CurrentGraphicsState.LineJoinStyle = lineJoinStyle;
            BeginOperator();
            Write((int)lineJoinStyle);
            EndOperator(cs_j);
        }

        public void OpSetMiterLimit(float miterLimit)
        {
            if (CurrentGraphicsState.MiterLimit == miterLimit) return;
            CurrentGraphicsState.MiterLimit = miterLimit;
            BeginOperator();
            Write(miterLimit);
            EndOperator(cs_M);
        }

        public void OpSetNonstrokeColor(string patternName, Patterns.PatternBase pattern,
            ResourceDictionary resourceDictionary)
        {
            // Only the pattern name is compared, so a different pattern object under the same name
            // leaves the state unchanged and writes nothing.
            if (CurrentGraphicsState.NonstrokeColor is ColorSpaces.Pattern.Color c)
            {
                if (c.PatternName == patternName)
                    return;
            }

            CurrentGraphicsState.NonstrokeColor =
                new ColorSpaces.Pattern.Color(patternName, pattern);
            // The color object writes its own operators; stroke false selects the nonstroking ones.
            CurrentGraphicsState.NonstrokeColor.Write(this, resourceDictionary, stroke: false);
        }

        public void OpSetNonstrokeColor(string patternName, Patterns.PatternBase pattern, Color underlying,
            ResourceDictionary resourceDictionary)
        {
            if (CurrentGraphicsState.NonstrokeColor is ColorSpaces.UncoloredPattern.Color c)
            {
                // Skips only when both the pattern name and the underlying color match the tracked
                // ones.
                if (c.PatternName == patternName && ColorSpaces.ColorSpace.ColorBase.AreEquals(c.Underlying, underlying))
                    return;
            }

            // An uncolored pattern is painted with the given RGB color as its tint, in the
            // DeviceRGB uncolored-pattern color space.
            CurrentGraphicsState.NonstrokeColor = new ColorSpaces.UncoloredPattern.Color(ColorSpaces.ColorSpace.DeviceRGBUncoloredPattern,
                patternName, pattern,
                new ColorSpaces.DeviceRGB.Color(underlying));
            CurrentGraphicsState.NonstrokeColor.Write(this, resourceDictionary, stroke: false);
        }

        public void OpSetTextFontAndSize(Font font, float fontSize, ResourceDictionary resourceDictionary)
        {
            // The resource name is looked up only when the font or size changes. The "F" argument
            // is passed as the prefix for that name.
            if (CurrentGraphicsState.Font == font && CurrentGraphicsState.FontSize == fontSize) return;
            CurrentGraphicsState.Font = font;
            CurrentGraphicsState.FontName = resourceDictionary.GetFontResourceName(font, "F");
            CurrentGraphicsState.FontSize = fontSize;
            BeginOperator();
            WriteName(CurrentGraphicsState.FontName);
            Write(fontSize);
            EndOperator(cs_Tf);
        }

        public void OpSetTextRenderingMode(TextRenderingMode textRenderingMode)
        {
            if (CurrentGraphicsState.TextRenderingMode == textRenderingMode) return;
            CurrentGraphicsState.TextRenderingMode = textRenderingMode;
            BeginOperator();
            Write((int)textRenderingMode);
            EndOperator(cs_Tr);
        }

        public void OpSetTextHorizontalScaling(float scale)
        {
            if (CurrentGraphicsState.TextHorizontalScaling == scale) return;
            CurrentGraphicsState.TextHorizontalScaling = scale;
            BeginOperator();
            Write(scale);
            EndOperator(cs_Tz);
        }

        public void WriteString(byte[] value, int length)
        {
            // value.Length sizes the buffer, but only the first length bytes are encoded. m_Buf
            // only grows and is reused across calls.
            WriteDelim();
            // Each source byte can expand to at most four output bytes when escaped, so the buffer
            // is sized to four times the array length plus two bytes for the parentheses.
            if (m_Buf.Length < value.Length * 4 + 2)
            {
                m_Buf = new byte[value.Length * 4 + 2];
            }

            int i = 0;
            m_Buf[i++] = (byte)'(';
            for (int k = 0; k < length; k++)
            {
                // Each byte is widened to a char without any text decoding, so EncodeChar sees the
                // raw byte values.
                EncodeChar((char)value[k], m_Buf, ref i);
            }

            m_Buf[i++] = (byte)')';
            m_Stream.Write(m_Buf, 0, i);
            // A closing parenthesis ends the token, but the flag is still set, so the next token
            // is written after a separator.
            m_NeedDelimiter = true;
        }

        public void WriteContentFragment(byte[] def)
        {
            // A null or empty fragment writes nothing and leaves the delimiter state unchanged.
            if (def == null || def.Length == 0)
                return;
            WriteDelim();
            Write(def);
            m_NeedDelimiter = true;
        }

        public void WriteContentFragment(Stream stream, bool seekToBegin = true)
        {
            if (stream == null)
                return;
            // With seekToBegin false, copying starts at the stream's current position. The stream
            // must be seekable either way, because of the seek to the end below.
            if (seekToBegin)
                stream.Seek(0, SeekOrigin.Begin);
            int b = stream.ReadByte();
            if (b < 0)
                return;
            // Bytes up to 32 (space and control characters) already separate tokens, so a
            // separator is written only before a fragment starting with a printable byte.
            if (b > 32)
                WriteDelim();
            m_Stream.WriteByte((byte)b);
            Common.Util.CopyStream(stream, m_Stream, false);
            // The last byte decides whether the next token needs a separator. A fragment ending in
            // "\n" (10) needs none, while one ending in "Q" does.
            stream.Seek(-1, SeekOrigin.End);
            m_NeedDelimiter = stream.ReadByte() > 32;
        }

        /// <summary>
        /// Writes nothing; the operands follow directly, and EndOperator writes the operator name.
        /// </summary>
        public void BeginOperator() { }

        public void EndOperator(byte[] operatorName)
        {
            // The separator keeps the operator name apart from its last operand.
            WriteDelim();
            Write(operatorName);
            m_NeedDelimiter = true;
        }

        public void BeginArray()
        {
            WriteByte((byte)'[');
            // A token written right after "[" needs no separator.
            m_NeedDelimiter = false;
        }

        public void EndArray()
        {
            WriteByte((byte)']');
            m_NeedDelimiter = false;
        }

        public void BeginDict()
        {
            Write(cs_BeginDict);
            m_NeedDelimiter = false;
        }

        public void EndDict()
        {
            Write(cs_EndDict);
            m_NeedDelimiter = false;
        }

        /// <summary>
        /// Writes "/key &lt;&lt;" to open a nested dictionary as the value of a key.
        /// </summary>
        public void BeginDictEntry(string propName)
        {
            WriteNameInt(propName);
            WriteByte((byte)' ');
            Write(cs_BeginDict);
            m_NeedDelimiter = false;
        }

        public void EndDictEntry()
        {
            Write(cs_EndDict);
            m_NeedDelimiter = false;
        }

        /// <summary>
        /// These overloads write a "/key value" pair without changing the flag themselves. Repeated
        /// entries rely on the Write calls for separation.
        /// </summary>
        public void AddDictEntry(string key, float value)
        {
            WriteNameInt(key);
            WriteByte((byte)' ');
            Write(value);
        }

        public void AddDictEntry(string key, double value)
        {
            WriteNameInt(key);
            WriteByte((byte)' ');
            Write(value);
        }


        public void AddDictEntry(string key, int value)
        {
            WriteNameInt(key);
            WriteByte((byte)' ');
            Write(value);
        }

        public void AddDictEntryName(string key, string value)
        {
            // For a null or empty value, the whole entry is dropped, key included.
            if (String.IsNullOrEmpty(value))
                return;
            WriteNameInt(key);
            WriteByte((byte)' ');
            WriteNameInt(value);
        }

        public void AddDictEntry(string key, bool value)
        {
            WriteNameInt(key);
            WriteByte((byte)' ');
            Write(value);
        }

        public void AddDictEntryNull(string key)
        {
            WriteNameInt(key);
            WriteByte((byte)' ');
            Write(cs_null);
        }

        /// <summary>
        /// The value is written as a PDF string literal rather than as a name.
        /// </summary>
        public void AddDictEntryString(string key, System.Collections.Generic.IList<byte> value)
        {
            WriteNameInt(key);
            WriteByte((byte)' ');
            WriteString(value);
        }

        public void AddDictEntry(string key, RectangleF value)
        {
            WriteNameInt(key);
            WriteByte((byte)' ');
            Write(value);
        }

        /// <summary>
        /// Strings become PDF names, not string literals. PdfString is tested before the IList
        /// branch, so a PdfString never reaches the array case. Example: a list holding 1, "A" and
        /// 2.5f is written as the array [1 /A 2.5].
        /// </summary>
        public void WriteObject(object v)
        {
            if (v is float f)
            {
                Write(f);
            }
            else if (v is int i)
            {
                Write(i);
            }
            else if (v is string s)
            {
                WriteName(s);
            }
            else if (v is bool b)
            {
                Write(b);
            }
            else if (v is PdfNull)
            {
                WriteNull();
            }
            else if (v is PdfString ps)
            {
                WriteString((System.Collections.Generic.IList<byte>)ps);
            }
            else if (v is System.Collections.IList l)
            {
                BeginArray();
                WriteList(l);
                EndArray();
            }
            else if (v is System.Collections.Generic.IDictionary<string, object> dict)
            {
                BeginDict();
                AddDictEntries(dict);
                EndDict();
            }
            else if (v is RectangleF rect)
            {
                Write(rect);
            }
            else if (Common.Util.TryAsNumber(v, out var d))
                Write(d);
            else
                throw new InvalidOperationException();
        }

        public void WriteList(System.Collections.IList values)
        {
            // A null list writes no elements; callers still write the brackets, so it yields "[]".
            if (values != null)
            {
                foreach (var v in values)
                {
                    WriteObject(v);
                }
            }
        }

        public void BeginArrayEntry(string propName)
        {
            WriteNameInt(propName);
            WriteByte((byte)' ');
            WriteByte((byte)'[');
            m_NeedDelimiter = false;
        }

        public void EndArrayEntry()
        {
            WriteByte((byte)']');
            m_NeedDelimiter = false;
        }

        /// <summary>
        /// Uses the same type dispatch and order as WriteObject, but writes a "/key value" pair
        /// instead of a bare value. Nested lists and dictionaries recurse through WriteList and
        /// AddDictEntries.
        /// </summary>
        public void AddDictEntryObject(string key, object v)
        {
            if (v is float f)
            {
                AddDictEntry(key, f);
            }
            else if (v is int i)
            {
                AddDictEntry(key, i);
            }
            else if (v is string s)
            {
                // A null or empty string drops the entry entirely.
                AddDictEntryName(key, s);
            }
            else if (v is bool b)
            {
                AddDictEntry(key, b);
            }
            else if (v is PdfNull)
            {
                AddDictEntryNull(key);
            }
            else if (v is PdfString ps)
            {
                AddDictEntryString(key, ps);
            }
            else if (v is System.Collections.IList l)
            {
                BeginArrayEntry(key);
                WriteList(l);
                EndArrayEntry();
            }
            else if (v is System.Collections.Generic.IDictionary<string, object> dict)
            {
                BeginDictEntry(key);
                AddDictEntries(dict);
                EndDictEntry();
            }
            else if (v is RectangleF rect)
            {
                AddDictEntry(key, rect);
            }
            else if (Common.Util.TryAsNumber(v, out var d))
                AddDictEntry(key, d);
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Entries are written in the dictionary's enumeration order. Any key listed in propsToSkip
        /// is left out, so AddDictEntries(d, "Type") writes everything in d except Type.
        /// </summary>
        public void AddDictEntries(System.Collections.Generic.IDictionary<string, object> values,
            params string[] propsToSkip)
        {
            if (values != null && values.Count > 0)
            {
                foreach (var kvp in values)
                {
                    if (propsToSkip == null || !propsToSkip.Contains(kvp.Key))
                        AddDictEntryObject(kvp.Key, kvp.Value);
                }
            }
        }
    }
}
