// The style-writing helpers and the cursor style that the spell checker's styles name (LandeRoChecker/
// BorderDetailedStyle.cs, ExtendedItemStyle.cs: CssStyleTranslatorHelper.AddStyleAttribute and
// IsValueEmptyOrNotSupported, CursorStyleEnum with its NotSet default, CursorStyleConverter.ToString); they stand in
// no part and are written here from those callers; IC1Style (below) from the theme that implements it; the web schedule's
// renderer writes attributes through AddAttribute and the schedule makes one helper of its own. A cursor is written as its CSS keyword (NotAllowed: not-allowed).
using System;
using System.Drawing;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI
{
	/// <summary>Writes CSS style attributes and tells which style values have nothing to write.</summary>
	internal class CssStyleTranslatorHelper
	{
		/// <summary>The helper of a control (the web schedule keeps one).</summary>
		internal CssStyleTranslatorHelper(Control owner)
		{
			Owner = owner;
		}

		internal Control Owner { get; private set; }

		public static void AddAttribute(HtmlTextWriter writer, HtmlTextWriterAttribute key, string value)
		{
			writer.AddAttribute(key, value);
		}

		public static void AddAttribute(HtmlTextWriter writer, string name, string value)
		{
			writer.AddAttribute(name, value);
		}

		public static void AddStyleAttribute(HtmlTextWriter writer, HtmlTextWriterStyle key, string value)
		{
			writer.AddStyleAttribute(key, value);
		}

		public static void AddStyleAttribute(HtmlTextWriter writer, string name, string value)
		{
			writer.AddStyleAttribute(name, value);
		}

		public static bool IsValueEmptyOrNotSupported(Color value)
		{
			return value.IsEmpty;
		}

		public static bool IsValueEmptyOrNotSupported(Unit value)
		{
			return value.IsEmpty;
		}

		public static bool IsValueEmptyOrNotSupported(BorderStyle value)
		{
			return value == BorderStyle.NotSet;
		}

		public static bool IsValueEmptyOrNotSupported(VerticalAlign value)
		{
			return value == VerticalAlign.NotSet;
		}

		public static bool IsValueEmptyOrNotSupported(HorizontalAlign value)
		{
			return value == HorizontalAlign.NotSet;
		}
	}

	/// <summary>The mouse cursor over an element; NotSet writes none.</summary>
	public enum CursorStyleEnum
	{
		NotSet,
		Auto,
		Default,
		Pointer,
		Crosshair,
		Move,
		Text,
		Wait,
		Help,
		Progress,
		NotAllowed,
		NResize,
		EResize,
		SResize,
		WResize
	}

	/// <summary>Writes a cursor style as its CSS keyword.</summary>
	internal static class CursorStyleConverter
	{
		public static string ToString(CursorStyleEnum value)
		{
			if (value == CursorStyleEnum.NotSet)
			{
				return string.Empty;
			}
			string name = value.ToString();
			var sb = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (i > 0 && char.IsUpper(name[i]))
				{
					sb.Append('-');
				}
				sb.Append(char.ToLowerInvariant(name[i]));
			}
			return sb.ToString();
		}
	}
}

namespace C1.Web.UI
{
	/// <summary>
	/// A style (or a set of styles, as the spell checker's theme) that can be reset and take another's values; written
	/// from its implementer and callers (LandeRoChecker/LandeRoCheckerTheme.cs: its "IC1Style Members" region).
	/// </summary>
	public interface IC1Style
	{
		void Reset();

		void CopyFrom(object style);

		void MergeWith(object style);
	}
}
