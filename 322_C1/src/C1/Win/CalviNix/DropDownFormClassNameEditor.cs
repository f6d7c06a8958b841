using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Defines a simple Form Class Name UITypeEditor
    /// </summary>
    public abstract class DropDownFormClassNameEditor : UITypeEditor
    {
        /// <summary>
        /// Created fresh on each EditValue call and filled by InitForm; the project scan adds
        /// matching class names to it.
        /// </summary>
        private ListBox _listBox;

        private IWindowsFormsEditorService _edSvc;

        // DTE and VSLangProj types, resolved through reflection.
        private Type _projectItemType;
        private Type _projectItemsType;
        private Type _projectType;
        private Type _projectsType;
        private Type _dteType;
        private Type _solutionType;
        private Type _fileCodeModelType;
        private Type _codeElementType;
        private Type _codeElementsType;
        private Type _codeElementEnumType;
        private Type _codeNamespaceType;
        private Type _codeClassType;
        private object _vsCMElementNamespaceValue;
        private object _vsCMElementClassValue;
        private object _vsCMPublicValue;
        private string _prjKindVBProject;
        private string _prjKindCSharpProject;
        private MethodInfo _projectItemGetContainingProjectMethod;
        private MethodInfo _projectGetKindMethod;
        private MethodInfo _projectGetDTEMethod;
        private MethodInfo _dteGetSolutionMethod;
        private MethodInfo _solutionGetProjectsMethod;
        private MethodInfo _projectsGetEnumeratorMethod;
        private MethodInfo _projectGetProjectItemsMethod;
        private MethodInfo _projectItemsGetEnumeratorMethod;
        private MethodInfo _projectItemGetNameMethod;
        private MethodInfo _projectItemGetFileCodeModelMethod;
        private MethodInfo _projectItemGetProjectItemsMethod; // used to iterate through subfolders looking for code
        private MethodInfo _fileCodeModelGetCodeElementsMethod;
        private MethodInfo _codeElementsGetEnumeratorMethod;
        private MethodInfo _codeElementGetKindMethod;
        private MethodInfo _codeNamespaceGetMembersMethod;
        private MethodInfo _codeClassGetIsDerivedFromMethod;
        private MethodInfo _codeClassGetIsAbstractMethod;
        private MethodInfo _codeClassGetAccessMethod;
        private MethodInfo _codeClassGetFullNameMethod;
        private MethodInfo _solutionTemplatePathMethod;
        private MethodInfo _projectItemsAddFromTemplateMethod;
        private bool _inited;
        private object _currentProjectItem;
        private object _dte;
        private IDesignerHost _host;

        /// <summary>
        /// Gets the base form type, Derived types should override this property and supply
        /// the type name for the base form.
        /// </summary>
        protected abstract string BaseFormClassName
        {
            get;
        }

        /// <summary>
        /// Text of the first list entry when IncludeNoneInList is true. Picking index 0 returns an
        /// empty string, not this text.
        /// </summary>
        protected virtual string NoneString => "(none)";
        protected virtual bool IncludeNoneInList => true;
        protected virtual bool IncludeBaseFormClassInList => false;

        # region IUITypeEditor Members

        /// <summary>
        /// Only a single selected component gets the drop-down. A null context, a null instance or
        /// a multi-selection (Object[]) falls back to the base style.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Check to see if the client has been authored in such a way
            // that this editor would not work. If so, just return default style
            // None.
            if (context == null || context.Instance == null || context.Instance is Object[])
            {
                return base.GetEditStyle(context);
            }

            // Otherwise, return DropDown style.
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Lists the non-abstract classes derived from BaseFormClassName and returns the full name
        /// of the picked class. Picking the "(none)" entry returns "", and closing without a selection
        /// returns the original value.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null)
            {
                return value;
            }

            object instance = context.Instance;

            if (instance == null || instance is Object[])
            {
                return value;
            }

            _edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (_edSvc == null)
            {
                return value;
            }
            _listBox = new ListBox();
            _listBox.Click += new EventHandler(this.OnListClick);
            _listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;

            if (IncludeNoneInList)
            {
                _listBox.Items.Add(NoneString);
            }

            // The project scan runs before the optional base class insert, so Contains can see the
            // name if the scan already listed it.
            InitForm(instance, provider);

            // Optionally include the BaseFormClass type.
            if (IncludeBaseFormClassInList && !_listBox.Items.Contains(BaseFormClassName))
            {
                // The base class goes just after the "(none)" entry when that entry is present, so
                // "(none)" stays at index 0.
                _listBox.Items.Insert(IncludeNoneInList ? 1 : 0, BaseFormClassName);
            }

            // If value is already present, select it.
            int index = value != null ? _listBox.Items.IndexOf(value) : -1;

            if (index != -1)
            {
                _listBox.SelectedIndex = index;
            }

            _edSvc.DropDownControl(_listBox);
            // DropDownControl blocks until the drop-down closes. OnListClick closes it on a click,
            // so SelectedIndex holds the user's choice here.
            index = _listBox.SelectedIndex;

            // Index 0 means "clear the value" only when IncludeNoneInList is true; otherwise index 0
            // is a real class name.
            if (index == 0 && IncludeNoneInList)
            {
                value = "";
            }
            else if (index != -1)
            {
                value = _listBox.SelectedItem;
            }
            return value;
        }

        // This implementation deliberately avoids taking a dependency on any
        // version of the DTE types or VSLangProj, which changed significantly between
        // VS 7.0 and 7.1.
        // Instead, we use reflection to get the types involved and cache the methods
        // we care about. This allows us to blithely ignore type mismatches when we
        // call Invoke on the cached methods, so we can build and run
        // against DTE'70 or DTE'71. We do need to take care when we
        // make method calls through reflection, to only pass compatible parameters
        // and receive the right return types.
        private void InitForm()
        {
            Assembly[] myAssemblies = Thread.GetDomain().GetAssemblies();

            // find EnvDTE
            Assembly dteAssembly = null, vslangprojAssembly = null;

            foreach (Assembly assembly in myAssemblies)
            {
                string name = assembly.GetName().Name;

                // Matching is on the simple assembly name without case, so any loaded version of
                // EnvDTE or VSLangProj is accepted.
                if (string.Compare(name, "EnvDTE", true, CultureInfo.InvariantCulture) == 0)
                {
                    dteAssembly = assembly;
                }
                else if (string.Compare(name, "VSLangProj", true, CultureInfo.InvariantCulture) == 0)
                {
                    vslangprojAssembly = assembly;
                }
            }

            // _inited stays false here, so the next EditValue call retries the lookup, for example
            // once the assemblies are loaded.
            if (dteAssembly == null || vslangprojAssembly == null)
            {
                // bail
                return;
            }

            Type vsCMElementType = null, vsCMAccessType = null;
            Type[] types;
            // Find the types in EnvDTE we care about
            types = dteAssembly.GetTypes();

            for (int i = 0; i < types.Length; i++)
            {
                // check to see if this is a type from EnvDTE 7.0 or 7.1 that we want
                switch (types[i].Name)
                {
                    case "ProjectItem":
                        _projectItemType = types[i];
                        break;
                    case "ProjectItems":
                        _projectItemsType = types[i];
                        break;
                    case "Project":
                        _projectType = types[i];
                        break;
                    case "Projects":
                        _projectsType = types[i];
                        break;
                    case "_DTE":
                        _dteType = types[i];
                        break;
                    case "_Solution":
                        _solutionType = types[i];
                        break;
                    case "FileCodeModel":
                        _fileCodeModelType = types[i];
                        break;
                    case "CodeElement":
                        _codeElementType = types[i];
                        break;
                    case "CodeElements":
                        _codeElementsType = types[i];
                        break;
                    case "vsCMElement":
                        vsCMElementType = types[i];
                        break;
                    case "CodeNamespace":
                        _codeNamespaceType = types[i];
                        break;
                    case "CodeClass":
                        _codeClassType = types[i];
                        break;
                    case "vsCMAccess":
                        vsCMAccessType = types[i];
                        break;
                }
            }

            // If no usable _DTE interface is found (missing or with no declared members), the DTE
            // type is used instead.
            if (_dteType == null || _dteType.GetTypeInfo().DeclaredMembers.Count() == 0)
            {
                _dteType = dteAssembly.GetType("EnvDTE.DTE", false /* throwOnError */, false /* ignoreCase */);
            }

            // These Enum.Parse calls and the GetField calls below assume the types were found. A
            // missing type throws here, before _inited is set.
            _vsCMElementNamespaceValue = Enum.Parse(vsCMElementType, "vsCMElementNamespace");
            _vsCMElementClassValue = Enum.Parse(vsCMElementType, "vsCMElementClass");
            _vsCMPublicValue = Enum.Parse(vsCMAccessType, "vsCMAccessPublic");

            Type prjKindType = null;
            types = vslangprojAssembly.GetTypes();

            for (int i = 0; i < types.Length; i++)
            {
                if (types[i].Name == "PrjKind")
                {
                    prjKindType = types[i];
                    break;
                }
            }

            _prjKindVBProject = (string)prjKindType.GetField("prjKindVBProject").GetValue(null);
            _prjKindCSharpProject = (string)prjKindType.GetField("prjKindCSharpProject").GetValue(null);

            // Now cache the methods we want to use on those classes. This allows us to
            // make many method invocations without re-querying the metadata for the
            // method info each time. It's important to cache the MethodInfo, and not just
            // the System.Type, since multiple methods may exist with the same name
            // and different param lists.
            _projectItemGetContainingProjectMethod = _projectItemType.GetMethod("get_ContainingProject");
            _projectGetKindMethod = _projectType.GetMethod("get_Kind");
            _projectGetDTEMethod = _projectType.GetMethod("get_DTE");
            _dteGetSolutionMethod = _dteType.GetMethod("get_Solution");
            _solutionGetProjectsMethod = _solutionType.GetMethod("get_Projects");
            _projectsGetEnumeratorMethod = _projectsType.GetMethod("GetEnumerator");
            _projectGetProjectItemsMethod = _projectType.GetMethod("get_ProjectItems");
            _projectItemsGetEnumeratorMethod = _projectItemsType.GetMethod("GetEnumerator");
            _projectItemGetNameMethod = _projectItemType.GetMethod("get_Name");
            _projectItemGetFileCodeModelMethod = _projectItemType.GetMethod("get_FileCodeModel");
            _projectItemGetProjectItemsMethod = _projectItemType.GetMethod("get_ProjectItems");
            _fileCodeModelGetCodeElementsMethod = _fileCodeModelType.GetMethod("get_CodeElements");
            _codeElementsGetEnumeratorMethod = _codeElementsType.GetMethod("GetEnumerator");
            _codeElementGetKindMethod = _codeElementType.GetMethod("get_Kind");
            _codeNamespaceGetMembersMethod = _codeNamespaceType.GetMethod("get_Members");
            _codeClassGetIsDerivedFromMethod = _codeClassType.GetMethod("get_IsDerivedFrom");
            _codeClassGetIsAbstractMethod = _codeClassType.GetMethod("get_IsAbstract");
            _codeClassGetAccessMethod = _codeClassType.GetMethod("get_Access");
            _codeClassGetFullNameMethod = _codeClassType.GetMethod("get_FullName");
            _solutionTemplatePathMethod = _solutionType.GetMethod("ProjectItemsTemplatePath");
            _projectItemsAddFromTemplateMethod = _projectItemsType.GetMethod("AddFromTemplate");

            // Only set once every type and method is cached, so a partial failure is retried on
            // the next call.
            _inited = true;
        }

        /// <summary>
        /// Finds the designer host, then walks every project in the solution and adds each matching
        /// class to _listBox. It returns quietly when there is no host, no DTE or no current
        /// project item.
        /// </summary>
        private void InitForm(object instance, IServiceProvider serviceProvider)
        {
            // get the dte object
            _host = null;

            if (instance is Component && ((Component)instance).Site != null)
            {
                _host = ((Component)instance).Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            }
            else if (serviceProvider != null)
            {
                _host = serviceProvider.GetService(typeof(IDesignerHost)) as IDesignerHost;
            }

            if (_host == null)
            {
                return; // bail
            }

            if (!_inited)
            {
                InitForm();
            }

            if (!_inited)
            {
                return; // bail, something went wrong
            }

            // The DTE ProjectItem of the designed file comes from the host as a service keyed by
            // the reflected type.
            object currentProjectItem = _host.GetService(_projectItemType);

            if (currentProjectItem == null)
            {
                return; // bail
            }

            // Despite the field name, this holds the containing Project. AddClassToListIfMatching
            // compares against it to allow non-public classes from this project.
            _currentProjectItem = _projectItemGetContainingProjectMethod.Invoke(currentProjectItem, null);
            _dte = _dteGetSolutionMethod.Invoke(_projectGetDTEMethod.Invoke(_currentProjectItem, null), null);

            object projects = _solutionGetProjectsMethod.Invoke(_dte, null);
            var enumerator = (System.Collections.IEnumerator)_projectsGetEnumeratorMethod.Invoke(projects, null);

            while (enumerator.MoveNext())
            {
                object proj = enumerator.Current;
                // A failure in one project skips that project only; the other projects are still
                // scanned.
                try
                {
                    var enum2 = (System.Collections.IEnumerator)_projectItemsGetEnumeratorMethod.Invoke(_projectGetProjectItemsMethod.Invoke(proj, null), null);
                    while (enum2.MoveNext())
                    {
                        FindCodeClassesRecursive(proj, enum2.Current);
                    }
                }
                catch (Exception)
                {
                    // Ignore exceptions in case of a Website project.
                }
            }
        }

        /// <summary>
        /// Items with a code model are scanned for classes at the top level and one namespace level
        /// down. Nested namespaces are not descended into. Items without a code model, such as
        /// folders, are walked recursively through their child items.
        /// </summary>
        private void FindCodeClassesRecursive(object project, object i)
        {
            Object f = _projectItemGetFileCodeModelMethod.Invoke(i, null);
            if (f != null)
            {
                System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)_codeElementsGetEnumeratorMethod.Invoke(_fileCodeModelGetCodeElementsMethod.Invoke(f, null), null);

                while (enumerator.MoveNext())
                {
                    Object ce = enumerator.Current;
                    Object cekind = _codeElementGetKindMethod.Invoke(ce, null);
                    if (_vsCMElementNamespaceValue.Equals(cekind))
                    {
                        // iterate members of the namespace recursively, looking for classes
                        System.Collections.IEnumerator enumerator2 = (System.Collections.IEnumerator)_codeElementsGetEnumeratorMethod.Invoke(_codeNamespaceGetMembersMethod.Invoke(ce, null), null);
                        while (enumerator2.MoveNext())
                        {
                            if (_vsCMElementClassValue.Equals(_codeElementGetKindMethod.Invoke(enumerator2.Current, null)))
                            {
                                AddClassToListIfMatching(enumerator2.Current, project);
                            }
                        }
                    }
                    else if (_vsCMElementClassValue.Equals(cekind))
                    {
                        AddClassToListIfMatching(ce, project);
                    }
                }
            }
            else
            {
                object projectItems = _projectItemGetProjectItemsMethod.Invoke(i, null);
                if (projectItems != null)
                {
                    System.Collections.IEnumerator enumerator2 = (System.Collections.IEnumerator)_projectItemsGetEnumeratorMethod.Invoke(projectItems, null);
                    while (enumerator2.MoveNext())
                    {
                        FindCodeClassesRecursive(project, enumerator2.Current);
                    }
                }
            }
        }

        /// <summary>
        /// A class is listed when it derives from BaseFormClassName and is not abstract. It must
        /// also be public, unless it belongs to the current project. Duplicates are not removed.
        /// </summary>
        private void AddClassToListIfMatching(object el, object project)
        {
            if ((bool)_codeClassGetIsDerivedFromMethod.Invoke(el, new object[] { this.BaseFormClassName }))
            {
                if ((!(bool)_codeClassGetIsAbstractMethod.Invoke(el, null)) && ((project == _currentProjectItem) ||
                    (_vsCMPublicValue.Equals(_codeClassGetAccessMethod.Invoke(el, null)))))
                {
                    _listBox.Items.Add(_codeClassGetFullNameMethod.Invoke(el, null));
                }
            }
        }

        /// <summary>
        /// One click both selects and commits: closing the drop-down makes DropDownControl return
        /// in EditValue.
        /// </summary>
        private void OnListClick(object sender, System.EventArgs e)
        {
            if (_edSvc != null)
            {
                _edSvc.CloseDropDown();
            }
        }
        #endregion
    }
}
