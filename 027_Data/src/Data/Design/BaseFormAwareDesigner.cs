using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Data;

namespace C1.Data.Design
{
	/// <summary>
	/// Component designer for a dynamic schema's BaseFormAware belongs to this library 
	/// </summary>
	public class BaseFormAwareDesigner : C1DataComponentDesigner
	{
		/// <summary>
		/// Default Initialization after a component is born
		/// </summary>
		/// <param name="defaultValues">Default values</param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			if (this.Component.Site == null)
			{
				return ;
			}
			IContainer theContainer = this.Component.Site.Container;
			if (theContainer == null)
			{
				return;
			}
			for (int i = 0; i < theContainer.Components.Count; i++)
			{
				IComponent theComponent = theContainer.Components[i];
				// The component binds to the first Form or UserControl in container order. Unsited
				// components and any other component types are left untouched.
				if (theComponent is Form || theComponent is UserControl)
				{
					if (this.Component is BaseFormAwareComponent)
					{
						(this.Component as BaseFormAwareComponent).BindingContextCtrl = (System.Windows.Forms.Control) theComponent; 
					}
					else if (this.Component is BaseFormAwareMarshalByValueComponent)
					{
						(this.Component as BaseFormAwareMarshalByValueComponent).BindingContextCtrl = (System.Windows.Forms.Control) theComponent; 
					}
					// First one found
					break;
				}
			}
		}
	}
}
