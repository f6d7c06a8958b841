using System;
using System.Drawing;

namespace C1.C1Rtf.Objects
{
	internal	class RtfCell : RtfCellBase
	{
		private float width = 120;
		private float rightEdge = 0;
		private RtfNavigator   borders = null;
		private int padding = 0;
		private RtfCellMerge merge = 0;

		/// <summary>The RtfRow object is owning this cell</summary>
		internal RtfCell(RtfTableRow row) : base(row)
		{
		}

		/// <summary>The object consisted by values read from the rtf stream</summary>
		internal RtfCell(RtfReader br) : base()
		{
			Read(br);
		}

		#region Properties

        public RtfNavigator Borders
        {
            get
            {
                if (this.borders == null)
                {
                    this.borders = new RtfNavigator(this);
                }
                return this.borders;
            }
            set
            {
                this.borders = value;
            }
        }

		public float Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		public float RightEdge
		{
			get
			{
				return this.rightEdge;
			}
			set
			{
				this.rightEdge = value;
			}
		}
		#endregion

        #region Implementation (shortcuts)

        internal RtfTableRow OwningRow
        {
            get 
            {
                return (RtfTableRow)this.owner;
            }
        }

        internal Table2 Table
        {
            get
            {
                return (Table2)this.owner.owner;
            }
        }

        #endregion

        internal void ReadCell(RtfReader reader)
{
}

		internal void WriteBorders(RtfWriter writer)
		{
            if (this.borders != null)
            {
                this.borders.Write(writer);
            }
		}

		/// <summary>
		/// Helper member which read the command and the arguments from the automata and fill up the state (attributes) of this object.
		/// </summary>
		/// <param name="br">Is the source reader</param>
		public override void Read(RtfReader br)
		{
			bool defined = false;
			while (br.Position < br.MaxPosition)
			{
				long curPos = br.Position;
				RtfElement c = this.ReadItem(br);

                if (c is RtfToken && c.Name.Equals("row"))
                {
                    this.Add(c);
                    return;
                }
                // a cell-definition word after this cell's cellx begins the next cell: the row reads it
                if (c is RtfToken && c.Name.StartsWith("cl") && defined)
                {
                    br.Position = curPos;
                    return;
                }
                else
                {
                    this.Add(c);
                    defined |= c is RtfToken && c.Name.Equals("cellx");
                }
			}
		}

		/// <summary>
		/// Ask it self to write its state into a output writer
		/// </summary>
		/// <param name="bw">Rtf buffer to load contents into</param>
		public override void Write(RtfWriter bw)
		{
            this.Clear();

            RtfCellMerge merge = this.merge;
            switch (merge)
            {
                case RtfCellMerge.first:
                case RtfCellMerge.firstMerged:
                    this.Add(new RtfControlWord("clvmgf"));
                    break;
                case RtfCellMerge.merged:
                    this.Add(new RtfControlWord("clmrg"));
                    break;
                case RtfCellMerge.last:
                    this.Add(new RtfControlWord("clvmrg"));
                    break;
                case RtfCellMerge.lastMerged:
                    this.Add(new RtfControlWord("clvmrg"));
                    break;
            }
            switch (this.VerticalAlignment)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    this.Add(new RtfControlWord("clvertalb"));
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    this.Add(new RtfControlWord("clvertalc"));
                    break;
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    this.Add(new RtfControlWord("clvertalt"));
                    break;
            }

			this.WriteBorder("");
			this.WriteBorder("");
			this.WriteBorder("");
			this.WriteBorder("");

			this.Add(new RtfNumericControl("clcbpat", this.Document.GetColorIndex(this.BackColor)));
			this.Add(new RtfControlWord("clftsWidth3"));
			this.Add(new RtfNumericControl("clwWidth", this.width));
			if (padding > 0)
			{
				this.Add(new RtfNumericControl("clpadl", padding / 2));
				this.Add(new RtfNumericControl("clpadt", padding / 2));
				this.Add(new RtfNumericControl("clpadr", padding / 2));
				this.Add(new RtfNumericControl("clpadb", padding / 2));
				this.Add(new RtfControlWord("clpadfl3"));
				this.Add(new RtfControlWord("clpadft3"));
				this.Add(new RtfControlWord("clpadfr3"));
				this.Add(new RtfControlWord("clpadfb3"));
			}

			this.Add(new RtfNumericControl("cellx", this.rightEdge));
			base.Write(bw);

			bw.Write(' ');

			this.Clear();
		}

        /// <summary>
        /// This method is called in order to do previous and early checks and remove unused info before writing.
        /// </summary>
        /// <param name="document">the document</param>
        public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
        {
            if (this.borders != null)
            {
                this.borders.BeforeWrite(document);
            }
        }

		/// <summary>
		/// Returns the contents of this Cell formated as RTF
		/// </summary>
		/// <returns>string content of this objet.</returns>
		public override string ToString()
		{
			return base.ToString();
		}
	}

}
