// The grid's layout serializer (C1.Win.C1TrueDBGrid.Util.Xml.Serialization.Serializer), which stands in no part under
// the grid's namespace (the list's, 103, reads the list's own markers): written from its callers, the control's
// SaveLayout/LoadLayout and the frame's property bag (Blob). An object is written as an element per member: a value
// that a type converter turns into text as that text (an image as base64 PNG), a collection as one element per item,
// any other object as its members. A member is left out when it is hidden from the designer serializer, when its
// ShouldSerializeName says no, when it equals its DefaultValue (unless SerializeDefaultValues), or, on the object that
// is serialized, when it lacks the filter's attribute. Reading finds each element's member by name; a member's type
// may be named in a "type" attribute (the member's TypeSerialization) or by the collection's IMemberTypeEncoder.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Win.C1TrueDBGrid.Util.Xml.Serialization
{
	public class Serializer
	{
		/// <summary>Told of each member while a long layout is written or read.</summary>
		public IOnLongOpInProgressProvider OnLongOpInProgressProvider { get; set; }

		/// <summary>Writes members that equal their DefaultValue too.</summary>
		public bool SerializeDefaultValues { get; set; }

		public Formatting Formatting { get; set; } = Formatting.None;

		/// <summary>Also writes and reads the non-public properties that carry a DesignerSerializationVisibility.</summary>
		public bool NonPublic { get; set; }

		private void Progress()
		{
			if (OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();
		}

		#region writing
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer, params Attribute[] filter)
		{
			writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
			writer.Formatting = Formatting;
			writer.WriteStartDocument();
			Attribute[] only = filter != null && filter.Length > 0 ? filter : null;
			if (mi != null)
				WriteValue(writer, o, o.GetType().Name, mi.GetCustomAttributes(true), null, only, namespaces);
			else
			{
				// the object itself: its members, those of the filter's attribute only
				writer.WriteStartElement(o.GetType().Name);
				WriteNamespaces(writer, namespaces);
				WriteMembers(writer, o, only);
				writer.WriteEndElement();
			}
			writer.WriteEndDocument();
			writer.Flush();
		}

		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer;
			Serialize(stream, o, mi, namespaces, out writer);
		}

		private static string TextOf(object o)
		{
			Image img = o as Image;
			if (img != null)
			{
				try
				{
					using (MemoryStream ms = new MemoryStream())
					{
						img.Save(ms, ImageFormat.Png);
						return ms.Length == 0 ? null : Convert.ToBase64String(ms.ToArray());
					}
				}
				catch (Exception)
				{
					return null;
				}
			}
			TypeConverter tc = TextConverter(o.GetType());
			return tc == null ? null : tc.ConvertToString(null, CultureInfo.InvariantCulture, o);
		}

		/// <summary>A converter that really turns the type into text and back, or null.</summary>
		private static TypeConverter TextConverter(Type t)
		{
			TypeConverter tc = TypeDescriptor.GetConverter(t);
			if (tc == null)
				return null;
			Type ct = tc.GetType();
			if (ct == typeof(TypeConverter) || ct == typeof(ComponentConverter) || ct == typeof(ExpandableObjectConverter))
				return null;
			return tc.CanConvertTo(typeof(string)) && tc.CanConvertFrom(typeof(string)) ? tc : null;
		}

		private static T Find<T>(object[] attrs) where T : Attribute
		{
			foreach (object a in attrs)
				if (a.GetType() == typeof(T))
					return (T)a;
			return null;
		}

		private void WriteValue(XmlTextWriter writer, object o, string name, object[] attrs, IMemberTypeEncoder owner, Attribute[] filter, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
				return;
			Progress();
			if (!Passes(filter, attrs))
				return;
			DesignerSerializationVisibilityAttribute dsv = Find<DesignerSerializationVisibilityAttribute>(attrs);
			DesignerSerializationVisibility visibility = dsv != null ? dsv.Visibility
				: o is ICollection ? DesignerSerializationVisibility.Content : DesignerSerializationVisibility.Visible;
			if (visibility == DesignerSerializationVisibility.Hidden)
				return;
			DefaultValueAttribute dv = Find<DefaultValueAttribute>(attrs);
			if (!SerializeDefaultValues && dv != null && o.Equals(dv.Value))
				return;
			TypeSerializationAttribute tsa = Find<TypeSerializationAttribute>(attrs);
			TypeSerialization ts = tsa != null ? tsa.TypeSerialization : TypeSerialization.None;
			XmlAttributeAttribute xa = Find<XmlAttributeAttribute>(attrs);
			string ns = xa != null ? xa.Namespace : null;

			ICollection items = o as ICollection;
			if (items != null && visibility == DesignerSerializationVisibility.Content)
			{
				if (items.Count == 0)
					return;
				writer.WriteStartElement(name, ns);
				WriteNamespaces(writer, namespaces);
				IMemberTypeEncoder encoder = ts == TypeSerialization.None || ts == TypeSerialization.Custom ? o as IMemberTypeEncoder : null;
				object[] itemAttrs = { new TypeSerializationAttribute(ts) };
				foreach (object item in items)
					if (item != null)
						WriteValue(writer, item, (encoder != null ? encoder.TypeToString(item) : null) ?? item.GetType().Name, itemAttrs, null, null, null);
				writer.WriteEndElement();
				return;
			}

			bool asText = TextConverter(o.GetType()) != null || o is Image;
			string text = asText ? TextOf(o) : null;
			if (asText && text == null)
				return;
			if (asText && xa != null)
			{
				writer.WriteAttributeString(name, ns, text);
				return;
			}
			writer.WriteStartElement(name, ns);
			WriteNamespaces(writer, namespaces);
			string typeName = ts == TypeSerialization.Custom && owner != null ? owner.TypeToString(o) : null;
			if (typeName == null && ts == TypeSerialization.FullName)
				typeName = o.GetType().FullName;
			else if (typeName == null && ts == TypeSerialization.AssemblyQualifiedName)
				typeName = o.GetType().FullName + "," + o.GetType().Assembly.GetName().Name;
			if (typeName != null)
				writer.WriteAttributeString("type", typeName);
			if (asText)
				writer.WriteString(text);
			else
				WriteMembers(writer, o, null);
			writer.WriteEndElement();
		}

		/// <summary>Whether a member carries one of the filter's attributes (any member when there is no filter).</summary>
		private static bool Passes(Attribute[] filter, object[] attrs)
		{
			return filter == null || Array.Exists(filter, f => Array.Exists(attrs, a => a.GetType() == f.GetType()));
		}

		private static void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces == null)
				return;
			foreach (XmlQualifiedName q in namespaces.ToArray())
				writer.WriteAttributeString("xmlns", q.Name, null, q.Namespace);
		}

		/// <summary>The properties written and read: the public ones, and with NonPublic the non-public ones that
		/// carry a DesignerSerializationVisibility.</summary>
		private PropertyInfo[] Properties(Type t)
		{
			PropertyInfo[] all = t.GetProperties(BindingFlags.Instance | BindingFlags.Public | (NonPublic ? BindingFlags.NonPublic : 0));
			return Array.FindAll(all, p => p.GetIndexParameters().Length == 0 && (p.GetGetMethod() != null
				|| p.IsDefined(typeof(DesignerSerializationVisibilityAttribute), false)));
		}

		private void WriteMembers(XmlTextWriter writer, object o, Attribute[] filter)
		{
			Type t = o.GetType();
			IMemberTypeEncoder encoder = o as IMemberTypeEncoder;
			PropertyInfo[] props = Properties(t);
			// XML attributes first (fields, then properties), then the elements
			for (int pass = 0; pass < 2; pass++)
			{
				bool attributes = pass == 0;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.IsDefined(typeof(XmlAttributeAttribute), true) == attributes && Passes(filter, f.GetCustomAttributes(true)))
						WriteValue(writer, f.GetValue(o), f.Name, f.GetCustomAttributes(true), attributes ? null : encoder, filter, null);
				foreach (PropertyInfo p in props)
				{
					if (p.IsDefined(typeof(XmlAttributeAttribute), true) != attributes || !p.CanRead || !Passes(filter, p.GetCustomAttributes(true)))
						continue;
					bool collection = !p.PropertyType.IsArray && typeof(ICollection).IsAssignableFrom(p.PropertyType);
					if (!p.CanWrite && (attributes || !collection))
						continue;
					MethodInfo should = t.GetMethod("ShouldSerialize" + p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					if (should != null && !(bool)should.Invoke(o, null))
						continue;
					WriteValue(writer, p.GetValue(o, null), p.Name, p.GetCustomAttributes(true), attributes ? null : encoder, filter, null);
				}
			}
		}
		#endregion

		#region reading
		public object Deserialize(Stream stream, Type type)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
			return Deserialize(reader, null, type, null);
		}

		/// <summary>Reads the element the reader stands on into <paramref name="o"/> (made when null) and returns it;
		/// the reader ends on the element's last node (the element itself when empty, else its end).</summary>
		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
			if (type == null)
				return null;
			Progress();
			if (type.IsArray)
			{
				ArrayList list = new ArrayList();
				ReadItems(reader, type.GetElementType(), list);
				return list.ToArray(type.GetElementType());
			}
			if (typeof(IList).IsAssignableFrom(type))
			{
				if (o == null)
					o = Activator.CreateInstance(type, true);
				ReadItems(reader, elementType ?? ItemType(type), (IList)o);
				return o;
			}
			if (TextConverter(type) != null || type == typeof(Image))
				return ReadText(reader, type);

			if (o == null)
				o = Activator.CreateInstance(type, true);
			while (reader.MoveToNextAttribute())
			{
				if (reader.LocalName == "type")
					continue;
				MemberInfo m = Member(type, reader.LocalName);
				if (m != null)
					Set(o, m, FromText(reader.Value, TypeOf(m)));
			}
			reader.MoveToElement();
			if (reader.IsEmptyElement)
				return o;
			// each child element names a member; the reader ends on this element's end
			reader.Read();
			while (!reader.EOF && reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Read();
					continue;
				}
				MemberInfo m = Member(type, reader.LocalName);
				if (m == null)
				{
					reader.Skip();
					continue;
				}
				ReadMember(reader, o, m);
				reader.Read();
			}
			return o;
		}

		private void ReadMember(XmlTextReader reader, object o, MemberInfo m)
		{
			IMemberTypeEncoder encoder = null;
			TypeSerializationAttribute tsa = (TypeSerializationAttribute)Attribute.GetCustomAttribute(m, typeof(TypeSerializationAttribute), true);
			if (tsa != null && tsa.TypeSerialization == TypeSerialization.Custom)
				encoder = o as IMemberTypeEncoder;
			CollectionElementTypeAttribute cet = (CollectionElementTypeAttribute)Attribute.GetCustomAttribute(m, typeof(CollectionElementTypeAttribute), true);
			Type t = NamedType(reader, TypeOf(m), encoder);
			object current = m is PropertyInfo ? (((PropertyInfo)m).CanRead ? ((PropertyInfo)m).GetValue(o, null) : null) : ((FieldInfo)m).GetValue(o);
			object value = Deserialize(reader, current, t, cet != null ? cet.CollectionElementType : null);
			if (value != null)
				Set(o, m, value);
		}

		/// <summary>A collection's item type: what its indexer gives (object when it is not typed).</summary>
		private static Type ItemType(Type collection)
		{
			PropertyInfo indexer = collection.GetProperty("Item", new Type[] { typeof(int) });
			return indexer != null ? indexer.PropertyType : typeof(object);
		}

		private MemberInfo Member(Type type, string name)
		{
			FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
			if (f != null)
				return f;
			return type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | (NonPublic ? BindingFlags.NonPublic : 0));
		}

		private static Type TypeOf(MemberInfo m)
		{
			return m is PropertyInfo ? ((PropertyInfo)m).PropertyType : ((FieldInfo)m).FieldType;
		}

		private static void Set(object o, MemberInfo m, object value)
		{
			PropertyInfo p = m as PropertyInfo;
			if (p == null)
				((FieldInfo)m).SetValue(o, value);
			else if (p.CanWrite)
				p.SetValue(o, value, null);
		}

		/// <summary>The type an element names (its "type" attribute or, through the encoder, its name) when it is
		/// the member's type or derives from it; else the member's type.</summary>
		private static Type NamedType(XmlTextReader reader, Type declared, IMemberTypeEncoder encoder)
		{
			Type named = null;
			string typeName = reader.GetAttribute("type");
			if (typeName != null)
			{
				named = encoder != null ? encoder.StringToType(typeName) : null;
				if (named == null)
				{
					Type byName = Type.GetType(typeName);
					if (byName == null)
					{
						int comma = typeName.IndexOf(',');
						byName = typeof(Serializer).Assembly.GetType(comma < 0 ? typeName : typeName.Substring(0, comma));
					}
					if (byName != null && (declared == null || declared.IsAssignableFrom(byName)))
						named = byName;
				}
			}
			if (named == null && encoder != null)
				named = encoder.StringToType(reader.LocalName);
			return named ?? declared;
		}

		private void ReadItems(XmlTextReader reader, Type elementType, IList container)
		{
			if (reader.IsEmptyElement)
				return;
			// an item the collection holds already, of the type read, is read into; the others are made and added
			IMemberTypeEncoder encoder = container as IMemberTypeEncoder;
			int index = 0;
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.EndElement)
					return;
				if (reader.NodeType != XmlNodeType.Element)
					continue;
				Type t = NamedType(reader, elementType, encoder);
				object existing = index < container.Count ? container[index] : null;
				if (existing != null && existing.GetType() == t && !container.IsFixedSize && TextConverter(t) == null)
					Deserialize(reader, existing, t, null);
				else
				{
					object item = Deserialize(reader, null, t, null);
					if (index < container.Count)
						container[index] = item;
					else
						container.Add(item);
				}
				index++;
			}
		}

		/// <summary>The text of the element the reader stands on, converted; the reader ends on its end.</summary>
		private static object ReadText(XmlTextReader reader, Type type)
		{
			if (reader.IsEmptyElement)
				return FromText(string.Empty, type);
			string text = reader.ReadString();
			return FromText(text, type);
		}

		private static object FromText(string text, Type type)
		{
			if (type == typeof(Image))
			{
				if (text.Length == 0)
					return null;
				using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(text)))
					return new Bitmap(Image.FromStream(ms));
			}
			TypeConverter tc = TextConverter(type);
			return tc == null ? null : tc.ConvertFromString(null, CultureInfo.InvariantCulture, text);
		}
		#endregion
	}
}
