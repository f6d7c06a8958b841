/*
 * Represents a HYPERLINK field whose target and display content are fixed at construction. Write
 * clears the items, then adds a \*\fldinst destination holding formatting controls and the quoted
 * target. It next adds a fldrslt group wrapping the content, writes through RtfContainer.Write and
 * clears again. Two static helpers classify a string as a URL or file path by prefix and suffix
 * checks.
 */
using System;
using System.Windows.Forms;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents internal hyperlink, so-called bookmark.
	/// </summary>
	internal class RtfHyperlink : RtfFieldBase
	{
		#region ** fields

		private string target = null;
		private RtfNavigator content = null;

        #endregion

        #region ** public contructor

		/// <summary>
		/// An empty target or null content throws ArgumentNullException. The implicit base
		/// constructor assigns a FieldId from the static seed.
		/// </summary>
		public RtfHyperlink(string target, RtfNavigator content)
		{
			if (target == null || target.Length == 0 || content == null)
			{
				throw new ArgumentNullException();
			}

			this.content = content;
			this.target = target;
		}

		internal RtfHyperlink(RtfReader br)
		{
			this.Read(br);
        }

		#endregion

        #region ** property

        public string Target
		{
			get
			{
				return target;
			}
		}

		public RtfNavigator Content
		{
			get
			{
				return content;
			}
		}

		#region ** IRtfObject

		/// <summary>
		/// A hyperlink read from RTF never gets a target or content, so it counts as empty and a
		/// parent's Write skips it.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return target == null || target.Length == 0 || content == null;
			}
		}

        #endregion

        #endregion

        protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
        {
            switch (name)
            {
                case "*":
                    RtfDestination foot = new RtfDestination(reader);
                    Add(foot);
                    return foot;

                default:
                    NestedGroup element = new NestedGroup(reader);
                    Add(element);
                    return element;
            }
        }

        #region ** RtfElement

        // Read from input stream
        public override void Read(RtfReader br)
		{
			base.Read(br);
		}

		// Write to output stream
		public override void Write(RtfWriter bw)
		{
			// Clearing first keeps repeated writes from piling up generated children.
			Clear();

			RtfDestination fldinst = new RtfDestination("fldinst");
			RtfGroup rtf = new RtfGroup();
			fldinst.Add(rtf);
			Add(fldinst);

			// lang takes the document's ANSI code page, and insrsid takes this field's FieldId.
			rtf.Add(new RtfNumericControl("lang", Document.AnsiCodePage));
			rtf.Add(new RtfNumericControl("insrsid", FieldId));
			rtf.ActiveItem.HasSpace = true;
			rtf.Add(new RtfControlWord("hich"));
			rtf.Add(new RtfNumericControl("af", 0));
			rtf.Add(new RtfControlWord("dbch"));
			rtf.Add(new RtfNumericControl("af", 13));
			rtf.Add(new RtfControlWord("loch"));
			rtf.Add(new RtfNumericControl("f", 0));
			rtf.ActiveItem.HasSpace = true;
			rtf.Add(new TextRun("HYPERLINK"));
			rtf.ActiveItem.HasSpace = true;
			// The target is trimmed and quoted, so " a.htm " becomes "a.htm".
			rtf.Add(new TextRun('"' + target.Trim() + '"'));

			RtfGroup fldrslt = new RtfGroup("fldrslt");
			rtf = new RtfGroup();
			// The navigator is added as a single child, which also makes this inner group its
			// Owner.
			rtf.Add(content);
			fldrslt.Add(rtf);
			Add(fldrslt);

			// Do write
			base.Write(bw);

			// The generated children are dropped again once written.
			Clear();
		}

		public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
		{
			base.BeforeWrite(document);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		#endregion

		#region ** catcher

		/// <summary>
		/// Any URL qualifies. So does a drive path such as C:\ or C:/, or a relative path starting
		/// ..\ or ../. By contrast "docs\a.txt" returns false.
		/// </summary>
		internal static bool IsFilePath(string path)
		{
			if (IsUrl(path))
				return true;

			// Local file or relative path.
			if (path.Length >= 3)
			{
				// Local file.
				if (Char.IsLetter(path, 0) && path[1] == ':')
				{
					if (path[2] == '\\' || path[2] == '/')
						return true;
				}

				// Relative path.
				if (path[0] == '.' && path[1] == '.')
				{
					if (path[2] == '\\' || path[2] == '/')
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The prefix checks are case-sensitive, so "HTTP:x" returns false. Strings ending in '/',
		/// .htm, .html, .asp or .aspx count as web links, so "index.html" returns true.
		/// </summary>
		internal static bool IsUrl(string path)
		{
			// Web link
			if (path != null && path.Length > 0)
			{
				if (path.StartsWith("http:") || path.StartsWith("https:") ||
					path.StartsWith("mailto:") || path.StartsWith("ftp:") ||
					path.StartsWith("file:"))
				{
					return true;
				}

				if (path.EndsWith("/") || path.EndsWith(".htm") || path.EndsWith(".html") ||
					path.EndsWith(".asp") || path.EndsWith(".aspx"))
				{
					// Maybe Web link
					return true;
			}
		}

			return false;
		}

		#endregion
	}
}
