/*
 * For sited components whose types come from the tree view's own assembly, wraps the type
 * descriptor so its designer attributes can be replaced. The wrapper checks each DesignerAttribute
 * whose base type name starts with IDesigner. When the site's type-resolution service cannot load
 * the named designer type, it substitutes the standard Windows Forms ControlDesigner. Every other
 * attribute passes through unchanged.
 */
using C1.Framework;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;

namespace C1.Win.TreeView
{
    internal sealed class DynamizentaToerProvider : TypeDescriptionProvider
    {
        internal DynamizentaToerProvider(TypeDescriptionProvider parent)
            : base(parent)
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            if (objectType.Assembly == typeof(C1TreeView).Assembly)
            {
                IComponent component = instance as IComponent;
                // Unsited instances and types from other assemblies get the parent provider's
                // descriptor unchanged.
                if (component != null && component.Site != null)
                    return new DesignerAttributeTypeDescriptor(base.GetTypeDescriptor(objectType, instance), component);
            }
            return base.GetTypeDescriptor(objectType, instance);
        }
    }

    internal sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
    {
        IServiceProvider _provider;
        internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
            : base(parent)
        {
            if (component != null)
                _provider = component.Site;
        }

        public override AttributeCollection GetAttributes()
        {
            AttributeCollection attrs = base.GetAttributes();
            List<Attribute> res = new List<Attribute>();
            foreach (Attribute attr in attrs)
            {
                DesignerAttribute da = attr as DesignerAttribute;
                // DesignerBaseTypeName is an assembly-qualified string, so a prefix match is used
                // rather than an exact comparison.
                if (da != null && da.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
                {
                    ITypeResolutionService resolver = null;
                    if (_provider != null)
                        resolver = (ITypeResolutionService)_provider.GetService(typeof(ITypeResolutionService));
                    // Without a site, or without a resolution service, the original attribute is
                    // kept. Only a definite failure to resolve the type triggers the swap.
                    if (resolver != null && resolver.GetType(da.DesignerTypeName) == null)
                    {
                        DesignerAttribute da2 = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
                        res.Add(da2);
                        continue;
                    }
                }
                res.Add(attr);
            }
            return new AttributeCollection(res.ToArray());
        }
    }
}
