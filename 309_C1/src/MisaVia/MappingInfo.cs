using System;
using System.Reflection;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.MisaVia
{
    /// <summary>
    /// Defines mapping of given source property to object's property.
    /// </summary>
	public class MappingInfo
	{
        #region members
        private string _propertyName;
        private PropertyInfo _propertyInfo;
        private string _mappingName = string.Empty;
        private Type _propertyDataType;
        private bool _required;
        private bool _isMapped;
        private object _defaultValue;

        private StorageComponent _scheduleStorage;

        #endregion members
        #region constructors

        internal MappingInfo(Type type, string propName, bool required, object defaultValue)
        {
            // The declared type of the named property, searched up the inheritance chain, becomes
            // the data type; if no class in the chain declares it, the lookup returns null and
            // this line throws.
            _propertyDataType = GetProperty(type, propName).PropertyType;
            _propertyName = propName;
            _mappingName = string.Empty;
            _required = required;
            _defaultValue = defaultValue;
        }

        PropertyInfo GetProperty(Type type, string propName)
        {
            PropertyInfo res = type.GetTypeInfo().GetDeclaredProperty(propName);
            // GetDeclaredProperty sees only members declared on that exact type, so base classes
            // are walked until System.Object is reached.
            while (res == null && type != typeof(object))
            {
                type = type.GetTypeInfo().BaseType;
                res = type.GetTypeInfo().GetDeclaredProperty(propName);
            }
            return res;
        }

        /// <summary>
        /// Initializes new instance of <see cref="MappingInfo"/>.
        /// </summary>
        /// <param name="type">SchedulerObject derived type.</param>
        /// <param name="dataType">Type of data field or property which can be bound to this object.</param>
        /// <param name="propName">Name of the property which should be mapped.</param>
        /// <param name="required">Indicates if mapping for this property is required or optional.</param>
        /// <param name="defaultValue">Default value for this property.</param>
        protected internal MappingInfo(Type type, Type dataType, string propName, bool required, object defaultValue)
        {
            _propertyDataType = dataType;
            _propertyName = propName;
            _mappingName = string.Empty;
            _required = required;
            _defaultValue = defaultValue;
        }
        #endregion constructors
        #region public

        /// <summary>
        /// Gets the datatype of the mapped property.
        /// </summary>
        [C1Description("Mapping.DataType", "Type of data field or property which can be bound to this object.")]
        public Type DataType
        {
            get
            {
                return _propertyDataType;
            }
        }

        /// <summary>
        /// Gets or sets the property or data source field associated with a particular mapping.
        /// </summary>
		[DefaultValue("")]
        [C1Description("Mapping.MappingName", "Name of data field or property to be bound to this object.")]
		public string MappingName
		{
			get
			{
				return _mappingName;
			}
			set
			{
				// A null value throws here; an empty string marks the property as unmapped.
				_isMapped = (value.Length > 0);
                
                // The cached PropertyInfo belongs to the previous field name, so it is dropped
                // before the new name takes effect.
                Reset();

                _mappingName = value;
			}
        }

        /// <summary>
        /// Gets a value indicating whether given property is mapped to data source.
        /// </summary>
        [C1Description("Mapping.IsMapped", "Indicates if this objects is mapped to data field or property.")]
        public bool IsMapped
        {
            get
            {
                return _isMapped;
            }
        }

        /// <summary>
        /// Gets a value indicating whether it's required to map given propertype to a data source.
        /// </summary>
        [C1Description("Mapping.Required", "Indicates if mapping for this property is required or optional.")]
        public bool Required
        {
            get
            {
                return _required;
            }
        }

        /// <summary>
        /// Gets the name of mapped property.
        /// </summary>
        [C1Description("Mapping.PropertyName", "Name of the property which should be mapped.")]
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
        }
        #endregion public
        #region internal
        internal object GetPropertyValue(object obj)
        {
            object val = null;
            if (IsMapped)
            {
                // Rows are read by column name, so no PropertyInfo is cached for them.
                if (obj is Silverlight.Data.DataRow)
                {
                    val = (obj as Silverlight.Data.DataRow)[MappingName];
                }
                else
                {
                    // The PropertyInfo is resolved once from the first object read and reused; a
                    // later object of another type makes GetValue throw, and the catch resolves it
                    // again for that object.
                    _propertyInfo = _propertyInfo ?? FindPropertyInfo(obj);
                    val = GetCachedPropertyValue(obj);
                }

                // Null and DBNull both fall back to the default given at construction, so callers
                // never receive DBNull from a mapped property.
                if(val == null || val is DBNull)
                {
                    val = _defaultValue;
                }
            }
            else if (Required && !ScheduleStorage.DesignMode)
            {
                ThrowRequiredMappingException();
            }
            return val;
        }

        PropertyInfo FindPropertyInfo(object source)
        {
            return C1BindingSource.GetListOrTypeItemProperty(source, MappingName);
        }

        // Reads obj's value through the cached PropertyInfo; when that throws, the property is
        // looked up again for obj and read once more.
        object GetCachedPropertyValue(object obj)
        {
            try
            {
                return _propertyInfo.GetValue(obj, null);
            }
            catch
            {
                _propertyInfo = FindPropertyInfo(obj);
                return _propertyInfo.GetValue(obj, null);
            }
        }

        internal void SetPropertyValue(object obj, object value)
        {
            if (IsMapped)
            {
                if (obj is Silverlight.Data.DataRow)
                {
                    (obj as Silverlight.Data.DataRow)[MappingName] = value;
                    return;
                }
                _propertyInfo = _propertyInfo ?? FindPropertyInfo(obj);
                // If no property matches the mapping name, the write is silently skipped.
                if (_propertyInfo != null)
                {
                    object testVal = GetCachedPropertyValue(obj);
                    // The setter is called only when the value differs, so an unchanged value
                    // raises no property change on the bound object.
                    if ((testVal != null && !testVal.Equals(value))
                        || (testVal == null && value != null))
                    {
                        _propertyInfo.SetValue(obj, value, null);
                    }
                }
            }
            else if (Required && !ScheduleStorage.DesignMode)
            {
                ThrowRequiredMappingException();
            }
        }
        internal void Reset()
        {
            _propertyInfo = null;
        }
        private void ThrowRequiredMappingException()
        {
            throw new ArgumentNullException(PropertyName, string.Format(Silverlight.Schedule.Resources.MisaVia_Exceptions.MappingRequired, PropertyName));
        }

        internal StorageComponent ScheduleStorage
        {
            get
            {
                return _scheduleStorage;
            }
            set
            {
                _scheduleStorage = value;
            }
        }
        #endregion internal
    }
}
