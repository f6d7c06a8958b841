using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;
using System.Drawing.Imaging;
using C1.Win.C1List;

namespace C1.Win.C1List.Util.Xml.Serialization
{
    /// <summary>
    /// Xml Serialization class.
    /// </summary>
	public class Serializer
	{
		IOnLongOpInProgressProvider _iOnLongOpInProgressProvider = null;

		/// <summary>
		/// Instance of an object which implements the _iOnLongOpInProgressProvider interface.
		/// This object allows user defined operations that are called peridically during Serialize and Deserialize operations.
		/// This allows for code that can be desired in cases where the Serialize or Deserialize operation takes a long time
		/// such as may occur if there is a very large segment of the Xml involved. 
		/// <br/><br/>
		/// For example, a progress bar or other time consuming statistics may need to be updated
		/// in these cases and for such considerations, the user can create an instance of a class
		/// that implements IOnLongOpInProgressProvider and call it's OnLongOpInProgress method from
		/// within the method, and therefore user code will be called whenever the OnLongOpInProgress
		/// is called.
		/// </summary>
		public IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			get { return _iOnLongOpInProgressProvider; }
			set { _iOnLongOpInProgressProvider = value; }
		}

		bool _serializeDefaultValues = false;

		/// <summary>
		/// Determines whether or not to serialize elements or attributes which have default values.
		/// </summary>
		public bool SerializeDefaultValues
		{
			get { return _serializeDefaultValues; }
			set { _serializeDefaultValues = value; }
		}


#region encode a bitmap to a base 64 encoded string:
		private MemoryStream GetImageBits(Image src, ImageFormat format)
		{
			MemoryStream bits = new MemoryStream();
			try
			{
				src.Save(bits, format);

				if (bits.Length > 0)
					return bits;
				else
					bits.Close();
			}
			catch( Exception )
			{
				bits.Close();
			}
			return null;
		}


		private string EncodeImageToString(Image src)
		{
			if (src == null)
				return null;
			try
			{
				MemoryStream bits = GetImageBits(src, ImageFormat.Png);
				if (bits == null)
					bits = GetImageBits(src, ImageFormat.Png);
				if (bits == null)
					return null;

				int dim = (int)bits.Length;
				if (dim == 0)
					return null;
				byte[] b1 = bits.GetBuffer();
				string strEncoded = Convert.ToBase64String(b1, 0, dim);
				bits.Close();
				return strEncoded;
			}
			catch( Exception )
			{
				return null;
			}
		}
#endregion

#region decode a base 64 encoded string to a bitmap:

		private Image DecodeImageFromString(string str)
		{
			byte[] buffer = Convert.FromBase64String(str);
			MemoryStream bits = new MemoryStream();
			bits.Write(buffer, 0, buffer.Length);
			bits.Flush();
			bits.Seek(0, System.IO.SeekOrigin.Begin);
			Image img = Image.FromStream(bits);
			Image b = new Bitmap(img);
			img.Dispose();
			bits.Close();
			return b;
		}
#endregion

		System.Xml.Formatting _formatting = System.Xml.Formatting.None;
		public System.Xml.Formatting Formatting 
		{
			get { return _formatting; }
			set { _formatting = value; }
		}

		int _indentation = 4;
		public int Indentation
		{
			get { return _indentation; }
			set { _indentation = value; }
		}

		bool _nonPublic = false;

		/// <summary>
		/// Specifies whether to serialize nonPublic fields and properties or not.
		/// By default, the eXmlSerializer serializes only public fields and properties.
		/// Set this property to true to serialize the nonPublic fields and properties also.
		/// </summary>
		public bool NonPublic
		{
			get{ return _nonPublic; }
			set{ _nonPublic = value; }
		}

		/// <summary>
		/// Serializes the object to a given stream.
		/// </summary>
		/// <param name="stream">stream to serialize the object to.</param>
		/// <param name="o">object to serialize.</param> 
		/// <param name="writer">gets the XmlTextWriter instance at the end of serialization.</param> 
		/// <param name ="namespaces">namespaces to be written.</param>
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			this.Serialize(stream, o, null, namespaces, out writer);
		}

		/// <summary>
		/// Serializes the object to a given stream.
		/// </summary>
		/// <param name="stream">stream to serialize the object to.</param>
		/// <param name="o">object to serialize.</param> 
		/// <param name ="namespaces">namespaces to be written.</param>
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces)
		{
			this.Serialize(stream, o, null, namespaces);
		}

		/// <summary>
		/// Serializes the object to a given stream.
		/// </summary>
		/// <param name="writer">textwriter to which to serialize.</param>
		/// <param name="o">object to serialize.</param> 
		/// <param name ="namespaces">namespaces to be written.</param>
		public void Serialize(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces)
		{
			this.Serialize(writer, o, null, namespaces);
		}

		/// <summary>
		/// Serializes the object to a given stream.
		/// </summary>
		/// <param name="stream">stream to serialize the object to.</param>
		/// <param name="o">object to serialize.</param> 
		/// <param name="mi">membertype of the object to serialize.</param>
		/// <param name ="namespaces">namespaces to be written.</param>
		/// <param name="writer">Gets the XML text writer instance.</param>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = this.Formatting;
			writer.Indentation = this.Indentation;

			if (o is ICollection && ((ICollection)o).Count < 1)
				return;

			writer.WriteStartDocument();
			this.Serialize(writer, o, mi, namespaces);
            writer.WriteEndDocument();
			writer.Flush();
		}

        /// <summary>
        /// Serializes the object to a given stream.
        /// </summary>
        /// <param name="stream">stream to serialize the object to.</param>
        /// <param name="o">object to serialize.</param> 
        /// <param name="mi">membertype of the object to serialize.</param>
        /// <param name ="namespaces">namespaces to be written.</param>
        /// <param name="writer">Gets the XML text writer instance.</param>
        /// <param name="filter">Attribute values to serialize</param>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer, Attribute[] filter)
		{
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = this.Formatting;
			writer.Indentation = this.Indentation;

			if (o is ICollection && ((ICollection)o).Count < 1)
				return;

			writer.WriteStartDocument();
			this.Serialize(writer, o, mi, namespaces, filter);
            writer.WriteEndDocument();
			writer.Flush();
		}

		/// <summary>
		/// Serializes the object to a given stream.
		/// </summary>
		/// <param name="stream">stream to serialize the object to.</param>
		/// <param name="o">object to serialize.</param> 
		/// <param name="mi">membertype of the object to serialize.</param>
		/// <param name ="namespaces">namespaces to be written.</param>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer = null;
			this.Serialize(stream, o, mi, namespaces, out writer);
			writer.Close();
		}

		/// <summary>
		/// Serializes the object to a given stream.
		/// </summary>
		/// <param name="writer">Gets the XML text writer instance.</param> 
		/// <param name="o">object to serialize.</param> 
		/// <param name="mi">membertype of the object to serialize.</param>
		/// <param name ="namespaces">namespaces to be written.</param>
		/// <param name ="filter">Serialize specific attributes only</param>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, Attribute[] filter)
		{
			if (o == null)
				return;

			//Root Object must not have any attribute tagged.
			if (mi != null)
			{
				Type classType = o.GetType();
				object[] attrs = mi.GetCustomAttributes(true);
				this.Serialize(writer, o, classType.Name, attrs, null, namespaces, filter);
			}
			else
			{
				writer.WriteStartElement(o.GetType().Name);
				this.WriteNamespaces(writer, namespaces);
				this.SerializeObject(writer, o, filter);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Serializes the object to a given stream.
		/// </summary>
		/// <param name="writer">Gets the XML text writer instance.</param>
		/// <param name="o">object to serialize.</param> 
		/// <param name="mi">membertype of the object to serialize.</param>
		/// <param name ="namespaces">namespaces to be written.</param>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			this.Serialize(writer, o, null, namespaces, null);
		}

		/// <summary>
		/// Serializes the object to a given stream.
		/// </summary>
        /// <param name="o">object to serialize.</param> 
		/// <param name="mi">membertype of the object to serialize.</param>
		/// <param name ="namespaces">namespaces to be written.</param>
		public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string XMLString = "";
			XmlTextWriter writer = null;
			MemoryStream stream = new MemoryStream();
			this.Serialize(stream, o, mi, namespaces, out writer);

			if( stream.Length > 0 )
			{
				stream.Position = 0;
				StreamReader reader = new StreamReader(stream);
				XMLString = reader.ReadToEnd();
				reader.Close();
			}
            writer.Close();
            stream.Close();

			return XMLString;
		}


        /// <summary>
        /// Writes the namespaces corresponding to the prefix.
        /// </summary>
        /// <param name="writer">Gets the XML text writer instance.</param>
        /// <param name="namespaces">The namespaces to write.</param>
		private void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces != null)
			{
				XmlQualifiedName[] names = namespaces.ToArray();
				for (int i = 0; i < names.Length; i++)
				{
					//The name holds the bare prefix; "xmlns" is written as the attribute prefix.
					writer.WriteAttributeString("xmlns", names[i].Name, null, names[i].Namespace);
				}
			}
		}

		private bool getDesignerSerializationVisibility(object[] attrs)
		{
			bool result = true;

			foreach (object o in attrs)
			{
				if (o.GetType().Equals(typeof(System.ComponentModel.DesignerSerializationVisibilityAttribute)))
				{
					result = ((DesignerSerializationVisibilityAttribute)o).Visibility != DesignerSerializationVisibility.Hidden;
					break;
				}
			}

			return result;
		}

        /// <summary>
        ///Writes the entire graph.
        /// </summary>
        /// <param name="writer">Gets the write instance.</param>
        /// <param name="b">object to serialize.</param>.
        /// <param name="filter">Serialize specific attributes only.</param>
		private void SerializeObject(XmlTextWriter writer, object b, Attribute[] filter)
		{
			if (b == null)
				return;
			Type objType = b.GetType();
			FieldInfo[] classFields = objType.GetFields();
			PropertyInfo[] classProperties = (this.NonPublic)? null : objType.GetProperties();

			if (NonPublic)
			{
                //to serialize nonpublic members
                //first retrieve the nonpublic properties
                BindingFlags defaultBindings = BindingFlags.NonPublic |
                    BindingFlags.Instance | BindingFlags.Static;
				PropertyInfo[] allProperties = objType.GetProperties(defaultBindings);
				
                //Retrieve again but this time include the public members.
				defaultBindings = defaultBindings | BindingFlags.Public;
				classProperties = objType.GetProperties(defaultBindings);

				//if there are nonpublic members then perform the following.
				if (allProperties.Length > 0)
				{
					int i = 0;
					int j = 0;
					int z = 0;
					//drop the nonpublic members that carry no DesignerSerializationVisibility attribute.
					for (i = 0; i < classProperties.Length && j < allProperties.Length; i++)
					{
						if (classProperties[i].Equals(allProperties[j]))
						{
							bool serializableProperty = (allProperties[j].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length > 0);
							if (!serializableProperty)
							{
								classProperties[i] = null;
								z++;
							}
							j++;
						}
					}

					//remove all the resulting affected null references
					if (z > 0)
					{
						allProperties = (PropertyInfo[])classProperties.Clone();
						classProperties = new PropertyInfo[allProperties.Length - z];
						i = 0;
						for (j = 0; j < allProperties.Length; j++)
						{
							if (allProperties[j] != null)
							{
								classProperties[i++] = allProperties[j];
							}
						}
					}
				}
			}

			foreach (FieldInfo fi in classFields)
			{
				if (fi.IsStatic)
					continue;

				if (fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length != 0)
				{
					object[] attrs = fi.GetCustomAttributes(true);
					this.Serialize(writer, fi.GetValue(b), fi.Name, attrs, null, filter);
				}
			}

			foreach (PropertyInfo pi in classProperties)
			{
				if ( ! (pi.CanRead && pi.CanWrite) )
					continue;

				if (pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length != 0)
				{
					object[] attrs = pi.GetCustomAttributes(true);

					//skip members hidden from designer serialization.
					if (this.getDesignerSerializationVisibility(attrs))
						this.Serialize(writer, pi.GetValue(b, null), pi.Name, attrs, null, filter);
				}
			}

			IMemberTypeEncoder encoder = b as IMemberTypeEncoder;

			foreach (FieldInfo fi in classFields)
			{
				if (fi.IsStatic)
					continue;

				if (fi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
				{
					object[] attrs = fi.GetCustomAttributes(true);
					this.Serialize(writer, fi.GetValue(b), fi.Name, attrs, encoder, filter);
				}
			}

			foreach (PropertyInfo pi in classProperties)
			{
				if ( ! pi.CanRead )
					continue;

				if( ! pi.CanWrite && (pi.PropertyType.IsArray || pi.PropertyType.GetInterface("ICollection") == null) )
					continue;

				if (pi.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length == 0)
				{
					object[] attrs = pi.GetCustomAttributes(true);

					//skip members hidden from designer serialization.
					if (this.getDesignerSerializationVisibility(attrs))
					{
						pi.GetValue(b, null); 
						this.Serialize(writer, pi.GetValue(b, null), pi.Name, attrs, encoder, filter);
					}
				}
			}
		}

		private void WriteSerializationType(XmlTextWriter writer, object o, TypeSerialization typeSerGlobal, IMemberTypeEncoder encoder)
		{
			string type = null;

			if (encoder != null) 
			{
				type = encoder.TypeToString(o);
			}

			if (type == null)
			{
				if (typeSerGlobal == TypeSerialization.FullName)
				{
					type = o.GetType().FullName;
				}
				else if (typeSerGlobal == TypeSerialization.AssemblyQualifiedName)
				{
					type = Serializer.GetAssemblyQualifiedTypeName(o.GetType());
				}
			}

			if (type != null)
				writer.WriteAttributeString("type", type);
		}

		/// <summary>
		/// Serializes the object to the output stream.
		/// </summary>
		/// <param name="writer">XmlTextWriter to which the data has to be serialized.</param>
		/// <param name="o">object that has to be serialized.</param>.
		/// <param name="memberName">Member name of the object.</param>
		/// <param name="attrs">field/property Attributes that are attached to the object 
		/// which has to be serialized.</param>
		/// <param name="encoder">Typeencoder custom implementation that has to be 
		/// attached at the end of the type, if serialization of type.</param>
		/// <param name="filter">Serialize specific attributes only.</param>
		private void Serialize(XmlTextWriter writer, object o, string memberName, object[] attrs, IMemberTypeEncoder encoder, Attribute[] filter)
		{
			this.Serialize(writer, o, memberName, attrs, encoder, null, filter);
		}

		/// <summary>
		/// Serializes the value of the object passed in the first parameter.
		/// </summary>
		/// <param name="writer">XmlTextWriter instance to which data is serialized.</param>
		/// <param name="o">Object to serialize.</param>
		/// <param name="memberName">Member name of the object</param>
		/// <param name="attrs">Attributes associated with the object.</param>
		/// <param name="encoder">Typeencoder class that converts object value to a string.</param>
		/// <param name="namespaces">Namespaces associated with the root element of the document.</param>
		/// <param name="filter">Serialize specific attributes only.</param>
		private void Serialize(XmlTextWriter writer, object o, string memberName, object[] attrs, IMemberTypeEncoder encoder, XmlSerializerNamespaces namespaces, Attribute[] filter)
		{
			if (o == null)
				return;

			//if an Implementation exists then call the implementation
			if( OnLongOpInProgressProvider != null )
				OnLongOpInProgressProvider.OnLongOpInProgress();

			bool _xmlAttribute = false;
			object _defaultValue = null;
			string _xmlElementNamespace = null;

			bool _serializable = (filter == null)? true: false;
			DesignerSerializationVisibility _designerSerializable = DesignerSerializationVisibility.Visible;
			TypeSerialization _serializeType = TypeSerialization.None;

			//if the member is a collection then change the default visibility
			//to content visibility.
			if (o.GetType().IsArray || o.GetType().GetInterface("ICollection") != null)
				_designerSerializable = DesignerSerializationVisibility.Content;


			foreach (object obj in attrs)
			{
				if (obj.GetType().Equals(typeof(TypeSerializationAttribute)))
				{
					_serializeType = ((TypeSerializationAttribute)obj).TypeSerialization;
				}
				else if (obj.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					_designerSerializable = ((DesignerSerializationVisibilityAttribute)obj).Visibility;
				}
				else if (obj.GetType().Equals(typeof(XmlAttributeAttribute)))
				{
					_xmlAttribute = true;
					_xmlElementNamespace = ((XmlAttributeAttribute)obj).Namespace;
				}
				else if (obj.GetType().Equals(typeof(XmlElementAttribute)))
				{
					_xmlAttribute = false;
					_xmlElementNamespace = ((XmlElementAttribute)obj).Namespace;
				}
				else if (obj.GetType().Equals(typeof(System.ComponentModel.DefaultValueAttribute)))
				{
					_defaultValue = ((DefaultValueAttribute)obj).Value;	
				}
                else if (filter != null)
                {
                    foreach (object f in filter)
                    {
                        if (obj.GetType().Equals(f.GetType()))
                        {
                            _serializable = true;
                        }
                    }
                }
			}

			if (!_serializable)
				return;

			if (_designerSerializable == DesignerSerializationVisibility.Hidden)
				return;

			if (!SerializeDefaultValues && o.Equals(_defaultValue))
				return;

			//For now we will ignore the case where o is ICollection and 
			//not DesignerSerializationVisibility.Content
			if (_designerSerializable == DesignerSerializationVisibility.Visible ||
				(_designerSerializable == DesignerSerializationVisibility.Content && !(o is ICollection)))
			{
				encoder = (_serializeType == TypeSerialization.Custom)? encoder: null;

				//call the converter for coverting the objects to string.
				TypeConverter converter = TypeDescriptor.GetConverter(o);

				//NB: if there is no converter or if the converter is the base TypeConverter class
				//then call serialization as an embedded object and do the serialization.
				if (converter != null &&
					!converter.GetType().Equals(typeof(TypeConverter)) &&
					!converter.GetType().Equals(typeof(ComponentConverter)) &&
					!converter.GetType().Equals(typeof(ExpandableObjectConverter)) &&
					converter.CanConvertTo(null, typeof(string)))
				{
					string value = null;

					if (o is Image)
					{
						value = this.EncodeImageToString((Image)o);
					}
					else
					{
						//do the conversion
						value = converter.ConvertToString(null, CultureInfo.InvariantCulture, o);
					}

					//if conversion results in null value then no need to write the value.
					if (value != null)
					{
						//write the string to the output xml stream
						if (_xmlAttribute)
						{
							writer.WriteAttributeString(memberName, _xmlElementNamespace, value);
						}
						else
						{
							writer.WriteStartElement(memberName, _xmlElementNamespace);
							this.WriteNamespaces(writer, namespaces);
							this.WriteSerializationType(writer, o, _serializeType, encoder);
							writer.WriteString(value);
							writer.WriteEndElement();
						}
					}
				}
				else
				{
					writer.WriteStartElement(memberName, _xmlElementNamespace);
					this.WriteNamespaces(writer, namespaces);
					this.WriteSerializationType(writer, o, _serializeType, encoder);
					this.SerializeObject(writer, o, null);
					writer.WriteEndElement();
				}
			}  // ------- end if Visible or (Content & object not a collection)
			else if (_designerSerializable == DesignerSerializationVisibility.Content)
			{
				//code for Collections.
				if (((ICollection)o).Count > 0)
				{
					writer.WriteStartElement(memberName, _xmlElementNamespace);
					this.WriteNamespaces(writer, namespaces);
					IMemberTypeEncoder punder = null;

					if (_serializeType == TypeSerialization.None || _serializeType == TypeSerialization.Custom)
						//punder will return null if its not IMemberTypeEncoder
						punder = o as IMemberTypeEncoder;

					//create the attributes object for the custom collection element
					object[] collectionElementAttrs = new object[]{new TypeSerializationAttribute(_serializeType)};
					foreach (object obj in (ICollection)o)
					{
						//pass all the parameters to serialize the element of the collection
						this.Serialize(writer, obj, (punder == null? obj.GetType().Name : punder.TypeToString(obj)), collectionElementAttrs, null, null);
					}
					writer.WriteEndElement();
				}
			}
		}

		#region Deserialize methods

		/// <summary>
		/// Deserializes a stream.
		/// </summary>
		/// <param name="stream">stream to deserialize</param>
		/// <param name="type">type to construct</param>
		/// <returns></returns>
		public object Deserialize(Stream stream, Type type)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();//using xml declarations.
			object o = Deserialize(reader, type);
			reader.Close();
			return o;
		}

        /// <summary>
        /// Deserializes from a XML text reader.
        /// </summary>
        /// <param name="reader">reader to deserialize from.</param>
        /// <param name="type">type to construct.</param>
        /// <returns></returns>
		public object Deserialize(XmlTextReader reader, Type type)
		{
			return this.Deserialize(reader, null, type, null);
		}

		/// <summary>
		/// Deserializes from a reader.
		/// </summary>
		/// <param name="reader">reader to deserialize from.</param>
		/// <param name="o">object instance.</param>
		/// <param name="type">type to construct.</param>
		/// <returns></returns>
		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
			if (type == null)
				return null;
			if (OnLongOpInProgressProvider != null)
				OnLongOpInProgressProvider.OnLongOpInProgress();

			BindingFlags bindings = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
			if (NonPublic)
				bindings = bindings | BindingFlags.NonPublic;

			//handling arrays...
			//this is very much required... we cant handle arrays using Activator.CreateInstance...
			// so, just handling them directly in here...
			if (type.IsArray)
			{
				ArrayList al = new ArrayList();
				this.DeserializeCollectionElements(reader, type.GetElementType(), al);
				
				//convert to proper typed array...
				return al.ToArray(type.GetElementType());
			}

			//the same hold good for ilists too.
			if (type.GetInterface("IList") != null)
			{
				if (o == null)
					o = Activator.CreateInstance(type);
				if (elementType == null)
				{
					System.Collections.IEnumerator ie = ((IEnumerable)o).GetEnumerator();
					PropertyInfo pi = ie.GetType().GetProperty("Current", bindings);
					if (pi != null)
						elementType = pi.PropertyType;
					else elementType = typeof(object);
				}
				this.DeserializeCollectionElements(reader, elementType, (IList)o);
				return o;
			}

			//Deserialize all the Attribute Fields/Properties
			//if there is no Element Value tagged for the current XMl element.
			if (reader.NodeType == XmlNodeType.Element)
			{
				while (reader.MoveToNextAttribute())
				{
					FieldInfo fi = type.GetField(reader.LocalName);

					if (fi != null)
					{
						if (o == null)
							o = Activator.CreateInstance(type);
						fi.SetValue(o, this.DeserializeText(reader, fi.FieldType));
					}
					else
					{
						PropertyInfo pi = type.GetProperty(reader.LocalName, bindings);

						if (pi != null && pi.CanWrite)
						{
							if (o == null)
								o = Activator.CreateInstance(type, true);
							pi.SetValue(o, this.DeserializeText(reader, pi.PropertyType), null);
						}
					}
				}

				reader.MoveToElement();
			}

			if (reader.IsEmptyElement)
			{
				if (o != null)
					return o;
				return this.DeserializeText(reader, type);
			}

			//while reading we use two objects defined below - fi/pi.
			//we will be using the one that is not null in all cases.
			//this is less expensive when compared to casting.
			FieldInfo fi1;
			PropertyInfo pi1;
			while (reader.Read())
			{
				XmlNodeType nType = reader.NodeType;
				switch (nType)
				{
					case XmlNodeType.Element:
						fi1 = type.GetField(reader.LocalName);
						if (fi1 != null)
						{
							if (o == null)
								o = Activator.CreateInstance(type);
							object[] attributes;
							IMemberTypeEncoder punder = null;
							attributes = fi1.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							if (attributes.Length == 1)
							{
								if (((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom)
									punder = o as IMemberTypeEncoder;
							}
							Type t = this.FindElementType(reader, fi1.FieldType, punder);
							Type elementType2 = null;
							attributes = fi1.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (attributes.Length > 0)
								elementType2 = ((CollectionElementTypeAttribute)attributes[0]).CollectionElementType;
							object oo = this.Deserialize(reader, fi1.GetValue(o), t, elementType2);
							if (oo != null)
								fi1.SetValue(o, oo);
						}
						else
						{
							pi1 = type.GetProperty(reader.LocalName, bindings);
							if (pi1 != null)
							{
								if (o == null)
									o = Activator.CreateInstance(type, true);
								object[] attributes;
								IMemberTypeEncoder punder = null;
								attributes = pi1.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
								if (attributes.Length > 0)
								{
									if (((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom)
										punder = o as IMemberTypeEncoder;
								}
								Type t = this.FindElementType(reader, pi1.PropertyType, punder);
								Type elementType2 = null;
								attributes = pi1.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
								if (attributes.Length > 0)
									elementType2 = ((CollectionElementTypeAttribute)attributes[0]).CollectionElementType;
								object oo = this.Deserialize(reader, pi1.GetValue(o, null), t, elementType2);
								if (pi1.CanWrite && oo != null)
									pi1.SetValue(o, oo, null);
							}
							else
							{
								int depth = reader.IsEmptyElement ? 0 : 1;
								while (depth > 0 && reader.Read())
								{
									nType = reader.NodeType;
									switch (nType)
									{
										case XmlNodeType.Element:
											if (!reader.IsEmptyElement)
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
						}
						break;
					case XmlNodeType.Text:
						return this.DeserializeText(reader, type);
					case XmlNodeType.EndElement:
						return o;
					default:
						break;
				}
			}
			return o;
		}


		/// <summary>
		/// Deserializes an XML string.
		/// </summary>
		/// <param name="XMLString">XML string to deserialize</param>
		/// <param name="type">type to construct</param>
		/// <returns></returns>
		public Object Deserialize(string XMLString, Type type)
		{
			Object o = null;
			if( XMLString.Length > 0 )
			{
				MemoryStream ms = new MemoryStream();
				StreamWriter writer = new StreamWriter(ms);
				writer.Write(XMLString);
				writer.Flush();
				ms.Position = 0;
				o = Deserialize(ms, type);
				writer.Close();
				ms.Close();
			}
			return o;
		}


		/// <summary>
		/// Enables deserializing text.
		/// </summary>
		/// <param name="reader">reader to deserialize.</param>
		/// <param name="type">type of the text.</param>
		/// <returns></returns>
		public Object DeserializeText(XmlTextReader reader, Type type)
		{
			Object o = null;

			if (reader.IsEmptyElement || reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.Attribute)
			{
				if (type.Equals(typeof(Image)))
				{
					o = DecodeImageFromString(reader.Value);
				}
				else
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
							o = converter.ConvertFromString(null, CultureInfo.InvariantCulture, (reader.IsEmptyElement)? string.Empty: reader.Value);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
				}

				//ignore text elements
				if (reader.NodeType == XmlNodeType.Text)
				{
					while (reader.Read() && reader.NodeType != XmlNodeType.EndElement);
				}
			}

			return o;
		}

		/// <summary>
		/// Gets the element type of the current element in the Xml document.
		/// </summary>
		private Type FindElementType(XmlTextReader reader, Type defaultType, IMemberTypeEncoder punder)
		{
			Type type = null;
			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.MoveToFirstAttribute();
				if (reader.LocalName == "type")
				{
					if( punder != null )
						type = punder.StringToType(reader.Value);
					if( type == null )
					{
						type = Type.GetType(reader.Value);
						if (type != null && defaultType != null && !defaultType.IsAssignableFrom(type))
							type = null;
					}
				}
				reader.MoveToElement();
				if (type == null)
				{
					if ( punder != null )
						type = punder.StringToType(reader.Name);
				}
			}

			if (type == null)
				return defaultType;
			return type;
		}

		/// <summary>
		/// Handles XmlElements to Deserialize the collection classes.
		/// </summary>
		private void DeserializeCollectionElements(XmlTextReader reader, Type elementType, IList collection)
		{
			if (reader.IsEmptyElement)
				return;

			if (reader.NodeType != XmlNodeType.Element)
				return;
			reader.MoveToElement();

			IMemberTypeEncoder punder = collection as IMemberTypeEncoder;

			//loop thru for all child elements i.e collection elements...
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						Type t = this.FindElementType(reader, elementType, punder);
						collection.Add(this.Deserialize(reader, null, t, null));
						break;
					case XmlNodeType.EndElement:
						return;
				}
			}
		}

		#endregion

        internal static string GetAssemblyQualifiedTypeName(Type type)
        {
            return type.FullName + "," + type.Assembly.GetName().Name;
        }
    }
}
