using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using System.Drawing;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// C1Serializer class is a low-level serializer mimicking
	/// functionality of standard .Net serializer
	/// </summary>
	/// <remarks>
	/// It serializes object to XmlTextWriter.
	/// Fields and properties are found through reflection; the
	/// DesignerSerializationVisibility, DefaultValue, XmlAttribute,
	/// XmlElement and TypeSerialization attributes control the output.
	/// </remarks>
	public class Serializer
	{
		private int indentation = 4;
		private IOnLongOpInProgressProvider longOpInProgressProvider;
		private Formatting formatting;
		private bool nonPublic = false;
		private string[] targetTypes;

		public Serializer()
		{
		}

		public IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			set
			{
				this.longOpInProgressProvider = value;
			}
			get
			{
				return this.longOpInProgressProvider;
			}
		}
    
		private string ImageToString(Image i)
		{			
			if (i == null)
			{
				return null;
			}
    
			try
			{
				MemoryStream ms = new MemoryStream();
				i.Save(ms, i.RawFormat);
				int ms_len = (int) ms.Length;
				if (ms_len == 0)
				{
					return null;
				}
    
				byte[] b = ms.GetBuffer();
				string ms_str = Convert.ToBase64String(b, 0, ms_len);
    
				ms.Close();
    
				return ms_str;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private Image StringToImage(string s)
		{
			byte[] bs = Convert.FromBase64String(s);
			MemoryStream ms = new MemoryStream();
			ms.Write(bs, 0, bs.Length);
			ms.Flush();
			ms.Seek(0, SeekOrigin.Begin);
			Image i = Image.FromStream(ms);
			// the stream must stay open for the lifetime of the image
			return i;
		}

        
		/// <summary>
		/// Specify formatting for the serializer: Formatting.None or
		/// Formatting.Indent 
		/// </summary>
		public Formatting Formatting
		{
			get
			{
				return formatting;
			}
			set
			{ 
				formatting = value; 
			}
		}

		/// <summary>
		/// Specify indentation when serializing
		/// </summary>
		public int Indentation
		{
			get
			{
				return indentation; 
			}
			set
			{ 
				indentation = value; 
			}
		}

		/// <summary>
		/// Whether or not to inlcude public properties and fields only.
		/// Set TRUE to include all non-public properties too.
		/// Default is false.
		/// </summary>
		public bool NonPublic
		{
			get
			{
				return nonPublic;
			}
			set
			{
				nonPublic = value;
			}
		}

		/// <summary>
		/// Get or set target types, separated by ';'.
		/// When a type being deserialized from text starts with one of the
		/// target types, its TypeConverter gets a type descriptor context
		/// that can create instances from the executing assembly.
		/// </summary>
		public string TargetTypes
		{
			get
			{
				if (targetTypes != null)
				{
					string ret = "";
					for (int i = 0; i < targetTypes.Length; i++)
					{
						ret += targetTypes[i];
					}

					return ret;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (value != null)
				{
					targetTypes = value.Split(new char[]{';'});
				}
			}
		}

		private bool verifyTargetType(Type t)
		{
			if (targetTypes == null)
			{
				return false;
			}

			string str = t.ToString();
			for (int i = 0; i < targetTypes.Length; i++)
			{
				if (str.StartsWith(targetTypes[i]))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Serialize object to a memory stream and returned the writer. Programmers
		/// can continue writing XML to that writer
		/// </summary>
		/// <param name="stream">Memory stream object to write to</param>
		/// <param name="o">Object to be serialized</param>
		/// <param name="writer">Returned writer object after serialization</param>
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			Serialize (stream, o, null, namespaces, out writer);			
		}


		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize (stream, o, null, namespaces);			
		}


        
		/// <summary>
		/// Serialize an object into an XmlNode
		/// </summary>
		/// <param name="writer">Writer object</param>
		/// <param name="o">Object to be serialized</param>
        public void Serialize(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces)
        {
			Serialize(writer, o, null, namespaces);		
		}

		/// <summary>
		/// Serialize object to a memory stream and returned the writer. Programmers
		/// can continue writing XML to that writer
		/// </summary>
		/// <param name="stream">Memory stream object to write to</param>
		/// <param name="o">Object to be serialized</param>
		/// <param name="mi">MemberInfo of the property. Its custom attributes
		/// (for example DesignerSerializationVisibility or DefaultValue) decide
		/// how the object is serialized.</param>
		/// <param name="writer">Returned writer object after serialization</param>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = Formatting;
			writer.Indentation = Indentation;

			if (o is ICollection && ((ICollection) o).Count < 1)
			{
				return;
			}
    
			writer.WriteStartDocument();
			Serialize(writer, o, mi, namespaces);
			writer.WriteEndDocument();
			writer.Flush();
		}

		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer;
			Serialize(stream, o, mi, namespaces, out writer);
			writer.Close();
		}

		/// <summary>
		/// Serialize an object into an XmlNode
		/// </summary>
		/// <param name="writer">Writer object</param>
		/// <param name="o">Object to be serialized</param>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
			{
				return;
			}
    
			if (mi != null)
			{
				Type c = o.GetType();
				object[] atts = mi.GetCustomAttributes(true);
                Serialize(writer, o, c.Name, atts, null, namespaces);
    
				return;
			}
    
			writer.WriteStartElement(o.GetType().Name);
			writeNamespaces(writer, namespaces);
			this.SerializeProperties(writer, o);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serialize an object into a string
		/// </summary>
		/// <param name="o">Object to be serialized</param>
		/// <param name="mi">MemberInfo of the property.</param>
		/// <returns>The XML text</returns>
        public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string result = "";
			XmlTextWriter writer;
    
			MemoryStream ms = new MemoryStream();
			Serialize(ms, o, mi, namespaces, out writer);
    
			if (ms.Length > 0)
			{
				// Read the serialized XML back as text
				ms.Position = 0;
				StreamReader sr = new StreamReader(ms);
				result = sr.ReadToEnd();
				sr.Close();
			}
			writer.Close();
			ms.Close();
			return result;
		}

		private void writeNamespaces( XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces != null)
			{
				XmlQualifiedName[] qnames = namespaces.ToArray();
				for (int i=0; i < qnames.Length; i++)
				{
					string prefix = qnames[i].Name;
					if (prefix.StartsWith("xmlns:"))
					{
						prefix = prefix.Remove(0, 6);
					}
					writer.WriteAttributeString ("xmlns", prefix, null, qnames[i].Namespace);
				}
			}

		}

		/// <summary>
		/// Checks whether the attributes allow serialization, i.e. the
		/// DesignerSerializationVisibility is not Hidden
		/// </summary>
		/// <param name="atts">Custom attributes of the member</param>
		/// <returns>true if the member should be serialized</returns>
		private bool shouldSerialize(object[] atts)
		{
			bool b = true;
			foreach(Attribute att in atts)
			{
				if (att.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					b = (((DesignerSerializationVisibilityAttribute)att).Visibility != System.ComponentModel.DesignerSerializationVisibility.Hidden);
					break;
				}
			}
			return b;
		}
		private bool callShouldSerialize(object o, PropertyInfo p)
		{
			try
			{
				Type oType = o.GetType();
				Type[] argTypes = (Type[]) Array.CreateInstance(typeof(Type), 0);
				MethodInfo method = oType.GetMethod("ShouldSerialize" + p.Name, argTypes);
				if (method != null)
				{
					return (bool)method.Invoke(o, null);
				}
				return true;
			}
			catch
			{
				return true;
			}
		}
    
		private void SerializeProperties(XmlTextWriter writer, object o)
		{
			if (o == null)
			{
				return;
			}

			Type t = o.GetType();
			FieldInfo[] fis = t.GetFields();
			PropertyInfo[] pis = null;
			if (!this.NonPublic)
			{
				pis = t.GetProperties();
			}

			// we only create properties array ONCE
			if (this.NonPublic)
			{
				BindingFlags bFlags = BindingFlags.Instance | BindingFlags.Static |
					BindingFlags.NonPublic;

				PropertyInfo[] nonPublicPis = t.GetProperties(bFlags);
				bFlags = bFlags | BindingFlags.Public;

				pis = t.GetProperties(bFlags);
				if (nonPublicPis.Length > 0)
				{

					int i = 0, j = 0, removed = 0;
					for (; i < pis.Length && j < nonPublicPis.Length; i++)
					{
						if (pis[i].Equals(nonPublicPis[j]))
						{
							bool bOk = (nonPublicPis[j].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length > 0);
							if (!bOk)
							{
								pis[i] = null;
								removed++;
							}
							j++;
						}
					}

					// remove them
					if (removed > 0)
					{
						nonPublicPis = (PropertyInfo[])pis.Clone();
						pis = (PropertyInfo[])Array.CreateInstance(typeof(PropertyInfo),
							nonPublicPis.Length - removed);

						i = 0; j = 0;
						for (; j < nonPublicPis.Length; j++)
						{
							if (nonPublicPis[j] != null)
							{
								pis[i] = nonPublicPis[j];
								i++;
							}
						}
					}
				}
			}

			foreach (FieldInfo fi in fis)
			{
				if (fi.IsStatic)
				{
					// skip static properties
					continue;
				}

				if (fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
				{
					object[] atts = fi.GetCustomAttributes(true);
					Serialize (writer, fi.GetValue(o), fi.Name, atts, null);
				}
			}

			foreach (PropertyInfo pi in pis)
			{
				if (! pi.CanRead )
				{
					continue;
				}

				// attributes are written for read/write properties only
				if (!pi.CanWrite)
				{
					continue;
				}

				if (pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
				{
					object[] atts = pi.GetCustomAttributes(true);
					if (shouldSerialize(atts))
					{
						// should not serialize if ShouldSerializeXXX returns false
						if (callShouldSerialize(o, pi))
						{
							Serialize (writer, pi.GetValue(o, null), pi.Name, atts, null);
						}
					}
				}
			}
			
			IMemberTypeEncoder typeEncoder = null;
			if (o is IMemberTypeEncoder)
			{
				typeEncoder = (IMemberTypeEncoder)o;
			}

			foreach (FieldInfo fi in fis)
			{
				if (fi.IsStatic)
				{
					// skip static properties
					continue;
				}

				if (fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
				{
					object[] atts = fi.GetCustomAttributes(true);
					Serialize (writer, fi.GetValue(o), fi.Name, atts, typeEncoder);
				}
			}

			foreach (PropertyInfo pi in pis)
			{
				if (! pi.CanRead )
				{
					continue;
				}

				// get-only properties are serialized only when they are non-array collections
				if (!pi.CanWrite && (pi.PropertyType.IsArray || pi.PropertyType.GetInterface("ICollection") == null))
				{
					continue;
				}

				if (pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
				{
					object[] atts = pi.GetCustomAttributes(true);
					if (shouldSerialize(atts))
					{
						// should not serialize if ShouldSerializeXXX returns false
						if (callShouldSerialize(o, pi))
						{
							Serialize (writer, pi.GetValue(o, null), pi.Name, atts, typeEncoder);
						}
					}
				}
			}
		}

		private void AddType (XmlTextWriter writer, object o,
			TypeSerialization ts, IMemberTypeEncoder typeEncoder)
		{
			string typeAttString = null;
			if (typeEncoder != null)
			{
				typeAttString = typeEncoder.TypeToString(o);
			}          
    
			if (typeAttString == null)
			{
				if (ts == TypeSerialization.FullName)
				{
					typeAttString = o.GetType().FullName;
				}
				else if (ts == TypeSerialization.AssemblyQualifiedName)
				{
					typeAttString = GetQualifiedTypeName(o.GetType());
				}
			}
    
			if (typeAttString != null)
			{
				writer.WriteAttributeString("type", typeAttString);
			}
		}

		/// <summary>
		/// Serialize a member value as an XML attribute or element,
		/// depending on its custom attributes.
		/// </summary>
		/// <param name="writer">Output writer</param>
		/// <param name="name">Name of the tag</param>
		/// <param name="o">Object to be serialized</param>
		private void Serialize (XmlTextWriter writer, object o, string name, object[] atts, IMemberTypeEncoder typeEncoder)
		{			
			Serialize (writer, o, name, atts, typeEncoder, null);
		}

		private void Serialize (XmlTextWriter writer, object o, string name, object[] atts, IMemberTypeEncoder typeEncoder, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
			{
				return;
			}

			if (OnLongOpInProgressProvider != null)
			{
				OnLongOpInProgressProvider.OnLongOpInProgress();
			}
    
			bool isAttribute = false;
			object defaultVal = null;
			string theNamespace = null;
			DesignerSerializationVisibility dsv = DesignerSerializationVisibility.Visible;
			TypeSerialization ts = TypeSerialization.None;
    
			if (o.GetType().IsArray ||
				(o.GetType().GetInterface("ICollection") != null))
			{
				dsv = DesignerSerializationVisibility.Content;
			}
    
			foreach (object att in atts)
			{
				if (att.GetType().Equals(typeof(TypeSerializationAttribute)))
				{
					ts = ((TypeSerializationAttribute)att).TypeSerialization;
				}
				else if (att.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					dsv = ((DesignerSerializationVisibilityAttribute)att).Visibility;
				}
				else if (att.GetType().Equals(typeof(XmlAttributeAttribute)))
				{
					isAttribute = true;
					theNamespace = ((XmlAttributeAttribute)att).Namespace;
				}
				else if (att.GetType().Equals(typeof(XmlElementAttribute)))
				{
					isAttribute = false;
					theNamespace = ((XmlElementAttribute)att).Namespace;
				}
				else if (att.GetType().Equals(typeof(DefaultValueAttribute)))
				{
					defaultVal = ((DefaultValueAttribute)att).Value;
				}
			}

			if (dsv == DesignerSerializationVisibility.Hidden)
			{
				return;
			}
    
			if (o.Equals(defaultVal))
			{
				return;
			}
    
			// an enum default value may be given as an int
			if (o.GetType().IsEnum && defaultVal != null && defaultVal.GetType().Equals(typeof(int)))
			{
				if ((int)o == (int)defaultVal)
				{
					return;
				}
			}

			if (dsv == DesignerSerializationVisibility.Visible)
			{
				if (ts != TypeSerialization.Custom)
				{
					typeEncoder = null;
				}
    
				TypeConverter c = System.ComponentModel.TypeDescriptor.GetConverter(o);
    
				// the generic TypeConverter, ComponentConverter and ExpandableObjectConverter
				// are not used for text conversion; neither is any converter
				// that cannot convert to string
				if (c != null && 
					(!c.GetType().Equals(typeof(System.ComponentModel.TypeConverter))) &&
					(!c.GetType().Equals(typeof(System.ComponentModel.ComponentConverter))) &&
					(!c.GetType().Equals(typeof(System.ComponentModel.ExpandableObjectConverter))) &&
					c.CanConvertTo(null, typeof(string)))
				{
					string text;
					if (o is Image)
					{
						text = ImageToString((Image)o);
					}
					else
					{
						text = c.ConvertToString(null, CultureInfo.InvariantCulture, o);
					}
					if (text != null)
					{
						if (!isAttribute)
						{
							writer.WriteStartElement(name, theNamespace);
							writeNamespaces(writer, namespaces);
							AddType(writer, o, ts, typeEncoder);
							writer.WriteString(text);
							writer.WriteEndElement();        
						}
						else
						{
							writer.WriteAttributeString(name, theNamespace, text);
						}
						return;
					}
				}
				else
				{
					// no usable text converter: serialize the members as child nodes
    
					writer.WriteStartElement(name, theNamespace);
					writeNamespaces(writer, namespaces);
					AddType(writer, o, ts, typeEncoder);
					SerializeProperties(writer, o);
					writer.WriteEndElement();
				}
			}
			else if (dsv == DesignerSerializationVisibility.Content)
			{
				if (((ICollection)o).Count > 0)
				{
					writer.WriteStartElement(name, theNamespace);
					writeNamespaces(writer, namespaces);

					IMemberTypeEncoder typeEncoder2 = null;
					if ((ts == TypeSerialization.None) || 
						(ts == TypeSerialization.Custom))
					{
						if (o is IMemberTypeEncoder)
						{
							typeEncoder2 = (IMemberTypeEncoder)o;
						}    
					}
        
					// Pass a custom type inside the collection
					object[] containerChildAtts = new object[]{new TypeSerializationAttribute(ts)};
					foreach (object obj in (ICollection)o)
					{
						string containerChildName;
						if (typeEncoder2 != null)
						{
							containerChildName = typeEncoder2.TypeToString(obj);
						}
						else
						{
							containerChildName = obj.GetType().Name;
						}
						this.Serialize(writer, obj, containerChildName, containerChildAtts, null);
					}
					writer.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Deserialize an XML stream to the specified type
		/// </summary>
		/// <param name="stream">Stream holding the XML</param>
		/// <param name="type">Type of the object to be deserialized into</param>
		/// <returns>Resulting object of the type</returns>
		public object Deserialize(Stream stream, Type type)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
			object o = this.Deserialize (reader, type);
			reader.Close();
			return o;
		}

		public object Deserialize(XmlTextReader reader, Type type)
		{
			return Deserialize (reader, null, type, null);
		}

		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
			if (type == null)
			{
				return null;
			}
    
			if (OnLongOpInProgressProvider != null)
			{
				OnLongOpInProgressProvider.OnLongOpInProgress();
			}
    
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
			if (NonPublic)
			{
				bindingFlags = bindingFlags | BindingFlags.NonPublic;
			}
    
			if (type.IsArray)
			{
				ArrayList al = new ArrayList();
				readList(reader, type.GetElementType(), al);
				return al.ToArray(type.GetElementType());
			}
    
			if (type.GetInterface("IList") != null)
			{
				// hard-code collections IList
				if (o == null)
				{
					o = Activator.CreateInstance(type);
				}
				if (elementType == null)
				{
					IEnumerator ienum = ((IEnumerable)o).GetEnumerator();
					PropertyInfo pi = ienum.GetType().GetProperty("Current",
						bindingFlags);
					if (pi != null)
					{
						elementType = pi.PropertyType;
					}
					else
					{
						// assumes ienum is IEnumerable
						elementType = typeof(object);
					}
				}
				readList(reader, elementType, (IList)o);
				return o;
			}
			
			if (reader.NodeType == XmlNodeType.Element)
			{
				while (reader.MoveToNextAttribute())
				{
					FieldInfo fi = type.GetField(reader.LocalName);
					if (fi != null)
					{
						if (o == null)
						{
							o = Activator.CreateInstance(type);
						}

						fi.SetValue(o, DeserializeText(reader, fi.FieldType));
					}
					else
					{
						// a property declared on the type itself wins over
						// an inherited one of the same name
						PropertyInfo pi = type.GetProperty(reader.LocalName, bindingFlags |
							BindingFlags.DeclaredOnly);
						if (pi == null)
						{
							pi = type.GetProperty(reader.LocalName, bindingFlags);
						}

						if (pi != null && pi.CanWrite)
						{
							if (o == null)
							{
								o = Activator.CreateInstance(type, true);
							}

							pi.SetValue(o, DeserializeText(reader, pi.PropertyType), null);
						}
					}
				}
				reader.MoveToElement();
			}
    
			if (reader.IsEmptyElement)
			{
				if (o == null)
				{
					return DeserializeText(reader, type);
				}
				else
				{
					return o;
				}
			}

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						FieldInfo fi = type.GetField(reader.LocalName);
							if (fi != null)
							{
								if (o == null)
								{
									o = Activator.CreateInstance(type);
								}
    
								IMemberTypeEncoder typeEncoder = null;
								TypeSerializationAttribute[] atts = (TypeSerializationAttribute[])fi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
								if (atts.Length == 1)
								{
									if (atts[0].TypeSerialization == TypeSerialization.Custom)
									{
										if (o is IMemberTypeEncoder)
										{
											typeEncoder = (IMemberTypeEncoder)o;
										}
									}
								}
    
								Type fiType = readType(reader, fi.FieldType, typeEncoder);        
								Type it = null;

								// handle generic collections

								object [] fiatts = fi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
								if (fiatts.Length > 0)
								{
									it = ((CollectionElementTypeAttribute)fiatts[0]).CollectionElementType;
								}

								object obj = Deserialize(reader, fi.GetValue(o), fiType, it);
								if (obj != null)
								{
									fi.SetValue(o, obj);
								}

							}
						else
						{
							PropertyInfo pi = type.GetProperty(reader.LocalName, bindingFlags);
							if (pi != null)
							{
								if (o == null)
								{
									o = Activator.CreateInstance(type, true);
								}
    
								IMemberTypeEncoder typeEncoder = null;
								TypeSerializationAttribute[] atts = (TypeSerializationAttribute[])pi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
								if (atts.Length > 0)
								{
									if (atts[0].TypeSerialization == TypeSerialization.Custom)
									{
										if (o is IMemberTypeEncoder)
										{
											typeEncoder = (IMemberTypeEncoder)o;
										}
									}
								}
    
								Type piType = readType(reader, pi.PropertyType, typeEncoder);
								Type it = null;

								// handle generic collections

								object [] piatts = pi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
								if (piatts.Length > 0)
								{
									it = ((CollectionElementTypeAttribute)piatts[0]).CollectionElementType;
								}

								object obj = Deserialize(reader, pi.GetValue(o, null), piType, it);
								// read-only properties (for example collections) are
								// filled in place and cannot be set
								if (pi.CanWrite && obj != null)
								{
									pi.SetValue(o, obj, null);
								}
							}
							else
							{
								// bad tag name, ignore everything else
								int eleCount = reader.IsEmptyElement ? 0 : 1;

								while (eleCount > 0 && reader.Read())
								{
									switch (reader.NodeType)
									{
										case XmlNodeType.Element:
										{
											if (!reader.IsEmptyElement)
											{
												eleCount++;
											}
										}
										break;
										case XmlNodeType.EndElement:
										{
											eleCount--;

										}
										break;                        
									} 
								}
							}
						}
						break;
					case XmlNodeType.Text:
						return DeserializeText(reader, type);						
					case XmlNodeType.EndElement:
						return o;
					case XmlNodeType.Attribute:
						break;
				}
    
			}

			return o;
		}

		public object Deserialize(string xmlString, Type type)
		{
			object o = null;
			if (xmlString.Length > 0)
			{
				MemoryStream ms = new MemoryStream();
				StreamWriter sw = new StreamWriter(ms);

				sw.Write(xmlString);
				sw.Flush();
				ms.Position = 0;
				o = Deserialize(ms, type);
				sw.Close();
				ms.Close();
			}

			return o;
		}

		/// <summary>
		/// Deserialize the text of the current node to the specified type
		/// </summary>
		/// <param name="reader">Reader positioned on the node</param>
		/// <param name="type">Type of the object to be deserialized into</param>
		/// <returns>Resulting object of the type</returns>
		public object DeserializeText(XmlTextReader reader, Type type)
		{
			object o = null;
			if (reader.IsEmptyElement
				|| (reader.NodeType == XmlNodeType.Text)
				|| (reader.NodeType == XmlNodeType.Attribute))
			{
				if (type.Equals(typeof(Image)))
				{
					o = StringToImage(reader.Value);
				}
				else
				{
					TypeConverter tc = 
						System.ComponentModel.TypeDescriptor.GetConverter(type);
					if (tc != null &&
						(!tc.GetType().Equals(typeof(System.ComponentModel.TypeConverter))) &&
						(!tc.GetType().Equals(typeof(System.ComponentModel.ComponentConverter))) &&
						(!tc.GetType().Equals(typeof(System.ComponentModel.ExpandableObjectConverter))) &&
						tc.CanConvertFrom(null, typeof(string)))
					{
						string convertString = String.Empty;
						if (!reader.IsEmptyElement)
						{
							convertString = reader.Value;
						}

						C1TypeDescriptorContextCreateInstance c = null;
						if (verifyTargetType(type))
						{
							c = new C1TypeDescriptorContextCreateInstance();
						}
						o = tc.ConvertFromString(c, CultureInfo.InvariantCulture,
							convertString);
					}
				}

				// for Text nodes
				// we should read until EndElement
				if (reader.NodeType == XmlNodeType.Text)
				{
					while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
					{
						// keep reading
					}
				}
			}

			return o;
		}


		private Type readType(XmlTextReader reader, Type defaultType,
			IMemberTypeEncoder typeEncoder)
		{
			Type t = null;
			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.MoveToFirstAttribute();
				if (reader.LocalName == "type")
				{
					if (typeEncoder != null)
					{
						t = typeEncoder.StringToType(reader.Value);
					}

					// a name outside the encoder is kept only within the declared type; an object member or an
					// untyped list bounds nothing, and the charts name the types of such items only through the encoder
					if (t == null && defaultType != typeof(object))
					{
						t = System.Type.GetType(reader.Value);
						if (t != null && defaultType != null && !defaultType.IsAssignableFrom(t))
						{
							t = null;
						}
					}
				}
				reader.MoveToElement();

				if ((t == null) && (typeEncoder != null))
				{
					t = typeEncoder.StringToType(reader.Name);
				}
			}

			if (t == null)
			{
				return defaultType;
			}

			return t;
		}

		private void readList(XmlTextReader reader, Type childType, IList list)
		{
			if (reader.IsEmptyElement)
			{
				return;
			}

			if (reader.NodeType != XmlNodeType.Element)
			{
				return;
			}

			reader.MoveToElement();

			IMemberTypeEncoder typeEncoder = null;
			if (list is IMemberTypeEncoder)
			{
				typeEncoder = (IMemberTypeEncoder)list;
			}

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						Type t = readType(reader, childType, typeEncoder);
						Object o = Deserialize(reader, null, t, null);
						if (o == null)
						{
							o = Activator.CreateInstance(t, true);
						}
						list.Add(o);
						break;
					case XmlNodeType.EndElement:
						return;
				}
			}
		}

		internal static string GetQualifiedTypeName(Type type)
		{
			return type.FullName + "," + type.Assembly.GetName().Name;
		}

		public class C1TypeDescriptorContextCreateInstance: ITypeDescriptorContext
		{
			private Assembly assembly;
			public C1TypeDescriptorContextCreateInstance():base()
			{
				assembly = System.Reflection.Assembly.GetExecutingAssembly();
			}
			public IContainer Container
			{
				get
				{
					return null;
				}
			}
			public object Instance
			{
				get
				{
					return null;
				}
			}
			public void OnComponentChanged()
			{
			}
			public bool OnComponentChanging()
			{
				return true;
			}
			public System.ComponentModel.PropertyDescriptor PropertyDescriptor
			{
				get
				{
					return null;
				}
			}
			public object GetService(Type serviceType)
			{
				BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | 
					BindingFlags.NonPublic | BindingFlags.CreateInstance;
				object o = assembly.CreateInstance(
					serviceType.ToString(), true, bindingFlags, null, null, null, null);
				return o;
			}
		}
	}
}
