/*
 * ThemeImage pairs an Image with an optional source string and serializes itself through
 * ISerializable. ImageProp is a theme property holding a ThemeImage. ImageProp reads its value as
 * a nested ThemeImage object and writes it only when IsValueConst holds, and ThemeImage writes
 * each part only when it is present. Implicit conversions let an Image be used where a ThemeImage
 * is expected, and the reverse.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using C1.Win.C1Themes;
using C1.Win.C1Themes.Serialization;
 

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeImage : ISerializable
	{
		#region ** fields
		private Image	_image;
		private string	_source;
		#endregion

		#region ** ctor

		public ThemeImage()
			: this(null, null)
		{
		}

		public ThemeImage(Image image, string source)
		{
			_image	= image;
			_source	= source;
		}

		public ThemeImage(Image image)
			: this(image, null)
		{
		}

		#endregion

		#region ** Implicit casting

		public Image Image				{ get { return _image; } }
		public string Source			{ get { return _source; } }

		/// <summary>
		/// A null ThemeImage is not accepted: reading .Image on it throws NullReferenceException.
		/// </summary>
		public static implicit operator Image(ThemeImage value)
		{
			return value.Image;
		}

		/// <summary>
		/// Wraps any Image, including null, with no source.
		/// </summary>
		public static implicit operator ThemeImage(Image value)
		{
			return new ThemeImage(value);
		}

		#endregion

		#region ** Serialization

		private const string c_propImage	= "Image";
		private const string c_propSource	= "Source";

		void ISerializable.Reset()
		{
			_image = null;
			_source = null;
		}

		/// <summary>
		/// Names other than Image and Source are ignored, with no further call on the serializer.
		/// </summary>
		void ISerializable.ReadProp(Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propImage:
					_image	= (Image)serializer.ReadImage();
					break;
				case c_propSource:
					_source	= serializer.ReadString();
					break;
			}
		}

		void ISerializable.Write(Serialization.Serializer serializer)
		{
			// A null image, or a null or empty source, is left out of the output.
			if (_image != null)
				serializer.WriteImageProp(c_propImage, _image);

			if (!string.IsNullOrEmpty(_source))
				serializer.WriteStringProp(c_propSource, _source);
		}


		void ISerializable.AfterDeserialization(Serialization.Serializer serializer)
		{
			
		}
		#endregion

	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageProp : ThemeProp<ThemeImage>
	{
		#region ** Serialization
		
		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propValue)
				Value = (ThemeImage)serializer.ReadObject(typeof(ThemeImage));
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (IsValueConst)
				serializer.WriteObjectProp(c_propValue, m_Value, false);

			base.SerializeWrite(serializer);
		}

		#endregion
		
		#region ** Attrs

		public override ValueConverter Converter { get { return ValueConverter.Image; } }
		
		#endregion
	}
}
