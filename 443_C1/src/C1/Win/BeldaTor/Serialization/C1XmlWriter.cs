namespace C1.Win.BeldaTor.Serialization
{
	using System;
	using System.Xml;

	/// <summary>
	/// <see cref="C1XmlWriter"/> class contains functionality for writing data to a <see cref="System.Xml.XmlWriter"/> instance.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1XmlWriter : C1WriterBase
	{
		private XmlWriter _xmlWriter;

		public C1XmlWriter(C1Serializer serializer, XmlWriter xmlWriter)
			: base(serializer)
		{
			_xmlWriter = xmlWriter;
		}

		private void WriteSysAttr(string sysValue)
		{
			_xmlWriter.WriteAttributeString(c_SysAttrName, sysValue);
		}

		/// <summary>
		/// Writes a byte array.
		/// </summary>
		/// <param name="v">The byte array to write.</param>
		protected override void WriteBytes(byte[] v)
		{
			// Null and empty arrays both write no text, so the reader sees an empty string and
			// gets an empty array back from base64.
			if (v == null || v.Length == 0)
			{
				return;
			}

			string s = Convert.ToBase64String(v);
			WriteString(s);
		}

		/// <summary>
		/// Writes an image.
		/// </summary>
		/// <param name="v">The image to write.</param>
		protected override void WriteImage(System.Drawing.Image v)
		{
			if (v == null)
			{
				return;
			}

			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				// When the image cannot be written to the stream nothing is emitted, leaving an
				// empty element.
				if (Utils.WriteImageToStream(v, v.RawFormat, ms) == null)
				{
					return;
				}

				string s = Convert.ToBase64String(ms.ToArray());
				WriteString(s);
			}
		}

		/// <summary>
		/// Writes a start expression tag.
		/// </summary>
		/// <param name="name">The name of the expression.</param>
		/// <param name="isNull">True if the render value for the serialized object is null.</param>
		/// <param name="sys">The type of the serialized value.</param>
		/// <param name="type">The serialized object type.</param>
		/// <param name="typeNameEncoding">Type name encoding mode for serialized objects.</param>
		/// <param name="refId">The reference id.</param>
		protected override void WriteStartProp(string name, bool isNull, string sys, Type type, C1TypeNameEncodingMode typeNameEncoding, int refId)
		{
			_xmlWriter.WriteStartElement(name);

			// A null value gets only the null attribute; ref, sys and type are left out, and the
			// reader checks the null attribute first.
			if (isNull)
			{
				_xmlWriter.WriteAttributeString(c_NullAttrName, c_True);
				return;
			}

			// Ids of zero or below are never written, so only positive ids mark shared references.
			if (refId > 0)
			{
				_xmlWriter.WriteAttributeString(c_RefAttrName, refId.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			if (!string.IsNullOrEmpty(sys))
			{
				_xmlWriter.WriteAttributeString(c_SysAttrName, sys);
			}

			// The type attribute is left out when encoding is None, so the reader must rely on a
			// fallback type name or a known target object.
			if (type != null && typeNameEncoding != C1TypeNameEncodingMode.None)
			{
				_xmlWriter.WriteAttributeString(c_TypeAttrName, Serializer.EncodeTypeName(type, typeNameEncoding));
			}
		}

		/// <summary>
		/// Writes an expression end tag.
		/// </summary>
		protected override void WriteEndProp()
		{
			_xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Writes a string value.
		/// </summary>
		/// <param name="v">The string value.</param>
		protected override void WriteString(string v)
		{
			_xmlWriter.WriteString(v);
		}

		/// <summary>
		/// Writes a character.
		/// </summary>
		/// <param name="v">The character to write.</param>
		protected override void WriteChar(char v)
		{
			_xmlWriter.WriteChars(new char[] { v }, 0, 1);
		}

		/// <summary>
		/// Writes an integer number.
		/// </summary>
		/// <param name="v">The integer number to write.</param>
		protected override void WriteInt(int v)
		{
			WriteString(v.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes a long number.
		/// </summary>
		/// <param name="v">The long number to write.</param>
		protected override void WriteLong(long v)
		{
			WriteString(v.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes an enumeration value.
		/// </summary>
		/// <typeparam name="T">The enumeration type.</typeparam>
		/// <param name="v">The enumeration value.</param>
		protected override void WriteEnum<T>(T v)
		{
			WriteString(EnumNames<T>.GetName(v));
		}

		/// <summary>
		/// Writes a boolean value.
		/// </summary>
		/// <param name="v">The boolean value.</param>
		protected override void WriteBool(bool v)
		{
			// The same true and false constants are compared case-insensitively by the reader.
			WriteString(v ? c_True : c_False);
		}

		/// <summary>
		/// Writes a double-precision value.
		/// </summary>
		/// <param name="v">The double-precision value.</param>
		protected override void WriteDouble(double v)
		{
			WriteString(v.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes a single-precision value.
		/// </summary>
		/// <param name="v">The single-precision value.</param>
		protected override void WriteFloat(float v)
		{
			WriteString(v.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes a color value.
		/// </summary>
		/// <param name="v">The color value.</param>
		protected override void WriteColor(System.Drawing.Color v)
		{
			WriteString(C1.Win.Interop.C1Colors.ColorToString(v));
		}

		/// <summary>
		/// Writes a CultureInfo value.
		/// </summary>
		/// <param name="cultureInfo">The CultureInfo value.</param>
		protected override void WriteCultureInfo(System.Globalization.CultureInfo cultureInfo)
		{
			// A null culture is written as an empty string, which the reader passes to the
			// CultureInfo constructor.
			WriteString(cultureInfo == null ? string.Empty : cultureInfo.Name);
		}

		/// <summary>
		/// Writes a byte value.
		/// </summary>
		/// <param name="v">The byte value.</param>
		protected override void WriteByte(byte v)
		{
			WriteString(v.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes a DateTime value.
		/// </summary>
		/// <param name="v">The DateTime value.</param>
		protected override void WriteDateTime(DateTime v)
		{
			// The round-trip "o" format keeps the full precision and the Kind offset, and the
			// reader parses it with the invariant culture.
			WriteString(v.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
		}

		public XmlWriter XmlWriter
		{
			get
			{
				return _xmlWriter;
			}
		}
	}
}
