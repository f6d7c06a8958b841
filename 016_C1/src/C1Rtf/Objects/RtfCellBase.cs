/*
 * Holds the four-sided border settings, back color and vertical alignment shared by table cells,
 * and converts borders between RTF control words and these fields. Read takes one border keyword
 * plus up to three trailing words through ReadBorderProperties and stores the result for the
 * matching side. WriteBorder turns one side back into control words appended to this collection,
 * which the collection's Write then emits. Color lookups go through Document, so they need the
 * cell to sit under a document in its owner chain.
 */
using System.Drawing;

namespace C1.C1Rtf.Objects
{
	internal	abstract class RtfCellBase : RtfCollection
	{
		/// <summary>
		/// Border widths start at 0, which makes WriteBorder emit nothing for that side until a
		/// width is set or read.
		/// </summary>
		private float   topBorderWidth = 0;
		private float   leftBorderWidth = 0;
		private float   rightBorderWidth = 0;
		private float   bottomBorderWidth = 0;
		private Color   backColor = Color.White;
		/// <summary>
		/// Black is also the color WriteBorder leaves out of the output, so a side left at this
		/// default gets no brdrcf word.
		/// </summary>
		private Color   topBorderColor = Color.Black;
		private Color   leftBorderColor = Color.Black;
		private Color   rightBorderColor = Color.Black;
		private Color   bottomBorderColor = Color.Black;
		private ContentAlignment verticalAlignment = ContentAlignment.TopLeft;
		private RtfBorderType   topBorderStyle = RtfBorderType.Single;
		private RtfBorderType   leftBorderStyle = RtfBorderType.Single;
		private RtfBorderType   rightBorderStyle = RtfBorderType.Single;
		private RtfBorderType   bottomBorderStyle = RtfBorderType.Single;

		#region Constructors
		protected RtfCellBase(RtfElement owner) : base(owner)
		{
		}

		internal RtfCellBase() : base()
		{
		}
		#endregion

		#region Properties
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
			}
		}

		public ContentAlignment VerticalAlignment
		{
			get
			{
				return this.verticalAlignment;
			}
			set
			{
				this.verticalAlignment = value;
			}
		}

		public float TopBorderWidth
		{
			get
			{
				return this.topBorderWidth;
			}
			set
			{
				this.topBorderWidth = value;
			}
		}

		public float LeftBorderWidth
		{
			get
			{
				return this.leftBorderWidth;
			}
			set
			{
				this.leftBorderWidth = value;
			}
		}

		public float RightBorderWidth
		{
			get
			{
				return this.rightBorderWidth;
			}
			set
			{
				this.rightBorderWidth = value;
			}
		}

		public float BottomBorderWidth
		{
			get
			{
				return this.bottomBorderWidth;
			}
			set
			{
				this.bottomBorderWidth = value;
			}
		}

		public Color TopBorderColor
		{
			get
			{
				return this.topBorderColor;
			}
			set
			{
				this.topBorderColor = value;
			}
		}

		public Color LeftBorderColor
		{
			get
			{
				return this.leftBorderColor;
			}
			set
			{
				this.leftBorderColor = value;
			}
		}

		public Color RightBorderColor
		{
			get
			{
				return this.rightBorderColor;
			}
			set
			{
				this.rightBorderColor = value;
			}
		}

		public Color BottomBorderColor
		{
			get
			{
				return this.bottomBorderColor;
			}
			set
			{
				this.bottomBorderColor = value;
			}
		}

		public RtfBorderType TopBorderStyle
		{
			get
			{
				return this.topBorderStyle;
			}
			set
			{
				this.topBorderStyle = value;
			}
		}

		public RtfBorderType LeftBorderStyle
		{
			get
			{
				return this.leftBorderStyle;
			}
			set
			{
				this.leftBorderStyle = value;
			}
		}

		public RtfBorderType RightBorderStyle
		{
			get
			{
				return this.rightBorderStyle;
			}
			set
			{
				this.rightBorderStyle = value;
			}
		}

		public RtfBorderType BottomBorderStyle
		{
			get
			{
				return this.bottomBorderStyle;
			}
			set
			{
				this.bottomBorderStyle = value;
			}
		}
		#endregion

		/// <summary>
		/// Appends the words for one border side to this collection; the last two characters of
		/// keyword pick the side, so keyword needs at least two characters. For example "brdrt"
		/// ends in "rt" and takes the top fields, "rh" reuses the bottom fields and "rv" the right
		/// ones, and any other ending leaves the width at 0 so nothing is added.
		/// </summary>
		internal void WriteBorder(string keyword)
		{
			float wBorder = 0;
			Color color = Color.Black;
			RtfBorderType borderKind = RtfBorderType.Single;

			switch (keyword.Substring(keyword.Length - 2))
			{
				case "rt":
					color = this.topBorderColor;
					wBorder = this.topBorderWidth;
					borderKind = this.topBorderStyle;
					break;
				case "rl":
					color = this.leftBorderColor;
					wBorder = this.leftBorderWidth;
					borderKind = this.leftBorderStyle;
					break;
				case "rr":
					color = this.rightBorderColor;
					wBorder = this.rightBorderWidth;
					borderKind = this.rightBorderStyle;
					break;
				case "rb":
					color = this.bottomBorderColor;
					wBorder = this.bottomBorderWidth;
					borderKind = this.bottomBorderStyle;
					break;
				case "rh":
					color = this.bottomBorderColor;
					wBorder = this.bottomBorderWidth;
					borderKind = this.bottomBorderStyle;
					break;
				case "rv":
					color = this.rightBorderColor;
					wBorder = this.rightBorderWidth;
					borderKind = this.rightBorderStyle;
					break;
			}

			// The side keyword comes first, then the style word, then brdrw, then brdrcf, which is
			// the positional order ReadBorderProperties expects.
			if (wBorder >0)
			{
				this.Add(new RtfControlWord(keyword));
				this.Add(new RtfControlWord(RtfDocument.FormatBorderType(borderKind)));
				this.Add(new RtfNumericControl("brdrw", wBorder));

				// brdrcf is written only for a color other than black.
				if (color !=Color.Black)
				{
					this.Add(new RtfNumericControl("brdrcf", this.Document.GetColorIndex(color)));
				}
			}
		}

		/// <summary>
		/// Helper member which read the command and the arguments from the automata and fill up the state (attributes) of this object.
		/// </summary>
		/// <param name="br">Is the source reader</param>
		public override void Read(RtfReader br)
		{
			// The position is saved so that anything other than a border keyword is put back for
			// the caller to read.
			long position = br.Position;
			RtfElement curRtfElem = this.ReadItem(br);
			string commandName = curRtfElem.Name;
			// The check looks for "brd" at characters 2 to 4, so a name such as "clbrdrt" passes,
			// while shorter names or non-tokens rewind and return with no change.
			if (!(curRtfElem is RtfToken) || commandName.Length < 5 || commandName.Substring (2, 3) !="brd" )
			{
				br.Position = position;
				return;
			}

			float wBorder	= 0;
			Color color		= Color.Black;
			RtfBorderType borderKind	= RtfBorderType.Single;
			this.ReadBorderProperties(br, out color, out wBorder, out borderKind);

			// The suffix picks the target: "rh" gives top and bottom the same values, "rv" gives
			// left and right the same values, and an unknown suffix rewinds to the saved position.
			switch(commandName.Substring (commandName.Length - 2))
			{
				case "rt":
					topBorderWidth = wBorder;
					topBorderStyle = borderKind;
					topBorderColor = color;
					break;
				case "rl":
					leftBorderWidth = wBorder;
					leftBorderStyle = borderKind;
					leftBorderColor = color;
					break;
				case "rr":
					rightBorderWidth = wBorder;
					rightBorderStyle = borderKind;
					rightBorderColor = color;
					break;
				case "rb":
					bottomBorderWidth = wBorder;
					bottomBorderStyle = borderKind;
					bottomBorderColor = color;
					break;
				case "rh":
					bottomBorderWidth = wBorder;
					bottomBorderStyle = borderKind;
					topBorderWidth = wBorder;
					topBorderStyle = borderKind;
					bottomBorderColor = color;
					topBorderColor = color;
					break;
				case "rv":
					rightBorderWidth = wBorder;
					rightBorderStyle = borderKind;
					leftBorderWidth = wBorder;
					leftBorderStyle = borderKind;
					rightBorderColor = color;
					leftBorderColor = color;
					break;
				default:
					br.Position = position;
					break;
			}
		}
 
		/// <summary>
		/// Ask it self to write its state into a output writer
		/// </summary>
		/// <param name="bw">Rtf buffer to load contents into</param>
		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}
 
		/// <summary>
		/// Returns the contents of this Row formated as RTF
		/// </summary>
		/// <returns>string contents of this objet.</returns>
		public override string ToString()
		{
			return base.ToString();
		}
		/// <summary>
		/// Is the helper to read border configuration of these cells
		/// </summary>
		/// <param name="reader">Is a buffer with the rtf code</param>
		/// <param name="color">Is the Color in the read rtf code</param>
		/// <param name="wBorder">Is the border size in the read rtf code</param>
		/// <param name="borderKind">Is the linestyle in the read rtf code</param>
		private void ReadBorderProperties(RtfReader reader, out Color color, out float wBorder, out RtfBorderType borderKind)
		{
			// Reads at most three control words after the border keyword, by position rather than
			// by name: first the style, then the width, then a color index. For example
			// \brdrs\brdrw15\brdrcf2 gives the style parsed from "brdrs", a width of 15/20 = 0.75,
			// and the color that Document.GetColor returns for 2.
			wBorder		= 0;
			color		= Color.Black;
			borderKind	= RtfBorderType.Single;

			for (int i = 0; ; i++)
			{
				long position = reader.Position;
				
				// The character is only peeked: the position steps back so ReadToken sees the
				// backslash, and any other character ends the loop without being consumed.
				char tempChar = reader.ReadChar();
				reader.Position--;
				if (tempChar != '\\')
				{
					return;
				}

				RtfToken rtfCommand = reader.ReadToken();
				if (rtfCommand == null)
				{
					return;
				}

				switch (i + 1)
				{
					case 1:
						borderKind = RtfDocument.ParseBorderType(rtfCommand.Name);
						break;
					case 2:
						wBorder = (float)rtfCommand.Value/20;
						break;
					case 3:
						color = this.Document.GetColor((int)rtfCommand.Value);
						break;
					// A fourth word is not part of the border, so the reader is put back before
					// it.
					default:
						reader.Position = position;
						return;
				}

			}
		}

	}

}
