using System.ComponentModel;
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
	/// Represents image in dictionary.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	[EditorBrowsable(EditorBrowsableState.Never)]
	[C1ClassSerialization(true)]
	internal class DictionaryImageLink : DictionaryItemLink
	{
		/// <summary>
		/// Creates a new instance of <see cref="DictionaryImageLink"/>.
		/// </summary>
		internal DictionaryImageLink(){}
		/// <summary>
		/// Creates a new instance of <see cref="DictionaryImageLink"/> using specified owner.
		/// </summary>
		/// <param name="owner">Dictionary owner.</param>
		public DictionaryImageLink(IDictionaryItemLinkOwner owner) : base(owner){}
		/// <summary>
		/// For internal use.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]		
		protected bool ShouldSerializeImage()
		{
			// Inline data may be an Image or a byte[] holding a metafile, and exactly one of the
			// Image or Metafile elements is written.
			return (this.DataInt is Image);
		}

		/// <summary>
		/// For internal use (serialization only).
		/// </summary>
		[XmlElement("Image")]
		[C1C1dOnlySerializable]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1.FenleVelClient.Serialization.C1DImageData _image
		{
			get 
			{
				// Called only when ShouldSerializeImage is true, so the cast cannot fail.
				return new C1.FenleVelClient.Serialization.C1DImageData((Image)DataInt);
			}

			set
			{
				DataInt = value.Image;
			}
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]		
		protected bool ShouldSerializeMetafile()
		{
			// Metafiles are kept as raw bytes, as written by the Metafile setter.
			return (this.DataInt is byte[]);
		}
		/// <summary>
		/// For internal use (serialization only).
		/// </summary>
		[XmlElement("Metafile")]
		[C1C1dOnlySerializable]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1.FenleVelClient.Serialization.C1DData _metafile
		{
			get 
			{
				return new C1.FenleVelClient.Serialization.C1DData((byte[])DataInt);
			}

			set
			{
				this.DataInt = value.Data;
			}
		}

		#region helpers
		/// <summary>
		/// Gets item data. See also Data.
		/// </summary>
		/// <returns>Image object instance.</returns>
		protected override object GetItemData()
		{
			// Without an owner there is no dictionary to resolve the name against.
			if (this.Owner == null) return null;

			// try to take image from the dicionary
			DictionaryImage dictionaryImage = this.Owner.Dictionary[ItemName] as DictionaryImage;
			// A name that is missing, or that names a non-image item, gives null rather than
			// throwing.
			if(dictionaryImage != null)
			{
				return dictionaryImage.Image;
			}
			return null;
		}

		#endregion
		public Image Image
		{
			get
			{
				// A metafile is rebuilt from bytes on each read, so every call returns a new
				// Metafile object.
				Metafile metafile = Metafile;
				if(metafile != null)
					return metafile;
				else
					return Data as Image;
			}
			set
			{
				this.Data = value;
			}
		}

		internal Metafile Metafile
		{
			get
			{
				object o = Data;
				// Byte data is decoded on each access; there is no cache.
				if(o is byte[])
					return GraphicsUtils.ReadMetafileFromMemory((byte[])o);
				else
					return o as Metafile;
			}
			set
			{
				// A metafile is stored as bytes so that it serializes under the Metafile element.
				if(value != null)
					Data = GraphicsUtils.WriteMetafileToMemory(value);
				else
					Data = value;
			}
		}
	}
}
