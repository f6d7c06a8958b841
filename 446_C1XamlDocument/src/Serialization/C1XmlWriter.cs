/*
 * Writes serialized state as XML through an XmlWriter in the layout that C1XmlNodeReader reads:
 * each property opens an element named after it, metadata goes into attributes and values go in as
 * invariant-culture text. WriteStartProp opens the element and WriteEndProp closes it, so each
 * start must be matched by one end with the value written in between.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using Windows.UI;

namespace C1.Xaml.Document.Serialization
{
	/// <summary>
	/// Contains logic related to serialization state to DataXml format.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1XmlWriter : C1WriterBase
	{
		private XmlWriter _xmlWriter;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1XmlWriter"/> class.
		/// </summary>
		/// <param name="serializer">The serializer instance.</param>
		/// <param name="xmlWriter">The XmlWriter instance.</param>
		public C1XmlWriter(C1Serializer serializer, XmlWriter xmlWriter)
			: base(serializer)
		{
			_xmlWriter = xmlWriter;
		}

		private void WriteSysAttr(string sysValue)
		{
			_xmlWriter.WriteAttributeString(c_SysAttrName, sysValue);
		}

		protected override void WriteImage(C1ImageHelper v)
		{
			// A null image writes no text, leaving the element empty.
			if (v == null)
				return;

			var base64Str = Convert.ToBase64String(v.Stream.ToArray());
			WriteString(base64Str);
		}

		protected override void WriteStartProp(string name, bool isNull, string sys, Type type, C1TypeNameEncodingMode typeNameEncoding, int refId)
		{
			_xmlWriter.WriteStartElement(name);

			// A null element gets only the null attribute and no ref, sys or type, which the
			// reader accepts because it checks the null attribute first.
			if (isNull)
			{
				_xmlWriter.WriteAttributeString(c_NullAttrName, c_True);
				return;
			}

			// Ids of zero or below are treated as no reference and no ref attribute is written.
			if (refId > 0)
				_xmlWriter.WriteAttributeString(c_RefAttrName, refId.ToString(CultureInfo.InvariantCulture));

			if (!string.IsNullOrEmpty(sys))
				_xmlWriter.WriteAttributeString(c_SysAttrName, sys);

			// None leaves the type out; the reader then needs a known type or a fallback name.
			if (type != null && typeNameEncoding != C1TypeNameEncodingMode.None)
				_xmlWriter.WriteAttributeString(c_TypeAttrName, Serializer.EncodeTypeName(type, typeNameEncoding));
		}

		protected override void WriteEndProp()
		{
			_xmlWriter.WriteEndElement();
		}

		protected override void WriteString(string v)
		{
			_xmlWriter.WriteString(v);
		}

		protected override void WriteChar(char v)
		{
			_xmlWriter.WriteChars(new[] { v }, 0, 1);
		}

		protected override void WriteInt(int v)
		{
			WriteString(v.ToString(CultureInfo.InvariantCulture));
		}

		protected override void WriteLong(long v)
		{
			WriteString(v.ToString(CultureInfo.InvariantCulture));
		}

		protected override void WriteEnum<T>(T v)
		{
			// Enum.ToString yields the member name, a comma-separated list for flag combinations,
			// or the number for undefined values, all of which Enum.TryParse on the reader side
			// accepts.
			WriteString(v.ToString());
		}

		protected override void WriteBool(bool v)
		{
			WriteString(v ? c_True : c_False);
		}

		protected override void WriteDouble(double v)
		{
			WriteString(v.ToString(CultureInfo.InvariantCulture));
		}

		protected override void WriteFloat(float v)
		{
			WriteString(v.ToString(CultureInfo.InvariantCulture));
		}

		protected override void WriteColor(Color v)
		{
			WriteString(C1Colors.ColorToString(v));
		}

		protected override void WriteCultureInfo(CultureInfo cultureInfo)
		{
			// A null culture is written as an empty string, which the reader turns into the
			// invariant culture.
			WriteString(cultureInfo == null ? string.Empty : cultureInfo.Name);
		}

		protected override void WriteByte(byte v)
		{
			WriteString(v.ToString(CultureInfo.InvariantCulture));
		}

		protected override void WriteDateTime(DateTime v)
		{
			// The "o" format keeps full precision and the Kind offset, so ReadDateTime gets back
			// the same value.
			WriteString(v.ToString("o", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writing operation is performed through this field.
		/// </summary>
		public XmlWriter XmlWriter { get { return _xmlWriter; } }
	}
}
