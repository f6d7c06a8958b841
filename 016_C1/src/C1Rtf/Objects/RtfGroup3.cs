using System;
using C1.C1Rtf.Objects;

namespace C1.C1Rtf.Objects
{
	internal abstract class RtfGroup3 : RtfElement
	{
		internal RtfElement currentItem	= null;
		private RtfShapeProperties children = null;

		#region Constructors
		protected RtfGroup3() : base()
		{
			this.children = new RtfShapeProperties(this);
		}

		protected RtfGroup3(string name) : base(name)
		{
			this.children = new RtfShapeProperties(this);
		}

		protected RtfGroup3(string name, object value) : base(name, value)
		{
			this.children = new RtfShapeProperties(this);
		}
		#endregion

		public virtual int Count
		{
			get
			{
				return 0;
			}
		}

		public RtfShapeProperties Children
		{
			get
			{
				return this.children;
			}
		}

		public RtfElement ActiveItem
		{
			get
			{
				return ((this.currentItem == null)
					? this
					: this.currentItem);
			}
		}

		public virtual int Add(RtfElement obj)
		{
			return -1;
		}

		protected virtual bool ShouldAddKeyword(RtfToken rtfCommand)
		{
			return true;
		}

		protected internal virtual RtfContainer ReadGroupContent(
			RtfReader br,
			string name)
		{
			return null;
		}

		internal RtfElement ReadItem(RtfReader reader)
		{
			long position = reader.Position;
			char element = reader.ReadChar();

			bool thisIsTxRtfObject = (this is RtfContainer2);

			// End of line. Skip.
			if ((element == '\n') || (element == '\r'))
			{
				return null;
			}

            // The start of a group. So get its command
            //
            if (element == '{')
            {
				RtfToken rtfCommand = reader.ReadToken();
                // rewind and call our child factory
                reader.Position = position;
				RtfElement childObject = ReadGroupContent(
					reader,
					(rtfCommand == null) ? "" : rtfCommand.Name);
				this.currentItem = this;
                return childObject;
            }

            // The end of a group. So return the owner of this
            //
            if (element == '}')
            {
                return this;
            }

            // If the current element is a '\' the new value is the next element in the stream
            //
            if (element == '\\')
			{
				reader.Position = position;
				RtfToken rtfCommand = reader.ReadToken();
                if (rtfCommand != null)
                {
                    // If this has no name and the passed element has no name
                    // take the passed element name as the name of this element
                    //
                    if (this.keywordName == null && rtfCommand is RtfControlWord && this.Count == 0)
                    {
						if (rtfCommand.Name.Equals("*"))
						{
							return rtfCommand;
						}
						this.keywordName = rtfCommand.Name;
						return rtfCommand;
					}

					// Just normal processing of the idea 
					// that an element is child of some kind of element
					//
					if (this.ShouldAddKeyword(rtfCommand) || reader.Document.ShowPen)
					{
						this.Add(rtfCommand);
					}
					return rtfCommand;
				}
				else
				{
					// Rewind the byte written, so to don't loose the '\'
					reader.Position -= 1;
					element = reader.ReadChar();
					if (element != '\\')
					{
						return null;
					}
				}
			}

			// Running into space or semicolon means the end of this element
            // when we are a 'tx.RtfObject' we want to process this information, otherwise we skip.
			//
			if (!thisIsTxRtfObject)
			{
				if (element == ' ')
				{
					this.currentItem.HasSpace = true;
					return null;
				}
				else if (element == ';')
				{
					this.currentItem.HasSemicolon = true;
					return null;
				}
			}

			// This element has to be a string, rewind to process the string and
			// then process the the remainder if any
			reader.Position -= 1;
			string text = reader.ReadString();
			if (text.Length == 0)
			{
				return null;
			}

			if (!thisIsTxRtfObject && text[text.Length - 1] == ';')
			{
				text = text.Substring(0, text.Length -1);
				reader.Position -= 1;
			}

			RtfElement v = new TextRun(text);
			this.Add(v);

			this.currentItem = this;
			return v;
		}
	}

}
