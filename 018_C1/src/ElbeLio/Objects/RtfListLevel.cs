using System;
using System.Text;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
#else
namespace C1.ElbeLio.Objects
{
#endif
	/// <summary>
	/// One level of a list template: label format, start number, indents and the label text
	/// template with its number placeholders.
	/// </summary>
	internal class RtfListLevel : RtfObject
	{
		#region ** fields

		private bool _word6;

		private string _text;
		private string _numbers;
		private RtfParagraph _paragraph;

		#endregion

		#region ** ctor

		internal RtfListLevel(RtfListTemplate owner)
			: base(owner)
		{
			Init();
		}

		private void Init()
		{
			_paragraph = new RtfParagraph(this);
			_paragraph.Add(new RtfString(_paragraph));

			ListType = RtfListType.ArabicNumeral;
		}

		#endregion

		#region ** object model

		public int Level
		{
			get;
			internal set;
		}

		public int StartAt
		{
			get;
			set;
		}

		public float LevelIndent
		{
			get;
			set;
		}

		public float LevelSpace
		{
			get;
			set;
		}

		public string LevelText
		{
			get { return _text != null ? _text : string.Empty; }
			set { _text = value; }
		}

		/// <summary>
		/// Stored as a string with one char per entry; the getter returns each char's code, so an
		/// empty or unset value gives an empty array and a null or empty assignment clears it.
		/// </summary>
		public int[] LevelNumbers
		{
			get
			{
				var temp = _numbers != null ? _numbers : string.Empty;
				var numbers = new int[temp.Length];
				for (int index = 0; index < temp.Length; index++)
				{
					numbers[index] = temp[index];
				}
				return numbers;
			}
			set
			{
				_numbers = null;
				if (value != null)
				{
					var sb = new StringBuilder();
					for (int index = 0; index < value.Length; index++)
					{
						sb.Append((char)value[index]);
					}
					if (sb.Length > 0)
					{
						_numbers = sb.ToString();
					}
				}
			}
		}

		public RtfListType ListType
		{
			get;
			set;
		}

		public RtfListLevelChar LevelChar
		{
			get;
			set;
		}

		public RtfHorizontalAlignment Alignment
		{
			get;
			set;
		}

		internal RtfParagraph Paragraph
		{
			get { return _paragraph; }
		}

		internal RtfString Text
		{
			get { return _paragraph.Content[0] as RtfString; }
		}

		#endregion

		#region ** reader/writer

		/// <summary>
		/// Collects the text of a levelnumbers or leveltext group until that group closes, dropping
		/// the trailing semicolons.
		/// </summary>
		private string ReadNumbers(RtfReader reader)
		{
			var depth = reader.Depth;
			var sb = new StringBuilder();
			while (reader.Read())
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						var nameAttribure = (RtfNameElement)reader.Element;
						var attributeName = reader.Name;
						RtfInnerDocument.RtfFormat(reader);
						break;

					case RtfElementType.NumberAttribure:
						var numberAttribure = (RtfNumberElement)reader.Element;
						var numberAttributeName = reader.Name;
						switch (numberAttributeName)
						{
							case "leveltemplateid":
								break;

							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						var ordinaryGroup = (RtfGroupElement)reader.Element;
						// The group is finished only when a closing brace takes the reader above
						// the depth it started at.
						if (depth > reader.Depth && ordinaryGroup.Clossed)
						{
							return sb.ToString().TrimEnd(';');
						}
						ElbeLioDocument.RtfTest(depth <= reader.Depth);
						break;

					case RtfElementType.TextAttribute:
						sb.Append(reader.Value);
						break;

					case RtfElementType.NewLine:
						break;

					case RtfElementType.Semicolon:
						break;

					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
			return sb.ToString().TrimEnd(';');
		}

		internal override void Read(RtfReader reader)
		{
			var depth = reader.Depth;
			while(reader.Read())
			{
				switch(reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						var nameAttribure = (RtfNameElement)reader.Element;
						var attributeName = reader.Name;
						switch(attributeName)
						{
							case "lvltentative":
								break;

							case "levelpicturenosize":
								break;

							case "jclisttab":
								break;

							case "levelnumbers":
								var numbers = ReadNumbers(reader);
								if (numbers.Length > 0)
								{
									_numbers = numbers;
								}
								break;

							case "leveltext":
								var text = ReadNumbers(reader);
								if (text.Length > 0 && text.Length - 1 == text[0])
								{
									_text = text.Substring(1);
								}
								break;

							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;

					case RtfElementType.NumberAttribure:
						var numberAttribure = (RtfNumberElement)reader.Element;
						var numberAttributeName = reader.Name;
						switch(numberAttributeName)
						{
							case "levelprev":
								break;

							case "levelprevspace":
								break;

							case "levellegal":
								break;

							case "levelnorestart":
								break;

							case "levelpicture":
								break;

							case "levelstartat":
								this.StartAt = numberAttribure.Number;
								break;

							case "levelnfc":
								ListType = (RtfListType)numberAttribure.Number;
								break;

							case "levelnfcn":
								ListType = (RtfListType)numberAttribure.Number;
								break;

							case "leveljc":
								Alignment = (RtfHorizontalAlignment)numberAttribure.Number;
								break;

							case "levelold":
								_word6 = numberAttribure.Number == 1;
								break;

							case "levelindent":
								// RTF stores these in twips; dividing by 20 gives points, so 360
								// becomes 18.
								LevelIndent = numberAttribure.Number / 20f;
								break;

							case "levelspace":
								LevelSpace = numberAttribure.Number / 20f;
								break;

							case "levelfollow":
								LevelChar = (RtfListLevelChar)numberAttribure.Number;
								break;

							case "f":
								// The font attribute goes to the label's string, so the level
								// keeps its own bullet or number font.
								Text.ReadAttribure(reader);
								Text.SetFont(reader, Text.Font);
								break;

							case "fi":
							case "li":
							case "lin":
								Paragraph.ReadAttribure(reader);
								break;

							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						var ordinaryGroup = (RtfGroupElement)reader.Element;
						if (depth > reader.Depth && ordinaryGroup.Clossed)
						{
							return;
						}
						ElbeLioDocument.RtfTest(depth <= reader.Depth);
						break;

					case RtfElementType.NewLine:
						break;

					case RtfElementType.TextAttribute:
						break;

					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}

		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			writer.WriteName("listlevel");

			writer.WriteNumber("levelnfc", (int)this.ListType);
			writer.WriteNumber("leveljc", (int)this.Alignment);
			writer.WriteNumber("levelfollow", (int)this.LevelChar);
			writer.WriteNumber("levelstartat", this.StartAt);
			writer.WriteNumber("levelspace", this.LevelSpace);
			writer.WriteNumber("levelindent", this.LevelIndent);

			writer.WriteStartGroup();
			writer.WriteName("leveltext");
			if (!string.IsNullOrEmpty(_text))
			{
				// Writes the length prefix that the reader checks, so written text reads back
				// unchanged.
				writer.WriteText(new string((char)_text.Length, 1), false);
				writer.WriteText(this._text, true);
			}
			writer.WriteSemicolon();
			writer.WriteEndGroup();

			writer.WriteStartGroup();
			writer.WriteName("levelnumbers");
			if (!string.IsNullOrEmpty(_numbers))
			{
				writer.WriteText(this._numbers, true);
			}
			writer.WriteSemicolon();
			writer.WriteEndGroup();

			this.Text.WriteFont(writer);

			var fi = Paragraph.FirstLineIndent;
			var li = Paragraph.LeftIndent;
			// fi is written relative to li, so a first-line indent of 0 with li 18 is written as
			// -18.
			writer.WriteNumber("fi", fi - li);
			writer.WriteNumber("li", li);
			writer.WriteNumber("lin", li);

			writer.WriteEndGroup();
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
		    const string nsAml = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("aml", "annotation", nsAml);

			writer.WriteEndElement();
		}

		internal override void Read(System.IO.TextReader reader)
		{
		}

		internal override void Write(System.IO.TextWriter writer)
		{
		}

		#endregion

		#region ** overrides

		internal override void Reset()
		{
			base.Reset();

			Init();
		}

		internal override void BeforeWrite(ElbeLioDocument document)
		{
			base.BeforeWrite(document);

			if (_paragraph != null)
			{
				_paragraph.BeforeWrite(document);				
			}
		}

		#endregion
	}
}
