/*
 * Offers a property-grid drop-down of class names for a component property. The first entry is a
 * fixed string from Strings.Control, followed by the full names of classes in the open Visual
 * Studio solution that derive from System.Windows.Forms.Control. EnvDTE and VSLangProj are reached
 * only through reflection: PrepareCodeVersion finds them among the loaded assemblies and stores
 * their types, enum values and methods in fields. PrepareVSEnv then walks projects, items, code
 * models, namespaces and classes with those methods. CheckOneClass adds each class that passes its
 * filter to ListBoxCtrl before EditValue shows the list, and a click closes it.
 */
using System;
using System.Collections.Generic;

using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;

using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo.Design
{
    ///<summary>
    /// Provides a UITypeEditor for the DropDownFormClassName property on GaldaZoBase and derived classes.
    /// </summary>
    public class DropDownFormClassNameEditor : UITypeEditor
    {
        /// <summary>
        /// Created anew on each EditValue call; CheckOneClass adds to it, so PrepareVSEnv must run
        /// after the list is created and before it is shown.
        /// </summary>
        private ListBox ListBoxCtrl;
        /// <summary>
        /// Holds the service from the latest EditValue so OnListBox_Click can close the drop-down
        /// that call opened; it is null if the provider offered no such service.
        /// </summary>
        private IWindowsFormsEditorService EditSvc = null;

        #region Constructor
        ///<summary>
        /// Initializes a new instance of the <see cref="DropDownFormClassNameEditor"/> class.
        ///</summary>
        public DropDownFormClassNameEditor()
        {
        }
        #endregion

        #region Overrides
        ///<summary>
        /// Returns the editor style that will be default in the property grid.
        ///</summary>
        ///<param name="context">An <see cref="ITypeDescriptorContext"/> that provides context information.</param>
        ///<returns>The <see cref="UITypeEditorEditStyle"/> that best represents current editor behavior. Returns DropDown when an instance is being edited.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a component instance there is nothing to scan, so the base style is used and
            // no drop-down is offered.
            if(context == null || context.Instance == null)
            {
                return base.GetEditStyle (context);
            }

            return UITypeEditorEditStyle.DropDown;
        }

        ///<summary>
        /// Edits the value of the specified object using the editor style indicated by the <see cref="GetEditStyle"/> method.
        ///</summary>
        ///<param name="context">An <see cref="ITypeDescriptorContext"/> that provides context information.</param>
        ///<param name="provider">An <see cref="IServiceProvider"/> that provides service from the control.</param>
        ///<param name="value">The new value.</param>
        ///<returns>The new value of the object. If unchanged, the old value will be returned.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if(context == null || context.Instance == null || provider == null)
            {
                return value;
            }

            // Use the editor service to display a drop-down list. 
            // Get a reference to the edit service.
            EditSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if(EditSvc == null)
            {
                return value;
            }

            // Create and populate the ListBoxCtrl object.
            ListBoxCtrl = new ListBox();
            ListBoxCtrl.Click += new EventHandler(OnListBox_Click);
            ListBoxCtrl.BorderStyle = BorderStyle.None;
            // This fixed entry is always index 0, and EditValue maps choosing it to an empty
            // string rather than to its text.
            ListBoxCtrl.Items.Add(Strings.Control.DesignerDropDownComboCollection);

            // Appends class names after the fixed entry; if the component has no site or the
            // Visual Studio objects can't be found, the fixed entry is all the list holds.
            this.PrepareVSEnv(context.Instance);

            // Preselects the current value only when it matches a listed name; a null value, or a
            // name that is no longer found, leaves nothing selected.
            int iIndex = value == null ? -1 : ListBoxCtrl.Items.IndexOf(value);
            if(iIndex != -1)
            {
                ListBoxCtrl.SelectedIndex = iIndex;
            }

            // Blocks until the drop-down closes, either through OnListBox_Click or when the user
            // dismisses it.
            EditSvc.DropDownControl(ListBoxCtrl);

            // Selecting index 0 clears the value to an empty string, any other selection returns
            // that class name, and with no selection (-1) the incoming value is returned
            // unchanged.
            if((iIndex = ListBoxCtrl.SelectedIndex) == 0)
            {
                value = "";
            }
            else if(iIndex != -1)
            {
                value = ListBoxCtrl.SelectedItem;
            }

            return value;
        }
        #endregion

        #region Init Visual Studio Evnirement
        /// <summary>
        /// Binds to EnvDTE and VSLangProj by reflection, so no compile-time reference to them is
        /// needed. If either assembly is not loaded in the current AppDomain it returns early and
        /// leaves prjKindLoaded false, so PrepareVSEnv calls it again on the next edit.
        /// </summary>
        private void PrepareCodeVersion()
        {
            // DteTypeTable.Version2005 maps simple type names to the case numbers of the switch
            // below; it is built only while still null, so later editor instances reuse the same
            // table.
            if(DteTypeTable.Version2005 == null)
            {
                Hashtable HS = new Hashtable(26, (float)0.5);
                HS.Add("ProjectItem", 0);
                HS.Add("ProjectItems", 1);
                HS.Add("Project", 2);
                HS.Add("Projects", 3);
                HS.Add("_DTE", 4);
                HS.Add("_Solution", 5);
                HS.Add("FileCodeModel", 6);
                HS.Add("CodeElement", 7);
                HS.Add("CodeElements", 8);
                HS.Add("vsCMElement", 9);
                HS.Add("CodeNamespace", 10);
                HS.Add("CodeClass", 11);
                HS.Add("vsCMAccess", 12);

                DteTypeTable.Version2005 = HS;	
            }

            // Both assemblies must already be loaded; their names are compared without regard to
            // case.
            Assembly[] aRefAss = System.Threading.Thread.GetDomain().GetAssemblies();
            Assembly iDTA = null, iVSL = null;

            for(int i = 0; i < aRefAss.Length; i++)
            {
                string sName = aRefAss[i].GetName().Name;
                if(string.Compare(sName, "EnvDTE", true) == 0)
                {
                    iDTA = aRefAss[i];
                }
                else if(string.Compare(sName, "VSLangProj", true) == 0)
                {
                    iVSL = aRefAss[i];
                }
            }

            if(iDTA == null || iVSL == null)
            {
                return;
            }

            Type vsCMElementType = null, vsCMAccess = null;
            Type[] types = iDTA.GetTypes();
            for(int i = 0; i < types.Length; i++)
            {
                String key = types[i].Name;
                //Next we use the table to lookup what object was found.
                object index = key == null ? null : DteTypeTable.Version2005[key];
                if(index == null)
                {
                    continue;
                }
                switch((int)index)
                {
                    case 0:
                        ProjectItemType = types[i];
                        break;
                    case 1:
                        ProjectItemsType = types[i];
                        break;
                    case 2:
                        ProjectType = types[i];
                        break;
                    case 3:
                        ProjectsType = types[i];
                        break;
                    case 4:
                        _DTEType = types[i];
                        break;
                    case 5:
                        _SolutionType = types[i];
                        break;
                    case 6:
                        FileCodeModelType = types[i];
                        break;
                    case 7:
                        CodeElementType = types[i];
                        break;
                    case 8:
                        CodeElementsType = types[i];
                        break;
                    case 9:
                        vsCMElementType = types[i];
                        break;
                    case 10:
                        CodeNamespaceType = types[i];
                        break;
                    case 11:
                        CodeClassType = types[i];
                        break;
                    case 12:
                        vsCMAccess = types[i];
                        break;
                    default:
                        break;
                }
            }

            // Kept as boxed enum values so they can be compared with Equals against the kinds and
            // access levels that the reflected getters return.
            vsCMElementNamespace = Enum.Parse(vsCMElementType, "vsCMElementNamespace", false);
            vsCMElementClass = Enum.Parse(vsCMElementType, "vsCMElementClass", false);
            vsCMAccessPublic = Enum.Parse(vsCMAccess, "vsCMAccessPublic", false);

            Type defenumType = null;
            types = iVSL.GetTypes();
            for(int i = 0; i < types.Length; i++)
            {
                // PrjKind is the type whose static string fields hold the project-kind values read
                // below.
                if(types[i].Name == "PrjKind")
                {
                    defenumType = types[i];
                    break;
                }
            }

            // GetValue(null) reads these as static fields, so no PrjKind instance is needed.
            prjKindVBProject = (string)defenumType.GetField("prjKindVBProject").GetValue(null);
            prjKindCSharpProject = (string)defenumType.GetField("prjKindCSharpProject").GetValue(null);

            //DTE AccessType
            _DTE_Project = ProjectItemType.GetMethod("get_ContainingProject");
            PrjItem_Kind = ProjectType.GetMethod("get_Kind");
            _DTE_DTE = ProjectType.GetMethod("get_DTE");
            _DTE_Solution = _DTEType.GetMethod("get_Solution");
            _DTE_Projects = _SolutionType.GetMethod("get_Projects");
            iDTE_s_Enum = ProjectsType.GetMethod("GetEnumerator");
            Proj_PItems = ProjectType.GetMethod("get_ProjectItems");
            iDTE_s_Enum3 = ProjectItemsType.GetMethod("GetEnumerator");
            Proj_Name = ProjectItemType.GetMethod("get_Name");
            Proj_Code = ProjectItemType.GetMethod("get_FileCodeModel");
            Code_Members = FileCodeModelType.GetMethod("get_CodeElements");
            iDTE_s_Enum2 = CodeElementsType.GetMethod("GetEnumerator");
            Member_Kind = CodeElementType.GetMethod("get_Kind");
            Member_Members = CodeNamespaceType.GetMethod("get_Members");
            Member_IsD = CodeClassType.GetMethod("get_IsDerivedFrom");
            Member_IsA = CodeClassType.GetMethod("get_IsAbstract");
            Member_Access = CodeClassType.GetMethod("get_Access");
            Member_FullN = CodeClassType.GetMethod("get_FullName");
            Proj_ItemTP = _SolutionType.GetMethod("ProjectItemsTemplatePath");
            PItems_TPath = ProjectItemsType.GetMethod("AddFromTemplate");
            // Set only when this method reaches its end, which stops it from running again for
            // this editor instance.
            prjKindLoaded = true;
        }

        /// <summary>
        /// Walks every project in the current solution, starting from the project item that the
        /// designer host hands out as a service. Each class declared at file level, or directly
        /// inside a top-level namespace, goes to CheckOneClass. Nested namespaces and nested
        /// classes are not reached, since only one level of namespace members is read.
        /// </summary>
        private void PrepareVSEnv(object instance)
        {
            ISite site = ((IComponent)instance).Site;
            if(site == null)
            {
                return;
            }

            if(!prjKindLoaded)
            {
                PrepareCodeVersion();
            }

            hostSvc = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if(!prjKindLoaded || hostSvc == null)
            {
                return;
            }

            // The host is asked for a service keyed by the reflected ProjectItem type; without
            // that object there is no solution to walk.
            object dte = hostSvc.GetService(ProjectItemType);
            if(dte == null)
            {
                return;
            }

            currProject = _DTE_Project.Invoke(dte, null);
            // Goes from the current item's project to its DTE and then to the solution;
            // currProject is kept so CheckOneClass can tell classes in this project from classes
            // in others.
            currDTE = _DTE_Solution.Invoke(_DTE_DTE.Invoke(currProject, null), null);
            object appPrjs = _DTE_Projects.Invoke(currDTE, null);

            IEnumerator enum1 = (IEnumerator)iDTE_s_Enum.Invoke(appPrjs, null);
            while(enum1.MoveNext())
            {
                object project = enum1.Current;
                // Any exception while reading one project's items is caught and ignored, and the
                // walk moves on to the next project, so one project that can't be read doesn't
                // stop the list from being filled.
                try
                {
                    IEnumerator enumItems = (IEnumerator)iDTE_s_Enum3.Invoke(Proj_PItems.Invoke(project, null), null);
                    while(enumItems.MoveNext())
                    {
                        object codeModel = Proj_Code.Invoke(enumItems.Current, null);

                        if(codeModel != null)
                        {
                            IEnumerator enum2 = (IEnumerator)iDTE_s_Enum2.Invoke(Code_Members.Invoke(codeModel, null), null);
                            while(enum2.MoveNext())
                            {
                                object tempObj = enum2.Current;
                                object kind = Member_Kind.Invoke(tempObj, null);

                                // Kinds are matched with Equals on the boxed enum values resolved
                                // in PrepareCodeVersion.
                                if(vsCMElementNamespace.Equals(kind))
                                {
                                    IEnumerator enum3 = (IEnumerator)iDTE_s_Enum2.Invoke(Member_Members.Invoke(tempObj, null), null);

                                    while(enum3.MoveNext())
                                    {
                                        if(vsCMElementClass.Equals(Member_Kind.Invoke(enum3.Current, null)))
                                        {
                                            CheckOneClass(enum3.Current, project);
                                        }
                                    }
                                }
                                else if(vsCMElementClass.Equals(kind))
                                {
                                    CheckOneClass(tempObj, project);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private void CheckOneClass(object objMember, object objProj)
        {
            // Lists only non-abstract classes derived from "System.Windows.Forms.Control". Classes in other projects
            // must also be public.
            if((bool)Member_IsD.Invoke(objMember, new Object[]{"System.Windows.Forms.Control"}) && 
                !((bool)Member_IsA.Invoke(objMember, null)))
            {
                // The project is compared by reference with currProject, so a class counts as
                // local only when the enumerator returned that same object.
                if(objProj == currProject || 
                    vsCMAccessPublic.Equals(Member_Access.Invoke(objMember, null)))
                {
                    this.ListBoxCtrl.Items.Add(Member_FullN.Invoke(objMember, null));
                }
            }
        }

        #endregion

        ///<summary>
        /// Close the dropdown when an item is clicked.
        ///</summary>
        ///<param name="sender">The object which is sending the event.</param>
        ///<param name="e">Pass in pass back EventArguments to the event handler..</param>
        public void OnListBox_Click(object sender, EventArgs e)
        {
            // EditSvc is null before any EditValue call and after one whose provider gave no
            // editor service.
            if(EditSvc!= null)
            {
                EditSvc.CloseDropDown();
            }
        }

        #region Fields
        private Type ProjectItemType; 
        private Type ProjectItemsType;
        private Type ProjectType; 
        private Type ProjectsType; 
        private Type _DTEType; 
        private Type _SolutionType; 
        private Type FileCodeModelType; 
        private Type CodeElementType; 
        private Type CodeElementsType; 
        private Type CodeNamespaceType; 
        private Type CodeClassType;

        /// <summary>
        /// Boxed EnvDTE enum values for element kinds and public access, set by PrepareCodeVersion.
        /// </summary>
        private object vsCMElementNamespace;
        private object vsCMElementClass;
        private object vsCMAccessPublic;

        private string prjKindVBProject;
        private string prjKindCSharpProject;

        private MethodInfo _DTE_Project;
        private MethodInfo PrjItem_Kind;
        private MethodInfo _DTE_DTE;
        private MethodInfo _DTE_Solution;
        private MethodInfo _DTE_Projects;
        private MethodInfo iDTE_s_Enum;
        private MethodInfo Proj_PItems;
        private MethodInfo iDTE_s_Enum3;
        private MethodInfo Proj_Name;
        private MethodInfo Proj_Code;
        private MethodInfo Code_Members;
        private MethodInfo iDTE_s_Enum2;
        private MethodInfo Member_Kind;
        private MethodInfo Member_Members;
        private MethodInfo Member_IsD;
        private MethodInfo Member_IsA;
        private MethodInfo Member_Access;
        private MethodInfo Member_FullN;
        private MethodInfo Proj_ItemTP;
        private MethodInfo PItems_TPath;

        /// <summary>
        /// Both are set by PrepareVSEnv on each edit that gets as far as the solution.
        /// </summary>
        private object currProject;
        private object currDTE;
        
        private IDesignerHost hostSvc;
        
        /// <summary>
        /// Stays false until PrepareCodeVersion completes, which makes PrepareVSEnv call it again
        /// on a later edit.
        /// </summary>
        private bool prjKindLoaded = false;
        #endregion
    }

}
