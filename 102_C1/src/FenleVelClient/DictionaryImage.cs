using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using SmartAssembly.Attributes;
using System.Drawing.Imaging;

namespace C1.FenleVelClient
{
	/// <summary>
	/// The DictionaryImage object represents bitmap in dictionary.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	[C1ClassSerialization(true)]
	internal class DictionaryImage : DictionaryItem
	{
		/// <summary>
		/// Image object.
		/// </summary>
		private System.Drawing.Image	_image;

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryImage"/> class.
		/// </summary>
		public DictionaryImage()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryImage"/> class.
		/// </summary>
		/// <param name="name">Unique image name.</param>
		public DictionaryImage(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryImage"/> class with specified image.
		/// </summary>
		/// <param name="name">Unique image name.</param>
		/// <param name="image">The Image object.</param>
		public DictionaryImage(string name, Image image)
			: base(name)
		{
			// save image
			_image = image;
		}

		/// <summary>
		/// For internal use (serialization only).
		/// </summary>
		[XmlElement("Image")]
		[C1C1dOnlySerializable]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1.FenleVelClient.Serialization.C1DImageData _imageData
		{
			get 
			{
				// A new wrapper is made on every read; only the serializer should use this.
				return new C1.FenleVelClient.Serialization.C1DImageData(_image);
			}

			set
			{
				// Deserialization replaces the image with the one the wrapper holds.
				_image = value.Image;
			}
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		/// <returns><lang cref="true"/> if image is not null; otherwise, <lang cref="false"/>.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeImage()
		{
			// Skips the Image element when there is no image, so empty items are written by name
			// only.
			return _image != null;
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		/// <returns><lang cref="true"/> if image is not null; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlImage()
		{
			// Same rule as ShouldSerializeImage, for the OpenXml form.
			return _image != null;
		}

		/// <summary>
		/// Gets or sets the Image object.
		/// </summary>
		public System.Drawing.Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
			}
		}
	}
}
