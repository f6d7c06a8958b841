using System;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
#else
namespace C1.ElbeLio.Objects
{
#endif
	/// <summary>
	/// One entry of the list override table, linking an ls number to a list id.
	/// </summary>
	internal class RtfListOverride : RtfObject
	{
		#region ** fields

		private int _levels;
		private int _formats;

		#endregion

		#region ** ctor.

		internal RtfListOverride(RtfListOverrideTable owner)
			: base(owner)
		{
			Init();
		}

		private void Init()
		{
		}

		#endregion

		#region ** object model

		public int Id
		{
			get;
			internal set;
		}

		public int LevelCount
		{
			// Clamped to 0..9 on read, so 12 reads as 9 and -1 as 0, while the raw value is kept.
			get { return Math.Max(0, Math.Min(_levels, 9)); }
			set { _levels = value; }
		}

		public int FormatLevelCount
		{
			get { return Math.Max(0, Math.Min(_formats, 9)); }
			set { _formats = value; }
		}

		public bool IsOverrideStartAt
		{
			get;
			set;
		}

		#endregion

		#region ** reader/writer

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
							case "listoverridestartat":
								IsOverrideStartAt = true;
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
							case "ls":
								break;

							case "listid":
								Id = numberAttribure.Number;
								break;

							case "listoverridecount":
								LevelCount = numberAttribure.Number;
								break;

							case "listoverrideformat":
								FormatLevelCount = numberAttribure.Number;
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
			writer.WriteName("listoverride");

			writer.WriteNumber("listid", this.Id);
			writer.WriteNumber("listoverridecount", this.LevelCount);
			// Written only for 1 to 8; 0 and 9 are left out.
			if (FormatLevelCount > 0 && FormatLevelCount < 9)
			{
				writer.WriteNumber("listoverrideformat", this.FormatLevelCount);
			}
			// The ls number is the position in the owning table plus one, so reordering the table
			// renumbers the overrides.
			writer.WriteNumber("ls", 1 + ((RtfListOverrideTable)Owner).IndexOf(this));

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
		#endregion
	}
}
