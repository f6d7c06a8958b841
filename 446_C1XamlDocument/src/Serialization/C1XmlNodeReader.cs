/*
 * Rebuilds objects from an XML DOM tree in which each property is a child element named after it,
 * by moving a cursor (_currentPos) across sibling elements. An object's Deserialize calls ReadProp
 * to step to each property element and then a Read method to turn that element's text or children
 * into a value. Reading a nested object, collection, dictionary or unknown object saves the
 * cursor, moves it onto the first child element, and restores it in a finally block, so the
 * caller's loop goes on from where it was. Attributes on each element (null, sys, type and ref)
 * decide how it is read.
 */
using C1.Xaml.Document.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Windows.Data.Xml.Dom;
using Windows.UI;

namespace C1.Xaml.Document.Serialization
{
	/// <summary>
	/// Contains logic related to deserialization of DataXml format. 
	/// </summary>
	public class C1XmlNodeReader : C1ReaderBase
	{
		private XmlElement _xmlNode;
		/// <summary>
		/// The element being read, plus whether ReadProp has yet to consume it; holds no node until
		/// ReadRootObject or a nested read sets it.
		/// </summary>
		private Pos _currentPos;

		/// <summary>
		/// Initializes an instance of the <see cref="C1XmlNodeReader"/> class.
		/// </summary>
		/// <param name="serializer">The serializer instance.</param>
		/// <param name="xmlNode">The XmlNode containing serialized state of an object.</param>
		public C1XmlNodeReader(C1Serializer serializer, XmlElement xmlNode)
			: base(serializer)
		{
			_xmlNode = xmlNode;
		}

		/// <summary>
		/// Only element children count; text, whitespace and comment nodes are skipped, and null
		/// means there is no element child.
		/// </summary>
		private XmlElement GetFirstChild(XmlElement node)
		{
			// NOTE: we should use XmlElement only
			for (var ch = node.FirstChild; ch != null; ch = ch.NextSibling)
			{
				if (ch.NodeType == NodeType.ElementNode)
					return (XmlElement)ch;
			}

			return null;
		}

		private XmlElement GetNextSibling(XmlElement node)
		{
			// NOTE: we should use XmlElement only
			for (var ch = node.NextSibling; ch != null; ch = ch.NextSibling)
			{
				if (ch.NodeType == NodeType.ElementNode)
					return (XmlElement)ch;
			}

			return null;
		}

		/// <summary>
		/// The type attribute wins and the fallback name is used only when the attribute is missing
		/// or empty; if neither gives a name, or the serializer cannot resolve it, an exception
		/// naming the node path is thrown.
		/// </summary>
		private Type ReadTypeAttr(string fallbackTypeName)
		{
			string typeName = GetAttr(c_TypeAttrName);
			if (string.IsNullOrEmpty(typeName))
			{
				// try to use fallback type name
				typeName = fallbackTypeName;
			}

			if (string.IsNullOrEmpty(typeName))
				throw new Exception(string.Format(Strings.Serializer.TypeNameNotSpecified, FullCurrentNodeName));

			var type = Serializer.ResolveType(typeName);
			if (type == null)
				throw new Exception(string.Format(Strings.Serializer.CanNotResolveType, typeName, FullCurrentNodeName));
			return type;
		}

		/// <summary>
		/// Gets the value of attribute of the current XmlNode.
		/// </summary>
		/// <param name="attrName">The name of the attribute.</param>
		/// <returns>The value of the attribute or null of the attribute isn't found.</returns>
		private string GetAttr(string attrName)
		{
			// NOTE: we use XmlAttribute type only
			var attr = _currentPos.Node.Attributes.GetNamedItem(attrName) as XmlAttribute;
			if (attr != null)
				return attr.Value;

			return null;
		}

		/// <summary>
		/// A missing, empty or non-integer ref attribute is ignored without error; otherwise the
		/// object is registered under that id before any of its children are read.
		/// </summary>
		private void ReadRef(object o)
		{
			var str = GetAttr(c_RefAttrName);
			if (string.IsNullOrEmpty(str))
				return;

			int id;
			if (!int.TryParse(str, out id))
				return;

			Serializer.AddRef(id, o);
		}

		/// <summary>
		/// A supplied instance is filled in place and type is ignored; only when v is null is a
		/// type taken from the argument, the type attribute or the fallback name, and then
		/// instantiated.
		/// </summary>
		private object ReadSerializable(IC1Serializable v, Type type, string fallbackTypeName)
		{
			if (v == null)
			{
				if (type == null)
					type = ReadTypeAttr(fallbackTypeName);

				v = Serializer.CreateObject(type) as IC1Serializable;
				if (v == null)
					throw new Exception(string.Format(Strings.Serializer.IC1SerializableNotSupported, type.FullName));
			}

			ReadRef(v);

			// An element with no element children gets no Deserialize call, so the object keeps
			// the state it was created with.
			var firstChildNode = GetFirstChild(_currentPos.Node);
			if (firstChildNode != null)
			{
				// NOTE: we must preserve and restore position, because nested Deserialize() calls change position
				var savedPos = _currentPos;
				try
				{
					_currentPos = new Pos(firstChildNode, true);
					v.Deserialize(this);
				}
				finally
				{
					_currentPos = savedPos;
				}
			}

			return v;
		}

		/// <summary>
		/// The enum type comes only from the type attribute, with no fallback; a parse failure is
		/// replaced by an InvalidString error.
		/// </summary>
		private object ReadEnum()
		{
			var type = ReadTypeAttr(null);
			if (!type.GetTypeInfo().IsEnum)
				throw new Exception(string.Format(Strings.Serializer.ExpectedEnumerationType, type.FullName));

			object result;
			try
			{
				result = Enum.Parse(type, _currentPos.Node.InnerText);
			}
			catch
			{
				throw new Exception(string.Format(Strings.InvalidString, _currentPos.Node.InnerText, type.FullName));
			}

			return result;
		}

		private bool GetNullAttr()
		{
			var attrValue = GetAttr(c_NullAttrName);
			return attrValue == c_True;
		}

		/// <summary>
		/// The ref attribute is read from the root element itself, and properties start at its
		/// first child; a root without element children is left untouched, and not even its ref is
		/// registered.
		/// </summary>
		internal override void ReadRootObject(IC1Serializable v)
		{
			var firstChildNode = GetFirstChild(_xmlNode);
			if (firstChildNode == null)
				return;

			_currentPos = new Pos(_xmlNode, false);
			ReadRef(v);
			_currentPos = new Pos(firstChildNode, true);
			v.Deserialize(this);
		}

		public override string ReadString()
		{
			return _currentPos.Node.InnerText;
		}

		public override C1ImageHelper ReadImage()
		{
			var parseStr = ReadString();
			// An inner text that is not valid base64 makes Convert.FromBase64String throw before
			// any image is built.
			return C1ImageHelper.FromStream(new MemoryStream(Convert.FromBase64String(parseStr)));
		}

		public override int ReadInt()
		{
			var parseStr = ReadString();
			int result;
			// NumberStyles.Any with the invariant culture accepts group separators, a currency
			// symbol, parentheses and surrounding whitespace, so "1,234" reads as 1234; the same
			// holds for the long, double, float and byte readers.
			if (!int.TryParse(parseStr, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(int)));
			return result;
		}

		public override char ReadChar()
		{
			var parseStr = ReadString();
			if (string.IsNullOrEmpty(parseStr))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(char)));
			// Only the first character is used, so "ab" reads as 'a'.
			return parseStr[0];
		}

		public override long ReadLong()
		{
			var parseStr = ReadString();
			long result;
			if (!long.TryParse(parseStr, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(long)));
			return result;
		}

		public override T ReadEnum<T>()
		{
			var parseStr = ReadString();
			T result;
			if (!Enum.TryParse<T>(parseStr, out result))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(T)));
			return result;
		}

		public override bool ReadBool()
		{
			var parseStr = ReadString();
			// Matching is case-insensitive against the same true and false constants the writer
			// emits; any other text, including empty, throws.
			if (string.Compare(parseStr, c_True, StringComparison.OrdinalIgnoreCase) == 0)
				return true;
			if (string.Compare(parseStr, c_False, StringComparison.OrdinalIgnoreCase) == 0)
				return false;
			throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(bool)));
		}

		public override bool? ReadNullableBool()
		{
			// Only the null attribute yields null; an element without it must hold valid boolean
			// text.
			if (GetNullAttr())
				return null;
			return ReadBool();
		}

		public override double ReadDouble()
		{
			var parseStr = ReadString();
			double result;
			if (!double.TryParse(parseStr, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(double)));
			return result;
		}

		public override float ReadFloat()
		{
			var parseStr = ReadString();
			float result;
			if (!float.TryParse(parseStr, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(float)));
			return result;
		}

		public override Color ReadColor()
		{
			var parseStr = ReadString();
			Color result;
			if (!C1Colors.TryColorFromString(parseStr, out result))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(Color)));
			return result;
		}

		public override CultureInfo ReadCultureInfo()
		{
			var parseStr = ReadString();
			CultureInfo result;
			try
			{
				result = new CultureInfo(parseStr);
			}
			catch
			{
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(CultureInfo)));
			}
			return result;
		}

		public override byte ReadByte()
		{
			var parseStr = ReadString();
			byte result;
			if (!byte.TryParse(parseStr, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(int)));
			return result;
		}

		public override DateTime ReadDateTime()
		{
			var parseStr = ReadString();
			DateTime result;
			// The writer stores DateTime in the round-trip "o" format, which this
			// invariant-culture parse reads back.
			if (!DateTime.TryParse(parseStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
				throw new Exception(string.Format(Strings.InvalidString, parseStr, typeof(DateTime)));
			return result;
		}

		public override bool ReadProp()
		{
			// An object with no properties (an unknown object read by its handler) has no position.
			if (_currentPos.IsEmpty)
				return false;
			// A Pos marked First is the pending first property: the first call keeps its node and
			// only clears the flag, and later calls move to the next element sibling. For children
			// <A/><B/> starting at Pos(A, true), calls return A, then B, then false with the
			// cursor left empty.
			if (_currentPos.First)
			{
				_currentPos = new Pos(_currentPos.Node, first: false);
			}
			else
			{
				var nextSibling = GetNextSibling(_currentPos.Node);
				if (nextSibling == null)
				{
					_currentPos = Pos.Empty;
					return false;
				}
				_currentPos = new Pos(nextSibling, false);
			}

			m_PropName = _currentPos.Node.TagName;
			return true;
		}

		public override object ReadObject(object v, Type type, string fallbackTypeName)
		{
			// The null attribute is checked before sys or type, so a null element needs no other
			// attributes.
			var isNullAttrValue = GetAttr(c_NullAttrName);
			if (isNullAttrValue == c_True)
				return null;

			try
			{
				var sys = GetAttr(c_SysAttrName);
				if (string.IsNullOrEmpty(sys))
					return ReadSerializable((IC1Serializable)v, type, fallbackTypeName);

				switch (sys)
				{
					case c_sysEnum:
						return ReadEnum();

					case c_sysString:
						return ReadString();

					case c_sysInteger:
						return ReadInt();

					case c_sysColor:
						return ReadColor();

					case c_sysDouble:
						return ReadDouble();

					case c_sysFloat:
						return ReadFloat();

					case c_sysDateTime:
						return ReadDateTime();

					case c_sysBoolean:
						return ReadBool();

					case c_sysPoint:
						return ReadPoint();

					default:
						throw new Exception(string.Format(Strings.Serializer.UnknownType, sys));
				}
			}
			catch (Exception ex)
			{
				// Any failure is rethrown with the node path and the inner message; a failure in a
				// nested object is wrapped again at each enclosing ReadObject level, each adding
				// its own path.
				throw new Exception(string.Format(Strings.Serializer.ReadObjectError, FullCurrentNodeName, ex.Message));
			}
		}

		public override IList ReadCollection(IList v, Type type)
		{
			return ReadCollection(v, type, null);
		}

		public override IList ReadCollection(IList v, Type type, ReadUnknownObjectDelegate readUnknownObjectHandler)
		{
			var isNullAttrValue = GetAttr(c_NullAttrName);
			if (isNullAttrValue == c_True)
				return null;

			if (v == null)
			{
				if (type == null)
					type = ReadTypeAttr(null);

				v = Serializer.CreateObject(type) as IList;
				if (v == null)
					throw new Exception(string.Format(Strings.Serializer.IListNotSupported, type.FullName));
			}

			ReadRef(v);

			var firstChildNode = GetFirstChild(_currentPos.Node);
			if (firstChildNode != null)
			{
				// NOTE: we must preserve and restore position, because reading item changes position
				var savedPos = _currentPos;
				try
				{
					var sc = v as IC1SerializableCollection;

					_currentPos = new Pos(firstChildNode, true);

					while (ReadProp())
					{
						var tagName = _currentPos.Node.TagName;
						string unknownTypeName;
						// The tag name is the fallback type, so an item element without a type
						// attribute is resolved by its element name; items whose type cannot be
						// resolved go to the handler when one is given, otherwise ReadObject
						// throws.
						var item = readUnknownObjectHandler != null && IsUnknownType(tagName, out unknownTypeName)
							? ReadUnknownObject(readUnknownObjectHandler, unknownTypeName)
							: ReadObject(null, null, tagName);

						// IC1SerializableCollection.Add is preferred over IList.Add when the list
						// implements it.
						if (sc != null)
						{
							sc.Add(item);
						}
						else
						{
							v.Add(item);
						}
					}
				}
				finally
				{
					_currentPos = savedPos;
				}
			}

			return v;
		}

		/// <summary>
		/// Whether the current element is an object (no system type) whose type (its type attribute, else the
		/// fallback name) names no type the serializer resolves.
		/// </summary>
		private bool IsUnknownType(string fallbackTypeName, out string typeName)
		{
			typeName = GetAttr(c_TypeAttrName);
			if (string.IsNullOrEmpty(typeName))
				typeName = fallbackTypeName;
			// True only for an element that has no sys attribute, is not marked null, and has a
			// non-empty type name that the serializer fails to resolve.
			return string.IsNullOrEmpty(GetAttr(c_SysAttrName)) && GetAttr(c_NullAttrName) != c_True
				&& !string.IsNullOrEmpty(typeName) && Serializer.ResolveType(typeName) == null;
		}

		/// <summary>
		/// Hands the current element to the handler, positioned on its first property (or on none), and gives
		/// back what the handler made of it.
		/// </summary>
		private object ReadUnknownObject(ReadUnknownObjectDelegate handler, string typeName)
		{
			var savedPos = _currentPos;
			try
			{
				var firstChildNode = GetFirstChild(_currentPos.Node);
				// With no element children the cursor is left empty, so the handler's first
				// ReadProp returns false at once.
				_currentPos = firstChildNode != null ? new Pos(firstChildNode, true) : Pos.Empty;
				return handler(this, typeName);
			}
			finally
			{
				_currentPos = savedPos;
			}
		}

		public override IDictionary ReadDictionary(IDictionary v, Type type)
		{
			if (GetAttr(c_NullAttrName) == c_True)
				return null;
			if (v == null)
			{
				v = Serializer.CreateObject(type) as IDictionary;
				if (v == null)
					throw new Exception(string.Format(Strings.Serializer.IListNotSupported, type.FullName));
			}
			var firstChildNode = GetFirstChild(_currentPos.Node);
			if (firstChildNode == null)
				return v;
			var savedPos = _currentPos;
			try
			{
				// Each "Item" element holds the entry's "Key" and "Value" objects.
				_currentPos = new Pos(firstChildNode, true);
				while (ReadProp())
				{
					// Children other than the Item element are skipped.
					if (PropName != c_DictionaryItem)
						continue;
					var itemPos = _currentPos;
					object key = null, value = null;
					var firstEntryNode = GetFirstChild(_currentPos.Node);
					if (firstEntryNode != null)
					{
						_currentPos = new Pos(firstEntryNode, true);
						while (ReadProp())
						{
							// If an item repeats Key or Value, the later one wins.
							if (PropName == c_DictionaryKey)
								key = ReadObject(null, null, null);
							else if (PropName == c_DictionaryValue)
								value = ReadObject(null, null, null);
						}
					}
					// The cursor goes back to the Item element so the outer ReadProp moves on to
					// its next sibling.
					_currentPos = itemPos;
					// An entry with no key, or a null key, is dropped, while a null value is
					// stored.
					if (key != null)
						v[key] = value;
				}
			}
			finally
			{
				_currentPos = savedPos;
			}
			return v;
		}

		/// <summary>
		/// Path to the current node being read usefull for error messages
		/// </summary>
		public string FullCurrentNodeName
		{
			get
			{
				if (_currentPos.Node == null)
					return string.Empty;
				var sb = new StringBuilder(_currentPos.Node.TagName);
				// Ancestor tag names are prepended up to the first non-element ancestor (the
				// document node), giving a root-first path such as "Root/Pages/Page".
				for (var n = _currentPos.Node.ParentNode; n != null; n = n.ParentNode)
				{
					var element = n as XmlElement;
					if (element == null)
						break;
					sb.Insert(0, '/');
					sb.Insert(0, element.TagName);
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Xml node is being read
		/// </summary>
		public XmlElement CurrentXmlElement
		{
			get { return _currentPos.Node; }
		}

		private struct Pos
		{
			/// <summary>
			/// An empty position has no node; ReadProp returns false on it and FullCurrentNodeName
			/// returns an empty string.
			/// </summary>
			public static readonly Pos Empty = new Pos(null, false);
			private XmlElement _node;
			private bool _first;

			public Pos(XmlElement node, bool first)
			{
				_node = node;
				_first = first;
			}

			public XmlElement Node { get { return _node; } }
			public bool First { get { return _first; } }
			public bool IsEmpty { get { return _node == null; } }
		}
	}
}
