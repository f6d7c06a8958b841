/*
 * Wraps a parent type descriptor and passes its attributes through, except for designer attributes
 * whose designer type cannot be loaded. GetAttributes copies the parent's attributes in order. It
 * replaces a DesignerAttribute based on IDesigner with one naming the standard Windows Forms
 * ControlDesigner, but only when the component site's type resolution service returns null for the
 * named designer type. The site captured at construction is the only service provider used, so
 * without a component or site every attribute is kept.
 */
namespace C1.Win.NormeRel.Internal
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms.Design;

    internal sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// Site of the component given to the constructor; stays null for a null component, which
        /// turns off all substitution.
        /// </summary>
        private IServiceProvider _provider;

        internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
            : base(parent)
        {
            if (component != null)
            {
                _provider = component.Site;
            }
        }

        public override AttributeCollection GetAttributes()
        {
            AttributeCollection attributes = base.GetAttributes();
            List<Attribute> attrs = new List<Attribute>();
            foreach (Attribute attr in attributes)
            {
                DesignerAttribute designerAttribute = attr as DesignerAttribute;

                if ((designerAttribute != null) &&
                    designerAttribute.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
                {
                    //StartsWith("System.ComponentModel.Design.IDesigner") - In .NET 4.0, the designer base type name is 'System.ComponentModel.Design.IDesigner', in 3.5 it is System.ComponentModel.Design.IComponentDesigner

                    ITypeResolutionService resolver = null;
                    if (_provider != null)
                    {
                        resolver = (ITypeResolutionService)_provider.GetService(typeof(ITypeResolutionService));
                    }

                    // Replacement needs both a resolver and a failed lookup; if the site offers no
                    // ITypeResolutionService, the original attribute is kept as is.
                    if (resolver != null && (resolver.GetType(designerAttribute.DesignerTypeName) == null))
                    {
                        // The designer type cannot be resolved (its assembly may be missing),
                        // so fall back to the standard control designer.
                        DesignerAttribute designer = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
                        attrs.Add(designer);
                        continue;
                    }
                }
                attrs.Add(attr);
            }

            // Replaced attributes keep the position of the ones they stand for, so the order
            // matches the parent's collection.
            return new AttributeCollection(attrs.ToArray());
        }
    }
}
