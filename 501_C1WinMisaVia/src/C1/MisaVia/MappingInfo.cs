// The mapping of one property of a storage's objects to a field of the bound data source: written from
// its callers (MappingCollectionBase and the mapping collections, the designer's mapping controls); no
// Windows Forms part declares it. Values are read and written through the source item's property
// descriptors, so data rows (DataRowView) and plain objects both bind.
using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// Maps a property of the storage's objects to a field or property of the data source.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MappingInfo : IComponent
	{
		readonly string _propertyName;
		readonly Type _propertyDataType;
		readonly bool _required;
		readonly object _defaultValue;
		string _mappingName = string.Empty;
		PropertyDescriptor _descriptor;
		Type _descriptorOwner;
		ISite _site;

		internal MappingInfo(Type type, string propName, bool required, object defaultValue)
			: this(type, FindProperty(type, propName).PropertyType, propName, required, defaultValue)
		{
		}

		protected internal MappingInfo(Type type, Type dataType, string propName, bool required, object defaultValue)
		{
			_propertyDataType = dataType;
			_propertyName = propName;
			_required = required;
			_defaultValue = defaultValue;
		}

		static PropertyInfo FindProperty(Type type, string propName)
		{
			return type.GetProperty(propName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		/// <summary>Type of the data field or property which can be bound to this object.</summary>
		[C1Description("Mapping.DataType", "Type of data field or property which can be bound to this object.")]
		[Browsable(false)]
		public Type DataType
		{
			get { return _propertyDataType; }
		}

		/// <summary>Name of the data field or property bound to this object; empty when it is not mapped.</summary>
		[DefaultValue("")]
		[C1Description("Mapping.MappingName", "Name of data field or property to be bound to this object.")]
		public string MappingName
		{
			get { return _mappingName; }
			set
			{
				_mappingName = value ?? string.Empty;
				Reset();
			}
		}

		/// <summary>True when a data field is named.</summary>
		[Browsable(false)]
		[C1Description("Mapping.IsMapped", "Indicates if this objects is mapped to data field or property.")]
		public bool IsMapped
		{
			get { return _mappingName.Length > 0; }
		}

		/// <summary>True when the storage cannot work without this mapping.</summary>
		[Browsable(false)]
		[C1Description("Mapping.Required", "Indicates if mapping for this property is required or optional.")]
		public bool Required
		{
			get { return _required; }
		}

		/// <summary>Name of the mapped property of the storage's objects.</summary>
		[Browsable(false)]
		[C1Description("Mapping.PropertyName", "Name of the property which should be mapped.")]
		public string PropertyName
		{
			get { return _propertyName; }
		}

		/// <summary>The designer's site of the owning storage.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISite Site
		{
			get { return _site; }
			set { _site = value; }
		}

		/// <summary>Occurs when the mapping is disposed (the designers change it as a component).</summary>
		public event EventHandler Disposed;

		/// <summary>Disposes the mapping: it keeps no resources; the Disposed handlers are told.</summary>
		public void Dispose()
		{
			EventHandler handler = Disposed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>Reads the mapped value of a data source item; null and DBNull give the default value (public: the
		/// Gantt view's storages, 092, read their items through it).</summary>
		public object GetPropertyValue(object obj)
		{
			if (!IsMapped)
			{
				CheckRequired();
				return null;
			}
			PropertyDescriptor pd = GetDescriptor(obj);
			object val = pd == null ? null : pd.GetValue(obj);
			if (val == null || val is DBNull)
				val = _defaultValue;
			return val;
		}

		/// <summary>Writes a value into the mapped field of a data source item, when it differs.</summary>
		public void SetPropertyValue(object obj, object value)
		{
			if (!IsMapped)
			{
				CheckRequired();
				return;
			}
			PropertyDescriptor pd = GetDescriptor(obj);
			if (pd == null || pd.IsReadOnly)
				return;
			object old = pd.GetValue(obj);
			if (old is DBNull)
				old = null;
			if (old == null ? value != null : !old.Equals(value))
			{
				if (value != null && !pd.PropertyType.IsAssignableFrom(value.GetType()))
				{
					Type target = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
					value = target == typeof(string) ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)
						: value is Guid && target != typeof(Guid) ? value : Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
				}
				pd.SetValue(obj, value ?? (obj is System.Data.DataRowView ? DBNull.Value : null));
			}
		}

		/// <summary>Forgets the cached property descriptor (the mapping name or the source changed).</summary>
		internal void Reset()
		{
			_descriptor = null;
			_descriptorOwner = null;
		}

		PropertyDescriptor GetDescriptor(object obj)
		{
			if (obj == null)
				return null;
			if (_descriptor == null || _descriptorOwner != obj.GetType() || obj is ICustomTypeDescriptor)
			{
				_descriptor = TypeDescriptor.GetProperties(obj).Find(_mappingName, true);
				_descriptorOwner = obj.GetType();
			}
			return _descriptor;
		}

		void CheckRequired()
		{
			if (_required && (_site == null || !_site.DesignMode))
				throw new ArgumentNullException(PropertyName, string.Format(Strings.MisaVia.Exceptions.MappingRequired, PropertyName));
		}

		public override string ToString()
		{
			return _mappingName;
		}
	}
}
