using System;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Globalization;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Serializes objects to XML and deserializes them from XML.
	/// </summary>
	public class Serializer
	{
		private IOnLongOpInProgressProvider m_onLongOpInProgressProvider;
		public IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			get { return m_onLongOpInProgressProvider; }
			set { m_onLongOpInProgressProvider = value; }
		}
		
		#region image serializer
		private string serializeImage(Image a_img)
		{
			if(a_img == null)
				return null;
			try
			{
				MemoryStream ms = new MemoryStream();
				ImageFormat fmt = a_img.RawFormat;
				if (fmt.Equals(ImageFormat.MemoryBmp))
					fmt = ImageFormat.Png;
				a_img.Save(ms, fmt);
				int ln = (int)ms.Length;
				if(ln == 0) 
					return null;
				byte[] bb = ms.GetBuffer();
				string s = System.Convert.ToBase64String(bb, 0, ln);
				ms.Close();
				return s;
			}
			catch (Exception) 
			{}
			return null;
		}
		private Image deserializeImage(string s)
		{
			byte[] bb = System.Convert.FromBase64String(s);
			MemoryStream ms = new MemoryStream();
			ms.Write(bb, 0, bb.Length);
			ms.Flush();
			ms.Seek(0, System.IO.SeekOrigin.Begin);
			Image ret = Image.FromStream(ms);
			// the stream must stay open for the lifetime of the image
			return ret;
		}
		#endregion

		#region Formatiing
		#region Public Properties
		private Formatting m_formatting;
		public Formatting Formatting{
			get { return m_formatting;}
			set { m_formatting = value;}
		}
		int m_indentation = 4;
		public int Indentation{
			get { return m_indentation;}
			set { m_indentation = value;}
		}
		private bool m_nonPublic = false;
		public bool NonPublic
		{
			get
			{
				return m_nonPublic;
			}
			set
			{
				m_nonPublic = value;
			}
		}
		private string[] m_targetTypes = null;
		/// <summary>
		/// List of type names (strings) to serialize. Names are separated by semi-colons (;).
		/// Names are matched as start of the string.
		/// </summary>
		public string TargetTypes
		{
			get
			{
				if (m_targetTypes != null)
				{
					string lst = "";
					for (int i=0; i<m_targetTypes.Length; i++)
					{
						if (i > 0)
							lst += ";";
						lst += m_targetTypes[i];
					}
					return lst;
				}
				return null;
			}
			set
			{
				if (value != null)
					this.m_targetTypes = value.Split(';');
			}
		}
		#endregion
		private bool matchTargetType(Type t)
		{
			if (m_targetTypes == null)
				return false;
			string s = t.ToString();
			for (int i=0; i<m_targetTypes.Length; i++)
			{
				if (s.StartsWith(m_targetTypes[i]))
					return true;
			}
			return false;
		}
		#endregion

		#region Serialized
		/// <summary>
		/// Serializes object and creates XML document in the passed stream.
		/// </summary>
		/// <param name="stream">Stream to save object into.</param>
		/// <param name="o">Object to serialize.</param>
		/// <param name="namespaces"></param>
		/// <param name="writer"></param>
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			Serialize(stream, o, (MemberInfo)null, namespaces, out writer);
		}
		/// <summary>
		/// Serializes object and creates XML document in the passed stream.
		/// </summary>
		/// <param name="stream">Stream to save object into.</param>
		/// <param name="o">Object to serialize.</param>
		/// <param name="namespaces"></param>
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize(stream, o, (MemberInfo)null, namespaces);
		}
		/// <summary>
		/// Serializes object and writes it as XML into 
		/// passed xml writer.
		/// </summary>
		/// <param name="writer">XML writer to write to.</param>
		/// <param name="o">Object to serialize.</param>
		/// <param name="namespaces"></param>
		public void Serialize(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize(writer, o, (MemberInfo)null, namespaces);
		}

		/// <summary>
		/// Serializes object and creates XML document in the 
		/// passed stream. The properties from passed member info are serialized as attributes.
		/// </summary>
		/// <param name="stream">Stream to save object into.</param>
		/// <param name="o">Object to serialize.</param>
		/// <param name="mi">Member info to use for serializing.</param>
		/// <param name="namespaces"></param>
		/// <param name="writer"></param>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			writer = new XmlTextWriter(
				stream,
				null);
			writer.Formatting = Formatting;
			writer.Indentation = Indentation;
			if (o is ICollection && ((ICollection)o).Count < 1)
				return;
			
			writer.WriteStartDocument();
			Serialize(writer, o, mi, namespaces);
			writer.WriteEndDocument();
			writer.Flush();
		}
		/// <summary>
		/// Serializes object and creates XML document in the 
		/// passed stream. The properties from passed member info are serialized as attributes.
		/// </summary>
		/// <param name="stream">Stream to save object into.</param>
		/// <param name="o">Object to serialize.</param>
		/// <param name="mi">Member info to use for serializing.</param>
		/// <param name="namespaces"></param>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer;
			Serialize(stream, o, mi, namespaces, out writer);
			writer.Close();
		}

		/// <summary>
		/// Serializes object and writes it as XML into 
		/// passed xml writer. The properties from passed member info are serialized 
		/// as attributes.
		/// </summary>
		/// <param name="writer">XML writer to write to.</param>
		/// <param name="o">Object to serialize.</param>
		/// <param name="mi">Member info to use for serializing.</param>
		/// <param name="namespaces"></param>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			if (o == null) 
				return;

			if (mi != null) 
			{
				Type objType = o.GetType();
				object[] attrs = mi.GetCustomAttributes(true);
				WriteElement(writer, o, objType.Name, attrs, null, namespaces);		
			}
			else
			{
				// no attributes
				writer.WriteStartElement(o.GetType().Name); // root element
				WriteNamespaces(writer, namespaces);
				WriteFieldsAndPropertyValuesAsAttributes(writer, o);
				WriteFieldsAndPropertyValuesAsElements(writer, o);
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Serializes object and writes it as XML into 
		/// passed xml writer. The properties from passed member info are serialized 
		/// as attributes.
		/// </summary>
		/// <param name="o">Object to serialize.</param>
		/// <param name="mi">Member info to use for serializing.</param>
		/// <param name="namespaces"></param>
		public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string res = "";
			XmlTextWriter xmlWriter;
			MemoryStream stream = new MemoryStream( );
			Serialize(stream, o, mi, namespaces, out xmlWriter);
			
			if (stream.Length > 0)
			{
				stream.Position = 0;

				StreamReader rdr = new StreamReader(stream);
				res = rdr.ReadToEnd();
				rdr.Close( );
			}
			xmlWriter.Close( );
			stream.Close();
			return res;
		}
		#endregion
		
		#region Write

		#region Namespaces
		// write namespace declarations in root element
		private void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces == null)
				return;
			// XmlQualifiedName[0] == namespace:prefix
			XmlQualifiedName[] nss = namespaces.ToArray();
			for (int i=0; i<nss.Length; i++)
			{
				string prefix = nss[i].Name;
				if (prefix.StartsWith("xmlns:"))
					prefix = prefix.Remove(0, 6);
				writer.WriteAttributeString("xmlns", prefix, null, nss[i].Namespace);
			}
		}
		#endregion
				
		#region Attribute proxies
		private bool IsSerializingAttribute(object[] attrs)
		{
			bool ret = true;
			foreach (object a in attrs)
			{
				if (a.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					ret = ((DesignerSerializationVisibilityAttribute)a).Visibility != DesignerSerializationVisibility.Hidden;
					// there is 0 chance to find more than one attribute DesignerSerializationVisibilityAttribute
					// on field/property
					break;
				}
			}
			return ret;
		}
		private bool ShouldSerialize(object o, PropertyInfo p)
		{
			try
			{
				Type inst = o.GetType();
				Type[] types = (Type[])Array.CreateInstance(typeof(Type), 0); // empty types
				MethodInfo mi = inst.GetMethod("ShouldSerialize"+p.Name, types);
				if (mi == null)
					return true; // there is no such a method -> serialize
				return (bool)mi.Invoke(o, null); // we do not pass parameters
			}
			catch
			{
				return true;
			}
		}
		#endregion
		
		// write class properties and fields with attribute [XmlAttribute] as XML attributes
		private void WriteFieldsAndPropertyValuesAsAttributes(XmlTextWriter writer, object o)
		{
			if(o == null)
				return;
			Type oType = o.GetType();
			FieldInfo[]	fields = oType.GetFields();
			PropertyInfo[] properties = null;
			// nonPublic props
			if (!this.m_nonPublic) // do not need to get them because they are not serializable anyway
				properties = oType.GetProperties();
			else
			{
				// get non-public properties of static members
				BindingFlags bf = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
				PropertyInfo[] properties2 = oType.GetProperties(bf);
				
				// get all available properties -> avialble in proper order
				bf |= BindingFlags.Public;
				properties = oType.GetProperties(bf);

				// remove not serializable non-public properties
				if (properties2.Length > 0)
				{
					int j = 0, j2 = 0, nonUsed = 0;
					for (; j<properties.Length && j2<properties2.Length; j++)
					{
						if (properties[j].Equals(properties2[j2]))
						{
							if (properties2[j2].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length == 0)
							{
								properties[j] = null;
								nonUsed++;
							}							
							j2++;
						}						
					}
					if (nonUsed > 0)
					{
						// compact properties
						properties2 = (PropertyInfo[])properties.Clone();
						properties = (PropertyInfo[])Array.CreateInstance(typeof(PropertyInfo), properties2.Length - nonUsed);
						j = 0;
						j2 = 0;
						for (; j2<properties2.Length; j2++)
						{
							if (properties2[j2] != null)
							{
								properties[j] = properties2[j2];
								j++;
							}
						}
					}
				}			
			}
		
			foreach (FieldInfo fi in fields)
			{
				if (!fi.IsStatic && fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
				{
					object[] attrs = fi.GetCustomAttributes(true);
					WriteElement(writer, fi.GetValue(o), fi.Name, attrs, null);
				}	
			}

			foreach (PropertyInfo pi in properties)
			{
				if (pi.CanRead && pi.CanWrite)
				{
					if (pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
					{
						// getting object only if property can be readed (serialized)
						object[] attrs = pi.GetCustomAttributes(true); 
						if(IsSerializingAttribute(attrs) && ShouldSerialize(o, pi))
						{
							WriteElement(writer, pi.GetValue(o, null), pi.Name, attrs, null);
						}
					}
				} // if (pi.CanRead && pi.CanWrite)
			}
		}

		// write class properties and fields without attribute [XmlAttribute] as XML sub-elements
		private void WriteFieldsAndPropertyValuesAsElements(XmlTextWriter writer, object o)
		{
			if(o == null)
				return;
			Type oType = o.GetType();

			FieldInfo[]	fields = oType.GetFields();
			PropertyInfo[] properties = null;
			// nonPublic props
			if (!this.m_nonPublic) // do not need to get them because they are not serializable anyway
				properties = oType.GetProperties();
			else
			{
				// get non-public properties of static members
				BindingFlags bf = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
				PropertyInfo[] properties2 = oType.GetProperties(bf);
				
				// get all available properties -> avialble in proper order
				bf |= BindingFlags.Public;
				properties = oType.GetProperties(bf);

				// remove not serializable non-public properties
				if (properties2.Length > 0)
				{
					int j = 0, j2 = 0, nonUsed = 0;
					for (; j<properties.Length && j2<properties2.Length; j++)
					{
						if (properties[j].Equals(properties2[j2]))
						{
							if (properties2[j2].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length == 0)
							{
								properties[j] = null;
								nonUsed++;
							}							
							j2++;
						}						
					}
					if (nonUsed > 0)
					{
						// compact properties
						properties2 = (PropertyInfo[])properties.Clone();
						properties = (PropertyInfo[])Array.CreateInstance(typeof(PropertyInfo), properties2.Length - nonUsed);
						j = 0;
						j2 = 0;
						for (; j2<properties2.Length; j2++)
						{
							if (properties2[j2] != null)
							{
								properties[j] = properties2[j2];
								j++;
							}
						}
					}
				}			
			}

			// user type
			IMemberTypeEncoder encoder = null;
			if (o is IMemberTypeEncoder)
				encoder = (IMemberTypeEncoder)o;

			foreach (FieldInfo fi in fields)
			{
				if (!fi.IsStatic && fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length <= 0)
				{
					object[] attrs = fi.GetCustomAttributes(true); 
					WriteElement(writer, fi.GetValue(o), fi.Name, attrs, encoder);
				}	
			}

			foreach (PropertyInfo pi in properties)
			{
				if (pi.CanRead)
				{
					if (pi.CanWrite || (!pi.PropertyType.IsArray && pi.PropertyType.GetInterface("ICollection")!=null))
					{
						if (pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length <= 0)
						{
							// getting object only if property can be readed (serialized)
							object[] attrs = pi.GetCustomAttributes(true); 
							if(IsSerializingAttribute(attrs) && ShouldSerialize(o, pi))
							{
								WriteElement(writer, pi.GetValue(o, null), pi.Name, attrs, encoder);
							}
						}
					}
				} // if (pi.CanRead)
			}

		}

		private void WriteType(XmlTextWriter writer, 
			object obj, 
			TypeSerialization typeSerialization, 
			IMemberTypeEncoder typeEncoder)
		{
			// when serializing attributes, we can serialize 
			// not only simple type but also objects that implement ICollection, for example
			string typeName = null; 

			if (typeEncoder != null) {
				typeName = typeEncoder.TypeToString(obj);
			}
			
			if (typeName == null) {
				if (typeSerialization == TypeSerialization.FullName) {
					typeName = obj.GetType().FullName;
				}
				else if(typeSerialization == TypeSerialization.AssemblyQualifiedName) {
					typeName = GetQualifiedTypeName(obj.GetType());
				}
			}
											
			if (typeName != null) {
				writer.WriteAttributeString("type", typeName);
			}
			
		}
		
		private void WriteElement(XmlTextWriter writer, object o, string name, object[] attrs, IMemberTypeEncoder memberTypeEncoder) 
		{
			WriteElement(writer, o, name, attrs, memberTypeEncoder, null);
		}
		private void WriteElement(XmlTextWriter writer, object o, string name, object[] attrs, IMemberTypeEncoder memberTypeEncoder, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
				return;
			if (OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();

			// default values
			bool isAttribute = false;
			object defValue = null;
			string xmlNS = null;
			DesignerSerializationVisibility visibility = DesignerSerializationVisibility.Visible;
			TypeSerialization typeSerialization = TypeSerialization.None;

			// if type implements ICollection, then set default value for DesignerSerializationVisibility
			// to Content -> by default collections serialize content
			if (o.GetType().IsArray || o.GetType().GetInterface("ICollection") != null)
			{
				visibility = DesignerSerializationVisibility.Content;
			}

			foreach (object a in attrs)
			{
				if (a.GetType().Equals(typeof(TypeSerializationAttribute)))
				{
					typeSerialization = ((TypeSerializationAttribute)a).TypeSerialization;
				}
				else if (a.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					visibility = ((DesignerSerializationVisibilityAttribute)a).Visibility;
				}
				else if (a.GetType().Equals(typeof(XmlAttributeAttribute)))
				{
					isAttribute = true;
					xmlNS = ((XmlAttributeAttribute)a).Namespace;
				}
				else if (a.GetType().Equals(typeof(XmlElementAttribute))) {
					isAttribute = false;
					bool isNullable = ((XmlElementAttribute)a).IsNullable;
					xmlNS = ((XmlElementAttribute)a).Namespace;
				}
				else if (a.GetType().Equals(typeof(DefaultValueAttribute))) {
					defValue = ((DefaultValueAttribute)a).Value;
				}
			}

			if (visibility == DesignerSerializationVisibility.Hidden)
				return;

			if (o.Equals(defValue))
				return;

			if (o.GetType().IsEnum) // special casa of Enums
				if (defValue != null && defValue.GetType().Equals(typeof(int)))
					if ((int)o == (int)defValue)
						return;

			if (visibility == DesignerSerializationVisibility.Content && !(o is ICollection))
				visibility = DesignerSerializationVisibility.Visible;

			if (visibility == DesignerSerializationVisibility.Visible)
			{
				if (typeSerialization != TypeSerialization.Custom)
					memberTypeEncoder = null; // do not call user type serializer

				TypeConverter tConv = TypeDescriptor.GetConverter(o);
				if (tConv != null && !tConv.GetType().Equals(typeof(TypeConverter))
					&& !tConv.GetType().Equals(typeof(ComponentConverter))
					&& !tConv.GetType().Equals(typeof(ExpandableObjectConverter))
					&& tConv.CanConvertTo(null, typeof(string)))
				{
					string s = "";
					if (o is Image)
						s = serializeImage((Image)o);
					else
					{
						s = tConv.ConvertToString (
							null,
							CultureInfo.InvariantCulture,
							o
							);
					}
					if (s != null)
					{
						if (isAttribute)
							writer.WriteAttributeString(name, xmlNS, s);
						else
						{
							writer.WriteStartElement(name, xmlNS);
							WriteNamespaces(writer, namespaces);
							WriteType(writer, o, typeSerialization, memberTypeEncoder);
							writer.WriteString(s);
							writer.WriteEndElement();
						}
						return;
					}
				}
				else
				{
					writer.WriteStartElement(name, xmlNS);
					WriteNamespaces(writer, namespaces);
					WriteType(writer, o, typeSerialization, memberTypeEncoder);
					WriteFieldsAndPropertyValuesAsAttributes(writer, o);
					WriteFieldsAndPropertyValuesAsElements(writer, o);
					writer.WriteEndElement();
				}
			}
			else if (visibility == DesignerSerializationVisibility.Content && ((ICollection)o).Count > 0)
			{
				// content only
				writer.WriteStartElement(name, xmlNS);
				WriteNamespaces(writer, namespaces);

				IMemberTypeEncoder encoder = null;
				if (typeSerialization == TypeSerialization.None || typeSerialization == TypeSerialization.Custom)
				{
					if (o is IMemberTypeEncoder)
						encoder = (IMemberTypeEncoder)o;
				}

				object[] attributes = new object[]{new TypeSerializationAttribute(typeSerialization)}; 
			
				foreach (object item in (ICollection)o) 
				{
					string typeName;
					if (encoder != null) {
						typeName = encoder.TypeToString(item);
					}
					else {
						typeName = item == null ? null : item.GetType().Name;
					}

					WriteElement(writer, item, typeName, attributes, null);
				}

				writer.WriteEndElement();
				
			} // content
		}

		#endregion

		#region Deserialize
		#region Deserialized
		/// <summary>
		/// Deserializes object from stream.
		/// </summary>
		/// <param name="stream">Stream from wchich object is deserialized.</param>
		/// <param name="type">Type of the object to deserialize.</param>
		/// <returns>Deserialized object.</returns>
		public object Deserialize(Stream stream, Type type)
		{
			XmlTextReader reader = new XmlTextReader(stream); // file reader
			reader.XmlResolver = null;
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent(); // skip not-element nodes (static-members)
			object o = Deserialize(reader, type);
			reader.Close();
			return o;
		}

		/// <summary>
		/// Deserializes object from xml reader.
		/// </summary>
		/// <param name="reader">XML reader to read deserialized object.</param>
		/// <param name="type">Type of the object to deserialize.</param>
		/// <returns>Deserialized object.</returns>
		public object Deserialize(XmlTextReader reader, Type type)
		{
			return Deserialize(reader, null, type, null);
		}
		/// <summary>
		/// Deserializes an object and puts it into passed parent.
		/// </summary>
		/// <param name="reader">Reader to read serialized object from.</param>
		/// <param name="o">Parent to with appended object.</param>
		/// <param name="type">Type of the new object.</param>
		/// <param name="elementType">If type is array, this is the type of all items of the array.</param>
		/// <returns>Deserialized object.</returns>
		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
			if (type == null)
				return null;
			if (OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();

			BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
			if (this.m_nonPublic)
				flags |= BindingFlags.NonPublic;

			if (type.IsArray) 
			{
				ArrayList list = new ArrayList();
				deserializeList(reader, type.GetElementType(), list); // deserialized node is not included
				return list.ToArray(type.GetElementType());
			}
			
			FieldInfo fi;
			PropertyInfo pi;
			
			if (type.GetInterface("IList") != null) 
			{
				if (o == null) 
				{
					o = Activator.CreateInstance(type);
				}
    
				if (elementType == null) 
				{
					System.Collections.IEnumerator ie = ((IEnumerable)o).GetEnumerator();
					pi = ie.GetType().GetProperty("Current", flags); // flags is set previously...
					if (pi != null)
						// get last (current) item from enumerator object
						// (indeterninated) current object
						elementType = pi.PropertyType;
					else
						elementType = typeof(object);
				}
				
				deserializeList(reader, elementType, (IList)o); // deserialized node is not included
				return o;
			}
			
			if (reader.NodeType == XmlNodeType.Element)
			{
				while (reader.MoveToNextAttribute())
				{
					// search fields first                    
					fi = type.GetField(reader.LocalName);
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
						// search proper attributes first
						pi = type.GetProperty(reader.LocalName, flags|BindingFlags.DeclaredOnly);
						if (pi == null)
						{
							// search all public attributes
							pi = type.GetProperty(reader.LocalName, flags);
						}

						if (pi != null && pi.CanWrite)
						{
							if(o == null) 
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
				// no subattributes or subelements.
				if (o == null)
				{
					// ie: "<back></back>"
					// some types are serialized as empty element, but they do have value or more than one property
					// for example bool, or Color, or their several properties...
					return DeserializeText(reader, type);
				}
				return o;
			}
			while (reader.Read()) 
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element : 
						fi = type.GetField (reader.LocalName); // search for field
						if (fi != null)
						{
							if (o == null) 
							{
								o = Activator.CreateInstance(type);
							}

							// user type
							IMemberTypeEncoder encoder = null;

							object[] attrs = fi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							if (attrs.Length == 1 
								&& ((TypeSerializationAttribute)attrs[0]).TypeSerialization == TypeSerialization.Custom
								&& o is IMemberTypeEncoder) 
							{
								encoder = ((IMemberTypeEncoder)o); 
							}

							Type type1 = deserializeType(reader, fi.FieldType, encoder);
							Type elType = null;

							object[] elAttr = fi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (elAttr.Length > 0) {
								elType = ((CollectionElementTypeAttribute)elAttr[0]).CollectionElementType;
							}

							object oD = Deserialize(reader, fi.GetValue(o), type1, elType);
							if (oD != null)
							{
								fi.SetValue(o, oD);
							}
						}
						else
						{
							// search proper element at first
							pi = type.GetProperty(reader.LocalName, flags);
							if (pi != null) 
							{
								if(o == null) 
								{
									o = Activator.CreateInstance(type, true);
								}

								// user type
								IMemberTypeEncoder encoder = null;
								object[] attrs = pi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
								if (attrs.Length > 0 
									&& ((TypeSerializationAttribute)attrs[0]).TypeSerialization == TypeSerialization.Custom
									&& o is IMemberTypeEncoder) 
								{
									encoder = ((IMemberTypeEncoder)o); 
								}
								
								Type type1 = deserializeType(reader, pi.PropertyType, encoder);
								Type elType = null;
								
								object[] elAttr = pi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
								if (elAttr.Length > 0) {
									
									elType = ((CollectionElementTypeAttribute)elAttr[0]).CollectionElementType;
								}

								object oD = Deserialize(reader, pi.GetValue(o, null), type1, elType);
								if (pi.CanWrite && oD != null)
								{
									pi.SetValue(o, oD, null);
								}
							}
							else
							{
								// skip not deserializable child element
								int level = reader.IsEmptyElement ? 0 : 1;
								while (level > 0 && reader.Read())
								{
									switch (reader.NodeType)
									{
										case XmlNodeType.Element:
											if (!reader.IsEmptyElement)
												level++;
											break;
										case XmlNodeType.EndElement:
											level--;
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
				}
			}
			return o;
		}

		/// <summary>
		/// Deserialize from string.
		/// </summary>
		/// <param name="xmlString"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public object Deserialize(string xmlString, Type type)
		{
			object ret = null;
			if (xmlString.Length > 0)
			{
				// create a stream
				MemoryStream ms = new MemoryStream( );
				StreamWriter s = new StreamWriter(ms);
				s.Write(xmlString);
				s.Flush();
				// move to the stream beginning
				ms.Position = 0;
				ret = Deserialize(ms, type);
				s.Close();
				ms.Close();
			}
			return ret;
		}

		/// <summary>
		/// Deserializes text value.
		/// </summary>
		/// <param name="reader">XML reader with value to read.</param>
		/// <param name="type">Type of deserialized value.</param>
		/// <returns></returns>
		public object DeserializeText(XmlTextReader reader, Type type)
		{
			object ret = null;
			if (reader.IsEmptyElement 
				|| reader.NodeType == XmlNodeType.Text 
				|| reader.NodeType == XmlNodeType.Attribute)
			{
				if (type.Equals(typeof(Image)))
					ret = this.deserializeImage(reader.Value);
				else
				{
					TypeConverter conv = TypeDescriptor.GetConverter(type);
					// create string converter - exclude ComponentConverter, TypeConverter, ExpandableObjectConverter
					if (conv != null
						&& !conv.GetType().Equals(typeof(TypeConverter))
						&& !conv.GetType().Equals(typeof(ComponentConverter))
						&& !conv.GetType().Equals(typeof(ExpandableObjectConverter))
						&& conv.CanConvertFrom(null, typeof(string)))
					{
						string val = string.Empty;
						if (!reader.IsEmptyElement)
							val = reader.Value;

						C1TypeDescriptorContextCreateInstance ctx = null;
						if (this.matchTargetType(type))
							ctx = new C1TypeDescriptorContextCreateInstance();
						ret = conv.ConvertFromString (ctx, CultureInfo.InvariantCulture, val);
					}
					// ret == null -> unsupported type
				}
				// skip value
				if (reader.NodeType == XmlNodeType.Text)
					while (reader.Read() && reader.NodeType!=XmlNodeType.EndElement)
						;
			}
			return ret;
		}

		// creates a type from  type attribute
		private Type deserializeType (XmlTextReader reader, Type defaultType, IMemberTypeEncoder encoder) 
		{
			Type objType = null;
			if (reader.NodeType == XmlNodeType.Element) 
			{
				reader.MoveToFirstAttribute();
								
				if (reader.LocalName == "type") 
				{
					if (encoder != null) {
						objType = encoder.StringToType(reader.Value);
					}
					// a name outside the encoder is kept only within the declared type; an object member or an
					// untyped list bounds nothing, and the charts name the types of such items only through the encoder
					if (objType == null && defaultType != typeof(object)) {
						objType =  Type.GetType(reader.Value);
						if (objType != null && defaultType != null && !defaultType.IsAssignableFrom(objType)) {
							objType = null;
						}
					}
				}
				reader.MoveToElement(); // in current node

				if (objType == null && encoder != null) {
					objType = encoder.StringToType(reader.Name);
				}
			}

			if (objType == null) {
				return defaultType;
			}			

			return objType;
		}
		private void deserializeList(XmlTextReader reader, Type listType, IList lst)
		{
			if (reader.IsEmptyElement)
				return;

			if (reader.NodeType != XmlNodeType.Element)
				return;
			
			reader.MoveToElement();
			// user type
			IMemberTypeEncoder encoder = null;
			if (lst is IMemberTypeEncoder) {
				encoder = (IMemberTypeEncoder)lst; 
			}

			while (reader.Read()) 
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
				
						Type objType = deserializeType(reader, listType, encoder);
						object objNew = Deserialize(reader, null, objType, null);
						if (objNew == null) {
							objNew = Activator.CreateInstance(objType, true); // deserialize text fails
						}
						lst.Add(objNew);
						break;
					case XmlNodeType.EndElement:
						return;
				}
			}			
		}

		internal static string GetQualifiedTypeName(Type type) {
			return type.FullName + "," + type.Assembly.GetName().Name;
		}

		#endregion

		/// <summary>
		/// Class provides method to instantiate some types.
		/// There are some type converters who check if the context instance is 
		/// assignable from class. So we can not pass null.
		/// </summary>
		public class C1TypeDescriptorContextCreateInstance : ITypeDescriptorContext
		{
			public C1TypeDescriptorContextCreateInstance()
			{
				m_callingAssembly = Assembly.GetExecutingAssembly();
			}

			public IContainer Container
			{
				get { return null; }
			}

			public object Instance
			{
				get { return null; }
			}

			public void OnComponentChanged()
			{ }

			public bool OnComponentChanging()
			{
				return true;
			}

			public PropertyDescriptor PropertyDescriptor
			{
				get { return null; }
			}
			
			private Assembly m_callingAssembly; // the assambly from which this instance was created

			public object GetService(Type serviceType)
			{
				BindingFlags flg = BindingFlags.Instance | BindingFlags.Public
					| BindingFlags.NonPublic | BindingFlags.CreateInstance; // search all fields / properties

				object res = m_callingAssembly.CreateInstance(serviceType.ToString(), true, flg, null, null, null, null);
				return res;
			}
		}
		#endregion
	}
}
