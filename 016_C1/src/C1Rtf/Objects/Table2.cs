/*
 * Holds a run of RTF table rows. Read consumes consecutive rows for as long as the next token is
 * trowd. Write and BeforeWrite pass through to each row in order, and Write adds a newline after
 * each row.
 */
namespace C1.C1Rtf.Objects
{
	using System;
	using C1.C1Rtf;

	internal class Table2 : RtfElement
	{
		/// <summary>
		/// Leaves rows null, which IsEmpty reports as empty.
		/// </summary>
		internal Table2() { }
		public Table2(int rows, int cols)
		{
			this.rows = new RtfTable(this);
			for (int i = 0; i < rows; i++)
				this.rows.Add(new RtfTableRow(cols));
		}

		internal Table2(RtfReader br)
		{
			rows = new RtfTable(this);
			Read(br);
		}
		/// <summary>
		/// Backed by m_inTable, which defaults to true.
		/// </summary>
		public bool IsTopLevel
		{
			get
			{
				return m_inTable;
			}
			set
			{
				m_inTable = value;
			}
		}
		public int NestingLevel
		{
			get
			{
				return m_nestingLevel;
			}
			set
			{
				m_nestingLevel = value;
			}
		}
		public RtfTable Rows
		{
			get
			{
				return rows;
			}
		}
		public override bool IsEmpty
		{
			get
			{
				return rows == null || rows.Count == 0;
			}
		}
		public override void Read(RtfReader br)
		{
			while (br.Position < br.MaxPosition)
			{
				// The token is read only to look ahead. The reader is rewound so RtfTableRow
				// starts at the trowd itself. On any other token the reader is left on it for the
				// caller.
				long noTablePos = br.Position;

				RtfToken rr = br.ReadToken();
				if (rr != null && rr.Name.Equals("trowd"))
				{
					br.Position = noTablePos;
					rows.Add(new RtfTableRow(br));
				}
				else
				{
					br.Position = noTablePos;
					return;
				}
			}
		}

		public override void Write(RtfWriter bw)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				rows[i].Write(bw);
				bw.Write('\n');
			}
		}
		public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
		{
			for (int i = 0; i < rows.Count; i++)
				rows[i].BeforeWrite(document);
		}

		#region ToString
		public override string ToString()
		{
			return base.ToString();
		}
		#endregion

		private RtfTable rows = null;
		private bool m_inTable = true;
		private int m_nestingLevel = -1;
	}
}
