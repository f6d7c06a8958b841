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
	/// The DictionaryIcon object represents icon in dictionary.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	[C1ClassSerialization(true)]
	internal class DictionaryIcon : DictionaryItem
	{
		/// <summary>
		/// Icon object.
		/// </summary>
		private System.Drawing.Icon	_icon;

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryIcon"/> class.
		/// </summary>
		public DictionaryIcon()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryIcon"/> class.
		/// </summary>
		/// <param name="name">Unique icon name.</param>
		public DictionaryIcon(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryIcon"/> class with specified icon.
		/// </summary>
		/// <param name="name">Unique icon name.</param>
		/// <param name="icon">The Icon object.</param>
		public DictionaryIcon(string name, System.Drawing.Icon icon)
			: base(name)
		{
			// save icon
			_icon = icon;
		}

		/// <summary>
		/// For internal use (serialization only).
		/// </summary>
		[XmlElement("Icon")]
		[C1C1dOnlySerializable]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1.FenleVelClient.Serialization.C1DIconData _iconData
		{
			get 
			{
				// A new wrapper is made on every read; only the serializer should use this.
				return new C1.FenleVelClient.Serialization.C1DIconData(_icon);
			}

			set
			{
				// Deserialization replaces the icon with the one the wrapper holds.
				_icon = value.Icon;
			}
		}

		/// <summary>
		/// Determines whether icon should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if icon is not null; otherwise, <lang cref="false"/>.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeIcon()
		{
			// Skips the Icon element when there is no icon.
			return (_icon != null);
		}

		/// <summary>
		/// Determines whether icon should be serialized in OpenXML format.
		/// </summary>
		/// <returns><lang cref="true"/> if icon is not null; otherwise, <lang cref="false"/>.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			// Same rule as ShouldSerializeIcon, for the OpenXml form.
			return (_icon != null);
		}

		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		public System.Drawing.Icon Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
			}
		}
	}
}
