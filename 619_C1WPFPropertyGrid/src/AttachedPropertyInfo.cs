// Written for the build from its callers (PropertyAttribute tells attached properties by it; the grid lists the
// attached properties an element's parent gives it, as C1.WPF.Extended's grid did, 165_C1WPFExtended): a
// PropertyInfo over the descriptor of an attached dependency property, named "Owner.Property" (the path form that
// a binding takes between parentheses), that reads and writes the property on the element.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    internal class AttachedPropertyInfo : PropertyInfo
    {
        private readonly PropertyDescriptor _descriptor;
        private readonly DependencyPropertyDescriptor _dependencyDescriptor;

        internal AttachedPropertyInfo(PropertyDescriptor descriptor)
        {
            _descriptor = descriptor;
            _dependencyDescriptor = DependencyPropertyDescriptor.FromProperty(descriptor);
        }

        public override string Name
        {
            get
            {
                return _dependencyDescriptor != null
                    ? _dependencyDescriptor.DependencyProperty.OwnerType.Name + "." + _dependencyDescriptor.Name
                    : _descriptor.Name;
            }
        }

        public override Type PropertyType => _descriptor.PropertyType;
        public override Type DeclaringType => _dependencyDescriptor?.DependencyProperty.OwnerType ?? _descriptor.ComponentType;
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

        public override MethodInfo[] GetAccessors(bool nonPublic) => new MethodInfo[0];
        public override MethodInfo GetGetMethod(bool nonPublic) => null;
        public override MethodInfo GetSetMethod(bool nonPublic) => null;
        public override ParameterInfo[] GetIndexParameters() => new ParameterInfo[0];

        // the descriptor's attributes; an attached property has no setter method, so whether it can be written is
        // told by a ReadOnlyAttribute, which PropertyAttribute reads first
        private Attribute[] AllAttributes()
        {
            var attributes = _descriptor.Attributes.Cast<Attribute>().Where(a => !(a is ReadOnlyAttribute)).ToList();
            attributes.Add(new ReadOnlyAttribute(_descriptor.IsReadOnly));
            return attributes.ToArray();
        }

        public override object[] GetCustomAttributes(bool inherit)
        {
            return AllAttributes();
        }

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            var found = AllAttributes().Where(attributeType.IsInstanceOfType).ToArray();
            var typed = Array.CreateInstance(attributeType, found.Length);
            Array.Copy(found, typed, found.Length);
            return (object[])typed;
        }

        public override bool IsDefined(Type attributeType, bool inherit)
        {
            return AllAttributes().Any(attributeType.IsInstanceOfType);
        }
    }
}
