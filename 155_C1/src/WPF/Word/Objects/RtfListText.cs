/*
 * Represents the number or bullet text at the start of a list paragraph, tied to a list by ListId
 * and to a zero-based level by ListLevel. Both values start from the document's current list id
 * and level, and setting either one writes it back to the document too. Fill counts earlier
 * entries of the same list in the section and formats the counts with the matching template level
 * through GetListText and ToRomanNumeral. It then replaces the content with the result. Write
 * emits a listtext group followed by ls and ilvl.
 */
using System;
using System.Xml;
using System.Text;
using System.ComponentModel;
using System.IO;

namespace C1.WPF.Word.Objects
{
	/// <exclude/>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	internal class RtfListText : RtfParagraph, IParagraphContent
	{
		private int _level;
		private int _id;
		internal RtfListText(RtfObject owner)
			: base(owner)
		{
			// Without an owner, both values stay 0 and no document is consulted.
			if (owner != null)
			{
				_level = owner.Document.ListLevel;
				_id = owner.Document.ListId;
			}
		}

		public int ListId
		{
			get { return _id; }
			set
			{
				Document.ListId = _id = value;
			}
		}

		public int ListLevel
		{
			get { return _level; }
			set
			{
				Document.ListLevel = _level = value;
			}
		}

		/// <summary>
		/// Returns the level at zero-based position ListLevel in the first template whose ListId
		/// matches. It returns null when there is no list table, no matching template, or too few
		/// levels. A null document means this object's own Document.
		/// </summary>
		internal RtfListLevel GetListLevel(ElbeLioDocument document = null)
		{
			if (document == null)
			{
				document = Document;
			}

			var list = document.Inner.ListTable;
			if (list != null)
			{
				foreach (RtfListTemplate temp in list)
				{
					if (this.ListId == temp.ListId)
					{
						int index = 0;
						foreach (RtfListLevel level in temp)
						{
							if (this.ListLevel == index)
							{
								return level;
							}
							++index;
						}
						
					}
				}
			}
			return null;
		}

		internal void Fill(ElbeLioDocument document = null, bool fillStyle = false)
		{
			if (document == null)
			{
				document = Document;
			}

			var list = document.Inner.ListTable;

			var find = false;
			var prvLevel = -1;
			var section = SectionOwner;
			// One counter per level, from 0 up to this entry's level.
			var values = new int[ListLevel + 1];

			// Scans, in order, only the paragraphs that sit directly in the section content, and
			// stops at this entry; entries with another ListId are ignored.
			foreach (RtfObject obj in section.Content)
			{
				var paragraph = obj as RtfParagraph;
				if (paragraph != null)
				{
					foreach (RtfObject item in paragraph.Content)
					{
						var listText = item as RtfListText;
						if (listText != null)
						{
							if (this.ListId == listText.ListId)
							{
								if (listText == this)
								{
									find = true;
									break;
								}
								var curLevel = listText.ListLevel;
								// When the level goes back up, the deeper counters restart.
								// Example with ListLevel 1 and earlier levels 0, 1, 1, 0: values
								// go [1,0], [1,1], [1,2], then the last 0 clears values[1] and
								// gives [2,0]. The increment after the loop makes this entry
								// [2,1].
								if (curLevel < prvLevel)
								{
									for (int i = curLevel + 1; i <= ListLevel; ++i)
									{
										values[i] = 0;
									}
								}
								if (curLevel <= ListLevel)
								{
									values[curLevel]++;
								}
								prvLevel = curLevel;
							}
						}
					}
					if (find) break;
				}
			}

			// Counts this entry itself at its own level.
			values[ListLevel]++;

			if (list != null)
			{
				foreach (RtfListTemplate temp in list)
				{
					if (this.ListId == temp.ListId)
					{
						int index = 0;
						foreach (RtfListLevel level in temp)
						{
							if (this.ListLevel == index)
							{
								// Existing content is replaced by the number text, followed by the
								// separator that LevelChar selects.
								Content.Clear();
								var text = new RtfString(this);
								text.Text = GetListText(level, values);
								Content.Add(text);
								switch (level.LevelChar)
								{
									case RtfListLevelChar.Nothing:		
										break;
									case RtfListLevelChar.Space:
										Content.Add(new RtfString(" "));
										break;
									case RtfListLevelChar.Tab:
										Content.Add(new RtfString("\t"));
										break;
								}
								break;
							}
							++index;
						}
					}
				}
			}
		}


		/// <summary>
		/// Greedy conversion that takes off the largest symbol on each call, e.g. 1994 gives M + CM
		/// + XC + IV = MCMXCIV. Numbers outside 1 to 3999 give an empty string.
		/// </summary>
		private static string ToRomanNumeral(int number)
		{
			if (number > 0 && number < 4000)
			{
				if (number >= 1000)
				{
					return "M" + ToRomanNumeral(number - 1000);
				}

				if (number >= 900)
				{
					return "CM" + ToRomanNumeral(number - 900);
				}

				if (number >= 500)
				{
					return "D" + ToRomanNumeral(number - 500);
				}

				if (number >= 400)
				{
					return "CD" + ToRomanNumeral(number - 400);
				}

				if (number >= 100)
				{
					return "C" + ToRomanNumeral(number - 100);
				}

				if (number >= 90)
				{
					return "XC" + ToRomanNumeral(number - 90);
				}

				if (number >= 50)
				{
					return "L" + ToRomanNumeral(number - 50);
				}

				if (number >= 40)
				{
					return "XL" + ToRomanNumeral(number - 40);
				}

				if (number >= 10)
				{
					return "X" + ToRomanNumeral(number - 10);
				}

				if (number >= 9)
				{
					return "IX" + ToRomanNumeral(number - 9);
				}

				if (number >= 5)
				{
					return "V" + ToRomanNumeral(number - 5);
				}

				if (number >= 4)
				{
					return "IV" + ToRomanNumeral(number - 4);
				}

				if (number >= 1)
				{
					return "I" + ToRomanNumeral(number - 1);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Copies LevelText, replacing each character below a space with a formatted counter; the
		/// n-th such character uses indexes[n]. Example: two placeholders each followed by a dot,
		/// with indexes [2,1] and ArabicNumeral, give 2.1.
		/// </summary>
		private static string GetListText(RtfListLevel listLevel, int[] indexes)
		{
			int index = 0;
			var sb = new StringBuilder();
			var text = listLevel.LevelText;
			for (int i = 0; i < text.Length; ++i)
			{
				var c = text[i];
				if (c < ' ')
				{
					var format = string.Empty;
					// StartAt (at least 1) applies only to the placeholder at the last index; the
					// others start at 1. num is startAt plus the counter minus one, so counter 1
					// with StartAt 5 gives 5. A placeholder past the array end uses startAt
					// itself.
					int startAt = index == indexes.Length - 1 ? Math.Max(1, listLevel.StartAt) : 1;
					int num = Math.Max(1, startAt + (indexes.Length > index ? indexes[index] : 1) - 1);
					++index;
					var t = listLevel.ListType;
					switch (t)
					{
						case RtfListType.ArabicNumeral:
							format = num.ToString();
							break;
						case RtfListType.LowerLetter:
							// Letters count from a, so num 3 gives c.
							format = new String((char)('a' + num - 1), 1);
							break;
						case RtfListType.LowerRomanNumeral:
							format = ToRomanNumeral(num).ToLower();
							break;
						case RtfListType.UpperLetter:
							format = new String((char)('A' + num - 1), 1);
							break;
						case RtfListType.UpperRomanNumeral:
							format = ToRomanNumeral(num);
							break;
						case RtfListType.ZeroArabicNumeral:
							// D2 to D5 pad with leading zeros, e.g. 7 becomes 07 with D2.
							format = num.ToString("D2");
							break;
						case RtfListType.Zero2ArabicNumeral:
							format = num.ToString("D3");
							break;
						case RtfListType.Zero3ArabicNumeral:
							format = num.ToString("D4");
							break;
						case RtfListType.Zero4ArabicNumeral:
							format = num.ToString("D5");
							break;
						case RtfListType.Bullet:
							format = "·";
							break;
						// These types, and any type not listed, put no text in place of the
						// placeholder.
						case RtfListType.None:
						case RtfListType.CardinalTextNumber:
						case RtfListType.OrdinalNumber:
						case RtfListType.OrdinalTextNumber:
						default:
							break;
					}
					sb.AppendFormat("{0}", format);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			writer.WriteName("listtext");
			var listTable = Document.Inner.ListTable;
			// Uses the template of the list table whose ListId matches.
			RtfListTemplate template = null;
			if (listTable != null)
			{
				foreach (RtfListTemplate temp in listTable)
				{
					if (this.ListId == temp.ListId)
					{
						template = temp;
						break;
					}
				}
			}
			// Here ListLevel is treated as zero-based, as in GetListLevel, so the level at
			// ListLevel is written.
			if (template != null && ListLevel >= 0 && ListLevel < template.Count)
			{
				// Writes a clone of the level's Text with its text set to the raw LevelText, then
				// writes it again with a tab. The counters computed by Fill are not used here.
				var level = template[this.ListLevel];
				var str = level.Text.Clone() as RtfString;
				str.Text = level.LevelText;
				str.Write(writer);
				str.Text = "\t";
				str.Write(writer);
			}
			else
			{
				base.Write(writer);
			}
			writer.WriteEndGroup();
			// ls is written only for a positive ListId, and ilvl only for a level above 0, so
			// level 0 is written with no ilvl.
			if (ListId > 0)
			{
				writer.WriteNumber("ls", ListId);
				if (ListLevel > 0)
				{
					writer.WriteNumber("ilvl", ListLevel);
				}
			}
		}

		internal override void Read(XmlReader reader)
		{

		}

		/// <summary>
		/// Emits only an empty annotation element.
		/// </summary>
		internal override void Write(XmlWriter writer)
		{
			var ns = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("aml", "annotation", ns);

			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
			
		}

		internal override void Write(TextWriter writer)
		{
			
		}
	}
}
