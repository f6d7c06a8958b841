// Written from their callers (109's RtfFilter and RtfLabelFilter; the label filter named it GdipPictures with
// EncodeRTF/RtfPictureToHex): how the RTF export writes a field's text and pictures, and the test the RTF
// export's general alignment makes (numbers go on a right tab). No part declares them under C1.Win.TalleRen.
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace C1.Win.TalleRen
{
	internal static class RichTextHelper
	{
		/// <summary>Escapes text for an RTF document: \, { and } are escaped, other than ASCII goes as \u.</summary>
		internal static string Encode(string text)
		{
			if (text == null)
				return string.Empty;
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (c == '\\' || c == '{' || c == '}')
					sb.Append('\\').Append(c);
				else if (c > 127)
					sb.Append("\\u").Append(((int)(short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The RTF a rich-text field adds to the paragraph it joins: an RTF document is taken as its text
		/// (its own formatting does not survive inside the paragraph), escaped.
		/// </summary>
		internal static string RichTextDecode(string text)
		{
			if (text != null && text.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
				text = RtfUtil.RtfToPlainText(text);
			return Encode(text);
		}

		/// <summary>A picture as an RTF picture group of the given size in twips.</summary>
		internal static string RtfPicture(Field field, Image img, double width, double height, RtfTargetEnum target)
		{
			return RtfUtil.ImageToRTF(img, width, height);
		}
	}
}

namespace C1.Win.TalleRen.Util
{
	internal static class TextUtil
	{
		/// <summary>Whether the text reads as a number in the current culture (as the general alignment puts it right).</summary>
		internal static bool IsNumericString(string text)
		{
			double d;
			return text != null && double.TryParse(text.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out d);
		}
	}
}
