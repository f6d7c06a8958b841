/*
 * Reads form-field and annotation properties from a parsed PDF annotation dictionary whose keys
 * are PDF names such as "/FT", "/Rect" and "/Subtype". The inheritable values /FT, /Ff and /T are
 * read from the entry itself and then from the PdfObject under "/Parent", one level up only. GetFf
 * and ParseFfCore are used together to test single field flags.
 */
using C1.Util.Licensing;
using System;
using System.Collections.Generic;

namespace C1.TorveRex.Reader
{
	internal static class AnnotationHelper
	{
		public static string GetFieldType(Dictionary<string, object> annot)
		{
			object value = null;
			// The field's own /FT wins, then the parent's; null when neither has one.
			if (annot.TryGetValue("/FT", out value))
			{
				return value.ToString();
			}
			var parent = GetParent(annot);
			if (parent != null)
			{
				if (parent.GetValue("/FT") == null)
				{
					return null;
				}
				return parent.GetValue("/FT").ToString();
			}
			return null;
		}

		public static Win.Interop.Rect GetRect(Dictionary<string, object> annot)
		{
			// /Rect holds two corners as four numbers; width and height are absolute differences,
			// so swapped corners still give a positive size.
			var rect = (annot["/Rect"] as List<object>);
			var left = Util.ParseDouble(rect[0]);
			var bottom = Util.ParseDouble(rect[1]);
			var right = Util.ParseDouble(rect[2]);
			var top = Util.ParseDouble(rect[3]);
			return new C1.Win.Interop.Rect(left, bottom, Math.Abs(right - left), Math.Abs(top - bottom));
		}

		public static uint GetFf(Dictionary<string, object> annot)
		{
			uint flags = 0;
			// The field's own /Ff is read first; when absent, its parent's is used; a missing
			// value means no flags.
			if (annot.ContainsKey("/Ff"))
			{
				flags = uint.Parse(annot["/Ff"].ToString());
			}
			else
			{
				var parent = GetParent(annot);
				if (parent != null && parent.GetValue("/Ff") != null)
				{
					flags = uint.Parse(parent.GetValue("/Ff").ToString());
				}
			}
			return flags;
		}

		public static bool ParseFfCore(uint Ff, int index)
		{
			// index is a 1-based bit number: the left shift drops the higher bits and the right
			// shift leaves bit index-1 alone. Example: Ff = 4, index 3: 4 << 29 = 0x80000000, >>
			// 31 = 1, so true.
			return ((((Ff << 32 - index) >> 31) & 0x1) == 1);
		}

		public static bool IsWiget(Dictionary<string, object> annot)
		{
			// The dictionary indexer throws KeyNotFoundException when "/Subtype" is absent; the
			// same holds for the three checks below.
			return annot["/Subtype"].ToString() == "/Widget";
		}

		public static bool IsHighLight(Dictionary<string, object> annot)
		{
			return annot["/Subtype"].ToString() == "/Highlight";
		}

		public static bool IsText(Dictionary<string, object> annot)
		{
			return annot["/Subtype"].ToString() == "/Text";
		}

		public static bool IsCaret(Dictionary<string, object> annot)
		{
			return annot["/Subtype"].ToString() == "/Caret";
		}

		public static PdfObject GetParent(Dictionary<string, object> annot)
		{
			object value = null;
			annot.TryGetValue("/Parent", out value);
			// Null when there is no /Parent entry or its value is not a PdfObject.
			return value as PdfObject;
		}

		public static string GetFieldFullName(Dictionary<string, object> annot)
		{
			var name = "";
			if (annot.ContainsKey("/T"))
			{
				name = PdfEncoding.GetString(annot["/T"] as Byte[]);
			}
			var parent = GetParent(annot);
			if (parent != null)
			{
				var parentName = parent.GetValue("/T") == null ? "" : PdfEncoding.GetString(parent.GetValue("/T") as Byte[]);
				// The parent's /T is prepended with a period separator and from one level only: parent
				// "a", child "b" gives "a.b".
				name = parentName == "" ? name : (name == "" ? parentName : parentName + "." + name);
			}
			return name;
		}
	}
}
