using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace C1.WPF.Core
{
    /// <summary>
    /// A property of a custom-typed object (an ICustomTypeDescriptor's property descriptor) seen as a
    /// PropertyInfo, so that ObjectEx reads and writes it as it does a declared property. No part holds this
    /// form (the grids' CustomPropertyInfo is no PropertyInfo); it is written from ObjectEx, its caller.
    /// </summary>
    internal class CustomPropertyInfo : PropertyInfo
    {
        private readonly Type _ownerType;
        private readonly PropertyDescriptor _descriptor;

        public CustomPropertyInfo(Type ownerType, PropertyDescriptor descriptor)
        {
            _ownerType = ownerType;
            _descriptor = descriptor;
        }

        public override string Name => _descriptor.Name;
        public override Type PropertyType => _descriptor.PropertyType;
        public override Type DeclaringType => _ownerType ?? _descriptor.ComponentType;
        public override Type ReflectedType => DeclaringType;
        public override PropertyAttributes Attributes => PropertyAttributes.None;
        public override bool CanRead => true;
        public override bool CanWrite => !_descriptor.IsReadOnly;

        public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
        {
            return _descriptor.GetValue(obj);
        }

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
        {
            _descriptor.SetValue(obj, value);
        }

        public override ParameterInfo[] GetIndexParameters() => new ParameterInfo[0];
        public override MethodInfo[] GetAccessors(bool nonPublic) => new MethodInfo[0];
        public override MethodInfo GetGetMethod(bool nonPublic) => null;
        public override MethodInfo GetSetMethod(bool nonPublic) => null;
        public override object[] GetCustomAttributes(bool inherit) => _descriptor.Attributes.Cast<object>().ToArray();
        public override object[] GetCustomAttributes(Type attributeType, bool inherit) => _descriptor.Attributes.Cast<Attribute>().Where(attributeType.IsInstanceOfType).Cast<object>().ToArray();
        public override bool IsDefined(Type attributeType, bool inherit) => GetCustomAttributes(attributeType, inherit).Length > 0;
    }
}
