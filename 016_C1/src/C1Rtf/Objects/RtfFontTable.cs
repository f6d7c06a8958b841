/*
 * Parses and writes the \fonttbl group, which accepts only RtfFont children. Read requires '{' and
 * the fonttbl control word, then scans characters. Each '{' is rewound so RtfFont parses a whole
 * entry group, separators between entries are skipped, and '}' ends the table. Writing goes
 * through RtfContainer.Write, and IsUnique indexes every named font.
 */
using System;
using System.Text;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents font table.
	/// 
	/// Example
	///		{\fonttbl{\f0 Times New Roman;}}
	/// </summary>
	internal class RtfFontTable : RtfContainer
	{
        #region ** public contructor

		public RtfFontTable()
			: base("fonttbl")
		{
        }

		internal RtfFontTable(RtfReader br)
		{
			this.Read(br);
        }

        #endregion

        #region ** property

        protected internal override bool IsUnique
		{
			get
			{
				return true;
			}
		}

		#endregion

        protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
        {
			return null;
		}

		#region ** RtfElement

		// Read from input stream
		public override void Read(RtfReader br)
		{
			// Starting position
			RtfDocument.ValidateRtf(br.ReadChar() == '{');

			// Tag infomatinon
			RtfToken obj = br.ReadToken();
			// Only the token type and name are checked here; a numeric parameter on fonttbl is not
			// rejected.
			RtfDocument.ValidateRtf((obj is RtfControlWord) && obj.Name == "fonttbl");
			tagName = obj.Name;

			while (true)
			{
				// Save current position for read tag information.
				long pos = br.Position;
				
				// Read whitespace to '{' or '\'
				char ch = br.ReadChar();
				switch (ch)
				{
					case '{':
						// Rewinding hands the brace back to RtfFont.Read, which expects to consume
						// it itself.
						br.Position = pos;
						Add(new RtfFont(br));
						break;

					case ';':
					case '\n':
					case '\r':
						break;

					// A control word or space directly inside the table is rejected; each font
					// must be its own group.
					case '\\':
					case ' ':
						RtfDocument.ValidateRtf(false);
						break;

					case '}':
						return;

					default:
						throw new FormatException("Unknown RTF format.");
				}
			}
		}

		// Write to output stream
		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

		protected override void ValidateItem(RtfElement element)
		{
			if (!(element is RtfFont))
			{
				throw new ArgumentException("Collection for only RtfFont objects.");
			}
			base.ValidateItem (element);
        }

		/// <summary>
		/// Entries are numbered by list position: the first font gives {\f0, then its text, then }.
		/// Reordering items therefore changes every later font number.
		/// </summary>
		public override string ToString() {
			StringBuilder builder = new StringBuilder();

			builder.Append('\\').Append("fonttbl");
			for (int i = 0; i < Count; i++)
			{
				builder.Append('{');
				builder.Append('\\').Append('f').Append(i);
				builder.Append(this[i]);
				builder.Append('}');
			}

			return builder.ToString();
		}

		#endregion
	}
}
