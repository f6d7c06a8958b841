/*
 * Finds the project that contains a sited component through reflection, without a compile-time
 * reference to the automation assemblies. On first use, InitializeVSClasses scans the loaded
 * assemblies for a ProjectItem type and caches it. GetContainingProject then asks the component's
 * designer host for a service of that type and reads its ContainingProject property. A null
 * component, missing site or host, or missing service yields null.
 */
using System;
using System.Reflection;

internal class DteProjectLocator
{
    Type _projectItem;
    bool _vsAssembliesLoaded;

    void InitializeVSClasses()
    {
        Assembly[] asms = System.Threading.Thread.GetDomain().GetAssemblies();

        Assembly dteA = null;
        Assembly voiA = null;
        // The loop stops once EnvDTE is found. A Microsoft.VisualStudio.Interop match is used only
        // when EnvDTE is absent. Names are compared case-insensitively.
        for (int i = 0; dteA == null && i < asms.Length; i++)
        {
            string name = asms[i].GetName().Name;
            if (String.Compare(name, "EnvDTE", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                dteA = asms[i];
            else if (String.Compare(name, "Microsoft.VisualStudio.Interop", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                voiA = asms[i];
        }
        if (dteA == null)
            dteA = voiA;
        // Returning here leaves _vsAssembliesLoaded false, so the next call scans the assemblies
        // again.
        if (dteA == null)
            return;
        Type[] types = dteA.GetTypes();
        for (int i = 0; i < types.Length; i++)
            if (types[i].Name == "ProjectItem")
            {
                _projectItem = types[i];
                break;
            }
        // an EnvDTE that forwards its types to another assembly lists none of them
        if (_projectItem == null)
            _projectItem = dteA.GetType("EnvDTE.ProjectItem");
        _vsAssembliesLoaded = true;
    }

    // Gets the containing project of the component if the component is sited and the
    // designer can be loaded.
    internal object GetContainingProject(System.ComponentModel.Component component)
    {
        if (component == null)
            return null;

        System.ComponentModel.ISite site = component.Site;

        if (site == null)
            return null;

        if (!_vsAssembliesLoaded)
            this.InitializeVSClasses();

        System.ComponentModel.Design.IDesignerHost host =
          site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;

        if (!_vsAssembliesLoaded || host == null)
            return null;

        object projectItem = host.GetService(_projectItem);

        if (projectItem == null)
            return null;

        // Late-bound property read, so the returned project object's type is not known at compile
        // time.
        return _projectItem.InvokeMember("ContainingProject", System.Reflection.BindingFlags.GetProperty, null, projectItem, new Object[] { });
    }
}
