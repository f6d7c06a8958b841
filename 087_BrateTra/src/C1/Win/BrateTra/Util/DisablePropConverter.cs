/*
 * Supplies property descriptors for an object so that each property can become read-only at
 * runtime. GetProperties walks the object's normal properties. Whenever the object's type declares
 * a method named Is<Name>ReadOnly, it replaces that property's descriptor with the nested wrapper.
 * The wrapper forwards reads and writes to the object's standard descriptor. It also asks that
 * method for the read-only state each time the state is queried, so the state can change without
 * rebuilding the collection.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.BrateTra.Util
{
    /// <summary>
    /// Create Type converter that support runtime ReadOnly properties 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DisablePropConverter : TypeConverter
    {
        /// <summary>
        /// Properties are supported
        /// </summary>
        /// <returns>True</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// create property
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
            // Only properties that pass the attributes filter are included, and descriptors
            // without a matching Is<Name>ReadOnly method are added unchanged.
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value.GetType(), attributes))
            {
                PropertyDescriptor newpd = pd;
                if (GetMethodForReadOnly(value, pd.Name) != null)
                {
                    // The original attributes are copied into the wrapper so that metadata carried
                    // by attributes stays the same for the replaced property.
                    Attribute[] attrs = new Attribute[pd.Attributes.Count];
                    pd.Attributes.CopyTo(attrs, 0);
                    newpd = new ReadOnlyPropertyDescriptor(value, value.GetType(), pd.Name, pd.PropertyType, attrs);
                }
                pdc.Add(newpd);
            }
            return pdc;
        }

        /// <summary>
        /// Get IsXReadOnly method from object instance
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MethodInfo GetMethodForReadOnly(object instance, string Name)
        {
            if (instance == null || String.IsNullOrEmpty(Name)) return null;
            // For example, a property named Width is looked up as IsWidthReadOnly, public or
            // non-public, on the instance's runtime type.
            string s = "Is" + Name + "ReadOnly";
            return instance.GetType().GetMethod(s, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
        }

        class ReadOnlyPropertyDescriptor : SimplePropertyDescriptor
        {
            private object _owner;

            public ReadOnlyPropertyDescriptor(object owner, Type componentType, string name, Type propertyType, Attribute[] attrs)
                : base(componentType, name, propertyType, attrs)
            {
                this._owner = owner;
            }

            public override object GetValue(object component)
            {
                // The owner's own descriptor is fetched by name on each call, so the wrapper keeps
                // no copy of the value.
                return TypeDescriptor.GetProperties(this._owner)[this.Name].GetValue(component);
            }

            public override void SetValue(object component, object value)
            {
                TypeDescriptor.GetProperties(this._owner)[this.Name].SetValue(component, value);
            }

            public override bool IsReadOnly
            {
                get
                {
                    // The method is invoked with no arguments on the owner, not on the component,
                    // and its result is cast to bool.
                    MethodInfo mi = GetMethodForReadOnly(this._owner, this.Name);
                    return mi != null && (bool)mi.Invoke(this._owner, null);
                }
            }
        }
    }
}
