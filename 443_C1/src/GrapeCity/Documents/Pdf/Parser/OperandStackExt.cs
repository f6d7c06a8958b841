/*
 * Typed pop helpers that content-stream operators use to read their operands. Each helper takes
 * one value off the stack and tries to convert it. An empty stack only yields false. A value of
 * the wrong kind yields false and is also logged as an invalid-argument warning, when the stack
 * has a document with a parser log. Either way the popped value is consumed, so a caller cannot
 * retry it as another type. The matrix, float-array and enum readers are built on the single-value
 * helpers.
 */
using System;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics.Images;
using GrapeCity.Documents.Pdf.Util;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Parser
{
    internal static class OperandStackExt
    {
        public static bool TryPopFloat(this IOperandStack stack, out float v)
        {
            v = default;
            // Running out of operands is not logged; only a value that exists but has the wrong
            // kind is reported below.
            if (!stack.TryPop(out var vo))
            {
                return false;
            }
            if (!vo.TryAsFloat(out v))
            {
                stack.Doc?.ParserLog?.AddItem(new LogEntryContentInvalidArgument(vo, typeof(float)));
                return false;
            }
            return true;
        }

        public static bool TryPopInt(this IOperandStack stack, out int v)
        {
            v = default;
            if (!stack.TryPop(out var vo))
            {
                return false;
            }
            if (!vo.TryAsInt(out v))
            {
                stack.Doc?.ParserLog?.AddItem(new LogEntryContentInvalidArgument(vo, typeof(int)));
                return false;
            }
            return true;
        }

        public static bool TryPopName(this IOperandStack stack, out string? v)
        {
            v = default;
            if (!stack.TryPop(out var vo))
            {
                return false;
            }
            if (!vo.TryAsName(out v))
            {
                stack.Doc?.ParserLog?.AddItem(new LogEntryContentInvalidArgument(vo, typeof(string)));
                return false;
            }
            return true;
        }

        public static bool TryPopString(this IOperandStack stack, out PdfString? v)
        {
            v = null;
            if (!stack.TryPop(out var vo))
            {
                return false;
            }

            if (!vo.TryAsString(out v))
            {
                stack.Doc?.ParserLog?.AddItem(new LogEntryContentInvalidArgument(vo, typeof(PdfString)));
                return false;
            }
            return true;
        }

        public static bool TryPopArray(this IOperandStack stack, out IPdfArrayHolder? v)
        {
            v = null;
            if (!stack.TryPop(out var vo))
            {
                return false;
            }

            if (!vo.TryAsArray(out v))
            {
                stack.Doc?.ParserLog?.AddItem(new LogEntryContentInvalidArgument(vo, typeof(IPdfArrayHolder)));
                return false;
            }
            return true;
        }

        public static bool TryPopImage(this IOperandStack stack, out PdfInlineImage? v)
        {
            v = null;
            if (!stack.TryPop(out var vo))
            {
                return false;
            }
            // Unlike the other helpers, a null operand counts as success with v set to null; only
            // a non-null object of another type is rejected.
            if (vo is null || vo is PdfInlineImage)
            {
                v = (PdfInlineImage)vo;
                return true;
            }
            stack.Doc?.ParserLog?.AddItem(new LogEntryContentInvalidArgument(vo, typeof(PdfInlineImage)));
            return false;
        }
      
        public static bool TryPopPropertyList(this IOperandStack stack, out IPdfDictHolder? dict, out string? propertyListResourceName)
        {
            dict = null;
            propertyListResourceName = null;
            if (!stack.TryPop(out var vo))
            {
                return false;
            }

            // A property list may be given inline as a dictionary or as a resource name; the
            // dictionary form is tried first, so a value readable as both is returned as a
            // dictionary.
            if (vo.TryAsDict(out dict))
            {
                return true;
            }
            if (vo.TryAsName(out propertyListResourceName))
            {
                return true;
            }

            stack.Doc?.ParserLog?.AddItem(new LogEntryContentInvalidArgument($"Invalid argument. {vo.FormatValue()} can not be" +
                $" converted to {typeof(IPdfDictHolder).FullName} or {typeof(string).FullName}."));
            return false;
        }

        public static bool TryPopMatrix(this IOperandStack stack, out Matrix3x2 v)
        {
            v = Matrix3x2.Identity;
            // Operands were pushed in the order a b c d e f, so they are popped last-first and the
            // && chain stops at the first failure. For "1 0 0 1 10 20" the result has M11=1,
            // M12=0, M21=0, M22=1 and translation M31=10, M32=20. On failure v stays Identity, but
            // operands already popped are not pushed back.
            if (stack.TryPopFloat(out float f) &&
                stack.TryPopFloat(out float e) &&
                stack.TryPopFloat(out float d) &&
                stack.TryPopFloat(out float c) &&
                stack.TryPopFloat(out float b) &&
                stack.TryPopFloat(out float a)
            )
            {
                v = new Matrix3x2(a, b, c, d, e, f);
                return true;
            }
            return false;
        }

        public static bool TryPopFloatArray(this IOperandStack stack, out float[]? v)
        {
            v = default;

            if (!stack.TryPopArray(out var a))
            {
                return false;
            }
            // Success depends only on TryAsFloatArray returning an array; when it returns null no
            // warning is logged, although the array operand has already been consumed.
            v = a.TryAsFloatArray();
            return v != null;
        }

        public static bool TryPopEnum<T>(this IOperandStack stack, out T v) where T : struct
        {
            v = default;
            if (!stack.TryPopName(out string? s))
            {
                return false;
            }
            // This Enum.TryParse overload is case-sensitive, also accepts a name made of digits as
            // its numeric value, and throws ArgumentException if T is not an enum type; a failed
            // parse is not logged.
            if (Enum.TryParse<T>(s, out v))
            {
                return true;
            }
            return false;
        }
    }
}
