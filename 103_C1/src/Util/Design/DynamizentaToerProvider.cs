/*
 * Replaces a control's designer with the standard Windows Forms control designer when the designer
 * host cannot load the declared one. The provider wraps the descriptors of sited components from
 * the registered type's assembly in DesignerAttributeTypeDescriptor, whose GetAttributes swaps the
 * attribute.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Util.Design
{
	internal sealed class DynamizentaToerProvider : TypeDescriptionProvider
	{
		private Type _objectType;

		internal DynamizentaToerProvider(Type objectType, TypeDescriptionProvider parent)
			: base(parent)
		{
			_objectType = objectType;
		}

		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			// Only types from the same assembly as the registered type are wrapped. A component
			// without a Site is not being designed, so it gets the parent descriptor unchanged.
			if (objectType.Assembly == _objectType.Assembly)
			{
				IComponent component = instance as IComponent;
				if (component != null && component.Site != null)
				{
					return new DesignerAttributeTypeDescriptor(base.GetTypeDescriptor(objectType, instance), component);
				}
			}
			return base.GetTypeDescriptor(objectType, instance);
		}
	}

	internal sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
	{
		private IServiceProvider _provider;
		private IComponent _component;

		internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
			: base(parent)
		{
			if (component != null)
			{
				_component = component;
				_provider = component.Site;
			}
		}

		/// <summary>
		/// Get correct designer attributes.
		/// </summary>
		public override AttributeCollection GetAttributes()
		{
			AttributeCollection attributes = base.GetAttributes();

			List<Attribute> list = new List<Attribute>();
			foreach (Attribute attr in attributes)
			{
				DesignerAttribute da = attr as DesignerAttribute;
				// Only designers whose base type name starts with IDesigner are checked, so other
				// designer kinds pass through untouched.
				if (da != null && da.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
				{
					ITypeResolutionService trs = null;
					if (_provider != null)
					{
						trs = (ITypeResolutionService)_provider.GetService(typeof(ITypeResolutionService));
					}

					// The swap needs all three conditions: a type resolution service on the site,
					// a designer type name it cannot resolve, and a Control component. Otherwise
					// the original attribute is kept.
					if (trs != null && trs.GetType(da.DesignerTypeName) == null && _component is Control)
					{
						DesignerAttribute newDA = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
						list.Add(newDA);
						continue;
					}
				}

				list.Add(attr);
			}

			return new AttributeCollection(list.ToArray());
		}
	}
}
