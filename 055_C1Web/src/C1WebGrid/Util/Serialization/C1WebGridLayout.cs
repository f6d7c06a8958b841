/*
 * Writes an object's layout to XML by reflection and reads it back into an existing object. Saving
 * walks public properties depth first: objects with properties become nested elements, collections
 * become one element per item named by its encoded type, and other values are written as
 * invariant-culture strings through their TypeConverter. Loading matches child elements to
 * properties by name and updates nested objects and lists in place. It skips any subtree whose
 * LayoutAttribute flags, or style-table flags for the root's properties, share no bit with the
 * requested flags. The root object's type and the save depth are kept in fields for the call in
 * progress.
 */
using System;
using System.Reflection;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Collections;

namespace C1.Web.C1WebGrid.Util.Serialization
{
	/// <summary>
	/// Attribute that specifies what properties a layout retrieves or sets up.
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
	public class LayoutAttribute : Attribute
	{
		#region ** fields
			private LayoutTypeFlags	_layoutType = LayoutTypeFlags.All;
		#endregion

		#region ** ctors
		internal LayoutAttribute()
		{
		}

		public LayoutAttribute(LayoutTypeFlags layoutTypes)
		{
			_layoutType = layoutTypes;
		}
		#endregion

		#region ** object model
		public LayoutTypeFlags LayoutType
		{
			get { return _layoutType; }
		}
		#endregion
	}

	/// <summary>
	/// Saves and loads the layout of an object as XML.
	/// </summary>
	internal class LayoutSerializer
	{
		#region ** fields
		/// <summary>
		/// This is the nesting depth of the save in progress: -1 outside a save, 0 while the root
		/// object's properties are walked, and one more per nested object. IsLayoutProperty applies
		/// its stricter rules only at depth 0.
		/// </summary>
		int	 _level = -1;

		Type _baseType;
		private struct PropertyEntry
		{
			public string 			Name;
			public LayoutTypeFlags	LayoutTypes;
			public PropertyEntry(string name, LayoutTypeFlags layoutTypes)
			{
				Name = name;
				LayoutTypes = layoutTypes;
			}
		}

		/// <summary>
		/// These flags are used both to list properties when saving and to find them by element
		/// name when loading. Without IgnoreCase, names must match exactly, and static public
		/// properties are included.
		/// </summary>
		BindingFlags			_flags		= BindingFlags.Public 
			| BindingFlags.Static 
			| BindingFlags.Instance;

		/// <summary>
		/// Fallback flags for common style property names that carry no LayoutAttribute: Height and
		/// Width count as Sizes, and the rest as Appearance.
		/// </summary>
		private static Hashtable CreateStylesLayoutPropertiesList()
		{
			Hashtable attrHash = new Hashtable();
			attrHash.Add("BorderStyle", LayoutTypeFlags.Appearance);
			attrHash.Add("BackColor", LayoutTypeFlags.Appearance);
			attrHash.Add("BorderColor", LayoutTypeFlags.Appearance);
			attrHash.Add("BorderWidth", LayoutTypeFlags.Appearance);
			attrHash.Add("Font", LayoutTypeFlags.Appearance);
			attrHash.Add("ForeColor", LayoutTypeFlags.Appearance);
			attrHash.Add("Height", LayoutTypeFlags.Sizes);
			attrHash.Add("Width", LayoutTypeFlags.Sizes);
			attrHash.Add("CssClass", LayoutTypeFlags.Appearance);

			return attrHash;
		}

		private Hashtable _defaultStylesLayoutPropertiesList = CreateStylesLayoutPropertiesList();
		#endregion

		#region ** constructor
		public LayoutSerializer()
		{
		}

		#region ** save
		public void SaveToFile(string fileName, object obj)
		{
			if (fileName != null && fileName.Length > 0)
			{
				FileStream output = null;
				try
				{
					output = new FileStream(fileName, FileMode.Create);
					SaveToStream(output, obj);
				}
				finally
				{
					if (output != null)
						output.Close();
				}
			}
		}

		public void SaveToStream(Stream streamTo, object obj)
		{
			if (obj != null)
			{
				XmlTextWriter writer = new XmlTextWriter(streamTo, null);
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement(obj.GetType().ToString());
				_baseType = obj.GetType();

				SaveLayoutObject(writer, obj);

				writer.WriteEndElement();

				writer.WriteEndDocument();
				// The writer is flushed but not closed, so the caller's stream stays open.
				writer.Flush();
			}
		}
		#endregion

		#region ** read
		public void LoadFromFile(string fileName, object obj, LayoutTypeFlags flag)
		{
			XmlTextReader reader = null;
			try
			{
				reader = new XmlTextReader(fileName);
				ReadLayout(reader, obj, flag);
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}
		}

		public void LoadFromStream(Stream streamFrom, object obj, LayoutTypeFlags flag)
		{
			XmlTextReader reader = new XmlTextReader(streamFrom);
			ReadLayout(reader, obj, flag);
		}

		private void ReadLayout(XmlTextReader reader, object obj, LayoutTypeFlags flag)
		{
			reader.XmlResolver = null;
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
			_baseType = obj.GetType();

			// obj is passed as the object to fill, so its properties are set in place and the
			// returned value is not needed.
			CreateLayoutObject(reader, obj, obj.GetType(), flag);		
		}
		#endregion
		#endregion

		#region ** serialization routines
		private bool GetAttibuteLayoutAttr(object[] attributes, out LayoutTypeFlags flags)
		{
			flags = LayoutTypeFlags.None;
			if (attributes != null && attributes.Length > 0)
			{
				LayoutAttribute sa = attributes[0] as LayoutAttribute;
				if (sa != null)
				{
					flags = sa.LayoutType;	
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A type without LayoutAttribute is treated as a layout type; a type with one qualifies
		/// only when its flags are not None.
		/// </summary>
		private bool IsStyleType(Type type)
		{
			object[] attributes	= type.GetCustomAttributes(typeof(LayoutAttribute), false);

			bool result				= false;
			LayoutTypeFlags flags	= LayoutTypeFlags.None;

			result = GetAttibuteLayoutAttr(attributes, out flags); 

			if (result)
				return flags != LayoutTypeFlags.None;

			return true;
		}

		private bool GetPropertyLayoutAttr(string propName, out LayoutTypeFlags flags)
		{
			flags = LayoutTypeFlags.None;
			if (_defaultStylesLayoutPropertiesList != null 
				&& _defaultStylesLayoutPropertiesList[propName] != null)
			{
				flags = (LayoutTypeFlags)_defaultStylesLayoutPropertiesList[propName];
				return true;
			}

			return false;
		}

		/// <summary>
		/// At depth 0, a property with LayoutAttribute is saved when its flags are not None. An
		/// unattributed property is saved only if it is declared outside the root's own type and is
		/// listed in the style table. Below the root, every unattributed property qualifies. For
		/// example, an unattributed Width inherited by the root is saved, but one declared on the
		/// root's own type is skipped.
		/// </summary>
		private bool IsLayoutProperty(PropertyInfo prop)
		{
			object[] attributes	= prop.GetCustomAttributes(typeof(LayoutAttribute), false);

			bool result				= false;
			LayoutTypeFlags flags	= LayoutTypeFlags.None;

			result = GetAttibuteLayoutAttr(attributes, out flags); 

			if (_level == 0)
			{
				if (!result)
				{
					if (prop.DeclaringType != _baseType)
					{
						result = GetPropertyLayoutAttr(prop.Name, out flags); 

						if (!result)
							return false;
						return flags != LayoutTypeFlags.None;
					}

					return false;
				}
				return flags != LayoutTypeFlags.None;
			}
			return !result || flags != LayoutTypeFlags.None;;
		}

		private PropertyInfo[] GetParameters(object obj)
		{
			if (obj != null)
			{
				Type	type	= obj.GetType(); 
				return type.GetProperties(_flags);
			}

			return new PropertyInfo[0];
		}

		private bool IsSimpleType(PropertyInfo prop, object propObj)
		{
			return prop.PropertyType.IsPrimitive 
				|| prop.PropertyType.IsValueType 
				|| propObj is ICollection
				|| propObj is string 
				|| propObj.GetType() == System.Type.GetType("System.RuntimeType");
		}

		/// <summary>
		/// Each item whose type qualifies becomes an element named by its full type name, encoded
		/// with XmlConvert so characters such as '+' in nested type names form a valid XML name.
		/// ReadCollectionLayout decodes the name to find the type again. Items of non-layout types
		/// are left out.
		/// </summary>
		private void SaveCollectionObjLayout(XmlTextWriter writer, object obj)
		{
			IEnumerator enumerator		= ((ICollection)obj).GetEnumerator();
			while (enumerator.MoveNext())
			{
				Type type = enumerator.Current.GetType();
				if (IsStyleType(type))
				{
					TypeConverter tpointConverter = TypeDescriptor.GetConverter(type);

					writer.WriteStartElement(XmlConvert.EncodeName(type.FullName));
					if (type.IsSerializable && tpointConverter.CanConvertTo(typeof(string)))
					{
						writer.WriteString(tpointConverter.ConvertToString(
							null, System.Globalization.CultureInfo.InvariantCulture, enumerator.Current));
					}
					else
					{
						SaveLayoutObject(writer, enumerator.Current);
					}

					writer.WriteEndElement();
				}
			}
		}

		private void SaveLayoutObject(XmlTextWriter writer, object obj)
		{
			_level++;
			PropertyInfo[] pis = GetParameters(obj);
			foreach(PropertyInfo prop in pis)
			{
				if (IsLayoutProperty(prop))
				{
					if (IsStyleType(prop.PropertyType) && prop.CanRead)
					{
						object propObj = prop.GetValue(obj, null);
						if (propObj != null)
						{
							// A property whose value equals the object itself stops the loop, so
							// no later property of this object is written either; this keeps a
							// self-reference from recursing without end.
							if (propObj.Equals(obj))
								break;
							if (!IsSimpleType(prop, propObj) && GetParameters(propObj).Length > 0)
							{
								writer.WriteStartElement(prop.Name);					  
								SaveLayoutObject(writer, propObj); 
								writer.WriteEndElement();
							}
							else if (propObj is ICollection)
							{
								writer.WriteStartElement(prop.Name);
								SaveCollectionObjLayout(writer, propObj);
								writer.WriteEndElement();
							}
							else
							{
                                TypeConverter tpointConverter = TypeDescriptor.GetConverter(propObj.GetType());
								// Leaf values are written only when they convert to string and the
								// property has a setter, because loading sets them back through
								// that setter.
								if (tpointConverter.CanConvertTo(typeof(string)) && prop.CanWrite)
								{
									writer.WriteStartElement(prop.Name);
									writer.WriteString(tpointConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, propObj));
									writer.WriteEndElement();
								}
							}
						}	   
					}
				}
			}
			_level--;
		}

		/// <summary>
		/// Reads the element at the reader into holdObject, or into a new holdType instance, and
		/// returns it. Arrays are rebuilt as new arrays, and lists are cleared and refilled in
		/// place. An empty element or text content is converted from a string, and child elements
		/// set properties by name.
		/// </summary>
		private object CreateLayoutObject(XmlTextReader reader, object holdObject, Type holdType, LayoutTypeFlags type)
		{
			if (holdType == null)
				return null;

			if (holdType.IsArray)
			{
				ArrayList TempLayout = new ArrayList();
				ReadCollectionLayout(reader, TempLayout, type);
				return TempLayout.ToArray(holdType.GetElementType());
			}
			
			if (holdType.GetInterface("IList") != null)
			{
				if (holdObject == null)
					holdObject = Activator.CreateInstance(holdType);

				ReadCollectionLayout(reader, (IList)holdObject, type);

				return holdObject;
			}

			if (reader.NodeType == XmlNodeType.Element)
				reader.MoveToElement(); // Moves the reader back to the element node.

			// An empty element such as <Width/> is converted from an empty string; without a
			// string converter the result is null, and the caller then leaves the property
			// unchanged.
			if (reader.IsEmptyElement)
				return ReadPrimitiveType(reader, holdType);

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
					{
						if (holdObject == null)
							holdObject = Activator.CreateInstance(holdType);

						PropertyInfo prop	= holdType.GetProperty(reader.LocalName, _flags);

						if (prop != null && IsNeedDeserialization(prop, type) && IsNeedDeserialization(prop.PropertyType, type))
						{
							object propObj = prop.GetValue(holdObject, null);
								
							// The current value is passed in so nested objects and lists are
							// updated in place; the result is written back only through a setter
							// and only when it is non-null.
							object obj = CreateLayoutObject(reader, propObj, prop.PropertyType, type);

							if (prop.CanWrite && obj != null)
								prop.SetValue(holdObject, obj, null); 
						}
						else if (!reader.IsEmptyElement)
						{
							// Skips an unwanted subtree by counting depth. For
							// <Foo><A>1</A><B/></Foo>, depth starts at 1. <A> raises it to 2 and
							// </A> lowers it to 1. The empty <B/> leaves it unchanged, and </Foo>
							// brings it to 0, leaving the reader on Foo's end tag.
							int depth = 1;
							while (depth > 0 && reader.Read())
							{
								switch (reader.NodeType)
								{
									case XmlNodeType.Element:
										if (!reader.IsEmptyElement) 
											depth++;
										break;
									case XmlNodeType.EndElement:
										depth--;
										break;
								}
							}
						}

						break;
					}
					case XmlNodeType.Text:
					{
						return ReadPrimitiveType(reader, holdType);
					}

					case XmlNodeType.EndElement:
					{
						return holdObject;
					}

					case XmlNodeType.Attribute:
						break;
				}
			}

			return holdObject;
		}

		/// <summary>
		/// A property with LayoutAttribute passes only when its flags share a bit with the
		/// requested flags. Without one, a property looked up on the root's type is checked against
		/// the style table, and names missing from the table pass. Properties of other types pass.
		/// Because ReflectedType is the lookup type, the table here also covers the root's own
		/// declared properties, unlike saving.
		/// </summary>
		private bool IsNeedDeserialization(PropertyInfo prop, LayoutTypeFlags type)
		{
			LayoutTypeFlags flags;
			bool result = GetAttibuteLayoutAttr(prop.GetCustomAttributes(typeof(LayoutAttribute), false), out flags); 
			if (!result)
			{
				if (prop.ReflectedType == _baseType)
				{
					result = GetPropertyLayoutAttr(prop.Name, out flags); 

					if (!result)
						return true;
					return (type & flags) != 0 && flags != LayoutTypeFlags.None;
				}
				return true;
			}
			return (type & flags) != 0 && flags != LayoutTypeFlags.None;
		}

		private bool IsNeedDeserialization(Type propType, LayoutTypeFlags type)
		{
			LayoutTypeFlags flags;
			bool result = GetAttibuteLayoutAttr(propType.GetCustomAttributes(typeof(LayoutAttribute), false), out flags); 
			if (!result)
				return true;
			return (type & flags) != 0 && flags != LayoutTypeFlags.None;
		}

		private object ReadPrimitiveType(XmlTextReader reader, Type type)
		{
			object result = null;

			TypeConverter tpointConverter = TypeDescriptor.GetConverter(type);
			if (tpointConverter != null && tpointConverter.CanConvertFrom(typeof(string)))
			{
				string val			= reader.IsEmptyElement ? String.Empty : reader.Value;

				result = tpointConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, val);
			}

			// After text, the reader is moved onto the leaf's end tag, so the caller's next Read
			// steps past it instead of returning early there.
			if (reader.NodeType == XmlNodeType.Text)
			{
				while (reader.Read() 
					&& reader.NodeType != XmlNodeType.EndElement) 
				{
				};
			}
			return result;
		}

		private void ReadCollectionLayout(XmlTextReader reader, IList type, LayoutTypeFlags flag)
		{
			// The list is cleared first, so loaded items replace existing ones even when the
			// element is empty.
			type.Clear();
			bool isempty = reader.IsEmptyElement;
			if (isempty || reader.NodeType != XmlNodeType.Element)
				return;

			reader.MoveToElement();

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
					{
						string elementName = XmlConvert.DecodeName(reader.LocalName);
						// Type.GetType finds a name without an assembly only in the calling
						// assembly and mscorlib, so each loaded assembly is searched next; unknown
						// names fall back to object.
						Type elementType = Type.GetType(elementName);
						if (elementType == null)
						{
							foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
							{
								elementType = asm.GetType(elementName);
								if (elementType != null)
									break;
							}
						}
						if (elementType == null)
							elementType = typeof(object);

						type.Add(CreateLayoutObject(reader, null, elementType, flag)); 
						break;
					}
					case XmlNodeType.EndElement:
					{
						return;
					}
				}
			}
		}
		#endregion
	}
}
