/*
 * Changes designer attributes at design time. A type description provider wraps descriptors for
 * sited components whose type comes from the assembly containing C1DynamicHelp. The wrapping
 * descriptor replaces any IDesigner-based DesignerAttribute whose designer type the site's
 * ITypeResolutionService cannot resolve with the standard Windows Forms ControlDesigner. Other
 * attributes pass through unchanged and in their original order.
 */
namespace C1.Win.C1DynamicHelp.Internal
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Collections.Generic;

    internal sealed class DesignTimeTypeDescriptionProvider : TypeDescriptionProvider
    {
        internal DesignTimeTypeDescriptionProvider(TypeDescriptionProvider parent)
            : base(parent)
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // Only types from the same assembly as C1DynamicHelp are wrapped; all other types get
            // the parent's descriptor unchanged.
            if (objectType.Assembly == typeof(C1DynamicHelp).Assembly)
            {
                IComponent component = instance as IComponent;
                // An unsited component has no site to supply a type resolution service, so it also
                // gets the parent descriptor.
                if (component != null && component.Site != null)
                {
                    return new SiteTypeDescriptor(base.GetTypeDescriptor(objectType, instance), component);
                }
            }
            return base.GetTypeDescriptor(objectType, instance);
        }
    }

    internal sealed class SiteTypeDescriptor : CustomTypeDescriptor
    {
        private IServiceProvider _vsServiceProvider;

        internal SiteTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
            : base(parent)
        {
            if (component != null)
            {
                // The site becomes the service source; with a null component this stays null and
                // GetAttributes keeps every attribute.
                _vsServiceProvider = component.Site;
            }
        }

        public override AttributeCollection GetAttributes()
        {
            AttributeCollection coll = base.GetAttributes();
            List<Attribute> attrs = new List<Attribute>();
            foreach (Attribute attr in coll)
            {
                DesignerAttribute da = attr as DesignerAttribute;
                // DesignerBaseTypeName is an assembly-qualified name, so a prefix test matches
                // IDesigner regardless of the version text that follows.
                if (da != null && da.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
                {
                    ITypeResolutionService typeRes = null;
                    if (_vsServiceProvider != null)
                    {
                        typeRes = (ITypeResolutionService)_vsServiceProvider.GetService(typeof(ITypeResolutionService));
                    }
                    // An attribute is replaced only when a resolution service exists and returns
                    // null for the designer name; without a service it is kept as is.
                    if (typeRes != null && typeRes.GetType(da.DesignerTypeName) == null)
                    {
                        // The fallback is given by type name, so the ControlDesigner type is
                        // resolved only when the designer is created.
                        DesignerAttribute d = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
                        attrs.Add(d);
                        continue;
                    }
                }
                attrs.Add(attr);
            }
            return new AttributeCollection(attrs.ToArray());
        }
    }
}
