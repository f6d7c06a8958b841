using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Util.Design
{
    /// <summary>
    /// Gives sited components of types from the same assembly as the registered type a type
    /// descriptor wrapped in DesignerAttributeTypeDescriptor. Every other request goes to the
    /// parent provider.
    /// </summary>
    sealed class DynamizentaToerProvider : TypeDescriptionProvider
    {
        Type _objectType;

        internal DynamizentaToerProvider(Type objectType, TypeDescriptionProvider parent)
            : base(parent)
        {
            _objectType = objectType;
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            if (objectType.Assembly == _objectType.Assembly)
            {
                IComponent comp = instance as IComponent;
                // Unsited instances and type-only requests, where instance is null, fall through
                // to the parent descriptor.
                if (comp != null && comp.Site != null)
                {
                    return new DesignerAttributeTypeDescriptor(base.GetTypeDescriptor(objectType, instance), comp);
                }
            }

            return base.GetTypeDescriptor(objectType, instance);
        }
    }
}
