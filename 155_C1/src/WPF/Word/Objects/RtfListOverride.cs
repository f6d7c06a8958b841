/*
 * Holds one list override entry owned by an RtfListTable: its list id, level and format counts,
 * its ls number, and whether listoverridestartat was seen. Read fills these from the control words
 * inside the entry's group and returns when that group closes. The RTF Write emits nothing, and
 * the XML Write emits an empty annotation element.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.IO;

namespace C1.WPF.Word.Objects
{
	/// <exclude/>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	internal class RtfListOverride : RtfObject
	{
		/// <summary>
		/// These keep the raw counts as set; the getters clamp them.
		/// </summary>
		private int _levels;
		private int _formats;

		internal RtfListOverride(RtfListTable owner)
			: base(owner)
		{
			Init();
		}

		private void Init()
		{

		}

		public int Id { get; internal set; }

		public int LevelCount
		{
			// Clamps to the range 0 to 9, so a stored 12 reads as 9 and a stored -3 as 0.
			get { return Math.Max(0, Math.Min(_levels, 9)); }
			set { _levels = value; }
		}

		public int FormatLevelCount
		{
			get { return Math.Max(0, Math.Min(_formats, 9)); }
			set { _formats = value; }
		}

		public int ListOrder { get; set; }

		public bool IsOverrideStartAt { get; set; }

		internal override void Read(RtfReader reader)
		{
			// Depth at entry; the loop ends once a closed group takes the reader below it.
			int level = reader.Depth;
			while (reader.Read(false))
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						var name = (RtfNameElement)reader.Element;
						// A listoverridestartat word only sets the flag; every other name word
						// goes to RtfInnerDocument.RtfFormat.
						if(reader.Name == "listoverridestartat")
						{
							IsOverrideStartAt = true;
						}
						else
						{
							RtfInnerDocument.RtfFormat(reader);
						}
						break;
					case RtfElementType.NumberAttribure:
						var number = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "listid":
								Id = number.Number;
								break;
							case "listoverridecount":
								LevelCount = number.Number;
								break;
							case "ls":
								ListOrder = number.Number;
								break;
							case "listoverrideformat":
								FormatLevelCount = number.Number;
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						var ungroup = (RtfGroupElement)reader.Element;
						// Returns only on a closed group that drops below the starting depth.
						// Otherwise RtfTest receives the condition that the depth is still at or
						// above the start.
						if (level > reader.Depth && ungroup.Clossed)
						{
							return;
						}
						ElbeLioDocument.RtfTest(level <= reader.Depth);
						break;
					// New lines and text attributes inside the entry are skipped.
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
			
		}

		internal override void Read(XmlReader reader)
		{
		}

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

		internal override void Reset()
		{
			base.Reset();
			Init();
		}
	}
}
