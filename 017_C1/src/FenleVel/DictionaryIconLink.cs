using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Reflection;

namespace C1.FenleVel
{
	/// <summary>
	/// The link to specified icon in the dictionary icon collection.
	/// </summary>
	[C1ClassSerialization(true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DictionaryIconLink : DictionaryItemLink
	{
		/// <summary>
		/// Parameterless constructor with no owner; GetItemData returns null until an owner is set.
		/// </summary>
		internal DictionaryIconLink()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DictionaryIconLink class.
		/// </summary>
		/// <param name="owner">The owner of the link.</param>
		public DictionaryIconLink(IDictionaryItemLinkOwner owner)
            : base(owner)
		{
		}

		/// <summary>
		/// Found by name through the ShouldSerialize pattern, so the name must stay unchanged. The
		/// icon element is written only when a local icon is held.
		/// </summary>
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeIcon()
		{
			return DataInt != null;
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1C1dOnlySerializable]
		[XmlElement("Icon")]
		C1DIconData _icon
		{
			get
			{
				// Wraps the held icon so the native format can write it; a null DataInt still
				// yields a wrapper.
				return new C1DIconData((System.Drawing.Icon)DataInt);
			}
			set
			{
				DataInt = value.Icon;
			}
		}

		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return DataInt != null;
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1OpenXmlSerialization(true, "/icons")]
		[C1OpenXmlOnlySerializable]
		[XmlElement("OpenXmlIcon")]
		System.Drawing.Icon _openXmlIcon
		{
			get
			{
				return (System.Drawing.Icon)DataInt;
			}
			set
			{
				// Loading stores the icon in DataInt, the link's own icon, not in the dictionary.
				DataInt = value;
			}
		}

		/// <summary>
		/// Retrives the data from the item linked. If there's no item linked, then null will be returned.
		/// </summary>
		/// <returns>The icon of the linked dictionary item, or null.</returns>
		protected override object GetItemData()
		{
			if (Owner == null)
			{
				return null;
			}

			// A missing entry or one that is not a DictionaryIcon gives null, so the caller keeps
			// its own icon.
			DictionaryIcon icon = Owner.Dictionary[ItemName] as DictionaryIcon;
			if (icon != null)
			{
				return icon.Icon;
			}

			return null;
		}

		/// <summary>
		/// Gets or sets the linked icon.
		/// </summary>
		public System.Drawing.Icon Icon
		{
			get
			{
				return (System.Drawing.Icon)Data;
			}
			set
			{
				Data = value;
			}
		}
	}
}
