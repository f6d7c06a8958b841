/*
 * Holds a hyperlink's text with the block of cells it covers, given as first and last row and
 * column. GetOptions derives a set of Options flags from the link, description and target frame by
 * checking the link's shape: a leading '#', a UNC prefix, a URL scheme or page suffix, and a
 * drive-letter or parent-folder prefix.
 */
using System;

namespace C1.Xaml.Excel
{
	internal class XLHyperlink
	{
		internal int _rowFirst;
		internal int _colFirst;
		internal int _rowLast;
		internal int _colLast;
		internal string _link;

		internal XLHyperlink(int row, int col, string link)
		{
			_rowFirst = _rowLast = row;
			_colFirst = _colLast = col;
			_link = link;
		}

		internal XLHyperlink(int row, int col, int rows, int cols, string link)
		{
			_rowFirst = row;
			// Counts below 1 count as 1, so row 3 with rows 0 gives last row 3, and with rows 4
			// gives 6.
			_rowLast = row + Math.Max(1, rows) - 1;
			_colFirst = col;
			_colLast = col + Math.Max(1, cols) - 1;
			_link = link;
		}

		[Flags]
		private enum Options
		{
			Link = 0x0001,
			Absolute = 0x0002,
			Description = 0x0014,
			TextMark = 0x0008,
			TargetFrame = 0x0080,
			UncPath = 0x0100,
		}

		private static byte[] _guidLinkRecord = new byte[] {
			0xD0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };

		private static byte[] _guidLinkUrl = new byte[] {
			0xE0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 
			0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };

		private static byte[] _guidLinkFile = new byte[] {
			0x03, 0x03, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
			0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 };

		/// <summary>
		/// Gets the stored link.
		/// </summary>
		public string Link
		{
			get { return _link; }
		}

		/// <summary>
		/// Two arrays compare equal only if both are exactly 16 bytes and match byte for byte.
		/// </summary>
		private static bool IsEqualGuid(byte[] g1, byte[] g2)
		{
			if (g1.Length != 16 || g2.Length != 16)
				return false;
			for (int i = 0; i < 16; i++)
				if (g1[i] != g2[i])
					return false;
			return true;
		}

		private static bool IsUrl(string link)
		{
			if (link == null || link.Length == 0)
				return false;

			var slink = link.ToLower();

			if (slink.StartsWith("http:") ||
				slink.StartsWith("https:") ||
				slink.StartsWith("mailto:") ||
				slink.StartsWith("ftp:")  ||
				slink.StartsWith("file:"))
				return true;

			if (slink.EndsWith("/") ||
				slink.EndsWith(".htm") ||
				slink.EndsWith(".html") ||
				slink.EndsWith(".asp") ||
				slink.EndsWith(".aspx"))
				return true;

			return false;
		}

		private static Options GetOptions(string link, string description, string targetFrame)
		{
			if (link == null)
				link = string.Empty;

			Options opt = (Options)0;

			// A link with '#' anywhere gets TextMark, and also gets Link unless '#' is its first
			// character; "a.xls#B2" gets both, "#B2" only TextMark.
			if (!link.StartsWith("#"))
				opt |= Options.Link;

			if (link.StartsWith(@"\\"))
				opt |= Options.Absolute | Options.UncPath;

			if (link.IndexOf("#") > -1)
				opt |= Options.TextMark;

			if (IsUrl(link))
				opt |= Options.Absolute;

			if (link.Length >= 3 && link[1] == ':')
			{
				if (link[2] == '\\' || link[2] == '/')
					opt |= Options.Absolute;
			}

			if (link.Length >= 3 && link[0] == '.' && link[1] == '.')
			{
				if (link[2] == '\\' || link[2] == '/')
					opt |= Options.Absolute;
			}

			if (!string.IsNullOrEmpty(description))
				opt |= Options.Description;

			if (!string.IsNullOrEmpty(targetFrame))
				opt |= Options.TargetFrame;

			return opt;
		}
	}
}
