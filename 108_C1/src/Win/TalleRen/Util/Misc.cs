using System;
using System.Drawing;
using System.Text;
using System.IO;
using System.Globalization;

using C1.Win.TalleRen.Util.Styles;

namespace C1.Win.TalleRen.Util
{
	internal class Misc
	{
		#region ** EMF+ Comment tags

		/// <summary>
		/// Write a tag to hold report control information into a metafile.
		/// </summary>
		/// <param name="g">Graphics surface where the tag will be written.</param>
		/// <param name="tagText">Text to be included in the tag.</param>
		/// <param name="rc">Rectangle associated with the tag.</param>
		internal static void WriteGDITag(Graphics g, string tagText, Rectangle rc)
		{
			// prepare memory stream to hold data
			MemoryStream stm = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(stm);

			// write tag signature
			bw.Write(0x88880001u);

			// write bounding rectangle
			bw.Write(rc.X);
			bw.Write(rc.Y);
			// Right and Bottom are written, not Width and Height, so readers get two corner
			// points.
			bw.Write(rc.Right);
			bw.Write(rc.Bottom);

			// write text length and contents
			bw.Write((uint)tagText.Length);
			bw.Write(Encoding.Unicode.GetBytes(tagText));

			// done
			bw.Close();

			// write stream to metafile
			g.AddMetafileComment(stm.ToArray());
		}

		/// <summary>
		/// Write a tag to hold report control information into a metafile.
		/// </summary>
		/// <param name="g">Graphics surface where the tag will be written.</param>
		/// <param name="tagText">Text to be included in the tag.</param>
		internal static void WriteGDITag(Graphics g, string tagText)
		{
			// prepare memory stream to hold data
			MemoryStream stm = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(stm);

			// write tag signature
			bw.Write(0x88880004u);

			// write text length and contents
			bw.Write((uint)tagText.Length);
			bw.Write(Encoding.Unicode.GetBytes(tagText));

			// done
			bw.Close();

			// write stream to metafile
			g.AddMetafileComment(stm.ToArray());
		}
		#endregion

		#region ** naming convention

		/// <summary>
		/// A name containing a space or dot is wrapped in brackets, unless it already has brackets
		/// or operator characters, which would make wrapping unclear.
		/// </summary>
		internal static string Bracket(string s)
		{
			// no spaces or dots: no brackets needed
			if (s.IndexOfAny(_needBrackets) < 0)
				return s;

			// spaces and dots: need brackets, unless using brackets or operators
			if (s.IndexOfAny(_noBrackets) > -1)
				return s;

			// needs and can use brackets
			return "[" + s + "]";
		}
		internal static bool BracketEqual(string s1, string s2)
		{
			// Brackets are added only when one side has them and the other doesn't, so "[a b]" and
			// "a b" compare equal.
			bool br1 = s1 != null && s1.Length > 0 && s1[0] == '[';
			bool br2 = s2 != null && s2.Length > 0 && s2[0] == '[';
			if (br1 != br2)
			{
				if (!br1 && s1 != null) s1 = Bracket(s1);
				if (!br2 && s2 != null) s2 = Bracket(s2);
			}
			// The comparison ignores case and uses the current culture.
			return string.Compare(s1, s2, true, CultureInfo.CurrentCulture) == 0;
		}
		internal static string Unbracket(string s)
		{
			// Only one pair of outer brackets is removed; null passes through unchanged.
			if (s != null && s.StartsWith("[") && s.EndsWith("]"))
				return s.Substring(1, s.Length-2);
			return s;
		}
		internal static string Unquote(string s)
		{
			// Double quotes, single quotes and # delimiters are removed only when they match at
			// both ends; the length check keeps a single quote character as it is.
			if (s != null && s.Length >= 2 &&
				((s.StartsWith("\"") && s.EndsWith("\"")) ||
				(s.StartsWith("'") && s.EndsWith("'")) ||
				(s.StartsWith("#") && s.EndsWith("#"))))
				return s.Substring(1, s.Length-2);
			return s;
		}

		static char[]	_needBrackets = {' ', '.'};
		static char[]	_noBrackets = {'[', ']', '(', ')', '+', '-', '*', '/', ','};
		#endregion

		#region ** conversion tables

		internal static AlignImageEnum TranslateAlignPic(PictureAlignEnum picAlign)
		{
			switch (picAlign)
			{
				case PictureAlignEnum.LeftTop:		return AlignImageEnum.LeftTop;
				case PictureAlignEnum.CenterTop:	return AlignImageEnum.CenterTop;
				case PictureAlignEnum.RightTop:		return AlignImageEnum.RightTop;
				case PictureAlignEnum.LeftBottom:	return AlignImageEnum.LeftBottom;
				case PictureAlignEnum.CenterBottom: return AlignImageEnum.CenterBottom;
				case PictureAlignEnum.RightBottom:	return AlignImageEnum.RightBottom;
				case PictureAlignEnum.LeftMiddle:	return AlignImageEnum.LeftCenter;
				case PictureAlignEnum.CenterMiddle: return AlignImageEnum.CenterCenter;
				case PictureAlignEnum.RightMiddle:	return AlignImageEnum.RightCenter;
				// Clip has no matching value, so it is centred.
				case PictureAlignEnum.Clip:			return AlignImageEnum.CenterCenter;
				case PictureAlignEnum.Zoom:			return AlignImageEnum.Scale;
				case PictureAlignEnum.Stretch:		return AlignImageEnum.Stretch;
				case PictureAlignEnum.Tile:			return AlignImageEnum.Tile;
			}
			// Values not listed fall back to LeftTop.
			return AlignImageEnum.LeftTop;
		}
		internal static AlignHorzEnum TranslateAlignHorz(FieldAlignEnum align)
		{
			switch (align)
			{
				// General has no vertical meaning, so TranslateAlignVert sends it to the Top
				// default.
				case FieldAlignEnum.General:		return AlignHorzEnum.General;
				case FieldAlignEnum.LeftTop:		return AlignHorzEnum.Near;
				case FieldAlignEnum.CenterTop:		return AlignHorzEnum.Center;
				case FieldAlignEnum.RightTop:		return AlignHorzEnum.Far;
				case FieldAlignEnum.LeftBottom:		return AlignHorzEnum.Near;
				case FieldAlignEnum.CenterBottom:	return AlignHorzEnum.Center;
				case FieldAlignEnum.RightBottom:	return AlignHorzEnum.Far;
				case FieldAlignEnum.LeftMiddle:		return AlignHorzEnum.Near;
				case FieldAlignEnum.CenterMiddle:	return AlignHorzEnum.Center;
				case FieldAlignEnum.RightMiddle:	return AlignHorzEnum.Far;
				case FieldAlignEnum.JustTop:		return AlignHorzEnum.Justify;
				case FieldAlignEnum.JustBottom:		return AlignHorzEnum.Justify;
				case FieldAlignEnum.JustMiddle:		return AlignHorzEnum.Justify;
			}
			return AlignHorzEnum.Near;
		}
		internal static AlignVertEnum TranslateAlignVert(FieldAlignEnum align)
		{
			switch (align)
			{
				case FieldAlignEnum.LeftTop:		return AlignVertEnum.Top;
				case FieldAlignEnum.CenterTop:		return AlignVertEnum.Top;
				case FieldAlignEnum.RightTop:		return AlignVertEnum.Top;
				case FieldAlignEnum.LeftBottom:		return AlignVertEnum.Bottom;
				case FieldAlignEnum.CenterBottom:	return AlignVertEnum.Bottom;
				case FieldAlignEnum.RightBottom:	return AlignVertEnum.Bottom;
				case FieldAlignEnum.LeftMiddle:		return AlignVertEnum.Center;
				case FieldAlignEnum.CenterMiddle:	return AlignVertEnum.Center;
				case FieldAlignEnum.RightMiddle:	return AlignVertEnum.Center;
				// JustTop is not listed here and falls through to Top, the default.
				case FieldAlignEnum.JustBottom:		return AlignVertEnum.Bottom;
				case FieldAlignEnum.JustMiddle:		return AlignVertEnum.Center;
			}
			return AlignVertEnum.Top;
		}
		internal static TextDirEnum TranslateDirection(TextDirectionEnum direction)
		{
			switch (direction)
			{
				case TextDirectionEnum.Up:			return TextDirEnum.Up;
				case TextDirectionEnum.Down:		return TextDirEnum.Down;
			}
			return TextDirEnum.Normal;
		}
		#endregion
	}
}
