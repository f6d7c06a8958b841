/*
 * Adjusts type descriptions for sited components from the tile control's assembly. Any IDesigner
 * DesignerAttribute whose designer type the site's ITypeResolutionService cannot resolve is
 * replaced by a plain ControlDesigner attribute, and all other attributes and types pass through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Tile
{
	internal sealed class SiteTypeDescriptionProvider : TypeDescriptionProvider
	{
		internal SiteTypeDescriptionProvider(TypeDescriptionProvider parent)
			: base(parent)
		{
		}

		/// <summary>
		/// A wrapping descriptor is returned only when the type is in the same assembly as
		/// C1TileControl and the instance is a sited component; otherwise the parent's descriptor
		/// is returned.
		/// </summary>
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, Object instance)
		{
			if (objectType.Assembly == typeof(C1TileControl).Assembly)
			{
				IComponent component = instance as IComponent;
				if (component != null && component.Site != null)
				{
					return new SiteCustomTypeDescriptor(base.GetTypeDescriptor(objectType, instance), component);
				}
			}
			return base.GetTypeDescriptor(objectType, instance);
		}
	}

	internal sealed class SiteCustomTypeDescriptor : CustomTypeDescriptor
	{
		private IServiceProvider _serviceProvider;

		internal SiteCustomTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
			: base(parent)
		{
			if (component != null)
			{
				// The component's site is kept as the service provider used to find the
				// ITypeResolutionService.
				this._serviceProvider = component.Site;
			}
		}

		public override AttributeCollection GetAttributes()
		{
			AttributeCollection list = base.GetAttributes();
			List<Attribute> attributes = new List<Attribute>();
			foreach (Attribute attribute in list)
			{
				DesignerAttribute designerAttribute = attribute as DesignerAttribute;
				if (designerAttribute != null && designerAttribute.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
				{
					ITypeResolutionService typeResolutionService = null;
					if (this._serviceProvider != null)
					{
						typeResolutionService = (ITypeResolutionService)this._serviceProvider.GetService(typeof(ITypeResolutionService));
					}
					// The attribute is replaced only when a resolution service exists and reports
					// the designer type as missing; without a service the original attribute is
					// kept.
					if (typeResolutionService != null && typeResolutionService.GetType(designerAttribute.DesignerTypeName) == null)
					{
						DesignerAttribute controlDesigner = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
						attributes.Add(controlDesigner);
						continue;
					}
				}
				attributes.Add(attribute);
			}
			return (new AttributeCollection(attributes.ToArray()));
		}
	}
}
