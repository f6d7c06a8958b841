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

	class ProjectLocator
	{
		Type _dteType;
		bool _dteFinded;

		// load all registered types
		void LoadTypes()
		{
			// find EnvDTE
			Assembly[] asms = System.Threading.Thread.GetDomain().GetAssemblies();
			Assembly dte = null;
			// Stops at the first loaded assembly named EnvDTE, compared case-insensitively.
			for (int i = 0; dte == null && i < asms.Length; i++)
			{
				if (String.Compare(asms[i].GetName().Name, "EnvDTE", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					dte = asms[i];
			}
			// Without EnvDTE loaded, _dteFinded stays false and the scan repeats on the next call.
			if (dte == null)
			{
				// propable runtime, returning existing value
				return;
			}
			
			// get ProjectItem type
			Type[] dteTypes = dte.GetTypes();						
			for (int i = 0; i < dteTypes.Length; i++)
			{
				if (dteTypes[i].Name == "ProjectItem")
				{
					_dteType = dteTypes[i];
					break;
				}
			}
            // is initialized, if the EnvDTE is not loaded by if is not in runtime
            // always initialized with this values.
			_dteFinded = true;
   		}

        internal object GetContainingProject(Component component)
		{
			if (component==null)
				return null;
			ISite cs = component.Site;
			if (cs == null)
				return null;

			if (!_dteFinded)
				this.LoadTypes();

			IDesignerHost dh = cs.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (!_dteFinded || dh == null)
			// is not VS environment or runtime
				return null;
			// The designer host is asked for the ProjectItem service; its ContainingProject is
			// read by reflection.
			object service = dh.GetService(_dteType);
			if (service == null)
				return null;

			return _dteType.InvokeMember("ContainingProject", BindingFlags.GetProperty, null, service, new object[0]);
		}

        internal string GetProjectFileName(Component component)
        {
            object o = this.GetContainingProject(component);
            if (o == null)
                return String.Empty;
            // Empty string means no project could be found, e.g. outside a designer host.
            return o.GetType().InvokeMember("FileName", BindingFlags.GetProperty, null, o, new object[0]) as String;
        }

    }
}
