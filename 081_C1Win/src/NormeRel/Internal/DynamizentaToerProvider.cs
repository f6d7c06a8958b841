/*
 * Gives sited components from the NormeRel assembly a DesignerAttributeTypeDescriptor wrapped
 * around the parent provider's descriptor. Every other type or instance gets the parent's
 * descriptor unchanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.NormeRel.Internal
{
	#region Designer Attribute TypeDescriptor
	internal sealed class DynamizentaToerProvider : TypeDescriptionProvider
	{
		internal DynamizentaToerProvider(TypeDescriptionProvider parent) : base(parent)
		{
		}

		public override System.ComponentModel.ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			if (objectType.Assembly == typeof(NormeRel).Assembly)
			{
				System.ComponentModel.IComponent component = instance as System.ComponentModel.IComponent;
				// Non-component instances, a null instance and unsited components all fall through
				// to the parent's descriptor below.
				if (component != null && component.Site != null)
				{
					return new DesignerAttributeTypeDescriptor
						(base.GetTypeDescriptor(objectType, instance),
						component);
				}
			}
			return base.GetTypeDescriptor(objectType, instance);
		}
	}
	#endregion
}
