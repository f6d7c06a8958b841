/*
 * Links an owner to an icon entry in a shared dictionary and keeps a local icon value in DataInt.
 * The local value is written under its own property id through the native serializer and exposed
 * to XML as a C1DIconData wrapper. GetItemData resolves ItemName against the owner's dictionary to
 * find the linked icon.
 */
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

using System.Drawing;
using System.Xml.Serialization;

using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Reflection;


namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[C1ClassSerialization]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class DictionaryIconLink : DictionaryItemLink
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;

		private const int c_pidData = c_pidFirst;

		internal DictionaryIconLink()
			:base()
		{
		}

		public DictionaryIconLink(IDictionaryItemLinkOwner owner)
			:base(owner)
		{
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// The base writes its properties first, and the icon is written only when DataInt is
			// not null.
			writer.WriteObjectPropIfNotNull(c_pidData, DataInt);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch(reader.PropId)
			{
				case c_pidData:
					DataInt = reader.ReadObject();
					break;

				default:
					// Any id other than c_pidData goes to the base, so the base properties still
					// load.
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeIcon()
		{
			return DataInt != null;
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[XmlElement("Icon")]
		[C1C1dOnlySerializable]
		private C1DIconData _icon
		{
			get
			{
				// A DataInt that is not an Icon makes this cast throw InvalidCastException.
				return new C1DIconData((Icon)DataInt);
			}
			set
			{
				DataInt = value.Icon;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return DataInt != null;
		}

		protected override object GetItemData()
		{
			// Returns null when there is no owner, or when the entry found under ItemName is not a
			// DictionaryIcon.
			if(Owner == null)
				return null;

			DictionaryIcon icon = Owner.Dictionary[ItemName] as DictionaryIcon;
			if(icon != null)
				return icon.Icon;
			else
				return null;
		}

		public Icon Icon
		{
			get
			{
				return (Icon)Data;
			}
			set
			{
				Data = value;
			}
		}
	}
}
