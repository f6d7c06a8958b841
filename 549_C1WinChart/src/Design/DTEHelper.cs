/*
 * Finds the project that contains a designed component. It searches the loaded assemblies for one
 * that exposes a ProjectItem type, then asks the component's designer host for a service of that
 * type. GetProject runs the search lazily and keeps the found type and the initialized flag in
 * fields, so later calls reuse them. If no matching assembly is loaded, the flag stays false, each
 * call searches again, and null is returned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace C1.Win.Chart.Design
{
    class DTEHelper
    {
        private Type _projectItemType;
        private bool _initialized;

        private void InitializeFields()
        {
            Assembly[] assemblyCache = System.Threading.Thread.GetDomain().GetAssemblies();
            Assembly dteAssembly = null, vsInteropAssembly = null;
            // The loop stops at the first EnvDTE match. An interop assembly seen along the way is
            // only remembered as a fallback.
            for (int i = 0; dteAssembly == null && i < assemblyCache.Length; i++)
            {
                string name = assemblyCache[i].GetName().Name;

                if (string.Compare(name, "EnvDTE", true, CultureInfo.InvariantCulture) == 0)
                {
                    dteAssembly = assemblyCache[i];
                }
                else if (string.Compare(name, "Microsoft.VisualStudio.Interop", true, CultureInfo.InvariantCulture) == 0)
                {
                    vsInteropAssembly = assemblyCache[i];
                }
            }
            // EnvDTE is preferred; the interop assembly is used only when no EnvDTE assembly is
            // loaded.
            if (dteAssembly == null)
            {
                dteAssembly = vsInteropAssembly;
            }
            if (dteAssembly == null)
            {
                return;
            }
            Type[] dteTypes = dteAssembly.GetTypes();
            // Matches on the simple type name, and the first match wins.
            for (int j = 0; j < dteTypes.Length; j++)
            {
                if (dteTypes[j].Name == "ProjectItem")
                {
                    _projectItemType = dteTypes[j];
                    break;
                }                           
            }
            // an EnvDTE that forwards its types to another assembly lists none of them
            if (_projectItemType == null)
                _projectItemType = dteAssembly.GetType("EnvDTE.ProjectItem");
            _initialized = true;            
        }

        internal object GetProject(Component component)
        {
            if (component == null)
                return null;
            ISite site = component.Site;
            if (site == null)
                return null;
            if (!_initialized)
                InitializeFields();
            IDesignerHost host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            // Checks the flag again because InitializeFields returns early without setting it when
            // neither assembly is loaded.
            if (!_initialized || host == null)
                return null;
            object pi = host.GetService(_projectItemType);
            if (pi == null)
                return null;
            // Reads ContainingProject by late-bound reflection on the service object, so no
            // compile-time reference to the DTE types is used.
            return _projectItemType.InvokeMember("ContainingProject", BindingFlags.GetProperty, null, pi, new object[0]);

        }
    }
}
