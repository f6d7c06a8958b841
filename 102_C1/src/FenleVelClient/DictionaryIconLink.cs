using System.ComponentModel;
using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Represents icon in dictionary.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	[EditorBrowsable(EditorBrowsableState.Never)]
	[C1ClassSerialization(true)]	
	internal class DictionaryIconLink : DictionaryItemLink
	{
		/// <summary>
		/// Creates a new instance of <see cref="DictionaryIconLink"/>.
		/// </summary>
		internal DictionaryIconLink(){}

		/// <summary>
		/// Creates a new instance of <see cref="DictionaryIconLink"/> using specified owner.
		/// </summary>
		/// <param name="owner">Dictionary owner.</param>
		public DictionaryIconLink(IDictionaryItemLinkOwner owner) : base(owner){}

		/// <summary>
		/// For internal use.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]		
		protected bool ShouldSerializeIcon()
		{
			// Any non-null inline data is written as an icon; the cast below throws if it is not
			// an Icon.
			return (this.DataInt != null);
		}

		/// <summary>
		/// For internal use (serialization only).
		/// </summary>
		[XmlElement("Icon")]
		[C1C1dOnlySerializable]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1.FenleVelClient.Serialization.C1DIconData _icon
		{
			get 
			{
				return new C1.FenleVelClient.Serialization.C1DIconData((Icon)DataInt);
			}

			set
			{
				DataInt = value.Icon;
			}
		}

		/// <summary>
		/// Determines whether icon should be serialized in OpenXML format.
		/// </summary>
		/// <returns><lang cref="true"/> if icon is not null; otherwise, <lang cref="false"/>.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]		
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return (this.DataInt != null);
		}

		#region helpers
		/// <summary>
		/// Gets item data. See also Data.
		/// </summary>
		/// <returns>Icon object instance.</returns>
		protected override object GetItemData()
		{
			// Without an owner there is no dictionary to resolve the name against.
			if (this.Owner == null) return null;

			// try to take icon from the dictionary
			DictionaryIcon dictionaryIcon = this.Owner.Dictionary[ItemName] as DictionaryIcon;
			// A missing or non-icon item gives null.
			if(dictionaryIcon != null)
			{
				return dictionaryIcon.Icon;
			}
			return null;
		}

		#endregion

		#region public members
		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		public Icon Icon
		{
			get
			{
				// A direct cast, so it throws if inline data was set to a non-Icon object.
				return (Icon)Data;
			}
			set
			{
				this.Data = value;
			}
		}

		#endregion
	}
}
