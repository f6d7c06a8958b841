/*
 * Resolves requests for a control class marked with ConcreteControlClassAttribute to the concrete
 * type named in the attribute, both when creating an instance and when reporting the reflection
 * type. All other requests go to the provider that was registered for TControl when this one was
 * built.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    internal sealed class ConcreteControlClassProvider<TControl> : TypeDescriptionProvider
       where TControl : Control
    {
        private Type _abstractType;
        private Type _concreteType;

        public ConcreteControlClassProvider()
            : base(TypeDescriptor.GetProvider(typeof(TControl)))
        {
        }

        /// <summary>
        /// Walks up from the given type through its base classes, stopping before object, and
        /// records the first class that carries the attribute. Once found, the result is kept;
        /// while nothing is found, the walk repeats on every call.
        /// </summary>
        private void InitConcreteType(Type abstractType)
        {
            if (_abstractType == null)
            {
                for (Type controlType = abstractType; (_abstractType == null) && (controlType != null) && (controlType != typeof(object)); controlType = controlType.BaseType)
                {
                    object[] attributes = controlType.GetCustomAttributes(typeof(ConcreteControlClassAttribute), false);
                    for (int i = 0; i < attributes.Length; i++)
                    {
                        ConcreteControlClassAttribute attribute = (ConcreteControlClassAttribute)attributes[i];
                        _abstractType = controlType;
                        _concreteType = attribute.ConcreteType;
                        break;
                    }
                }
            }
        }

        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
        {
            InitConcreteType(objectType);

            // Only an exact match is redirected: if Derived extends a marked Base, Base is
            // recorded, but a request for Derived still creates Derived.
            if (objectType == _abstractType)
            {
                objectType = _concreteType;
            }

            return base.CreateInstance(provider, objectType, argTypes, args);
        }

        public override Type GetReflectionType(Type objectType, object instance)
        {
            InitConcreteType(objectType);

            if (objectType == _abstractType)
            {
                return _concreteType;
            }
            return base.GetReflectionType(objectType, instance);
        }
    }
}
