using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace C1.Win.C1List.Util.Xml.Serialization
{
	/// <summary>
	/// Writes an object graph to XML by reflection and reads it back. Members with XmlAttribute
	/// become attributes, everything else becomes child elements. Values with a string-capable
	/// TypeConverter are written as text, other objects recurse, and collections become one child
	/// element per item.
	/// </summary>
	public class Serializer
	{
		int						_indentation			= 4;
		IOnLongOpInProgressProvider _onLongOpInProgressProvider;
		private bool			m_serializeDefaultValues = false;

		public IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			set { _onLongOpInProgressProvider = value; }
			get { return _onLongOpInProgressProvider; }
		}

		public bool SerializeDefaultValues
		{
			get { return m_serializeDefaultValues; }
			set { m_serializeDefaultValues = value; }
		}


		private MemoryStream _saveImageToStrem(Image img, ImageFormat fmt)
		{
			MemoryStream ms = new MemoryStream();
			try
			{
				img.Save(ms, fmt);
				if (ms.Length>0)
					return ms;
				ms.Close();
				return null;
			}
			catch (Exception) {ms.Close(); return null;} 
		}

		private string Encode(Image img)
		{  
			if (img == null)
				return null;
			try 
			{
				// Both attempts use PNG. A null result from both means the image could not be
				// saved, and the member is then skipped.
				MemoryStream ms = _saveImageToStrem(img, ImageFormat.Png);
				if (ms == null)
					ms = _saveImageToStrem(img, ImageFormat.Png);
				if (ms == null)
					return null;
				int len = (int)ms.Length;
				if (len == 0) 
					return null;
				
				// GetBuffer returns the whole internal buffer, which can be longer than the data.
				// Only the first len bytes are encoded.
				byte[] bgrBuffer = ms.GetBuffer();
				string s = Convert.ToBase64String(bgrBuffer, 0, len);
				ms.Close();
				return s;
			}
			catch (Exception) {return null;}
		}

		private Image Decode(string str)
		{
			byte[] dec = Convert.FromBase64String(str);
			MemoryStream ms = new MemoryStream();
			ms.Write(dec, 0, dec.Length);
			ms.Flush();
			ms.Seek(0, SeekOrigin.Begin);
			// Image.FromStream normally needs its stream kept open for the image's lifetime. This
			// image is copied so that this stream can be closed right after loading.
			Image loaded = Image.FromStream(ms);
			Image img = new Bitmap(loaded);
			loaded.Dispose();
			ms.Close();
			return img;
		}

		private Formatting _formatting;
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

		private bool _nonpublic;
		public	bool NonPublic 
		{
			get { return _nonpublic; }
			set { _nonpublic = value; }
		}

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
			Serialize(writer, o, null, namespaces);
		}

		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = Formatting;
			writer.Indentation = Indentation;
			// if it's an empty collection, don't save anything
			if (o is ICollection && ((ICollection)o).Count < 1)
				return;
			writer.WriteStartDocument();
			Serialize(writer, o, mi, namespaces);
			writer.WriteEndDocument();
			writer.Flush();
		}

		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer, Attribute[] filter)
		{
			////////////////
			// ADVICE: WHEN MapType(...) METHOD IS CALLED DIRECTLY (NOT BY Serialize(...)), IT NEEDS TO KNOW THE ALIAS OF THE STANDARD XML NAMESPACE (WITHOUT PREFIX). THIS ALIAS ISN'T WRITTEN WITH THE CALL TO MapType(...) ... YOU HAVE TO WRITE IT...
			////////////////
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = Formatting;
			writer.Indentation = Indentation;
			// if it's an empty collection, don't save anything
			if (o is ICollection && ((ICollection)o).Count < 1)
				return;
			writer.WriteStartDocument();
			Serialize(writer, o, mi, namespaces, filter);
			writer.WriteEndDocument();
			writer.Flush();
		}

		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer;
			Serialize(stream, o, mi, namespaces, out writer);
			writer.Close();
		}

		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, Attribute[] filter)
		{
			if (o == null)
				return;

			// if member info exists do a SerializeType
			if (mi != null)
			{
				Type t = o.GetType();
				object[] attr = mi.GetCustomAttributes(true);
				SerializeType(writer, o, t.Name, attr, null, namespaces, filter);
			}
			// else go on with MapType
			else
			{
				writer.WriteStartElement(o.GetType().Name);
				writeNamespaces(writer, namespaces);
				MapType(writer, o, filter);
				writer.WriteEndElement();
			}
		}

		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			// The mi argument is dropped and null is passed on. This overload therefore always
			// takes the MapType branch and writes the object's type name as the root element.
			Serialize(writer, o, null, namespaces, null);
		}

		public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string sXMLString = "";
			XmlTextWriter writer;
			MemoryStream ms = new MemoryStream();
			Serialize(ms, o, mi, namespaces, out writer);
			if (ms.Length > 0)
			{
				ms.Position = 0;
				StreamReader oSR = new StreamReader(ms);
				sXMLString = oSR.ReadToEnd();
				oSR.Close();
			}
			writer.Close();
			ms.Close();
			return sXMLString;
		}

		private void writeNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces != null)
			{
				XmlQualifiedName[] names = namespaces.ToArray();
				for (int i=0; i < names.Length; i++)
					writer.WriteAttributeString("xmlns", names[i].Name, null, names[i].Namespace); // the name is the bare prefix
			}
		}

		private bool isVisible(object[] attributes)
		{
			bool v = true;
			foreach (object attr in attributes)
				if (attr.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					// Only the first DesignerSerializationVisibility attribute found decides. With
					// none present, the member counts as visible.
					v = ((DesignerSerializationVisibilityAttribute)attr).Visibility != DesignerSerializationVisibility.Hidden;
					break;
				}
			return v;
		}

		private bool checkShouldSerialize(object o, PropertyInfo pi)
		{
			//check if exists the ShouldSerializeXXX function
			Type t = o.GetType();
			// This follows the designer convention of a public parameterless ShouldSerializeName
			// method. If it exists, its bool result decides whether the member is written.
			MethodInfo mi = t.GetMethod("ShouldSerialize" + pi.Name, new Type[]{});
			if (mi == null)
				return true;
			return (bool)mi.Invoke(o, null);
		}

		// Major method which maps elements and attributes, recursively saving them.
		private void MapType(XmlTextWriter writer, object o, Attribute[] filter)
		{		
			if (o == null)
				return;

			Type t = o.GetType();

			// Always declare these vars, because performance does not differ (much).
			// (from SerializeType())
			FieldInfo[] fi = t.GetFields();
			// When NonPublic is on, this is replaced below by the public plus non-public property
			// list, filtered so that non-public properties survive only if they carry a
			// DesignerSerializationVisibility attribute.
			PropertyInfo[] pi = _nonpublic ? null : t.GetProperties();

			// Find out if there are hidden get/set properties as public or protected...
			if (_nonpublic) 
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
				PropertyInfo[] pi2 = t.GetProperties(flags);
				flags = flags | BindingFlags.Public;
				pi = t.GetProperties(flags);
				if (pi2.Length > 0)
				{
					int pi1_idx = 0;
					int pi2_idx = 0;
					int attr_delcount = 0; // count the non-public properties without a DesignerSerializationVisibility attribute
					// first makes sure we run till the end of the list (if there are more than a unique property with the same name)
					for (; pi1_idx < pi.Length && pi2_idx < pi2.Length; pi1_idx++)
					{
						// This merge assumes both arrays list shared properties in the same
						// relative order. Each match advances the non-public cursor, so a property
						// that appears out of order is never matched and stays in the list.
						if (pi[pi1_idx].Equals(pi2[pi2_idx]))
						{
							bool visible = pi2[pi2_idx].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length > 0 ? true : false;
							if (!visible)
							{
								pi[pi1_idx] = null;
								attr_delcount++;
							}
							pi2_idx++;
						}
					}
					// Compacts the array by dropping the nulled entries. The new length is the old
					// length minus the number removed, e.g. 12 properties with 3 dropped gives 9,
					// so every later loop sees only non-null entries.
					if (attr_delcount > 0)
					{
						pi2 = (PropertyInfo[])pi.Clone();
						pi = new PropertyInfo[pi2.Length - attr_delcount];
						pi1_idx = 0;
						pi2_idx = 0;
						for (; pi2_idx < pi2.Length; pi2_idx++)
							if (pi2[pi2_idx] != null)
								pi[pi1_idx++] = pi2[pi2_idx];
					}
				}
			}


			// First the attributes...
			foreach (FieldInfo f in fi)
			{
				if (!f.IsStatic && (f.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0))
				{
					object[] attr = f.GetCustomAttributes(true);
					SerializeType(writer, f.GetValue(o), f.Name, attr, null, filter);
				}
			}

			foreach (PropertyInfo p in pi)
			{
				if (p.CanRead && p.CanWrite && (p.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0))
				{
					object[] attr = p.GetCustomAttributes(true);
					if (isVisible(attr) && checkShouldSerialize(o, p))  
						SerializeType(writer, p.GetValue(o, null), p.Name, attr, null, filter);
				}
			}

			// ... than the other members
			IMemberTypeEncoder mte = o as IMemberTypeEncoder;
			foreach (FieldInfo f in fi)
			{
				if (!f.IsStatic && (f.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0))
				{
					object[] attr = f.GetCustomAttributes(true);
					SerializeType(writer, f.GetValue(o), f.Name, attr, mte, filter);
				}
			}

			foreach (PropertyInfo p in pi)
			{
				// A read-only property is still written if it is a non-array ICollection. On load
				// its existing instance is filled in place, because Deserialize is handed
				// pi.GetValue(o).
				if (p.CanRead && (p.CanWrite || (!p.PropertyType.IsArray && p.PropertyType.GetInterface("ICollection")!=null)))
				{
					if (p.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
					{
						object[] attr = p.GetCustomAttributes(true);
						if (isVisible(attr) && checkShouldSerialize(o, p))
						{
							object p1 = p.GetValue(o, null);
							SerializeType(writer, p.GetValue(o, null), p.Name, attr, mte, filter);
						}
					}
				}
			}
		}

		private void SerializeTypeName(XmlTextWriter writer, object o, TypeSerialization tns, IMemberTypeEncoder mte)
		{
			string tname = null;

			if (mte != null)
				tname = mte.TypeToString(o);

			if (tname == null)
			{
				if (tns == TypeSerialization.FullName)
					tname = o.GetType().FullName;
				else if (tns == TypeSerialization.AssemblyQualifiedName)
					tname = GetAssemblyQualifiedTypeName(o.GetType());
			}

			if (tname != null)
				writer.WriteAttributeString("type", tname);
		}

		private void SerializeType(XmlTextWriter writer, object o, string name, object[] attr, IMemberTypeEncoder mte, Attribute[] filter)
		{
			SerializeType(writer, o, name, attr, mte, null, filter);
		}

		// Serialize the content, whether it's an object, or a collection!
		// If it's an object is serialized as string (e.g. <Name attrib1="red" attrib2="green">Default Content is here</Name>), 
		// if it's a collection the items are surrounded by tags <Name></Name> where name is the field/property name.
		// For collections if you don't want <TimeStamp>[elements go here]</TimeStamp> set the DesignerSerialization-
		// VisibilityAttribute.Content
		private void SerializeType(XmlTextWriter writer, object o, string name, object[] attr, IMemberTypeEncoder mte, XmlSerializerNamespaces namespaces, Attribute[] filter)
		{
			if (o == null)
				return;

			if (OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();

			// Declare these vars here, because anyway, performance does not differ much.
			bool b_xmlattr = false;
			object defaultvalue = null;
			string ns = null;
			// With no filter, every member passes. With a filter, a member is written only if one
			// of its attributes, other than those handled above, has exactly the type of a filter
			// entry.
			bool _filter = filter == null ? true : false; // see if there is a conflict with filters, in case do not serialize the tag
			DesignerSerializationVisibility xv = DesignerSerializationVisibility.Visible;
			TypeSerialization type_ns = TypeSerialization.None;

			// Arrays and collections default to Content, so their items are written inside a
			// wrapper element. An explicit DesignerSerializationVisibility on the member overrides
			// this.
			if (o.GetType().IsArray || o.GetType().GetInterface("ICollection")!=null)
				xv = DesignerSerializationVisibility.Content;

			foreach (object or in attr)
			{
				if (or.GetType().Equals(typeof(TypeSerializationAttribute)))
					type_ns = ((TypeSerializationAttribute)or).TypeSerialization;
				else if (or.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
					xv = ((DesignerSerializationVisibilityAttribute)or).Visibility; 
				else if (or.GetType().Equals(typeof(XmlAttributeAttribute)))
				{
					b_xmlattr = true; 
					ns = ((XmlAttributeAttribute)or).Namespace;				}
				else if (or.GetType().Equals(typeof(XmlElementAttribute)))
				{
					b_xmlattr = false; 
					ns = ((XmlElementAttribute)or).Namespace;				}
				else if (or.GetType().Equals(typeof(DefaultValueAttribute)))
					defaultvalue = ((DefaultValueAttribute)or).Value;
				else if (filter != null)
					foreach (object f in filter)
						if (or.GetType().Equals(f.GetType()))
							_filter = true;	
			}
			if (!_filter)
				return; 
			if (xv == DesignerSerializationVisibility.Hidden)
				return;

			// do not serialize this property (it has the default value, if not forced to do so)
			if (!SerializeDefaultValues && o.Equals(defaultvalue))
				return;

			// check if is inside container or not
			if (xv == DesignerSerializationVisibility.Visible ||
				xv == DesignerSerializationVisibility.Content && !(o is ICollection))
			{
				// The member-type encoder is kept only for TypeSerialization.Custom. The other
				// modes write the type name from the Type itself, or write none.
				mte = type_ns == TypeSerialization.Custom ? mte : null;
				TypeConverter parser = TypeDescriptor.GetConverter(o);
				// Do not serialize base C# objects except:
				// TypeConverter.GetType()
				// ComponentConverter.GetType() (for DataSetTables)
				// ExpandableObjectConverter.GetType() [due to DataDissolve2]
				if (parser != null && !parser.GetType().Equals(typeof(TypeConverter)) && !parser.GetType().Equals(typeof(ComponentConverter)) && !parser.GetType().Equals(typeof(ExpandableObjectConverter)) && parser.CanConvertTo(null, typeof(string)))
				{
					string s;
					if (o is Image)
						s = Encode((Image)o);
					else
					s = parser.ConvertToString(null, CultureInfo.InvariantCulture, o);
					if (s != null)
					{
						if (b_xmlattr) 
							writer.WriteAttributeString(name , ns, s);
						else
						{
							writer.WriteStartElement(name, ns);
							writeNamespaces(writer, namespaces);
							SerializeTypeName(writer, o, type_ns, mte);
							writer.WriteString(s);
							writer.WriteEndElement();
						}
					}
				}
				else
				{
					// One element at time, inside ONE container (e.g. DataTable, but not lists/collections!)
					// or, if IsContainer is false, the object is a dissolvable object 
					// like DataDissolve2 (e.g. it has no DataTable/collection containers)
					writer.WriteStartElement(name, ns);
					writeNamespaces(writer, namespaces);
					SerializeTypeName(writer, o, type_ns, mte);
					MapType(writer, o, null);
					writer.WriteEndElement();
				}
			} 
			else if (xv == DesignerSerializationVisibility.Content && ((ICollection)o).Count > 0)
			{
				writer.WriteStartElement(name, ns);
				writeNamespaces(writer, namespaces);
				IMemberTypeEncoder itemsTypeConv = null;
				if (type_ns == TypeSerialization.None || type_ns == TypeSerialization.Custom)
					itemsTypeConv = o as IMemberTypeEncoder;
				object[] ats = new object[]{new TypeSerializationAttribute(type_ns)};
				foreach (object value in (ICollection)o)
					SerializeType(writer, value, itemsTypeConv != null ? itemsTypeConv.TypeToString(value) : (value != null ? value.GetType().Name : null), ats, null, null);
				writer.WriteEndElement();
			}
		}

		// A simple deserializer for the XML written by Serialize(...).
		public object Deserialize(Stream stream, Type type)
		{
			XmlTextReader xtr = new XmlTextReader(stream);
			// Clearing the resolver stops the reader from fetching external DTDs or entities named
			// in the input.
			xtr.XmlResolver = null;
			xtr.WhitespaceHandling = WhitespaceHandling.None;
			xtr.MoveToContent();
			object o = Deserialize(xtr, type);
			xtr.Close();
			return o;
		}

		// underlying method "Deserialize"
		public object Deserialize(XmlTextReader reader, Type type)
		{
			return Deserialize(reader, null, type, null);
		}

		// Major method which maps elements and attributes, deserializing them.
		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
			if (type == null)
				return null;
			if (OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public; 
			if (_nonpublic) 
				flags |= BindingFlags.NonPublic;
			FieldInfo fi;
			PropertyInfo pi;
			if (type.IsArray)
			{
				ArrayList al = new ArrayList();
				DeserializeArray(reader, type.GetElementType(), al);
				// Arrays are read into an ArrayList first and then copied, because the item count
				// is not known until the end element is reached.
				return al.ToArray(type.GetElementType());
			}
			else if (type.GetInterface("IList") != null)
			{
				if (o == null)
					o = Activator.CreateInstance(type);
				// Without a declared element type, the type of the enumerator's Current property
				// is used. For non-generic lists this is object, so items come back as their text
				// value unless a type attribute or the encoder says otherwise.
				if (elementType == null)
				{
					IEnumerator ie = ((IEnumerable)o).GetEnumerator();
					pi = ie.GetType().GetProperty("Current", flags);
					if (pi != null)
						elementType = pi.PropertyType;
					else
						elementType = typeof(object);
				}
				DeserializeArray(reader, elementType, (IList)o);
				return o;
			}
			else 
			{
				// before... assign attributes values...
				if (reader.NodeType == XmlNodeType.Element)
				{
					while (reader.MoveToNextAttribute())
					{
						// FieldInfo fi could be 'private readonly', I think that this is not much important
						if ((fi = type.GetField(reader.LocalName)) != null)
						{
							if (o == null)
								o = Activator.CreateInstance(type);
							fi.SetValue(o, DeserializeText(reader, fi.FieldType));
						}
						else if ((pi = type.GetProperty(reader.LocalName, flags)) != null)
						{
							if (pi.CanWrite)
							{
								if (o == null)
									o = Activator.CreateInstance(type, true); // For those classes with private default constructor, like RowColCollection
								pi.SetValue(o, DeserializeText(reader, pi.PropertyType), null);
							}
						}
					}
					reader.MoveToElement();
				}
				// ... then if it is empty, just return
				if (reader.IsEmptyElement)
				{
					if (o != null)
						return o;
					else
						return DeserializeText(reader, type);
				}
			}
			while (reader.Read()) {
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if ((fi = type.GetField(reader.LocalName)) != null)
						{
							if (o == null)
								o = Activator.CreateInstance(type);
							IMemberTypeEncoder fmte = null;
							object[] attr = fi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							if (attr.Length == 1 && ((TypeSerializationAttribute)attr[0]).TypeSerialization == TypeSerialization.Custom)
								fmte = o as IMemberTypeEncoder;
							Type ftype = DeserializeType(reader, fi.FieldType, fmte);

							Type fElementType = null;
							// special case for arrays/lists declared as "abstract-like" fields
							attr = fi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (attr.Length > 0)
								fElementType = ((CollectionElementTypeAttribute)attr[0]).CollectionElementType;

							// The existing member value is passed in, so collections are filled in
							// place. The result is assigned only when it is non-null.
							object f = Deserialize(reader, fi.GetValue(o), ftype, fElementType);
							if (f != null)
								fi.SetValue(o, f);
						}
						else if ((pi = type.GetProperty(reader.LocalName, flags)) != null)
						{
							if (o == null)
								o = Activator.CreateInstance(type, true); // For those classes with private default constructor, like RowColCollection
							IMemberTypeEncoder pmte = null;
							object[] attr = pi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							if (attr.Length > 0 && ((TypeSerializationAttribute)attr[0]).TypeSerialization == TypeSerialization.Custom)
								pmte = o as IMemberTypeEncoder;
							Type ptype = DeserializeType(reader, pi.PropertyType, pmte);

							Type pElementType = null;
							// special case for arrays/lists declared as "abstract-like" properties
							attr = pi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (attr.Length > 0)
								pElementType = ((CollectionElementTypeAttribute)attr[0]).CollectionElementType;

							object p = Deserialize(reader, pi.GetValue(o, null), ptype, pElementType);
							if (pi.CanWrite && p != null)
								pi.SetValue(o, p, null);
						}

						// e.g. trying to deserialize a tag without a "real" class type...
						else
						{
							// An unknown element is skipped by counting depth until its matching
							// end tag, so the reader stays aligned with the parent.
							int elevel = reader.IsEmptyElement ? 0 : 1;
							while (elevel > 0 && reader.Read())
							{
								switch(reader.NodeType)
								{
									case XmlNodeType.Element: if (!reader.IsEmptyElement) elevel++; break;
									case XmlNodeType.EndElement: elevel--; break;
								}
								if (elevel == 0)
									break;
							}
						}
						break;
					case XmlNodeType.Text: // innerText, no attribute, no type...
						// A text node means the whole element is a scalar value. It is converted
						// and returned, and DeserializeText advances the reader to the end tag.
						return DeserializeText(reader, type);
						// no need to deserialize, the element is closed
					case XmlNodeType.EndElement:
						return o;
				}
			}
			// reached the end of document without closing element
			return o;
		}

		public object Deserialize(string XMLString, Type type)
		{
			object o = null;
			if (XMLString.Length > 0)
			{
				MemoryStream ms = new MemoryStream();
				StreamWriter oSW = new StreamWriter(ms);
				oSW.Write(XMLString);
				oSW.Flush();  
				ms.Position = 0;
				o = Deserialize(ms, type);
				oSW.Close();
				ms.Close();
			}	
			return o;
		}
		
		// method called when object is not full element (tag), but is a string itself (represented as a text, it has no attributes)
		// (Only used internally to deserialize arrays of primitive types, e.g. Length TimeUnits array, which items are int values,
		// they are declared as elements, not attributes, so they are almost-full-element)
		public object DeserializeText(XmlTextReader reader, Type type)
		{
			// could have no innerText, but attributes (belonging to a type, not to the tag, which is null values)
			object o = null;
			// This can be called on an empty element, a text node or an attribute node. In any
			// other state the result is null.
			if (reader.IsEmptyElement || reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.Attribute)
			{
				if (type.Equals(typeof(Image)))
					o = Decode(reader.Value);
				else
				{
					try
					{
						TypeConverter parser = TypeDescriptor.GetConverter(type);
						// Do not deserialize base C# objects except:
						// TypeConverter.GetType()
						// ComponentConverter.GetType() (for DataSetTables)
						// ExpandableObjectConverter.GetType() [due to DataDissolve2]
						if (parser != null && !parser.GetType().Equals(typeof(TypeConverter)) && !parser.GetType().Equals(typeof(ComponentConverter)) && !parser.GetType().Equals(typeof(ExpandableObjectConverter)) && parser.CanConvertFrom(null, typeof(string)))
							o = parser.ConvertFromString(null, CultureInfo.InvariantCulture, reader.IsEmptyElement ? string.Empty : reader.Value);
					}
					catch (Exception ex) {throw ex;}
				}
				// must positioning to the closing tag of the element being read
				if (reader.NodeType == XmlNodeType.Text)
					while (reader.Read() && reader.NodeType != XmlNodeType.EndElement) ;
			}
			return o;
		}

		// useful method which scrolls through the element attributes to find out the type to deserialize.
		private Type DeserializeType(XmlTextReader reader, Type type, IMemberTypeEncoder mte)
		{
			Type rettype = null;

			if (reader.NodeType == XmlNodeType.Element)
			{
				// Using AttributeCount has problems with unwanted namespace attributes (xmlns:xsi=..., xmlns:xsi=...).
				// Using reader.MoveToNextAttribute() is more reliable.
				// this avoided problem with DataTable grid markups (with xml schema namespaces attributes)
				reader.MoveToFirstAttribute();
				if (reader.LocalName == "type")
				{
					if (mte != null)
						rettype = mte.StringToType(reader.Value);
					if (rettype == null)
					{
						Type named = Type.GetType(reader.Value);
						// A type named in the XML is accepted only if it is assignable to the
						// declared type.
						if (named != null && type != null && type.IsAssignableFrom(named))
							rettype = named;
					}
				}
				reader.MoveToElement();
				if (rettype == null && mte != null)
					rettype = mte.StringToType(reader.Name);
			}
			if (rettype != null)
				return rettype;
			else
				return type;
		}

		// called when the current element is an array (or collection!). Deserializes each array item
		private void DeserializeArray(XmlTextReader reader, Type elementType, IList container)
		{		
			if (reader.IsEmptyElement)
				return;
			else if (reader.NodeType != XmlNodeType.Element)
				return;
			reader.MoveToElement();
			IMemberTypeEncoder mte = container as IMemberTypeEncoder;
			// Structure is in this way:
			//
			// <xmlElementName>
			//		<Element></Element>
			//		<Element></Element>
			//		<Element></Element>
			// </xmlElementName>
			//
			while (reader.Read())
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						Type itemType = DeserializeType(reader, elementType, mte);
						container.Add(Deserialize(reader, null, itemType, null));
						break;
					case XmlNodeType.EndElement:
						return;
				}
		}

		internal static string GetAssemblyQualifiedTypeName (Type type)
		{
			// Gives the full name plus the simple assembly name, e.g. "A.B.C,Asm", without version
			// or key, so Type.GetType can resolve it across builds.
			return type.FullName + "," + type.Assembly.GetName().Name;
		}
	}
}
