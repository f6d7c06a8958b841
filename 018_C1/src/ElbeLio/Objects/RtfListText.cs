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
	/// Label paragraph of one list item; Fill computes its text from the items before it in the
	/// same section.
	/// </summary>
#if WINDOWS_UWP || ELBELIO
	public class RtfListText : RtfParagraph, IParagraphContent
#else
	internal class RtfListText : RtfParagraph, IParagraphContent
#endif
	{
		#region ** ctor

		internal RtfListText(RtfObject owner)
			: base(owner)
		{				
		}

		#endregion

		#region ** object model

		public int ListId
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _id;

		public int ListLevel
		{
			get { return _level; }
			set { _level = value; }
		}
		private int _level;

		#endregion

		#region ** level service
		
		/// <summary>
		/// Returns the level at index ListLevel in the template whose ListId matches, or null when
		/// there is none.
		/// </summary>
		internal RtfListLevel GetListLevel(ElbeLioDocument document = null)
		{
			if (document == null)
				document = Document;
			var listTable = document.Inner.ListTable;
			if (listTable != null)
			{
				foreach (RtfListTemplate listTemplate in listTable)
				{
					if (this.ListId == listTemplate.ListId)
					{
						var index = 0;
						foreach (RtfListLevel listLevel in listTemplate)
						{
							if (this.ListLevel == index)
							{
								return listLevel;
							}
							index++;
						}
					}
				}
			}
			return null;			
		}

		#endregion

#if WINDOWS_UWP || ELBELIO
		/// <summary>Gets the number format of the text's level (None when the document has no such level).</summary>
		public RtfListType ListType
		{
			get
			{
				var level = GetListLevel();
				return level != null ? level.ListType : RtfListType.None;
			}
		}

		/// <summary>Fills the text; with <paramref name="fillStyle"/> its number takes the level's font.</summary>
		internal void Fill(ElbeLioDocument document, bool fillStyle)
		{
			Fill(document);
			var level = fillStyle ? GetListLevel(document) : null;
			var number = Content.Count > 0 ? Content.List[0] as RtfString : null;
			if (level != null && number != null)
				number.Font = level.Text.Font;
		}

#endif
		internal void Fill(ElbeLioDocument document = null)
		{
			if (document == null)
				document = Document;
			var listTable = document.Inner.ListTable;

			var found = false;
			var oldIndex = -1;

			var section = this.SectionOwner;
			// One counter per level up to this item's level; deeper levels of earlier items are
			// never counted.
			var levels = new int[this.ListLevel + 1];
			foreach (var item in section.Content)
			{
				var paragraph = item as RtfParagraph;
				if (paragraph != null)
				{
					foreach (var subItem in paragraph.Content)
					{
						var listText = subItem as RtfListText;
						if (listText != null && this.ListId == listText.ListId)
						{
							if (listText == this)
							{
								found = true;
								break;
							}
							var newIndex = listText.ListLevel;
							// Moving back to a shallower level restarts the counters below it, so
							// after 1.1, 1.2 and then 2 the next sub item starts at 1 again.
							if (newIndex < oldIndex)
							{
								for (int index = newIndex + 1; index <= this.ListLevel; index++)
								{
									levels[index] = 0;
								}
							}
							if (newIndex <= this.ListLevel)	levels[newIndex]++;

							oldIndex = newIndex;
						}
					}
					if (found)	break;
				}
			}
			// Counts this item itself, so the first item of a list gets 1.
			levels[this.ListLevel]++;
		
			if (listTable != null)
			{
				foreach (RtfListTemplate listTemplate in listTable)
				{
					if (this.ListId == listTemplate.ListId)
					{
						var index = 0;
						foreach (RtfListLevel listLevel in listTemplate)
						{
							if (this.ListLevel == index)
							{
								this.Content.Clear();
								var listString = new RtfString(this);
								listString.Text = RtfListText.GetListText(listLevel, levels);
								this.Content.Add(listString);

								switch (listLevel.LevelChar)
								{
									case RtfListLevelChar.Nothing:
										break;
									case RtfListLevelChar.Space:
										this.Content.Add(new RtfString(" "));
										break;
									case RtfListLevelChar.Tab:
										this.Content.Add(new RtfString("\t"));
										break;
								}
								break;
							}
							index++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Valid only for 1 to 3999; anything else gives an empty string, for example 14 gives
		/// "XIV".
		/// </summary>
		private static string ToRomanNumeral(int number)
		{
			if (number > 0 && number < 4000)
			{
				if (number >= 1000)		return "M" + ToRomanNumeral(number - 1000);
				if (number >= 900)		return "CM" + ToRomanNumeral(number - 900);
				if (number >= 500)		return "D" + ToRomanNumeral(number - 500);
				if (number >= 400)		return "CD" + ToRomanNumeral(number - 400);
				if (number >= 100)		return "C" + ToRomanNumeral(number - 100);
				if (number >= 90)		return "XC" + ToRomanNumeral(number - 90);
				if (number >= 50)		return "L" + ToRomanNumeral(number - 50);
				if (number >= 40)		return "XL" + ToRomanNumeral(number - 40);
				if (number >= 10)		return "X" + ToRomanNumeral(number - 10);
				if (number >= 9)		return "IX" + ToRomanNumeral(number - 9);
				if (number >= 5)		return "V" + ToRomanNumeral(number - 5);
				if (number >= 4)		return "IV" + ToRomanNumeral(number - 4);
				if (number >= 1)		return "I" + ToRomanNumeral(number - 1);
			}
			return string.Empty;
		}

		private static string GetListText(RtfListLevel listLevel, int[] indexes)
		{
			var index = 0;
			var listText = new StringBuilder();
			var text = listLevel.LevelText;
			for (int i = 0; i < text.Length; i++)
			{
				var ch = text[i];
				if (ch < 32)
				{
					var formatText = string.Empty;
					// Control chars below 32 in the level text are placeholders filled in order
					// from the counters; StartAt shifts only the placeholder of this item's own
					// level. With StartAt 5 and counters {2, 3}, the first placeholder gives 2 and
					// the second 5 + 3 - 1 = 7.
					var offset = index == indexes.Length - 1 ? Math.Max(1, listLevel.StartAt) : 1;
					var number = Math.Max(1, offset + (indexes.Length > index ? indexes[index] : 1) - 1);
					index++;
					switch (listLevel.ListType)
					{
						case RtfListType.ArabicNumeral:
							formatText = number.ToString();
							break;
						case RtfListType.LowerLetter:
							// Letters are not wrapped, so numbers past 26 give chars after 'z'.
							formatText = new string((char)('a' + number - 1), 1);
							break;
						case RtfListType.LowerRomanNumeral:
							formatText = RtfListText.ToRomanNumeral(number).ToLower();
							break;
						case RtfListType.UpperLetter:
							formatText = new string((char)('A' + number - 1), 1);
							break;
						case RtfListType.UpperRomanNumeral:
							formatText = RtfListText.ToRomanNumeral(number);
							break;
						case RtfListType.OrdinalNumber:
							break;
						case RtfListType.CardinalTextNumber:
							break;
						case RtfListType.OrdinalTextNumber:
							break;
						case RtfListType.Bullet:
							formatText = "·";
							break;
						case RtfListType.ZeroArabicNumeral:
							formatText = number.ToString("D2");
							break;
						case RtfListType.Zero2ArabicNumeral:
							formatText = number.ToString("D3");
							break;
						case RtfListType.Zero3ArabicNumeral:
							formatText = number.ToString("D4");
							break;
						case RtfListType.Zero4ArabicNumeral:
							formatText = number.ToString("D5");
							break;
						case RtfListType.None:
							break;
					}
					listText.AppendFormat("{0}", formatText);
				}
				else
				{
					listText.Append(ch);
				}
			}

			return listText.ToString();
		}

		#region ** reader/writer

		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			writer.WriteName("listtext");

			base.Write(writer);

			writer.WriteEndGroup();

			if (this.ListId > 0)
			{
				writer.WriteNumber("ls", this.ListId);
				// Level 0 is the default, so ilvl is written only for deeper levels.
				if (this.ListLevel > 0)
				{
					writer.WriteNumber("ilvl", this.ListLevel);
				}
			}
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
	}
}
