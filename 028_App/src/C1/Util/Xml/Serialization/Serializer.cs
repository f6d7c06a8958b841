/*
 * Writes object graphs to XML and reads them back by reflection, driving XmlTextWriter and
 * XmlTextReader directly. On write, a root element is named after the object's type, and
 * SerializeMembers walks its fields and properties: members marked XmlAttribute go out as
 * attributes first, then the rest as child elements. Each value becomes a TypeConverter string, a
 * nested element with its own members, or a list of item elements. Deserialize mirrors this. It
 * matches attribute and child names to members, uses DeserializeType and an optional "type"
 * attribute to pick concrete classes, and fills lists through DeserializeCollection. Formatting,
 * Indentation and NonPublic are read on each call, and OnLongOpInProgressProvider is notified once
 * per value written or read.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;


namespace C1.Util.Xml.Serialization
{
	// **************************************************************
	// Serializer
	// **************************************************************

	public class Serializer
	{
		IOnLongOpInProgressProvider _onLongOpInProgressProvider = null;
		Formatting _formatting = Formatting.Indented;
		int _indentation = 4;
		/// <summary>
		/// When true, SerializeMembers adds non-public properties and Deserialize also looks
		/// properties up with non-public binding flags.
		/// </summary>
		bool _nonPublic = false;

		public IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			get {return _onLongOpInProgressProvider;}
			set {_onLongOpInProgressProvider = value;}
		}

		public Formatting Formatting
		{
			get { return _formatting; }
			set { _formatting = value; }
		}

		public int Indentation
		{
			get { return _indentation; }
			set { _indentation = value; }
		}

		public bool NonPublic
		{
			get { return _nonPublic; }
			set { _nonPublic = value;}
		}

		#region Serialize
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			Serialize(stream, o, null, namespaces, out writer);
		}

		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize(stream, o, null, namespaces);
		}

		public void Serialize(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize(writer, o, (MemberInfo)null, namespaces);
		}

		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			// The writer is created with a null encoding and returned through out even if nothing
			// is written, so callers can always close it.
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = Formatting;
			writer.Indentation = Indentation;

			// An empty collection writes nothing, not even the XML declaration. In that case
			// Serialize(object, ...) sees stream.Length 0 and returns "".
			if (o is ICollection && ((ICollection)o).Count < 1)
				return;
			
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
		/// With a MemberInfo, that member's attributes decide visibility, default value, namespace
		/// and type serialization. Without one, the object is always written as an element of its
		/// type name holding its members.
		/// </summary>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
	    		return;

			if (mi != null)
			{
				Type type = o.GetType();
				object[] attributes = mi.GetCustomAttributes(true);
				Serialize(writer, o, type.Name, attributes, null, namespaces);
			}
			else
			{
				writer.WriteStartElement(o.GetType().Name);
				SerializeSlim(writer, namespaces);
				SerializeMembers(writer,  o);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// The result is the whole document, XML declaration included, read back from the memory
		/// stream.
		/// </summary>
		public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string str = "";

			XmlTextWriter writer;
			MemoryStream stream = new MemoryStream();
			Serialize(stream, o, mi, namespaces, out writer);
			if (stream.Length > 0)
			{
				stream.Position = 0;
				StreamReader reader = new StreamReader(stream);
				str = reader.ReadToEnd();
				reader.Close();
			}
			writer.Close();
			stream.Close();

			return str;
		}

		/// <summary>
		/// Writes one xmlns declaration per entry and strips a leading "xmlns:". For example, the
		/// name "xmlns:x" becomes prefix "x".
		/// </summary>
		void SerializeSlim(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces != null)
			{
				XmlQualifiedName[] array = namespaces.ToArray();
				for (int i = 0; i < array.Length; i++)
				{
					string prefix = array[i].Name;
					if (prefix.StartsWith("xmlns:"))
						prefix = prefix.Substring(6);
					writer.WriteAttributeString("xmlns", prefix, null, array[i].Namespace);
				}
			}
		}

		/// <summary>
		/// Only the first DesignerSerializationVisibilityAttribute counts, and only Hidden excludes
		/// a member. With no such attribute the member is written.
		/// </summary>
		bool IsSerializable(object[] attributes)
		{
			bool bSerializable = true;
			foreach (object a in attributes)
			{
				if (a.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					bSerializable = ((DesignerSerializationVisibilityAttribute)a).Visibility != DesignerSerializationVisibility.Hidden;
					break;
				}

			}

			return bSerializable;
		}

		void SerializeMembers(XmlTextWriter writer, object o)
		{
			if (o == null)
				return;

			Type type = o.GetType();
            // Only public fields are collected, whatever NonPublic says.
            FieldInfo[] fields = type.GetFields();
            PropertyInfo[] properties = NonPublic ?
                null : 
				type.GetProperties();
            
			if (NonPublic)
			{
				BindingFlags bindingFlags = 
					System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.Static |
					System.Reflection.BindingFlags.NonPublic;
				PropertyInfo[] nonPublicProperties =
					type.GetProperties(bindingFlags);
				bindingFlags |= System.Reflection.BindingFlags.Public;
				properties =
					type.GetProperties(bindingFlags);
        
	            
				// Walks both arrays in step, so a non-public property is matched only where it
				// appears in the same relative order in the full list. A matched non-public
				// property is kept only if it carries DesignerSerializationVisibilityAttribute;
				// otherwise its slot is nulled.
				if (nonPublicProperties.Length > 0)
				{
					int index1 = 0;
					int index2 = 0;
					int exclude = 0;
					for (index1 = 0; index1 < properties.Length && index2 < nonPublicProperties.Length; index1++)
					{
						if (properties[index1].Equals(nonPublicProperties[index2]))
						{
							bool serializable = nonPublicProperties[index2].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length > 0 ;
							if(!serializable)
							{
								properties[index1] = null;
								exclude++;
							}
							index2++;
						}
					}
					// Compacts the array and keeps its order. For example, 5 properties with 2
					// excluded become a new array of 3.
					if (exclude > 0)
					{
						nonPublicProperties = (PropertyInfo[])properties.Clone();
						properties = new PropertyInfo[nonPublicProperties.Length - exclude];
						index1 = 0;
						for (index2 = 0; index2 < nonPublicProperties.Length; index2++)
						{
							if (nonPublicProperties[index2] != null)
								properties[index1++] = nonPublicProperties[index2];
						}
					}
				}
			}

			// Members marked XmlAttribute are handled in a pass before any child element is
			// written, because attributes must precede element content.
			foreach (FieldInfo field in fields)
			{
				if (field.IsStatic)
					continue;
				object[] attributes = field.GetCustomAttributes(typeof(XmlAttributeAttribute), true);
	            
				if (attributes.Length > 0)
				{
					attributes = field.GetCustomAttributes(true);

					Serialize(writer, field.GetValue(o), field.Name, attributes, null);
				}
			}

			foreach (PropertyInfo property in properties)
			{
				// Attribute-marked properties need both a getter and a setter. Indexed properties
				// are not filtered out here.
				if (property.CanRead && property.CanWrite)
	            {
					object[] attributes = property.GetCustomAttributes(typeof(XmlAttributeAttribute), true);
	            
					if (attributes.Length > 0)
					{
						attributes = property.GetCustomAttributes(true);

						if (IsSerializable(attributes)) 
							Serialize(writer, property.GetValue(o, null), property.Name, attributes, null);
					}
				}
			}

			// The object being written acts as the type encoder for its own child members, if it
			// implements IMemberTypeEncoder.
			IMemberTypeEncoder encoder = o as IMemberTypeEncoder;

			foreach (FieldInfo field in fields)
			{
				if (field.IsStatic)
					continue;
				object[] attributes = field.GetCustomAttributes(typeof(XmlAttributeAttribute), true);

				if (attributes.Length == 0)
				{
					attributes = field.GetCustomAttributes(true);
					
					Serialize(writer, field.GetValue(o), field.Name, attributes, encoder);
				}
			}

			foreach (PropertyInfo property in properties)
			{
				// Child properties must be readable and non-indexed, and either writable or a
				// non-array ICollection. Deserialize can fill such a collection in place through
				// its getter.
				if (property.CanRead && property.GetIndexParameters().Length == 0 && (property.CanWrite || (!property.PropertyType.IsArray && property.PropertyType.GetInterface("ICollection") != null)))
				{
					object[] attributes = property.GetCustomAttributes(typeof(XmlAttributeAttribute), true);

					if (attributes.Length == 0)
					{
						attributes = property.GetCustomAttributes(true);

						if (IsSerializable(attributes)) 
							Serialize(writer, property.GetValue(o, null), property.Name, attributes, encoder);
					}
				}
			}
		}

		/// <summary>
		/// Writes the "type" attribute. A name from the encoder wins. Otherwise FullName or the
		/// assembly-qualified name is used by typeSerialization. For None or Default with no
		/// encoder name, no attribute is written.
		/// </summary>
		void Serialize(XmlTextWriter writer, object o, TypeSerialization typeSerialization, IMemberTypeEncoder encoder)
		{
			string type = null;
			if(encoder != null)
				type = encoder.TypeToString(o);

			if(type == null)
			{
				if(typeSerialization == TypeSerialization.FullName)
					type = o.GetType().FullName;
				else if(typeSerialization == TypeSerialization.AssemblyQualifiedName)
					type = Serializer.GetQualifiedTypeName(o.GetType());
			}
			
			if(type != null)
				writer.WriteAttributeString("type", type);
		}

		void Serialize(XmlTextWriter writer, object o, string element, object[] attributes, IMemberTypeEncoder encoder)
		{
			Serialize(writer, o, element, attributes, encoder, null);
		}

		void Serialize(XmlTextWriter writer, object o, string element, object[] attributes, IMemberTypeEncoder encoder, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
				return;

			if(OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();

			bool isAttribute = false;
			object defaultValue = null;
			string elementNamespace = null;
			DesignerSerializationVisibility visibility = DesignerSerializationVisibility.Visible;
			TypeSerialization typeSerialization = TypeSerialization.None;

			// Arrays and collections default to Content so their items get listed; a visibility
			// attribute in the list still overrides this.
			if(o.GetType().IsArray || o.GetType().GetInterface("ICollection") != null)
				visibility = DesignerSerializationVisibility.Content;

			foreach (object a in attributes)
			{
				if (a.GetType().Equals(typeof(TypeSerializationAttribute)))
					typeSerialization = ((TypeSerializationAttribute)a).TypeSerialization;
				else if (a.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
					visibility = ((DesignerSerializationVisibilityAttribute)a).Visibility;
				else if (a.GetType().Equals(typeof(XmlAttributeAttribute)))
				{
					isAttribute = true;
					elementNamespace = ((XmlAttributeAttribute)a).Namespace;
				}
				else if (a.GetType().Equals(typeof(XmlElementAttribute)))
				{
					isAttribute = false;
					elementNamespace = ((XmlElementAttribute)a).Namespace;
				}
				else if (a.GetType().Equals(typeof(DefaultValueAttribute)))
					defaultValue = ((DefaultValueAttribute)a).Value;
			}

			if (visibility == DesignerSerializationVisibility.Hidden)
	        
				return;

	    	// Values equal to their DefaultValueAttribute are omitted. With no such attribute,
	    	// defaultValue stays null and o is non-null here, so nothing is skipped.
	    	if (o.Equals(defaultValue))
				return;

			if (visibility == DesignerSerializationVisibility.Visible)
			{
				// The member's encoder is passed on for the type attribute only when the member
				// asks for Custom type serialization.
				IMemberTypeEncoder encoder2 = typeSerialization == TypeSerialization.Custom ? encoder : null;

				TypeConverter converter = TypeDescriptor.GetConverter(o);

				// The plain TypeConverter, ComponentConverter and ExpandableObjectConverter are
				// excluded. Only types with a specific string conversion are written as text; all
				// others have their members walked.
				if (converter != null && 
					!converter.GetType().Equals(typeof(TypeConverter)) &&
					!converter.GetType().Equals(typeof(ComponentConverter)) && 
					!converter.GetType().Equals(typeof(ExpandableObjectConverter)) &&
					converter.CanConvertTo(null, typeof(string)))
				{
					string str = converter.ConvertToString(null, CultureInfo.InvariantCulture, o);
					// If the converter returns null, nothing is written: the member-walking branch
					// belongs to the outer else and is not reached.
					if (str != null)
					{
						// Booleans are lowercased, e.g. "True" becomes "true", which is the form
						// XML schema uses.
						if (o.GetType().Equals(typeof(bool)))
	                        str = str.ToLower();
						
						if (isAttribute)
							writer.WriteAttributeString(element, elementNamespace, str);
						else
						{
							writer.WriteStartElement(element, elementNamespace);
							SerializeSlim(writer, namespaces);
							Serialize(writer, o, typeSerialization, encoder2);
							writer.WriteString(str);
							writer.WriteEndElement();
						}

						return;
					}
				}
				else
				{
					writer.WriteStartElement(element, elementNamespace);
					SerializeSlim(writer, namespaces);
					Serialize(writer, o, typeSerialization, encoder2);
					SerializeMembers(writer,  o);
					writer.WriteEndElement();
					return;
				}
			}
	       
			else if (visibility == DesignerSerializationVisibility.Content)
			{
				// A non-collection Content value becomes an element with its members but no type
				// attribute.
				if (!(o is ICollection))
				{
					writer.WriteStartElement(element, elementNamespace);
					SerializeSlim(writer, namespaces);
					SerializeMembers(writer,  o);
					writer.WriteEndElement();
				}
				else if (((ICollection)o).Count > 0)
				{
					writer.WriteStartElement(element, elementNamespace);
					SerializeSlim(writer, namespaces);

					IMemberTypeEncoder encoder2 = null;
					// For Default or Custom, the collection itself may name its items through
					// IMemberTypeEncoder. Otherwise each item element takes its type's short name.
					if (typeSerialization == TypeSerialization.Default || typeSerialization == TypeSerialization.Custom)
					{
						encoder2 = o as IMemberTypeEncoder;
					}


					// Items get only a TypeSerializationAttribute, so they are never written as
					// XML attributes and have no default value. Because their encoder is null, the
					// item type attribute can come only from FullName or the assembly-qualified
					// name.
					object[] attributes2 = new object[] { new TypeSerializationAttribute(typeSerialization) };
					
					foreach (object p in (ICollection)o)
					{
						Serialize(writer, p, (encoder2 != null) ? encoder2.TypeToString(p) : p.GetType().Name, attributes2, null);
					}

					writer.WriteEndElement();
				}
			}
		}
		#endregion

		#region Deserialize
		public object Deserialize(Stream stream, Type type)
		{
			return Deserialize(stream, type, null);
		}
        
		public object Deserialize(Stream stream, Type type, Type elementType)
		{
			// Whitespace nodes are dropped, and MoveToContent places the reader on the root
			// element before the recursive read begins.
			XmlTextReader reader = new XmlTextReader(stream);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
			object o = Deserialize(reader, null, type, elementType);
			reader.Close();
			return o;
		}
        
		public object Deserialize(XmlTextReader reader, Type type)
		{
			return Deserialize(reader, null, type, null);
		}
        
		/// <summary>
		/// The reader must sit on this value's element. A given o is filled in place; otherwise one
		/// is created by Activator on the first matched member, which needs a public parameterless
		/// constructor.
		/// </summary>
		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
			if (type == null)
				return null;

			if(OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();

			BindingFlags bindingFlags = 
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Static | 
				System.Reflection.BindingFlags.Public;
            
			if (NonPublic)
            
				bindingFlags |= System.Reflection.BindingFlags.NonPublic;

			// Arrays are gathered into an ArrayList and copied to a new typed array, so the
			// element contents are read but no existing array is reused.
			if (type.IsArray)
			{
				ArrayList list = new ArrayList();
				DeserializeCollection(reader, type.GetElementType(), list);
				return list.ToArray(type.GetElementType());
			}
			
			if (type.GetInterface("IList") != null)
			{
				if (o == null)
					o = Activator.CreateInstance(type);

				// The element type comes from the type of the enumerator's Current property; a
				// non-generic enumerator yields object.
				if (elementType == null)
				{
					IEnumerator enumerator = ((IEnumerable)o).GetEnumerator();
					PropertyInfo property;
					if ((property = enumerator.GetType().GetProperty("Current", bindingFlags)) != null)
					{
						elementType = property.PropertyType;
					}
					else
					{
						elementType = typeof(object);
					}
				}

				DeserializeCollection(reader, elementType, (IList)o);
				return o;
			}
			
			// Attributes are matched by local name, first to public fields, then to writable
			// properties. Unmatched attributes such as "type" or xmlns declarations are ignored.
			if (reader.NodeType == XmlNodeType.Element)
			{
				while (reader.MoveToNextAttribute())
				{
					FieldInfo field;
					PropertyInfo property;
            
					if ((field = type.GetField(reader.LocalName)) != null)
	            	{
						if (o == null)
							o = Activator.CreateInstance(type);
	            		
						field.SetValue(o, DeserializeText(reader, field.FieldType));
					}
					else if ((property = type.GetProperty(reader.LocalName, bindingFlags)) != null && property.CanWrite)
					{	
						if (o == null)
							o = Activator.CreateInstance(type);
	            		
						property.SetValue(o, DeserializeText(reader, property.PropertyType), null);
					}
				}

				reader.MoveToElement();
			}

			// Reads until the value's end tag. Child elements set members, while a text node makes
			// the whole value the converted text.
			bool b = reader.IsEmptyElement ? false : true;

			while (b && reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
					{
						FieldInfo field;
						PropertyInfo property;

						if ((field = type.GetField(reader.LocalName)) != null)
						{
							if (o == null)
								o = Activator.CreateInstance(type);

							IMemberTypeEncoder encoder = null;
							object[] attributes = field.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							// Fields need exactly one TypeSerializationAttribute set to Custom for
							// the object to act as encoder; properties below accept any count and
							// use the first.
							if(attributes.Length == 1 && ((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom) 
								encoder = o as IMemberTypeEncoder;
							
							Type t = DeserializeType(reader, field.FieldType, encoder);

							Type u = null;
							attributes = field.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (attributes.Length > 0)
								u = ((CollectionElementTypeAttribute)attributes[0]).CollectionElementType;

							// The current member value is passed in so that collections without
							// setters are filled in place. A null result leaves the field as it
							// was.
							object value = Deserialize(reader, field.GetValue(o), t, u);
							if (value != null)
								field.SetValue(o, value);
						}
						else if ((property = type.GetProperty(reader.LocalName, bindingFlags)) != null)
						{	
							if (o == null)
								o = Activator.CreateInstance(type);

							IMemberTypeEncoder encoder = null;
							object[] attributes = property.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							if(attributes.Length > 0 && ((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom) 
								encoder = o as IMemberTypeEncoder;
							
							Type t = DeserializeType(reader, property.PropertyType, encoder);

							Type u = null;
							attributes = property.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (attributes.Length > 0)
								u = ((CollectionElementTypeAttribute)attributes[0]).CollectionElementType;

							object value = Deserialize(reader, property.GetValue(o, null), t, u);
							if (property.CanWrite && value != null)
								property.SetValue(o, value, null);
						}
						else // skip 
						{
	            		
							// Skips an unknown element and its whole subtree by counting nesting
							// depth. For example, <a><b/></a> is skipped because self-closing <b/>
							// raises no EndElement. An empty element needs no skipping.
							int depth = reader.IsEmptyElement ? 0 : 1;
							while (depth > 0 && reader.Read())
							{
								switch (reader.NodeType)
								{
									case XmlNodeType.Element:
	            		            
										depth++;
										break;
	            		        
									case XmlNodeType.EndElement:
	            		        
										depth--;
										break;
								}
	            	        
								if (depth == 0)
	            	            
									break;
							}
						}
						break;
					}
						
					case XmlNodeType.Text:
						o = DeserializeText(reader, type);
						b = false;
						break;
	                                                                
					case XmlNodeType.EndElement:
						b = false;
						break;
				}
			}
			
			// With an empty element or no content read, the value is converted from an empty
			// string; if that fails, a new instance is created.
			if (o == null)
				o = DeserializeText(reader, type);

			if (o == null)
				o = Activator.CreateInstance(type);				

			return o;
		}

		public object Deserialize(string text, Type type)
		{
			return Deserialize(text, type, null);
		}
        
		public object Deserialize(string text, Type type, Type elementType)
		{
			object o = null;
			// Empty text returns null without creating a reader.
			if (text.Length > 0)
			{
				MemoryStream stream = new MemoryStream();
				StreamWriter sw = new StreamWriter(stream);
				sw.Write(text);
				sw.Flush();
				stream.Position = 0;
				o = Deserialize(stream, type, elementType);
				sw.Close();
				stream.Close();
			}
			return o;
		}

		public object DeserializeText(XmlTextReader reader, Type type)
		{
			object o = null;
			// Converts only on an attribute, a text node or an empty element; an empty element
			// converts String.Empty. The catch rethrows, so conversion errors reach the caller.
			if (reader.IsEmptyElement || reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.Attribute)
			{
				try
				{
					TypeConverter converter = TypeDescriptor.GetConverter(type);
					if (converter != null && 
						!converter.GetType().Equals(typeof(TypeConverter)) &&
						!converter.GetType().Equals(typeof(ComponentConverter)) && 
						!converter.GetType().Equals(typeof(ExpandableObjectConverter)) &&
						converter.CanConvertFrom(null, typeof(string)))
					{
						o = converter.ConvertFromString(null, CultureInfo.InvariantCulture, reader.IsEmptyElement ? String.Empty : reader.Value);
					}
				}
				catch (Exception exc)
				{
					throw exc;
				}
                
				// After a text node, it reads on to the closing tag so the caller's loop resumes
				// after this element.
				if (reader.NodeType == XmlNodeType.Text)
				{
					while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
					{}
				}
			}
			return o;
		}

		/// <summary>
		/// Resolves in this order: the encoder on the "type" attribute, then Type.GetType if
		/// assignable to the declared type, then the encoder on the element name, then the declared
		/// type. Only the first attribute is checked for "type".
		/// </summary>
		Type DeserializeType(XmlTextReader reader, Type type, IMemberTypeEncoder typeEncoder)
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
					if (t == null)
					{
						t = Type.GetType(reader.Value);
						if (t != null && type != null && !type.IsAssignableFrom(t))
							t = null;
					}
				}
				reader.MoveToElement();
				if (t == null && typeEncoder != null)
				{
					t = typeEncoder.StringToType(reader.Name);
				}
			}
			if (t == null)
				return type;
			return t;
		}

		/// <summary>
		/// Each child element becomes one list item, typed by DeserializeType. The method returns
		/// at the collection's end tag.
		/// </summary>
		void DeserializeCollection(XmlTextReader reader, Type type, IList list)
		{
			if (reader.IsEmptyElement)
				return;

			if (reader.NodeType != XmlNodeType.Element)
				return;

			reader.MoveToElement();
			IMemberTypeEncoder encoder = list as IMemberTypeEncoder;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
					{
						Type t = DeserializeType(reader, type, encoder);
						list.Add(Deserialize(reader, null, t, null));
						break;
					}
                                                
					case XmlNodeType.EndElement:
						return;
				}
			}
		}
        
		#endregion

		/// <summary>
		/// Uses the assembly's simple name without version. For example, System.Drawing.Color gives
		/// "System.Drawing.Color,System.Drawing".
		/// </summary>
		internal static string GetQualifiedTypeName(Type type)
		{
			return type.FullName + "," + type.Assembly.GetName().Name;
		}	
    
	}
}
