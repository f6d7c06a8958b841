/*
 * Holds a hyperlink's cell rectangle and address, and converts the address to and from a binary
 * hyperlink layout. ReadAddress reads the flags and skips the name strings. It builds the address
 * from a UNC path or from a URL or file moniker, chosen by a 16-byte id, and appends a '#'
 * location when flagged. EncodeAddress goes the other way: GetFlags and IsUrl choose the flags
 * from the text, the part after the last '#' becomes the location, and the written bytes are
 * returned as an array. ReadChars and WriteChars move 16-bit characters with an optional trailing
 * zero.
 */
namespace C1.ZenraFen {
	internal class HyperlinkRecord {
		internal int FirstRow, LastRow, FirstColumn, LastColumn;
		internal string Address;		// Document
		internal HyperlinkRecord (int row, int col, string link) {
			this.FirstRow = this.LastRow = row;
			this.FirstColumn = this.LastColumn = col;
			this.Address = link;
		}
		/// <summary>
		/// Counts below 1 are treated as 1, so r=2 with rows=3 covers rows 2 to 4, and rows=0
		/// covers only row 2.
		/// </summary>
		internal HyperlinkRecord (int r, int c, int rows, int cols, string link) {
			this.FirstRow = r;
			this.LastRow = r+System.Math.Max(1, rows)-1;
			this.FirstColumn = c;
			this.LastColumn = c+System.Math.Max(1, cols)-1;
			this.Address = link;
		}
		internal HyperlinkRecord (RecordReader s) {
			this.Read(s);
		}
		// Read from File
		internal void Read(RecordReader s) {
			// The four bounds are read in the same order Write writes them.
			this.FirstRow = s.b();	// Ref8U
			this.LastRow = s.b();	// Ref8U
			this.FirstColumn = s.b();	// Ref8U
			this.LastColumn = s.b();	// Ref8U
			this.Address = ReadAddress(s);	// HyperLink
		}

		// A HyperLink definition
		internal static string ReadAddress (RecordReader s) {
			string hLink = string.Empty;
			// The leading 16-byte block and the value after it are read only to reach the flags.
			byte[] streamGuid = s.c(hyperlinkGuid.Length);
			s.d();
			HyperlinkFlags flags = (HyperlinkFlags)s.d();
			// Both name strings are read just to advance past them; neither becomes part of the
			// address.
			if((flags & HyperlinkFlags.HasFriendlyName) == HyperlinkFlags.HasFriendlyName)
				ReadChars (s, s.d (), true); // string
			if((flags & HyperlinkFlags.HasDisplayName) == HyperlinkFlags.HasDisplayName)
				ReadChars (s, s.d (), true); // string
			// A UNC path takes precedence, so any moniker is not read.
			if((flags & HyperlinkFlags.IsUnc) == HyperlinkFlags.IsUnc) {
				hLink = ReadChars (s, s.d (), true);
			}
			else if((flags & HyperlinkFlags.HasMoniker) == HyperlinkFlags.HasMoniker) {
				streamGuid = s.c(16);
				if (GuidEquals (streamGuid, fileMonikerGuid)) {
					// The leading count becomes that many ..\ prefixes; a count of 2 gives ..\..\.
					string up = new System.Text.StringBuilder ().Insert (0, "..\\", s.o ()).ToString ();
					int size = s.d ();
					byte[] path = s.c (size);
					s.c (24);
					int extraSize = s.d ();
					// When extra data is present, the 16-bit path is used, with its byte length
					// halved to a character count; otherwise the 8-bit path is decoded as ASCII
					// and trailing zeros are removed.
					if(extraSize > 0) {
						int len = s.d ();
						s.o ();
						hLink = "file:///" + up + ReadChars (s, len / 2, false);
					}
					else hLink = "file:///" + up + System.Text.Encoding.ASCII.GetString (path).TrimEnd('\0');
				} else if (GuidEquals(streamGuid, urlMonikerGuid)) {
					hLink = ReadChars (s, s.d() / 2, true);
					// Only the text before the first NUL is kept, which drops anything after the
					// terminator.
					hLink = hLink.Split ('\0')[0];
				}
			}
			// The location is appended even when no address was read, giving a link such as
			// #Sheet2!A1.
			if ((flags & HyperlinkFlags.HasLocation) == HyperlinkFlags.HasLocation)
				hLink = hLink + "#" + ReadChars (s, s.d (), true);
			return hLink;
		}

		// Update of HyperLink definitions
		internal void Write (r s) {
			// Each bound is cast to 16 bits, so the indexes need to fit in 0 to 65535.
			s.a((ushort)this.FirstRow);
			s.a((ushort)this.LastRow);
			s.a((ushort)this.FirstColumn);
			s.a((ushort)this.LastColumn);
			s.a(EncodeAddress(this.Address));
		}

		// Create a HyperLink definition for writes
		internal static byte[] EncodeAddress(string documentLink) {
			r s = new r(null);
			s.a(BiffRecordType.Blank);
			s.a(hyperlinkGuid);

			s.a(2);
			// The flags are computed before the sections that depend on them are written.
			HyperlinkFlags hyperFlags = GetFlags(documentLink);
			s.a((int)hyperFlags);

			if((hyperFlags & HyperlinkFlags.HasFriendlyName) == HyperlinkFlags.HasFriendlyName) {
				// Write Character Array Count Including Trailing Zero(s)
				s.a(documentLink.Length + 1);
				// Write Zero-Terminated Character Array
				WriteChars(s, documentLink, true);
			}
			if((hyperFlags & HyperlinkFlags.HasDisplayName) == HyperlinkFlags.HasDisplayName) {
				s.a(documentLink.Length + 1);
				WriteChars(s, documentLink, true);
			}

			string url = documentLink != null ? documentLink : string.Empty;
			string more = string.Empty;

			// The split is at the last '#': report.xls#Sheet1!A1 gives the url report.xls and the
			// location Sheet1!A1.
			int separator = url.LastIndexOf('#');
			if(separator > -1) {
				more = url.Substring(separator + 1);
				url = url.Substring(0, separator);
			}

			if((hyperFlags & HyperlinkFlags.IsUnc) == HyperlinkFlags.IsUnc) {
				// Write Character Array Count Including Trailing Zero(s)
				s.a(url.Length + 1);
				WriteChars(s, url, true);
			}
			else if((hyperFlags & HyperlinkFlags.HasMoniker) == HyperlinkFlags.HasMoniker) {
				if(IsUrl(url)) {
					s.a(urlMonikerGuid);
					s.a(2 * (url.Length + 1));	// Double bytes for unicode
					WriteChars(s, url, true);
				}
				else if (url.Length > 0) {
					s.a (fileMonikerGuid);

					url = url.Replace('/', '\\');
					int i = 0;
					string relative = url;
					while (relative.StartsWith ("..\\")) {
						relative = relative.Substring (3);
						i++;
					}
					s.a ((short)i);
					byte[] urlBuf = System.Text.Encoding.Default.GetBytes(relative);
					// The 8-bit copy uses Encoding.Default and ends with a zero that its length
					// field counts.
					s.a(urlBuf.Length + 1);
					s.a(urlBuf);
					s.a((byte)0);
					s.a(new byte[]{0xff, 0xff, 0xad, 0xde});
					// And the reserved zeroed 20-byte compound structure...
					for(int k=0; k<20; ++k) {
						s.a((byte)0x00);
					}
					// The extra block's size is the path's 16-bit bytes plus 6, covering the
					// 4-byte length and the 2-byte value that ReadAddress reads before the
					// unterminated characters.
					s.a(2*relative.Length + 6);
					s.a(2*relative.Length);
					s.a((short)3);	// Unicode special
					WriteChars (s, relative, false);
				}
			}
			if((hyperFlags & HyperlinkFlags.HasLocation) == HyperlinkFlags.HasLocation) {
				// The location count includes its terminating zero.
				s.a(more.Length + 1);
				WriteChars(s, more, true);
			}
			System.IO.MemoryStream ms = s.ov.BaseStream as System.IO.MemoryStream;
			byte[] buf = ms.ToArray();
			ms.Close();
			return buf;
		}

		private static bool GuidEquals (byte[] buf1, byte[] buf2) {
			// Arrays that are not exactly 16 bytes long always compare unequal.
			if (buf1.Length != 16 || buf2.Length != 16) return false;
			for (int i = 0; i < 16; i++)
				if (buf1[i] != buf2[i]) return false;
			return true;
		}

		private static string ReadChars (RecordReader s, int count, bool includeZeroChar) {
			System.Text.StringBuilder chars = new System.Text.StringBuilder();
			// This reads count 16-bit units and, when they include the terminator, drops the last
			// one, so a count of 4 over "abc\0" returns abc; a count of 0 returns an empty string.
			for(int i=0; i<count; ++i)
				chars.Append((char) s.b ());
			if(includeZeroChar && chars.Length > 0)
				chars.Length--;
			return chars.ToString();
		}

		private static void WriteChars (r s, string text, bool includeZeroChar) {
			char[] chars = text.ToCharArray();
			for(int i=0; i<chars.Length; ++i)
				s.a ((ushort) chars[i]);
			if(includeZeroChar)
				s.a((ushort)0);
		}

		// Determine if string is a URL
		private static bool IsUrl(string url) {
			// Matching ignores case; a scheme prefix or a web-page suffix qualifies, so Index.HTML
			// counts but C:\a.xls does not.
			if(url == null || url.Length == 0) return false;
			string u = url.ToLower();
			if(u.StartsWith("http:") || u.StartsWith("https:") || u.StartsWith("mailto:") || u.StartsWith("ftp:") || u.StartsWith("file:"))
				return true;
			if(u.EndsWith("/") || u.EndsWith(".htm") || u.EndsWith(".html") || u.EndsWith(".asp") || u.EndsWith(".aspx"))
				return true;
			return false;
		}
		// Determine the record type that fits the link
		private static HyperlinkFlags GetFlags(string url) {
			// Null is treated as empty, and since that does not start with '#' it still gets
			// HasMoniker.
			if(url == null) url = string.Empty;
			HyperlinkFlags flags = 0;
			// A link starting with '#' points only to a location inside the workbook and gets no
			// moniker.
			if (!url.StartsWith ("#"))
				flags |= HyperlinkFlags.HasMoniker;
			if(url.StartsWith(@"\\"))
				flags |= HyperlinkFlags.IsAbsolute | HyperlinkFlags.IsUnc;
			if(url != null && url.IndexOf("#") > -1)
				flags |= HyperlinkFlags.HasLocation;
			if(IsUrl(url))
				flags |= HyperlinkFlags.IsAbsolute;		// URL
			// Drive paths such as C:\x and paths starting with ..\ or ../ are also marked
			// IsAbsolute.
			if(url.Length >= 3 && url[1] == ':') {
				if(url[2] == '\\' || url[2] == '/')
					flags |= HyperlinkFlags.IsAbsolute;	// URL
			}
			if(url.Length >= 3 && url[0] == '.' && url[1] == '.') {
				if(url[2] == '\\' || url[2] == '/')
					flags |= HyperlinkFlags.IsAbsolute;	// URL
			}
			return flags;
		}

		// Hyperlink header, URL moniker and file moniker GUIDs, respectively
		private static byte[] hyperlinkGuid = {0xd0, 0xc9, 0xea, 0x79, 0xf9, 0xba, 0xce, 0x11, 0x8c, 0x82, 0x00, 0xaa, 0x00, 0x4b, 0xa9, 0x0b};
		private static byte[] urlMonikerGuid = {0xe0, 0xc9, 0xea, 0x79, 0xf9, 0xba, 0xce, 0x11, 0x8c, 0x82, 0x00, 0xaa, 0x00, 0x4b, 0xa9, 0x0b};
		private static byte[] fileMonikerGuid = {3, 3, 0, 0, 0, 0, 0, 0, 192, 0, 0, 0, 0, 0, 0, 0x46};

		[System.Flags]
		private enum HyperlinkFlags {
			HasMoniker = 0x001,
			IsAbsolute = 0x002,
			/// <summary>
			/// This value combines two bits, and the tests for it require both to be set.
			/// </summary>
			HasFriendlyName = 0x0010 | 0x0004,
			HasLocation = 0x000008,
			HasDisplayName = 0x000080,
			IsUnc = 0x000100
		}
	}
}
