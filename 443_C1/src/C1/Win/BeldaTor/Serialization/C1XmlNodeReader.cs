namespace C1.Win.BeldaTor.Serialization
{
	using System;

	/// <summary>
	/// <see cref="C1XmlNodeReader"/> class contains functionality for reading data from an XML node.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1XmlNodeReader : C1ReaderBase
	{
		private XmlNodeWrapperBase _xmlNode;
		private Pos _currentPos;

		public C1XmlNodeReader(C1Serializer serializer, XmlNodeWrapperBase xmlNode)
			: base(serializer)
		{
			_xmlNode = xmlNode;
		}

		private Type ReadTypeAttr(string fallbackTypeName)
		{
			string typeName = GetAttr(c_TypeAttrName);

			if (string.IsNullOrEmpty(typeName))
			{
				typeName = fallbackTypeName;
			}

			if (string.IsNullOrEmpty(typeName))
			{
				throw new Exception(
					string.Format(DevStrings.TypeNameNotSpecified, FullCurrentNodeName));
			}

			Type t = Serializer.ResolveType(typeName);

			if (t == null)
			{
				throw new Exception(
					string.Format(DevStrings.CanNotResolveType, typeName, FullCurrentNodeName));
			}

			return t;
		}

		private string GetAttr(string attrName)
		{
			return _currentPos.Node.GetAttr(attrName);
		}

		private void ReadRef(object o)
		{
			string refStr = GetAttr(c_RefAttrName);

			// A missing or non-numeric ref attribute is ignored silently, so the object is simply
			// not registered for shared references.
			if (string.IsNullOrEmpty(refStr))
			{
				return;
			}

			int refId;

			if (!int.TryParse(refStr, out refId))
			{
				return;
			}

			Serializer.AddRef(refId, o);
		}

		/// <summary>
		/// With v null, the type comes from the type attribute, then the fallback name; if neither
		/// resolves and a readUnknownObject delegate is given, v stays null and the delegate is
		/// used instead of throwing.
		/// </summary>
		private object ReadObject(object v, string fallbackTypeName, ReadUnknownObjectDelegate readUnknownObject)
		{
			string typeName = null;

			if (v == null)
			{
				Type t = null;

				typeName = GetAttr(c_TypeAttrName);

				if (string.IsNullOrEmpty(typeName))
				{
					typeName = fallbackTypeName;
				}

				if (string.IsNullOrEmpty(typeName))
				{
					if (readUnknownObject == null)
					{
						throw new Exception(
							string.Format(DevStrings.TypeNameNotSpecified, FullCurrentNodeName));
					}
				}
				else
				{
					t = Serializer.ResolveType(typeName);

					if (t == null)
					{
						if (readUnknownObject == null)
						{
							throw new Exception(
								string.Format(DevStrings.CanNotResolveType, typeName, FullCurrentNodeName));
						}
					}
					else
					{
						v = Serializer.CreateObject(t);

						if (v == null || !(v is IC1Serializable))
						{
							throw new Exception(
								string.Format(DevStrings.IC1SerializableNotSupported, t.FullName));
						}
					}
				}
			}

			// The reference is registered before the children are read, so a child that refers
			// back to this object can find it; in the unknown-object path v may still be null
			// here.
			ReadRef(v);

			// An element with no child nodes yields the created object unread; in the
			// unknown-object path it yields null and the delegate is never called.
			XmlNodeWrapperBase firstChild = _currentPos.Node.GetFirstChild();

			if (firstChild != null)
			{
				Pos savedPos = _currentPos;

				try
				{
					// First is true, so the first ReadProp call stays on this child rather than
					// moving to its next sibling.
					_currentPos = new Pos(firstChild, true);

					if (v == null)
					{
						v = readUnknownObject(this, typeName);
					}
					else
					{
						((IC1Serializable)v).Deserialize(this);
					}
				}
				finally
				{
					// The position is restored even if reading throws, so the caller continues
					// from the parent node.
					_currentPos = savedPos;
				}
			}

			return v;
		}

		private object ReadEnum()
		{
			Type enumType = ReadTypeAttr(null);

			if (!enumType.IsEnum)
			{
				throw new Exception(
					string.Format(DevStrings.ExpectedEnumerationType, enumType.FullName));
			}

			try
			{
				return Enum.Parse(enumType, _currentPos.Node.GetInnerText());
			}
			catch
			{
				throw new Exception(
					string.Format(DevStrings.InvalidString, _currentPos.Node.GetInnerText(), enumType.FullName));
			}
		}

		private bool GetNullAttr()
		{
			return (GetAttr(c_NullAttrName) == c_True);
		}

		internal override void ReadRootObject()
		{
			// The root is read as if it were a property node, so its type and ref attributes come
			// from the root element itself.
			_currentPos = new Pos(_xmlNode, true);

			// A root object supplied beforehand is filled in place and its type attribute is
			// ignored.
			if (Serializer.RootObject == null)
			{
				Type rootType = ReadTypeAttr(null);

				Serializer.RootObject = (IC1Serializable)Serializer.CreateObject(rootType);
			}

			ReadRef(Serializer.RootObject);

			XmlNodeWrapperBase child = _xmlNode.GetFirstChild();

			if (child == null)
			{
				return;
			}

			_currentPos = new Pos(child, true);
			Serializer.RootObject.Deserialize(this);
		}

		/// <summary>
		/// Reads a string value.
		/// </summary>
		/// <returns>A string value.</returns>
		public override string ReadString()
		{
			return _currentPos.Node.GetInnerText();
		}

		/// <summary>
		/// Reads an array of bytes.
		/// </summary>
		/// <returns>An array of bytes.</returns>
		public override byte[] ReadBytes()
		{
			return Convert.FromBase64String(ReadString());
		}

		/// <summary>
		/// Reads an image.
		/// </summary>
		/// <returns>An image.</returns>
		public override System.Drawing.Image ReadImage()
		{
			// The memory stream is not disposed here, since Image.FromStream needs the stream to
			// stay open for the image's lifetime.
			return System.Drawing.Image.FromStream(new System.IO.MemoryStream(Convert.FromBase64String(ReadString())));
		}

		/// <summary>
		/// Reads an integer value.
		/// </summary>
		/// <returns>An integer value.</returns>
		public override int ReadInt()
		{
			string s = ReadString();
			int v;

			// NumberStyles.Any with the invariant culture accepts thousands separators, currency
			// symbols and parentheses, and never depends on the current culture.
			if (!int.TryParse(s,
				System.Globalization.NumberStyles.Any,
				System.Globalization.CultureInfo.InvariantCulture, out v))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(int)));
			}

			return v;
		}

		/// <summary>
		/// Reads a character.
		/// </summary>
		/// <returns>A character.</returns>
		public override char ReadChar()
		{
			string s = ReadString();

			if (string.IsNullOrEmpty(s))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(char)));
			}

			// Only the first character is used; any further text in the node is ignored.
			return s[0];
		}

		/// <summary>
		/// Reads a long value.
		/// </summary>
		/// <returns>A long value.</returns>
		public override long ReadLong()
		{
			string s = ReadString();
			long v;

			if (!long.TryParse(s,
				System.Globalization.NumberStyles.Any,
				System.Globalization.CultureInfo.InvariantCulture, out v))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(long)));
			}

			return v;
		}

		/// <summary>
		/// Reads an enumeration value.
		/// </summary>
		/// <typeparam name="T">The enumeration type.</typeparam>
		/// <returns>An enumeration value.</returns>
		public override T ReadEnum<T>()
		{
			string s = ReadString();
			T v;

			// Unlike the typed ReadEnum, this parse is case-sensitive and accepts numeric strings,
			// including values not defined in T.
			if (!Enum.TryParse<T>(s, out v))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(T)));
			}

			return v;
		}

		/// <summary>
		/// Reads a nullable enumeration value.
		/// </summary>
		/// <typeparam name="T">The enumeration type.</typeparam>
		/// <returns>A nullable enumeration value.</returns>
		public override T? ReadNullableEnum<T>()
		{
			if (GetNullAttr())
			{
				return null;
			}

			return ReadEnum<T>();
		}

		/// <summary>
		/// Reads a boolean value.
		/// </summary>
		/// <returns>A boolean value.</returns>
		public override bool ReadBool()
		{
			string s = ReadString();

			// Comparison ignores case, so values such as TRUE are accepted, matching the strings
			// WriteBool produces.
			if (string.Compare(s, c_True, StringComparison.CurrentCultureIgnoreCase) == 0)
			{
				return true;
			}

			if (string.Compare(s, c_False, StringComparison.CurrentCultureIgnoreCase) == 0)
			{
				return false;
			}

			throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(bool)));
		}

		/// <summary>
		/// Reads a nullable boolean value.
		/// </summary>
		/// <returns>A nullable boolean value.</returns>
		public override bool? ReadNullableBool()
		{
			if (GetNullAttr())
			{
				return null;
			}

			return ReadBool();
		}

		/// <summary>
		/// Reads a double-precision value.
		/// </summary>
		/// <returns>A double-precision value.</returns>
		public override double ReadDouble()
		{
			string s = ReadString();
			double v;

			if (!double.TryParse(s,
				System.Globalization.NumberStyles.Any,
				System.Globalization.CultureInfo.InvariantCulture, out v))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(double)));
			}

			return v;
		}

		/// <summary>
		/// Reads a nullable double-precision value.
		/// </summary>
		/// <returns>A nullable double-precision value.</returns>
		public override double? ReadNullableDouble()
		{
			if (GetNullAttr())
			{
				return null;
			}

			return ReadDouble();
		}

		/// <summary>
		/// Reads a single-precision value.
		/// </summary>
		/// <returns>A single-precision value.</returns>
		public override float ReadFloat()
		{
			string s = ReadString();
			float v;

			if (!float.TryParse(s,
				System.Globalization.NumberStyles.Any,
				System.Globalization.CultureInfo.InvariantCulture, out v))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(float)));
			}

			return v;
		}

		/// <summary>
		/// Reads a nullable color value.
		/// </summary>
		/// <returns>A nullable color value.</returns>
		public override System.Drawing.Color? ReadNullableColor()
		{
			if (GetNullAttr())
			{
				return null;
			}

			return ReadColor();
		}

		/// <summary>
		/// Reads a color value.
		/// </summary>
		/// <returns>A color value.</returns>
		public override System.Drawing.Color ReadColor()
		{
			string s = ReadString();
			System.Drawing.Color v;

			if (!C1.Win.Interop.C1Colors.TryColorFromString(s, out v))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(System.Drawing.Color)));
			}

			return v;
		}

		/// <summary>
		/// Reads a CultureInfo value.
		/// </summary>
		/// <returns>A CultureInfo value.</returns>
		public override System.Globalization.CultureInfo ReadCultureInfo()
		{
			string s = ReadString();

			try
			{
				return new System.Globalization.CultureInfo(s);
			}
			catch
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(System.Globalization.CultureInfo)));
			}
		}

		/// <summary>
		/// Reads a byte value.
		/// </summary>
		/// <returns>A byte value.</returns>
		public override byte ReadByte()
		{
			string s = ReadString();
			byte v;

			if (!byte.TryParse(s,
				System.Globalization.NumberStyles.Any,
				System.Globalization.CultureInfo.InvariantCulture, out v))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(byte)));
			}

			return v;
		}

		/// <summary>
		/// Reads a DateTime value.
		/// </summary>
		/// <returns>A DateTime value.</returns>
		public override DateTime ReadDateTime()
		{
			string s = ReadString();
			DateTime v;

			if (!DateTime.TryParse(s,
				System.Globalization.CultureInfo.InvariantCulture,
				System.Globalization.DateTimeStyles.None, out v))
			{
				throw new Exception(string.Format(
					DevStrings.InvalidString, s, typeof(DateTime)));
			}

			return v;
		}

		/// <summary>
		/// Starts reading a serialized expression.
		/// </summary>
		/// <returns>False if there are not more expressions, otherwise true.</returns>
		public override bool ReadProp()
		{
			// A position marked First means the node itself has not been consumed yet; every later
			// call moves to the next sibling.
			if (_currentPos.First)
			{
				_currentPos = new Pos(_currentPos.Node, false);
			}
			else
			{
				XmlNodeWrapperBase nextSibling = _currentPos.Node.GetNextSibling();

				if (nextSibling == null)
				{
					// Once past the last sibling the position is empty, so FullCurrentNodeName
					// returns an empty string until the caller restores it.
					_currentPos = Pos.Empty;
					return false;
				}

				_currentPos = new Pos(nextSibling, false);
			}

			m_PropName = _currentPos.Node.GetName();

			return true;
		}

		/// <summary>
		/// Reads a serialized value.
		/// </summary>
		/// <param name="v">The value to initialize, or null.</param>
		/// <param name="type">The intial value type, or null.</param>
		/// <param name="fallbackTypeName">The type name to use if the type is not specified in the serialized object.</param>
		/// <param name="readUnknownObject">The delegate to read an unknown object.</param>
		/// <returns>A serialized value.</returns>
		public override object ReadObject(object v, Type type, string fallbackTypeName, ReadUnknownObjectDelegate readUnknownObject)
		{
			if (GetAttr(c_NullAttrName) == c_True)
			{
				return null;
			}

			try
			{
				string sys = GetAttr(c_SysAttrName);

				if (string.IsNullOrEmpty(sys))
				{
					return ReadObject(v, fallbackTypeName, readUnknownObject);
				}

				switch (sys)
				{
					case c_sysEnum:
						return ReadEnum();

					case c_sysString:
						return ReadString();

					case c_sysInteger:
						return ReadInt();

					case c_sysImage:
						return ReadImage();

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

					case c_sysBytes:
						return ReadBytes();
				}

				// Reached only when the sys attribute is present but matches none of the known
				// kinds; an empty sys attribute takes the object path above instead.
				throw new Exception(string.Format(DevStrings.UnknownType, sys));
			}
			catch (Exception e)
			{
				throw new Exception(string.Format(DevStrings.ReadObjectError, FullCurrentNodeName, e.Message));
			}
		}

		/// <summary>
		/// Reads a serialized collection.
		/// </summary>
		/// <param name="v">The collection to initialize, or null.</param>
		/// <param name="type">The intial collection type, or null.</param>
		/// <param name="readUnknownObjectHandler">The delegate to read an unknown item.</param>
		/// <returns>A serialized collection.</returns>
		public override System.Collections.IList ReadCollection(System.Collections.IList v, Type type = null, ReadUnknownObjectDelegate readUnknownObjectHandler = null)
		{
			if (GetAttr(c_NullAttrName) == c_True)
			{
				return null;
			}

			if (v == null)
			{
				if (type == null)
				{
					type = ReadTypeAttr(null);
				}

				v = Serializer.CreateObject(type) as System.Collections.IList;

				if (v == null)
				{
					throw new Exception(string.Format(
						DevStrings.IListNotSupported, type.FullName));
				}
			}

			ReadRef(v);

			XmlNodeWrapperBase child = _currentPos.Node.GetFirstChild();

			if (child != null)
			{
				Pos savedPos = _currentPos;

				try
				{
					IC1SerializableCollection sc = v as IC1SerializableCollection;

					_currentPos = new Pos(child, true);

					while (ReadProp())
					{
						string propName = _currentPos.Node.GetName();
						// The element name of each item is passed as the fallback type name, so an
						// item node may be named after its type and skip the type attribute.
						object item = ReadObject(null, null, propName, readUnknownObjectHandler);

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
		/// Reads a serialized dictionary.
		/// </summary>
		/// <param name="v">The dictionary to initialize, or null.</param>
		/// <param name="type">The intial dictionary type, or null.</param>
		/// <param name="readUnknownObjectHandler">The delegate to read an unknown item.</param>
		/// <returns>A serialized dictionary.</returns>
		public override System.Collections.IDictionary ReadDictionary(System.Collections.IDictionary v, Type type, ReadUnknownObjectDelegate readUnknownItem = null)
		{
			if (GetAttr(c_NullAttrName) == c_True)
			{
				return null;
			}

			if (v == null)
			{
				if (type == null)
				{
					type = ReadTypeAttr(null);
				}

				v = Serializer.CreateObject(type) as System.Collections.IDictionary;

				if (v == null)
				{
					throw new Exception(string.Format(
						DevStrings.IListNotSupported, type.FullName));
				}
			}

			ReadRef(v);

			XmlNodeWrapperBase child = _currentPos.Node.GetFirstChild();

			if (child != null)
			{
				Pos savedPos = _currentPos;

				try
				{
					_currentPos = new Pos(child, true);

					while (ReadProp())
					{
						// Keys and values are stored as alternating sibling nodes, key first; each
						// is read with no fallback type, so both must carry their own type or sys
						// attribute.
						object key = ReadObject(null, null, null, readUnknownItem);

						// A trailing key with no value node after it is dropped without error.
						if (!ReadProp())
						{
							break;
						}

						object value = ReadObject(null, null, null, readUnknownItem);

						v.Add(key, value);
					}
				}
				finally
				{
					_currentPos = savedPos;
				}
			}

			return v;
		}

		public string FullCurrentNodeName
		{
			get
			{
				if (_currentPos.Node == null)
				{
					return string.Empty;
				}

				System.Text.StringBuilder sb = new System.Text.StringBuilder(_currentPos.Node.GetName());

				// Builds a slash-separated path from the root down, e.g. Root/Items/Item, for
				// error messages.
				for (XmlNodeWrapperBase node = _currentPos.Node.GetParent(); node != null; node = node.GetParent())
				{
					sb.Insert(0, '/');
					sb.Insert(0, node.GetName());
				}

				return sb.ToString();
			}
		}

		public XmlNodeWrapperBase CurrentXmlElement
		{
			get
			{
				return _currentPos.Node;
			}
		}

		/// <summary>
		/// A node plus a flag telling whether ReadProp should consume this node itself or advance
		/// past it.
		/// </summary>
		private struct Pos
		{
			private XmlNodeWrapperBase _node;
			private bool _first;

			public Pos(XmlNodeWrapperBase node, bool first)
			{
				_node = node;
				_first = first;
			}

			public XmlNodeWrapperBase Node
			{
				get
				{
					return _node;
				}
			}

			public bool First
			{
				get
				{
					return _first;
				}
			}

			public bool IsEmpty
			{
				get
				{
					return _node == null;
				}
			}

			public static readonly Pos Empty = new Pos(null, false);
		}
	}
}
