// The typed accessors of a PDF dictionary (the dictionary counterpart of Spec/IPdfArrayHolderExt.cs, which holds
// the array ones): a value is read by key, a reference is resolved through the parser, an indirect object is
// unwrapped, and a wrong type is logged (Try/default forms) or thrown (strict forms). Written from their callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal static class IPdfDictHolderExt
    {
        /// <summary>
        /// The value under key with references resolved and scalar objects unwrapped; false when the key is
        /// missing or its reference can't be resolved.
        /// </summary>
        private static bool TryResolve(IPdfDictHolder pdh, string key, out object v)
        {
            if (!pdh.Value.TryGetValue(key, out v))
                return false;
            if (v is PdfRef pdfRef)
            {
                if (!pdfRef.TryGetValue(out v))
                {
                    v = null;
                    return false;
                }
            }
            else if (v is PdfObject pdfObj && !(v is PdfDictObject) && !(v is PdfArrayObject))
                v = pdfObj.GetValue();
            return true;
        }

        private static object Resolve(IPdfDictHolder pdh, string key)
        {
            if (!pdh.Value.TryGetValue(key, out object v))
                throw new PdfNoDictValueException(key);
            if (v is PdfRef pdfRef)
                v = pdfRef.GetValue();
            else if (v is PdfObject pdfObj && !(v is PdfDictObject) && !(v is PdfArrayObject))
                v = pdfObj.GetValue();
            return v;
        }

        public static bool TryGetValue(this IPdfDictHolder pdh, string key, out object value)
        {
            return pdh.Value.TryGetValue(key, out value);
        }

        public static void SetValue(this IPdfDictHolder pdh, string key, object value)
        {
            pdh.Value[key] = value;
        }

        internal static TResult GetObject<TResult, TBase, TValue>(this IPdfDictHolder pdh,
            GcPdfDocument doc, string key, PdfObjParser<TBase, TValue> parser)
            where TResult : class, TBase where TBase : class, IPdfIndirectSerializableObject
        {
            if (!pdh.Value.TryGetValue(key, out object v) || v == PdfNull.Instance)
                return null;
            return parser.Parse<TResult>(doc.Parser, v);
        }

        internal static TBase GetObject<TBase, TValue>(this IPdfDictHolder pdh,
            GcPdfDocument doc, string key, PdfObjParser<TBase, TValue> parser)
            where TBase : class, IPdfIndirectSerializableObject
        {
            return pdh.GetObject<TBase, TBase, TValue>(doc, key, parser);
        }

        /// <summary>
        /// Copies the entries whose keys are not in knownProps (the ones a wrapper does not read) into props, made
        /// when the first one is found.
        /// </summary>
        public static void CopyToExcluding(this PdfDict dict, ref PdfDict props, HashSet<string> knownProps)
        {
            foreach (var kv in dict)
            {
                if (knownProps.Contains(kv.Key))
                    continue;
                if (props == null)
                    props = new PdfDict();
                props[kv.Key] = kv.Value;
            }
        }

        public static int GetInt(this IPdfDictHolder pdh, string key)
        {
            object v = Resolve(pdh, key);
            if (PdfUtil.TryAsInt(v, out int ret))
                return ret;
            throw new PdfInvalidDictValueTypeException(key, v, PdfTypeName.Int);
        }

        public static int GetInt(this IPdfDictHolder pdh, string key, int defValue)
        {
            return pdh.TryGetInt(key, out int ret) ? ret : defValue;
        }

        public static int? GetInt(this IPdfDictHolder pdh, string key, int? defValue)
        {
            return pdh.TryGetInt(key, out int ret) ? ret : defValue;
        }

        public static bool TryGetInt(this IPdfDictHolder pdh, string key, out int value, bool addWarning = true)
        {
            value = 0;
            if (!TryResolve(pdh, key, out object v))
                return false;
            if (PdfUtil.TryAsInt(v, out value))
                return true;
            if (addWarning)
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.Int));
            return false;
        }

        public static float GetFloat(this IPdfDictHolder pdh, string key)
        {
            object v = Resolve(pdh, key);
            if (PdfUtil.TryAsFloat(v, out float ret))
                return ret;
            throw new PdfInvalidDictValueTypeException(key, v, PdfTypeName.Float);
        }

        public static float GetFloat(this IPdfDictHolder pdh, string key, float defValue)
        {
            return pdh.TryGetFloat(key, out float ret) ? ret : defValue;
        }

        public static float? GetFloat(this IPdfDictHolder pdh, string key, float? defValue)
        {
            return pdh.TryGetFloat(key, out float ret) ? ret : defValue;
        }

        public static bool TryGetFloat(this IPdfDictHolder pdh, string key, out float value, bool addWarning = true)
        {
            value = 0;
            if (!TryResolve(pdh, key, out object v))
                return false;
            if (PdfUtil.TryAsFloat(v, out value))
                return true;
            if (addWarning)
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.Float));
            return false;
        }

        /// <summary>
        /// Null when the entry is missing or no boolean.
        /// </summary>
        public static bool? GetBool(this IPdfDictHolder pdh, string key)
        {
            return pdh.TryGetBool(key, out bool ret) ? ret : (bool?)null;
        }

        public static bool GetBool(this IPdfDictHolder pdh, string key, bool defValue)
        {
            return pdh.TryGetBool(key, out bool ret) ? ret : defValue;
        }

        public static bool TryGetBool(this IPdfDictHolder pdh, string key, out bool value, bool addWarning = true)
        {
            value = false;
            if (!TryResolve(pdh, key, out object v))
                return false;
            if (PdfUtil.TryAsBool(v, out value))
                return true;
            if (addWarning)
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.Bool));
            return false;
        }

        public static string GetName(this IPdfDictHolder pdh, string key)
        {
            return pdh.TryGetName(key, out string ret) ? ret : null;
        }

        public static string GetName(this IPdfDictHolder pdh, string key, string defValue)
        {
            return pdh.TryGetName(key, out string ret) ? ret : defValue;
        }

        public static bool TryGetName(this IPdfDictHolder pdh, string key, out string value, bool addWarning = true)
        {
            value = null;
            if (!TryResolve(pdh, key, out object v))
                return false;
            if (PdfUtil.TryAsName(v, out value))
                return true;
            if (addWarning)
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.Name));
            return false;
        }

        /// <summary>
        /// The string under key; null when it is missing or no string.
        /// </summary>
        public static PdfString GetString(this IPdfDictHolder pdh, string key)
        {
            return pdh.TryGetString(key, out PdfString ret) ? ret : null;
        }

        public static PdfString GetString(this IPdfDictHolder pdh, GcPdfDocument doc, string key)
        {
            return pdh.GetString(key);
        }

        /// <summary>
        /// The string under key as text.
        /// </summary>
        public static string GetString(this IPdfDictHolder pdh, string key, string defValue)
        {
            return pdh.TryGetString(key, out PdfString ret) ? ret.AsString() : defValue;
        }

        public static bool TryGetString(this IPdfDictHolder pdh, string key, out PdfString value, bool addWarning = true)
        {
            value = null;
            if (!TryResolve(pdh, key, out object v))
                return false;
            if (PdfUtil.TryAsString(v, out value))
                return true;
            if (addWarning)
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.String));
            return false;
        }

        public static bool TryGetDict(this IPdfDictHolder pdh, string key, out IPdfDictHolder value, bool addWarning = true)
        {
            value = null;
            if (!TryResolve(pdh, key, out object v))
                return false;
            if (PdfUtil.TryAsDict(v, out value))
                return true;
            if (addWarning)
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.Dict));
            return false;
        }

        public static bool TryGetArray(this IPdfDictHolder pdh, string key, out IPdfArrayHolder value, bool addWarning = true)
        {
            value = null;
            if (!TryResolve(pdh, key, out object v))
                return false;
            value = v as IPdfArrayHolder;
            if (value != null)
                return true;
            if (addWarning)
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.Array));
            return false;
        }

        public static bool TryGetIntArray(this IPdfDictHolder pdh, string key, out int[] value)
        {
            value = null;
            if (pdh.TryGetArray(key, out var a))
                value = a.TryToIntArray();
            return value != null;
        }

        /// <summary>
        /// Strict: a missing key or a bad item throws.
        /// </summary>
        public static int[] GetIntArray(this IPdfDictHolder pdh, string key)
        {
            object v = Resolve(pdh, key);
            if (v is IPdfArrayHolder a)
                return a.ToIntArray();
            throw new PdfInvalidDictValueTypeException(key, v, PdfTypeName.IntArray);
        }

        public static bool TryGetFloatArray(this IPdfDictHolder pdh, string key, out float[] value, bool addWarning = true)
        {
            value = null;
            if (pdh.TryGetArray(key, out var a, addWarning))
                value = a.TryToFloatArray();
            return value != null;
        }

        public static bool TryGetNameArray(this IPdfDictHolder pdh, string key, out string[] value, bool addWarning = true)
        {
            value = null;
            if (pdh.TryGetArray(key, out var a, addWarning))
                value = a.TryToNameArray();
            return value != null;
        }

        public static bool TryGetPdfStreamObject(this IPdfDictHolder pdh, string key, out PdfStreamObject value)
        {
            value = null;
            if (!TryResolve(pdh, key, out object v))
                return false;
            value = v as PdfStreamObject;
            return value != null;
        }

        public static bool TryGetRef(this IPdfDictHolder pdh, string key, out PdfRef value)
        {
            value = null;
            if (!pdh.Value.TryGetValue(key, out object v))
                return false;
            value = v as PdfRef ?? (v as PdfRefObject)?.Value;
            return value != null;
        }

        /// <summary>
        /// A rectangle given by two corners in any order, normalized to left, bottom, width, height.
        /// </summary>
        public static bool TryGetRect(this IPdfDictHolder pdh, string key, out RectangleF value)
        {
            value = RectangleF.Empty;
            if (!pdh.TryGetArray(key, out var a) || a.Value.Count != 4)
                return false;
            var f = a.TryToFloatArray();
            if (f == null)
                return false;
            float x1 = Math.Min(f[0], f[2]), x2 = Math.Max(f[0], f[2]);
            float y1 = Math.Min(f[1], f[3]), y2 = Math.Max(f[1], f[3]);
            value = new RectangleF(x1, y1, x2 - x1, y2 - y1);
            return true;
        }

        /// <summary>
        /// The rectangle entry; null when it is missing or no rectangle.
        /// </summary>
        public static RectangleF? GetRect(this IPdfDictHolder pdh, string key)
        {
            return pdh.TryGetRect(key, out RectangleF r) ? r : (RectangleF?)null;
        }

        public static RectangleF GetRect(this IPdfDictHolder pdh, string key, RectangleF defValue)
        {
            return pdh.TryGetRect(key, out RectangleF r) ? r : defValue;
        }

        public static RectangleF? GetRect(this IPdfDictHolder pdh, string key, RectangleF? defValue)
        {
            return pdh.TryGetRect(key, out RectangleF r) ? r : defValue;
        }
    
        public static void Clear(this IPdfDictHolder pdh)
        {
            pdh.Value.Clear();
        }

        public static void SetName(this IPdfDictHolder pdh, string key, string value)
        {
            pdh.Value[key] = value;
        }

        /// <summary>
        /// A null or empty name removes the entry.
        /// </summary>
        public static void SetNameNotEmpty(this IPdfDictHolder pdh, string key, string value)
        {
            if (string.IsNullOrEmpty(value))
                pdh.Value.Remove(key);
            else
                pdh.Value[key] = value;
        }

        /// <summary>
        /// A null or empty string removes the entry.
        /// </summary>
        public static void SetNonEmptyString(this IPdfDictHolder pdh, string key, string value)
        {
            if (string.IsNullOrEmpty(value))
                pdh.Value.Remove(key);
            else
                pdh.Value[key] = new PdfString(value);
        }

        /// <summary>
        /// A single name reads as an array of one; null when the entry is missing or holds no names. An inheritable
        /// entry missing here is looked for in the Parent dictionaries.
        /// </summary>
        public static string[] GetNameArray(this IPdfDictHolder pdh, string key, bool inheritable = false)
        {
            object v;
            var d = pdh;
            var seen = new HashSet<IPdfDictHolder>();
            while (!TryResolve(d, key, out v))
            {
                if (!inheritable || !seen.Add(d) || !d.TryGetDict("Parent", out d, false))
                    return null;
            }
            if (v is string name)
                return new[] { name };
            return (v as IPdfArrayHolder)?.TryToNameArray();
        }

        /// <summary>
        /// Null removes the entry; one name is written as a name, more as an array.
        /// </summary>
        public static void SetNameArray(this IPdfDictHolder pdh, string key, string[] value)
        {
            if (value == null || value.Length == 0)
                pdh.Value.Remove(key);
            else if (value.Length == 1)
                pdh.Value[key] = value[0];
            else
                pdh.Value[key] = new PdfArray(value);
        }

        /// <summary>
        /// The entry's value with references and indirect objects resolved (false when the key is missing or its
        /// reference does not resolve).
        /// </summary>
        internal static bool TryGetRealValue(this IPdfDictHolder pdh, string key, out object value)
        {
            return TryResolve(pdh, key, out value);
        }

        /// <summary>
        /// The entry as an array of resolved values: an array's items, or a single value as a one-item array. The
        /// dictionaries are handed on as read (cloneDicts asks for copies that the caller may change; the values
        /// read here are not shared with a writer, so they are handed on as they are).
        /// </summary>
        internal static bool TryGetRealValueArray(this IPdfDictHolder pdh, string key, out object[] value, bool cloneDicts = false)
        {
            value = null;
            if (!TryResolve(pdh, key, out object v) || v == null)
                return false;
            if (v is IPdfArrayHolder pah)
                value = pah.AsRealValueArray();
            else
                value = new[] { v };
            return true;
        }

        /// <summary>
        /// The entry as dictionaries: an array of dictionaries, or one dictionary as a one-item array.
        /// </summary>
        internal static bool TryGetDictArray(this IPdfDictHolder pdh, string key, out IPdfDictHolder[] value, bool addWarning = true)
        {
            value = null;
            if (!TryResolve(pdh, key, out object v) || v == null)
                return false;
            if (PdfUtil.TryAsDict(v, out var single))
            {
                value = new[] { single };
                return true;
            }
            if (v is IPdfArrayHolder pah)
            {
                var list = new List<IPdfDictHolder>();
                for (int i = 0; i < pah.Value.Count; i++)
                {
                    if (pah.TryGetRealValue(i, out object item) && PdfUtil.TryAsDict(item, out var d))
                        list.Add(d);
                    else if (!(item is PdfNull) && item != null)
                    {
                        if (addWarning)
                            GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.Dict));
                        return false;
                    }
                    else
                        list.Add(null);
                }
                value = list.ToArray();
                return true;
            }
            if (addWarning)
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidDictValueType(key, v, PdfTypeName.Array));
            return false;
        }

        internal static bool TryGetBoolArray(this IPdfDictHolder pdh, string key, out bool[] value)
        {
            value = null;
            if (!pdh.TryGetArray(key, out var pah, false))
                return false;
            value = pah.TryToBoolArray();
            return value != null;
        }

        /// <summary>
        /// A text string or a name (some writers give a name where the format asks for a string).
        /// </summary>
        internal static string GetStringOrName(this IPdfDictHolder pdh, string key)
        {
            if (!TryResolve(pdh, key, out object v))
                return null;
            if (PdfUtil.TryAsString(v, out PdfString s))
                return s.ToString();
            if (PdfUtil.TryAsName(v, out string name))
                return name;
            return null;
        }

        /// <summary>
        /// A six-number matrix [a b c d e f]; null when the entry is missing or not six numbers.
        /// </summary>
        internal static System.Numerics.Matrix3x2? GetMatrix(this IPdfDictHolder pdh, string key)
        {
            if (pdh.TryGetFloatArray(key, out var m, false) && m.Length == 6)
                return new System.Numerics.Matrix3x2(m[0], m[1], m[2], m[3], m[4], m[5]);
            return null;
        }

        internal static System.Numerics.Matrix3x2 GetMatrix(this IPdfDictHolder pdh, string key, System.Numerics.Matrix3x2 defValue)
        {
            return pdh.GetMatrix(key) ?? defValue;
        }

        /// <summary>
        /// A name entry as the enum member of that name; null when missing or not a member's name.
        /// </summary>
        internal static T? GetEnum<T>(this IPdfDictHolder pdh, string key) where T : struct, Enum
        {
            if (pdh.TryGetName(key, out string name, false) && Enum.TryParse(name, false, out T value))
                return value;
            return null;
        }

        internal static T GetEnum<T>(this IPdfDictHolder pdh, string key, T defValue) where T : struct, Enum
        {
            return pdh.GetEnum<T>(key) ?? defValue;
        }

        /// <summary>
        /// A DeviceRGB colour given as three numbers from 0 to 1 (an outline item's C entry); the default when the
        /// entry is missing or not three numbers.
        /// </summary>
        internal static Color GetDeviceRGBColor(this IPdfDictHolder pdh, string key, Color defValue)
        {
            if (!pdh.TryGetFloatArray(key, out float[] c, false) || c.Length != 3)
                return defValue;
            int B(float v) => (int)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255);
            return Color.FromArgb(B(c[0]), B(c[1]), B(c[2]));
        }

        /// <summary>
        /// An array item parsed as the parser's object kind (the array counterpart of GetObject above).
        /// </summary>
        internal static TBase GetObject<TBase, TValue>(this IPdfArrayHolder pah, GcPdfDocument doc, int index,
            PdfObjParser<TBase, TValue> parser) where TBase : class, IPdfIndirectSerializableObject
        {
            return pah.GetObject<TBase, TBase, TValue>(doc, index, parser);
        }

        public static void CopyToExcluding(this IPdfDictHolder pdh, ref PdfDict props, HashSet<string> knownProps)
        {
            pdh.Value.CopyToExcluding(ref props, knownProps);
        }
    }
}
