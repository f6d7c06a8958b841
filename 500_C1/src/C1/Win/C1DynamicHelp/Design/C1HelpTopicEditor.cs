using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

using C1.Win.C1DynamicHelp.Const;

using SmartAssembly.Attributes;

namespace C1.Win.C1DynamicHelp.Design
{
	// this work on the host selected control
	#region Editor
	[DoNotObfuscateType]
	class C1HelpTopicEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle  GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			{
				C1DynamicHelp p = null;
				if (context != null && context.PropertyDescriptor != null)
				{
					try
					{
						// Reads a field named "provider" from the property descriptor by
						// reflection; any failure leaves p null for the fallback.
						p = (
							context.PropertyDescriptor.GetType().InvokeMember("provider", BindingFlags.GetField | BindingFlags.IgnoreCase |
							BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
							null, context.PropertyDescriptor, null)) as C1DynamicHelp;
					}
					catch {}
					// Mono's descriptor names that field "_provider"
					if (p == null)
						try
						{
							p = context.PropertyDescriptor.GetType().InvokeMember("_provider", BindingFlags.GetField | BindingFlags.Instance | BindingFlags.NonPublic,
								null, context.PropertyDescriptor, null) as C1DynamicHelp;
						}
						catch {}
					if (p == null)
					{
						// Fallback takes the last space-separated word of the display name, strips
						// quotes, and resolves it as a component reference.
						string[] pNameArray = context.PropertyDescriptor.DisplayName.Split(' ');
						if (pNameArray.Length > 0 && provider != null)
						{
							// using IReferenceService.GetReference and replacing " inside the string.
							IReferenceService refService = (IReferenceService)provider.GetService(typeof(IReferenceService));
							if (refService != null)
							{
								p = refService.GetReference(pNameArray[pNameArray.Length - 1].Replace("\"", "")) as C1DynamicHelp;
							}
						}
					}
				}
				using (HelpTopicSelectorForm c = new HelpTopicSelectorForm())
				{
					Component _component = context.Instance as Component;
					// Both context and provider are used here without a null check.
					IComponentChangeService svc = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
					if (svc != null)
					{
						// Changing and changed notifications bracket the dialog so the designer
						// records the edit; changed is raised only on OK.
						svc.OnComponentChanging(_component, null);
					}
					c.DynamicHelp = p;
					c.UIElement = _component;
					c.ItemType = MapItemType.Static;
					DialogResult res = c.ShowDialog();

					if (svc != null && res == DialogResult.OK)
					{
						// mark change:
						svc.OnComponentChanged(_component, null, null, null);
					}
				}
				// The mapping is saved by the dialog, so the value passed in is returned through
				// the base editor.
				return base.EditValue(context, provider, value);
			}
		}
    }
	#endregion
}
