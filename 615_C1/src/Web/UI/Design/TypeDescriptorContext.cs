/*
 * Minimal ITypeDescriptorContext around a single component, so that type converters such as
 * DataFieldConverter can be called outside a property grid. Container and services come from the
 * component's Site and are null when it has no site. PropertyDescriptor is always null, and the
 * change notifications do nothing.
 */
using System;
using System.ComponentModel;

namespace C1.Web.UI.Design
{
    internal class TypeDescriptorContext : ITypeDescriptorContext
    {
        private readonly IComponent _component;

        public TypeDescriptorContext(IComponent component)
        {
            _component = component;
        }

        #region ITypeDescriptorContext Members

        public IContainer Container
        {
            get
            {
                // An unsited component has no container, so null is returned.
                if (_component.Site != null)
                    return _component.Site.Container;

                return null;
            }
        }

        public object Instance
        {
            get { return _component; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return null; ;}
        }

        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            // Without a site no service can be found, so null is returned.
            if (_component.Site == null)
                return null;

            return _component.Site.GetService(serviceType);
        }

        #endregion

        #region Component change notification

        /// <summary>
        /// Does nothing, and OnComponentChanging always allows the change.
        /// </summary>
        public void OnComponentChanged()
        {
        }

        public bool OnComponentChanging()
        {
            return true;
        }

        #endregion
    }
}
