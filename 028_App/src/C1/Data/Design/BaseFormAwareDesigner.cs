/*
 * When a new component is placed on a design surface, finds the first Form or UserControl in the
 * site's container and assigns it as the component's BindingContextCtrl, for either of the two
 * form-aware base types.
 */
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Data;

namespace C1.Data.Design
{
	/// <summary>
	/// Designer that binds the component to the form or user control hosting it.
	/// </summary>
	public class BaseFormAwareDesigner : C1DataComponentDesigner
	{
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			if (this.Component.Site == null) return;
			IContainer comps = this.Component.Site.Container; 
			if (comps == null) return;
			for(int i = 0; i < comps.Components.Count; ++i)
			{
				IComponent icomp = comps.Components[i];
				// The loop ends at the first Form or UserControl found, even when the component is
				// neither form-aware type, so later forms in the container are never tried.
				if(icomp is Form || icomp is UserControl)
				{
					BaseFormAwareComponent CompSrc = this.Component as BaseFormAwareComponent;
					if (CompSrc != null) 
					{
						CompSrc.BindingContextCtrl = (Control)icomp;
						break;
					}

					BaseFormAwareMarshalByValueComponent MBVCompSrc = this.Component as BaseFormAwareMarshalByValueComponent;
					if (MBVCompSrc != null) 
					{
						MBVCompSrc.BindingContextCtrl = (Control)icomp;
						break;
					}
					break;
				}
			}
		}
		
	}
    
}
