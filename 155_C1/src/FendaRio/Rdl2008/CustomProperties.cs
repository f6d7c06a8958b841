/*
 * Keeps a report item's custom properties in two forms: typed fields on subclasses, each described
 * by a PropDesc and read or written through reflection, and free-form name/value
 * UserDefinedProperty entries. GetSerializeData flattens both forms into a CustomPropertiesData
 * list of string pairs and returns null when nothing is there to write. SetSerializeData goes the
 * other way: it routes each pair to a matching typed field through SetProperty and falls back to
 * adding a user-defined property. A user-defined property evaluates its name and value through
 * RdlReportScriptEngine with the host it receives in IScriptHostOwner.SetHost, and
 * GetScriptHostOwners hands these properties out for that purpose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// One serialized name/value pair of strings; after construction, Name and Value can only be
	/// read.
	/// </summary>
	[C1ClassSerialization(true)]
	internal class CustomPropertyData
	{
		[XmlElement("Name")]
		private string _name;
		[XmlElement("Value")]
		private string _value;

		public CustomPropertyData()
		{ }

		public CustomPropertyData(string name, string value)
		{
			_name = name;
			_value = value;
		}

		/// <summary>
		/// Under the ShouldSerialize naming convention, returning true unconditionally asks the
		/// serializer to write the field whatever its value; the next method does the same for
		/// Value.
		/// </summary>
		[ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeName()
		{
			return true;
		}

		[ObfuscationAttribute(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeValue()
		{
			return true;
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string Value
		{
			get
			{
				return _value;
			}
		}
	}

	/// <summary>
	/// Untyped list of CustomPropertyData pairs; Add is the only way it builds entries, and the
	/// indexer setter replaces an entry without any name check.
	/// </summary>
	[C1ClassSerialization(true)]
	internal class CustomPropertiesData:CollectionBase
	{
		/// <summary>
		/// Rejects a null or empty name by throwing, but accepts a null value; returns the index of
		/// the new entry.
		/// </summary>
		public int Add(string name, string value)
		{
			if (String.IsNullOrEmpty(name))
			{
				throw new ShouldNeverBeHereException();
			}

			return InnerList.Add(new CustomPropertyData(name, value));
		}

		public CustomPropertyData this[int index]
		{
			get
			{
				return (CustomPropertyData)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}
	}

	/// <summary>
	/// Specifies a single user defined runtime property.
	/// </summary>
	/// <seealso cref="UserDefinedProperties">UserDefinedProperties Class</seealso>
	public class UserDefinedProperty : IScriptHostOwner
	{
		private RdlString _name;          // Name of user-defined property
		private RdlObject _value;         // Value of user-defined property
		/// <summary>
		/// Stays null until SetHost is called, and GetName and GetValue pass it on as it is.
		/// </summary>
		private UserDefinedPropertyHostBase _host;

		internal UserDefinedProperty()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserDefinedProperty"/> class with specified parameters.
		/// </summary>
		public UserDefinedProperty(RdlString name, RdlObject value)
		{
			_name = name;
			_value = value;
		}

		/// <summary>
		/// Evaluates _name through the script engine, returns the engine's success flag and puts
		/// the text in v; GetValue does the same for _value.
		/// </summary>
		internal bool GetName(IScriptContext context, out string v)
		{
			return RdlReportScriptEngine.GetString(this, _name, context, _host, 0, out v);
		}

		internal bool GetValue(IScriptContext context, out object v)
		{
			return RdlReportScriptEngine.GetObject(this, _value, context, _host, 1, out v);
		}

		/// <summary>
		/// Assign all properties from source object.
		/// </summary>
		public void AssignFrom(UserDefinedProperty source)
		{
			// Copies only the name and value references; _host is kept and is not taken from the
			// source.
			_name = source._name;
			_value = source._value;
		}

		/// <summary>
		/// Gets or sets the name of the property.
		/// </summary>
		public RdlString Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the value of the property.
		/// </summary>
		public RdlObject Value
		{
			get { return _value; }
			set { _value = value; }
		}

		Type IScriptHostOwner.HostType
		{
			get { return typeof(UserDefinedPropertyHostBase); }
		}

		/// <summary>
		/// The cast throws InvalidCastException for any host that is not a
		/// UserDefinedPropertyHostBase, matching the type reported by HostType.
		/// </summary>
		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (UserDefinedPropertyHostBase)host;
		}

		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return null;
		}
	}

	/// <summary>
	/// A collection of <see cref="UserDefinedProperty"/> objects.
	/// </summary>
	public class UserDefinedProperties : CollectionBase
	{
		/// <summary>
		/// Add a <see cref="UserDefinedProperty"/> object to the collection.
		/// </summary>
		/// <param name="value"><see cref="UserDefinedProperty"/> to add.</param>
		public int Add(UserDefinedProperty value)
		{
			// Stores the object itself with no check for nulls or duplicate names.
			return InnerList.Add(value);
		}

		/// <summary>
		/// Adds a UserDefinedProperty to the collection
		/// </summary>
		/// <param name="name">Name of UserDefinedProperty</param>
		/// <param name="value">Value of UserDefinedProperty</param>
		/// <returns></returns>
		public int Add(RdlString name, RdlObject value)
		{
			return Add(new UserDefinedProperty(name, value));
		}

		/// <summary>
		/// Finds <see cref="UserDefinedProperty"/> object by name.
		/// </summary>
		/// <param name="name">UserDefinedProperty's name for searching.</param>
		/// <returns><see cref="UserDefinedProperty"/> object or null if not found.</returns>
		public UserDefinedProperty FindByName(string name)
		{
			// Compares names ignoring case and returns the first match, so with duplicates the
			// later entries are never found.
			foreach (UserDefinedProperty v in this)
			{
				if (String.Compare((string)v.Name, name, true) == 0)
				{
					return v;
				}
			}
			return null;
		}

		public void AssignFrom(UserDefinedProperties source)
		{
			// Clears first, then adds new UserDefinedProperty objects that share the source's Name
			// and Value references; hosts are not carried over.
			Clear();
			foreach (UserDefinedProperty c in source)
			{
				Add(c.Name, c.Value);
			}
		}

		/// <summary>
		///  Provides access to a <see cref="UserDefinedProperties"/> by index.
		/// </summary>
		public UserDefinedProperty this[int index]
		{
			get
			{
				return (UserDefinedProperty)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Gets or sets value of UserDefinedProperty by name.
		/// </summary>
		public RdlObject this[string name]
		{
			// Returns null both when no property has that name and when the property's value is
			// null.
			get
			{
				UserDefinedProperty c = FindByName(name);
				if (c != null)
				{
					return c.Value;
				}
				return null;
			}
			// Adds a new entry when the name is missing, otherwise overwrites the value of the
			// first case-insensitive match.
			set
			{
				UserDefinedProperty c = FindByName(name);
				if (c == null)
				{
					Add((RdlString)name, value);
				}
				else
				{
					c.Value = value;
				}
			}
		}
	}

	/// <summary>
	/// Specifies custom properties of the current object.
	/// </summary>
	public class CustomProperties
	{
		/// <summary>
		/// Created once in the constructor and never replaced, so UserDefined always returns this
		/// same instance.
		/// </summary>
		UserDefinedProperties _userDefinedProperties;

		internal class PropDesc
		{
			private FieldInfo _fieldInfo;
			private object _defaultValue;
			private string _name;
			TypeConverter _typeConverter;

			public PropDesc(Type type, string fieldName, object defaultValue,
				TypeConverter typeConverter)
			{
				// Looks up public or non-public instance fields; when none matches, the field info
				// is null and the converter lookup below throws if no converter was passed.
				_fieldInfo = type.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
				_defaultValue = defaultValue;
				_name = fieldName;
				// Turns a field name into a property name, e.g. "_fontSize" becomes "FontSize";
				// names without a leading underscore are kept unchanged.
				if (_name.StartsWith("_"))
					_name = Char.ToUpper(_name[1]) + _name.Substring(2);
				_typeConverter = (typeConverter == null) ?
					TypeDescriptor.GetConverter(_fieldInfo.FieldType) :
					typeConverter;
			}

			public PropDesc(Type type, string fieldName, object defaultValue)
				: this(type, fieldName, defaultValue, null)
			{
			}

			public FieldInfo FieldInfo
			{
				get
				{
					return _fieldInfo;
				}
			}

			public object DefaultValue
			{
				get
				{
					return _defaultValue;
				}
			}

			public string Name
			{
				get
				{
					return _name;
				}
			}

			public TypeConverter TypeConverter
			{
				get
				{
					return _typeConverter;
				}
			}
		};

		public CustomProperties()
		{
			_userDefinedProperties = new UserDefinedProperties();
		}

		/// <summary>
		/// Returns no descriptors here; both callers below treat null or an empty array as having
		/// no typed properties.
		/// </summary>
		virtual internal PropDesc[] GetProperties()  // each report item should override
		{
			return null;
		}

		virtual internal object GetPropertyValue(IScriptContext context, PropDesc prop)
		{
			return null;
		}

		/// <summary>
		/// True when there are user-defined entries or when a typed field differs from its default,
		/// which GetSerializeData finds out by building the full list.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return (_userDefinedProperties.Count > 0) ||
				  (GetSerializeData() != null);
		}

		/// <summary>
		/// Writes only the fields whose value differs from their default, as strings from each
		/// field's converter; e.g. an int field _width with default 0 and value 5 adds ("Width",
		/// "5").
		/// </summary>
		internal void GetProperties(CustomPropertiesData data)
		{
			PropDesc[] propDesc = GetProperties();
			if (propDesc == null ||
				 propDesc.Length == 0)
			{
				return;
			}

			foreach (PropDesc p in propDesc)
			{
				object val = p.FieldInfo.GetValue(this);
				if (!C1.FendaRio.Utils.IsObjectsEquals(val, p.DefaultValue))
				{
					data.Add(p.Name, p.TypeConverter.ConvertToString(val));
				}
			}
		}

		/// <summary>
		/// Matches names exactly, with case; it needs exactly one descriptor with that name, so
		/// both zero and duplicate matches return false and the caller treats the pair as
		/// user-defined. Conversion errors from the converter propagate.
		/// </summary>
		internal bool SetProperty(string name, string value)
		{
			PropDesc[] propDesc = GetProperties();
			if (propDesc == null ||
				 propDesc.Length == 0)
			{
				return false;
			}

			List<PropDesc> props = new List<PropDesc>();
			foreach (PropDesc p in propDesc)
			{
				if (p.Name == name)
				{
					props.Add(p);
				}
			}
			if (props.Count != 1)
			{
				return false;
			}

			object val = props[0].TypeConverter.ConvertFromString(value);
			props[0].FieldInfo.SetValue(this, val);
			return true;
		}

		/// <summary>
		/// Typed fields come first, then user-defined entries in list order, and a null user value
		/// is written as an empty string.
		/// </summary>
		internal CustomPropertiesData GetSerializeData()
		{
			CustomPropertiesData data = new CustomPropertiesData();

            GetProperties(data);

			foreach (UserDefinedProperty property in _userDefinedProperties)
			{
				data.Add(property.Name.ToString(), property.Value == null ? string.Empty : property.Value.ToString());
			}

			if (data.Count == 0)
			{
				return null;
			}
			else
			{
				return data;
			}
		}

		/// <summary>
		/// Existing user-defined entries are not cleared, so loaded pairs that do not match a typed
		/// field are appended to them.
		/// </summary>
		internal void SetSerializeData(CustomPropertiesData data)
		{
			if (data == null)
			{
				throw new ShouldNeverBeHereException();
			}

			foreach (CustomPropertyData d in data)
			{
				if (!SetProperty(d.Name, d.Value))
				{
					_userDefinedProperties.Add(new RdlString(d.Name), new RdlObject(d.Value));
				}
			}
		}

		/// <summary>
		/// Writes Count entries from startIndex on; the caller must size the array to hold them.
		/// </summary>
		internal void GetScriptHostOwners(IScriptHostOwner[] data, int startIndex)
		{
			for (int i = 0; i < _userDefinedProperties.Count; i++)
			{
				data[i + startIndex] = _userDefinedProperties[i];
			}
		}

		internal void GetScriptHostOwners(List<IScriptHostOwner> data)
		{
			foreach (UserDefinedProperty p in _userDefinedProperties)
			{
				data.Add(p);
			}
		}

		/// <summary>
		/// Copies only the user-defined entries; typed fields are not touched here.
		/// </summary>
		public virtual void AssignFrom(CustomProperties source)
		{
			_userDefinedProperties.AssignFrom(source._userDefinedProperties);
		}

		/// <summary>
		/// Clear all properties.
		/// </summary>
		public virtual void Clear()
		{
			_userDefinedProperties.Clear();
		}

		#region Properties

		/// <summary>
		/// A list of user defined properties.
		/// </summary>
		public UserDefinedProperties UserDefined
		{
			get
			{
				return _userDefinedProperties;
			}
		}
		#endregion
	}

#pragma warning restore CS0618 // Type or member is obsolete
}
