/*
 * Reads typed values out of the element list (`Value`) of a PDF array holder, and also looks up,
 * removes and appends elements. Before converting, each reader unwraps the element: a `PdfRef` is
 * dereferenced, a `PdfObject` wrapper is unwrapped, and then a `PdfUtil.TryAs*` helper does the
 * conversion. Readers come in three forms: the strict `Get*` throws
 * `PdfInvalidArrayValueTypeException`, the `Get*` with a default calls the matching `TryGet*`, and
 * `TryGet*` returns false and can log to `GcPdfDocument.ParserLog`. Whole-array converters call a
 * reader once per element: the strict ones throw, the ones with a default substitute it, and the
 * `Try` ones return null if any element fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Spec
{
	/// <summary>
	/// Keeps no state; every method works directly on the holder's live `Value` list, so any
	/// changes are visible to all other holders of that list.
	/// </summary>
	internal static class IPdfArrayHolderExt
	{
		/// <summary>
		/// Passes the raw element, unresolved, to the supplied parser together with the document's
		/// parser; the parser decides what the element becomes and produces `TResult`.
		/// </summary>
		internal static TResult GetObject<TResult, TBase, TValue>(this IPdfArrayHolder pah,
			GcPdfDocument doc, int index, PdfObjParser<TBase, TValue> parser)
			where TResult : class, TBase where TBase : class, IPdfIndirectSerializableObject
		{
			return parser.Parse<TResult>(doc.Parser, pah.Value[index]);
		}

		/// <summary>
		/// Finds a position in two stages. First the list's own `IndexOf` match is tried. If that
		/// fails, the object ID of `obj` is used to find the first `PdfRef` or `PdfRefObject`
		/// element that references it. Example: with `[PdfRef to object 5, ...]` and `obj` wrapping
		/// object 5, the first stage misses and the scan returns 0.
		/// </summary>
		internal static int IndexOf(this IPdfArrayHolder pah, object obj)
		{
			int n = pah.Value.IndexOf(obj);
			if (n >= 0)
				return n;

			PdfObjID objID = PdfWrapperUtils.GetObjID(obj);
			// An object without an ID cannot match any reference, so the scan is skipped.
			if (objID.IsEmpty())
				return -1;

			for (int i = 0; i < pah.Value.Count; i++)
			{
				object v = pah.Value[i];
				PdfRef pdfRef = v as PdfRef;
				if (pdfRef != null && pdfRef.IsObjReferenced(objID))
					return i;
				PdfRefObject pdfRefObj = v as PdfRefObject;
				if (pdfRefObj != null && pdfRefObj.Value.IsObjReferenced(objID))
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Removes only the first match found by `IndexOf`, so duplicate elements or references
		/// stay in the list.
		/// </summary>
		internal static bool Remove(this IPdfArrayHolder pah, object obj)
		{
			int n = IndexOf(pah, obj);
			if (n < 0)
				return false;

			pah.Value.RemoveAt(n);
			return true;
		}

		/// <summary>
		/// Appends the object exactly as given, with no wrapping into a reference.
		/// </summary>
		internal static void Add(this IPdfArrayHolder pah, object obj)
		{
			pah.Value.Add(obj);
		}

		/// <summary>
		/// Strict reader. The element is dereferenced or unwrapped first, then converted by
		/// `PdfUtil.TryAsInt`; if conversion fails, the exception carries the index and the
		/// resolved value.
		/// </summary>
		public static int GetInt(this IPdfArrayHolder pah, int index)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			int ret;
			if (PdfUtil.TryAsInt(v, out ret))
				return ret;
			throw new PdfInvalidArrayValueTypeException(index, v, "Int");
		}

		/// <summary>
		/// Goes through `TryGetInt` with warnings on, so an element that cannot be converted is
		/// still logged before `defValue` is returned.
		/// </summary>
		public static int GetInt(this IPdfArrayHolder pah, int index, int defValue)
		{
			int ret;
			if (pah.TryGetInt(index, out ret))
				return ret;
			return defValue;
		}

		/// <summary>
		/// Same as the default overload, but the default may be null, which lets callers tell
		/// "missing or invalid" apart from a real number.
		/// </summary>
		public static int? GetInt(this IPdfArrayHolder pah, int index, int? defValue)
		{
			int ret;
			if (pah.TryGetInt(index, out ret))
				return ret;
			return defValue;
		}

		/// <summary>
		/// Fails silently (value 0, nothing logged) when a reference cannot be resolved; only a
		/// failed conversion is logged. An index outside the list still throws from the indexer.
		/// </summary>
		public static bool TryGetInt(this IPdfArrayHolder pah, int index, out int value, bool addWarning = true)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
			{
				if (!pdfRef.TryGetValue(out v))
				{
					value = 0;
					return false;
				}
			}
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			if (PdfUtil.TryAsInt(v, out value))
				return true;
			// The warning is written only when `addWarning` is set and a parser log exists.
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, v, "Int"));
			return false;
		}

		/// <summary>
		/// The result has one slot per element; the first element that cannot be converted throws,
		/// and no partial array is returned.
		/// </summary>
		public static int[] ToIntArray(this IPdfArrayHolder pah)
		{
			int[] arr = new int[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = GetInt(pah, i);
			return arr;
		}

		/// <summary>
		/// Each element that cannot be converted gets `defItemValue` and is logged separately.
		/// Example: `[1, /X, 3]` with default 0 gives `{1, 0, 3}` and one warning.
		/// </summary>
		public static int[] ToIntArray(this IPdfArrayHolder pah, int defItemValue)
		{
			int[] arr = new int[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = GetInt(pah, i, defItemValue);
			return arr;
		}

		/// <summary>
		/// All or nothing: the first failure returns null and later elements are not examined. An
		/// empty list gives an empty array, not null.
		/// </summary>
		public static int[] TryToIntArray(this IPdfArrayHolder pah)
		{
			int[] arr = new int[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (!pah.TryGetInt(i, out int value))
					return null;
				arr[i] = value;
			}
			return arr;
		}

		/// <summary>
		/// Boolean counterpart of the strict int reader: unwrap, convert with `PdfUtil.TryAsBool`,
		/// throw with the index if conversion fails.
		/// </summary>
		public static bool GetBool(this IPdfArrayHolder pah, int index)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			bool ret;
			if (PdfUtil.TryAsBool(v, out ret))
				return ret;

			throw new PdfInvalidArrayValueTypeException(index, v, "Bool");
		}

		/// <summary>
		/// Falls back to `defValue` after `TryGetBool` has already logged any conversion failure.
		/// </summary>
		public static bool GetBool(this IPdfArrayHolder pah, int index, bool defValue)
		{
			if (pah.TryGetBool(index, out bool ret))
				return ret;
			return defValue;
		}

		/// <summary>
		/// Uses the nullable `TryGetBool` overload, so a null default comes back unchanged when the
		/// element is unusable.
		/// </summary>
		public static bool? GetBool(this IPdfArrayHolder pah, int index, bool? defValue)
		{
			if (pah.TryGetBool(index, out bool? ret))
				return ret;
			return defValue;
		}

		/// <summary>
		/// An unresolvable reference returns false without a warning; a value that cannot be
		/// converted is logged as a `Bool` mismatch.
		/// </summary>
		public static bool TryGetBool(this IPdfArrayHolder pah, int index, out bool value, bool addWarning = true)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
			{
				if (!pdfRef.TryGetValue(out v))
				{
					value = false;
					return false;
				}
			}
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			if (PdfUtil.TryAsBool(v, out value))
				return true;
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, v, "Bool"));
			return false;
		}

		/// <summary>
		/// Nullable form: the out value is null on an unresolvable reference, and a conversion
		/// failure is logged as `NullableBool`.
		/// </summary>
		public static bool TryGetBool(this IPdfArrayHolder pah, int index, out bool? value, bool addWarning = true)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
			{
				if (!pdfRef.TryGetValue(out v))
				{
					value = null;
					return false;
				}
			}
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			if (PdfUtil.TryAsBool(v, out value))
				return true;
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, v, "NullableBool"));
			return false;
		}

		/// <summary>
		/// The first non-boolean element throws; the array length equals the element count.
		/// </summary>
		public static bool[] ToBoolArray(this IPdfArrayHolder pah)
		{
			bool[] arr = new bool[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = GetBool(pah, i);
			return arr;
		}

		/// <summary>
		/// Substitutes `defItemValue` for each element that cannot be converted.
		/// </summary>
		public static bool[] ToBoolArray(this IPdfArrayHolder pah, bool defItemValue)
		{
			bool[] arr = new bool[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = GetBool(pah, i, defItemValue);
			return arr;
		}

		/// <summary>
		/// Returns null as soon as one element fails; only that element's warning is logged.
		/// </summary>
		public static bool[] TryToBoolArray(this IPdfArrayHolder pah)
		{
			bool[] arr = new bool[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (!pah.TryGetBool(i, out bool value))
					return null;
				arr[i] = value;
			}
			return arr;
		}

		/// <summary>
		/// Strict float reader; the conversion rules, including whether integers are accepted,
		/// belong to `PdfUtil.TryAsFloat`.
		/// </summary>
		public static float GetFloat(this IPdfArrayHolder pah, int index)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			float ret;
			if (PdfUtil.TryAsFloat(v, out ret))
				return ret;
			throw new PdfInvalidArrayValueTypeException(index, v, "Float");
		}

		public static float GetFloat(this IPdfArrayHolder pah, int index, float defValue)
		{
			float ret;
			if (pah.TryGetFloat(index, out ret))
				return ret;
			return defValue;
		}

		/// <summary>
		/// A null default lets callers detect an element that was missing or not a number.
		/// </summary>
		public static float? GetFloat(this IPdfArrayHolder pah, int index, float? defValue)
		{
			float? ret;
			if (pah.TryGetFloat(index, out ret))
				return ret;
			return defValue;
		}

		/// <summary>
		/// Returns false with 0 on an unresolvable reference, silently; a conversion failure is
		/// logged as `Float`.
		/// </summary>
		public static bool TryGetFloat(this IPdfArrayHolder pah, int index, out float value, bool addWarning = true)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
			{
				if (!pdfRef.TryGetValue(out v))
				{
					value = 0;
					return false;
				}
			}
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			if (PdfUtil.TryAsFloat(v, out value))
				return true;
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, v, "Float"));
			return false;
		}

		/// <summary>
		/// Nullable form; failures are logged as `NullableFloat`.
		/// </summary>
		public static bool TryGetFloat(this IPdfArrayHolder pah, int index, out float? value, bool addWarning = true)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
			{
				if (!pdfRef.TryGetValue(out v))
				{
					value = null;
					return false;
				}
			}
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			if (PdfUtil.TryAsFloat(v, out value))
				return true;
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, v, "NullableFloat"));
			return false;
		}

		/// <summary>
		/// Reads a nested array stored at `index`. Only a `PdfRef` is dereferenced before the
		/// holder check; a `PdfObject` wrapper is not unwrapped here. Returns true only when every
		/// nested element converts, and warnings name the nested index.
		/// </summary>
		public static bool TryGetFloatArray(this IPdfArrayHolder pah, int index, out float[] value)
		{
			value = null;
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			IPdfArrayHolder holder = v as IPdfArrayHolder;
			if (holder != null)
				value = holder.TryToFloatArray();
			return value != null;
		}

		/// <summary>
		/// Strict: any element that is not a number throws.
		/// </summary>
		public static float[] ToFloatArray(this IPdfArrayHolder pah)
		{
			float[] arr = new float[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = GetFloat(pah, i);
			return arr;
		}

		/// <summary>
		/// Elements that are not numbers get `defItemValue`, and each is logged.
		/// </summary>
		public static float[] ToFloatArray(this IPdfArrayHolder pah, float defItemValue)
		{
			float[] arr = new float[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = GetFloat(pah, i, defItemValue);
			return arr;
		}

		/// <summary>
		/// Used by `TryGetFloatArray`; returns null on the first element that cannot be converted.
		/// </summary>
		public static float[] TryToFloatArray(this IPdfArrayHolder pah)
		{
			float[] arr = new float[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (!pah.TryGetFloat(i, out float value))
					return null;
				arr[i] = value;
			}
			return arr;
		}

		/// <summary>
		/// Strict name reader; `PdfUtil.TryAsName` decides what counts as a name and returns it as
		/// a string.
		/// </summary>
		public static string GetName(this IPdfArrayHolder pah, int index)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			string ret;
			if (PdfUtil.TryAsName(v, out ret))
				return ret;
			throw new PdfInvalidArrayValueTypeException(index, v, "Name");
		}

		/// <summary>
		/// Returns `defValue` (which may be null) when the element is not a name or its reference
		/// cannot be resolved.
		/// </summary>
		public static string GetName(this IPdfArrayHolder pah, int index, string defValue)
		{
			string ret;
			if (pah.TryGetName(index, out ret))
				return ret;
			return defValue;
		}

		/// <summary>
		/// Returns null and false without logging on an unresolvable reference; a value that is not
		/// a name is logged.
		/// </summary>
		public static bool TryGetName(this IPdfArrayHolder pah, int index, out string value, bool addWarning = true)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
			{
				if (!pdfRef.TryGetValue(out v))
				{
					value = null;
					return false;
				}
			}
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			if (PdfUtil.TryAsName(v, out value))
				return true;
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, v, "Name"));
			return false;
		}

		/// <summary>
		/// Unlike `TryGetFloatArray`, this unwraps both a `PdfRef` and a `PdfObject` before looking
		/// for a nested array holder.
		/// </summary>
		public static bool TryGetNameArray(this IPdfArrayHolder pah, int index, out string[] value)
		{
			value = null;
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			IPdfArrayHolder holder = v as IPdfArrayHolder;
			if (holder != null)
				value = holder.TryToNameArray();
			return value != null;
		}

		/// <summary>
		/// Strict: the first element that is not a name throws.
		/// </summary>
		public static string[] ToNameArray(this IPdfArrayHolder pah)
		{
			string[] arr = new string[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = GetName(pah, i);
			return arr;
		}

		/// <summary>
		/// Substitutes `defItemValue` for each bad element.
		/// </summary>
		public static string[] ToNameArray(this IPdfArrayHolder pah, string defItemValue)
		{
			string[] arr = new string[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = GetName(pah, i, defItemValue);
			return arr;
		}

		/// <summary>
		/// Returns null if any element is not a name.
		/// </summary>
		public static string[] TryToNameArray(this IPdfArrayHolder pah)
		{
			string[] arr = new string[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (!pah.TryGetName(i, out string value))
					return null;
				arr[i] = value;
			}
			return arr;
		}

		/// <summary>
		/// Returns the `PdfString` object itself, so callers can decode it as they need.
		/// </summary>
		public static PdfString GetString(this IPdfArrayHolder pah, int index)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			PdfString ret;
			if (PdfUtil.TryAsString(v, out ret))
				return ret;
			throw new PdfInvalidArrayValueTypeException(index, v, "String");
		}

		/// <summary>
		/// Converts a successful result to text with `AsString`; otherwise returns `defValue`
		/// without decoding anything.
		/// </summary>
		public static string GetString(this IPdfArrayHolder pah, int index, string defValue)
		{
			if (pah.TryGetString(index, out PdfString ret))
				return ret.AsString();
			return defValue;
		}

		/// <summary>
		/// Same resolution rules as the other `TryGet*` methods; on failure the out value is null.
		/// </summary>
		public static bool TryGetString(this IPdfArrayHolder pah, int index, out PdfString value, bool addWarning = true)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
			{
				if (!pdfRef.TryGetValue(out v))
				{
					value = null;
					return false;
				}
			}
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			if (PdfUtil.TryAsString(v, out value))
				return true;
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, v, "String"));
			return false;
		}

		/// <summary>
		/// Dereferences or unwraps the element at `index`, then requires a nested array whose every
		/// element is a string.
		/// </summary>
		public static bool TryGetStringArray(this IPdfArrayHolder pah, int index, out PdfString[] value)
		{
			value = null;
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}
			IPdfArrayHolder holder = v as IPdfArrayHolder;
			if (holder != null)
				value = holder.TryToPdfStringArray();
			return value != null;
		}

		/// <summary>
		/// Keeps the `PdfString` objects; returns null on the first element that is not a string.
		/// </summary>
		public static PdfString[] TryToPdfStringArray(this IPdfArrayHolder pah)
		{
			var arr = new PdfString[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (!pah.TryGetString(i, out PdfString value))
					return null;
				arr[i] = value;
			}
			return arr;
		}

		/// <summary>
		/// Like `TryToPdfStringArray`, but decodes each element with `AsString` as it goes.
		/// </summary>
		public static string[] TryToStringArray(this IPdfArrayHolder pah)
		{
			var arr = new string[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (!pah.TryGetString(i, out PdfString value))
					return null;
				arr[i] = value.AsString();
			}
			return arr;
		}

		/// <summary>
		/// Never dereferences anything: it returns the `PdfRef` itself, or the one held inside a
		/// `PdfRefObject`. Any other element, including `PdfNull`, throws.
		/// </summary>
		public static PdfRef GetRef(this IPdfArrayHolder pah, int index)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				return pdfRef;
			PdfRefObject pdfRefObject = v as PdfRefObject;
			if (pdfRefObject != null)
				return pdfRefObject.Value;
			throw new PdfInvalidArrayValueTypeException(index, pah.Value[index], "Reference");
		}

		/// <summary>
		/// `PdfNull` returns false without a warning, so an absent entry is kept apart from one of
		/// the wrong type, which is logged.
		/// </summary>
		public static bool TryGetRef(this IPdfArrayHolder pah, int index, out PdfRef value, bool addWarning = true)
		{
			object v = pah.Value[index];
			if (v == PdfNull.Instance)
			{
				value = null;
				return false;
			}

			if ((value = v as PdfRef) != null)
				return true;
			var pdfRefObject = v as PdfRefObject;
			if (pdfRefObject != null)
			{
				value = pdfRefObject.Value;
				return true;
			}
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, pah.Value[index], "Reference"));
			return false;
		}

		/// <summary>
		/// Skips `PdfNull` elements, so the result can be shorter than the list: `[ref A, null, ref
		/// B]` gives `{A, B}`. Any other element that is not a reference throws.
		/// </summary>
		public static PdfRef[] ToRefArray(this IPdfArrayHolder pah)
		{
			var list = new List<PdfRef>(pah.Value.Count);
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (pah.Value[i] != (object)PdfNull.Instance)
					list.Add(pah.GetRef(i));
			}
			return list.ToArray();
		}

		/// <summary>
		/// Skips nulls the same way and returns null if any remaining element is not a reference.
		/// </summary>
		public static PdfRef[] TryToRefArray(this IPdfArrayHolder pah)
		{
			var list = new List<PdfRef>(pah.Value.Count);
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (pah.Value[i] != (object)PdfNull.Instance)
				{
					if (!pah.TryGetRef(i, out PdfRef value))
						return null;
					list.Add(value);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Returns dictionary and array holders as stored; this check comes before dereferencing,
		/// so only elements that are not already holders are resolved or unwrapped. No type
		/// conversion is done.
		/// </summary>
		internal static object GetRealValue(this IPdfArrayHolder pah, int index)
		{
			object v = pah.Value[index];
			if (v is IPdfDictHolder || v is IPdfArrayHolder)
				return v;
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			else
			{
				PdfObject pdfObj = v as PdfObject;
				if (pdfObj != null)
					v = pdfObj.GetValue();
			}

			return v;
		}

		/// <summary>
		/// `defValue` is returned only when a reference cannot be resolved; any other element comes
		/// back resolved.
		/// </summary>
		internal static object GetRealValue(this IPdfArrayHolder pah, int index, object defValue)
		{
			if (pah.TryGetRealValue(index, out object value))
				return value;
			return defValue;
		}

		/// <summary>
		/// Fails only on an unresolvable reference; every other element, including `PdfNull`,
		/// counts as success.
		/// </summary>
		internal static bool TryGetRealValue(this IPdfArrayHolder pah, int index, out object value)
		{
			value = pah.Value[index];
			if (value is IPdfDictHolder || value is IPdfArrayHolder)
				return true;
			PdfRef pdfRef = value as PdfRef;
			if (pdfRef != null)
			{
				if (!pdfRef.TryGetValue(out value))
				{
					value = null;
					return false;
				}
			}
			else
			{
				PdfObject pdfObj = value as PdfObject;
				if (pdfObj != null)
					value = pdfObj.GetValue();
			}

			return true;
		}

		/// <summary>
		/// Resolves every element with `GetRealValue`; the array stays the same length and order as
		/// the list.
		/// </summary>
		internal static object[] AsRealValueArray(this IPdfArrayHolder pah)
		{
			object[] arr = new object[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = pah.GetRealValue(i);
			return arr;
		}

		/// <summary>
		/// Resolves each element, putting `defItemValue` in place of any unresolvable reference.
		/// </summary>
		internal static object[] AsDictArray(this IPdfArrayHolder pah, object defItemValue)
		{
			object[] arr = new object[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = pah.GetRealValue(i, defItemValue);
			return arr;
		}

		/// <summary>
		/// Returns null if any reference in the list cannot be resolved.
		/// </summary>
		internal static object[] TryAsRealValueArray(this IPdfArrayHolder pah)
		{
			object[] arr = new object[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (!pah.TryGetRealValue(i, out object value))
					return null;
				arr[i] = value;
			}
			return arr;
		}

		/// <summary>
		/// Only a `PdfRef` is dereferenced before `PdfUtil.TryAsDict` checks the value; the
		/// exception reports the expected type as `IPdfDictHolder`.
		/// </summary>
		public static IPdfDictHolder GetDict(this IPdfArrayHolder pah, int index)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null)
				v = pdfRef.GetValue();
			IPdfDictHolder ret;
			if (PdfUtil.TryAsDict(v, out ret))
				return ret;
			throw new PdfInvalidArrayValueTypeException(index, v, typeof(IPdfDictHolder));
		}

		/// <summary>
		/// Returns `defValue` after `TryGetDict` has logged any element that is not a dictionary.
		/// </summary>
		public static IPdfDictHolder GetDict(this IPdfArrayHolder pah, int index, IPdfDictHolder defValue)
		{
			IPdfDictHolder ret;
			if (pah.TryGetDict(index, out ret))
				return ret;
			return defValue;
		}

		/// <summary>
		/// A reference that cannot be resolved returns null and false without logging; a resolved
		/// value that is not a dictionary is logged.
		/// </summary>
		public static bool TryGetDict(this IPdfArrayHolder pah, int index, out IPdfDictHolder value, bool addWarning = true)
		{
			object v = pah.Value[index];
			PdfRef pdfRef = v as PdfRef;
			if (pdfRef != null && !pdfRef.TryGetValue(out v))
			{
				value = null;
				return false;
			}

			if (PdfUtil.TryAsDict(v, out value))
				return true;
			if (addWarning)
				GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidArrayValueType(index, v, typeof(IPdfDictHolder)));
			return false;
		}

		/// <summary>
		/// Strict: every element must be, or reference, a dictionary.
		/// </summary>
		public static IPdfDictHolder[] AsDictArray(this IPdfArrayHolder pah)
		{
			IPdfDictHolder[] arr = new IPdfDictHolder[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = pah.GetDict(i);
			return arr;
		}

		/// <summary>
		/// Puts `defItemValue` in place of each element that is not a dictionary.
		/// </summary>
		public static IPdfDictHolder[] AsDictArray(this IPdfArrayHolder pah, IPdfDictHolder defItemValue)
		{
			IPdfDictHolder[] arr = new IPdfDictHolder[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
				arr[i] = pah.GetDict(i, defItemValue);
			return arr;
		}

		/// <summary>
		/// Returns null on the first element that is not a dictionary.
		/// </summary>
		public static IPdfDictHolder[] TryAsDictArray(this IPdfArrayHolder pah)
		{
			IPdfDictHolder[] arr = new IPdfDictHolder[pah.Value.Count];
			for (int i = 0; i < pah.Value.Count; i++)
			{
				if (!pah.TryGetDict(i, out IPdfDictHolder value))
					return null;
				arr[i] = value;
			}
			return arr;
		}
	}
}
