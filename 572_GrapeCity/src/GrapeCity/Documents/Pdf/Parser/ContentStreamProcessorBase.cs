/*
 * Dispatches the operators of a PDF content stream to overridable handler methods. A static table
 * maps each operator token to a delegate. The delegate checks and pops that operator's operands
 * from the enumerator's operand list and calls the matching virtual Op method, whose default does
 * nothing. Enumerate drives the loop: it advances the shared IContentStreamEnumerator, looks up
 * the current operator in the table and runs its delegate, and it stops when a delegate returns
 * false. The error-handling mode given to the constructor decides whether failures throw wrapped
 * exceptions, end processing, or are skipped, and a parser log, when present, records each
 * operator and failure.
 */
namespace GrapeCity.Documents.Pdf.Parser
{
    using GrapeCity.Documents.Pdf.Graphics.Colors;
    using GrapeCity.Documents.Pdf.Localization;
    using GrapeCity.Documents.Pdf.Log;
    using GrapeCity.Documents.Pdf.Spec;
    using GrapeCity.Documents.Pdf.Util;
    using System;
    using System.Collections.Generic;
    using System.Numerics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A subclass overrides only the Op methods it needs and calls Enumerate to walk the stream;
    /// all operand parsing and error routing happens here, before any override runs.
    /// </summary>
    internal abstract class ContentStreamProcessorBase
    {
        /// <summary>
        /// Shared by every instance and filled once in the static constructor. Keys are exact,
        /// case-sensitive operator tokens, so "f" and "F" are separate entries even though they
        /// reach the same handler. Operators missing from the table are skipped by Enumerate.
        /// </summary>
        private protected static readonly Dictionary<string, OperatorDelegate> Operators;

        /// <summary>
        /// Source of the current operator and its operand list; handlers pop from the end of this
        /// list, so it changes while each operator runs.
        /// </summary>
        protected IContentStreamEnumerator m_Enumerator;
        /// <summary>
        /// Chooses between throwing and logging-then-returning-false in the check helpers, and
        /// between stopping, rethrowing and continuing in Enumerate.
        /// </summary>
        protected ContentStreamErrorHandlingMode m_ErrorHandlingMode;

        /// <summary>
        /// Each delegate follows one pattern: verify a minimum operand count, pop operands from
        /// last to first, then call the Op method. A false return from any delegate ends
        /// Enumerate's loop. Because operands come off the end of the list, two-value operators pop
        /// y before x, which puts them back in stream order for the call.
        /// </summary>
        static ContentStreamProcessorBase()
        {
            Operators = new Dictionary<string, OperatorDelegate>();

            // Operators that take no operands call their handler unconditionally and always return
            // true.
            Operators.Add("q", p => { p.OpSaveGraphicsState(); return true; });
            Operators.Add("Q", p => { p.OpRestoreGraphicsState(); return true; });
            // Example: "1 0 0 1 50 100 cm" pops 100 first and builds a Matrix3x2 with M31 = 50 and
            // M32 = 100, a translation by (50, 100).
            Operators.Add("cm", p => {
                // The count is a minimum. With seven operands the six topmost are used and the
                // first one stays in the list.
                if (!p.CheckOperandCount(6))
                    return false;
                Matrix3x2 m;
                if (p.TryPopMatrix(out m))
                {
                    p.OpModifyCurrentTransformationMatrix(m);
                    return true;
                }
                // CheckInvalidOperands never returns true, so a failed pop ends enumeration unless
                // it throws instead.
                return p.CheckInvalidOperands();
            });
            // Single-number operators (w, M, i, Tc, Tw, Tz, TL, Ts) share this shape; any operand
            // TryAsFloat cannot convert fails the operator.
            Operators.Add("w", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                float v;
                if (p.TryPopFloat(out v))
                {
                    p.OpSetLineWidth(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Cap and join styles are popped as ints, so an operand that TryAsInt rejects fails
            // the operator.
            Operators.Add("J", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                int v;
                if (p.TryPopInt(out v))
                {
                    p.OpSetLineCapStyle(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("j", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                int v;
                if (p.TryPopInt(out v))
                {
                    p.OpSetLineJoinStyle(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("M", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                float v;
                if (p.TryPopFloat(out v))
                {
                    p.OpSetMiterLimit(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Stream order is "[3 2] 0 d", so the phase is popped before the array. The operator
            // fails if TryPopFloatArray cannot convert the pattern.
            Operators.Add("d", p => {
                if (!p.CheckOperandCount(2))
                    return false;
                float dashPhase;
                float[] dashPattern;
                if (p.TryPopFloat(out dashPhase) && p.TryPopFloatArray(out dashPattern))
                {
                    p.OpSetLineDashPattern(dashPhase, dashPattern);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Unlike most operators, an unparseable intent is logged as critical but the delegate
            // still returns true. Enumeration continues, and OpSetColorRenderingIntent is not
            // called.
            Operators.Add("ri", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                RenderingIntent i;
                if (p.TryPopEnum<RenderingIntent>(out i))
                {
                    p.OpSetColorRenderingIntent(i);
                    return true;
                }
                EldeRaDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Critical, Strings.Parser_InvalidOperands));
                return true;
            });
            Operators.Add("i", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                float v;
                if (p.TryPopFloat(out v))
                {
                    p.OpSetFlatnessTolerance(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Only the resource name is passed; looking up the graphics state dictionary is left
            // to the override.
            Operators.Add("gs", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                string dictName;
                if (p.TryPopName(out dictName))
                {
                    p.OpSetGraphicsStateParams(dictName);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Pop order is y then x: "10 20 m" yields x = 10, y = 20.
            Operators.Add("m", p => {
                if (!p.CheckOperandCount(2))
                    return false;
                float x, y;
                if (p.TryPopFloat(out y) && p.TryPopFloat(out x))
                {
                    p.OpBeginSubPath(x, y);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("l", p => {
                if (!p.CheckOperandCount(2))
                    return false;
                float x, y;
                if (p.TryPopFloat(out y) && p.TryPopFloat(out x))
                {
                    p.OpAppendLine(x, y);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Six operands are popped in reverse. "10 20 30 40 50 60 c" gives (x1, y1) = (10, 20),
            // (x2, y2) = (30, 40) and (x3, y3) = (50, 60).
            Operators.Add("c", p => {
                if (!p.CheckOperandCount(6))
                    return false;
                float x1, y1, x2, y2, x3, y3;
                if (p.TryPopFloat(out y3) && p.TryPopFloat(out x3) &&
                    p.TryPopFloat(out y2) && p.TryPopFloat(out x2) &&
                    p.TryPopFloat(out y1) && p.TryPopFloat(out x1))
                {
                    p.OpAppendBezier1(x1, y1, x2, y2, x3, y3);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Only four operands: the handler receives the second control point and the end point,
            // because the first control point is not among the operands.
            Operators.Add("v", p => {
                if (!p.CheckOperandCount(4))
                    return false;
                float x2, y2, x3, y3;
                if (p.TryPopFloat(out y3) && p.TryPopFloat(out x3) &&
                    p.TryPopFloat(out y2) && p.TryPopFloat(out x2))
                {
                    p.OpAppendBezier2(x2, y2, x3, y3);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Receives the first control point and the end point; no second control point is among
            // the operands.
            Operators.Add("y", p => {
                if (!p.CheckOperandCount(4))
                    return false;
                float x1, y1, x3, y3;
                if (p.TryPopFloat(out y3) && p.TryPopFloat(out x3) &&
                    p.TryPopFloat(out y1) && p.TryPopFloat(out x1))
                {
                    p.OpAppendBezier3(x1, y1, x3, y3);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("h", p => {
                p.OpCloseSubPath();
                return true;
            });
            // "0 0 100 50 re" pops height 50 first, then width 100, then y and x.
            Operators.Add("re", p => {
                if (!p.CheckOperandCount(4))
                    return false;
                float x, y, width, height;
                if (p.TryPopFloat(out height) && p.TryPopFloat(out width) &&
                    p.TryPopFloat(out y) && p.TryPopFloat(out x))
                {
                    p.OpAppendRectangle(x, y, width, height);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("S", p => {
                p.OpStrokePath();
                return true;
            });
            Operators.Add("s", p => {
                p.OpCloseStrokePath();
                return true;
            });
            Operators.Add("f", p => {
                p.OpFillNonZeroWindingPath();
                return true;
            });
            // Maps to the same handler as "f", so subclasses cannot tell the two tokens apart.
            Operators.Add("F", p => {
                p.OpFillNonZeroWindingPath();
                return true;
            });
            Operators.Add("f*", p => {
                p.OpFillEvenOddPath();
                return true;
            });
            Operators.Add("B", p => {
                p.OpFillStrokeNonZeroWindingPath();
                return true;
            });
            Operators.Add("B*", p => {
                p.OpFillStrokeEvenOddPath();
                return true;
            });
            Operators.Add("b", p => {
                p.OpCloseFillStrokeNonZeroWindingPath();
                return true;
            });
            Operators.Add("b*", p => {
                p.OpCloseFillStrokeEvenOddPath();
                return true;
            });
            // The n operator is routed to OpClosePath; no painting handler is called for it.
            Operators.Add("n", p => {
                p.OpClosePath();
                return true;
            });
            Operators.Add("W", p => {
                p.OpSetClippingPathNonZeroWinding();
                return true;
            });
            Operators.Add("W*", p => {
                p.OpSetClippingPathEvenOdd();
                return true;
            });
            Operators.Add("BT", p => {
                p.OpBeginText();
                return true;
            });
            Operators.Add("ET", p => {
                p.OpEndText();
                return true;
            });
            Operators.Add("Tc", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                float v;
                if (p.TryPopFloat(out v))
                {
                    p.OpSetCharacterSpacing(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("Tw", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                float v;
                if (p.TryPopFloat(out v))
                {
                    p.OpSetWordSpacing(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("Tz", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                float v;
                if (p.TryPopFloat(out v))
                {
                    p.OpSetTextHorizontalScaling(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("TL", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                float v;
                if (p.TryPopFloat(out v))
                {
                    p.OpSetTextLeading(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // There is no CheckOperandCount here. The size is popped first, then the name, and a
            // failure only logs a warning. OpSetTextFontAndSize is called regardless, so it may
            // receive a null name and a size of 0, which are the defaults the pop helpers set on
            // failure. An operand of the wrong type is still removed from the list.
            Operators.Add("Tf", p => {
                var fontSizeOk = p.TryPopFloat(out var fontSize);
                var fontNameOk = p.TryPopName(out var fontName);
                if (!fontSizeOk || !fontNameOk)
                {
                    EldeRaDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, "Invalid arguments specified for [Tf] operator."));
                }
                p.OpSetTextFontAndSize(fontName, fontSize);
                return true;
            });
            Operators.Add("Tr", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                int v;
                if (p.TryPopInt(out v))
                {
                    p.OpSetTextRenderingMode(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("Ts", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                float v;
                if (p.TryPopFloat(out v))
                {
                    p.OpSetTextRise(v);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Pops ty before tx, as with the other coordinate pairs.
            Operators.Add("Td", p => {
                if (!p.CheckOperandCount(2))
                    return false;
                float tx, ty;
                if (p.TryPopFloat(out ty) && p.TryPopFloat(out tx))
                {
                    p.OpMoveToNextLine(tx, ty);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("TD", p => {
                if (!p.CheckOperandCount(2))
                    return false;
                float tx, ty;
                if (p.TryPopFloat(out ty) && p.TryPopFloat(out tx))
                {
                    p.OpMoveToNextLineUpdateLeading(tx, ty);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Uses the same six-operand matrix layout as cm, but the result goes to
            // OpSetTextMatrix.
            Operators.Add("Tm", p => {
                if (!p.CheckOperandCount(6))
                    return false;
                Matrix3x2 m;
                if (p.TryPopMatrix(out m))
                {
                    p.OpSetTextMatrix(m);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // T* reaches the parameterless OpMoveToNextLine overload, not the two-argument one
            // used by Td.
            Operators.Add("T*", p => {
                p.OpMoveToNextLine();
                return true;
            });
            Operators.Add("Tj", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                PdfString str;
                if (p.TryPopString(out str))
                {
                    p.OpShowText(str);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("'", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                PdfString str;
                if (p.TryPopString(out str))
                {
                    p.OpShowText1(str);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Stream order is aw ac string, so the string is popped first. The local named aw
            // therefore holds the operand just before the string, and ac holds the one before
            // that. The call passes them crossed so that OpShowText2 receives them in stream
            // order: "1 2 (x) \"" reaches the override with aw = 1 and ac = 2.
            Operators.Add("\"", p => {
                if (!p.CheckOperandCount(3))
                    return false;
                PdfString str;
                float aw, ac;
                if (p.TryPopString(out str) && p.TryPopFloat(out aw) && p.TryPopFloat(out ac))
                {
                    p.OpShowText2(ac, aw, str);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // The whole array is handed over unconverted; interpreting its strings and numeric
            // adjustments is left to the override.
            Operators.Add("TJ", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                IPdfArrayHolder str;
                if (p.TryPopArray(out str))
                {
                    p.OpShowTextGlyphPositioning(str);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Only the color space name is popped; resolving it is left to the override.
            Operators.Add("CS", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                string name;
                if (p.TryPopName(out name))
                {
                    p.OpSetColorSpaceStroking(name);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("cs", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                string name;
                if (p.TryPopName(out name))
                {
                    p.OpSetColorSpaceNonStroking(name);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // The color operators pop nothing here and return the override's result directly. Each
            // override must pop its own operands, whose count depends on the color space, and can
            // return false to stop enumeration.
            Operators.Add("SC", p => {
                return p.OpSetColor1Stroking();
            });
            Operators.Add("SCN", p => {
                return p.OpSetColor2Stroking();
            });
            Operators.Add("sc", p => {
                return p.OpSetColor1NonStroking();
            });
            Operators.Add("scn", p => {
                return p.OpSetColor2NonStroking();
            });
            Operators.Add("G", p => {
                return p.OpSetColorGrayStroking();
            });
            Operators.Add("g", p => {
                return p.OpSetColorGrayNonStroking();
            });
            Operators.Add("RG", p => {
                return p.OpSetColorRGBStroking();
            });
            Operators.Add("rg", p => {
                return p.OpSetColorRGBNonStroking();
            });
            Operators.Add("K", p => {
                return p.OpSetColorCMYKStroking();
            });
            Operators.Add("k", p => {
                return p.OpSetColorCMYKNonStroking();
            });
            // Pops wy then wx.
            Operators.Add("d0", p => {
                if (!p.CheckOperandCount(2))
                    return false;
                float wx, wy;
                if (p.TryPopFloat(out wy) && p.TryPopFloat(out wx))
                {
                    p.OpType3SetWidth(wx, wy);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // The bounding box corners are popped before the width, matching stream order wx wy
            // llx lly urx ury.
            Operators.Add("d1", p => {
                if (!p.CheckOperandCount(6))
                    return false;
                float wx, wy, llx, lly, urx, ury;
                if (p.TryPopFloat(out ury) && p.TryPopFloat(out urx) &&
                    p.TryPopFloat(out lly) && p.TryPopFloat(out llx) &&
                    p.TryPopFloat(out wy) && p.TryPopFloat(out wx))
                {
                    p.OpType3SetWidthAndBoundingBox(wx, wy, llx, lly, urx, ury);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("sh", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                string name;
                if (p.TryPopName(out name))
                {
                    p.OpDrawShading(name);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Reaching BI or ID throws. Enumerate's general catch then stops, rethrows as
            // PdfOperatorException, or skips to the next operator depending on the mode.
            Operators.Add("BI", p => {
                throw new InvalidOperationException();
            });
            Operators.Add("ID", p => {
                throw new InvalidOperationException();
            });
            // When the enumerator is not parsing inline images, the operator is accepted without
            // touching the operands. Otherwise the popped value must be a PdfInlineImage or null,
            // and null counts as success.
            Operators.Add("EI", p => {
                if (!p.m_Enumerator.ParseInlineImages)
                    return true;
                if (!p.CheckOperandCount(1))
                    return false;
                GrapeCity.Documents.Pdf.Graphics.Images.PdfInlineImage img;
                if (p.TryPopImage(out img))
                {
                    p.OpEndInlineImage(img);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Only the XObject resource name is passed; resolving and drawing it is left to the
            // override.
            Operators.Add("Do", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                string name;
                if (p.TryPopName(out name))
                {
                    p.OpDoXObject(name);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // The tag is popped as a name and passed as OpMarkedContentPoint's role.
            Operators.Add("MP", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                string args;
                if (p.TryPopName(out args))
                {
                    p.OpMarkedContentPoint(args);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // The property list, either an inline dictionary or a resource name, is popped before
            // the tag. dict is filled when the operand is a dictionary, and name when it is a
            // name.
            Operators.Add("DP", p => {
                if (!p.CheckOperandCount(2))
                    return false;
                string role, name;
                IPdfDictHolder dict;
                if (p.TryPopPropertyList(out dict, out name) && p.TryPopName(out role))
                {
                    p.OpMarkedContentPoint2(role, dict, name);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            Operators.Add("BMC", p => {
                if (!p.CheckOperandCount(1))
                    return false;
                string role;
                if (p.TryPopName(out role))
                {
                    p.OpBeginMarkedContent(role);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // Same pop order as DP: property list first, tag second.
            Operators.Add("BDC", p => {
                if (!p.CheckOperandCount(2))
                    return false;
                string role, name;
                IPdfDictHolder dict;
                if (p.TryPopPropertyList(out dict, out name) && p.TryPopName(out role))
                {
                    p.OpBeginMarkedContent2(role, dict, name);
                    return true;
                }
                return p.CheckInvalidOperands();
            });
            // No balancing against BMC or BDC is done here; any nesting checks are left to the
            // overrides.
            Operators.Add("EMC", p => {
                p.OpEndMarkedContent();
                return true;
            });
            Operators.Add("BX", p => {
                p.OpBeginCompatibilitySection();
                return true;
            });
            Operators.Add("EX", p => {
                p.OpEndCompatibilitySection();
                return true;
            });
        }

        /// <summary>
        /// Returning false ends Enumerate's loop; returning true moves on to the next operator.
        /// </summary>
        protected delegate bool OperatorDelegate(ContentStreamProcessorBase processor);

        /// <summary>
        /// Only stores its arguments; no operators are processed until a subclass calls Enumerate.
        /// </summary>
        public ContentStreamProcessorBase(IContentStreamEnumerator enumerator, ContentStreamErrorHandlingMode errorHandlingMode)
        {
            m_Enumerator = enumerator;
            m_ErrorHandlingMode = errorHandlingMode;
        }

        /// <summary>
        /// Returns true when at least minOperandCount operands are present, and pops nothing.
        /// Otherwise, outside ThrowException mode, it logs a critical entry with the expected and
        /// actual counts and returns false, which ends enumeration. In ThrowException mode it
        /// throws PdfContentStreamProcessorException. Example: "10 m" has one operand against a
        /// minimum of 2 and fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected bool CheckOperandCount(int minOperandCount)
        {
            if (m_Enumerator.Operands.Count >= minOperandCount)
                return true;
            if (m_ErrorHandlingMode != ContentStreamErrorHandlingMode.ThrowException)
            {
                EldeRaDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Critical,
                    string.Format(Strings.Parser_InvalidOperandCount, minOperandCount, m_Enumerator.Operands.Count)));
                return false;
            }
            throw new PdfContentStreamProcessorException(
                string.Format(Strings.Parser_InvalidOperandCount, minOperandCount, m_Enumerator.Operands.Count));
        }

        /// <summary>
        /// Called after a pop has failed, and never returns true. It logs a critical entry and
        /// returns false, or throws in ThrowException mode. Operands already popped are not
        /// restored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected bool CheckInvalidOperands()
        {
            if (m_ErrorHandlingMode != ContentStreamErrorHandlingMode.ThrowException)
            {
                EldeRaDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Critical, Strings.Parser_InvalidOperands));
                return false;
            }
            throw new PdfContentStreamProcessorException(Strings.Parser_InvalidOperands);
        }

        /// <summary>
        /// Runs until the enumerator reports the end, a delegate returns false, or the error mode
        /// stops or throws. The log check is made once and picks one of two loops with the same
        /// control flow. Only the second loop records each operator, warns about unknown operators
        /// and logs caught exceptions.
        /// </summary>
        protected void Enumerate()
        {
            // This loop only ever returns or throws, so the logging loop below is reached only
            // when a parser log exists.
            if (EldeRaDocument.ParserLog == null)
            {
                for (int opIndex = 0;;opIndex++)
                {
                    try
                    {
                        if (!m_Enumerator.Next())
                            return;
                    }
                    catch (Exception ex)
                    {
                        // A failure inside the enumerator is never skipped. It is rethrown wrapped
                        // in ThrowException mode and otherwise ends processing silently.
                        if (m_ErrorHandlingMode == ContentStreamErrorHandlingMode.ThrowException)
                            throw new PdfContentStreamProcessorException(Strings.Parser_ContentStreamEnumerateError, ex);
                        else
                            return;
                    }

                    // Captured before the handler pops anything, so OperatorInfo reports the
                    // operand count the operator arrived with.
                    var opCountInStack = m_Enumerator.Operands.Count;
                    try
                    {
                        // Unknown operators are ignored silently on this path.
                        if (Operators.TryGetValue(m_Enumerator.Operator, out var op))
                        {
                            if (!op(this))
                                return;
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        // COM exceptions are wrapped and rethrown in every error-handling mode.
                        throw new PdfOperatorException(new OperatorInfo(m_Enumerator.Operator, opIndex, opCountInStack), ex);
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions end processing in Stop mode and are wrapped in
                        // ThrowException mode. In any other mode they are swallowed, and the loop
                        // moves to the next operator.
                        if (m_ErrorHandlingMode == ContentStreamErrorHandlingMode.Stop)
                            return;
                        else if (m_ErrorHandlingMode == ContentStreamErrorHandlingMode.ThrowException)
                            throw new PdfOperatorException(new OperatorInfo(m_Enumerator.Operator, opIndex, opCountInStack), ex);
                    }
                }
            }
            
            //if logging is on
            for (int opIndex = 0; ; opIndex++)
            {
                try
                {
                    if (!m_Enumerator.Next())
                        break;
                }
                catch (Exception ex)
                {
                    // The enumeration failure is logged before the mode decides between rethrowing
                    // and stopping.
                    EldeRaDocument.ParserLog.AddItem(new LogEntryContentStreamEnumerateException(ex));
                    if (m_ErrorHandlingMode == ContentStreamErrorHandlingMode.ThrowException)
                        throw new PdfContentStreamProcessorException(Strings.Parser_ContentStreamEnumerateError, ex);
                    else
                        break;
                }

                var opCountInStack = m_Enumerator.Operands.Count;
                // Opens a log operation for this operator. The finally block closes it on every
                // exit, including break and throw, so begin and end calls stay paired.
                EldeRaDocument.ParserLog.BeginOperation(new OperationProcessOperator(m_Enumerator.Operator, opIndex, m_Enumerator.Operands.Count));
                try
                {
                    // Unlike the unlogged loop, an unknown operator adds a warning before the loop
                    // moves on.
                    if (Operators.TryGetValue(m_Enumerator.Operator, out var op))
                    {
                        if (!op(this))
                            break;
                    }
                    else
                        EldeRaDocument.ParserLog.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, Strings.Parser_UnknownOperator));
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw new PdfOperatorException(new OperatorInfo(m_Enumerator.Operator, opIndex, opCountInStack), ex);
                }
                catch (Exception ex)
                {
                    var info = new OperatorInfo(m_Enumerator.Operator, opIndex, opCountInStack);
                    // The exception is logged as critical in every mode before the mode is
                    // applied.
                    EldeRaDocument.ParserLog.AddItem(new LogEntryOperatorException(LogEntrySeverity.Critical, info, ex));

                    if (m_ErrorHandlingMode == ContentStreamErrorHandlingMode.Stop)
                        break;
                    else if (m_ErrorHandlingMode == ContentStreamErrorHandlingMode.ThrowException)
                        throw new PdfOperatorException(info, ex);
                }
                finally
                {
                    EldeRaDocument.ParserLog.EndOperation();
                }
            }
        }

        /// <summary>
        /// Treats the operand list as a stack: it takes and removes the last element, which is the
        /// operand written just before the operator. On an empty list it logs a warning, sets v to
        /// null and returns false.
        /// </summary>
        protected bool TryPop(out object v)
        {
            IList<object> s = m_Enumerator.Operands;
            if (s.Count <= 0)
            {
                v = null;
                EldeRaDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, Strings.Parser_InvalidOperandCount2));
                return false;
            }
            v = s[s.Count - 1];
            s.RemoveAt(s.Count - 1);
            return true;
        }

        /// <summary>
        /// The operand is removed before conversion. A wrongly typed operand is therefore consumed
        /// even though false is returned, v stays 0, and the value is logged with float as the
        /// expected type.
        /// </summary>
        protected bool TryPopFloat(out float v)
        {
            v = 0;
            object o;
            if (!TryPop(out o))
                return false;
            if (o.TryAsFloat(out v))
                return true;
            EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(o, typeof(float)));
            return false;
        }

        /// <summary>
        /// Same contract as TryPopFloat but with TryAsInt; v is 0 on failure.
        /// </summary>
        protected bool TryPopInt(out int v)
        {
            v = 0;
            object o;
            if (!TryPop(out o))
                return false;
            if (o.TryAsInt(out v))
                return true;
            EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(o, typeof(int)));
            return false;
        }

        /// <summary>
        /// Pops six numbers from last to first, so stream order a b c d e f maps to M11, M12, M21,
        /// M22, M31, M32. On any failure v stays the identity matrix, but operands already popped
        /// remain removed.
        /// </summary>
        protected bool TryPopMatrix(out Matrix3x2 v)
        {
            v = Matrix3x2.Identity;
            float m00, m01, m10, m11, m20, m21;
            if (TryPopFloat(out m21) && TryPopFloat(out m20) &&
                TryPopFloat(out m11) && TryPopFloat(out m10) &&
                TryPopFloat(out m01) && TryPopFloat(out m00))
            {
                v = new Matrix3x2(m00, m01, m10, m11, m20, m21);
                return true;
            }
            return false;
        }

        /// <summary>
        /// v is null on failure; only operands that TryAsName accepts succeed, and rejected ones
        /// are still consumed.
        /// </summary>
        protected bool TryPopName(out string v)
        {
            v = null;
            object o;
            if (!TryPop(out o))
                return false;
            if (o.TryAsName(out v))
                return true;
            EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(o, typeof(string)));
            return false;
        }

        /// <summary>
        /// v is null on failure, and a non-array operand is logged and consumed.
        /// </summary>
        protected bool TryPopArray(out IPdfArrayHolder v)
        {
            v = null;
            object o;
            if (!TryPop(out o))
                return false;
            if (o.TryAsArray(out v))
                return true;
            EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(o, typeof(IPdfArrayHolder)));
            return false;
        }

        /// <summary>
        /// Accepts a null operand as success and yields a null image; any other non-image value is
        /// logged and rejected.
        /// </summary>
        protected bool TryPopImage(out GrapeCity.Documents.Pdf.Graphics.Images.PdfInlineImage v)
        {
            v = null;
            object o;
            if (!TryPop(out o))
                return false;
            if (o == null || o is GrapeCity.Documents.Pdf.Graphics.Images.PdfInlineImage)
            {
                v = (GrapeCity.Documents.Pdf.Graphics.Images.PdfInlineImage)o;
                return true;
            }
            EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(o, typeof(GrapeCity.Documents.Pdf.Graphics.Images.PdfInlineImage)));
            return false;
        }

        /// <summary>
        /// Tries a dictionary first, then a name. When a dictionary matches,
        /// propertyListResourceName stays null. An operand that is neither is logged and consumed.
        /// </summary>
        protected bool TryPopPropertyList(out IPdfDictHolder dict, out string propertyListResourceName)
        {
            dict = null;
            propertyListResourceName = null;
            object o;
            if (!TryPop(out o))
                return false;
            if (o.TryAsDict(out dict))
                return true;
            if (o.TryAsName(out propertyListResourceName))
                return true;
            EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(o, $"PDF dictionary or PDF name."));
            return false;
        }

        /// <summary>
        /// Succeeds only if the array pops and TryToFloatArray returns non-null; that second
        /// failure adds no log entry here.
        /// </summary>
        protected bool TryPopFloatArray(out float[] v)
        {
            v = null;
            IPdfArrayHolder a;
            if (!TryPopArray(out a))
                return false;
            v = a.TryToFloatArray();
            return v != null;
        }

        /// <summary>
        /// Pops a name and parses it with Enum.TryParse, which here is case-sensitive and also
        /// accepts numeric strings. A name that does not parse is logged as the raw string with T
        /// as the expected type.
        /// </summary>
        protected bool TryPopEnum<T>(out T v) where T : struct
        {
            v = default(T);
            string a;
            if (!TryPopName(out a))
                return false;
            if (Enum.TryParse(a, out v))
                return true;
            EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(a, typeof(T)));
            return false;
        }

        /// <summary>
        /// v is null on failure; an operand TryAsString rejects is logged and consumed.
        /// </summary>
        protected bool TryPopString(out PdfString v)
        {
            v = null;
            object o;
            if (!TryPop(out o))
                return false;
            if (o.TryAsString(out v))
                return true;
            EldeRaDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(o, typeof(PdfString)));
            return false;
        }

        /// <summary>
        /// Exposes the enumerator's document, so it always matches the enumerator given to the
        /// constructor.
        /// </summary>
        public EldeRaDocument Doc => m_Enumerator.Doc;

        //default implementations for all operators

        protected virtual void OpSaveGraphicsState() { }
        protected virtual void OpRestoreGraphicsState() { }
        protected virtual void OpModifyCurrentTransformationMatrix(Matrix3x2 m) { }
        protected virtual void OpSetLineWidth(float lineWidth) { }
        protected virtual void OpSetLineCapStyle(int lineCap) { }
        protected virtual void OpSetLineJoinStyle(int lineJoin) { }
        protected virtual void OpSetMiterLimit(float miterLimit) { }
        protected virtual void OpSetLineDashPattern(float dashPhase, float[] dashPattern) { }
        /// <summary>
        /// Called only when the popped name parses into RenderingIntent.
        /// </summary>
        protected virtual void OpSetColorRenderingIntent(RenderingIntent renderingIntent) { }
        protected virtual void OpSetFlatnessTolerance(float flatnessTolerance) { }
        protected virtual void OpSetGraphicsStateParams(string dictName) { }
        protected virtual void OpBeginSubPath(float x, float y) { }
        protected virtual void OpAppendLine(float x, float y) { }
        protected virtual void OpAppendBezier1(float x1, float y1, float x2, float y2, float x3, float y3) { }
        protected virtual void OpAppendBezier2(float x2, float y2, float x3, float y3) { }
        protected virtual void OpAppendBezier3(float x1, float y1, float x3, float y3) { }
        protected virtual void OpCloseSubPath() { }
        protected virtual void OpAppendRectangle(float x, float y, float width, float height) { }
        protected virtual void OpStrokePath() { }
        protected virtual void OpCloseStrokePath() { }
        protected virtual void OpFillNonZeroWindingPath() { }
        protected virtual void OpFillEvenOddPath() { }
        protected virtual void OpFillStrokeNonZeroWindingPath() { }
        protected virtual void OpFillStrokeEvenOddPath() { }
        protected virtual void OpCloseFillStrokeNonZeroWindingPath() { }
        protected virtual void OpCloseFillStrokeEvenOddPath() { }
        protected virtual void OpClosePath() { }
        protected virtual void OpSetClippingPathNonZeroWinding() { }
        protected virtual void OpSetClippingPathEvenOdd() { }
        protected virtual void OpBeginText() { }
        protected virtual void OpEndText() { }
        protected virtual void OpSetCharacterSpacing(float charSpace) { }
        protected virtual void OpSetWordSpacing(float wordSpace) { }
        protected virtual void OpSetTextHorizontalScaling(float scale) { }
        protected virtual void OpSetTextLeading(float leading) { }
        /// <summary>
        /// Can receive a null fontName and a fontSize of 0 when Tf's operands were missing or of
        /// the wrong type.
        /// </summary>
        protected virtual void OpSetTextFontAndSize(string fontName, float fontSize) { }
        protected virtual void OpSetTextRenderingMode(int renderingMode) { }
        protected virtual void OpSetTextRise(float rise) { }
        protected virtual void OpMoveToNextLine(float tx, float ty) { }
        protected virtual void OpMoveToNextLineUpdateLeading(float tx, float ty) { }
        protected virtual void OpSetTextMatrix(Matrix3x2 m) { }
        protected virtual void OpMoveToNextLine() { }
        protected virtual void OpShowText(PdfString str) { }
        protected virtual void OpShowText1(PdfString str) { }
        /// <summary>
        /// Parameters arrive in stream order with aw first, because the quote operator's delegate
        /// passes its locals crossed.
        /// </summary>
        protected virtual void OpShowText2(float aw, float ac, PdfString str) { }
        protected virtual void OpShowTextGlyphPositioning(IPdfArrayHolder str) { }
        protected virtual void OpSetColorSpaceStroking(string name) { }
        protected virtual void OpSetColorSpaceNonStroking(string name) { }
        /// <summary>
        /// The defaults leave the color operands in the list untouched and return true, so
        /// processing continues.
        /// </summary>
        protected virtual bool OpSetColor1Stroking() { return true; }
        protected virtual bool OpSetColor1NonStroking() { return true; }
        protected virtual bool OpSetColor2Stroking() { return true; }
        protected virtual bool OpSetColor2NonStroking() { return true; }
        protected virtual bool OpSetColorGrayStroking() { return true; }
        protected virtual bool OpSetColorGrayNonStroking() { return true; }
        protected virtual bool OpSetColorRGBStroking() { return true; }
        protected virtual bool OpSetColorRGBNonStroking() { return true; }
        protected virtual bool OpSetColorCMYKStroking() { return true; }
        protected virtual bool OpSetColorCMYKNonStroking() { return true; }
        protected virtual void OpType3SetWidth(float wx, float wy) { }
        protected virtual void OpType3SetWidthAndBoundingBox(float wx, float wy, float llx, float lly, float urx, float ury) { }
        /// <summary>
        /// image may be null, since TryPopImage accepts a null operand.
        /// </summary>
        protected virtual void OpEndInlineImage(GrapeCity.Documents.Pdf.Graphics.Images.PdfInlineImage image) { }
        protected virtual void OpDrawShading(string name) { }

        protected virtual void OpDoXObject(string name) { }


        protected virtual void OpMarkedContentPoint(string role) { }
        /// <summary>
        /// dict is set for an inline property list and name for a resource name; the other one is
        /// null.
        /// </summary>
        protected virtual void OpMarkedContentPoint2(string role, IPdfDictHolder dict, string name) { }
        protected virtual void OpBeginMarkedContent(string role) { }
        protected virtual void OpBeginMarkedContent2(string role, IPdfDictHolder dict, string name) { }
        protected virtual void OpEndMarkedContent() { }

        protected virtual void OpBeginCompatibilitySection() { }
        protected virtual void OpEndCompatibilitySection() { }
    }
}
