namespace C1.C1Rtf.Objects
{
	internal class RtfParagraph : RtfNavigator 
	{
		// fields
		private StyleGroup				border					= null;
		private RtfNavigator			content					= null;
		private float					firstIndent				= 0;
		private float					leftIndent				= 0;
		private float					rightIndent				= 0;
		private float					spaceBefore				= 0;
		private float					spaceAfter				= 0;
		private float					lineSpacing				= 0;
		private float					lineSpacingMultiplier	= 0;
		private bool					keepLines				= false;
		private bool					widowControl			= true;
		private bool					visible					= true;
		private ParagraphAlignment		alignment				= ParagraphAlignment.Left;

		// initialize instance constructors
		public RtfParagraph() 
		{
		}

		internal RtfParagraph(RtfReader reader) 
		{
			Read(reader);
		}

		// properties
		/// <summary>
		/// Get/set the first indent at the paragraph.
		/// </summary>
		public float FirstLineIndent
		{
			get { return firstIndent; }
			set { firstIndent = value; }
		}

		/// <summary>
		/// Get/set the left indent at the paragraph.
		/// </summary>
		public float LeftIndent
		{
			get { return leftIndent; }
			set { leftIndent = value; }
		}

		/// <summary>
		/// Get/set the right indent at the paragraph.
		/// </summary>
		public float RightIndent
		{
			get { return rightIndent; }
			set { rightIndent = value; }
		}

		/// <summary>
		/// Get/set the spacing before the paragraph.
		/// </summary>
		public float SpaceBefore
		{
			get { return spaceBefore; }
			set { spaceBefore = value; }
		}

		/// <summary>
		/// Get/set the spacing after the paragraph.
		/// </summary>
		public float SpaceAfter
		{
			get { return spaceAfter; }
			set { spaceAfter = value; }
		}

		/// <summary>
		/// Get/set the spacing after the paragraph.
		/// </summary>
		public float AfterSpacing
		{
			get { return spaceAfter; }
			set { spaceAfter = value; }
		}

		/// <summary>
		/// Get/set the border of the paragraph.
		/// </summary>
		public StyleGroup Border
		{
			get { return border; }
			set { border = value; }
		}

		/// <summary>
		/// Get/set paragraph alignment.
		/// </summary>
		public ParagraphAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		/// <summary>
		/// Get/set the line spacing of the paragraph.
		/// </summary>
		public float LineSpacing
		{
			get { return lineSpacing; }
			set { lineSpacing = value; }
		}

		/// <summary>
		/// Get/set the line spacing multiplier of the paragraph.
		/// </summary>
		public float LineSpacingMultiplier
		{
			get { return lineSpacingMultiplier; }
			set { lineSpacingMultiplier = value; }
		}

		/// <summary>
		/// Get/set whether the paragraph is visible.
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Get/set whether widow control is on.
		/// </summary>
		public bool WidowControl
		{
			get { return widowControl; }
			set { widowControl = value; }
		}

		/// <summary>
		/// Get/set whether the lines of the paragraph are kept together.
		/// </summary>
		public bool KeepLines
		{
			get { return keepLines; }
			set { keepLines = value; }
		}

		/// <summary>
		/// Get/set content of the paragraph.
		/// </summary>
		public RtfNavigator Content
		{
			get
			{
				if (content == null)
				{
					content = new RtfNavigator(this);
				}
				return content;
			}

			set { content = value; }
		}

		public override bool IsEmpty
		{
			get { return false; }
		}

		public override void Read(RtfReader reader)
		{
		}

		public override void Write(RtfWriter writer)
		{
			// The control words are rebuilt on every write and cleared afterwards, so paragraph
			// properties stay in fields and not in the child list.
			Clear();

			Add(new RtfControlWord("pard"));
			// use plain field to clear the style insert pard field
			if (parentGroup is RtfCell)
			{
				Add(new RtfControlWord("intbl"));
			}
			else
			{
				Add(new RtfControlWord("plain"));
			}

			switch (alignment) 
			{
				case ParagraphAlignment.Left:
					Add(new RtfControlWord("ql"));
					break;
				case ParagraphAlignment.Center:
					Add(new RtfControlWord("qc"));
					break;
				case ParagraphAlignment.Right:
					Add(new RtfControlWord("qr"));
					break;
				case ParagraphAlignment.Justified:
					Add(new RtfControlWord("qj"));
					break;
			}

			// A first-line indent is written only when it differs from the left indent. Zero space
			// before or after is omitted.
			if (firstIndent != leftIndent)
			{
				Add(new RtfNumericControl("fi", firstIndent));
			}

			Add(new RtfNumericControl("li", leftIndent));
			Add(new RtfNumericControl("ri", rightIndent));

			if (spaceBefore > 0f)
			{
				Add(new RtfNumericControl("sb", spaceBefore));
			}

			if (spaceAfter > 0f)
			{
				Add(new RtfNumericControl("sa", spaceAfter));
			}

			base.Write (writer);

			// This space ends the last control word so that text in the content is not read as
			// part of it.
			writer.Write(' ');

			// write content
			if (content != null)
			{
				content.Write(writer);
			}

			// write paragraph end flag;
			if (parentGroup is RtfCell)
			{
				new RtfControlWord("cell").Write(writer);
			}
			else
			{
				new RtfControlWord("par").Write(writer);
			}

			Clear();
		}

		public override void BeforeWrite(global::C1.C1Rtf.RtfDocument document)
		{
			if (content != null)
			{
				content.BeforeWrite(document);
			}
		}

		public override string ToString()
		{
			return base.ToString (); 
		}
	}
}
