/*
 * Wraps another type descriptor so that a designer attribute naming a designer type that the
 * component's site cannot resolve is swapped for the standard Windows Forms ControlDesigner, while
 * every other attribute passes through unchanged and in its original order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1DynamicHelp.Internal
{
	internal sealed class SiteAwareTypeDescriptor : System.ComponentModel.CustomTypeDescriptor
	{		
		IServiceProvider _serviceProvider;

		/// <summary>
		/// An unsited component or a null component leaves the provider null, which turns off
		/// replacement below.
		/// </summary>
		internal SiteAwareTypeDescriptor(ICustomTypeDescriptor parent, IComponent component) : base(parent)
		{
			if (component != null)
				_serviceProvider = component.Site;
		}

		public override AttributeCollection GetAttributes()
		{
			AttributeCollection attrs = base.GetAttributes();
			List<Attribute> designerAttributes = new List<Attribute>();
			foreach (Attribute attr in attrs)
			{
				DesignerAttribute desAttr = attr as DesignerAttribute;
				// Only attributes whose base designer type name starts with the IDesigner
				// interface name are tested; all others go straight to the add below.
				if (desAttr != null && desAttr.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
				{
					ITypeResolutionService trs = null;
					if (_serviceProvider != null)
						trs = (ITypeResolutionService)_serviceProvider.GetService(typeof(ITypeResolutionService));
					// this design type cannot be loaded on current context, use ControlDesigner instead.
					if (trs!= null && trs.GetType(desAttr.DesignerTypeName) == null)
					{
						DesignerAttribute replace = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
						designerAttributes.Add(replace);
						// Skips the add of the original, so the replacement takes its place
						// instead of sitting beside it.
						continue;
					}
				}
				designerAttributes.Add(attr);
			}
			return new AttributeCollection(designerAttributes.ToArray());
		}
	}
}
