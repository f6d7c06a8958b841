/*
 * Parses and writes the \colortbl group, which accepts only RtfColor children. Read requires '{'
 * and a bare colortbl word, then scans character by character. A backslash is handed to RtfColor,
 * separators are skipped, and '}' ends the table. Writing goes through RtfContainer.Write, which
 * puts ';' right after the name, as in {\colortbl;\red255\green0\blue0;}.
 */
using System;

namespace C1.C1Rtf.Objects
{
	internal class RtfColorTable : RtfContainer
	{
		#region ** public contructor

		public RtfColorTable()
			: base("colortbl")
		{
		}

		internal RtfColorTable(RtfReader br)
		{
			this.Read(br);
		}

		#endregion

		/// <summary>
		/// Because HasSpace is not set, Write follows the group name with ';' rather than a space.
		/// </summary>
		protected internal override bool HasNameSemicolon
		{
			get
			{
				return true;
			}
		}

		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			return null;
		}

		public override void Read(RtfReader br)
		{
			RtfDocument.ValidateRtf(br.ReadChar() == '{');

			RtfToken obj = br.ReadToken();
			// The control word must carry no numeric parameter, so \colortbl1 is rejected.
			RtfDocument.ValidateRtf(obj != null && obj.Name == "colortbl" && obj.Value == null);

			tagName = obj.Name;

			while (true)
			{
				long pos = br.Position;

				char ch = br.ReadChar();
				switch (ch)
				{
					case '\\':
						// Rewinding lets RtfColor.Read see the backslash as the start of its \red
						// token.
						br.Position = pos;
						Add(new RtfColor(br));
						break;
					// Separators carry no data here; a bare ';' adds no entry, and each RtfColor
					// writes its own semicolon on output.
					case ';':
					case '\n':
					case '\r':
						break;

					// Nested groups and spaces are not accepted directly inside the table.
					case '{':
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

		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

		protected override void ValidateItem(RtfElement element)
		{
			if (!(element is RtfColor))
			{
				throw new ArgumentException("Collection for only RtfColor objects.");
			}
			base.ValidateItem(element);
		}

		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			builder.Append('\\').Append("colortbl").Append(';');
			for (int i = 0; i < this.Count; i++)
			{
				builder.Append(this[i]);
			}

			return builder.ToString();
		}
	}
}
