/*
 * Turns object graphs into XML by reflection and rebuilds them from that XML. Serialization writes
 * an element per object; members marked XmlAttribute become attributes first, and other members
 * become child elements. A value with a specific TypeConverter becomes invariant-culture text;
 * other values recurse, and collections write one child per item. Deserialization walks the same
 * shape, matching attribute and child names to fields, then properties, and picking concrete types
 * from a "type" attribute or an IMemberTypeEncoder. Both directions share the NonPublic flag and
 * the progress callback, and writers made from streams take Formatting and Indentation.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections;
using System.Globalization;
using System.ComponentModel;


namespace C1.Util.Xml.Serialization
{
	/// <summary>
	/// XML Serializer class.
	/// </summary>
	public class Serializer
	{
		#region ** fields

		// OnLongOpInProgress provider
		private IOnLongOpInProgressProvider _isopProvider;
		// m_formatting
		private Formatting m_formatting;
		// m_indentation
		private int m_indentation = 4;
		// m_nonPublic
		private bool m_nonPublic = false;

		#endregion

		#region ** properties

		/// <summary>
		/// Called once for every node SerializeImpl handles and once per Deserialize(reader,
		/// object, Type, Type) call, so it can pump UI or report progress on large graphs.
		/// </summary>
		public IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			get{return _isopProvider;}
			set{_isopProvider = value;}
		}

		/// <summary>
		/// Copied onto the XmlTextWriter only by the overloads that build one from a Stream;
		/// overloads taking a writer keep that writer's own settings.
		/// </summary>
		public Formatting Formatting
		{
			get{return m_formatting;}
			set{m_formatting = value;}
		}

		/// <summary>
		/// Defaults to 4; XmlTextWriter only uses it when Formatting is Indented.
		/// </summary>
		public int Indentation
		{
			get{return m_indentation;}
			set{m_indentation = value;}
		}

		/// <summary>
		/// When true, serialization also considers non-public properties, but only those carrying
		/// DesignerSerializationVisibilityAttribute, and deserialization binds non-public
		/// properties by name; fields stay public-only either way.
		/// </summary>
		public bool NonPublic
		{
			get{return m_nonPublic;}
			set{m_nonPublic = value;}
		}
		
		#endregion

		#region ** implementations

		#region ** serialize methods

		/// <summary>
		/// A null member means no member attributes apply, so the root element is named after o's
		/// runtime type; the returned writer is still open and the caller must close it.
		/// </summary>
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
			// A null encoding makes XmlTextWriter write UTF-8 without an encoding attribute in the
			// declaration.
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = Formatting;
			writer.Indentation = Indentation;

			// An empty collection produces no output at all, not even the XML declaration, yet the
			// writer is still handed back.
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
			// Closing the XmlTextWriter also closes the stream it wraps.
			writer.Close();
		}

		/// <summary>
		/// Writes one object onto an already open writer; a null object writes nothing.
		/// </summary>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
				return;

			// With a member, its attributes (visibility, XmlAttribute, DefaultValue,
			// TypeSerialization) steer SerializeImpl, but the node is still named after the
			// runtime type.
			if (mi != null)
			{
				Type otype = o.GetType();
				object[] objs = (object[])mi.GetCustomAttributes(true);
                this.SerializeImpl(writer, o, otype.Name, objs, null, namespaces);
				
				return;
			}

			writer.WriteStartElement(o.GetType().Name);
			this.WriteNamespaces(writer, namespaces);
			this.SerializeClassProperties(writer, o);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Returns an empty string when nothing was written, for example for an empty collection.
		/// </summary>
		public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string text = "";
			XmlTextWriter writer;
			MemoryStream stream = new MemoryStream();
			Serialize(stream, o, mi, namespaces, out writer);

			// The stream is read back before writer.Close, because closing the writer would close
			// the stream first.
			if (stream.Length > 0)
			{
				stream.Position = 0;
				StreamReader sr = new StreamReader(stream);
				text = sr.ReadToEnd();
				sr.Close();
			}

			writer.Close();
			stream.Close();

			return text;
		}

		#region ** utilities

		/// <summary>
		/// Emits each prefix as an xmlns declaration on the element just opened, so it must run
		/// before any child content is written.
		/// </summary>
		private void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaceMgr)
		{
			if (namespaceMgr != null)
			{
				XmlQualifiedName[] qNames = namespaceMgr.ToArray();
				for (int i = 0; i < qNames.Length; i++)
				{
					string prefix = qNames[i].Name;
					// Strips a leading "xmlns:" so a name such as "xmlns:c1" yields the prefix
					// "c1".
					if (prefix.StartsWith("xmlns:"))
						prefix = prefix.Substring(6);
					writer.WriteAttributeString("xmlns", prefix, null, qNames[i].Namespace);
				}
			}
		}

		#region ** checking visibility

		/// <summary>
		/// Defaults to visible; the first attribute of exactly
		/// DesignerSerializationVisibilityAttribute decides, and only Hidden hides the member.
		/// </summary>
		bool CheckVisibility(object[] attributes)
		{
			bool visible = true;

			foreach (object attr in attributes)
			{
				if (attr.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					visible = ((DesignerSerializationVisibilityAttribute)attr).Visibility != DesignerSerializationVisibility.Hidden;
					break;
				}
			}

			return visible;
		}

		#endregion

		#region ** serializing methods

		/// <summary>
		/// Attributes are written in a first pass and child elements in a second, because XML
		/// attributes must precede any child content of the open element.
		/// </summary>
		void SerializeClassProperties(XmlTextWriter writer, object @this)
		{
			if (@this == null)
				return;

			//
			// get dynamic type info
			//
			Type type     = @this.GetType();
			// Fields are always limited to public ones, whatever NonPublic says.
			FieldInfo[] fis = type.GetFields();
			PropertyInfo[] pis = m_nonPublic ? null : type.GetProperties();

			//
			if (m_nonPublic)
			{
				// pnpis holds only non-public properties and pis all of them; nulling out
				// non-public ones without a visibility attribute keeps just the opted-in
				// non-public members.
				BindingFlags flags = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
				PropertyInfo[] pnpis = type.GetProperties(flags);
				flags |= BindingFlags.Public;
				pis = type.GetProperties(flags);

				if (pnpis.Length > 0)
				{
					int m = 0, k = 0, n = 0;
					// Walks pis once and advances n on each match, so it relies on non-public
					// properties appearing in pis in the same relative order. Example: pis
					// [A,b,C,d], pnpis [b,d], only d has the attribute; the pass yields
					// [A,null,C,d] with m=1.
					for (; k < pis.Length && n < pnpis.Length; k++)
					{
						if (pis[k].Equals(pnpis[n]))
						{
							if (pnpis[n].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length == 0)
							{
								pis[k] = null;
								m++;
							}
							n++;
						}
					}

					// Compacts away the nulled slots; in the example, [A,null,C,d] becomes
					// [A,C,d].
					if (m > 0)
					{
						pnpis = (PropertyInfo[])pis.Clone();
						pis = new PropertyInfo[pnpis.Length-m];

						k = 0;
						for (n = 0; n < pnpis.Length; ++n)
						{
							if (pnpis[n] != null)
								pis[k++] = pnpis[n];
						}
					}
				}
			}

			object[] attributes;

			//
			// serializing xml attributes
			//
			foreach (FieldInfo fi in fis)
			{
				// Fields are not passed through CheckVisibility here; SerializeImpl still drops
				// them when their own attributes say Hidden.
				if (!fi.IsStatic && fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
				{
					attributes = fi.GetCustomAttributes(true);
					this.SerializeImpl(writer, fi.GetValue(@this), fi.Name, attributes, null);
				}
			}
			foreach (PropertyInfo pi in pis)
			{
				// Only properties that can be both read and written go out as attributes, and no
				// type encoder is passed, so attributes never carry type information.
				if (pi.CanRead && pi.CanWrite &&
					 pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
				{
					attributes = pi.GetCustomAttributes(true);
					if (CheckVisibility(attributes))
						this.SerializeImpl(writer, pi.GetValue(@this, null), pi.Name, attributes, null);
				}
			}

			// The object may name the concrete types of its own members; SerializeImpl only keeps
			// this encoder for members marked TypeSerialization.Custom.
			IMemberTypeEncoder itypeEncoder = @this as IMemberTypeEncoder;

			//
			// serializing xml elements
			//
			foreach (FieldInfo fi in fis)
			{
				if (!fi.IsStatic && fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
				{
					attributes = fi.GetCustomAttributes(true);
					this.SerializeImpl(writer, fi.GetValue(@this), fi.Name, attributes, itypeEncoder);
				}
			}
			foreach (PropertyInfo pi in pis)
			{
				// Read-only properties are still written when they hold a non-array ICollection,
				// since deserialization fills such collections in place through the getter.
				if (pi.CanRead && pi.GetIndexParameters().Length == 0 && (pi.CanWrite ||
					    (!pi.PropertyType.IsArray && pi.PropertyType.GetInterface("ICollection") != null)) &&
						pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
				{
					attributes = pi.GetCustomAttributes(true);
					if (CheckVisibility(attributes))
						this.SerializeImpl(writer, pi.GetValue(@this, null), pi.Name, attributes, itypeEncoder);
				}
			}
		}

        /// <summary>
        /// Writes a "type" attribute so DeserializeType can rebuild the runtime type: an encoder
        /// name first, then FullName or assembly-qualified name; None, or Custom without an encoder
        /// result, writes nothing.
        /// </summary>
        void SerializeType(XmlTextWriter writer, object o, TypeSerialization typeSerialization, IMemberTypeEncoder mte)
		{
			string typeName = null;
            // apply type-converter
            if (mte != null)
                typeName = mte.TypeToString(o);
            // fullname
            if (typeName == null)
            {
                if (typeSerialization == TypeSerialization.FullName)
                    typeName = o.GetType().FullName; // Namespace.ClassName
                else if (typeSerialization == TypeSerialization.AssemblyQualifiedName)
                    typeName = GetAssemblyQualifiedName(o.GetType());
            }
            // write type attribute
            if (typeName != null)
                writer.WriteAttributeString("type", typeName);
		}

		void SerializeImpl(XmlTextWriter writer, object o, string name, object[] attributes, IMemberTypeEncoder mte)
		{
            SerializeImpl(writer, o, name, attributes, mte, null);
		}


		// serialize node
        void SerializeImpl(XmlTextWriter writer, object o, string name, object[] attributes, IMemberTypeEncoder itypeEncoder, XmlSerializerNamespaces namespaceMgr)
		{
			// Null members write nothing, so on reading they keep whatever the parameterless
			// constructor gives them.
			if (o == null)
				return;

			if (this.OnLongOpInProgressProvider != null)
				this.OnLongOpInProgressProvider.OnLongOpInProgress();

			// serialize attribute
			bool isAttribute = false;
			object defaultValue = null;
			string @namespace = null;

			// default visibility
			DesignerSerializationVisibility visibility = DesignerSerializationVisibility.Visible;
			TypeSerialization typeSerialization = TypeSerialization.None;

			// Arrays and collections default to Content so their items are written; an explicit
			// visibility attribute below still overrides this.
			if ((o.GetType().IsArray) || (o.GetType().GetInterface("ICollection") != null))
				visibility = DesignerSerializationVisibility.Content;

			// Matches attribute types exactly, so subclasses are ignored; when several apply, the
			// last one wins, which is why XmlElement after XmlAttribute clears isAttribute.
			foreach (object attr in attributes)
			{
				if (attr.GetType().Equals(typeof(TypeSerializationAttribute)))
				{
					typeSerialization = ((TypeSerializationAttribute)attr).TypeSerialization;
				}
				else if (attr.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					visibility = ((DesignerSerializationVisibilityAttribute)attr).Visibility;
				}
				else if (attr.GetType().Equals(typeof(XmlAttributeAttribute)))
				{
					isAttribute = true;
					@namespace = ((XmlAttributeAttribute)attr).Namespace;
				}
				else if (attr.GetType().Equals(typeof(XmlElementAttribute)))
				{
					isAttribute = false;
					@namespace = ((XmlElementAttribute)attr).Namespace;
				}
				else if (attr.GetType().Equals(typeof(DefaultValueAttribute)))
				{
					defaultValue = ((DefaultValueAttribute)attr).Value;
				}
			}

			// do not serialize
			if (visibility == DesignerSerializationVisibility.Hidden)
				return;
			
			// keep this after the check for Hidden
			if (o.Equals(defaultValue))
				return;

			// Visible values are written either as converter text or, failing that, as a nested
			// element with their own members.
			if (visibility == DesignerSerializationVisibility.Visible)
			{
				// type converter
				itypeEncoder = (typeSerialization == TypeSerialization.Custom) ? itypeEncoder : null;
                TypeConverter converter = TypeDescriptor.GetConverter(o);
				// The base TypeConverter, ComponentConverter and ExpandableObjectConverter types
				// are excluded by exact type, so plain classes fall through to member-by-member
				// output instead of their ToString text.
				if (converter != null &&
					!converter.GetType().Equals(typeof(System.ComponentModel.TypeConverter)) &&
					!converter.GetType().Equals(typeof(System.ComponentModel.ComponentConverter)) &&
					!converter.GetType().Equals(typeof(System.ComponentModel.ExpandableObjectConverter)) &&
					converter.CanConvertTo(null, typeof(string)))
				{
					// Invariant culture keeps the text parsable by DeserializeText, which also
					// uses InvariantCulture; booleans are lowered, "True" becoming "true".
					string val = converter.ConvertToString(null, CultureInfo.InvariantCulture, o);
					if (val != null)
					{
						if (o.GetType().Equals(typeof(Boolean)))
							val = val.ToLower();

						if (isAttribute)
						{
							// Attribute form carries neither a type attribute nor namespace
							// declarations.
							writer.WriteAttributeString(name, @namespace, val);
						}
						else
						{
							writer.WriteStartElement(name, @namespace);
                            this.WriteNamespaces(writer, namespaceMgr);
							this.SerializeType(writer, o, typeSerialization, itypeEncoder);
							writer.WriteString(val);
							writer.WriteEndElement();
						}
					}
				}
				else
				{
					// No usable string converter: write a nested element and recurse into the
					// object's members.
					writer.WriteStartElement(name, @namespace);
	                this.WriteNamespaces(writer, namespaceMgr);
					this.SerializeType(writer, o, typeSerialization, itypeEncoder);
					this.SerializeClassProperties(writer, o);
					writer.WriteEndElement();
				}
			}
			else if (visibility == DesignerSerializationVisibility.Content && !(o is ICollection))
			{
				writer.WriteStartElement(name, @namespace);
				this.WriteNamespaces(writer, namespaceMgr);
				this.SerializeClassProperties(writer, o);
				writer.WriteEndElement();
			}
			else if (visibility == DesignerSerializationVisibility.Content &&
				((ICollection)o).Count > 0)
			{
				writer.WriteStartElement(name, @namespace);
                this.WriteNamespaces(writer, namespaceMgr);
				IMemberTypeEncoder encoder = null;
				// For None or Custom, a collection that implements IMemberTypeEncoder names each
				// item element; DeserializeObject asks the list to map those names back.
				if (typeSerialization == TypeSerialization.None || typeSerialization == TypeSerialization.Custom)
					encoder = o as IMemberTypeEncoder;

				// Each item sees only the member's TypeSerialization, so its visibility starts
				// from the defaults again; with Custom no "type" attribute is written because the
				// element name carries the type.
				object[] attrs = new object[]{
                    new TypeSerializationAttribute(typeSerialization)
                    };

				foreach (object element in (ICollection)o)
				{
					// Item elements are named by the collection's encoder or by the item's short
					// runtime type name.
					this.SerializeImpl(
						writer, 
						element, 
						encoder != null ? encoder.TypeToString(element) : element.GetType().Name, 
						attrs, null);
				}
				writer.WriteEndElement();
			}
		}

		#endregion
		#endregion
		#endregion

		#region ** deserialize methods
		
		public Object Deserialize(System.IO.Stream stream, Type type)
		{
            return this.Deserialize(stream, type, null);
		}

		/// <summary>
		/// Disabling the resolver stops external references from being fetched; dropping whitespace
		/// keeps indentation from being read as Text values; MoveToContent skips the declaration to
		/// the root element.
		/// </summary>
		public object Deserialize(System.IO.Stream stream, Type type, Type elementType)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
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
		/// Reads the value whose element the reader is on and leaves the reader on that element's
		/// end; a non-null o is filled in place instead of creating a new instance.
		/// </summary>
		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
			if (type == null)
				return null;

			if (this.OnLongOpInProgressProvider != null)
				this.OnLongOpInProgressProvider.OnLongOpInProgress();

			// Property lookups use these flags; field lookups use GetField's default public
			// binding.
			BindingFlags dbFlags = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public;
			if (m_nonPublic)
				dbFlags |= BindingFlags.NonPublic;

			// Items are gathered into an ArrayList and then copied into a typed array; the
			// elementType argument is not used here.
			if (type.IsArray)
			{
				ArrayList array = new ArrayList();
				DeserializeObject(reader, type.GetElementType(), array);

				return array.ToArray(type.GetElementType());
			}

			// Lists are reused when supplied, which is how read-only collection properties get
			// filled.
			if (type.GetInterface("IList") != null)
			{
				if (o == null)
					o = Activator.CreateInstance(type);

				if (elementType == null)
				{
					// Without an explicit element type, it is taken from the enumerator's public
					// Current property: List<int> gives int, ArrayList gives object.
					IEnumerator enumerator = ((IEnumerable)o).GetEnumerator();
					PropertyInfo p = enumerator.GetType().GetProperty("Current", dbFlags);
					if (p != null)
						elementType = p.PropertyType;
					else
						elementType = typeof(object);
				}

				// deserialize elements
				DeserializeObject(reader, elementType, (IList)o);

				return o;
			}

			// Attributes are matched by local name to a public field first, then to a writable
			// property; the instance is created only once something matches.
			if (reader.NodeType == XmlNodeType.Element)
			{
				while (reader.MoveToNextAttribute())
				{
					FieldInfo fi;
					PropertyInfo pi;
					if ((fi = type.GetField(reader.LocalName)) != null)
					{
						if (o == null)
							o = Activator.CreateInstance(type);

						fi.SetValue(o, DeserializeText(reader, fi.FieldType));
					}
					else if ((pi = type.GetProperty(reader.LocalName, dbFlags)) != null && pi.CanWrite)
					{
						if (o == null)
							o = Activator.CreateInstance(type);

						pi.SetValue(o, DeserializeText(reader, pi.PropertyType), null);
					}
				}
				// set position to element, skipping next line `reader.MoveToNextAttribute'
				reader.MoveToElement();
			}

			// An empty element such as <X/> has no content to read; first then means "still inside
			// this element".
			bool first = !reader.IsEmptyElement;
			while (first && reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						FieldInfo fi;
						PropertyInfo pi;
						if ((fi = type.GetField(reader.LocalName)) != null)
						{
							if (o == null)
								o = Activator.CreateInstance(type);

							IMemberTypeEncoder itypeEncoder = null;
							object[] attrz = fi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							// With Custom type serialization the object being built names the
							// concrete types of its members.
							if (attrz.Length == 1 && ((TypeSerializationAttribute)attrz[0]).TypeSerialization == TypeSerialization.Custom)
                                itypeEncoder = o as IMemberTypeEncoder;
							
							Type t = DeserializeType(reader, fi.FieldType, itypeEncoder);

							Type elType = null;
							// An explicit CollectionElementTypeAttribute overrides the element
							// type guessed from the enumerator.
							attrz = fi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (attrz.Length > 0)
								elType = ((CollectionElementTypeAttribute)attrz[0]).CollectionElementType;

							// The current field value is passed down so existing collections are
							// filled; a null result leaves the field untouched.
							object val = Deserialize(reader, fi.GetValue(o), t, elType);

							if (val != null)
								fi.SetValue(o, val);
						}
						else if ((pi = type.GetProperty(reader.LocalName, dbFlags)) != null)
						{
							if (o == null)
								o = Activator.CreateInstance(type);

							IMemberTypeEncoder itypeEncoder = null;
							object[] attrz = pi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							if (attrz.Length > 0 && ((TypeSerializationAttribute)attrz[0]).TypeSerialization == TypeSerialization.Custom)
                                itypeEncoder = o as IMemberTypeEncoder;

							Type t = DeserializeType(reader, pi.PropertyType, itypeEncoder);

							Type elType = null;
							attrz = pi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (attrz.Length > 0)
								elType = ((CollectionElementTypeAttribute)attrz[0]).CollectionElementType;

							object val = Deserialize(reader, pi.GetValue(o, null), t, elType);

							// Read-only properties only change through in-place filling of the
							// object their getter returned.
							if (pi.CanWrite && val != null)
								pi.SetValue(o, val, null);
						}
						else
						{
							// skip not supported/unknown xml elements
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

					case XmlNodeType.Text:
						// A text child is the whole value: it is parsed by the type's converter
						// and ends the loop, with DeserializeText having advanced to the end tag.
						o = DeserializeText(reader, type);
						first = false;
						break;

					case XmlNodeType.EndElement:
						// Nested Deserialize calls consume their own end tags, so this one belongs
						// to the current element.
						first = false;
						break;

					case XmlNodeType.Attribute:
						// UNWANTED IN THIS PART OF LOOP
						// skip not existed part of class' property
						break;
				}
			}

			// empty class
			if (o == null)
				o = DeserializeText(reader, type);
			
			// An empty element is first given to the type's converter with "", as in <Name/> for a
			// string; if that yields nothing, a default instance is created.
			if (o == null)
				o = Activator.CreateInstance(type);

			return o;
		}

		public object Deserialize(string text, Type type)
		{
            return this.Deserialize(text, type, null);
        }
        
		public object Deserialize(string text, Type type, Type elementType)
		{
			object o = null;

			// An empty string returns null without parsing.
			if (text.Length > 0)
			{
				MemoryStream stream = new MemoryStream();
				// StreamWriter encodes the text as UTF-8 before it is read back as XML.
				StreamWriter writer = new StreamWriter(stream);
				writer.Write(text);
				writer.Flush();
				stream.Position = 0;

				o = Deserialize(stream, type, elementType);

				writer.Close();
				stream.Close();
			}

			return o;
		}


		/// <summary>
		/// Converts only an empty element (as ""), a text node or an attribute value; other
		/// positions return null. &lt;Count&gt;5&lt;/Count&gt; read as Int32 yields 5 and leaves
		/// the reader on &lt;/Count&gt;.
		/// </summary>
		public object DeserializeText(XmlTextReader reader, Type type)
		{
			object o = null;

			if (reader.IsEmptyElement ||
				reader.NodeType == XmlNodeType.Text ||
				reader.NodeType == XmlNodeType.Attribute)
			{
                try
                {
                    TypeConverter typeConv = TypeDescriptor.GetConverter(type);
                    // Uses the same converter filter and invariant culture as SerializeImpl, so
                    // only values written as text are read as text.
                    if (typeConv != null &&
                        !typeConv.GetType().Equals(typeof(System.ComponentModel.TypeConverter)) &&
                        !typeConv.GetType().Equals(typeof(System.ComponentModel.ComponentConverter)) &&
                        !typeConv.GetType().Equals(typeof(System.ComponentModel.ExpandableObjectConverter)) &&
                        typeConv.CanConvertFrom(null, typeof(string)))
                        o = typeConv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, reader.IsEmptyElement? string.Empty : reader.Value);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }

		        if (reader.NodeType == XmlNodeType.Text)
                    while (reader.Read() && reader.NodeType != XmlNodeType.EndElement);
			}

			return o;
		}
        
        #region ** utilities

		/// <summary>
		/// Only the element's first attribute is checked for "type"; a named type not assignable to
		/// the declared type is ignored, and the encoder may then map the element name itself.
		/// </summary>
		Type DeserializeType(XmlTextReader reader, Type defType, IMemberTypeEncoder itypeEncoder)
		{
			Type t = null;

			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.MoveToFirstAttribute();
				if (reader.LocalName == "type")
				{
                    // apply type-converter
                    if (itypeEncoder != null)
					    t = itypeEncoder.StringToType(reader.Value);

					if (t == null)
					{
						t = System.Type.GetType(reader.Value);
						if (t != null && defType != null && !defType.IsAssignableFrom(t))
							t = null;
					}
				}
				reader.MoveToElement();

                if (t == null && itypeEncoder != null)
					t = itypeEncoder.StringToType(reader.Name);

			}

			// Falls back to the declared type when nothing names a usable type.
			return (t != null) ? t : defType;
		}

        /// <summary>
        /// Adds one item per child element until the list's end tag, leaving the reader there for
        /// the caller; the list itself may map element names back to types.
        /// </summary>
        void DeserializeObject(XmlTextReader reader, Type elementType, IList list)
		{
			if (reader.IsEmptyElement)
				return;
			if (reader.NodeType != XmlNodeType.Element)
				return;
			
			// go to first element
			reader.MoveToElement();

            IMemberTypeEncoder itypeEncoder = list as IMemberTypeEncoder;

			while(reader.Read())
			{
				switch(reader.NodeType)
				{
					case XmlNodeType.Element:
						Type t = DeserializeType(reader, elementType, itypeEncoder);
						list.Add(Deserialize(reader, null, t, null));
						break;

					case XmlNodeType.EndElement:
						return;
				}
			}
		}

		/// <summary>
		/// Yields "Namespace.Class,Assembly" without version, culture or key, for example
		/// "System.Drawing.Color,System.Drawing", which Type.GetType resolves by simple assembly
		/// name.
		/// </summary>
		internal static string GetAssemblyQualifiedName(Type type)
		{
			return type.FullName + "," + type.Assembly.GetName().Name;
		}
		
		#endregion
		#endregion

		#endregion
	}
}
