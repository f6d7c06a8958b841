using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

namespace C1.Win.C1DynamicHelp.Design
{
    /// <summary>
    /// Helper class used to obtain DTE project from C1DynamicHelp at design time
    /// </summary>
    internal class DTEHelper
    {
        private Type _projectItemType;

        private bool _initialized;

        /// <summary>
        /// Obtains runtime types required for manipulation 
        /// with EnvDTE project.
        /// </summary>
        private void InitializeFields()
        {
            // Looks only among assemblies already loaded in the current domain, so no compile-time
            // EnvDTE reference is needed.
            Assembly[] asms = Thread.GetDomain().GetAssemblies();
            Assembly a = null;
            for (int i = 0; ((a == null) && (i < asms.Length)); i++)
            {
                // Case-insensitive, culture-invariant name match. The first match stops the loop.
                if (String.Compare(asms[i].GetName().Name,
                    "EnvDTE", true, CultureInfo.InvariantCulture) == 0)
                {
                    a = asms[i];
                }
            }

            // _initialized stays false here, so the next GetProject call scans the assemblies
            // again.
            if (a == null)
            {
                // unable to continue
                return;
            }

            Type[] types = a.GetTypes();
            for (int j = 0; (j < types.Length); j++)
            {
                if (types[j].Name == "ProjectItem")
                {
                    _projectItemType = types[j];
                    break;
                }
            }
            // an EnvDTE that forwards its types to another assembly lists none of them
            if (_projectItemType == null)
                _projectItemType = a.GetType("EnvDTE.ProjectItem");

            // Set even if no ProjectItem type was found.
            _initialized = true;
        }

        /// <summary>
        /// Tries to obtain a project (EnvDTE.Project) from component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns></returns>
        internal object GetProject(Component component)
        {
            if (component == null)
            {
                return null;
            }
            ISite site = component.Site;
            if (site == null)
            {
                return null;
            }

            if (!_initialized)
            {
                // The scan runs lazily on the first call with a sited component, not in a
                // constructor.
                InitializeFields();
            }

            // The designer host is obtained from the component's site. Without it no project can
            // be resolved.
            IDesignerHost host = (site.GetService(typeof(IDesignerHost)) as IDesignerHost);
            if ((!_initialized) || (host == null))
            {
                // unable to continue
                return null;
            }

            // getting ProjectItem
            object pi = host.GetService(_projectItemType);
            if (pi == null)
            {
                return null;
            }

            // getting Project
            object prj = _projectItemType.InvokeMember("ContainingProject",
                BindingFlags.GetProperty, null, pi, new object[0]);

            return prj;
        }


        /// <summary>
        /// Gets the file name of the EnvDTE.Project that contains the component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns></returns>
        internal string GetProjectPath(Component component)
        {
            object prj = GetProject(component);
            if (prj == null)
            {
                return String.Empty;
            }

            // Returns String.Empty when no project is found. The result can also be null if
            // FileName does not come back as a string.
            return prj.GetType().InvokeMember("FileName",
                BindingFlags.GetProperty, null, prj, new object[0]) as string;
        }
    }
}
