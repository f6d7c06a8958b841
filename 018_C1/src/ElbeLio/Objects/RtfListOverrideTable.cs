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
	/// Holds the list overrides of a list table; each entry's position, counting from 1, is the ls
	/// number written for it.
	/// </summary>
	internal class RtfListOverrideTable : RtfCollection, IRtfList
	{
		#region ** ctor

		internal RtfListOverrideTable(RtfListTable owner)
			: base(owner)
		{
		}

		#endregion

		#region  ** object model

		public int Id
		{
			get;
			private set;
		}

		#endregion

		#region  ** reader/writer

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
							case "listoverride":
								var listOverride = new RtfListOverride(this);
								listOverride.Read(reader);
								this.Add(listOverride);
								break;

							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;

					case RtfElementType.NumberAttribure:
						var numberAttribure = (RtfNumberElement)reader.Element;
						var numberAttributeName = reader.Name;
						RtfInnerDocument.RtfFormat(reader);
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
			writer.WriteStartSpecificGroup();
			writer.WriteName("listoverridetable");

			// Overrides without an id get consecutive ids starting at this table's hash code; the
			// counter advances for every item, so ids keep the item order.
			var id = GetHashCode();
			foreach (RtfListOverride item in this)
			{
				if (item.Id == 0)
				{
					item.Id = id;
				}
				item.Write(writer);
				id++;
			}

			writer.WriteEndGroup();
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
		}

		internal override void Read(System.IO.TextReader reader)
		{
		}

		internal override void Write(System.IO.TextWriter writer)
		{
		}

		#endregion

		#region ** collection implementation

		public new RtfListOverride this[int index]
		{
			get { return (RtfListOverride)base[index]; }
			set { base[index] = value; }
		}

		#endregion

		#region ** override

		public override RtfCollection Clone(RtfObject owner)
		{
			if (!(owner is RtfListTable))
			{
				throw new FormatException("The owner is RTF list table only.");
			}
			// Only the owner type is checked; no copy is made and null is always returned.
			return null;
		}

		internal override bool OnValidate(RtfObject value)
		{
			if (!(value is RtfListOverride))
			{
				throw new ArgumentException("Collection for only RtfFont objects.");
			}
			return base.OnValidate(value);
		}

		internal override void Reset()
		{
			base.Reset();
		}

		#endregion
	}
}
