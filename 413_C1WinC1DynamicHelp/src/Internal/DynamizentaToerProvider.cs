using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1DynamicHelp.Internal
{
    /// <summary>
    /// This class overrides the TypeDescriptionProvider to replace 
    /// the DesignerAttribute with a different value if the original designer type 
    /// could not be found.
    /// </summary>
    internal sealed class DynamizentaToerProvider : TypeDescriptionProvider
    {
        internal DynamizentaToerProvider(TypeDescriptionProvider parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Retrieves a custom type descriptor for the given type and object.
        /// </summary>
        /// <param name="objectType">This type of the object.</param>
        /// <param name="instance">The instance of the object to retrieve a type descriptor for.</param>
        /// <returns>An <see cref="T:System.ComponentModel.ICustomTypeDescriptor" /> that can provide metadata for the type.</returns>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // Only types from this component's assembly are wrapped; all other types get the
            // parent descriptor unchanged.
            if (objectType.Assembly == typeof(C1DynamicHelp).Assembly)
            {
                IComponent component = instance as IComponent;
                // Only a sited component supplies the services needed to resolve designer types,
                // so unsited instances keep their original attributes.
                if (component != null && component.Site != null)
                {
                    return new DesignerAttributeTypeDescriptor(base.GetTypeDescriptor(objectType, instance), component);
                }
            }
            return base.GetTypeDescriptor(objectType, instance);
        }
    }

    /// <summary>
    /// Provides information about a DesignerAttribute.
    /// </summary>
    internal sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// IServiceProvider used for querying ITypeResolutionService.
        /// </summary>
        private IServiceProvider _provider;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="parent">The parent type descriptor.</param>
        /// <param name="component">The component to initialize the IServiceProvider for this typedescriptor.</param>
        internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
            : base(parent)
        {
            if (component != null)
            {
                // With no site, _provider stays null and GetAttributes returns the attributes
                // unchanged.
                this._provider = component.Site;
            }
        }

        /// <summary>
        /// Returns the attributes for this instance.
        /// </summary>
        /// <returns>An <see cref="T:System.ComponentModel.AttributeCollection" /> with the attributes for this object.</returns>
        public override AttributeCollection GetAttributes()
        {
            AttributeCollection attributes = base.GetAttributes();
            List<Attribute> newCol = new List<Attribute>();

            foreach (Attribute attr in attributes)
            {
                //check for designer attribute, keep the attribute as is if it is not one
                DesignerAttribute dAttr = attr as DesignerAttribute;

                // DesignerBaseTypeName is assembly-qualified, hence StartsWith; designers of other
                // base types are passed through.
                if (dAttr != null && dAttr.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
                {
                    //resolve the designer type, if we cant find it, add a default designer
                    ITypeResolutionService tr = null;

                    if (_provider != null)
                    {
                        // Without a type resolution service the designer cannot be checked, so the
                        // original attribute is kept.
                        tr = (ITypeResolutionService)this._provider.GetService(typeof(ITypeResolutionService));
                    }

                    //check with the trs if the type was defined
                    if (tr != null && tr.GetType(dAttr.DesignerTypeName) == null)
                    {
                        //add "ControlDesigner" if the type is not found
                        DesignerAttribute designer = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
                        // The fallback replaces the unresolved attribute rather than sitting
                        // beside it.
                        newCol.Add(designer);
                        // Skips the add below so the unresolved designer attribute is dropped.
                        continue;
                    }
                }
                newCol.Add(attr);
            }
            // The order of all other attributes is preserved.
            return new AttributeCollection(newCol.ToArray());
        }

    }
}
