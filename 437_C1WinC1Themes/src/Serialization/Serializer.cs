// Written for this build from its callers (ThemeItem, C1Theme, the property classes, brushes, gradients and
// value classes, ThemeActionList): the XML serializer of the theme tree. An object is an element whose child
// elements are its properties; ISerializable.ReadProp gets each child element (its name, the type it names
// through a "Type" attribute or its registered element name, and its "Name" attribute) and reads it with one
// of the Read methods; an element left unread is skipped. Write methods write one property element each.
// References are written as the path of the item referred to and resolved after the whole document is read.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes.Serialization
{
	/// <summary>
	/// Reads and writes objects implementing <see cref="ISerializable"/> as XML.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class Serializer
	{
		const string a_Name = "Name";
		const string a_Type = "Type";
		const string e_Item = "Item";

		XmlReader m_Reader;
		XmlWriter m_Writer;
		int m_ReadCount;
		List<KeyValuePair<SetReferenceDelegate, string>> m_Refs = new List<KeyValuePair<SetReferenceDelegate, string>>();
		List<ISerializable> m_ReadObjects = new List<ISerializable>();
		List<string> m_Log = new List<string>();

		/// <summary>Gets the object a reference path stands for.</summary>
		protected abstract object GetReferenceValue(string refPath);

		/// <summary>Gets the reference path of an object.</summary>
		protected abstract string GetReferencePath(object refValue);

		/// <summary>Gets the table of the types this serializer reads and writes.</summary>
		public abstract TypeInfoTable TypeInfoTable { get; }

		/// <summary>Gets the reader while a document is read.</summary>
		public XmlReader Reader
		{
			get { return m_Reader; }
		}

		/// <summary>Gets the messages logged while writing (category, item, message).</summary>
		public IList<string> Log
		{
			get { return m_Log; }
		}

		/// <summary>Adds a message to the log.</summary>
		public void AddLog(string category, string itemName, string message)
		{
			m_Log.Add(category + ": " + itemName + ": " + message);
		}

		// ============================================================================
		#region Reading a document

		/// <summary>
		/// Reads the document in the stream into the specified object.
		/// </summary>
		public void Read(ISerializable obj, Stream stream)
		{
			XmlTextReader xrd = new XmlTextReader(stream);
			xrd.XmlResolver = null;
			xrd.WhitespaceHandling = WhitespaceHandling.None;
			m_Reader = xrd;
			m_Refs.Clear();
			m_ReadObjects.Clear();
			try
			{
				xrd.MoveToContent();
				if (xrd.NodeType != XmlNodeType.Element)
				{
					throw new SerializerException(xrd);
				}
				ReadRoot(obj, xrd);
				ReadObject(obj);

				// references are resolved when every item of the document exists
				foreach (KeyValuePair<SetReferenceDelegate, string> r in m_Refs)
				{
					r.Key(this, GetReferenceValue(r.Value));
				}
				foreach (ISerializable so in m_ReadObjects)
				{
					so.AfterDeserialization(this);
				}
			}
			catch (XmlException e)
			{
				throw new SerializerException(e.Message, xrd);
			}
			finally
			{
				m_Reader = null;
				m_Refs.Clear();
				m_ReadObjects.Clear();
			}
		}

		/// <summary>
		/// Called with the reader on the root element before the object is read from it.
		/// </summary>
		protected virtual void ReadRoot(ISerializable obj, XmlReader reader)
		{
		}

		/// <summary>
		/// Gets the type named by the current element: its "Type" attribute, else its element name
		/// when that is a registered type name; null if it names no type.
		/// </summary>
		Type GetElementType()
		{
			string typeName = m_Reader.GetAttribute(a_Type);
			if (typeName != null)
			{
				Type t = TypeInfoTable.GetType(typeName);
				if (t == null)
				{
					throw new SerializerException(string.Format("Unknown type [{0}].", typeName), m_Reader);
				}
				return t;
			}
			return TypeInfoTable.GetType(m_Reader.LocalName);
		}

		// reads the property elements of the current element into the object
		void ReadProps(ISerializable obj)
		{
			m_Reader.MoveToElement();
			if (m_Reader.IsEmptyElement)
			{
				m_Reader.Read();
				return;
			}
			int depth = m_Reader.Depth;
			m_Reader.Read();
			while (true)
			{
				m_Reader.MoveToContent();
				if (m_Reader.NodeType == XmlNodeType.EndElement && m_Reader.Depth == depth)
				{
					m_Reader.Read();
					return;
				}
				if (m_Reader.NodeType != XmlNodeType.Element)
				{
					if (m_Reader.EOF)
					{
						throw new SerializerException(m_Reader);
					}
					m_Reader.Read();
					continue;
				}

				string propName = m_Reader.LocalName;
				Type type = GetElementType();
				string objectName = m_Reader.GetAttribute(a_Name);
				int count = m_ReadCount;
				obj.ReadProp(this, propName, type, objectName);
				// a property the object did not read is skipped
				if (count == m_ReadCount)
				{
					m_Reader.Skip();
				}
			}
		}

		/// <summary>
		/// Reads the current element into the specified object.
		/// </summary>
		public void ReadObject(ISerializable obj)
		{
			m_ReadCount++;
			obj.Reset();
			INamedSerializable named = obj as INamedSerializable;
			string name = m_Reader.GetAttribute(a_Name);
			if (named != null && name != null)
			{
				named.Name = name;
			}
			ReadProps(obj);
			m_ReadObjects.Add(obj);
		}

		/// <summary>
		/// Reads the current element as a new object of the specified type.
		/// </summary>
		public object ReadObject(Type type)
		{
			Type t = GetElementType();
			if (t == null || !type.IsAssignableFrom(t))
			{
				t = type;
			}
			ISerializable obj = TypeInfoTable.CreateInstance(t) as ISerializable;
			if (obj == null)
			{
				throw new SerializerException(string.Format("Type [{0}] can not be read.", t.Name), m_Reader);
			}
			ReadObject(obj);
			return obj;
		}

		/// <summary>
		/// Reads the current element as a new object of the type the element names.
		/// </summary>
		public object ReadObject()
		{
			Type t = GetElementType();
			if (t == null)
			{
				throw new SerializerException(string.Format("Unknown type [{0}].", m_Reader.LocalName), m_Reader);
			}
			return ReadObject(t);
		}

		/// <summary>
		/// Reads a reference path; the delegate gets the object it stands for once the document is read.
		/// </summary>
		public void ReadRef(SetReferenceDelegate setReference)
		{
			string path = ReadString();
			if (!string.IsNullOrEmpty(path))
			{
				m_Refs.Add(new KeyValuePair<SetReferenceDelegate, string>(setReference, path));
			}
		}

		/// <summary>
		/// Skips the current element.
		/// </summary>
		public void SkipCurrentElement()
		{
			m_ReadCount++;
			m_Reader.Skip();
		}

		/// <summary>
		/// Reads the text of the current element.
		/// </summary>
		public string ReadString()
		{
			m_ReadCount++;
			m_Reader.MoveToElement();
			return m_Reader.ReadElementContentAsString();
		}

		SerializerException InvalidValue(string value)
		{
			return new SerializerException(string.Format("Invalid value [{0}].", value), m_Reader);
		}

		public bool ReadBool()
		{
			string s = ReadString();
			bool v;
			if (!bool.TryParse(s, out v)) throw InvalidValue(s);
			return v;
		}

		public int ReadInt()
		{
			string s = ReadString();
			int v;
			if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) throw InvalidValue(s);
			return v;
		}

		public float ReadFloat()
		{
			string s = ReadString();
			float v;
			if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) throw InvalidValue(s);
			return v;
		}

		public double ReadDouble()
		{
			string s = ReadString();
			double v;
			if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) throw InvalidValue(s);
			return v;
		}

		public Color ReadColor()
		{
			string s = ReadString();
			Color c;
			if (!Utils.Utils.TryColorFromString(s, out c)) throw InvalidValue(s);
			return c;
		}

		public object ReadEnum(Type enumType)
		{
			string s = ReadString();
			try
			{
				return Enum.Parse(enumType, s);
			}
			catch (ArgumentException)
			{
				throw InvalidValue(s);
			}
		}

		public T[] ReadEnumArray<T>()
		{
			string s = ReadString();
			List<T> list = new List<T>();
			foreach (string part in s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				try
				{
					list.Add((T)Enum.Parse(typeof(T), part.Trim()));
				}
				catch (ArgumentException)
				{
					throw InvalidValue(s);
				}
			}
			return list.ToArray();
		}

		float[] ReadFloats(string s)
		{
			string[] parts = s.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) throw InvalidValue(s);
			}
			return values;
		}

		public Point ReadPoint()
		{
			string s = ReadString();
			float[] v = ReadFloats(s);
			if (v.Length != 2) throw InvalidValue(s);
			return new Point((int)v[0], (int)v[1]);
		}

		public Padding ReadPadding()
		{
			string s = ReadString();
			float[] v = ReadFloats(s);
			if (v.Length != 4) throw InvalidValue(s);
			return new Padding((int)v[0], (int)v[1], (int)v[2], (int)v[3]);
		}

		public ThemeFont ReadFont()
		{
			string s = ReadString();
			string[] parts = s.Split(';');
			float size;
			if (parts.Length != 3 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out size)) throw InvalidValue(s);
			FontStyle style;
			try
			{
				style = (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]);
			}
			catch (ArgumentException)
			{
				throw InvalidValue(s);
			}
			return new ThemeFont(parts[0], size, (style & FontStyle.Bold) != 0, (style & FontStyle.Italic) != 0,
				(style & FontStyle.Underline) != 0, (style & FontStyle.Strikeout) != 0);
		}

		/// <summary>
		/// Reads a blend written as "position:factor" pairs.
		/// </summary>
		public Blend ReadBlend()
		{
			string s = ReadString();
			string[] parts = s.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			Blend b = new Blend(parts.Length);
			for (int i = 0; i < parts.Length; i++)
			{
				string[] pf = parts[i].Split(':');
				if (pf.Length != 2
					|| !float.TryParse(pf[0], NumberStyles.Float, CultureInfo.InvariantCulture, out b.Positions[i])
					|| !float.TryParse(pf[1], NumberStyles.Float, CultureInfo.InvariantCulture, out b.Factors[i]))
				{
					throw InvalidValue(s);
				}
			}
			return b;
		}

		/// <summary>
		/// Reads a color blend written as "position:color" pairs.
		/// </summary>
		public ColorBlend ReadColorBlend()
		{
			string s = ReadString();
			string[] parts = s.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			ColorBlend b = new ColorBlend(parts.Length);
			for (int i = 0; i < parts.Length; i++)
			{
				int n = parts[i].IndexOf(':');
				if (n < 0
					|| !float.TryParse(parts[i].Substring(0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out b.Positions[i])
					|| !Utils.Utils.TryColorFromString(parts[i].Substring(n + 1), out b.Colors[i]))
				{
					throw InvalidValue(s);
				}
			}
			return b;
		}

		public Image ReadImage()
		{
			string s = ReadString();
			try
			{
				// the bitmap keeps its stream, so the stream is not disposed
				return Image.FromStream(new MemoryStream(Convert.FromBase64String(s)));
			}
			catch (Exception e)
			{
				throw new SerializerException(e.Message, m_Reader);
			}
		}

		public Icon ReadIcon()
		{
			string s = ReadString();
			try
			{
				return new Icon(new MemoryStream(Convert.FromBase64String(s)));
			}
			catch (Exception e)
			{
				throw new SerializerException(e.Message, m_Reader);
			}
		}
		#endregion

		// ============================================================================
		#region Writing a document

		/// <summary>
		/// Writes the object as the root element of a document into the stream.
		/// </summary>
		public void Write(string rootName, ISerializable obj, Stream stream)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "\t";
			settings.Encoding = new UTF8Encoding(false);
			m_Log.Clear();
			m_Writer = XmlWriter.Create(stream, settings);
			try
			{
				m_Writer.WriteStartDocument();
				m_Writer.WriteStartElement(rootName);
				INamedSerializable named = obj as INamedSerializable;
				if (named != null && named.Name != null)
				{
					m_Writer.WriteAttributeString(a_Name, named.Name);
				}
				WriteRootAttributes(obj, m_Writer);
				WriteBody(obj);
				m_Writer.WriteEndElement();
				m_Writer.WriteEndDocument();
				m_Writer.Flush();
			}
			finally
			{
				m_Writer.Close();
				m_Writer = null;
			}
		}

		/// <summary>
		/// Writes the attributes of the root element.
		/// </summary>
		protected virtual void WriteRootAttributes(ISerializable obj, XmlWriter writer)
		{
		}

		/// <summary>
		/// Writes the properties of an object.
		/// </summary>
		protected virtual void WriteBody(ISerializable obj)
		{
			obj.Write(this);
		}

		/// <summary>
		/// Writes an object as a property element; a null property name writes the element under
		/// the type's registered name (a collection's item).
		/// </summary>
		public void WriteObjectProp(string propName, ISerializable obj, bool writeType)
		{
			if (obj == null)
			{
				return;
			}
			string typeName = TypeInfoTable.GetTypeName(obj.GetType());
			string elementName = propName;
			if (elementName == null)
			{
				elementName = IsXmlName(typeName) ? typeName : e_Item;
				writeType = elementName == e_Item;
			}
			m_Writer.WriteStartElement(elementName);
			INamedSerializable named = obj as INamedSerializable;
			if (named != null && named.Name != null)
			{
				m_Writer.WriteAttributeString(a_Name, named.Name);
			}
			if (writeType)
			{
				m_Writer.WriteAttributeString(a_Type, typeName);
			}
			WriteBody(obj);
			m_Writer.WriteEndElement();
		}

		static bool IsXmlName(string name)
		{
			try
			{
				XmlConvert.VerifyName(name);
				return true;
			}
			catch (XmlException)
			{
				return false;
			}
		}

		public void WriteRefProp(string propName, object refValue)
		{
			WriteStringProp(propName, GetReferencePath(refValue));
		}

		public void WriteStringProp(string propName, string value)
		{
			m_Writer.WriteElementString(propName, value ?? string.Empty);
		}

		public void WriteBoolProp(string propName, bool value)
		{
			WriteStringProp(propName, value ? "true" : "false");
		}

		public void WriteIntProp(string propName, int value)
		{
			WriteStringProp(propName, value.ToString(CultureInfo.InvariantCulture));
		}

		public void WriteFloatProp(string propName, float value)
		{
			WriteStringProp(propName, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void WriteDoubleProp(string propName, double value)
		{
			WriteStringProp(propName, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void WriteColorProp(string propName, Color value)
		{
			WriteStringProp(propName, Utils.Utils.ColorToString(value));
		}

		public void WriteEnumProp<T>(string propName, T value)
		{
			WriteStringProp(propName, value.ToString());
		}

		public void WriteEnumArrayProp<T>(string propName, T[] values)
		{
			string[] parts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				parts[i] = values[i].ToString();
			}
			WriteStringProp(propName, string.Join(",", parts));
		}

		public void WritePointProp(string propName, Point value)
		{
			WriteStringProp(propName, string.Format(CultureInfo.InvariantCulture, "{0};{1}", value.X, value.Y));
		}

		public void WritePaddingProp(string propName, Padding value)
		{
			WriteStringProp(propName, string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3}", value.Left, value.Top, value.Right, value.Bottom));
		}

		public void WriteFontProp(string propName, ThemeFont value)
		{
			WriteStringProp(propName, string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", value.Name, value.Size.ToString("R", CultureInfo.InvariantCulture), value.Style));
		}

		public void WriteBlendProp(string propName, Blend value)
		{
			if (value == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < value.Positions.Length; i++)
			{
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", value.Positions[i].ToString("R", CultureInfo.InvariantCulture), value.Factors[i].ToString("R", CultureInfo.InvariantCulture));
			}
			WriteStringProp(propName, sb.ToString());
		}

		public void WriteColorBlendProp(string propName, ColorBlend value)
		{
			if (value == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < value.Positions.Length; i++)
			{
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", value.Positions[i].ToString("R", CultureInfo.InvariantCulture), Utils.Utils.ColorToString(value.Colors[i]));
			}
			WriteStringProp(propName, sb.ToString());
		}

		public void WriteImageProp(string propName, Image value)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				value.Save(ms, ImageFormat.Png);
				WriteStringProp(propName, Convert.ToBase64String(ms.ToArray()));
			}
		}

		public void WriteIconProp(string propName, Icon value)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				value.Save(ms);
				WriteStringProp(propName, Convert.ToBase64String(ms.ToArray()));
			}
		}
		#endregion
	}

	/// <summary>
	/// The error a serializer reports, with the position in the document being read.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SerializerException : Exception
	{
		public SerializerException(XmlReader reader)
			: this("Invalid element.", reader)
		{
		}

		public SerializerException(string message, XmlReader reader)
			: base(reader == null ? message : message + " " + Utils.Utils.GetXmlReaderPosition(reader))
		{
		}
	}

	/// <summary>
	/// The types a serializer knows, each with the name it is written under and the delegate creating it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TypeInfoTable
	{
		Dictionary<Type, string> m_Names = new Dictionary<Type, string>();
		Dictionary<string, Type> m_Types = new Dictionary<string, Type>();
		Dictionary<Type, CreateObjectDelegate> m_Creators = new Dictionary<Type, CreateObjectDelegate>();

		public void Register(Type type, string name, CreateObjectDelegate createDelegate)
		{
			m_Names[type] = name;
			m_Types[name] = type;
			if (createDelegate != null)
			{
				m_Creators[type] = createDelegate;
			}
		}

		public CreateObjectDelegate GetCreateDelegate(Type type)
		{
			CreateObjectDelegate d;
			return m_Creators.TryGetValue(type, out d) ? d : null;
		}

		/// <summary>
		/// Gets the name a type is written under: its registered name, else its assembly-qualified name.
		/// </summary>
		public string GetTypeName(Type type)
		{
			string name;
			if (m_Names.TryGetValue(type, out name))
			{
				return name;
			}
			return type.AssemblyQualifiedName;
		}

		/// <summary>
		/// Gets the type of a registered or assembly-qualified name; null if there is none.
		/// </summary>
		public Type GetType(string name)
		{
			Type t;
			if (m_Types.TryGetValue(name, out t))
			{
				return t;
			}
			if (name.IndexOf(',') < 0)
			{
				return null;
			}
			return Type.GetType(name, false);
		}

		public object CreateInstance(Type type)
		{
			CreateObjectDelegate d = GetCreateDelegate(type);
			if (d != null)
			{
				return d();
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
			{
				return null;
			}
			return Activator.CreateInstance(type);
		}
	}

	/// <summary>
	/// Arguments of <see cref="ResolveReferenceDelegate"/>: the path of a reference and the object it stands for.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResolveReferenceEventArgs : EventArgs
	{
		public ResolveReferenceEventArgs(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }

		public object Value { get; set; }
	}
}
