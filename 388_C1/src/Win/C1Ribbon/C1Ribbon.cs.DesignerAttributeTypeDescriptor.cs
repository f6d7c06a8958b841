using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Ribbon
{
    // when our control is delivered to someone without the design-time, adding our component to their form breaks
    // because VS2005 doesn't skip missing type designers like CF does. to fix this, we have to remove the DesignerAttribute
    // so that the base designer is added instead (ControlDesigner, in our case). 

    /// <summary>
    /// The class is exposed to support the designer custom serialization scheme in Visual Studio. This class is for designer serialization support and you should not use it in your application.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
    {
        private IServiceProvider _provider;

        internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
            : base(parent)
        {
            // A component that is not sited leaves _provider null, and then every attribute is
            // passed through unchanged.
            if (component != null)
            {
                this._provider = component.Site;
            }
        }

        public override AttributeCollection GetAttributes()
        {
            AttributeCollection attributes = base.GetAttributes();
            List<Attribute> finalAttributes = new List<Attribute>();

            foreach (Attribute a in attributes)
            {
                DesignerAttribute da = a as DesignerAttribute;
                if (da != null)
                {
                    // Only designer attributes of the IDesigner kind are examined; other designer
                    // kinds are kept as they are.
                    if (da.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
                    {
                        ITypeResolutionService s = null;
                        if (this._provider != null)
                        {
                            s = this._provider.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
                        }
                        if (s != null)
                        {
                            // When the designer type cannot be resolved in the current design
                            // environment, it is replaced with ControlDesigner so the component
                            // can still be added to a form.
                            if (s.GetType(da.DesignerTypeName) == null)
                            {
                                DesignerAttribute newDa = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
                                finalAttributes.Add(newDa);
                                continue;
                            }
                        }
                    }
                }
                // Everything else, including designers that do resolve, is kept in its original
                // order.
                finalAttributes.Add(a);
            }
            return new AttributeCollection(finalAttributes.ToArray());
        }
    }
}
