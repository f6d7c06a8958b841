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
			// an EnvDTE that forwards its types to another assembly lists none of them
			if (_dteType == null)
				_dteType = dte.GetType("EnvDTE.ProjectItem");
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
